/*
 * Holds two independent sets of three calibration doubles, one served for 50 Hz and one for 60 Hz,
 * exposed through their interfaces.
 */
namespace Elsalix.PowerView.Instrument
{
    internal class VoltScannerCalibConstants : IVoltScannerCalibConstants
    {
        private readonly CalibConsts _const50Hz;
        private readonly CalibConsts _const60Hz;

        /// <summary>
        /// Both sets are stored by reference, so later changes through a CalibConsts setter show
        /// through this object.
        /// </summary>
        public VoltScannerCalibConstants(CalibConsts const50, CalibConsts const60)
        {
            _const50Hz = const50;
            _const60Hz = const60;
        }


        public ICalibConsts Const50Hz
        {
            get { return _const50Hz; }
        }

        public ICalibConsts Const60Hz
        {
            get { return _const60Hz; }
        }
    }

    /// <summary>
    /// A plain mutable container whose three values start at 0.
    /// </summary>
    internal class CalibConsts : ICalibConsts
    {
        private double _PN23;
        private double _PN12;
        private double _NG1;

        public double PN23
        {
            get { return _PN23; }
            set { _PN23 = value; }
        }

        public double PN12
        {
            get { return _PN12; }
            set { _PN12 = value; }
        }

        public double NG1
        {
            get { return _NG1; }
            set { _NG1 = value; }
        }
    }
}
