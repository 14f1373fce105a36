/*
 * Checks ExpertViewModel.GetAllAvailableRoom on hand-built RoomModels. Model books an entry in
 * hour pairs on one day and stores a 570-minute cut of its free/busy text. Search wraps rooms and
 * attendees in an ExpertViewModel and runs it over the same window for a meeting length. The
 * asserts read the returned Meetings and each room's AvailableSlotsList for the day. Its vectors
 * hold window-relative minutes, so adding WindowStart turns them into minutes after midnight for
 * MeetingSlots.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Microsoft.Office.Interop.Outlook;
using SmartRoomFinder;
using SmartRoomFinder.Helpers;
using Xunit;

namespace SmartRoomFinder.Tests
{
    /// <summary>
    /// The expert search of one day, as RoomViewModel runs it: each free/busy text cut to the
    /// 07:00-16:30 window, then the rooms searched against the attendees' common free time.
    /// </summary>
    public class ExpertSearchTests
    {
        /// <summary>
        /// 420 minutes after midnight is 07:00; with the length of 570 minutes the window ends at
        /// 16:30.
        /// </summary>
        private const int WindowStart = 420;
        private static readonly DateTime Day = new DateTime(2030, 1, 7);

        private static RoomModel Model(string name, params double[] busyHours)
        {
            AddressEntry entry = new AddressEntry(name, new ExchangeUser(name));
            // Hours are taken as start/end pairs, so Model("Orion", 7, 9) books 07:00-09:00.
            for (int i = 0; i < busyHours.Length; i += 2)
            {
                entry.Book(Day.AddHours(busyHours[i]), Day.AddHours(busyHours[i + 1]));
            }
            RoomModel model = new RoomModel { RoomName = name, Exchange = entry };
            // After the cut, index 0 is 07:00, so a 7-9 booking makes characters 0-119 busy.
            model.FreeBusyInfo = AppointmentHelper.GetParentBusyInfo(entry, Day).Substring(WindowStart, 570);
            return model;
        }

        private static ObservableCollection<Meeting> Search(bool includeAttendees, int minutes, ObservableCollection<RoomModel> rooms, params RoomModel[] attendees)
        {
            ExpertViewModel expert = new ExpertViewModel(rooms, new ObservableCollection<RoomModel>(attendees))
            {
                IncludeAttendees = includeAttendees
            };
            // The window start and length must match the cut in Model, or the texts and the search
            // would disagree on minute zero.
            return expert.GetAllAvailableRoom(WindowStart, 570, TimeSpan.FromMinutes(minutes), Day);
        }

        [Fact]
        public void FindsTheRoomsFreeWhileEveryAttendeeIsFreeAndOffersTheirWindows()
        {
            // Ada is busy from 10:00 and Ben 07:00-08:00, so the common free time is 08:00-10:00.
            // Orion is free 09:00-10:00, a full hour. Vega, booked 08:30-09:30, has only 30-minute
            // runs inside that time.
            RoomModel room = Model("Orion", 7, 9);
            ObservableCollection<RoomModel> rooms = new ObservableCollection<RoomModel> { room, Model("Vega", 8.5, 9.5) };

            ObservableCollection<Meeting> meetings = Search(true, 60, rooms, Model("Ada", 10, 16.5), Model("Ben", 7, 8));

            Meeting meeting = Assert.Single(meetings);
            Assert.Equal(Day, meeting.StartTime);
            Assert.Equal(60, meeting.Duration);
            Assert.Same(room, Assert.Single(meeting.MeetingResource));
            // The vector (120, 180) plus 420 gives 540-600, that is 09:00-10:00.
            System.Windows.Vector slot = Assert.Single(room.AvailableSlotsList[Day]);
            MeetingSlots window = new MeetingSlots(slot.X + WindowStart, slot.Y + WindowStart, Day, 60);
            Assert.Equal(Day.AddHours(9), window.MeetingStartSpan);
            Assert.Equal(Day.AddHours(10), window.MeetingEndSpan);
        }

        [Fact]
        public void DropsFreeRunsShorterThanTheMeetingButKeepsOneAsLong()
        {
            // Exact is free 09:00-10:00, exactly 60 minutes; Short is free 09:00-09:45, only 45
            // minutes.
            RoomModel exact = Model("Exact", 7, 9, 10, 16.5);
            RoomModel tooShort = Model("Short", 7, 9, 9.75, 16.5);

            Meeting meeting = Search(true, 60, new ObservableCollection<RoomModel> { exact, tooShort }, Model("Ada")).Single();

            Assert.Equal(new[] { exact }, meeting.MeetingResource);
            // The short room still gets an entry for the day, but it is empty.
            Assert.Empty(tooShort.AvailableSlotsList[Day]);
        }

        [Fact]
        public void WithoutAttendeesOnlyTheRoomsOwnFreeTimeCounts()
        {
            RoomModel room = Model("Orion", 7, 9);

            Search(false, 60, new ObservableCollection<RoomModel> { room }, Model("Ada", 7, 16.5)).Single();

            // With attendees excluded, Ada's full-day booking is ignored: (120, 570) is 09:00 to
            // the window end.
            Assert.Equal(new[] { new System.Windows.Vector(120, 570) }, room.AvailableSlotsList[Day]);

            RoomModel alone = Model("Vega", 7, 9);
            Meeting meeting = Assert.Single(Search(false, 60, new ObservableCollection<RoomModel> { alone }));
            Assert.Same(alone, Assert.Single(meeting.MeetingResource));
        }

        [Fact]
        public void NoAttendeesGivesNoResult()
        {
            // With attendees required and none given, the result is null, not an empty collection.
            Assert.Null(Search(true, 60, new ObservableCollection<RoomModel> { Model("Orion") }));
        }

        [Fact]
        public void ASecondSearchOfTheSameDayReplacesTheFirstResults()
        {
            RoomModel room = Model("Orion", 7, 9);
            ObservableCollection<RoomModel> rooms = new ObservableCollection<RoomModel> { room };
            Search(true, 60, rooms, Model("Ada"));
            // The new text is busy until 12:00. The expected (300, 570) alone shows the old (120,
            // 570) slot was replaced, not kept beside it.
            room.FreeBusyInfo = Model("Orion", 7, 12).FreeBusyInfo;

            Search(true, 60, rooms, Model("Ada"));

            Assert.Equal(new[] { new System.Windows.Vector(300, 570) }, room.AvailableSlotsList[Day]);
        }
    }
}
