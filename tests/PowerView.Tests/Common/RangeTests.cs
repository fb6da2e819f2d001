/*
 * Checks integer and generic ranges: exclusive bounds become inclusive ones for enumeration,
 * Length and Contains, random picks stay inside the range, and Project maps both bounds through a
 * function.
 */
using System.Linq;
using Elsalix.PowerView.Common;
using Xunit;

namespace PowerView.Tests.Common
{
    public class RangeTests
    {
        [Fact]
        public void IntRangeTurnsExclusiveEndsInclusive()
        {
            // The two false flags exclude 1 and 5, leaving 2 to 4.
            var range = new IntRange(1, 5, false, false);
            Assert.Equal(new[] { 2, 3, 4 }, range.ToArray());
            Assert.Equal(3, range.Length);
            Assert.False(range.Contains(1));
            Assert.True(range.Contains(4));
            // Without the flags, both ends are included.
            Assert.Equal(new[] { 1, 2, 3, 4, 5 }, new IntRange(1, 5).ToList());
        }

        [Fact]
        public void IntRangePicksRandomWithinRange()
        {
            var range = new IntRange(10, 20);
            Assert.All(Enumerable.Range(0, 50).Select(i => range.PickRandom()), n => Assert.True(range.Contains(n)));
        }

        [Fact]
        public void RangeProjectsBothBounds()
        {
            // Project gives a range of the function's result type, here double.
            var projected = new Range<int>(2, 5).Project(i => i * 10.0);
            Assert.Equal(20.0, projected.From);
            Assert.Equal(50.0, projected.To);
        }
    }
}
