/*
 * Checks the free/busy helpers against bookings on AddressEntry, and RoomModel.DemandInformation
 * against description texts. The free/busy tests trace minute boundaries of the
 * one-character-a-minute text. The description tests pin which lines are read, how capacity is
 * parsed, and the length below which nothing is read.
 */
using System;
using Microsoft.Office.Interop.Outlook;
using SmartRoomFinder;
using SmartRoomFinder.Helpers;
using Xunit;

namespace SmartRoomFinder.Tests
{
    /// <summary>
    /// What the normal search and its filters read: a room's free/busy times and the details
    /// parsed from its description.
    /// </summary>
    public class RoomDetailsTests
    {
        private static readonly DateTime Day = new DateTime(2030, 1, 7);

        [Fact]
        public void NormalSearchListsARoomOnlyWhenEveryMinuteOfTheMeetingIsFree()
        {
            AddressEntry room = new AddressEntry("Orion", new ExchangeUser("Orion"));
            // These bookings leave exactly 10:00-11:30 free between them.
            room.Book(Day.AddHours(9), Day.AddHours(10));
            room.Book(Day.AddHours(11.5), Day.AddHours(12));

            // The first call checks 90 minutes from index 600, all free. The second takes 91 and
            // reaches the 11:30 booking. The third starts at 09:59, the last minute of the first
            // booking.
            Assert.True(AppointmentHelper.GetFreeBusy(room, Day.AddHours(10), Day.AddHours(11.5)));
            Assert.False(AppointmentHelper.GetFreeBusy(room, Day.AddHours(10), Day.AddHours(11).AddMinutes(31)));
            Assert.False(AppointmentHelper.GetFreeBusy(room, Day.AddHours(10).AddMinutes(-1), Day.AddHours(11)));
        }

        [Fact]
        public void FreeBusyTextStartsAtMidnightOfTheStartDayWithOneCharacterAMinute()
        {
            AddressEntry room = new AddressEntry("Orion", new ExchangeUser("Orion"));
            // A one-minute booking at 08:00 on the next day.
            room.Book(Day.AddDays(1).AddHours(8), Day.AddDays(1).AddHours(8).AddMinutes(1));

            // The start is 15:00, but the text still begins at midnight of Day, so 08:00 next day
            // is index 1440 + 480 = 1920. The first free minute after it is 1921. Both busy
            // characters are searched, since which one appears depends on the format flag.
            string freeBusy = AppointmentHelper.GetParentBusyInfo(room, Day.AddHours(15));

            Assert.Equal(1440 + 480, freeBusy.IndexOfAny(new[] { '1', '2' }));
            Assert.Equal(1440 + 481, freeBusy.IndexOf('0', 1440 + 480));
        }

        [Fact]
        public void DemandInformationReadsTheEquipmentFromTheDescription()
        {
            // The description is over a hundred characters, and each value keeps the space after
            // its dash, as in " Yes".
            RoomModel room = new RoomModel
            {
                RoomResources = "Seating Capacity - 12\r\nWhite Board - Yes\r\nProjector - NA\r\nWi-Fi - Yes\r\nScreen - 55 inch\r\nFlip Chart Stand - No\r\nBooked through Outlook."
            };
            System.Collections.Generic.List<string> changed = new System.Collections.Generic.List<string>();
            room.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);

            room.DemandInformation();

            // Reading the details raises PropertyChanged, at least for WiFi.
            Assert.Contains("WiFi", changed);
            Assert.Equal(12, room.SeatingCapacity);
            Assert.Equal(" Yes", room.WhiteBoard);
            Assert.Equal(" NA", room.Projector);
            Assert.Equal(" Yes", room.WiFi);
            Assert.Equal(" 55 inch", room.Screen);
            Assert.Equal(" No", room.FlipChartStand);
        }

        [Fact]
        public void DemandInformationReadsACapacityWithAUnitOrWithoutADash()
        {
            // "12 persons" still gives 12, and "Seating Capacity: 8" gives 8, with the other lines
            // still read.
            RoomModel withUnit = new RoomModel { RoomResources = "Seating Capacity - 12 persons\r\nWhite Board - Yes\r\nProjector - NA\r\nBooked through Outlook, ask the front desk for keys." };
            RoomModel noDash = new RoomModel { RoomResources = "Seating Capacity: 8\r\nWhite Board - Yes\r\nProjector - NA\r\nBooked through Outlook, ask the front desk for the keys." };

            withUnit.DemandInformation();
            noDash.DemandInformation();

            Assert.Equal(12, withUnit.SeatingCapacity);
            Assert.Equal(8, noDash.SeatingCapacity);
            Assert.Equal(" NA", noDash.Projector);
        }

        [Fact]
        public void DemandInformationLeavesADescriptionOfAHundredCharactersOrLessUnread()
        {
            // At under a hundred characters, nothing is read, so the nullable details stay null.
            RoomModel room = new RoomModel { RoomResources = "Seating Capacity - 12\r\nWhite Board - Yes" };

            room.DemandInformation();

            Assert.Null(room.SeatingCapacity);
            Assert.Null(room.WhiteBoard);
        }
    }
}
