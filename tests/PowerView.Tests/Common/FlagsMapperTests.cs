/*
 * Checks how flag maps turn a raw bit value into enum flags or messages. Map combines every pair
 * whose mask bits are all set in the value. MapSingle takes the first such pair in list order.
 * MapSingleExact needs the value to equal the mask, and gives None or an empty string when no mask
 * matches.
 */
using Elsalix.PowerView.Common;
using Xunit;

namespace PowerView.Tests.Common
{
    public class FlagsMapperTests
    {
        private enum Target { None = 0, A = 1, B = 2, C = 4 }

        /// <summary>
        /// Order matters for the single-match tests: 0x6 comes before 0x4, so a value with both
        /// bits set hits A first.
        /// </summary>
        private static readonly IFlagMap<Target>[] Pairs =
        {
            Fmap.Get(0x6u, Target.A), Fmap.Get(0x4u, Target.B), Fmap.Get(0x1u, Target.C)
        };

        [Fact]
        public void MapCombinesEveryPairWhoseBitsAreAllSet()
        {
            // 0x5: 0x4 and 0x1 match, 0x6 lacks bit 0x2.
            Assert.Equal(Target.B | Target.C, FlagsMapper.Map<Target>(0x5u, Pairs));
            // 0x6 contains the masks 0x6 and 0x4 but lacks 0x1, giving A | B; the ushort overload
            // gives the same result.
            Assert.Equal(Target.A | Target.B, FlagsMapper.Map<Target>((ushort)0x6, Pairs));
        }

        [Fact]
        public void MapSingleTakesFirstMatchAndExactNeedsEqualFlags()
        {
            Assert.Equal(Target.A, FlagsMapper.MapSingle<Target>(0x7u, Pairs));
            // 0x7 contains every mask but equals none of them, so the exact match finds nothing.
            Assert.Equal(Target.None, FlagsMapper.MapSingleExact<Target>(0x7u, Pairs));
            Assert.Equal(Target.B, FlagsMapper.MapSingleExact<Target>(0x4u, Pairs));
        }

        [Fact]
        public void MessageMapperJoinsMatchesInPairOrder()
        {
            var pairs = new[] { Fmap.Get(0x4u, "low battery"), Fmap.Get(0x6u, "both"), Fmap.Get(0x1u, "overload") };
            // The messages keep the list's pair order and are joined with a comma and a space.
            Assert.Equal("low battery, overload", FlagsToMessageMapper.Map((ushort)0x5, pairs));
            Assert.Equal("", FlagsToMessageMapper.Map(0x8u, pairs));
            Assert.Equal("low battery", FlagsToMessageMapper.MapSingle(0x6u, pairs));
            Assert.Equal("both", FlagsToMessageMapper.MapSingleExact(0x6u, pairs));
            Assert.Equal("", FlagsToMessageMapper.MapSingleExact(0x7u, pairs));
        }
    }
}
