// Stand-in for the Stimulsoft Reports dictionary: the variables of a report.
namespace Stimulsoft.Report.Dictionary
{
    public class StiDictionary
    {
        private readonly StiVariablesCollection _variables = new StiVariablesCollection();

        public StiVariablesCollection Variables { get { return _variables; } }
    }
}
