/*
 * Immutable record of one field whose text differs between two responses, as yielded by
 * ParserRule.GetDifferentProperties. It holds the mapped property name, which is empty for spare
 * fields, plus the old and new substrings.
 */
using System.Diagnostics;

namespace Elsalix.PowerView.RemoteConfiguration.Parser
{
    public class PropertyDifference
    {
        private readonly string _propertyName;
        private readonly string _previousString;
        private readonly string _newString;
        

        public string PropertyName
        {
            [DebuggerStepThrough]
            get { return _propertyName; }
        }

        public string PreviousString
        {
            [DebuggerStepThrough]
            get { return _previousString; }
        }

        public string NewString
        {
            [DebuggerStepThrough]
            get { return _newString; }
        }
        
        /// <summary>
        /// Takes the previous string before the new one, matching the order in which ParserRule
        /// passes them.
        /// </summary>
        public PropertyDifference(string propertyName, string prevString, string newString)
        {
            _propertyName = propertyName;
            _previousString = prevString;
            _newString = newString;
        }
    }
}
