/*
 * Signals that parsed data lacked an expected cookie. The overloads give a default message, one
 * naming the cookie, or a custom message with an optional inner exception.
 */
using System;

namespace Elsalix.PowerView.Instrument
{
    public class ParserCookieNotFoundException : ApplicationException
    {
        public ParserCookieNotFoundException()
            : base("Expected data not found (cookie)")
        {
        }

        /// <summary>
        /// Formats the cookie as four uppercase hex digits, so 0x1A appears as 0x001A.
        /// </summary>
        public ParserCookieNotFoundException(ushort cookie)
            : base(string.Format("Expected data not found (cookie 0x{0:X4})", cookie))
        {
        }

        public ParserCookieNotFoundException(string message) : base(message)
        {
        }
        public ParserCookieNotFoundException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
