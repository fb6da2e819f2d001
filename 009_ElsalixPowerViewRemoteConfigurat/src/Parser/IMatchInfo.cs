namespace Elsalix.PowerView.RemoteConfiguration.Parser
{
    /// <summary>
    /// A check of one part of a reply against the rule layout.
    /// </summary>
    public interface IMatchInfo
    {
        MatchType CheckMatching(string s);
    }
}
