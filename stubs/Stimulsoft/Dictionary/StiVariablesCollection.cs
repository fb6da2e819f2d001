// Stand-in for the Stimulsoft Reports variable collection of a report's dictionary.
using System.Collections;
using System.Collections.Generic;

namespace Stimulsoft.Report.Dictionary
{
    /// <summary>
    /// Keeps variables in the order they were added; adding one under a name already held
    /// replaces the old one in its place.
    /// </summary>
    public class StiVariablesCollection : IEnumerable<StiVariable>
    {
        private readonly List<StiVariable> _variables = new List<StiVariable>();

        public int Count { get { return _variables.Count; } }

        /// <summary>
        /// The variable of that name, or null when the report has none.
        /// </summary>
        public StiVariable this[string name]
        {
            get { return _variables.Find(v => v.Name == name); }
        }

        public void Add(StiVariable variable)
        {
            int index = _variables.FindIndex(v => v.Name == variable.Name);
            if (index >= 0)
                _variables[index] = variable;
            else
                _variables.Add(variable);
        }

        public IEnumerator<StiVariable> GetEnumerator()
        {
            return _variables.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
