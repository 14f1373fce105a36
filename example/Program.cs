// Plays Outlook's part, with the stand-in in stubs/: an address book with rooms and people, an
// appointment tomorrow, the add-in loaded, and its form region shown for the appointment.
using System;
using System.Windows.Forms;
using Microsoft.Office.Interop.Outlook;
using SmartRoomFinder;

namespace Example
{
    public static class Program
    {
        /// <summary>
        /// Appended to every room's Comments after the capacity, white board and projector lines,
        /// in the same "Name - value" lines separated by CRLF that the tests feed to
        /// DemandInformation. It also makes each description longer than the hundred characters
        /// below which the tests show DemandInformation reads nothing.
        /// </summary>
        private const string Equipment = "\r\nWi-Fi - Yes\r\nScreen - 55 inch\r\nFlip Chart Stand - Yes\r\nThis room is bookable through Outlook.";

        /// <summary>
        /// Windows Forms dialogs and the WPF view hosted through ElementHost need a single-threaded
        /// apartment thread.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            Microsoft.Office.Interop.Outlook.Application outlook = new Microsoft.Office.Interop.Outlook.Application();
            // Midnight tomorrow; every booking and the appointment below are whole or fractional
            // hours after it.
            DateTime tomorrow = DateTime.Today.AddDays(1);

            AddressList rooms = new AddressList("All Rooms");
            rooms.AddressEntries.Add(Room("EGTC Orion", "Technology Park, 2nd floor, EGTC", 12, "Yes", "Yes"));
            rooms.AddressEntries.Add(Room("EGTC Vega", "Technology Park, third floor, EGTC", 6, "No", "NA"));
            rooms.AddressEntries.Add(Room("EGHQ Board Room", "Headquarters, 1st floor, EGHQ", 20, "Yes", "Yes"));
            rooms.AddressEntries.Add(Room("DLM Harbour", "D & LM House, 4th floor, DLM", 8, "Yes", "NA"));
            // This entry gets no address, comments or street address, so all of them read as empty
            // strings.
            rooms.AddressEntries.Add(new AddressEntry("Hot Desk 14", new ExchangeUser("Hot Desk 14")));
            // Orion is booked 09:00-11:00 and the Board Room 10:00-10:30. Both overlap the
            // 10:00-11:00 appointment, so only Vega, Harbour and the hot desk have every minute of
            // it free.
            rooms.AddressEntries[0].Book(tomorrow.AddHours(9), tomorrow.AddHours(11));
            rooms.AddressEntries[2].Book(tomorrow.AddHours(10), tomorrow.AddHours(10.5));

            AddressList people = new AddressList("Global Address List");
            AddressEntry organizer = Person("Ada Organizer");
            AddressEntry attendee = Person("Ben Attendee");
            people.AddressEntries.Add(organizer);
            people.AddressEntries.Add(attendee);
            // The attendee is busy 13:00-14:00, outside the appointment but visible to searches
            // over the whole day.
            attendee.Book(tomorrow.AddHours(13), tomorrow.AddHours(14));
            // People go first: SelectNamesDialog opens on the session's first list, and FindEntry
            // also searches the lists in this order.
            outlook.Session.AddressLists.Add(people);
            outlook.Session.AddressLists.Add(rooms);

            AppointmentItem appointment = new AppointmentItem(outlook, organizer)
            {
                Start = tomorrow.AddHours(10),
                End = tomorrow.AddHours(11)
            };
            // Recipients are added by name only and stay unresolved until ResolveAll matches them
            // in the session's lists. Send books only resolved ones, and reading AddressEntry on
            // an unresolved one throws.
            appointment.Recipients.Add(organizer.Name);
            appointment.Recipients.Add(attendee.Name);

            // This must come before the region is created, because the region's constructor reads
            // Globals.ThisAddIn.Application.Session. The constructor stores itself in Globals, so
            // the new object needs no variable.
            new ThisAddIn(outlook);
            using (Form window = new Form { Text = "Appointment - Room finder", Width = 900, Height = 600 })
            {
                window.Controls.Add(new SmartRoomFinderRegion(appointment) { Dock = DockStyle.Fill });
                // Run blocks until the window closes. The using block then disposes the form with
                // its controls, and the region disposes its view model in turn.
                System.Windows.Forms.Application.Run(window);
            }
        }

        /// <summary>
        /// The address local part is the name with spaces turned into dots and lowercased, so "EGTC
        /// Orion" gives "egtc.orion". Comments then begin with, for example, "Seating Capacity -
        /// 12\r\nWhite Board - Yes\r\nProjector - Yes".
        /// </summary>
        private static AddressEntry Room(string name, string address, int seats, string whiteBoard, string projector)
        {
            ExchangeUser room = new ExchangeUser(name)
            {
                PrimarySmtpAddress = name.Replace(" ", ".").ToLowerInvariant() + "@example.com",
                StreetAddress = address,
                Comments = "Seating Capacity - " + seats + "\r\nWhite Board - " + whiteBoard + "\r\nProjector - " + projector + Equipment
            };
            return new AddressEntry(name, room);
        }

        private static AddressEntry Person(string name)
        {
            return new AddressEntry(name, new ExchangeUser(name) { PrimarySmtpAddress = name.Replace(" ", ".").ToLowerInvariant() + "@example.com" });
        }
    }
}
