// Stand-in for Outlook: the host's Application, its MAPI session and the open item's inspector,
// with only the members that the add-in calls. It is not Outlook.
using System.Linq;

namespace Microsoft.Office.Interop.Outlook
{
    /// <summary>
    /// The Outlook program the add-in is loaded into.
    /// </summary>
    public class Application
    {
        private readonly Inspector _inspector = new Inspector();

        public Application()
        {
            Session = new NameSpace();
        }

        public NameSpace Session { get; private set; }

        /// <summary>
        /// Outlook has one namespace, "MAPI": the session.
        /// </summary>
        public NameSpace GetNamespace(string type)
        {
            return Session;
        }

        public Inspector ActiveInspector()
        {
            return _inspector;
        }
    }

    /// <summary>
    /// The MAPI session: the address lists of the host's address book.
    /// </summary>
    public class NameSpace
    {
        private readonly AddressLists _addressLists = new AddressLists();

        public AddressLists AddressLists
        {
            get { return _addressLists; }
        }

        /// <summary>
        /// The stand-in's session is always open, so logging on and off changes nothing.
        /// </summary>
        public void Logon(object profile, object password, object showDialog, object newSession)
        {
        }

        public void Logoff()
        {
        }

        public SelectNamesDialog GetSelectNamesDialog()
        {
            return new SelectNamesDialog(this);
        }

        /// <summary>
        /// The first entry of any address list with this name, or null.
        /// </summary>
        internal AddressEntry FindEntry(string name)
        {
            return _addressLists.SelectMany(list => list.AddressEntries).FirstOrDefault(entry => entry.Name == name);
        }
    }

    /// <summary>
    /// The window of the open item; it remembers the form page last shown.
    /// </summary>
    public class Inspector
    {
        public string CurrentFormPage { get; private set; }

        public void SetCurrentFormPage(string pageName)
        {
            CurrentFormPage = pageName;
        }
    }

    public enum OlRecipientSelectors
    {
        olShowTo = 1
    }
}
