namespace Elsalix.PowerView.RemoteConfiguration.Parser
{
    /// <summary>
    /// Result of checking a reply against a rule: it fits, it cannot fit, or it is still too short
    /// to tell.
    /// </summary>
    public enum MatchType
    {
        Match,
        NoMatch,
        NotEnoughData
    }
}
