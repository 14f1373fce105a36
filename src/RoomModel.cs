/*
 * Models one room or address-book entry: bindable descriptive properties, the Outlook
 * AddressEntry, its free/busy string and the per-date scheduling state that ExpertViewModel
 * writes. DemandInformation fills the amenity properties by scanning a free-text resource
 * description line by line. Most setters raise PropertyChanged through OnPropertyChange so bound
 * views refresh; Exchange and the auto-properties do not.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.Office.Interop.Outlook;

namespace SmartRoomFinder
{
    public class RoomModel : INotifyPropertyChanged
    {
        public bool IsCurrentDate { get; set; }

        private MeetingSlots _selectedMeetingSlots;

        public MeetingSlots SelectedMeetingSlots
        {
            get { return _selectedMeetingSlots; }
            set
            {
                _selectedMeetingSlots = value;
                OnPropertyChange("SelectedMeetingSlots");
            }
        }

        private ObservableCollection<MeetingSlots> _availableFreeSlots;

        public ObservableCollection<MeetingSlots> AvailableFreeSlots
        {
            // Created lazily, so reads never return null, even after ExpertViewModel assigns null.
            // That null assignment still raises the notification, so bindings read the property
            // again and get a new empty collection.
            get { return _availableFreeSlots ?? (_availableFreeSlots = new ObservableCollection<MeetingSlots>()); }
            set
            {
                _availableFreeSlots = value;
                OnPropertyChange("AvailableFreeSlots");
            }
        }


        /// <summary>
        /// Free windows per date, filled by GetAvailableMinSlot. Each Vector's X is the first free
        /// position and Y is the position just past the run. The reference is readonly, but
        /// ExpertViewModel clears the contents, and a date can be added only once between clears.
        /// </summary>
        public readonly Dictionary<DateTime, List<System.Windows.Vector>> AvailableSlotsList = new Dictionary<DateTime, List<System.Windows.Vector>>();
        public Dictionary<DateTime, int> CurrentStartIndex = new Dictionary<DateTime, int>();
        /// <summary>
        /// Ascending positions whose FreeBusyInfo character is '0', rebuilt on each search.
        /// </summary>
        public IEnumerable<int> ResourceFreeInfo { get; set; }
        public IEnumerable<int> MissingwithResourceFreeInfo { get; set; }
        /// <summary>
        /// The part of ResourceFreeInfo a search kept, intersected with the attendees' common free
        /// positions when they are included. It is not updated for a room that had no match.
        /// </summary>
        public List<int> MatchwithResourceFreeInfo { get; set; }

        public string ParentFreeBusyInfo { get; set; }

        private string _timeName;

        /// <summary>
        /// New entries start in Room mode.
        /// </summary>
        private AddressMode _addressMode = AddressMode.Room;

        public AddressMode AddressMode
        {
            get { return _addressMode; }
            set
            {
                _addressMode = value;
                OnPropertyChange("AddressMode");
            }
        }

        /// <summary>
        /// Read one character per position: only '0' counts as free, and a null string counts as no
        /// free time.
        /// </summary>
        public string FreeBusyInfo { get; set; }




        public string TimeName
        {
            get { return _timeName; }
            set
            {
                _timeName = value;
                OnPropertyChange("TimeName");
            }
        }

        private AddressEntry _exchange;

        /// <summary>
        /// This setter raises no PropertyChanged, so a binding to Exchange does not see a new
        /// entry.
        /// </summary>
        public AddressEntry Exchange
        {
            get { return _exchange; }
            set
            {
                _exchange = value;
            }
        }


        private string _name;

        public string RoomName
        {
            get { return _name; }
            set
            {
                _name = value;
                OnPropertyChange("RoomName");
            }
        }

        private string _address;

        public string Address
        {
            get { return _address; }
            set
            {
                _address = value;
                OnPropertyChange("Address");
            }

        }

        private string _mobileNumber;

        public string MobileNumber
        {
            get { return _mobileNumber; }
            set
            {
                _mobileNumber = value;
                OnPropertyChange("MobileNumber");
            }


        }

        private string _mail;

        public string MailId
        {
            get { return _mail; }
            set
            {
                _mail = value;
                OnPropertyChange("MailId");
            }
        }


        private string _roomResources;

        public string RoomResources
        {
            get { return _roomResources; }

            set
            {
                _roomResources = value;
                OnPropertyChange("RoomResources");
            }
        }

        private string _remote;

        public string Remote
        {
            get { return _remote; }
            set
            {
                _remote = value;
                OnPropertyChange("Remote");
            }
        }

        private string _screen;

        public string Screen
        {
            get { return _screen; }
            set
            {
                _screen = value;
                OnPropertyChange("Screen");
            }
        }

        private string _table;

        public string Table
        {
            get { return _table; }
            set
            {
                _table = value;
                OnPropertyChange("Table");
            }
        }

        private int? _capacity;

        public int? SeatingCapacity
        {
            // A stored 0 reads back as null, so a capacity of zero displays the same as an unknown
            // one. The setter stores the value as given.
            get { return _capacity == 0 ? null : _capacity; }
            set
            {
                _capacity = value;
                OnPropertyChange("SeatingCapacity");
            }
        }

        private string _wifi;

        public string WiFi
        {
            get { return _wifi; }
            set
            {
                _wifi = value;
                OnPropertyChange("WiFi");
            }
        }

        private string _whiteBoard;

        public string WhiteBoard
        {
            get { return _whiteBoard; }
            set
            {
                _whiteBoard = value;
                OnPropertyChange("WhiteBoard");
            }
        }

        /// <summary>
        /// Reads amenities from RoomResources, which must be non-null because its Length is read
        /// first; text of 100 characters or fewer leaves every property unchanged. For each label,
        /// the first line that contains it, compared case-sensitively, supplies the value. A
        /// missing label leaves its property as it was.
        /// </summary>
        internal void DemandInformation()
        {
            if (_roomResources.Length > 100)
            {
                //Remove line feeds
                var trmRoomResources = Regex.Replace(RoomResources, @"\n", string.Empty, RegexOptions.CultureInvariant);

                // Removing \n first and then splitting on \r gives one element per line for CRLF
                // text. Text that uses only \n ends up as a single line.
                var splitNewLine = Regex.Split(trmRoomResources, @"\r");


                //Seating Capacity
                var seatingCapacity =
                    splitNewLine.FirstOrDefault(stringToCheck => stringToCheck.Contains(@"Seating Capacity"));


                if (seatingCapacity != null)
                {
                    // Takes the first number after the first '-', or in the whole line when it has
                    // no dash, so "Seating Capacity - 12 persons" parses as 12. A line with no
                    // number leaves the capacity unchanged.
                    var capacity = Regex.Match(seatingCapacity.Substring(seatingCapacity.IndexOf(@"-", StringComparison.CurrentCultureIgnoreCase) + 1), @"\d+");
                    if (capacity.Success)
                    {
                        // A digit run beyond the int range makes int.Parse throw OverflowException
                        // out of this method.
                        SeatingCapacity = int.Parse(capacity.Value, CultureInfo.InvariantCulture);
                    }
                }

                //White Board

                var whiteBoard = splitNewLine.FirstOrDefault(stringToCheck => stringToCheck.Contains(@"White Board"));

                if (whiteBoard != null)
                {
                    // The value is everything after the first '-', so "White Board - Yes" gives "
                    // Yes" with the leading space kept. A line with no dash is kept whole, because
                    // IndexOf returns -1.
                    WhiteBoard = whiteBoard.Substring(whiteBoard.IndexOf(@"-", StringComparison.CurrentCultureIgnoreCase) + 1);
                }

                //Projector

                var projector = splitNewLine.FirstOrDefault(stringToCheck => stringToCheck.Contains(@"Projector"));

                if (projector != null)
                {
                    Projector = projector.Substring(projector.IndexOf(@"-", StringComparison.CurrentCultureIgnoreCase) + 1);
                }

                var wifi = splitNewLine.FirstOrDefault(stringToCheck => stringToCheck.Contains(@"Wi-Fi"));

                if (wifi != null)
                {
                    // LastIndexOf skips the dash inside the Wi-Fi label itself: "Wi-Fi -
                    // Available" gives " Available", where the first dash would give "Fi -
                    // Available".
                    WiFi = wifi.Substring(wifi.LastIndexOf(@"-", StringComparison.CurrentCultureIgnoreCase) + 1);
                }

                var screen = splitNewLine.FirstOrDefault(stringToCheck => stringToCheck.Contains(@"Screen"));

                if (screen != null)
                {
                    Screen = screen.Substring(screen.IndexOf(@"-", StringComparison.CurrentCultureIgnoreCase) + 1);
                }


                var flipChart = splitNewLine.FirstOrDefault(stringToCheck => stringToCheck.Contains(@"Flip Chart Stand"));

                if (flipChart != null)
                {
                    // Uses the same first-dash rule as White Board, Projector and Screen.
                    FlipChartStand = flipChart.Substring(flipChart.IndexOf(@"-", StringComparison.CurrentCultureIgnoreCase) + 1);
                }
            }

        }

        private string _lan;
        public string Lan
        {
            get
            {
                return _lan;
            }
            set
            {
                _lan = value;
                OnPropertyChange("Lan");
            }

        }
        private string _powerSocket;

        public string PowerSocket
        {
            get
            {
                return _powerSocket;
            }

            set
            {
                _powerSocket = value;
                OnPropertyChange("PowerSocket");
            }

        }


        private string _projector;
        public string Projector
        {
            get { return _projector; }
            set
            {
                _projector = value;
                OnPropertyChange("Projector");
            }
        }

        private string _chartStand;

        public string FlipChartStand
        {
            get { return _chartStand; }
            set
            {
                _chartStand = value;
                OnPropertyChange("FlipChartStand");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged only when a handler is attached. Each caller passes its property
        /// name as a literal, which must match exactly for WPF bindings to update.
        /// </summary>
        private void OnPropertyChange(string propname)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propname));
            }
        }

        private int _id;

        public int RoomId
        {
            get { return _id; }
            set
            {
                _id = value;
                OnPropertyChange("RoomId");
            }
        }
    }
}
