/*
 * Holds a settings object and a recorders object and relays each one's property changes upward
 * under the name "Settings" or "Recorders" together with the inner property name. When events or
 * alarms are turned off globally in the settings, the matching recorder item is switched off too.
 * When the general recorder asks for a programmed start time, it gets the instrument's predicted
 * current time as Unix time. The property setters move these subscriptions from the old object to
 * the new one.
 */
using Elsalix.PowerView.Common;
using System;

namespace Elsalix.PowerView.RemoteConfiguration.Data
{
    public class RemoteData : NotifyPropertyChangedBase
    {
        private SettingsData _settings;
        private RecordersData _recorders;

        private void General_ProgrammedStartTimeNeeded(object sender, EventArgs e)
        {
            // Reads Settings when the event fires, so Settings must be assigned at that moment.
            Recorders.General.StartTimeUnix = UnixTime.FromDateTime(Settings.InstrumentInfo.CurrentPredictedInstTime).Time;
        }

        public RemoteData()
        {
            // Settings is created first, so it exists before the start-time handler can read it.
            Settings = new SettingsData();
            Recorders = new RecordersData();
            Settings.InstrumentInfo.FwVersion = 110;
        }

        public SettingsData Settings
        {
            get { return _settings; }
            set
            {
                // Assigning the same instance again does nothing, which avoids a second
                // subscription and a needless notification.
                if (value != _settings)
                {
                    if (_settings != null)
                        _settings.PropertyChanged -= _settings_PropertyChanged;

                    _settings = value;

                    if (_settings != null)
                        _settings.PropertyChanged += _settings_PropertyChanged;

                    OnPropertyChanged("Settings");
                }
            }
        }

        private void _settings_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            OnPropertyChanged("Settings", e.PropertyName);

            switch (e.PropertyName)
            {
                case "Events":
                    // Only disabling carries over: GlobalEnable false clears Items.Events, but
                    // true leaves it unchanged.
                    if (Settings.Events.GlobalEnable == false)
                        Recorders.General.Items.Events = false;
                    break;
                case "Alarms":
                    if (Settings.Alarms.GlobalEnable == false)
                        Recorders.General.Items.Alarms = false;
                    break;
            }
        }
        public RecordersData Recorders
        {
            get { return _recorders; }
            set
            {
                if (value != _recorders)
                {
                    if (_recorders != null)
                    {
                        _recorders.PropertyChanged -= _recorders_PropertyChanged;
                        // Dereferences General, so any recorders object assigned here must have a
                        // non-null General.
                        _recorders.General.ProgrammedStartTimeNeeded -= General_ProgrammedStartTimeNeeded;
                    }
                    _recorders = value;

                    if (_recorders != null)
                    {
                        _recorders.PropertyChanged += _recorders_PropertyChanged;
                        _recorders.General.ProgrammedStartTimeNeeded += General_ProgrammedStartTimeNeeded;

                    }
                    OnPropertyChanged("Recorders");
                }
            }
        }

        private void _recorders_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            OnPropertyChanged("Recorders", e.PropertyName);
        }
    }
}
