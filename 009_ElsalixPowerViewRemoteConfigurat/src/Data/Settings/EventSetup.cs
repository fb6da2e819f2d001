/*
 * Holds the voltage event settings for binding to controls, starting from a nominal voltage of
 * 230, 10 % swell and dip, 5 % interruption and detection on. Each setter stores the value and
 * raises PropertyChanged under its own name, but only when the value differs, so writing back an
 * unchanged value raises nothing.
 */
using System.ComponentModel;

namespace Elsalix.PowerView.RemoteConfiguration.Data.Settings
{
    /// <summary>
    /// Voltage event detection: the nominal voltage, the swell, dip and interruption thresholds in
    /// percent as the instrument keeps them (three digits, one decimal), and whether event
    /// detection is on at all.
    /// </summary>
    public class EventSetup : INotifyPropertyChanged
    {
        /// <summary>
        /// Defaults a new setup shows until a setter changes them.
        /// </summary>
        private float _nominalVoltage = 230;
        private float _swellPercent = 10;
        private float _dipPercent = 10;
        private float _intPercent = 5;
        private bool _globalEnable = true;

        public float NominalVoltage
        {
            get { return _nominalVoltage; }
            set
            {
                // Floats are compared exactly, so 10 and 10.0001 count as a change. The check
                // keeps a binding that writes back what it just read from raising the event again.
                if (value != _nominalVoltage)
                {
                    _nominalVoltage = value;
                    // The string must equal the property name, as listeners such as bindings match
                    // on it; a wrong name leaves them showing the old value.
                    OnPropertyChanged("NominalVoltage");
                }
            }
        }

        public float SwellPercent
        {
            get { return _swellPercent; }
            set
            {
                if (value != _swellPercent)
                {
                    _swellPercent = value;
                    OnPropertyChanged("SwellPercent");
                }
            }
        }

        public float DipPercent
        {
            get { return _dipPercent; }
            set
            {
                if (value != _dipPercent)
                {
                    _dipPercent = value;
                    OnPropertyChanged("DipPercent");
                }
            }
        }

        public float IntPercent
        {
            get { return _intPercent; }
            set
            {
                if (value != _intPercent)
                {
                    _intPercent = value;
                    OnPropertyChanged("IntPercent");
                }
            }
        }

        public bool GlobalEnable
        {
            get { return _globalEnable; }
            set
            {
                if (value != _globalEnable)
                {
                    _globalEnable = value;
                    OnPropertyChanged("GlobalEnable");
                }
            }
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            // Copied to a local so that a handler removed on another thread between the check and
            // the call cannot turn it into a call on null.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}
