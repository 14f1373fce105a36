// Stand-in for Outlook: the Select Names dialog, as a small Windows Forms dialog over the entries
// of one address list. It is not Outlook.
using System.Linq;
using System.Windows.Forms;

namespace Microsoft.Office.Interop.Outlook
{
    public class SelectNamesDialog
    {
        private readonly NameSpace _session;

        internal SelectNamesDialog(NameSpace session)
        {
            _session = session;
            InitialAddressList = session.AddressLists.FirstOrDefault();
        }

        public OlRecipientSelectors NumberOfRecipientSelectors { get; set; }

        public string ToLabel { get; set; }

        public bool ShowOnlyInitialAddressList { get; set; }

        public bool AllowMultipleSelection { get; set; }

        public Recipients Recipients { get; set; }

        public AddressList InitialAddressList { get; set; }

        /// <summary>
        /// Lists the entries of InitialAddressList. OK gives true, with the chosen entries as
        /// resolved Recipients; Cancel gives false.
        /// </summary>
        public bool Display()
        {
            using (Form form = new Form())
            {
                ListBox entries = new ListBox
                {
                    Dock = DockStyle.Fill,
                    DisplayMember = "Name",
                    SelectionMode = AllowMultipleSelection ? SelectionMode.MultiSimple : SelectionMode.One
                };
                entries.Items.AddRange(InitialAddressList.AddressEntries.ToArray());
                Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
                Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Bottom };
                form.Text = "Select Names: " + InitialAddressList.Name;
                form.Controls.AddRange(new Control[] { entries, new Label { Text = ToLabel, Dock = DockStyle.Top }, ok, cancel });
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                if (form.ShowDialog() != DialogResult.OK)
                {
                    return false;
                }
                Recipients = new Recipients(_session);
                foreach (AddressEntry entry in entries.SelectedItems)
                {
                    Recipients.Add(entry);
                }
                return true;
            }
        }
    }
}
