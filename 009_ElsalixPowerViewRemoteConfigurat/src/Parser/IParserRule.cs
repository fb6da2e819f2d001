namespace Elsalix.PowerView.RemoteConfiguration.Parser
{
    /// <summary>
    /// A fixed-width text layout that fills an object of type T from a reply and writes one back
    /// as command text.
    /// </summary>
    public interface IParserRule<T>
    {
        string Placeholder { get; }

        MatchType CheckMatching(string input);

        T Deserialize(string input, T result);

        string Serialize(T input);
    }
}
