namespace Elsalix.PowerView.Instrument
{
    /// <summary>
    /// How a block reader reports a missing cookie or a malformed block: by exception or by
    /// result.
    /// </summary>
    public enum ParserExceptionHandling
    {
        /// <summary>
        /// A missing cookie and a malformed block both throw.
        /// </summary>
        ThrowAllExceptions,

        /// <summary>
        /// A missing cookie is returned as CookieNotFound; a malformed block throws.
        /// </summary>
        ThrowAllExceptCookie,

        /// <summary>
        /// Nothing throws; every failure is returned as a result.
        /// </summary>
        ReturnResultOnly
    }
}
