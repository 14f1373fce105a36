// Stand-in for Outlook: an appointment and its recipients, resolved against the session's
// address lists. It is not Outlook.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Outlook
{
    /// <summary>
    /// An appointment or meeting open in the host.
    /// </summary>
    public class AppointmentItem
    {
        private readonly AddressEntry _organizer;

        public AppointmentItem(Application application, AddressEntry organizer)
        {
            Application = application;
            _organizer = organizer;
            Recipients = new Recipients(application.Session);
        }

        public Application Application { get; private set; }

        public DateTime Start { get; set; }

        public DateTime End { get; set; }

        public bool IsRecurring { get; set; }

        public string Body { get; set; }

        public string Resources { get; set; }

        public string Location { get; set; }

        public Recipients Recipients { get; private set; }

        public bool Sent { get; private set; }

        public AddressEntry GetOrganizer()
        {
            return _organizer;
        }

        /// <summary>
        /// Sends the request: Start to End is booked for each resolved recipient and for the room
        /// named in Resources.
        /// </summary>
        public void Send()
        {
            List<AddressEntry> invited = new List<AddressEntry>();
            for (int index = 1; index <= Recipients.Count; index++)
            {
                if (Recipients[index].Resolved)
                {
                    invited.Add(Recipients[index].AddressEntry);
                }
            }
            AddressEntry room = Application.Session.FindEntry(Resources);
            if (room != null)
            {
                invited.Add(room);
            }
            foreach (AddressEntry entry in invited.Distinct())
            {
                entry.Book(Start, End);
            }
            Sent = true;
        }
    }

    /// <summary>
    /// The recipients of an item or of the Select Names dialog; indexes start at 1, as in Outlook.
    /// </summary>
    public class Recipients
    {
        private readonly NameSpace _session;
        private readonly List<Recipient> _recipients = new List<Recipient>();

        internal Recipients(NameSpace session)
        {
            _session = session;
        }

        public int Count
        {
            get { return _recipients.Count; }
        }

        public Recipient this[int index]
        {
            get { return _recipients[index - 1]; }
        }

        /// <summary>
        /// Adds a recipient by name; it stays unresolved until ResolveAll.
        /// </summary>
        public Recipient Add(string name)
        {
            Recipient recipient = new Recipient(name, null);
            _recipients.Add(recipient);
            return recipient;
        }

        internal void Add(AddressEntry entry)
        {
            _recipients.Add(new Recipient(entry.Name, entry));
        }

        /// <summary>
        /// Resolves each recipient by name against the session's address lists; true when all are
        /// resolved.
        /// </summary>
        public bool ResolveAll()
        {
            foreach (Recipient recipient in _recipients.Where(recipient => !recipient.Resolved))
            {
                recipient.Resolve(_session.FindEntry(recipient.Name));
            }
            return _recipients.All(recipient => recipient.Resolved);
        }

        public void Remove(int index)
        {
            _recipients.RemoveAt(index - 1);
        }
    }

    public class Recipient
    {
        private AddressEntry _addressEntry;

        internal Recipient(string name, AddressEntry addressEntry)
        {
            Name = name;
            _addressEntry = addressEntry;
        }

        public string Name { get; private set; }

        internal bool Resolved
        {
            get { return _addressEntry != null; }
        }

        /// <summary>
        /// The entry the recipient resolved to; for one that is not resolved Outlook throws.
        /// </summary>
        public AddressEntry AddressEntry
        {
            get
            {
                if (_addressEntry == null)
                {
                    throw new COMException("The recipient " + Name + " is not resolved.");
                }
                return _addressEntry;
            }
        }

        internal void Resolve(AddressEntry addressEntry)
        {
            _addressEntry = addressEntry;
        }
    }
}
