using Elsalix.PowerView.Connections;
using Elsalix.PowerView.Instrument;
using Xunit;

namespace PowerView.Tests.Instrument
{
    public class CookieTests
    {
        [Fact]
        public void WrongCookieThrowsOnlyWhenAllExceptionsAreThrown()
        {
            // REC_END starts with 0xB1BA, stored low byte first; the buffer holds the IP start
            // cookie instead.
            var buffer = new BinaryQueue(new byte[] { 0xAD, 0xDE, 0, 0 });

            var ex = Assert.Throws<ParserCookieNotFoundException>(() =>
                CookieHelper.Check(ParserConstants.COOKIE_ENDREC, buffer, ParserExceptionHandling.ThrowAllExceptions));
            Assert.Contains("0xB1BA", ex.Message);
            Assert.Equal(ParserResult.CookieNotFound,
                CookieHelper.Check(ParserConstants.COOKIE_ENDREC, buffer, ParserExceptionHandling.ThrowAllExceptCookie));
            Assert.Equal(ParserResult.Success,
                CookieHelper.Check(ParserConstants.COOKIE_IPSTART, buffer, ParserExceptionHandling.ThrowAllExceptions));
            Assert.Equal(4, buffer.Length);
        }

        [Fact]
        public void HalfACookieWaitsForMoreData()
        {
            var buffer = new BinaryQueue(new byte[] { 0xBA });

            Assert.Equal(ParserResult.NotEnoughDataForCookie,
                CookieHelper.Check(ParserConstants.COOKIE_ENDREC, buffer, ParserExceptionHandling.ThrowAllExceptions));
            Assert.Equal(ParserResult.Success,
                CookieHelper.Check(ParserConstants.NO_COOKIE, buffer, ParserExceptionHandling.ThrowAllExceptions));
        }
    }
}
