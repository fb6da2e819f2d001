/*
 * Holds the measurement connection settings for binding: wiring, voltage range index, current
 * range, sync channel and system frequency. The voltage range names come from Localization for the
 * current wiring. Changing the wiring therefore may move the voltage range index back inside the
 * new list, and it re-announces the dependent names.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using Elsalix.PowerView.PQ;
using Elsalix.PowerView.Presentation;

namespace Elsalix.PowerView.RemoteConfiguration.Data.Settings
{
    public class ConnectionSetup : INotifyPropertyChanged
    {
        /// <summary>
        /// Index into SupportedVoltageRanges, not a voltage. It must lie within the array for the
        /// current wiring, or SelectedVoltageRange throws IndexOutOfRangeException.
        /// </summary>
        private int _voltageRange = 1;
        private int _systemFrequency = default(int);
        private int _currentPercentRange = 1;
        private PhaseWiring _phaseWiring = PQ.PhaseWiring.ThreeWire;
        private QuantityType _syncChannel = PQ.QuantityType.Voltage;
        
        public int VoltageRange
        {
            get
            {
                return _voltageRange;
            }
            set
            {
                if (value != _voltageRange)
                {
                    _voltageRange = value;
                    // SelectedVoltageRange and CanAdjustVT are read as dependent on the index, so
                    // they are announced with it, even though CanAdjustVT is constant.
                    OnPropertyChanged("VoltageRange");
                    OnPropertyChanged("SelectedVoltageRange");
                    OnPropertyChanged("CanAdjustVT");
                }
            }
        }
        public string SelectedVoltageRange
        {
            get
            {
                return SupportedVoltageRanges[VoltageRange];
            }
        } 
        public string[] SupportedVoltageRanges
        {
            get
            {
                // The names are fetched again on every read, so they always follow the current
                // PhaseWiring.
                return Localization.GetRanges(PhaseWiring);
            }
        }
        public int CurrentPercentRange
        {
            get
            {
                return _currentPercentRange;
            }
            set
            {
                if (value != _currentPercentRange)
                {
                    _currentPercentRange = value;
                    OnPropertyChanged("CurrentPercentRange");
                }
            }
        }
        public PhaseWiring PhaseWiring
        {
            get
            {
                return _phaseWiring;
            }
            set
            {
                if (value != _phaseWiring)
                {
                    _phaseWiring = value;
                    OnPropertyChanged("PhaseWiring");
                    OnPropertyChanged("SupportedVoltageRanges");
                    // An index outside the new array is clamped into it, e.g. index 3 with two
                    // ranges gives Max(0, Min(3, 1)) = 1, and -1 gives 0. An empty array leaves
                    // the index as it is. When clamping happens, VoltageRange already announces
                    // SelectedVoltageRange, so listeners receive it twice.
                    string[] ranges = SupportedVoltageRanges;
                    if (ranges.Length > 0 && (_voltageRange < 0 || _voltageRange >= ranges.Length))
                    {
                        VoltageRange = Math.Max(0, Math.Min(_voltageRange, ranges.Length - 1));
                    }
                    OnPropertyChanged("SelectedVoltageRange");
                }
            }
        }
        public QuantityType SyncChannel
        {
            get
            {
                return _syncChannel;
            }
            set
            {
                if (value != _syncChannel)
                {
                    _syncChannel = value;
                    OnPropertyChanged("SyncChannel");
                }
            }
        }
        public int SystemFrequency
        {
            get
            {
                return _systemFrequency;
            }
            set
            {
                if (value != _systemFrequency)
                {
                    _systemFrequency = value;
                    OnPropertyChanged("SystemFrequency");
                }
            }
        }
        public bool CanAdjustVT
        {
            // Always false, whatever range or wiring is set.
            get { return false; }
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        [Conditional("DEBUG")]
        private void VerifyProperty(string propertyName)
        {
            Type type = GetType();
            // Look for a public property with the specified name.
            System.Reflection.PropertyInfo propInfo = type.GetProperty(propertyName);
            if (propInfo == null)
            {
                // The property could not be found,
                // so alert the developer of the problem.
                string msg = "OnPropertyChanged was invoked with invalid " +
                    "property name {0}. {0} is not a public property " +
                    "of {1}.";

                msg = string.Format(msg, propertyName, type.FullName);
            }
        }
        #endregion
    }
}
