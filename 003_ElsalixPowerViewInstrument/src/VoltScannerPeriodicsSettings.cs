namespace Elsalix.PowerView.Instrument
{
    /// <summary>
    /// Periodics settings of a VoltScanner record or upload: the interval duration in seconds.
    /// </summary>
    public class VoltScannerPeriodicsSettings
    {
        private double _ipDuration;

        public double IpDuration
        {
            get { return _ipDuration; }
            set { _ipDuration = value; }
        }
    }
}
