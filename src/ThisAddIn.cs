using Microsoft.Office.Interop.Outlook;

namespace SmartRoomFinder
{
    /// <summary>
    /// The add-in that Outlook loads; creating it makes it the loaded add-in of Globals.
    /// </summary>
    public class ThisAddIn
    {
        /// <param name="application">The Outlook application the add-in is loaded into</param>
        public ThisAddIn(Application application)
        {
            Application = application;
            Globals.ThisAddIn = this;
        }

        /// <summary>
        /// Gets the Outlook application the add-in is loaded into
        /// </summary>
        public Application Application { get; private set; }
    }

    /// <summary>
    /// Gives the add-in's code the loaded add-in.
    /// </summary>
    public static class Globals
    {
        public static ThisAddIn ThisAddIn { get; internal set; }
    }
}
