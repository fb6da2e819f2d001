namespace Elsalix.PowerView.RemoteConfiguration.Rules
{
    /// <summary>
    /// What a protocol made of a reply so far: complete, still arriving, or an error with the
    /// instrument's code and message.
    /// </summary>
    public interface IParserResult
    {
        bool IsError { get; }

        ResultType Type { get; }

        ushort Code { get; }

        string Message { get; }
    }
}
