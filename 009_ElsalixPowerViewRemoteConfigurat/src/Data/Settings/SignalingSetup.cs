/*
 * Holds two frequencies, each paired with an enabled flag, and keeps each pair consistent through
 * calls between the two setters. A frequency setter clamps its input to at most 2000 and replaces
 * anything under 10 with 9.9. It then switches its flag off for values under 10 and on otherwise.
 * Turning a flag on while the frequency reads below 10 sets the frequency to 10. The frequency
 * getter reports 0 while its flag is off, but the stored value is kept and reappears when the flag
 * is turned back on.
 */
using System.Diagnostics;
using System.ComponentModel;

namespace Elsalix.PowerView.RemoteConfiguration.Data.Settings
{
    // ---------------------------------------
    // Class: SignalingSetup
    // ---------------------------------------
    public class SignalingSetup : INotifyPropertyChanged
    {

        #region Constructors

        #endregion

        #region Fields and Properties

            private float _freq1;
            public float Freq1
            {
                get
                {
                    // Example: with 50 stored, Freq1Enabled = false makes Freq1 read 0. Setting
                    // Freq1Enabled back to true reads 50 again without raising Freq1.
                    return (Freq1Enabled) ? _freq1 : 0f;
                }

                set
                {
                    // The test compares the raw input with the stored value before clamping.
                    // Setting 5 while 9.9 is stored passes, stores 9.9 again and raises Freq1;
                    // setting 3000 while 2000 is stored does the same.
                    if (value != _freq1)
                    {
                        _freq1 = value;

                        // 9.9 lies just below the lower bound of 10, so the test after the
                        // notification turns the flag off. Values from 10 to 2000 are kept as
                        // given.
                        if(_freq1 < 10)
                        {
                            _freq1 = 9.9f;
                        }
                        if (_freq1 > 2000)
                        {
                            _freq1 = 2000;
                        }

                        // Raised before the flag is updated, so a listener handling Freq1 still
                        // sees the previous Freq1Enabled.
                        OnPropertyChanged("Freq1");
                        if(_freq1 < 10)
                        {
                            Freq1Enabled = false;
                        }
                        else
                        {
                            // If the flag was off, this re-enters the Freq1Enabled setter. Its
                            // Freq1 < 10 check then reads the stored value, at least 10, and does
                            // nothing, so the chain of calls ends here.
                            Freq1Enabled = true;
                        }
                    }
                }
            }

            private bool _freq1Enabled = false;
            public bool Freq1Enabled
            {
                get
                {
                    return _freq1Enabled;
                }

                set
                {
                    if (value != _freq1Enabled)
                    {
                        _freq1Enabled = value;
                        OnPropertyChanged("Freq1Enabled");

                        if(_freq1Enabled)
                        {
                            // Reads through the getter, which now returns the stored value because
                            // the flag was set just above. Example: with 9.9 stored, Freq1Enabled
                            // = true sets Freq1 = 10, whose setter then assigns Freq1Enabled =
                            // true again, a no-op.
                            if (Freq1 < 10) 
                            { 
                                Freq1 = 10;
                            }
                        }
                    }
                }
            }

            private float _freq2;
            public float Freq2
            {
                get
                {
                    return (Freq2Enabled) ? _freq2 : 0f;
                }

                set
                {
                    if (value != _freq2)
                    {
                        // Same clamping, notification order and flag rule as Freq1.
                        _freq2 = value;

                        if (_freq2 < 10)
                        {
                            _freq2 = 9.9f;
                        }
                        if (_freq2 > 2000)
                        {
                            _freq2 = 2000;
                        }
    
                        OnPropertyChanged("Freq2");
                        if (_freq2 < 10)
                        {
                            Freq2Enabled = false;
                        }
                        else
                        {
                            Freq2Enabled = true;
                        }
                    }
                }
            }

            private bool _freq2Enabled = false;
            public bool Freq2Enabled
            {
                get
                {
                    return _freq2Enabled;
                }

                set
                {
                    if (value != _freq2Enabled)
                    {
                        _freq2Enabled = value;
                        OnPropertyChanged("Freq2Enabled");

                        if (_freq2Enabled)
                        {
                            // Mirrors Freq1Enabled: on a new object the stored 0 is lifted to 10
                            // when the flag is turned on, raising Freq2Enabled and then Freq2.
                            if (Freq2 < 10)
                            {
                                Freq2 = 10;
                            }
                        }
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
            // The local copy keeps a handler detaching mid-call from causing a null invocation;
            // listeners run synchronously inside the setters above.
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
            var type = this.GetType();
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
