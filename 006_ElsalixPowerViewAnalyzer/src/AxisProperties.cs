namespace Elsalix.PowerView.Analyzer
{
    /// <summary>
    /// Properties of the axis - ActualAxisID for multiple channels on single Y axis (unless
    /// the actual method of showing multiple axes in the UI changes), and minimum and maximum series values
    /// </summary>
    public class AxisProperties : IAxisProperties
    {
        private int _actualAxisID;
        public int ActualAxisID
        {
            get { return _actualAxisID; }
            set { _actualAxisID = value; }
        }

        private double _min;
        public double MinimumSeriesValue
        {
            get { return _min; }
            set { _min = value; }
        }

        private double _max;
        public double MaximumSeriesValue
        {
            get { return _max; }
            set { _max = value; }
        }

        /// <summary>
        /// Only widens the range and never narrows it. NaN bounds are skipped so a channel without
        /// values leaves the range unchanged. For example, 0..10 merged with -5..8 gives -5..10.
        /// </summary>
        internal void UpdateMinMax(AxisProperties properties)
        {
            if (!double.IsNaN(properties.MinimumSeriesValue) &&
                (double.IsNaN(_min) || properties.MinimumSeriesValue < _min))
            {
                _min = properties.MinimumSeriesValue;
            }
            if (!double.IsNaN(properties.MaximumSeriesValue) && 
                (double.IsNaN(_max) || properties.MaximumSeriesValue > _max))
            {
                _max = properties.MaximumSeriesValue;
            }
        }
    }
}
