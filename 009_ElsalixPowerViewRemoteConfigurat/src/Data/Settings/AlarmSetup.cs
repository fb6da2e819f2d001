/*
 * Holds one alarm's enable state as two XML attributes, CanBeEnabled and GlobalEnable, and offers
 * Status as a single three-valued view of them. Clearing CanBeEnabled also clears GlobalEnable.
 * Status maps 0, 1 and 2 onto the two flags in both directions.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace Elsalix.PowerView.RemoteConfiguration.Data.Settings
{
    public class AlarmSetup : INotifyPropertyChanged
    {
        private bool _globalEnable;

        /// <summary>
        /// Status of the alarm { inactive, active, cannot be enabled }.
        /// </summary>
        public int Status
        {
            get 
            {
                // Reading gives 2 when CanBeEnabled is off, otherwise 0 or 1 from GlobalEnable.
                return !CanBeEnabled ? 2 : (!GlobalEnable ? 0 : 1);
            }
            set
            {
                // Each case sets CanBeEnabled first. For 2, clearing it already clears
                // GlobalEnable, so the second assignment finds nothing to change. Values other
                // than 0, 1 and 2 are ignored. Status raises no change event of its own; listeners
                // see only CanBeEnabled and GlobalEnable change.
                switch (value)
	            {
                    case 0:
                        CanBeEnabled = true;
                        GlobalEnable = false;
                        break;
                    case 1:
                        CanBeEnabled = true;
                        GlobalEnable = true;
                        break;
                    case 2:
                        CanBeEnabled = false;
                        GlobalEnable = false;
                        break;
                    default:
                        break;
	            }
            }
        }
        [XmlAttribute]
        public bool CanBeEnabled
        {
            get { return _canBeEnabled; }
            set
            {
                if (value != _canBeEnabled)
                {
                    _canBeEnabled = value;
                    OnPropertyChanged("CanBeEnabled");
                    // Disabling the capability also switches the alarm off. Enabling it again
                    // leaves GlobalEnable off until it is set.
                    if(!value)
                        GlobalEnable = false;
                }
            }
        }
        [XmlAttribute]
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
        /// <summary>
        /// Defaults to true, so a new alarm reads Status 0.
        /// </summary>
        private bool _canBeEnabled = true;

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
