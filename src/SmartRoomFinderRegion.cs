using System;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using Microsoft.Office.Interop.Outlook;

namespace SmartRoomFinder
{
    /// <summary>
    /// The appointment form region: shows RoomView, bound to a RoomViewModel for the item.
    /// </summary>
    public class SmartRoomFinderRegion : UserControl
    {
        private readonly RoomViewModel _viewModel;

        /// <param name="item">The appointment the region is shown in</param>
        public SmartRoomFinderRegion(AppointmentItem item)
        {
            NameSpace session = Globals.ThisAddIn.Application.Session;
            _viewModel = new RoomViewModel(session.GetSelectNamesDialog(), session.AddressLists, item, this);
            Controls.Add(new ElementHost { Dock = DockStyle.Fill, Child = new RoomView { DataContext = _viewModel } });
        }

        /// <summary>
        /// Reads the appointment's times when the region is shown.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible)
            {
                _viewModel.ValidateViewModel(true);
            }
        }

        /// <summary>
        /// Writes the chosen times back to the appointment when the region is left.
        /// </summary>
        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            _viewModel.ValidateViewModelTo(true);
        }

        /// <summary>
        /// Disposes the view model when the region closes.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _viewModel.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
