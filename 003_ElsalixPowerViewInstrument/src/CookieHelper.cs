using Elsalix.PowerView.Connections;

namespace Elsalix.PowerView.Instrument
{
    /// <summary>
    /// Compares the two-byte marker at the head of the receive buffer without consuming it.
    /// </summary>
    internal class CookieHelper
    {
        /// <summary>
        /// Checks if the correct cookie is in the buffer at its current position.
        /// </summary>
        /// <param name="cookie">The cookie to check for.</param>
        /// <returns>Success, if the cookie is in the buffer or no cookie is expected; otherwise the reason it was not found.</returns>
        public static ParserResult Check(ushort cookie, BinaryQueue receiveBuffer, ParserExceptionHandling parserExceptionHandling)
        {
            if (cookie == 0)
            {
                // i.e. no cookie
                return ParserResult.Success;
            }

            // A partial cookie is reported as missing data and not as a mismatch, so the caller
            // waits for more bytes.
            if (receiveBuffer.Length < 2)
            {
                return ParserResult.NotEnoughDataForCookie;
            }

            if (receiveBuffer.StartsWith(cookie))
            {
                return ParserResult.Success;
            }

            // In ReturnResultOnly mode a mismatch is reported as CookieNotFound instead.
            if (parserExceptionHandling == ParserExceptionHandling.ThrowAllExceptions)
            {
                throw new ParserCookieNotFoundException(cookie);
            }

            return ParserResult.CookieNotFound;
        }
    }
}
