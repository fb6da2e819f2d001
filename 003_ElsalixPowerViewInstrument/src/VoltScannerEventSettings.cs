/*
 * Holds seven event setting values as plain read/write doubles, reached through
 * VSUploadSettings.Events. Each starts at 0, and none is range-checked here.
 */
namespace Elsalix.PowerView.Instrument
{
    public class VoltScannerEventSettings
    {
        private double _swellP;

        private double _dipP;

        private double _transP;

        private double _swellN;

        private double _transN;

        private double _highFr;

        private double _lowFr;

        /// <summary>
        /// Every setter stores its value unchanged, so a negative or NaN value is kept exactly as
        /// given.
        /// </summary>
        public double SwellP
        {
            get { return _swellP; }
            set { _swellP = value; }
        }

        public double DipP
        {
            get { return _dipP; }
            set { _dipP = value; }
        }

        public double TransP
        {
            get { return _transP; }
            set { _transP = value; }
        }

        public double SwellN
        {
            get { return _swellN; }
            set { _swellN = value; }
        }

        public double TransN
        {
            get { return _transN; }
            set { _transN = value; }
        }

        public double HighFr
        {
            get { return _highFr; }
            set { _highFr = value; }
        }

        public double LowFr
        {
            get { return _lowFr; }
            set { _lowFr = value; }
        }
    }
}
