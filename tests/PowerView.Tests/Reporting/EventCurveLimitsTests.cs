using Elsalix.PowerView.Reporting;
using Xunit;

namespace PowerView.Tests.Reporting
{
    public class EventCurveLimitsTests
    {
        /// <summary>
        /// 1 if the event lies above the CBEMA overvoltage curve, -1 if below the undervoltage
        /// curve, 0 between them.
        /// </summary>
        private static int Classify(double duration, double percentOfNominal)
        {
            if (percentOfNominal > CBEMACurveLimits.OvervoltageFcn(duration)) return 1;
            if (percentOfNominal < CBEMACurveLimits.UndervoltageFcn(duration)) return -1;
            return 0;
        }

        [Theory]
        // A long event must stay between 87 and 106 %.
        [InlineData(1000, 120, 1)]
        [InlineData(1000, 95, 0)]
        [InlineData(1000, 50, -1)]
        // A short one may swing further: the curves open up to about 30 and 116 %.
        [InlineData(1, 110, 0)]
        [InlineData(1, 40, 0)]
        [InlineData(1, 130, 1)]
        [InlineData(1, 20, -1)]
        public void CbemaCurvesClassifyEvents(double duration, double percentOfNominal, int expected)
        {
            Assert.Equal(expected, Classify(duration, percentOfNominal));
        }

        [Fact]
        public void CbemaUndervoltageCurveStaysBelowOvervoltageCurve()
        {
            var limits = new CBEMACurveLimits();
            Assert.Equal(100, limits.Undervoltage.Length);
            Assert.All(limits.Undervoltage, p => Assert.InRange(p.Y, 0f, 87f));
            Assert.All(limits.Overvoltage, p => Assert.InRange(p.Y, 106f, 400f));
        }
    }
}
