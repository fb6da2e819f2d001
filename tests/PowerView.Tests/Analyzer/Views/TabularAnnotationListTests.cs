/*
 * Checks that the tabular view's coloured row annotations are stored as a named view property of
 * the active snapshot. A stub manager always returns one fixed snapshot and builds every property
 * through ViewPropertyProvider. The tests also check that copying the list duplicates each
 * annotation and its cell format, and that a row range includes both of its end rows.
 */
using System;
using System.Drawing;
using Elsalix.PowerView.Analyzer.ViewSnapshots;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.PQ;
using Xunit;

namespace PowerView.Tests.Analyzer
{
    /// <summary>
    /// The tabular view keeps its coloured row annotations as a property of the active snapshot.
    /// </summary>
    public class TabularAnnotationListTests
    {
        private class SnapshotManager : IViewSnapshotManager
        {
            /// <summary>
            /// One snapshot is created per manager and it never changes.
            /// </summary>
            public ViewSnapshot ActiveSnapshot { get; } = new ViewSnapshot("test");
            public T GetViewProperty<T>(string viewName, string propertyName) where T : ViewProperty, new()
            {
                // A new provider is built on each call, so getting the same list back on a second
                // read shows the property is stored in the snapshot.
                return new ViewPropertyProvider<T>(this, viewName, propertyName).Property;
            }
            /// <summary>
            /// The accessors discard handlers, so the active-snapshot change is never raised.
            /// </summary>
            public event EventHandler ActiveSnapshotChanged { add { } remove { } }
        }

        [Fact]
        public void AnnotationsLiveInTheActiveSnapshot_AndCopiesDoNotShareThem()
        {
            var manager = new SnapshotManager();
            var list = manager.GetViewProperty<TabularAnnotationList>("TabularView", "TabularAnnotation");
            // Columns 0 to 3 and rows 5 to 8.
            list.Annotations.Add(new TabularAnnotation("peak", new CellFormat(Color.Salmon, Color.Black), new SimpleTableRange { StartCol = 0, EndCol = 3, StartRow = 5, EndRow = 8 }));

            // A later read finds the same list in the snapshot, under the view and property names.
            Assert.Same(list, manager.GetViewProperty<TabularAnnotationList>("TabularView", "TabularAnnotation"));
            // The two reads under the same view name leave exactly one view entry in the snapshot.
            Assert.Single(manager.ActiveSnapshot.Views);
            Assert.Equal("TabularAnnotation", list.Name);

            // The copy is made with both arguments null.
            var copy = (TabularAnnotationList)list.GetCopyAndRewire(null, null);
            Assert.Equal("TabularAnnotation", copy.Name);
            var original = list.Annotations[0];
            var copied = Assert.Single(copy.Annotations);
            Assert.NotSame(original, copied);
            // The cell format is duplicated as well, while its colours stay equal.
            Assert.NotSame(original.CellFormat, copied.CellFormat);
            Assert.Equal(original.CellFormat.CellColor, copied.CellFormat.CellColor);
            // Ranges are compared through their text form.
            Assert.Equal(original.Range.ToString(), copied.Range.ToString());
        }

        [Theory]
        [InlineData(4, false)]
        [InlineData(5, true)]
        [InlineData(8, true)]
        [InlineData(9, false)]
        public void ContainsRow_IncludesBothEnds(int row, bool contained)
        {
            // Rows 5 to 8 inclusive, so 4 and 9 fall outside while both ends count as inside.
            var ann = new TabularAnnotation("", CellFormat.Empty, new SimpleTableRange { StartCol = 0, EndCol = 3, StartRow = 5, EndRow = 8 });
            Assert.Equal(contained, TabularAnnotation.ContainsRow(ann, row));
        }
    }
}
