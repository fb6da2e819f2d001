/*
 * Holds one AxisProperties instance, created in the constructor and exposed read-only through
 * Properties for ISupportAxisProperties.
 */
namespace Elsalix.PowerView.Analyzer
{
    public class AxisData : ISupportAxisProperties
    {
        private readonly AxisProperties _properties;

        public AxisProperties Properties
        {
            get { return _properties; }
        }

        public AxisData()
        {
            _properties = new AxisProperties();
        }
    }
}
