using System;

namespace Elsalix.PowerView.RemoteConfiguration.Parser
{
    /// <summary>
    /// A field whose text is built from, and parsed into, the whole object by the caller's own
    /// delegates. It names no property, so parse errors report the delegate's own message.
    /// </summary>
    internal class CustomMapFieldInfo<T> : IParserMapping
    {
        private readonly Func<T, string> _getString;
        private readonly Action<string, T> _updateObject;

        public CustomMapFieldInfo(Func<T, string> getString, Action<string, T> updateObject)
        {
            _getString = getString;
            _updateObject = updateObject;
        }

        public string PropertyName { get { return ""; } }

        public string GetProperty(object obj)
        {
            return _getString((T)obj);
        }

        public void SetProperty(object obj, string value)
        {
            _updateObject(value, (T)obj);
        }
    }
}
