/*
 * Works the time-shift dialog on a record's properties: typing a new start or stop time, choosing
 * an offset and a unit, pressing Apply or OK, and then checking the time boxes, the offset box,
 * the unit list and the properties. A typed time moves the other time by the same offset at once,
 * while an offset set in the offset box is applied on the dialog's timer, so those tests pump the
 * message loop until the shown time changes. In the cases checked, the properties keep their old
 * times until Apply or OK is pressed. Controls are found by their names, so renaming one in the
 * dialog breaks these tests.
 */
using System;
using System.Windows.Forms;
using Elsalix.PowerView.Analyzer;
using Elsalix.PowerView.PQ;
using Elsalix.PowerView.Presentation;
using Xunit;

namespace PowerView.Tests.Analyzer
{
    public class TimeShiftTests
    {
        /// <summary>
        /// Searches the form's controls at any depth by name and takes the first match; an empty
        /// result throws on the index.
        /// </summary>
        private static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true)[0];
        }

        [Fact]
        public void TypedStartTimeMovesTheStopTimeAlongAndApplyWritesBoth()
        {
            var properties = new PQRecordProperties
            {
                ActualStartTime = new DateTime(2020, 3, 1, 10, 0, 0),
                ActualStopTime = new DateTime(2020, 3, 2, 12, 0, 0)
            };
            using (var timeShift = new TimeShift(properties))
            {
                timeShift.Show();
                var start = Find<MaskedTextBox>(timeShift, "tbStartTimeInput");
                var stop = Find<MaskedTextBox>(timeShift, "tbStopTimeInput");
                var apply = Find<Button>(timeShift, "btnApply");
                // The stop text is kept so the expected stop can be built by replacing its hour.
                string stopBefore = stop.Text;

                // Ninety minutes later: the offset becomes 90 minutes and the stop time follows.
                start.Text = start.Text.Replace("10:00:00", "11:30:00");

                // The stop box changes as soon as the start text does, with no timer wait: 12:00
                // plus 90 minutes is 13:30.
                Assert.Equal(stopBefore.Replace("12:00:00", "13:30:00"), stop.Text);
                Assert.True(apply.Enabled);
                // Typing alone leaves the properties untouched.
                Assert.Equal(new DateTime(2020, 3, 1, 10, 0, 0), properties.ActualStartTime);

                apply.PerformClick();

                // Both times moved by 90 minutes: the start from 10:00 to 11:30, the stop from
                // 12:00 to 13:30 on the following day.
                Assert.Equal(new DateTime(2020, 3, 1, 11, 30, 0), properties.ActualStartTime);
                Assert.Equal(new DateTime(2020, 3, 2, 13, 30, 0), properties.ActualStopTime);
            }
        }

        [Fact]
        public void UnfinishedTimeChangesNothing()
        {
            var properties = new PQRecordProperties
            {
                ActualStartTime = new DateTime(2020, 3, 1, 10, 0, 0),
                ActualStopTime = new DateTime(2020, 3, 2, 12, 0, 0)
            };
            using (var timeShift = new TimeShift(properties))
            {
                var start = Find<MaskedTextBox>(timeShift, "tbStartTimeInput");
                var stop = Find<MaskedTextBox>(timeShift, "tbStopTimeInput");
                string stopBefore = stop.Text;

                // An empty start text is not a time, so no offset is taken from it.
                start.Text = string.Empty;

                // Both the stop box and the stored stop time stay as they were.
                Assert.Equal(stopBefore, stop.Text);
                Assert.Equal(new DateTime(2020, 3, 2, 12, 0, 0), properties.ActualStopTime);
            }
        }

        /// <summary>
        /// The start falls on a month's last day, which the Months case below relies on.
        /// </summary>
        private static readonly DateTime Start = new DateTime(2021, 1, 31, 10, 0, 0), Stop = new DateTime(2021, 2, 18, 12, 0, 0);

        // Only the stop time holds "18", "12:00" and "000" (its milliseconds).
        [Theory]
        [InlineData("18", "19", "Days", "1", 86400000)]
        [InlineData("12:00", "14:00", "Hours", "2", 7200000)]
        [InlineData("12:00", "13:30", "Minutes", "90", 5400000)]
        [InlineData("12:00:00", "12:00:07", "Seconds", "7", 7000)]
        [InlineData("000", "250", "Milliseconds", "250", 250)]
        public void TypedStopTimeShowsTheOffsetInItsLargestWholeUnitAndMovesTheStartAlong(string part, string typed, string unit, string offset, double milliseconds)
        {
            // Worked case: replacing 12:00 with 13:30 moves the stop by 90 minutes, which is not a
            // whole number of hours, so the dialog shows 90 Minutes and Apply adds 5,400,000 ms to
            // both times; a one-day change shows 1 Days rather than 24 Hours.
            var properties = new PQRecordProperties { ActualStartTime = Start, ActualStopTime = Stop };
            using (var timeShift = new TimeShift(properties))
            {
                timeShift.Show();
                var stop = Find<MaskedTextBox>(timeShift, "tbStopTimeInput");

                // Replace changes every place the part occurs in the shown text.
                stop.Text = stop.Text.Replace(part, typed);

                Assert.Equal(offset, Find<NumericUpDown>(timeShift, "tbTimeOffsetInput").Text);
                // The unit is compared with the localized string for TimeOffsetUnit followed by
                // the unit name.
                Assert.Equal(Localization.GetString("TimeOffsetUnit" + unit), Find<ComboBox>(timeShift, "comboTimeBase").Text);
                Find<Button>(timeShift, "btnApply").PerformClick();
                Assert.Equal(Start.AddMilliseconds(milliseconds), properties.ActualStartTime);
                Assert.Equal(Stop.AddMilliseconds(milliseconds), properties.ActualStopTime);
            }
        }

        [Fact]
        public void OkAfterAnOffsetPastTheLastDateKeepsTheTimesTheDialogShows()
        {
            var properties = new PQRecordProperties { ActualStartTime = Start, ActualStopTime = Stop };
            using (var timeShift = new TimeShift(properties))
            {
                timeShift.Show();
                var stop = Find<MaskedTextBox>(timeShift, "tbStopTimeInput");
                // The text before any change, which the timer is expected to restore.
                string before = stop.Text;
                stop.Text = stop.Text.Replace("12:00", "14:00");

                // 9000 years on is past the last date, so the next timer tick puts the times back.
                Find<ComboBox>(timeShift, "comboTimeBase").Text = Localization.GetString("TimeOffsetUnitYears");
                Find<NumericUpDown>(timeShift, "tbTimeOffsetInput").Value = 9000;
                // Waits up to 200 rounds of 10 ms, about two seconds, stopping early once the stop
                // text is back; the wait never fails by itself, but the assertion below does.
                for (int i = 0; i < 200 && stop.Text != before; i++)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(10);
                }
                // OK is pressed after the times were put back, so it writes the restored times.
                Find<Button>(timeShift, "btnOk").PerformClick();

                Assert.Equal(before, stop.Text);
                // The properties end with the original times, not ones shifted by the offset that
                // was put back.
                Assert.Equal(Start, properties.ActualStartTime);
                Assert.Equal(Stop, properties.ActualStopTime);
            }
        }

        // Weeks are seven days; months are calendar months, so January 31 goes to February 28.
        [Theory]
        [InlineData("Weeks", 2, "2021-02-14", "2021-03-04")]
        [InlineData("Months", 1, "2021-02-28", "2021-03-18")]
        public void OffsetInAUnitShiftsBothTimes(string unit, int offset, string start, string stop)
        {
            var properties = new PQRecordProperties { ActualStartTime = Start, ActualStopTime = Stop };
            using (var timeShift = new TimeShift(properties))
            {
                timeShift.Show();
                var startTime = Find<MaskedTextBox>(timeShift, "tbStartTimeInput");
                string before = startTime.Text;
                Find<ComboBox>(timeShift, "comboTimeBase").Text = Localization.GetString("TimeOffsetUnit" + unit);
                Find<NumericUpDown>(timeShift, "tbTimeOffsetInput").Value = offset;

                // The offset is applied on the dialog's next timer tick.
                for (int i = 0; i < 200 && startTime.Text == before; i++)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(10);
                }
                // Apply is pressed once the start text changes, or after the 200 rounds, whichever
                // comes first.
                Find<Button>(timeShift, "btnApply").PerformClick();

                // The expected times are parsed dates plus the original times of day, so the shift
                // must keep the time of day: two weeks adds 14 days to both times.
                Assert.Equal(DateTime.Parse(start).Add(Start.TimeOfDay), properties.ActualStartTime);
                Assert.Equal(DateTime.Parse(stop).Add(Stop.TimeOfDay), properties.ActualStopTime);
            }
        }
    }
}
