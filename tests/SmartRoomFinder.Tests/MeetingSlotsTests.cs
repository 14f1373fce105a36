/*
 * Checks MeetingSlots, built from window minutes after midnight, a day and a meeting length. The
 * chosen span starts at the window start and lasts the length, and moving either end changes the
 * duration text and the limits on the other end.
 */
using System;
using SmartRoomFinder;
using Xunit;

namespace SmartRoomFinder.Tests
{
    /// <summary>
    /// A room's free window in expert mode and the span chosen inside it.
    /// </summary>
    public class MeetingSlotsTests
    {
        private static readonly DateTime Day = new DateTime(2030, 1, 7);

        [Fact]
        public void ASpanChosenInsideTheWindowGivesItsDuration()
        {
            // Minutes 540-720 are 09:00-12:00, for a 60-minute meeting.
            MeetingSlots slot = new MeetingSlots(540, 720, Day, 60);

            Assert.Equal(Day.AddHours(9), slot.SelectedMinSpanTime);
            Assert.Equal(Day.AddHours(10), slot.SelectedMaxSpanTime);
            Assert.Equal("1 hr ", slot.SelectedMeetingDurationDateTime);

            slot.SelectedMaxSpanTime = Day.AddHours(11.5);
            slot.SelectedMinSpanTime = Day.AddHours(9.25);

            Assert.Equal("2 hr 15 Min", slot.SelectedMeetingDurationDateTime);
            // The earliest end is the 09:15 start plus 60 minutes, 10:15; the latest start is the
            // 11:30 end minus 60, 10:30.
            Assert.Equal(Day.AddHours(10.25), slot.MinEndSpanDateTime);
            Assert.Equal(Day.AddHours(10.5), slot.MaxStartSpanDateTime);
        }

        [Fact]
        public void AWindowFreeUntilMidnightEndsAtTheNextDay()
        {
            // Minute 1380 is 23:00, and 1440 is the next midnight.
            MeetingSlots slot = new MeetingSlots(1380, 1440, Day, 60);

            Assert.Equal(Day.AddDays(1), slot.MeetingEndSpan);
            Assert.Equal(Day.AddHours(23), slot.MaxStartSpanDateTime);
        }
    }
}
