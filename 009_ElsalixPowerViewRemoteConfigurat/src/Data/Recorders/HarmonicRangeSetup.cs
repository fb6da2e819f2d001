/*
 * Describes one harmonic range as a range type plus two integer bounds, raising PropertyChanged
 * when any of the three changes through its property. The three-argument constructor writes the
 * fields directly, so construction raises no events. Nothing here checks that From is not greater
 * than To or that either bound is positive.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.RemoteConfiguration.Data.Recorders
{
    public class HarmonicRangeSetup : INotifyPropertyChanged
    {
        private HarmonicRangeType _rangeType;
        private int _from;
        private int _to;

        public HarmonicRangeType RangeType
        {
            get { return _rangeType; }
            set
            {
                if (value != _rangeType)
                {
                    _rangeType = value;
                    OnPropertyChanged("RangeType");
                }
            }
        }

        public int From
        {
            get { return _from; }
            set
            {
                if (value != _from)
                {
                    _from = value;
                    OnPropertyChanged("From");
                }
            }
        }

        public int To
        {
            get { return _to; }
            set
            {
                if (value != _to)
                {
                    _to = value;
                    OnPropertyChanged("To");
                }
            }
        }

        #region INotifyPropertyChanged Members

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
            // Taking a local copy guards against the last handler unsubscribing between the test
            // and the call. Listeners receive this object as sender and the property name, e.g.
            // "To" after To changes.
            var handler = PropertyChanged;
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
            Type type = GetType();
            var propInfo = type.GetProperty(propertyName);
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

        /// <summary>
        /// Leaves From and To at 0 and RangeType at the enum's zero value.
        /// </summary>
        public HarmonicRangeSetup()
        {
        }

        /// <summary>
        /// Example: new HarmonicRangeSetup(2, 25, t) yields From 2, To 25 and RangeType t. Setting
        /// From = 2 afterwards raises nothing because the value is unchanged.
        /// </summary>
        public HarmonicRangeSetup(int from, int to, HarmonicRangeType type)
        {
            _from = from;
            _to = to;
            _rangeType = type;
        }
    }
}
