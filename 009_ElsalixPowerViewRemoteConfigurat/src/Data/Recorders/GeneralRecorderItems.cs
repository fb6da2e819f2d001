/*
 * Holds nine independent on/off flags for a general recorder and exposes them for data binding
 * through INotifyPropertyChanged. Each boolean property wraps its own private field. Its setter
 * stores a new value and then raises PropertyChanged with the property's name. When the assigned
 * value equals the stored one, the setter does nothing, so re-assigning a flag raises no event.
 * Six flags start true; Alarms, InterHarmonics and OnlyVoltageHarmonics start false. No setter
 * reads or changes any other flag.
 */
using System;
using System.Diagnostics;
using System.ComponentModel;


namespace Elsalix.PowerView.RemoteConfiguration.Data.Recorders
{
    // ---------------------------------------
    // Class: GeneralRecorderItems
    // ---------------------------------------
    public class GeneralRecorderItems : INotifyPropertyChanged
    {
        #region Fields and Properties
        /// <summary>
        /// The string each setter passes to OnPropertyChanged must match the property name exactly.
        /// If the two drift apart after a rename, a listener bound by name is never told the
        /// property changed.
        /// </summary>
        private bool _eventsIncluded = true;
        public bool Events
        {
            get
            {
                return _eventsIncluded;
            }

            set
            {
                // Comparing before storing keeps a repeated assignment from raising an event. For
                // example, Events = true on a fresh object, where the field already holds true,
                // leaves listeners untouched.
                if (value != _eventsIncluded)
                {
                    _eventsIncluded = value;
                    OnPropertyChanged("Events");
                }
            }
        }

        private bool _alarmsIncluded = false;
        public bool Alarms
        {
            get
            {
                return _alarmsIncluded;
            }

            set
            {
                if (value != _alarmsIncluded)
                {
                    _alarmsIncluded = value;
                    OnPropertyChanged("Alarms");
                }
            }
        }

        private bool _groupUIFIncluded = true;
        public bool UIF
        {
            get
            {
                return _groupUIFIncluded;
            }

            set
            {
                if (value != _groupUIFIncluded)
                {
                    _groupUIFIncluded = value;
                    OnPropertyChanged("UIF");
                }
            }
        }

        private bool _groupPowerIncluded = true;
        public bool Power
        {
            get
            {
                return _groupPowerIncluded;
            }

            set
            {
                if (value != _groupPowerIncluded)
                {
                    _groupPowerIncluded = value;
                    OnPropertyChanged("Power");
                }
            }
        }

        private bool _groupFlickerIncluded = true;
        public bool Flicker
        {
            get
            {
                return _groupFlickerIncluded;
            }

            set
            {
                if (value != _groupFlickerIncluded)
                {
                    _groupFlickerIncluded = value;
                    OnPropertyChanged("Flicker");
                }
            }
        }

        private bool _groupSymmetryIncluded = true;
        public bool Symmetry
        {
            get
            {
                return _groupSymmetryIncluded;
            }

            set
            {
                if (value != _groupSymmetryIncluded)
                {
                    _groupSymmetryIncluded = value;
                    OnPropertyChanged("Symmetry");
                }
            }
        }

        private bool _harmonicsIncluded = true;
        public bool Harmonics
        {
            get
            {
                return _harmonicsIncluded;
            }

            set
            {
                if (value != _harmonicsIncluded)
                {
                    _harmonicsIncluded = value;
                    OnPropertyChanged("Harmonics");
                }
            }
        }

        /// <summary>
        /// InterHarmonics and OnlyVoltageHarmonics default to false while Harmonics defaults to
        /// true. None of their setters reads or changes Harmonics, so the three can hold any
        /// combination.
        /// </summary>
        private bool _interHarmonicsIncluded = false;
        public bool InterHarmonics
        {
            get
            {
                return _interHarmonicsIncluded;
            }

            set
            {
                if (value != _interHarmonicsIncluded)
                {
                    _interHarmonicsIncluded = value;
                    OnPropertyChanged("InterHarmonics");
                }
            }
        }

        private bool _onlyVoltageHarmonicsIncluded = false;
        public bool OnlyVoltageHarmonics
        {
            get
            {
                return _onlyVoltageHarmonicsIncluded;
            }

            set
            {
                if (value != _onlyVoltageHarmonicsIncluded)
                {
                    _onlyVoltageHarmonicsIncluded = value;
                    OnPropertyChanged("OnlyVoltageHarmonics");
                }
            }
        }
        #endregion Fields

        #region ApplicationEvents Helper Functions and Events
#region PropertyChanged
/// <summary>
/// Raised when a property on this object has a new value.
/// </summary>
public event PropertyChangedEventHandler PropertyChanged;

/// <summary>
/// Raises this object's PropertyChanged event.
/// </summary>
/// <param name="propertyName">The property that has a new value.</param>
protected void OnPropertyChanged(string propertyName)
{
    // Copying the delegate to a local first means a handler that unsubscribes between the null
    // test and the call cannot turn the invocation into a null dereference.
    var handler = this.PropertyChanged;
    if (handler != null)
    {
        var e = new PropertyChangedEventArgs(propertyName);
        // Listeners run synchronously inside the setter, after the field already holds the new
        // value, so a handler that reads the property sees the updated value.
        handler(this, e);
    }
}

#region Debugging Aides

/// <summary>
/// Warns the developer if this object does not have
/// a public property with the specified name. This 
/// method does not exist in a Release build.
/// </summary>
[Conditional("DEBUG")]
[DebuggerStepThrough]
private void VerifyProperty(string propertyName)
{
    Type type = this.GetType();
    System.Reflection.PropertyInfo propInfo = type.GetProperty(propertyName);
    if (propInfo == null)
    {
        string msg = "OnPropertyChanged was invoked with invalid " +
                        "property name {0}. {0} is not " +
                        "a public property of {1}.";

        msg = string.Format(msg, propertyName, type.FullName);
    }
}

#endregion // Debugging Aides
#endregion // PropertyChanged

        #endregion
    }
}
