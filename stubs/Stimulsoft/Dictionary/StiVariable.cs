// Stand-in for the Stimulsoft Reports variable: a named value that a report shows.
using System;
using System.Globalization;

namespace Stimulsoft.Report.Dictionary
{
    public class StiVariable
    {
        public string Category { get; set; }
        public string Name { get; set; }
        public object ValueObject { get; set; }

        /// <summary>
        /// The value as the report shows it: empty for null, otherwise formatted in the current
        /// culture.
        /// </summary>
        public string Value
        {
            get
            {
                if (ValueObject == null) return string.Empty;
                var formattable = ValueObject as IFormattable;
                return formattable != null ? formattable.ToString(null, CultureInfo.CurrentCulture) : ValueObject.ToString();
            }
        }

        public StiVariable(string category, string name, object value)
        {
            Category = category;
            Name = name;
            ValueObject = value;
        }
    }
}
