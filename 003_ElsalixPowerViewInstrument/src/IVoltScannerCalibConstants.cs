namespace Elsalix.PowerView.Instrument
{
    /// <summary>
    /// VoltScanner calibration factors for 50 Hz and for 60 Hz operation.
    /// </summary>
    public interface IVoltScannerCalibConstants
    {
        ICalibConsts Const50Hz { get; }

        ICalibConsts Const60Hz { get; }
    }
}
