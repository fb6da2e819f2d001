namespace Elsalix.PowerView.RemoteConfiguration.Rules
{
    /// <summary>
    /// One command exchange with the instrument: the command text to send, the check of the reply
    /// and the parsing of an accepted reply into the shared remote data.
    /// </summary>
    public interface IRemoteProtocol
    {
        string Name { get; }

        string GetCommand();

        IParserResult GetParserResult(string response);

        void SetResponse(string response);
    }
}
