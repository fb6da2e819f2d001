/*
 * Checks that rewiring a snapshot holding a view with a nested property to a new record yields a
 * deep copy of it.
 */
using Elsalix.PowerView.PQ;
using Xunit;

namespace PowerView.Tests.PQ
{
    public class ViewSnapshotTests
    {
        [Fact]
        public void CopyForAnotherRecordIsADeepCopyOfTheSnapshot()
        {
            var record = new PQDataSingleRecord();
            var snapshot = new ViewSnapshot("Morning", record);
            var view = new ViewInfo { Name = "Trend" };
            view.Properties.Add(new ViewInfo { Name = "Zoom" });
            snapshot.Views.Add(view);

            // Rewires from the record the snapshot was made for to a fresh one.
            ViewSnapshot copy = snapshot.GetCopyAndRewire(record, new PQDataSingleRecord());

            Assert.True(copy.IsDeepCopyOf(snapshot));
        }
    }
}
