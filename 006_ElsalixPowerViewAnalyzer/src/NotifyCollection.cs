/*
 * Wraps Collection<T> so that each change made through its public methods (Add, Insert, Remove,
 * Clear, indexer set) raises PropertyChanged with the name "Items". Each override calls the base
 * method first, so subscribers already see the new contents.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Elsalix.PowerView.Analyzer
{
    /// <summary>
    /// A collection that raises PropertyChanged whenever its items change.
    /// </summary>
    public class NotifyCollection<T> : Collection<T>, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Replaces all items and raises PropertyChanged once.
        /// </summary>
        public void ClearAndAddRange(IEnumerable<T> items)
        {
            // Uses the inner list directly, which skips the overrides, so the clear and the adds
            // raise nothing. The single event at the end is raised even when items is empty.
            Items.Clear();
            foreach (T item in items)
            {
                Items.Add(item);
            }
            OnPropertyChanged("Items");
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            OnPropertyChanged("Items");
        }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            OnPropertyChanged("Items");
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            OnPropertyChanged("Items");
        }

        protected override void SetItem(int index, T item)
        {
            base.SetItem(index, item);
            OnPropertyChanged("Items");
        }

        /// <summary>
        /// With no subscribers, the null check means nothing is raised.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
