/*
 * Backs an Outlook appointment form region that finds free meeting rooms. It reads rooms from the
 * "All Rooms" address list into a master collection. It then narrows them into RoomCollection by
 * location, floor, typed text or rooms picked in the Select Names dialog, with an optional floor
 * subset on top. Free/busy is checked either for the appointment's own times (normal mode) or day
 * by day over up to fifteen calendar days (expert mode). Loading, filtering and searching run on
 * BackgroundWorker instances and report back through property-change notifications. The chosen
 * room and time slot are written into the appointment item, which is also sent when booking
 * directly.
 */
using Microsoft.Office.Interop.Outlook;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using SmartRoomFinder.Helpers;
using Exception = System.Exception;

namespace SmartRoomFinder
{
    /// <summary>
    /// ViewModel for RoomView
    /// </summary>
    public class RoomViewModel : INotifyPropertyChanged, IDisposable
    {
        #region Fields

        /// <summary>
        /// Master list of every room read from the address list. Location and text filters build
        /// RoomCollection from it, and it is cleared and refilled only in GetAllRoomList.
        /// </summary>
        private readonly ObservableCollection<RoomModel> _allRoomCollection = new ObservableCollection<RoomModel>();
        private SelectNamesDialog _snd;
        private AddressLists _addList;
        private object _outlookItem;
        /// <summary>
        /// Match terms for one location choice. A room belongs to the location when its address, or
        /// its name if the address is empty, contains any of these terms, compared
        /// case-sensitively.
        /// </summary>
        private string[] _egtc = new string[] { "Technology", "EGTC" };
        private string[] _eghq = new string[] { "Headquarters", "EGHQ", "HQ" };
        private string[] _dlm = new string[] { "D & LM", "DLM", "Holidays" };
        /// <summary>
        /// Ordinal words used by FloorFilter, indexed by floor minus one, so floor 2 reads
        /// "second".
        /// </summary>
        private readonly string[] _ones = new string[] { "first", "second", "third", "Fourth", "Fifth", "Sixth", "Seventh", "Eight", "Nine", "Ten", "Eleven", "Twelve", "Thirteen", "Fourteen", "Fifteen", "Sixteen", "Seventeen", "Eighteen", "Ninteen" };
        /// <summary>
        /// Dates taken from the appointment when the view model is built. The date setters, leaving
        /// expert mode and the reset command fall back to them.
        /// </summary>
        private DateTime _initialStartDate;
        private DateTime _initialEndDate;
        private bool _excludeMe;
        private bool _weekends;
        private string _resultMsg;
        private bool _expertMode;
        private bool _enableResult;
        private bool _includeAttendees = true;
        private string _between;
        private int _hour;
        private int _min = 30;
        private bool _isStatusBar;
        private bool _isOutlook;
        private Meeting _meeting;
        private string _duration;
        private ExpertViewModel _expert;
        private string _selectedLocation;
        private bool _isRoomName;
        private bool _advanced;
        private bool _roomAvailable = true;
        /// <summary>
        /// Read by the normal-mode search worker before each room's free/busy query, so a cancel
        /// set from the UI is seen at the next room. volatile keeps that cross-thread read current.
        /// </summary>
        private volatile bool _cancel;
        private DateTime _meetingStart;
        private DateTime _meetingEnd;
        private bool _asyncMove;
        private int _seatCount = 5;
        private string _outlookcolor = "Black";
        private string _locationcolor = "Black";
        private string _textfilterColor = "Black";
        private int _floorIndex;
        /// <summary>
        /// When false, the next FilteredRoomCount assignment leaves IsAdvanced unchanged. The
        /// setter then puts it back to true, so it affects one assignment only.
        /// </summary>
        private bool _isInternal = true;
        private bool _detailsLoaded;
        private bool _isSeat;
        private bool _isProjector;
        private bool _whiteBoard;
        private bool _flipChart;
        private bool _screen;
        private bool _wifi;
        private string _roomFloor;
        /// <summary>
        /// Choices for the floor combo. "ALL Floors" drops the floor subset, and the numbers are
        /// parsed back by FloorFilter. worker_DoWork replaces this array per location.
        /// </summary>
        private Array _floorsCollection = new object[] { "ALL Floors", 1, 2, 3, 4, 5, 6, 7, 8 };
        private ObservableCollection<Meeting> _meetTool = new ObservableCollection<Meeting>();
        private bool _isSlotMode;
        private int _filterRoomCount;
        private int _availableRoomCount;
        private int _statusRow = 1;
        private ICollectionView _availableRoom;
        private RoomModel _selectedRoom;
        /// <summary>
        /// Rooms on the chosen floor. Null means there is no floor subset, and searches then use
        /// RoomCollection. The AdvancedSearchRooms getter creates an empty one on demand.
        /// </summary>
        private ObservableCollection<RoomModel> _advancedSearchRooms;
        private ObservableCollection<RoomModel> _roomCollection;
        /// <summary>
        /// 100 bytes of unmanaged memory allocated with each instance and released in Dispose.
        /// </summary>
        private IntPtr _nativeResource = Marshal.AllocHGlobal(100);
        private string _searchText;
        private int _locationindex = -1;
        /// <summary>
        /// Active filter mode, one of "OutLook", "Location" or "TextFilter". It decides which label
        /// SetResultColor turns red and whether a floor result updates the count.
        /// </summary>
        private string _selection = "Location";
        private string _organiserName;
        private AddressEntry _organizerAddressEntry;
        private ICommand _resetRoom;
        private ICommand _scheduleCommand;
        private ICommand _filterCommand;
        private ICommand _bookCommand;
        private ICommand _directCommand;
        private ICommand _searchRoomCommand;
        private ICommand _cancelSearchCommand;
        /// <summary>
        /// Location-filter worker. worker_RunWorkerCompleted detaches it, disposes it and clears
        /// this field.
        /// </summary>
        private BackgroundWorker _worker;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the RoomViewModel class.
        /// </summary>
        /// <param name="snd">SelectNameDialog Instance</param>
        /// <param name="addList">Address list returned from SelectDialog</param>
        /// <param name="outlookItem">dynamic interface representing the current Appointment</param>
        /// <param name="parent">Parent form region</param>
        public RoomViewModel(SelectNamesDialog snd, AddressLists addList, object outlookItem, SmartRoomFinderRegion parent)
        {
            _snd = snd;
            _addList = addList;
            _outlookItem = outlookItem;
            // The Outlook objects are stored first because InitializeComponents reads the
            // appointment through _outlookItem, and the later room load uses the dialog and
            // address lists.
            InitializeComponents();
        }

        /// <summary>
        /// Initialize the components
        /// </summary>
        private void InitializeComponents()
        {
            // AsyncMove stays false until the first room load completes; InitialRendering's
            // completion sets it to true.
            AsyncMove = false;
            AppointmentItem item = _outlookItem as AppointmentItem;
            // The initial dates are set first, as the setters fall back to them for a past time.
            _initialEndDate = item.End;
            _initialStartDate = item.Start;
            // The end is assigned before the start. With _meetingStart still at DateTime.MinValue,
            // the end setter's "before the start" check passes. Setting the start first would find
            // it at or after the default end and push the end to start plus 30 minutes.
            MeetingEndDate = _initialEndDate;
            MeetingStartDate = _initialStartDate;
            // For example, 09:00 to 10:30 gives "1 hr 30 Min".
            MeetingDuration = GetMeetingDurationString(MeetingEndDate - MeetingStartDate);
            // A maximum stack size of 0 means the default stack. The room load starts on this
            // separate thread, so the constructor returns before the address list is read.
            Thread initialThread = new Thread(InitialRendering, 0)
            {
                Priority = ThreadPriority.Normal,
                IsBackground = true
            };
            // IsBackground lets the process end without waiting for this thread.
            initialThread.Start();
        }

        /// <summary>
        /// Initial Background Worker to Prepare Room
        /// </summary>
        private void InitialRendering()
        {
            // DoWork fills RoomCollection and _allRoomCollection. The completed handler then sets
            // LocationIndex to 1, publishes the room count and turns on Outlook filter mode.
            BackgroundWorker initialWorker = new BackgroundWorker();
            initialWorker.DoWork += (sender, e) =>
            {
                // GetAllRoomList clears and fills RoomCollection, so the collection must exist
                // first. On null, that call would end in its catch with nothing loaded.
                RoomCollection = null;
                this.RoomCollection = new ObservableCollection<RoomModel>();
                GetAllRoomList();

            };
            initialWorker.RunWorkerCompleted += (sender1, e1) =>
            {
                initialWorker.Dispose();
                initialWorker = null;
                AsyncMove = true;
                LocationIndex = 1;
                // Dispose sets RoomCollection to null, so the completion may find it gone.
                if (RoomCollection != null)
                {
                    FilteredRoomCount = RoomCollection.Count;
                }
                IsOutlook = true;
            };
            initialWorker.RunWorkerAsync();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Exclude me option
        /// </summary>
        public bool ExcludeMe
        {
            get { return _excludeMe; }
            set
            {
                _excludeMe = value;
                OnPropertyChange("ExcludeMe");
                // Only turning the option on runs the attendee check, and CheckExclude may set it
                // straight back to false.
                if (value)
                {
                    CheckExclude();
                }
            }
        }

        /// <summary>
        /// Display alerts while including me
        /// </summary>
        private void CheckExclude()
        {
            AppointmentItem item = (AppointmentItem)_outlookItem;
            // One recipient or fewer counts as no attendees. On Yes, attendee availability is also
            // turned off. On either answer ExcludeMe is reset, and because that reset passes false
            // the setter does not run this check again.
            if (item.Recipients.Count <= 1)
            {
                MessageBoxResult query = MessageBox.Show(@"you have added ""0"" attendees. So enabling this option, expect ""Attendees availability"" should be false. Do you want to continue ?", "Smart Meeting Scheduler", MessageBoxButton.YesNo, MessageBoxImage.Warning);
                if (query == MessageBoxResult.Yes)
                {
                    IncludeAttendees = false;
                    ExcludeMe = false;
                }
                else
                {
                    ExcludeMe = false;
                }
            }
        }

        /// <summary>
        /// Gets or sets IncludeWeekEnds Status
        /// </summary>
        public bool IncludeWeekEnds
        {
            get { return _weekends; }
            set
            {
                _weekends = value;
                this.OnPropertyChange("IncludeWeekEnds");
            }
        }

        /// <summary>
        /// Gets or sets IncludeAttendees Status
        /// </summary>
        public bool IncludeAttendees
        {
            get { return _includeAttendees; }
            set
            {
                _includeAttendees = value;
                this.OnPropertyChange("IncludeAttendees");
            }
        }

        /// <summary>
        /// Gets or sets Result Status Message
        /// </summary>
        public string ResultMessage
        {
            get { return _resultMsg; }
            set
            {
                _resultMsg = value;
                // Every new message starts with all three filter labels black. Only this exact
                // criteria-warning text turns the active filter's label red.
                ResetColor();
                if (value == "Please check your search criteria")
                {
                    SetResultColor();
                }
                OnPropertyChange("ResultMessage");
            }
        }
        /// <summary>
        /// Set result Font Color
        /// </summary>
        private void ResetColor()
        {
            OutlookColor = "Black";
            LocationColor = "Black";
            TextFilterColor = "Black";
        }
        /// <summary>
        /// Set result Font Color
        /// </summary>
        private void SetResultColor()
        {
            // Compares with _selection as set by ExecuteFilter or CommonExeFilter. Any other value
            // leaves all labels black.
            if (_selection == "OutLook")
            {
                OutlookColor = "Red";
            }
            if (_selection == "Location")
            {
                LocationColor = "Red";
            }
            if (_selection == "TextFilter")
            {
                TextFilterColor = "Red";
            }
        }

        /// <summary>
        /// Gets or sets Expert Mode Status
        /// </summary>
        public bool ExpertMode
        {
            get { return _expertMode; }
            set
            {
                // Leaving expert mode restores the initial dates. The flag is still true while
                // they are assigned, so the expert rule (calendar-day past check) applies to them
                // rather than the 30-minute rule.
                if (_expertMode && !value)
                {
                    MeetingStartDate = _initialStartDate;
                    MeetingEndDate = _initialEndDate;
                }
                _expertMode = value;
                OnPropertyChange("ExpertMode");
            }
        }

        /// <summary>
        /// Gets or sets Status Marking if search result is avilable for this search
        /// </summary>
        public bool EnableResult
        {
            get { return _enableResult; }
            set
            {
                _enableResult = value;
                OnPropertyChange("EnableResult");
            }
        }
        /// <summary>
        /// Gets or sets Search Between Date in Expert Mode
        /// </summary>
        public string SearchBetween
        {
            get { return _between; }
            set
            {
                _between = value;
                OnPropertyChange("SearchBetween");
            }
        }


        /// <summary>
        /// Gets or sets Meeting Duration (Hour)
        /// </summary>
        public int DurationHour
        {
            get { return _hour; }
            set
            {
                _hour = value;
                OnPropertyChange("DurationHour");
            }
        }
        /// <summary>
        /// Gets or sets Meeting Duration (Minutes)
        /// </summary>
        public int DurationMin
        {
            get { return _min; }
            set
            {
                _min = value;
                OnPropertyChange("DurationMin");
            }
        }
        /// <summary>
        /// Gets or sets Minimum Seat Count
        /// </summary>
        public int SeatCount
        {
            get { return _seatCount; }
            set
            {
                _seatCount = value;
                OnPropertyChange("SeatCount");
            }
        }
        /// <summary>
        /// Gets or sets Outlook filter Color
        /// </summary>
        public string OutlookColor
        {
            get { return _outlookcolor; }
            set
            {
                _outlookcolor = value;
                OnPropertyChange("OutlookColor");
            }
        }
        /// <summary>
        /// Gets or sets Location Filter Color
        /// </summary>
        public string LocationColor
        {
            get { return _locationcolor; }
            set
            {
                _locationcolor = value;
                OnPropertyChange("LocationColor");
            }
        }
        /// <summary>
        /// Gets or sets Textfilter Color
        /// </summary>
        public string TextFilterColor
        {
            get { return _textfilterColor; }
            set
            {
                _textfilterColor = value;
                OnPropertyChange("TextFilterColor");
            }
        }

        /// <summary>
        /// Gets or Sets Status bar visibility
        /// </summary>
        public bool IsStatusBar
        {
            get { return _isStatusBar; }
            set
            {
                _isStatusBar = value;
                OnPropertyChange("IsStatusBar");
            }
        }

        /// <summary>
        /// Gets or Sets Filter Selection indicator
        /// </summary>
        public bool IsOutlook
        {
            get { return _isOutlook; }
            set
            {
                _isOutlook = value;
                OnPropertyChange("IsOutlook");
            }
        }

        /// <summary>
        /// Gets or sets meeting object
        /// </summary>
        public Meeting SelectedMeeting
        {
            get { return _meeting; }
            set
            {
                _meeting = value;
                if (value != null)
                {
                    // The rooms view is the default collection view of the meeting's room list.
                    // Setting AvailableRooms also selects that view's current item as
                    // SelectedRoom.
                    AvailableRooms = CollectionViewSource.GetDefaultView(value.MeetingResource);
                }
                else
                {
                    AvailableRooms = null;
                }
                if (value != null)
                {
                    // Choosing a meeting also moves the appointment to that meeting's start and
                    // length.
                    SettingMeetingTime();
                }
                OnPropertyChange("SelectedMeeting");
            }
        }

        /// <summary>
        /// Gets or sets Meeting Duration as String
        /// </summary>
        public string MeetingDuration
        {
            get { return _duration; }
            set
            {
                _duration = value;
                OnPropertyChange("MeetingDuration");
            }
        }

        private void SettingMeetingTime()
        {
            AppointmentItem item = (AppointmentItem)_outlookItem;
            // Recurring appointments keep their times. Duration is in minutes and is split into
            // hours and minutes: 90 gives 1 hour and 30 minutes, so a 14:00 start ends at 15:30.
            // The int casts drop any fraction of a minute.
            if (!item.IsRecurring)
            {
                item.Start = _meeting.StartTime;
                int hours = (int)_meeting.Duration / 60;
                int minutes = (int)_meeting.Duration % 60;
                item.End = _meeting.StartTime.AddHours(hours).AddMinutes(minutes);
            }
        }

        /// <summary>
        /// Gets or sets Meeting Tool
        /// </summary>
        public ObservableCollection<Meeting> MeetingTools
        {
            get { return _meetTool; }
            set
            {
                _meetTool = value;
                OnPropertyChange("MeetingTools");
            }
        }

        /// <summary>
        /// Gets or sets View Model for Expert UI
        /// </summary>
        public ExpertViewModel ExpertView
        {
            get { return _expert; }
            internal set
            {
                _expert = value;
            }
        }
        /// <summary>
        /// Gets Locations
        /// </summary>
        public List<string> EkLocations
        {
            get
            {
                // A new list is built on every read. Apart from "All Locations", its names are the
                // exact values worker_DoWork compares SelectedLocation with. "All Locations" falls
                // to that method's last branch, which keeps every room.
                return new List<string>
                {
                    "All Locations",
                    "EGTC",
                    "EGHQ",
                    "DLM"
                };
            }
        }

        /// <summary>
        /// Gets or sets Locations
        /// </summary>
        public string SelectedLocation
        {
            get
            {
                return _selectedLocation;
            }
            set
            {
                _selectedLocation = value;
                this.OnPropertyChange("SelectedLocation");
                // Any non-null location starts the location worker. Null, as set by reset and by
                // the other filter modes, starts nothing.
                if (value != null)
                {
                    GetLocationList();
                }
            }
        }

        /// <summary>
        /// Gets or sets Status Row
        /// </summary>
        public int StatusRow
        {
            get { return this._statusRow; }
            set
            {
                this._statusRow = value;
                OnPropertyChange("StatusRow");
            }
        }
        /// <summary>
        /// Gets or sets Room Name Included
        /// </summary>
        public bool IsRoomName
        {
            get { return this._isRoomName; }
            set
            {
                _isRoomName = value;
                OnPropertyChange("IsRoomName");
            }
        }

        /// <summary>
        ///  Gets or sets advanced search status
        /// </summary>
        public bool IsAdvanced
        {
            get
            {
                return this._advanced;
            }
            set
            {
                this._advanced = value;
                OnPropertyChange("IsAdvanced");
            }
        }

        /// <summary>
        ///  Gets or sets search cancel status
        /// </summary>
        public bool SearchCancel
        {
            get { return this._cancel; }
            set
            {
                _cancel = value;
                OnPropertyChange("SearchCancel");
            }
        }

        /// <summary>
        /// Gets or sets selected Location Index
        /// </summary>
        public int LocationIndex
        {
            get { return this._locationindex; }
            set
            {
                _locationindex = value;
                OnPropertyChange("LocationIndex");
            }
        }
        /// <summary>
        /// Gets or sets Meeting Start Date
        /// </summary>
        public DateTime MeetingStartDate
        {
            get { return _meetingStart; }
            set
            {
                // In expert mode only the calendar day is checked, so any time today is accepted.
                // In normal mode a start up to 30 minutes in the past still passes: at 10:00,
                // 09:40 is kept and 09:20 is replaced by the initial start.
                if (ExpertMode)
                {
                    if (value.Date < DateTime.Now.Date)
                    {
                        MessageBox.Show("The start date  can not occur in past.", "Smart Meeting Scheduler", MessageBoxButton.OK, MessageBoxImage.Warning);
                        value = _initialStartDate;
                    }
                }
                else
                {
                    if (value.AddMinutes(30) < DateTime.Now)
                    {
                        MessageBox.Show("The start date or (time) can not occur in past.", "Smart Meeting Scheduler", MessageBoxButton.OK, MessageBoxImage.Warning);
                        value = _initialStartDate;
                    }
                }

                // A start at or after the end drags the end to start plus 30 minutes. For example,
                // moving the start to 11:00 with an end of 10:30 gives an end of 11:30. That
                // nested assignment runs the end setter's own checks before _meetingStart is
                // stored, so they compare against the old start.
                if (value >= MeetingEndDate)
                {
                    MeetingEndDate = value.AddMinutes(30);
                }
                _meetingStart = value;
                OnPropertyChange("MeetingStartDate");
                MeetingDuration = GetMeetingDurationString(MeetingEndDate - MeetingStartDate);
            }
        }
        /// <summary>
        /// Gets Meeting Duration
        /// </summary>
        private string GetMeetingDurationString(TimeSpan time)
        {
            // Builds the text from whole days, hours and minutes, skipping zero parts. 1 day 2
            // hours gives "1 Day(s) 2 hr ", and 45 minutes gives "45 Min". A zero or negative span
            // adds nothing and returns null; seconds are ignored.
            string val = null;
            if (time.Days > 0)
            {
                val += time.Days + " Day(s) ";
            }
            if (time.Hours > 0)
            {
                val += time.Hours + " hr ";
            }
            if (time.Minutes > 0)
            {
                val += time.Minutes + " Min";
            }
            return val;
        }

        /// <summary>
        /// Gets or sets Meeting End Date
        /// </summary>
        public DateTime MeetingEndDate
        {
            get { return _meetingEnd; }
            set
            {
                // Same past checks as the start setter, but the fallback is the initial end.
                if (ExpertMode)
                {
                    if (value.Date < DateTime.Now.Date)
                    {
                        MessageBox.Show("The end date can not occur in past.", "Smart Meeting Scheduler", MessageBoxButton.OK, MessageBoxImage.Warning);
                        value = _initialEndDate;
                    }
                }
                else
                {
                    if (value.AddMinutes(30) < DateTime.Now)
                    {
                        MessageBox.Show("The end date or (time) can not occur in past.", "Smart Meeting Scheduler", MessageBoxButton.OK, MessageBoxImage.Warning);
                        value = _initialEndDate;
                    }
                }

                // Normal mode rejects an end at or before the start and keeps the previous end.
                // Expert mode compares calendar days only, so an end earlier in the day than the
                // start on the same day is accepted.
                if (value <= MeetingStartDate && !ExpertMode)
                {
                    MessageBox.Show("The end date or (time) you entered occurs before the start date.", "Smart Meeting Scheduler", MessageBoxButton.OK, MessageBoxImage.Warning);
                    value = _meetingEnd;
                }
                else if (value.Date < MeetingStartDate.Date && ExpertMode)
                {
                    MessageBox.Show("The end date you entered occurs before the start date.", "Smart Meeting Scheduler", MessageBoxButton.OK, MessageBoxImage.Warning);
                    value = _meetingEnd;
                }
                _meetingEnd = value;
                OnPropertyChange("MeetingEndDate");
                // Recomputed from the stored values, so a rejected end leaves the duration text as
                // it was.
                MeetingDuration = GetMeetingDurationString(MeetingEndDate - MeetingStartDate);
            }
        }

        /// <summary>
        /// Gets or sets Async Move
        /// </summary>
        public bool AsyncMove
        {
            get { return _asyncMove; }
            set
            {
                _asyncMove = value;
                OnPropertyChange("AsyncMove");
            }
        }
        /// <summary>
        /// Gets or sets Floor Index
        /// </summary>
        public int FloorIndex
        {
            get { return _floorIndex; }
            set
            {
                _floorIndex = value;
                // A floor index of 0 or more outside Outlook mode switches back to location
                // filtering, which empties RoomCollection. ExecuteFilter sets -1, which skips
                // this.
                if (!IsOutlook && FloorIndex > -1)
                {
                    CommonExeFilter("Location");
                }
                OnPropertyChange("FloorIndex");
            }
        }

        /// <summary>
        /// Gets or sets Is Room Available for the Search
        /// </summary>
        public bool IsRoomAvailable
        {
            get { return _roomAvailable; }
            set
            {
                _roomAvailable = value;
                OnPropertyChange("IsRoomAvailable");
                // Changing availability always resets the label colours. A later ResultMessage may
                // turn one red again.
                ResetColor();
            }
        }

        /// <summary>
        /// Gets or sets IsSeat
        /// </summary>
        public bool IsSeat
        {
            get { return _isSeat; }
            set
            {
                _isSeat = value;
                OnPropertyChange("IsSeat");
                // Turning any feature option on loads the extra room details once (see
                // GetDetails). Turning it off triggers nothing.
                if (value)
                {
                    GetDetails();
                }
            }
        }
        /// <summary>
        /// Gets or sets IsProjector
        /// </summary>
        public bool IsProjector
        {
            get { return _isProjector; }
            set
            {
                _isProjector = value;
                OnPropertyChange("IsProjector");
                if (value)
                {
                    GetDetails();
                }
            }
        }
        /// <summary>
        /// Gets or sets IsWhiteBoard
        /// </summary>
        public bool IsWhiteBoard
        {
            get { return _whiteBoard; }
            set
            {
                _whiteBoard = value;
                OnPropertyChange("IsWhiteBoard");
                if (value)
                {
                    GetDetails();
                }
            }
        }

        /// <summary>
        /// Gets or sets IsFlipChart
        /// </summary>
        public bool IsFlipChart
        {
            get { return _flipChart; }
            set
            {
                _flipChart = value;
                OnPropertyChange("IsFlipChart");
                if (value)
                {
                    GetDetails();
                }
            }
        }
        /// <summary>
        /// Gets or sets IsScreen
        /// </summary>
        public bool IsScreen
        {
            get { return _screen; }
            set
            {
                _screen = value;
                OnPropertyChange("IsScreen");
                if (value)
                {
                    GetDetails();
                }
            }
        }

        /// <summary>
        /// Gets or sets IsWifi
        /// </summary>
        public bool IsWiFi
        {
            get { return _wifi; }
            set
            {
                _wifi = value;
                OnPropertyChange("IsWiFi");
                if (value)
                {
                    GetDetails();
                }
            }
        }
        /// <summary>
        /// Gets or sets Room Floor
        /// </summary>
        public string RoomFloor
        {
            get { return _roomFloor; }
            set
            {
                // Going from a specific floor back to "ALL Floors" drops the floor subset, so
                // searches use RoomCollection again and the count shows its size. On the first
                // assignment, when _roomFloor is null, nothing is dropped.
                if (_roomFloor != null)
                {
                    if (_roomFloor != "ALL Floors" && value == "ALL Floors")
                    {
                        _advancedSearchRooms = null;
                        this.FilteredRoomCount = this.RoomCollection.Count;
                    }
                }
                _roomFloor = value;
                OnPropertyChange("RoomFloor");

                if (value != null)
                {
                    // A numbered floor starts the floor worker. "ALL Floors" and null start
                    // nothing.
                    if (value != "ALL Floors")
                    {
                        GetFloorList();
                    }
                }
            }
        }
        /// <summary>
        /// Gets or sets IsSlotMode
        /// </summary>
        public bool IsSlotMode
        {
            get { return _isSlotMode; }
            set
            {
                _isSlotMode = value;
                OnPropertyChange("IsSlotMode");
            }
        }

        /// <summary>
        /// Gets or sets the Filtered Room Count
        /// </summary>
        public int FilteredRoomCount
        {
            get { return _filterRoomCount; }
            set
            {
                _filterRoomCount = value;
                // Normally the advanced options follow the count and are on when at least one room
                // is listed. floorworker_RunWorkerCompleted clears _isInternal first, so an empty
                // floor result does not switch them off.
                if (_isInternal)
                {
                    IsAdvanced = value > 0;
                }
                OnPropertyChange("FilteredRoomCount");
                _isInternal = true;
            }
        }

        /// <summary>
        /// Gets or sets Available room Count
        /// </summary>
        public int AvailableRoomCount
        {
            get { return _availableRoomCount; }
            set
            {
                _availableRoomCount = value;
                OnPropertyChange("AvailableRoomCount");
            }
        }
        /// <summary>
        /// Gets or sets Available rooms
        /// </summary>
        public ICollectionView AvailableRooms
        {
            get { return _availableRoom; }
            set
            {
                _availableRoom = value;
                OnPropertyChange("AvailableRooms");
                if (_availableRoom == null) return;
                // A new view with a current item selects that room at once, which builds its free
                // slots.
                if (_availableRoom.CurrentItem != null)
                    SelectedRoom = _availableRoom.CurrentItem as RoomModel;
            }
        }

        /// <summary>
        /// Gets or sets selected room for booking
        /// </summary>
        public RoomModel SelectedRoom
        {
            get { return _selectedRoom; }
            set
            {
                _selectedRoom = value;
                OnPropertyChange("SelectedRoom");
                // Slots are built only when the room has a slot list for the selected meeting's
                // start, and that lookup reads SelectedMeeting. Each vector's X and Y are shifted
                // by CurrentStartIndex, the offset at which ValidateIndexAndLength cut that day's
                // window. The shifted values go to MeetingSlots with the meeting start and the
                // requested length. For example, with an index of 630, (0, 60) becomes (630, 690).
                if (SelectedRoom != null && SelectedRoom.AvailableSlotsList != null && SelectedRoom.AvailableSlotsList.ContainsKey(SelectedMeeting.StartTime))
                {
                    List<Vector> slots = SelectedRoom.AvailableSlotsList[SelectedMeeting.StartTime];
                    if (slots.Count > 0)
                    {
                        // The slot list is rebuilt on every selection, and the first slot becomes
                        // the chosen one.
                        SelectedRoom.AvailableFreeSlots.Clear();
                        for (int i = 0; i < slots.Count; i++)
                        {
                            SelectedRoom.AvailableFreeSlots.Add(new MeetingSlots(slots[i].X + SelectedRoom.CurrentStartIndex[SelectedMeeting.StartTime], slots[i].Y + SelectedRoom.CurrentStartIndex[SelectedMeeting.StartTime], SelectedMeeting.StartTime, GetMeetingTimeSpan()));
                        }
                        if (SelectedRoom.AvailableFreeSlots.Count > 0)
                        {
                            SelectedRoom.SelectedMeetingSlots = SelectedRoom.AvailableFreeSlots.First();
                        }
                    }
                }
            }
        }

        private double GetMeetingTimeSpan()
        {
            // This is the requested length, not the meeting's: 1 hour 30 minutes gives 90.
            return new TimeSpan(DurationHour, DurationMin, 0).TotalMinutes;
        }
        /// <summary>
        /// Array of floors to be used in floor selection combo
        /// </summary>
        public Array FloorsCollection
        {
            get
            {
                return _floorsCollection;
            }
            set
            {
                _floorsCollection = value;
                OnPropertyChange("FloorsCollection");
            }
        }

        /// <summary>
        /// Advandced Search Rooms
        /// </summary>
        private ObservableCollection<RoomModel> AdvancedSearchRooms
        {
            get
            {
                // Created on first read. Code that needs to know whether a floor subset exists
                // therefore tests the field, not this property.
                return _advancedSearchRooms ?? (_advancedSearchRooms = new ObservableCollection<RoomModel>());
            }
        }
        /// <summary>
        /// Collection of RoomModel
        /// </summary>
        public ObservableCollection<RoomModel> RoomCollection
        {
            get { return _roomCollection; }
            internal set
            {
                _roomCollection = value;
            }
        }
        /// <summary>
        /// Gets/Sets Search text
        /// </summary>
        public string SearchText
        {
            get { return _searchText; }
            set
            {
                // The first non-empty text typed while not in room-name mode switches to text
                // filtering. ExecuteFilter runs before the text is stored, and its TextFilter
                // branch leaves SearchText alone. Every change, including clearing the text, then
                // refilters.
                if (string.IsNullOrEmpty(_searchText) && !string.IsNullOrEmpty(value) && !IsRoomName)
                {
                    IsRoomName = true;
                    ExecuteFilter("TextFilter");
                }
                _searchText = value;
                OnPropertyChange("SearchText");
                GetTextFilter();
            }
        }
        /// <summary>
        /// Gets RoomViewModel Reset Command
        /// </summary>
        public ICommand ResetCommand
        {
            get { return _resetRoom ?? (_resetRoom = new RelayCommand(param => ExecuteReset())); }
        }
        /// <summary>
        /// Reset the filters in RoomControl 
        /// </summary>
        private void ExecuteReset()
        {
            AppointmentItem item = (AppointmentItem)_outlookItem;
            // The appointment and the view model both return to the initial dates. Turning
            // ExpertMode off below restores them once more if it was on.
            MeetingStartDate = item.Start = _initialStartDate;
            MeetingEndDate = item.End = _initialEndDate;
            AvailableRooms = null;
            MeetingTools = null;
            // Null floor and null location start no workers.
            RoomFloor = null;
            IsWhiteBoard = false;
            IsFlipChart = false;
            IsSeat = false;
            IsProjector = false;
            IsOutlook = true;
            ExcludeMe = false;
            ExpertMode = false;
            IncludeAttendees = true;
            SelectedLocation = null;
            // Location filtering clears the search text and the room list, so the count is already
            // zero here.
            ExecuteFilter("Location");
            AvailableRoomCount = 0;
            FilteredRoomCount = 0;
            // Set after the count, because assigning 0 to FilteredRoomCount switches the advanced
            // options off.
            IsAdvanced = true;
            SearchBetween = string.Empty;
            item.Resources = string.Empty;
            item.Location = string.Empty;
        }
        /// <summary>
        /// Gets RoomViewModel ScheduleResource Command
        /// </summary>
        public ICommand ScheduleResourceCommand
        {
            get { return _scheduleCommand ?? (_scheduleCommand = new RelayCommand(param => ScheduleResource())); }
        }
        /// <summary>
        /// Search for the list of rooms in Column View (Normal View in Expert)
        /// </summary>
        private void ScheduleResource()
        {
            AppointmentItem sItem = (AppointmentItem)_outlookItem;
            // The organizer's name is kept for ExpertSearch, which skips that recipient when
            // ExcludeMe and IncludeAttendees are both on.
            _organizerAddressEntry = sItem.GetOrganizer();
            _organiserName = _organizerAddressEntry.Name;
            SearchBetween = string.Empty;
            // Cleared so the completed handler starts a fresh result list.
            MeetingTools = null;
            BackgroundWorker worker = new BackgroundWorker();
            worker.WorkerSupportsCancellation = true;
            worker.WorkerReportsProgress = true;
            AsyncMove = false;
            worker.DoWork += (sender, e) =>
            {

                // ExpertSearch returns null after a warning or a failure, and "Break" then tells
                // the completed handler to show nothing. Otherwise the span's whole days set the
                // loop: 3 days 5 hours gives 3, so days 0 to 3, four in all, are examined.
                object result = ExpertSearch();
                if (result == null)
                {
                    e.Result = "Break";
                }
                else
                {
                    int days = (MeetingEndDate - MeetingStartDate).Days;
                    e.Result = ExecuteExpertProcess(days, MeetingStartDate);
                }
            };
            worker.RunWorkerCompleted += (sender, args) =>
            {
                // The searched range is shown once the worker finishes, whatever the outcome.
                SearchBetween = string.Concat(MeetingStartDate.ToShortDateString(), " To ", MeetingEndDate.ToShortDateString());

                AsyncMove = true;
                worker = null;
                // MeetingTools was set to null before the search, so a fresh collection receives
                // the results.
                if (MeetingTools == null)
                {
                    MeetingTools = new ObservableCollection<Meeting>();
                }
                // Exceptions thrown in DoWork, including those rethrown by ExecuteExpertProcess,
                // arrive here as args.Error.
                if (args.Error != null)
                {
                    ResultMessage = "The search failed: " + args.Error.Message;
                    IsRoomAvailable = false;
                }
                else if (args.Result != null && args.Result.ToString() != "Break")
                {
                    IEnumerable<Meeting> result = args.Result as IEnumerable<Meeting>;
                    if (result != null && result.Count() > 0)
                    {
                        foreach (var item in result)
                        {
                            // Feature filters run in the completed handler, after the free/busy
                            // search. A time slot is kept only if a room with the chosen features
                            // remains.
                            item.MeetingResource = GetRoomFiltered(item.MeetingResource);
                            if (item.MeetingResource.Count > 0)
                            {
                                MeetingTools.Add(item);
                            }
                        }
                        if (MeetingTools.Count > 0)
                        {
                            // Selecting the first slot also writes its time into the appointment
                            // through SettingMeetingTime.
                            SelectedMeeting = MeetingTools[0];
                        }
                        else
                        {
                            ResultMessage = "No Rooms are available in your search criteria.";
                            IsRoomAvailable = false;
                            // The later assignment matters here. IsRoomAvailable has just reset
                            // the colours, and this message turns the active filter's label red
                            // again.
                            if (FilteredRoomCount < 1)
                            {
                                ResultMessage = "Please check your search criteria";
                            }
                        }
                        IsStatusBar = true;
                    }
                    else
                    {
                        ResultMessage = "No Rooms are available in your search criteria.";
                        IsRoomAvailable = false;
                        if (FilteredRoomCount < 1)
                        {
                            ResultMessage = "Please check your search criteria";
                        }
                    }
                }
            };
            worker.RunWorkerAsync();
        }
        /// <summary>
        /// Update the free/busy information of rooms and resources for the given range
        /// </summary>
        /// <param name="start"></param>
        /// <param name="length"></param>
        private void UpdateFreeBusyInfo(int start, int length)
        {
            // Each room's and resource's full free/busy string is fetched once from
            // MeetingStartDate and cached in ParentFreeBusyInfo; each call only cuts out one day
            // at start. A slice that runs past the end of the string throws in Substring and is
            // skipped, leaving that item's FreeBusyInfo as it was.
            try
            {
                foreach (RoomModel item in ExpertView.RoomCollection)
                {
                    if (item.ParentFreeBusyInfo == null)
                    {
                        item.ParentFreeBusyInfo = AppointmentHelper.GetParentBusyInfo(item.Exchange, MeetingStartDate);
                    }
                    try
                    {
                        item.FreeBusyInfo = item.ParentFreeBusyInfo.Substring(start, length);
                    }
                    catch (Exception)
                    {

                    }
                }
                foreach (RoomModel item in ExpertView.ResourceCollection)
                {
                    if (item.ParentFreeBusyInfo == null)
                    {
                        item.ParentFreeBusyInfo = AppointmentHelper.GetParentBusyInfo(item.Exchange, MeetingStartDate);
                    }
                    try
                    {
                        item.FreeBusyInfo = item.ParentFreeBusyInfo.Substring(start, length);
                    }
                    catch (Exception)
                    {

                    }
                }
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Execute Expert process
        /// </summary>
        internal ObservableCollection<Meeting> ExecuteExpertProcess(int howmanydays, DateTime startdate)
        {
            int currindex = 0;
            // Each day's slice of the free/busy string is 24 * 60 = 1440 characters, one per
            // minute of a 24-hour day. Day i therefore starts at offset i * 1440, so a 14-day
            // window reads offsets 0 to 20160 plus one more day.
            const int MinutesPerDay = 24 * 60;
            // At most 14 extra days, so the loop below covers up to 15 days.
            howmanydays = (howmanydays > 14) ? 14 : howmanydays;
            ObservableCollection<Meeting> meetingCollection = new ObservableCollection<Meeting>();
            try
            {
                // The bound is inclusive: the start day plus howmanydays more.
                for (int i = 0; i <= howmanydays; i++)
                {
                    // This must run before ValidateIndexAndLength. That method cuts the
                    // business-hours window out of the per-day FreeBusyInfo set here, not out of
                    // ParentFreeBusyInfo.
                    UpdateFreeBusyInfo(currindex, MinutesPerDay);
                    // The offset advances before the weekend check, so skipped days still move it
                    // and later days read their own slice.
                    currindex += MinutesPerDay;
                    int[] window = ValidateIndexAndLength(startdate);
                    // Slots are found inside this day's cut window. The requested length comes
                    // from DurationHour and DurationMin, not from the search span.
                    ObservableCollection<Meeting> meeting = ExpertView.GetAllAvailableRoom(window[0], window[1], new TimeSpan(DurationHour, DurationMin, 0), startdate);
                    // Friday and Saturday are the days treated as the weekend. Without
                    // IncludeWeekEnds their results are computed and then dropped.
                    if (startdate.DayOfWeek == DayOfWeek.Friday || startdate.DayOfWeek == DayOfWeek.Saturday)
                    {
                        if (!IncludeWeekEnds)
                        {
                            startdate = startdate.AddDays(1);
                            continue;
                        }
                    }
                    if (meeting != null)
                    {
                        foreach (var item in meeting)
                        {
                            meetingCollection.Add(item);
                        }
                    }
                    startdate = startdate.AddDays(1);
                }
            }
            catch (Exception)
            {
                // A failed day ends the search, and the error reaches ScheduleResource rather
                // than the days found so far being shown as the whole result.
                throw;
            }
            return meetingCollection;
        }
        /// <summary>
        /// Change the Start Time and End Time Based on current date
        /// </summary>
        /// <param name="meetingDate"></param>
        /// <returns></returns>
        private int[] ValidateIndexAndLength(DateTime meetingDate)
        {
            int start = 420;// start index for free busy info
            int length = 570; // length for free busy info
            bool isCurrentDate = false;
            int current;
            // Today's window starts at the half-hour block holding the current time, counted from
            // 07:00. At 10:45, current is (10 - 7) * 2 + 1 = 7, so start is 7 * 30 + 420 = 630 and
            // length is 570 - 210 = 360, which still ends at offset 990.
            if (meetingDate.Date == DateTime.Now.Date)
            {
                isCurrentDate = true;
                current = (DateTime.Now.Hour - 7) * 2;
                if (DateTime.Now.Minute >= 30)
                {
                    current++;
                }
                start = (current * 30) + 420;
                length = 570 - (current * 30);
            }
            foreach (RoomModel room in ExpertView.RoomCollection)
            {
                try
                {
                    room.IsCurrentDate = isCurrentDate;
                    // The start offset is stored per day so SelectedRoom can shift its slot
                    // vectors back. Resources get the same cut but no stored offset.
                    room.CurrentStartIndex[meetingDate] = start;
                    // Cuts the window out of this day's slice. A slice too short for it throws,
                    // and the room keeps the full day's slice.
                    room.FreeBusyInfo = room.FreeBusyInfo.Substring(start, length);
                }
                catch (Exception)
                {

                }
            }
            foreach (RoomModel resource in ExpertView.ResourceCollection)
            {
                try
                {
                    resource.FreeBusyInfo = resource.FreeBusyInfo.Substring(start, length);
                }
                catch (Exception)
                {
                }
            }
            return new int[] { start, length };
        }
        /// <summary>
        /// Expert Search - Up to 14 Days
        /// </summary>
        private object ExpertSearch()
        {
            AppointmentItem sItem = (AppointmentItem)_outlookItem;
            // Resources and location are emptied before the search, so an earlier booked room does
            // not stay in the item.
            sItem.Resources = string.Empty;
            sItem.Location = string.Empty;
            NameSpace ns = Globals.ThisAddIn.Application.GetNamespace("MAPI");
            try
            {
                // A Friday or Saturday start needs IncludeWeekEnds; any other day passes this
                // check.
                if (!((MeetingStartDate.DayOfWeek == DayOfWeek.Friday || MeetingStartDate.DayOfWeek == DayOfWeek.Saturday) ? IncludeWeekEnds : true))
                {
                    MessageBox.Show("Please Mark 'Include Week Ends' option for scheduling meeting on non - working days.", "Scheduler Expert", MessageBoxButton.OK, MessageBoxImage.Information);
                    return null;
                }
                if (MeetingStartDate.Date < DateTime.Now.Date)
                {
                    MessageBox.Show("Meeting start date is not valid", "Scheduler Expert", MessageBoxButton.OK, MessageBoxImage.Information);
                    return null;
                }
                if (MeetingStartDate.Date == DateTime.Now.Date)
                {
                    // The day's window closes at 16:30, so from 17:00 on a same-day search is
                    // refused.
                    if (DateTime.Now.Hour >= 17)
                    {
                        MessageBox.Show("Current day business hours are over. Please change the meeting period accordingly.", "Scheduler Expert", MessageBoxButton.OK, MessageBoxImage.Information);
                        return null;
                    }
                }
                ns.Logon(Missing.Value, Missing.Value, Missing.Value, Missing.Value);
                sItem.Recipients.ResolveAll();
                if (sItem.Recipients.Count == 1)
                {
                    sItem.Recipients.Add("null");
                }
                ObservableCollection<RoomModel> roomcollection = RoomCollection;
                // A floor subset, when present, replaces the filtered room list.
                if (_advancedSearchRooms != null)
                {
                    roomcollection = AdvancedSearchRooms;
                }
                // Each room's full free/busy string is fetched again from MeetingStartDate,
                // replacing any value cached by an earlier search.
                for (int cnt = 0; cnt < roomcollection.Count; cnt++)
                {
                    roomcollection[cnt].ParentFreeBusyInfo = AppointmentHelper.GetParentBusyInfo(roomcollection[cnt].Exchange, MeetingStartDate);
                }
                ObservableCollection<RoomModel> onlyResourceCollection = new ObservableCollection<RoomModel>();
                // Outlook recipient collections are 1-based. Each recipient that becomes a
                // RoomModel joins the resource list. Entries that PrepareRoom rejects come back
                // null and are skipped.
                for (int res = 1; res <= sItem.Recipients.Count; res++)
                {
                    RoomModel resource = null;
                    try
                    {
                        resource = PrepareRoom(sItem.Recipients[res].AddressEntry);
                        // The organizer is left out only when attendees are included and ExcludeMe
                        // is on, matched by display name.
                        if (IncludeAttendees && ExcludeMe)
                        {
                            if (resource.RoomName == _organiserName)
                            {
                                continue;
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // The recipient that failed is removed, and the one that moves into its
                        // place is read next. The placeholder added above is index 2.
                        sItem.Recipients.Remove(res--);
                        continue;
                    }
                    if (resource == null)
                    {
                        continue;
                    }
                    resource.ParentFreeBusyInfo = AppointmentHelper.GetParentBusyInfo(resource.Exchange, MeetingStartDate);
                    onlyResourceCollection.Add(resource);
                }
                ExpertView = new ExpertViewModel(roomcollection, onlyResourceCollection)
                {
                    IncludeAttendees = IncludeAttendees
                };
            }
            catch (Exception)
            {
                AsyncMove = true;
                ns.Logoff();
                // A failed search stops here rather than going on with an earlier ExpertView.
                // ScheduleResource treats null as "Break".
                return null;
            }
            // Returned as object so ScheduleResource can tell success from null.
            return ExpertView;
        }
        /// <summary>
        /// Gets the RoomViewModel Filter Command
        /// </summary>
        public ICommand FilterCommand
        {
            get { return _filterCommand ?? (_filterCommand = new RelayCommand(ExecuteFilter)); }
        }
        /// <summary>
        /// Filter the rooms with the selected filter option
        /// </summary>
        /// <param name="prop"></param>
        private void ExecuteFilter(object prop)
        {
            // Every mode change starts from an empty room list and no floor subset. Setting
            // FloorIndex to -1 keeps the floor setter from running CommonExeFilter.
            _advancedSearchRooms = null;
            FloorIndex = -1;
            IsRoomAvailable = true;
            _selection = prop.ToString();
            RoomCollection = null;
            RoomCollection = new ObservableCollection<RoomModel>();
            FilteredRoomCount = this.RoomCollection.Count;
            switch (_selection)
            {

                // Outlook mode replaces the list with rooms picked in the Select Names dialog.
                case "OutLook":
                    if (RoomCollection != null)
                    {
                        RoomCollection.Clear();
                        FilteredRoomCount = RoomCollection.Count;
                    }
                    // StatusRow follows the mode: 0 for Outlook, 1 for location, 2 for text.
                    StatusRow = 0;
                    SearchText = string.Empty;
                    SelectedLocation = null;
                    OutLookFilterPopup();
                    break;
                // Location mode waits for a location, and SelectedLocation's setter then starts
                // the worker.
                case "Location":
                    SearchText = string.Empty;
                    StatusRow = 1;
                    break;
                case "TextFilter":
                    SelectedLocation = null;
                    StatusRow = 2;
                    break;
            }
        }

        private void CommonExeFilter(string selection)
        {
            // Only "Location" does anything more: it clears the text and the room list and sets
            // the location index back to 1. Any other value only changes _selection.
            _selection = selection;
            if (_selection == "Location")
            {
                SearchText = string.Empty;
                RoomCollection = null;
                RoomCollection = new ObservableCollection<RoomModel>();
                FilteredRoomCount = this.RoomCollection.Count;
                StatusRow = 1;
                LocationIndex = 1;
            }
        }

        /// <summary>
        /// Gets the RoomViewModel TakeRoom Command
        /// </summary>
        public ICommand TakeRoomCommand
        {
            get { return _bookCommand ?? (_bookCommand = new RelayCommand(TakeRoom)); }
        }
        /// <summary>
        /// Browse to add selected room in Appontment item
        /// </summary>
        /// <param name="prop"></param>
        private void TakeRoom(object prop)
        {
            AppointmentItem sItem = (AppointmentItem)_outlookItem;
            NameSpace ns = Globals.ThisAddIn.Application.GetNamespace("MAPI");
            ns.Logon(Missing.Value, Missing.Value, Missing.Value, Missing.Value);
            // In expert mode the chosen slot's times replace the appointment's, unless the
            // appointment recurs.
            if (ExpertMode && SelectedRoom.SelectedMeetingSlots != null && !sItem.IsRecurring)
            {
                sItem.Start = SelectedRoom.SelectedMeetingSlots.SelectedMinSpanTime;
                sItem.End = SelectedRoom.SelectedMeetingSlots.SelectedMaxSpanTime;
            }
            string prestr = string.Empty;
            if (sItem.Body != null)
            {
                prestr = sItem.Body;
            }
            string htmldata = @"<html lang=""en""><head><title>This meeting was scheduled by smart meeting scheduler</title></head><body style=""background:#FFF""><table style=""background:#FFF;width:100%""><tr><td width=""10""></td><td colspan=""2"" style=""text-align:right;font-size: 9pt;font-family: 'Arial','sans-serif';color: #ccc;""><i>* This meeting was scheduled by Smart Meeting Scheduler</i></td><td width=""10""></td></tr></table></body></html>\\n";
            htmldata = RemoveHtml(htmldata);
            int count = prestr.Count();
            if (count != 0)
            {
                count--;
            }
            // The room goes into both Resources and Location. With an address, Location becomes
            // "name - address" with commas turned into spaces, so "Room A" at "Block 2, Level 3"
            // gives "Room A - Block 2  Level 3".
            sItem.Resources = SelectedRoom.RoomName;
            sItem.Location = SelectedRoom.RoomName;
            if (!string.IsNullOrEmpty(SelectedRoom.Address))
            {
                string address = SelectedRoom.Address;
                address = address.Replace(",", " ");
                sItem.Location = SelectedRoom.RoomName + " - " + address;
            }
            sItem.Recipients.ResolveAll();
            ns.Logoff();
            // Brings the active inspector back to the appointment page, where the filled-in item
            // is shown.
            sItem.Application.ActiveInspector().SetCurrentFormPage("Appointment");
        }


        /// <summary>
        /// Strips the HTML tags.
        /// </summary>
        /// <param name="strHtml">The HTML tagged text.</param>
        /// <returns>The normal text.</returns>
        public static string RemoveHtml(string strHtml)
        {
            // The lazy pattern removes each tag up to its first closing bracket, including tags
            // broken over lines, so "<b>Hi</b>" becomes "Hi". Text outside tags is kept.
            return System.Text.RegularExpressions.Regex.Replace(strHtml, "<(.|\n)*?>", "");
        }

        /// <summary>
        /// Gets the RoomViewModel TakeAndSend Command
        /// </summary>
        public ICommand BookDirecltyCommand
        {
            get { return _directCommand ?? (_directCommand = new RelayCommand(BookDirectlyRoom)); }
        }

        /// <summary>
        /// Add Room and Send mail
        /// </summary>
        /// <param name="prop"></param>
        private void BookDirectlyRoom(object prop)
        {
            AppointmentItem sItem = (AppointmentItem)_outlookItem;
            NameSpace ns = Globals.ThisAddIn.Application.GetNamespace("MAPI");
            if (ExpertMode && SelectedRoom.SelectedMeetingSlots != null && !sItem.IsRecurring)
            {
                sItem.Start = SelectedRoom.SelectedMeetingSlots.SelectedMinSpanTime;
                sItem.End = SelectedRoom.SelectedMeetingSlots.SelectedMaxSpanTime;
            }
            // The room is written before the user is asked, so answering No leaves it in the
            // appointment without sending.
            sItem.Resources = SelectedRoom.RoomName;
            sItem.Location = SelectedRoom.RoomName;
            if (!string.IsNullOrEmpty(SelectedRoom.Address))
            {
                string address = SelectedRoom.Address;
                address = address.Replace(",", " ");
                sItem.Location = SelectedRoom.RoomName + " - " + address;
            }
            sItem.Recipients.ResolveAll();
            MessageBoxResult query = MessageBox.Show("Are you sure to send this Meeting Request ? This will Book the Meeting Room and send an invite to all attendees!!", "Smart Meeting Scheduler", MessageBoxButton.YesNo, MessageBoxImage.Warning);
            if (query == MessageBoxResult.Yes)
            {
                sItem.Send();
            }
            ns.Logoff();
        }
        /// <summary>
        /// Gets search command
        /// </summary>
        public ICommand SearchRoomCommand
        {
            get { return _searchRoomCommand ?? (_searchRoomCommand = new RelayCommand(ExecuteSearch)); }
        }
        /// <summary>
        /// Search for the list of rooms in Column View (Normal View in Expert)
        /// </summary>
        private void ExecuteSearch(object param)
        {
            // Slot mode follows expert mode at the moment the search starts.
            IsSlotMode = ExpertMode;
            if (_selection == "Location")
            {
                if (SelectedLocation == "All Locations")
                {
                    MessageBoxResult rs = MessageBox.Show("You have selected 'All Locations'- Do you want to continue ?", "Smart Meeting Scheduler", MessageBoxButton.YesNo);
                    if (rs != MessageBoxResult.Yes)
                    {
                        return;
                    }
                }
            }
            // Room details are loaded before searching so that the feature filters have them.
            GetDetails();
            IsRoomAvailable = true;
            EnableResult = true;
            if (ExpertMode)
            {
                // On confirmation a longer expert range is cut to 14 days, so a 20-day range ends
                // 14 days after the start.
                if ((MeetingEndDate - MeetingStartDate).TotalDays > 14)
                {
                    MessageBoxResult result = MessageBox.Show("Expert Mode will provide details for Maximium  2 weeks, Do you wish to continue ?", "Expert Mode - Smart Meeting Scheduler", MessageBoxButton.YesNo);
                    if (result != MessageBoxResult.Yes)
                    {
                        return;
                    }
                    MeetingEndDate = MeetingStartDate.AddDays(14);
                }
                ScheduleResource();
            }
            else
            {
                if (ValidateMoreThanOneDay())
                {
                    return;
                }
                SearchBetween = string.Empty;
                // Filled by the worker and read by the completed handler through this captured
                // collection.
                ObservableCollection<RoomModel> availableRooms = new ObservableCollection<RoomModel>();
                AsyncMove = false;
                AvailableRooms = null;
                IsRoomAvailable = true;
                MeetingTools = null;
                BackgroundWorker worker = new BackgroundWorker();
                worker.WorkerSupportsCancellation = true;
                worker.WorkerReportsProgress = true;
                worker.DoWork += (sender, e) =>
                {
                    try
                    {
                        SearchCancel = false;
                        // In normal mode this writes the chosen dates back to the Outlook item.
                        // The free/busy queries below read start and end from the item.
                        ValidateViewModelTo(true);
                        AppointmentItem sItem = (AppointmentItem)_outlookItem;
                        NameSpace ns = Globals.ThisAddIn.Application.GetNamespace("MAPI");
                        ns.Logon(Missing.Value, Missing.Value, Missing.Value, Missing.Value);
                        DateTime start = sItem.Start;
                        DateTime end = sItem.End;
                        ObservableCollection<RoomModel> roomcollection = RoomCollection;
                        if (_advancedSearchRooms != null)
                        {
                            roomcollection = AdvancedSearchRooms;
                        }
                        if (roomcollection.Count > 0)
                        {
                            for (int cnt = 0; cnt < roomcollection.Count; cnt++)
                            {
                                // The cancel flag is checked before each room. On cancel, the
                                // partial list is emptied and the worker reports cancellation.
                                if (!SearchCancel)
                                {
                                    if (AppointmentHelper.GetFreeBusy(roomcollection[cnt].Exchange, start, end))
                                    {
                                        availableRooms.Add(roomcollection[cnt]);
                                    }
                                }
                                else
                                {
                                    availableRooms.Clear();
                                    _availableRoom = null;
                                    e.Cancel = true;
                                    break;
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                        AsyncMove = true;
                        SearchCancel = false;
                        throw;
                    }
                };
                worker.RunWorkerCompleted += (sender, args) =>
                {
                    // Shown even for a failed or cancelled search.
                    SearchBetween = string.Concat(MeetingStartDate.ToShortDateString(), " To ", MeetingEndDate.ToShortDateString());

                    if (args.Error != null)
                    {
                        ResultMessage = "The search failed: " + args.Error.Message;
                        IsRoomAvailable = false;
                    }
                    else if (!SearchCancel)
                    {
                        // Skipped after a cancel, because SearchCancel is still true then;
                        // MeetingTools then stays null and no meeting is selected.
                        AsyncMove = true;
                        SearchCancel = false;
                        // One meeting covers the whole requested period and lists the rooms that
                        // were free for all of it.
                        Meeting meeting = new Meeting
                        {
                            TimeName = string.Concat(MeetingStartDate.ToShortTimeString(), " - ", MeetingEndDate.ToShortTimeString()),
                            Duration = (MeetingEndDate - MeetingStartDate).TotalMinutes,
                            StartTime = MeetingStartDate,
                            MeetingResource = availableRooms
                        };
                        // Counted before the feature filters so the message can tell "nothing
                        // free" apart from "free but missing features".
                        int unfilteredCount = meeting.MeetingResource.Count;
                        meeting.MeetingResource = GetRoomFiltered(meeting.MeetingResource);
                        if (meeting.MeetingResource.Count > 0)
                        {
                            MeetingTools = new ObservableCollection<Meeting>() { meeting };
                        }
                        else
                        {
                            MeetingTools = new ObservableCollection<Meeting>();
                        }
                        // The meeting is selected even when no rooms remain, which still writes
                        // its start and duration into the appointment.
                        SelectedMeeting = meeting;
                        if (MeetingTools.Count < 1)
                        {
                            if (unfilteredCount >= 1)
                            {
                                ResultMessage = " Rooms are available in your search criteria, but some of the selected features are missing like Projector etc... You can use Expert Mode to find next availability.";
                            }
                            else
                            {
                                ResultMessage = "No Rooms are available in your search criteria. You can use Expert Mode to find next availability.";
                            }
                            IsRoomAvailable = false;
                            if (FilteredRoomCount < 1)
                            {
                                ResultMessage = "Please check your search criteria";
                            }
                        }
                    }
                    AsyncMove = true;
                    IsStatusBar = false;
                    // Reset last so that the next search starts uncancelled.
                    SearchCancel = false;
                    worker.Dispose();
                };
                worker.RunWorkerAsync();

            }

        }

        /// <summary>
        /// Validate multiple days and alert for scheduling meeting for multiple days.
        /// </summary>
        private bool ValidateMoreThanOneDay()
        {
            // Returns true only when the span is over one day and the user answers No. 25 hours
            // (about 1.04 days) asks; exactly 24 hours does not.
            double multipleDate = (MeetingEndDate - MeetingStartDate).TotalDays;
            if (multipleDate > 1)
            {
                MessageBoxResult result = MessageBox.Show("Selected Meeting Duration is more than one day, Do you want to continue ?", "Smart Meeting Scheduler", MessageBoxButton.YesNo);
                if (result == MessageBoxResult.No)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Gets cancel command
        /// </summary>
        public ICommand CancelSearchCommand
        {
            get { return _cancelSearchCommand ?? (_cancelSearchCommand = new RelayCommand(param => ExeCancel())); }
        }
        /// <summary>
        /// Cancel the Thread (Excution)
        /// </summary>
        private void ExeCancel()
        {
            // Only the normal-mode worker reads this flag; an expert search runs to its end.
            SearchCancel = true;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Load Rooms as per Floor Selection
        /// </summary>
        private void floorworker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Cleared so the count assignment below does not switch the advanced options off for
            // an empty floor. Outside location mode no count is assigned, and the flag stays false
            // until the next assignment.
            _isInternal = false;
            if (_selection == "Location")
            {
                FilteredRoomCount = AdvancedSearchRooms.Count;
                AvailableRoomCount = 0;
            }
            BackgroundWorker bgWorker = sender as BackgroundWorker;
            bgWorker.DoWork -= new DoWorkEventHandler(worker_DoWork);
            bgWorker.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
            bgWorker.Dispose();
        }

        /// <summary>
        /// Load Rooms as per Floor Selection
        /// </summary>
        private void floorworker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // The subset starts afresh, and the getter recreates it on the first Add.
                _advancedSearchRooms = null;
                // This is the shared default view of RoomCollection, so the floor filter also
                // applies to any control bound to that collection.
                ICollectionView v = CollectionViewSource.GetDefaultView(RoomCollection);
                v.Filter = FloorFilter;
                e.Result = v;
                // Matching rooms are copied so searches can use the subset. An exception, such as
                // one from a non-numeric floor, leaves whatever was copied so far.
                foreach (RoomModel model in v.OfType<RoomModel>())
                {
                    AdvancedSearchRooms.Add(model);
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Load Rooms as per Filter Selection
        /// </summary>
        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The count comes from the rebuilt list, and the worker field is released so the next
            // location change creates a new worker.
            FilteredRoomCount = RoomCollection.Count;
            AvailableRoomCount = 0;
            _worker.DoWork -= new DoWorkEventHandler(worker_DoWork);
            _worker.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
            _worker.Dispose();
            _worker = null;
        }

        /// <summary>
        /// Load Rooms as per Filter Selection
        /// </summary>
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Floor choices are reset first and then narrowed by location: EGTC offers floors up
            // to 5, DLM up to 4, EGHQ keeps 1 to 8, and anything else only "ALL Floors".
            FloorsCollection = new object[] { "ALL Floors", 1, 2, 3, 4, 5, 6, 7, 8 };
            // Starts from the master list's default view. Clearing its filter removes one left by
            // an earlier run or by GetTextFilter.
            ICollectionView v = CollectionViewSource.GetDefaultView(_allRoomCollection);
            v.Filter = null;
            if (SelectedLocation == "EGTC")
            {
                FloorsCollection = new object[] { "ALL Floors", 1, 2, 3, 4, 5, };
                v.Filter = AddressFilterEgtc;
            }
            else if (SelectedLocation == "EGHQ")
            {
                v.Filter = AddressFilterHq;
            }
            else if (SelectedLocation == "DLM")
            {
                FloorsCollection = new object[] { "ALL Floors", 1, 2, 3, 4 };
                v.Filter = AddressFilterDlm;
            }
            else
            {
                FloorsCollection = new object[] { "ALL Floors" };
            }
            e.Result = v;
            // When no room matches, RoomCollection keeps its previous contents.
            if (!v.IsEmpty)
            {
                RoomCollection = null;
                RoomCollection = new ObservableCollection<RoomModel>();
                foreach (RoomModel model in v.OfType<RoomModel>())
                {
                    RoomCollection.Add(model);
                }
                _advancedSearchRooms = null;
            }
        }
        /// <summary>
        /// Floor filter based on room address
        /// </summary>
        /// <param name="data"> requires RoomModel object </param>
        /// <returns>True is available</returns>
        private bool FloorFilter(object data)
        {
            string ordinalWord = string.Empty;
            // RoomFloor holds the number text from the floor combo. Floor 3 looks for "3rd" or
            // "third" anywhere in the address, and a room with an empty address never matches.
            int floor = int.Parse(this.RoomFloor, CultureInfo.InvariantCulture);
            if (data == null) return false;
            // Only floors 1 to 10 add an ordinal word such as "first". Matching is case-sensitive
            // against the address, and GetOrdinal adds forms such as "3rd".
            if (floor > 0 && floor < 11)
            {
                ordinalWord += _ones[floor - 1];
            }
            string[] floorStr = new string[] { GetOrdinal(floor), ordinalWord };
            RoomModel model = data as RoomModel;
            if (model.Address.Length == 0)
            {
                return false;
            }
            return floorStr.Any(str => model.Address.Contains(str));
        }
        /// <summary>
        /// EGTC Filter with room address and room name
        /// </summary>
        /// <param name="data"> requires RoomModel object </param>
        /// <returns>True is available</returns>
        private bool AddressFilterEgtc(object data)
        {
            // Rooms without an address are matched by name instead.
            if (data == null) return false;
            RoomModel model = data as RoomModel;
            if (model.Address.Length == 0)
            {
                return _egtc.Any(str => model.RoomName.Contains(str));
            }
            return _egtc.Any(str => model.Address.Contains(str));
        }
        /// <summary>
        /// EGHQ Filter with room address
        /// </summary>
        /// <param name="data"> requires RoomModel object </param>
        /// <returns>True is available</returns>
        private bool AddressFilterHq(object data)
        {
            if (data == null) return false;
            RoomModel model = data as RoomModel;
            if (model.Address.Length == 0)
            {
                return _eghq.Any(str => model.RoomName.Contains(str));
            }
            return _eghq.Any(str => model.Address.Contains(str));
        }
        /// <summary>
        /// DLM Filter with room address
        /// </summary>
        /// <param name="data"> requires RoomModel object </param>
        /// <returns>True is available</returns>
        private bool AddressFilterDlm(object data)
        {
            if (data == null) return false;
            RoomModel model = data as RoomModel;
            return model.Address.Length == 0 ? _dlm.Any(str => model.RoomName.Contains(str)) : _dlm.Any(str => model.Address.Contains(str));
        }
        /// <summary>
        /// Get Filtered room with search text
        /// </summary>
        private void GetTextFilter()
        {
            // The text filter is set on the master list's default view, which location filtering
            // also uses. Empty search text gives an empty list rather than every room.
            ICollectionView availableRooms = CollectionViewSource.GetDefaultView(_allRoomCollection);
            availableRooms.Filter = FilterText;
            RoomCollection = null;
            RoomCollection = new ObservableCollection<RoomModel>();
            if (SearchText != string.Empty)
            {
                foreach (RoomModel room in availableRooms.OfType<RoomModel>())
                {
                    RoomCollection.Add(room);
                }
            }
            // A text result replaces any floor subset and resets the free-room count.
            FilteredRoomCount = RoomCollection.Count;
            AvailableRoomCount = 0;
            _advancedSearchRooms = null;
        }

        /// <summary>
        /// Filter with room name/mail id
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private bool FilterText(object data)
        {
            if (data == null) return false;
            RoomModel model = data as RoomModel;
            // Mail and name are stripped to letters, digits, underscore, backslash, quote and
            // space, then upper-cased; the search text is only upper-cased. So "Conf-Room 1" is
            // compared as "CONFROOM 1": "confroom" matches it but "conf-room" does not.
            string mail = System.Text.RegularExpressions.Regex.Replace((model.MailId), @"[^a-zA-Z0-9_\\"" "" ]", "").ToUpperInvariant();
            string room = System.Text.RegularExpressions.Regex.Replace((model.RoomName), @"[^a-zA-Z0-9_\\"" ""]", "").ToUpperInvariant();
            return mail.Contains(SearchText.ToUpperInvariant()) || room.Contains(SearchText.ToUpperInvariant());
        }

        /// <summary>
        /// Method used to search all the room in the organization
        /// </summary>
        private void MapAllRoom()
        {
            // Copies every room of the master list into a fresh RoomCollection, then resets the
            // counts and the floor subset.
            RoomCollection = null;
            RoomCollection = new ObservableCollection<RoomModel>();
            foreach (RoomModel room in _allRoomCollection)
            {
                RoomCollection.Add(room);
            }
            FilteredRoomCount = RoomCollection.Count;
            AvailableRoomCount = 0;
            _advancedSearchRooms = null;
        }
        /// <summary>
        /// Filter with Outlook Filter
        /// </summary>
        private void OutLookFilterPopup()
        {
            try
            {
                // The dialog shows a single To box labelled for rooms. It is limited to the
                // initial address list and allows several picks.
                _snd.NumberOfRecipientSelectors = OlRecipientSelectors.olShowTo;
                _snd.ToLabel = "Rooms ->";
                _snd.ShowOnlyInitialAddressList = true;
                _snd.AllowMultipleSelection = true;
                _snd.Recipients = null;
                // When Display returns false the method ends at once; RoomCollection then stays
                // empty, as ExecuteFilter left it.
                if (!_snd.Display()) return;
                if (_snd.Recipients.Count > 0)
                {
                    RoomCollection = null;
                    RoomCollection = new ObservableCollection<RoomModel>();
                    for (int contactIndex = 1;
                        contactIndex <= _snd.Recipients.Count;
                        contactIndex++)
                    {
                        // Each pick is read as an Exchange user and its details are loaded at
                        // once. An entry that is not an Exchange user throws, and the catch ends
                        // the loop, keeping the rooms added so far without updating the count.
                        ExchangeUser contact = _snd.Recipients[contactIndex].AddressEntry.GetExchangeUser();
                        RoomModel model = new RoomModel
                        {
                            RoomName = contact.Name,
                            MailId = contact.PrimarySmtpAddress,
                            RoomResources = contact.Comments,
                            Address = AddressFind(contact.StreetAddress, contact.OfficeLocation),
                            MobileNumber = contact.BusinessTelephoneNumber,
                            Exchange = _snd.Recipients[contactIndex].AddressEntry
                        };
                        model.DemandInformation();
                        RoomCollection.Add(model);
                        _advancedSearchRooms = null;
                    }
                }
                FilteredRoomCount = RoomCollection.Count;
                AvailableRoomCount = 0;
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Populate ViewModel with more details from exchange server.
        /// </summary>
        private void GetDetails()
        {
            // Details are fetched for every room of the master list once per view model; later
            // calls only set AsyncMove. The fetch runs on the calling thread.
            if (!_detailsLoaded)
            {
                AsyncMove = false;
                foreach (RoomModel room in _allRoomCollection)
                {
                    room.DemandInformation();
                }
                _detailsLoaded = true;
            }

            AsyncMove = true;
        }
        /// <summary>
        /// Populate floor with more details from exchange server.
        /// </summary>
        private void GetFloorList()
        {
            // Starts the floor worker, which fills the floor subset from RoomCollection using
            // FloorFilter.
            IsRoomAvailable = true;
            BackgroundWorker floorworker = new BackgroundWorker();
            floorworker.DoWork += new DoWorkEventHandler(floorworker_DoWork);
            floorworker.RunWorkerAsync();
            floorworker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(floorworker_RunWorkerCompleted);
            floorworker.Dispose();
        }
        /// <summary>
        /// Get all the available room from outlook default list
        /// </summary>
        private void GetAllRoomList()
        {
            try
            {
                // The first address list named exactly "All Rooms" becomes the dialog's initial
                // list. If there is none, whatever list the dialog already had is read.
                foreach (AddressList addrList in _addList.Cast<AddressList>().Where(addrList => addrList.Name == "All Rooms"))
                {
                    _snd.InitialAddressList = addrList;
                    break;
                }
                RoomCollection.Clear();
                _allRoomCollection.Clear();
                // Entries that PrepareRoom rejects are dropped. The query runs lazily and is
                // enumerated once by the loop, so the same room object goes into both collections.
                IEnumerable<RoomModel> roomcollection = _snd.InitialAddressList.AddressEntries.Cast<AddressEntry>().Select(entry => PrepareRoom(entry)).Where(model => model != null);
                foreach (var item in roomcollection)
                {
                    RoomCollection.Add(item);
                    _allRoomCollection.Add(item);
                }
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Gets Filters the avail room.
        /// </summary>
        /// <param name="availableRooms"></param>
        /// <returns></returns>
        private ObservableCollection<RoomModel> GetRoomFiltered(System.Collections.IEnumerable availableRooms)
        {
            // Each enabled feature option drops rooms that lack that feature, and options that are
            // off do not filter. Whiteboard and flip chart need the exact text " Yes" with its
            // leading space, while the projector check only rejects null and " NA".
            ObservableCollection<RoomModel> rooms = new ObservableCollection<RoomModel>();

            foreach (RoomModel room in availableRooms)
            {

                if (IsWhiteBoard)
                {
                    if (room.WhiteBoard == null)
                    {
                        continue;
                    }
                    if (room.WhiteBoard != " Yes")
                    {
                        continue;
                    }
                }
                if (IsFlipChart)
                {
                    if (room.FlipChartStand == null)
                    {
                        continue;
                    }
                    if (room.FlipChartStand != " Yes")
                    {
                        continue;
                    }
                }
                if (IsProjector)
                {
                    if (room.Projector == null)
                    {
                        continue;
                    }
                    if (room.Projector == " NA")
                    {
                        continue;
                    }
                }
                if (IsSeat)
                {
                    // Capacity must be at least SeatCount. For example, with SeatCount 5 a 5-seat
                    // room is kept.
                    if (room.SeatingCapacity == null || room.SeatingCapacity < SeatCount)
                    {
                        continue;
                    }
                }
                rooms.Add(room);
            }
            return rooms;
        }
        /// <summary>
        /// Prepares the room.
        /// </summary>
        /// <param name="entry"></param>
        /// <returns></returns>
        public RoomModel PrepareRoom(AddressEntry entry)
        {
            // Returns null for a null entry, for any name containing "Hot Desk", or for an entry
            // that is not an Exchange user; callers skip nulls. The address uses the street
            // address first, then the office location.
            if (entry == null)
            {
                return null;
            }
            else if (entry.Name.Contains("Hot Desk"))
            {
                return null;
            }
            else
            {
                ExchangeUser contact = entry.GetExchangeUser();
                if (contact == null)
                {
                    return null;
                }
                RoomModel model = new RoomModel
                {
                    RoomName = contact.Name,
                    MailId = contact.PrimarySmtpAddress,
                    RoomResources = contact.Comments,
                    Address = AddressFind(contact.StreetAddress, contact.OfficeLocation),
                    MobileNumber = contact.BusinessTelephoneNumber,
                    Exchange = entry
                };
                return model;
            }
        }

        private void GetLocationList()
        {
            // FloorIndex is set before IsOutlook. When Outlook mode was off, the floor setter
            // therefore first switches back to location filtering, which clears the search text
            // and the room list.
            FloorIndex = 0;
            IsOutlook = true;
            // The worker is kept in _worker so its completed handler can detach and dispose it.
            _worker = new BackgroundWorker();
            _worker.DoWork += new DoWorkEventHandler(worker_DoWork);
            _worker.RunWorkerAsync();
            _worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
        }

        /// <summary>
        /// Check for validity of Appointment
        /// </summary>
        /// <param name="reset"></param>
        public void ValidateViewModel(bool reset)
        {
            AppointmentItem sItem = (AppointmentItem)_outlookItem;
            // The appointment's times are read back through the date setters, so their past and
            // order checks apply to them.
            MeetingStartDate = sItem.Start;
            MeetingEndDate = sItem.End;
        }
        /// <summary>
        /// Find correct address
        /// </summary>
        /// <param name="address"></param>
        /// <param name="office"></param>
        /// <returns>apt Address</returns>
        private string AddressFind(string address, string office)
        {
            // Only null falls back to the office location; an empty street address is returned as
            // it is.
            if (address != null)
            {
                return address;
            }
            else
                return office;
        }
        /// <summary>
        /// convert Number to meaningful word
        /// </summary>
        /// <param name="num"></param>
        /// <returns></returns>
        private string GetOrdinal(int num)
        {
            // 1, 2 and 3 get "st", "nd" and "rd"; 0 and 4 to 10 get "th". Any other number comes
            // back bare, so 11 gives "11".
            switch (num)
            {
                case 1:
                    return num + "st";
                case 2:
                    return num + "nd";
                case 3:
                    return num + "rd";
                case 0:
                case 4:
                case 5:
                case 6:
                case 7:
                case 8:
                case 9:
                case 10:
                    return num + "th";
            }
            return num + string.Empty;
        }

        internal void ValidateViewModelTo(bool reset)
        {
            // Only normal mode writes the view model's dates into the appointment, and recurring
            // appointments keep their own times.
            if (!ExpertMode)
            {
                AppointmentItem item = (AppointmentItem)_outlookItem;
                if (!item.IsRecurring)
                {
                    item.Start = MeetingStartDate;
                    item.End = MeetingEndDate;
                }
            }
        }
        #endregion

        #region INotifyPropertyChanged Members

        private void OnPropertyChange(string propname)
        {

            // Raised on whichever thread changes the property, including worker threads that set
            // AsyncMove and SearchCancel.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propname));
            }
        }

        /// <summary>
        /// Define Event
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
        #region IDisposable implementation

        /// <summary>
        /// Dispose the ViewModel object.
        /// </summary>
        public void Dispose()
        {
            // Dispose of unmanaged resources.
            Dispose(true);
            // Suppress finalisation.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Protected implementation of Dispose pattern.
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            // Managed references are released only when called through Dispose(). The unmanaged
            // buffer is freed in either case, and zeroing the pointer makes a second call skip it.
            if (disposing)
            {
                if (_worker != null)
                {
                    _worker.Dispose();
                    _worker = null;
                }
                RoomCollection = null;
                _outlookItem = null;
                _snd = null;
                _addList = null;
                _egtc = null;
                _eghq = null;
                _dlm = null;
                ExpertView = null;
                MeetingTools = null;
            }
            // Free any unmanaged objects here.
            if (_nativeResource != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(_nativeResource);
                _nativeResource = IntPtr.Zero;
            }
        }
        #endregion
    }
}
