namespace Elsalix.PowerView.Instrument
{
    /// <summary>
    /// VoltScanner calibration factors for one line frequency.
    /// </summary>
    public interface ICalibConsts
    {
        double PN23 { get; }

        double PN12 { get; }

        double NG1 { get; }
    }
}
