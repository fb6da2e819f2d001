namespace Elsalix.PowerView.Analyzer
{
    /// <summary>
    /// Data shown on a chart axis, with the properties of that axis.
    /// </summary>
    public interface ISupportAxisProperties
    {
        AxisProperties Properties { get; }
    }
}
