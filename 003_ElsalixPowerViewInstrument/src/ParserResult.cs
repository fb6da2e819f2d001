namespace Elsalix.PowerView.Instrument
{
    /// <summary>
    /// Outcome of one attempt to read a block from the receive buffer.
    /// </summary>
    public enum ParserResult
    {
        Success,
        NotEnoughData,
        NotEnoughDataForCookie,
        NotEnoughDataForObject,
        CookieNotFound,
        DeserializationError
    }
}
