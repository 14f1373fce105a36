// Stand-in for Outlook: the address book (lists, entries, Exchange users) and the free/busy
// times that the host's bookings give each entry. It is not Outlook.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Microsoft.Office.Interop.Outlook
{
    public class AddressLists : List<AddressList>
    {
    }

    public class AddressList
    {
        private readonly AddressEntries _addressEntries = new AddressEntries();

        public AddressList(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public AddressEntries AddressEntries
        {
            get { return _addressEntries; }
        }
    }

    public class AddressEntries : List<AddressEntry>
    {
    }

    /// <summary>
    /// A person or room of the address book, with the times booked in its calendar.
    /// </summary>
    public class AddressEntry
    {
        private readonly ExchangeUser _exchangeUser;
        private readonly List<Tuple<DateTime, DateTime>> _bookings = new List<Tuple<DateTime, DateTime>>();

        /// <param name="exchangeUser">null for an entry that is not an Exchange user</param>
        public AddressEntry(string name, ExchangeUser exchangeUser)
        {
            Name = name;
            _exchangeUser = exchangeUser;
        }

        public string Name { get; private set; }

        public ExchangeUser GetExchangeUser()
        {
            return _exchangeUser;
        }

        /// <summary>
        /// Books start to end in the entry's calendar.
        /// </summary>
        public void Book(DateTime start, DateTime end)
        {
            _bookings.Add(Tuple.Create(start, end));
        }

        /// <summary>
        /// Thirty days from midnight of start's date, one character for every minPerChar minutes:
        /// '0' when free, and when any of those minutes is booked '2' (completeFormat true) or '1'.
        /// </summary>
        public string GetFreeBusy(DateTime start, int minPerChar, object completeFormat)
        {
            char busy = (bool)completeFormat ? '2' : '1';
            int count = 30 * 24 * 60 / minPerChar;
            StringBuilder freeBusy = new StringBuilder(count);
            for (int i = 0; i < count; i++)
            {
                DateTime from = start.Date.AddMinutes(i * minPerChar);
                DateTime to = from.AddMinutes(minPerChar);
                freeBusy.Append(_bookings.Any(booking => booking.Item1 < to && booking.Item2 > from) ? busy : '0');
            }
            return freeBusy.ToString();
        }
    }

    /// <summary>
    /// The Exchange details of an entry; a detail that is not set reads "", as in Outlook.
    /// </summary>
    public class ExchangeUser
    {
        public ExchangeUser(string name)
        {
            Name = name;
            PrimarySmtpAddress = Comments = StreetAddress = OfficeLocation = BusinessTelephoneNumber = string.Empty;
        }

        public string Name { get; private set; }

        public string PrimarySmtpAddress { get; set; }

        public string Comments { get; set; }

        public string StreetAddress { get; set; }

        public string OfficeLocation { get; set; }

        public string BusinessTelephoneNumber { get; set; }
    }
}
