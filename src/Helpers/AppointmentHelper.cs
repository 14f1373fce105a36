using System;
using System.Linq;
using Microsoft.Office.Interop.Outlook;

namespace SmartRoomFinder.Helpers
{
    /// <summary>
    /// Reads free/busy times from Exchange for the room and attendee searches.
    /// </summary>
    public static class AppointmentHelper
    {
        /// <summary>
        /// The entry's free/busy text from midnight of start's date, one character a minute, '0'
        /// meaning free.
        /// </summary>
        public static string GetParentBusyInfo(AddressEntry entry, DateTime start)
        {
            return entry.GetFreeBusy(start.Date, 1, true);
        }

        /// <summary>
        /// True when every minute from start to end is free.
        /// </summary>
        public static bool GetFreeBusy(AddressEntry entry, DateTime start, DateTime end)
        {
            string freeBusy = GetParentBusyInfo(entry, start);
            int first = (int)(start - start.Date).TotalMinutes;
            return freeBusy.Substring(first, (int)(end - start).TotalMinutes).All(minute => minute == '0');
        }
    }
}
