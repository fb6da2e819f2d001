using System;

namespace Elsalix.Updater
{
    /// <summary>
    /// Follows a running download: measures its speed and tells when the given number of seconds
    /// has passed since the last measurement, so progress is logged only that often.
    /// </summary>
    public class ProgressUpdateHelper
    {
        private readonly double _intervalSeconds;
        private DateTime _lastTime = DateTime.MinValue;
        private double _lastValue;
        private double _updateSpeed;
        private bool _isUpdateNecessary;

        public ProgressUpdateHelper(double intervalSeconds)
        {
            _intervalSeconds = intervalSeconds;
        }

        /// <summary>
        /// Units per second measured over the last interval (over the time since the first value
        /// until a whole interval has passed).
        /// </summary>
        public double UpdateSpeed
        {
            get { return _updateSpeed; }
        }

        /// <summary>
        /// True after the call of UpdateProgress that closed an interval.
        /// </summary>
        public bool IsUpdateNecessary
        {
            get { return _isUpdateNecessary; }
        }

        public void UpdateProgress(double value)
        {
            DateTime now = DateTime.Now;
            if (_lastTime == DateTime.MinValue || value < _lastValue)
            {
                // first value of a download
                _lastTime = now;
                _lastValue = value;
                _updateSpeed = 0;
                _isUpdateNecessary = true;
                return;
            }

            double seconds = now.Subtract(_lastTime).TotalSeconds;
            _isUpdateNecessary = seconds >= _intervalSeconds;
            if (seconds > 0 && (_isUpdateNecessary || _updateSpeed == 0))
            {
                _updateSpeed = (value - _lastValue) / seconds;
            }

            if (_isUpdateNecessary)
            {
                _lastTime = now;
                _lastValue = value;
            }
        }
    }
}
