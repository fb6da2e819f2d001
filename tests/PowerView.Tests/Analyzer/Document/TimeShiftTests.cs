using System;
using System.Windows.Forms;
using Elsalix.PowerView.Analyzer;
using Elsalix.PowerView.PQ;
using Xunit;

namespace PowerView.Tests.Analyzer
{
    public class TimeShiftTests
    {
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
                string stopBefore = stop.Text;

                // Ninety minutes later: the offset becomes 90 minutes and the stop time follows.
                start.Text = start.Text.Replace("10:00:00", "11:30:00");

                Assert.Equal(stopBefore.Replace("12:00:00", "13:30:00"), stop.Text);
                Assert.True(apply.Enabled);
                Assert.Equal(new DateTime(2020, 3, 1, 10, 0, 0), properties.ActualStartTime);

                apply.PerformClick();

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

                start.Text = string.Empty;

                Assert.Equal(stopBefore, stop.Text);
                Assert.Equal(new DateTime(2020, 3, 2, 12, 0, 0), properties.ActualStopTime);
            }
        }
    }
}
