/*
 * Holds the settings of one current clamp for binding: a selected range index, presence flags, a
 * clamp value, a ratio named CT, a display name and the list of range names the clamp offers. The
 * range list is a private Collection subclass that knows its owner. Every insert, replace, removal
 * or clear on it raises SupportedRanges and SelectedFlexRangeName on the owner, and removals keep
 * SelectedFlexRange inside the list. SelectedFlexRangeName reads the list through that index and
 * falls back to a not-available text when the index lies past the end.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using Elsalix.PowerView.Presentation;

namespace Elsalix.PowerView.RemoteConfiguration.Data.Settings
{
    public class ClampSetup : INotifyPropertyChanged
    {
        private int _nativeIClamp = 7169;
        private int _selectedFlexRange;
        private int _clampPresenceFlags;
        /// <summary>
        /// The default name is looked up in the localization table when each instance is created.
        /// </summary>
        private string _name = Localization.GetString("ClampTypeFlex");
        private int _ct = 1;
        private bool _ClampSupports10PercentRange;
        /// <summary>
        /// Readonly and built in the constructor with this instance as owner, so the list is only
        /// ever edited, never replaced.
        /// </summary>
        private readonly RangeCollection _supportedRanges;     

        public ClampSetup()
        {
            _supportedRanges = new RangeCollection(this);
        }

        public int SelectedFlexRange
        {
            get
            {
                return _selectedFlexRange;
            }
            set
            {
                if (value != _selectedFlexRange)
                {
                    // SelectedFlexRangeName depends on the index, so both names are announced. The
                    // index is not checked against the list here.
                    _selectedFlexRange = value;
                    OnPropertyChanged("SelectedFlexRange");
                    OnPropertyChanged("SelectedFlexRangeName");
                }
            }
        }
        public string SelectedFlexRangeName
        {
            get
            {
                // An index at or past Count, including 0 on an empty list, gives
                // Localization.NotAvailable instead of indexing the list.
                if (SupportedRanges.Count <= SelectedFlexRange)
                    return Localization.NotAvailable;

                return SupportedRanges[SelectedFlexRange];
            }
        }
        public int ClampPresenceFlags
        {
            get { return _clampPresenceFlags; }
            set
            {
                if (value != _clampPresenceFlags)
                {
                    _clampPresenceFlags = value;
                    OnPropertyChanged("ClampPresenceFlags");
                }
            }
        }
        public int NativeIClamp
        {
            get 
            { 
                return _nativeIClamp;
            }
            set
            {
                if (value != _nativeIClamp)
                {
                    _nativeIClamp = value;
                    OnPropertyChanged("NativeIClamp");
                }
            }
        }

        public bool ClampSupports10PercentRange
        {
            get
            {
                return _ClampSupports10PercentRange;
            }
            set
            {
                if (value != _ClampSupports10PercentRange)
                {
                    _ClampSupports10PercentRange = value;
                    OnPropertyChanged("ClampSupports10PercentRange");
                }
            }
        }

        public string Name
        {
            get { return _name; }
            set
            {
                if (value != _name)
                {
                    _name = value;
                    OnPropertyChanged("Name");
                }
            }
        }

        /// <summary>
        /// Typed as Collection&lt;string&gt;, so callers can Add or Remove directly while the
        /// RangeCollection overrides still run.
        /// </summary>
        public Collection<string> SupportedRanges
        {
            get
            {
                return _supportedRanges;
            }
        }

        /// <summary>
        /// Adds one range at a time, so each range raises its own pair of notifications: n ranges
        /// give 2n events.
        /// </summary>
        internal void AddSupportedRanges(System.Collections.Generic.IEnumerable<string> ranges)
        {
            foreach (var range in ranges)
            {
                SupportedRanges.Add(range);
            }            
        }

        public int CT
        {
            get { return _ct; }
            set
            {
                if (value != _ct)
                {
                    _ct = value;
                    OnPropertyChanged("CT");
                }
            }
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

        /// <summary>
        /// Being nested, it can call the owner's protected OnPropertyChanged and set
        /// SelectedFlexRange directly.
        /// </summary>
        private class RangeCollection : Collection<string>
        {
            private readonly ClampSetup _parent;

            public RangeCollection(ClampSetup parent)
            {
                _parent = parent;
            }

            protected override void InsertItem(int index, string item)
            {
                base.InsertItem(index, item);
                Notify();
            }

            protected override void RemoveItem(int index)
            {
                base.RemoveItem(index);
                // After a removal the selection is pulled back to the new last index, or to 0 when
                // the list is empty. For example, with 4 ranges and index 3 selected, removing one
                // leaves Count 3, so the index becomes 2. The selection's own events fire before
                // Notify.
                if (_parent.SelectedFlexRange >= Count)
                {
                    if (Count > 0)
                        _parent.SelectedFlexRange = Count - 1;
                    else 
                        _parent.SelectedFlexRange = 0;
                }

                Notify();
            }

            protected override void ClearItems()
            {
                base.ClearItems();
                // Clearing returns any nonzero selection to 0, and the name then reads
                // NotAvailable.
                if (_parent.SelectedFlexRange > 0)
                {
                    _parent.SelectedFlexRange = 0;
                }
                Notify();
            }

            protected override void SetItem(int index, string item)
            {
                base.SetItem(index, item);
                Notify();
            }

            private void Notify()
            {
                _parent.OnPropertyChanged("SupportedRanges");
                _parent.OnPropertyChanged("SelectedFlexRangeName");
            }
        }
    }
}
