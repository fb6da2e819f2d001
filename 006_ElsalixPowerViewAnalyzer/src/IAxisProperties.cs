namespace Elsalix.PowerView.Analyzer
{
    /// <summary>
    /// The Y axis that a series is drawn on, and the range of its values.
    /// </summary>
    public interface IAxisProperties
    {
        int ActualAxisID { get; set; }

        double MinimumSeriesValue { get; set; }

        double MaximumSeriesValue { get; set; }
    }
}
