/*
 * Checks that text encrypted with a password differs from the plain text and decrypts back with
 * that same password.
 */
using Elsalix.PowerView.Common;
using Xunit;

namespace PowerView.Tests.Common
{
    public class EncDecTests
    {
        [Fact]
        public void StringRoundTripsThroughPassword()
        {
            string secret = EncDec.Encrypt("power quality", "pw");
            Assert.NotEqual("power quality", secret);
            Assert.Equal("power quality", EncDec.Decrypt(secret, "pw"));
        }
    }
}
