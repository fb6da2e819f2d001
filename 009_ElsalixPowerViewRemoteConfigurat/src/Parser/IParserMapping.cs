namespace Elsalix.PowerView.RemoteConfiguration.Parser
{
    /// <summary>
    /// One field of a ParserRule: reads the field text from an object and writes parsed text back
    /// into it. An empty PropertyName marks a mapping that is not tied to a single property.
    /// </summary>
    public interface IParserMapping
    {
        string PropertyName { get; }

        string GetProperty(object obj);

        void SetProperty(object obj, string value);
    }
}
