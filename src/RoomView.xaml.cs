using System.Windows.Controls;

namespace SmartRoomFinder
{
    /// <summary>
    /// The room finder's view; its DataContext is a RoomViewModel.
    /// </summary>
    public partial class RoomView : UserControl
    {
        public RoomView()
        {
            InitializeComponent();
        }
    }
}
