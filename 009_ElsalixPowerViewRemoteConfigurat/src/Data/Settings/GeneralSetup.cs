/*
 * Holds three pairs of flags for the record, alarm and event lists: a CanClear flag and a DoClear
 * flag. Each CanClear setter updates its field and raises PropertyChanged on change. It then
 * forces the matching DoClear flag to false when CanClear is false, which raises a second
 * PropertyChanged for the DoClear property. The DoClear setters only store and notify and do not
 * consult the CanClear flags. The coupling therefore takes effect only when a CanClear flag is
 * assigned after its DoClear flag.
 */
using System.Diagnostics;
using System.ComponentModel;

namespace Elsalix.PowerView.RemoteConfiguration.Data.Settings
{
    // ---------------------------------------
    // Class: GeneralSetup
    // ---------------------------------------
    public class GeneralSetup : INotifyPropertyChanged
    {
        #region Constructors

        #endregion

        #region Fields and Properties

        /// <summary>
        /// All three CanClear flags start true and all three DoClear flags start false.
        /// </summary>
        private bool _canClearRecordList = true;
        public bool CanClearRecordList
        {
            get 
            { 
                return _canClearRecordList;
            }

            set
            {
                if (value != _canClearRecordList)
                {
                    _canClearRecordList = value;
                    OnPropertyChanged("CanClearRecordList");
                }

                // Runs even when the assigned value is unchanged, so assigning false again still
                // resets a DoClearRecordList set to true in the meantime. Example: with
                // DoClearRecordList = true, then CanClearRecordList = false, events fire for
                // CanClearRecordList and then DoClearRecordList, leaving both false.
                if(!CanClearRecordList && DoClearRecordList)
                {
                    // Goes through the property setter rather than the field, so listeners are
                    // told DoClearRecordList changed.
                    DoClearRecordList = false; 
                }
            }
        }

        private bool _canClearAlarmList = true;
        public bool CanClearAlarmList
        {
            get
            {
                return _canClearAlarmList;
            }

            set
            {
                if (value != _canClearAlarmList)
                {
                    _canClearAlarmList = value;
                    OnPropertyChanged("CanClearAlarmList");
                }

                // Same rule as for the record list: once CanClearAlarmList is false, a pending
                // DoClearAlarmList is turned off on this and every later assignment.
                if (!CanClearAlarmList && DoClearAlarmList)
                {
                    DoClearAlarmList = false;
                }
            }
        }

        private bool _canClearEventList = true;
        public bool CanClearEventList
        {
            get
            {
                return _canClearEventList;
            }

            set
            {
                if (value != _canClearEventList)
                {
                    _canClearEventList = value;
                    OnPropertyChanged("CanClearEventList");
                }

                // Same rule for the event list, checked after the CanClearEventList notification
                // has already gone out.
                if (!CanClearEventList && DoClearEventList)
                {
                    DoClearEventList = false;
                }
            }
        }

        /// <summary>
        /// Setting true is accepted even while CanClearRecordList is false; only a later assignment
        /// to CanClearRecordList resets it.
        /// </summary>
        private bool _clearRecordList;
        public bool DoClearRecordList
        {
            get 
            { 
                return _clearRecordList;
            }

            set
            {
                if (value != _clearRecordList)
                {
                    _clearRecordList = value;
                    OnPropertyChanged("DoClearRecordList");
                }
            }
        }

        private bool _clearAlarmList;
        public bool DoClearAlarmList
        {
            get
            {
                return _clearAlarmList;
            }

            set
            {
                if (value != _clearAlarmList)
                {
                    _clearAlarmList = value;
                    OnPropertyChanged("DoClearAlarmList");
                }
            }
        }

        private bool _clearEventList;
        public bool DoClearEventList
        {
            get
            {
                return _clearEventList;
            }

            set
            {
                if (value != _clearEventList)
                {
                    _clearEventList = value;
                    OnPropertyChanged("DoClearEventList");
                }
            }
        }

        #endregion // Fields and Properties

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
            // Copying to a local avoids a null call if the last handler detaches between the test
            // and the invocation.
            var handler = this.PropertyChanged;
            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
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
            var type = GetType();
            var propInfo = type.GetProperty(propertyName);
            if (propInfo == null)
            {
                var msg = "OnPropertyChanged was invoked with invalid " +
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
