/*
 * Finds the rooms that have a long enough free window on one date, and can limit this to times
 * when all the attendee resources are also free. GetAllAvailableRoom calls GetResourceTime first.
 * That method turns the resources' free/busy strings into lists of free positions and intersects
 * them into a MeetingTool. GetAvailableTime then intersects each room's own free positions with
 * that set and passes the result to GetAvailableMinSlot, which splits it into consecutive runs and
 * keeps those at least as long as the meeting. The lists and windows it computes are written back
 * onto the RoomModel objects, so rooms and resources carry state between calls. Meeting,
 * MeetingTool and MeetingSlots are bindable holders for the result, the shared free times and one
 * selectable window.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace SmartRoomFinder
{
    /// <summary>
    /// Holds two collections. RoomCollection holds the candidate rooms, and ResourceCollection
    /// holds the attendees or other resources whose free time a meeting must share.
    /// IncludeAttendees decides whether those resources narrow the rooms' times.
    /// </summary>
    public class ExpertViewModel
    {
        internal readonly ObservableCollection<RoomModel> ResourceCollection;
        internal readonly ObservableCollection<RoomModel> RoomCollection;

        /// <summary>
        /// Clears each room's per-date windows before storing the collections, because
        /// GetAvailableMinSlot adds a date key with Dictionary.Add, which throws when the key is
        /// already present. Setting AvailableFreeSlots to null makes its getter hand out a fresh
        /// empty collection on the next read. Resources are not cleared.
        /// </summary>
        public ExpertViewModel(ObservableCollection<RoomModel> roomcollection,
                               ObservableCollection<RoomModel> resourcecollection)
        {
            foreach (RoomModel r in roomcollection)
            {
                r.AvailableSlotsList.Clear();
                r.AvailableFreeSlots = null;
            }
            RoomCollection = roomcollection;
            ResourceCollection = resourcecollection;
        }

        private bool _includeAttendees;
        private ObservableCollection<Meeting> _meeting;

        public bool IncludeAttendees
        {
            get { return _includeAttendees; }
            set { _includeAttendees = value; }
        }

        /// <summary>
        /// Returns a one-item collection holding a Meeting for startdate whose MeetingResource
        /// lists the qualifying rooms, or null if GetAvailableTime threw. The result is also kept
        /// in _meeting. The length ts is compared, as TotalMinutes, against run lengths counted in
        /// free positions.
        /// </summary>
        public ObservableCollection<Meeting> GetAllAvailableRoom(int index, int length, TimeSpan ts, DateTime startdate)
        {
            _meeting = null;
            // This must run first, since it fills the common free set that GetAvailableTime reads
            // when IncludeAttendees is true.
            MeetingTool timesAvailable = GetResourceTime(ts);
            _meeting = GetAvailableTime(timesAvailable, ts, startdate);
            return _meeting;
        }

        /// <summary>
        /// Builds the set of positions that are free for every resource. Each character of
        /// FreeBusyInfo is one position and a '0' marks it free, so "0010" gives [0, 1, 3]. A null
        /// FreeBusyInfo counts as no free time, and ts is not read.
        /// </summary>
        private MeetingTool GetResourceTime(TimeSpan ts)
        {
            MeetingTool timesAvailable = new MeetingTool();
            List<int> commonFreeMinutes = null;


            List<int> freeBusyInfoList;

            foreach (RoomModel r in ResourceCollection)
            {
                freeBusyInfoList = new List<int>();

                if (r.FreeBusyInfo != null)
                {
                    var n = r.FreeBusyInfo.Count();
                    for (var i = 0; i < n; i++)
                    {
                        try
                        {
                            // ElementAt on a string yields a char, so this compares against the
                            // character '0'. Any other character counts as busy.
                            if (r.FreeBusyInfo.ElementAt(i).Equals('0'))
                            {
                                freeBusyInfoList.Add(i);
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                // Stored on the resource itself. Resources after an early break keep whatever list
                // they held before.
                r.ResourceFreeInfo = freeBusyInfoList;


                // commonFreeMinutes is null only before the first resource. That first resource
                // seeds the set, and each later one narrows it.
                if (commonFreeMinutes != null)
                {
                    // Intersect keeps the order of the left list and drops duplicates, so the set
                    // stays ascending; [0, 1, 3] with [1, 2, 3] gives [1, 3]. Once the set is
                    // empty no later resource can add to it, so the loop stops.
                    commonFreeMinutes = commonFreeMinutes.Intersect(r.ResourceFreeInfo).ToList();
                    if (commonFreeMinutes.Count < 1)
                        break;
                }
                else
                {
                    commonFreeMinutes = r.ResourceFreeInfo.ToList();
                }
            }
            if (commonFreeMinutes != null)
            {
                timesAvailable.MeetingTimes = commonFreeMinutes;
            }
            return timesAvailable;
        }


        /// <summary>
        /// Splits the room's MatchwithResourceFreeInfo into runs of consecutive positions. Under
        /// stdate it records each run at least totalMinutes long as a Vector, whose X is the first
        /// position and Y the position just past the run. For example, [3, 4, 5, 9, 10] with
        /// totalMinutes 3 keeps only (3, 6), because the second run has length 2. Any exception,
        /// such as Last() on an empty ResourceFreeInfo or Add on a date already present, is caught
        /// and leaves the dictionary unchanged.
        /// </summary>
        internal void GetAvailableMinSlot(RoomModel model, double totalMinutes, DateTime stdate)
        {
            try
            {
                var lastTime = model.ResourceFreeInfo.Last();
                var missingNumbers = Enumerable.Range(0, lastTime)
                                               .Except(model.MatchwithResourceFreeInfo);

                var missingDateTime = missingNumbers.ToList();

                // Each value's group key is the last value of the consecutive run that starts at
                // it: from [3, 4, 5, 9, 10], the values 3, 4 and 5 map to 5, and 9 and 10 map to
                // 10. This needs distinct values, which the index scan and Intersect give. Each
                // value rescans the whole list, so the cost grows with the square of its length.
                var groupSets = from seq in model.MatchwithResourceFreeInfo
                                group seq by
                                    model.MatchwithResourceFreeInfo
                                         .Where(candidate => candidate >= seq)
                                         .OrderBy(candidate => candidate)
                                         .TakeWhile((candidate, index) => candidate == seq + index).Last()
                                into grouped
                                select from seq in grouped
                                       orderby seq
                                       select seq;

              

                var slotofEvents = new List<System.Windows.Vector>();
                // Groups come out in order of their first occurrence, so an ascending match list
                // gives windows in time order.
                var orderedsets = groupSets.ToList();
                foreach (var run in orderedsets)
                {
                    var minutes = run.First();
                    // The end is exclusive: run {3, 4, 5} gives 3 + 3 = 6, so the window length is
                    // Y - X.
                    var maxMinutes = run.Count() + minutes;

                    // A run exactly as long as the meeting is kept; only shorter runs are dropped.
                    if (maxMinutes - minutes < totalMinutes)
                        continue;

                    slotofEvents.Add(new System.Windows.Vector(minutes, maxMinutes));
                }
                // The list is stored even when it is empty, so GetAvailableTime can look the date
                // up afterwards.
                model.AvailableSlotsList.Add(stdate, slotofEvents);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// For each room, rebuilds ResourceFreeInfo from its free/busy string by the same
        /// '0'-means-free rule, keeps only positions also in the common set when IncludeAttendees
        /// is true, and adds the room if at least one window of ts.TotalMinutes fits. Any exception
        /// inside the try makes the method return null instead of a partial result.
        /// </summary>
        private ObservableCollection<Meeting> GetAvailableTime(MeetingTool tools, TimeSpan ts, DateTime stdate)
        {
            try
            {
                // The common free time is read only when attendees are included. With no resources
                // MeetingTimes is null, so this throws and the catch makes the whole result null.
                var freeTimesOfDuration = IncludeAttendees ? tools.MeetingTimes.ToList() : null;



                var availablerooms = new ObservableCollection<RoomModel>();



                List<int> freeBusyInfoList;
                foreach (RoomModel r in RoomCollection)
                {
                    freeBusyInfoList = new List<int>();

                    if (r.FreeBusyInfo != null)
                    {
                        var n = r.FreeBusyInfo.Count();
                        for (int i = 0; i < n; i++)
                        {
                            try
                            {
                                if (r.FreeBusyInfo.ElementAt(i).Equals('0'))
                                {
                                    freeBusyInfoList.Add(i);
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                    r.ResourceFreeInfo = freeBusyInfoList;

                    // Without attendees, the room's own free list is copied. With attendees, an
                    // empty common set makes every match empty, so the Meeting ends up with no
                    // rooms.
                    var match = IncludeAttendees
                                    ? freeTimesOfDuration.Intersect(r.ResourceFreeInfo).ToList()
                                    : r.ResourceFreeInfo.ToList();

                    // Rooms with no match are skipped before MatchwithResourceFreeInfo is set, so
                    // they keep the value from an earlier search.
                    if (match.Count <= 0)
                        continue;
                    r.MatchwithResourceFreeInfo = match;

                    GetAvailableMinSlot(r, ts.TotalMinutes, stdate);


                    // The indexer throws if no entry was added for stdate, which sends the whole
                    // method to the catch below. An empty window list just leaves the room out.
                    if (r.AvailableSlotsList[stdate] == null) continue;
                    if (r.AvailableSlotsList[stdate].Count <= 0) continue;
                    availablerooms.Add(r);
                }

                // The collection always holds exactly one Meeting, even when no room qualified;
                // Duration is in minutes.
                return new ObservableCollection<Meeting>
                                        {
                                            new Meeting
                                                {
                                                    MeetingResource = availablerooms,
                                                    StartTime = stdate,
                                                    Duration = ts.TotalMinutes
                                                }


                                        };
            }
            catch (Exception)
            {
                return null;
            }
        }
    }

    /// <summary>
    /// Bindable result of a search: the start date, the meeting length in minutes and the rooms
    /// that have a fitting window. Each setter raises PropertyChanged with its own name.
    /// </summary>
    public class Meeting : INotifyPropertyChanged
    {
        private DateTime _startTime;

        public DateTime StartTime
        {
            get { return _startTime; }
            set
            {
                _startTime = value;
                OnPropertyChange("StartTime");
            }
        }


        private double _duration;

        public double Duration
        {
            get { return _duration; }
            set
            {
                _duration = value;
                OnPropertyChange("Duration");
            }
        }

        private string _timeName;

        public string TimeName
        {
            get { return _timeName; }
            set
            {
                _timeName = value;
                OnPropertyChange("TimeName");
            }
        }

        private ObservableCollection<RoomModel> _resource;

        public ObservableCollection<RoomModel> MeetingResource
        {
            get { return _resource; }
            set
            {
                _resource = value;
                OnPropertyChange("MeetingResource");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChange(string propname)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propname));
            }
        }
    }

    /// <summary>
    /// Carries the positions free for all resources from GetResourceTime to GetAvailableTime.
    /// MeetingTimes is null when there were no resources and empty when the resources share no free
    /// position. GetResourceTime fills only MeetingTimes.
    /// </summary>
    public class MeetingTool : INotifyPropertyChanged
    {
        private IEnumerable<int> _meetingTimes;

        public IEnumerable<int> MeetingTimes
        {
            get { return _meetingTimes; }
            set
            {
                _meetingTimes = value;
                OnPropertyChange("MeetingTimes");
            }
        }

        private IEnumerable<RoomModel> _resource;

        public IEnumerable<RoomModel> MeetingResource
        {
            get { return _resource; }
            set
            {
                _resource = value;
                OnPropertyChange("MeetingResource");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;


        private void OnPropertyChange(string propname)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propname));
            }
        }
    }

    /// <summary>
    /// One free window of a room on one date, as clock times, with a selectable sub-range of the
    /// meeting length inside it. MinEndSpanDateTime is kept Duration minutes after the start, and
    /// MaxStartSpanDateTime Duration minutes before the end. SelectedMeetingDurationDateTime is the
    /// text of the selected length.
    /// </summary>
    public class MeetingSlots : INotifyPropertyChanged
    {
        /// <summary>
        /// starttime and endtime are minute offsets from midnight of startDateTime, such as a
        /// window's X and Y. Duration is assigned first because the span setters read it. For
        /// example, 540, 600 and 30 give the window 09:00 AM - 10:00 AM and a first selection from
        /// 09:00 to 09:30.
        /// </summary>
        public MeetingSlots(double starttime, double endtime, DateTime startDateTime, double duration)
        {
            Duration = duration;
            MeetingStartSpan = ConvertTimeSpan(starttime, startDateTime);
            MeetingEndSpan = ConvertTimeSpan(endtime, startDateTime);
            SlotName = SlotNameConversion(MeetingStartSpan) + " - " +
                       SlotNameConversion(MeetingEndSpan);

            // The SelectedMinSpanTime setter runs UpdateDuration while SelectedMaxSpanTime is
            // still default, so the span is negative and the text is null until the next line sets
            // the end and recomputes it.
            SelectedMinSpanTime = MeetingStartSpan;
            SelectedMaxSpanTime = MeetingStartSpan.AddMinutes(Duration);
        }

        private double _duration;

        /// <summary>
        /// Raises no change notification. Changing it later does not recompute MinEndSpanDateTime
        /// or MaxStartSpanDateTime until a span setter runs.
        /// </summary>
        public double Duration
        {
            get { return _duration; }
            set
            {
                _duration = value;
            }
        }

        private DateTime _minEndSpanDateTime;

        public DateTime MinEndSpanDateTime
        {
            get { return _minEndSpanDateTime; }
            set
            {
                _minEndSpanDateTime = value;
                OnPropertyChange("MinEndSpanDateTime");
            }
        }


        private DateTime _maxStartSpanDateTime;

        public DateTime MaxStartSpanDateTime
        {
            get { return _maxStartSpanDateTime; }
            set
            {
                _maxStartSpanDateTime = value;
                OnPropertyChange("MaxStartSpanDateTime");
            }
        }

        private string _selectedMeetingDurationTime;

        public string SelectedMeetingDurationDateTime
        {
            get { return _selectedMeetingDurationTime; }
            set
            {
                _selectedMeetingDurationTime = value;
                OnPropertyChange("SelectedMeetingDurationDateTime");
            }
        }

        /// <summary>
        /// Called from both selected-span setters, so the text follows whichever edge changed last.
        /// </summary>
        private void UpdateDuration()
        {
            SelectedMeetingDurationDateTime = GetMeetingDurationString(SelectedMaxSpanTime - SelectedMinSpanTime);
        }

        private DateTime _selectedMinSpanTime;

        public DateTime SelectedMinSpanTime
        {
            get { return _selectedMinSpanTime; }
            set
            {
                _selectedMinSpanTime = value;

                OnPropertyChange("SelectedMinSpanTime");
                // The earliest end the selection can have while keeping the full meeting length.
                MinEndSpanDateTime = _selectedMinSpanTime.AddMinutes(Duration);
                UpdateDuration();
            }
        }

        private DateTime _selectedMaxSpanTime;

        public DateTime SelectedMaxSpanTime
        {
            get { return _selectedMaxSpanTime; }
            set
            {
                _selectedMaxSpanTime = value;

                OnPropertyChange("SelectedMaxSpanTime");
                // TimeSpan(days, hours, minutes, seconds) with (int)Duration drops fractional
                // minutes, so 30.5 counts as 30 here, while AddMinutes elsewhere keeps the half
                // minute.
                MaxStartSpanDateTime = _selectedMaxSpanTime.Subtract(new TimeSpan(0, 0, (int)Duration, 0));
                UpdateDuration();
            }
        }

        /// <summary>
        /// Joins only the non-zero day, hour and minute parts: 90 minutes gives "1 hr 30 Min" and
        /// 60 gives "1 hr " with a trailing space. Seconds are ignored. A zero or negative span
        /// adds no part and returns null.
        /// </summary>
        private string GetMeetingDurationString(TimeSpan time)
        {
            string durationText = null;

            if (time.Days > 0)
            {
                durationText += time.Days + " Day(s) ";
            }

            if (time.Hours > 0)
            {
                durationText += time.Hours + " hr ";
            }

            if (time.Minutes > 0)
            {
                durationText += time.Minutes + " Min";
            }

            return durationText;
        }

        private static DateTime ConvertTimeSpan(double minute, DateTime time)
        {
            TimeSpan offset = TimeSpan.FromMinutes(minute);

            // Seconds are dropped. An offset of 1440 or more, such as a window ending at midnight,
            // falls on a later day: 1440 gives 00:00 of the next day.
            return new DateTime(time.Year, time.Month, time.Day, offset.Hours, offset.Minutes, 0).AddDays(offset.Days);
        }

        /// <summary>
        /// hh is the 12-hour clock with a leading zero and tt is the current culture's AM/PM
        /// designator, so 13:05 shows as 01:05 PM under an English culture.
        /// </summary>
        private string SlotNameConversion(DateTime span)
        {
            return span.ToString("hh:mm tt");
        }

        private DateTime _meetingStartSpan;

        public DateTime MeetingStartSpan
        {
            get { return _meetingStartSpan; }
            set
            {
                _meetingStartSpan = value;
                OnPropertyChange("MeetingStartSpan");
                // Setting the window start also resets the earliest allowed end. The constructor
                // later sets it again, to the same value, through SelectedMinSpanTime.
                MinEndSpanDateTime = MeetingStartSpan.AddMinutes(Duration);
            }
        }

        private DateTime _meetingEndSpan;

        public DateTime MeetingEndSpan
        {
            get { return _meetingEndSpan; }
            set
            {
                _meetingEndSpan = value;
                OnPropertyChange("MeetingEndSpan");
                // The latest allowed start inside the window. It uses the same truncating TimeSpan
                // as SelectedMaxSpanTime.
                MaxStartSpanDateTime = MeetingEndSpan.Subtract(new TimeSpan(0, 0, (int)Duration, 0));
            }
        }


        private string _slotName;

        public string SlotName
        {
            get { return _slotName; }
            set
            {
                _slotName = value;
                OnPropertyChange("SlotName");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;


        private void OnPropertyChange(string propname)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propname));
            }
        }
    }
}
