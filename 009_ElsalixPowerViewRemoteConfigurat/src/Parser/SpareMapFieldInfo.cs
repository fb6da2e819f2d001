/*
 * Mapping for a reserved field with no property. Serializing always emits the default text and
 * deserializing discards the input. Its empty name makes ParserRule report raw exception messages.
 */
namespace Elsalix.PowerView.RemoteConfiguration.Parser
{
    internal class SpareMapFieldInfo : IParserMapping
    {
        private readonly string _defaultValue;
        
        public SpareMapFieldInfo(string defaultValue)
        {
            _defaultValue = defaultValue;
        }

        public string PropertyName { get { return ""; } }
        
        public string GetProperty(object obj)
        {
            return _defaultValue;
        }

        public void SetProperty(object obj, string value)
        {
        }
    }
}
