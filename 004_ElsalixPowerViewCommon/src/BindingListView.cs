/*
 * Presents a list through a filtered, sorted snapshot of row wrappers that a binding source can
 * read and edit. The constructor wraps each property of T in a descriptor that reads through the
 * row, subscribes to the list's change events when the list is an IBindingList, and builds the
 * rows. Setting Filter or a sort rebuilds the rows and raises Reset. A list change is turned into
 * a Reset, except an item change, which is passed on at the row's current index. Removing through
 * the view changes the list under a flag that makes the view ignore the event this causes. The
 * filter parse and format helpers are public and static, so callers can build filter strings the
 * view accepts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;

namespace Elsalix.PowerView.Common
{
    /// <summary>
    /// One row of a BindingListView: the grid binds to this wrapper, and Object is the list item.
    /// </summary>
    public class ObjectView<T>
    {
        private readonly T _object;

        public ObjectView(T item)
        {
            _object = item;
        }

        public T Object
        {
            get { return _object; }
        }
    }

    /// <summary>
    /// A sorted and filtered view over a list, for a BindingSource. The list itself keeps its order;
    /// the view follows its changes, and removing a row of the view removes the item from the list.
    /// The filter is a string of terms "Property = 'text'" joined by " AND ", where text is the
    /// property value as its converter writes it (a quote inside is doubled).
    /// </summary>
    public class BindingListView<T> : IBindingListView, ITypedList
    {
        /// <summary>
        /// The spaces and capitals matter: ParseFilter compares this ordinally, so "and" or a
        /// single space between terms is rejected.
        /// </summary>
        private const string FilterTermSeparator = " AND ";

        private readonly IList<T> _source;
        private readonly PropertyDescriptorCollection _properties;
        /// <summary>
        /// The current snapshot. Refresh builds new wrappers each time, and ObjectView does not
        /// override Equals, so a row object from before a rebuild matches no row afterwards.
        /// </summary>
        private List<ObjectView<T>> _rows = new List<ObjectView<T>>();
        /// <summary>
        /// Empty means no sort, so the rows keep the list's order.
        /// </summary>
        private ListSortDescriptionCollection _sortDescriptions = new ListSortDescriptionCollection();
        /// <summary>
        /// Null means no filter; the setter stores only strings that ParseFilter accepts.
        /// </summary>
        private string _filter;
        /// <summary>
        /// Set while the view itself changes the list, so the change it has already shown is not
        /// taken up again.
        /// </summary>
        private bool _changingSource;

        public event ListChangedEventHandler ListChanged;

        public BindingListView(IList<T> source)
        {
            _source = source;
            // Each property of T is wrapped, because the grid is bound to ObjectView rows, not to
            // the items; the collection is created read-only.
            var properties = TypeDescriptor.GetProperties(typeof(T)).Cast<PropertyDescriptor>()
                .Select(p => (PropertyDescriptor)new ObjectViewPropertyDescriptor(p)).ToArray();
            _properties = new PropertyDescriptorCollection(properties, true);

            // A plain IList raises no events, so its changes show only when the filter or sort is
            // set or rows are removed through the view.
            var bindingList = source as IBindingList;
            if (bindingList != null)
            {
                bindingList.ListChanged += Source_ListChanged;
            }
            // Refresh rather than Reset, since nothing can be subscribed yet.
            Refresh();
        }

        #region filter terms

        /// <summary>
        /// The text that a filter term compares: the value as the property's converter writes it.
        /// </summary>
        public static string GetFilterText(PropertyDescriptor property, object component)
        {
            object value = property.GetValue(component);
            // Comparing text lets one string form hold terms of any type, e.g. an int property
            // holding 5 matches the term Count = '5'.
            return property.Converter != null ? property.Converter.ConvertToString(value) : Convert.ToString(value);
        }

        /// <summary>
        /// The terms of a filter string by property name; a null or empty filter has none.
        /// </summary>
        public static Dictionary<string, string> ParseFilter(string filter)
        {
            var terms = new Dictionary<string, string>();
            if (string.IsNullOrEmpty(filter))
            {
                return terms;
            }

            // Each pass reads one term from position and leaves position at the start of the next
            // term or at the end.
            int position = 0;
            while (position < filter.Length)
            {
                // The property name ends at the first " = '" after position, so a name cannot
                // contain that sequence; spaces around the name are trimmed.
                int equals = filter.IndexOf(" = '", position, StringComparison.Ordinal);
                if (equals < 0)
                {
                    throw new ArgumentException("Filter terms have the form Property = 'text': " + filter);
                }
                string property = filter.Substring(position, equals - position).Trim();
                var text = new StringBuilder();
                // Skips the four characters of " = '" to reach the first character of the text.
                int i = equals + 4;
                for (; i < filter.Length; i++)
                {
                    // A doubled quote is one literal quote and a single quote closes the text,
                    // e.g. Name = 'O''Brien' gives O'Brien.
                    if (filter[i] == '\'')
                    {
                        if (i + 1 < filter.Length && filter[i + 1] == '\'')
                        {
                            text.Append('\'');
                            i++;
                            continue;
                        }
                        break;
                    }
                    text.Append(filter[i]);
                }
                // The loop reached the end of the string without meeting a closing quote.
                if (i >= filter.Length)
                {
                    throw new ArgumentException("Filter text has no closing quote: " + filter);
                }
                // A property named twice keeps the text of its last term.
                terms[property] = text.ToString();
                position = i + 1;
                // After the closing quote, the separator must follow or the string must end; a
                // trailing " AND " with nothing after it ends the loop without an error.
                if (string.CompareOrdinal(filter, position, FilterTermSeparator, 0, FilterTermSeparator.Length) == 0)
                {
                    position += FilterTermSeparator.Length;
                }
                else if (position < filter.Length)
                {
                    throw new ArgumentException("Filter terms are joined by AND: " + filter);
                }
            }
            return terms;
        }

        /// <summary>
        /// The filter string of the given terms, null when there are none.
        /// </summary>
        public static string FormatFilter(IDictionary<string, string> terms)
        {
            // Null is what Filter treats as no filter, so an empty set of terms clears it.
            if (terms.Count == 0)
            {
                return null;
            }
            // Quotes are doubled so ParseFilter reads the text back; e.g. Name: O'Brien and Code:
            // X give "Name = 'O''Brien' AND Code = 'X'", in the dictionary's enumeration order.
            return string.Join(FilterTermSeparator, terms.Select(t => t.Key + " = '" + t.Value.Replace("'", "''") + "'").ToArray());
        }

        #endregion

        /// <summary>
        /// Takes the rows anew from the list: those that pass the filter, in the sort order.
        /// </summary>
        private void Refresh()
        {
            // ToList resolves every property name now, so an unknown name throws even when the
            // list is empty.
            var terms = ParseFilter(_filter).Select(t => new KeyValuePair<PropertyDescriptor, string>(GetProperty(t.Key), t.Value)).ToList();
            // A row passes only if every term matches its text exactly (ordinal string equality);
            // the row itself is passed, since the wrapped descriptors unwrap it.
            IEnumerable<ObjectView<T>> rows = _source.Select(item => new ObjectView<T>(item))
                .Where(row => terms.All(t => GetFilterText(t.Key, row) == t.Value));

            IOrderedEnumerable<ObjectView<T>> ordered = null;
            // The first description orders the rows and each later one only breaks ties, giving a
            // sort over several columns.
            foreach (ListSortDescription sort in _sortDescriptions)
            {
                // The view's own descriptor is looked up by name, because the given one may
                // describe T rather than the row.
                PropertyDescriptor property = GetProperty(sort.PropertyDescriptor.Name);
                Func<ObjectView<T>, object> key = row => property.GetValue(row);
                bool ascending = sort.SortDirection == ListSortDirection.Ascending;
                if (ordered == null)
                {
                    // Keys are compared through IComparable, with null before any value.
                    ordered = ascending ? rows.OrderBy(key, Comparer<object>.Default) : rows.OrderByDescending(key, Comparer<object>.Default);
                }
                else
                {
                    ordered = ascending ? ordered.ThenBy(key, Comparer<object>.Default) : ordered.ThenByDescending(key, Comparer<object>.Default);
                }
            }

            // With no sort, the list's order is kept. ToList builds the snapshot now, so later
            // list changes are not seen until the next Refresh.
            _rows = (ordered ?? rows).ToList();
        }

        private PropertyDescriptor GetProperty(string name)
        {
            PropertyDescriptor property = _properties.Find(name, false);
            if (property == null)
            {
                throw new ArgumentException(typeof(T).Name + " has no property " + name);
            }
            return property;
        }

        private void OnListChanged(ListChangedEventArgs e)
        {
            ListChanged?.Invoke(this, e);
        }

        private void Reset()
        {
            Refresh();
            // Index -1 with Reset tells a bound grid to reread every row.
            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        private void Source_ListChanged(object sender, ListChangedEventArgs e)
        {
            // Skips the events that the view's own Clear and RemoveAt cause: RemoveAt has already
            // raised ItemDeleted, and Clear calls Reset itself.
            if (_changingSource)
            {
                return;
            }

            // The event's index refers to the list, not the view, so the item is fetched and
            // matched to its row; an index out of range falls through to a full reset.
            if (e.ListChangedType == ListChangedType.ItemChanged && e.NewIndex >= 0 && e.NewIndex < _source.Count)
            {
                // An edited item keeps its place until the next reset, so the row being edited in
                // the grid does not jump away.
                T item = _source[e.NewIndex];
                // Matches by reference, then by Equals for items that override it. An edit that
                // makes an item fail the filter still leaves it shown until the next reset, and an
                // item not shown raises nothing.
                int index = _rows.FindIndex(row => ReferenceEquals(row.Object, item) || Equals(row.Object, item));
                if (index >= 0)
                {
                    OnListChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, index));
                }
                return;
            }
            // Any other change, such as an add, delete or move, rebuilds the rows, since list
            // indexes do not map to view indexes.
            Reset();
        }

        #region ITypedList

        public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            // The accessors are ignored: the same row descriptors are given for any nesting.
            return _properties;
        }

        public string GetListName(PropertyDescriptor[] listAccessors)
        {
            return typeof(T).Name;
        }

        #endregion

        #region IBindingListView

        public string Filter
        {
            get { return _filter; }
            set
            {
                // Parsing first makes a malformed string throw before it is stored.
                ParseFilter(value);
                _filter = value;
                Reset();
            }
        }

        public void RemoveFilter()
        {
            // Null parses to no terms, so every list item becomes a row again.
            Filter = null;
        }

        public ListSortDescriptionCollection SortDescriptions
        {
            get { return _sortDescriptions; }
        }

        public void ApplySort(ListSortDescriptionCollection sorts)
        {
            // The given collection becomes the one SortDescriptions returns.
            _sortDescriptions = sorts;
            Reset();
        }

        public void ApplySort(PropertyDescriptor property, ListSortDirection direction)
        {
            // The property is mapped by name to the view's own descriptor, which throws for a name
            // that T lacks.
            ApplySort(new ListSortDescriptionCollection(new[] { new ListSortDescription(GetProperty(property.Name), direction) }));
        }

        public void RemoveSort()
        {
            // An empty collection makes IsSorted false and restores the list order.
            ApplySort(new ListSortDescriptionCollection());
        }

        public bool IsSorted
        {
            get { return _sortDescriptions.Count > 0; }
        }

        public PropertyDescriptor SortProperty
        {
            // With several sort descriptions, only the first one is reported here.
            get { return IsSorted ? _sortDescriptions[0].PropertyDescriptor : null; }
        }

        public ListSortDirection SortDirection
        {
            get { return IsSorted ? _sortDescriptions[0].SortDirection : ListSortDirection.Ascending; }
        }

        public bool SupportsAdvancedSorting { get { return true; } }

        public bool SupportsFiltering { get { return true; } }

        public bool SupportsSorting { get { return true; } }

        public bool SupportsChangeNotification { get { return true; } }

        public bool SupportsSearching { get { return true; } }

        public int Find(PropertyDescriptor property, object key)
        {
            PropertyDescriptor own = GetProperty(property.Name);
            // Searches in view order, comparing the unwrapped value with Equals; gives -1 when no
            // row matches.
            return _rows.FindIndex(row => Equals(own.GetValue(row), key));
        }

        public void AddIndex(PropertyDescriptor property)
        {
            // Find searches the rows in order; there is no index to keep.
        }

        public void RemoveIndex(PropertyDescriptor property)
        {
            // See AddIndex.
        }

        /// <summary>
        /// Rows are added to the list, not to the view.
        /// </summary>
        public bool AllowNew { get { return false; } }

        public bool AllowEdit { get { return true; } }

        /// <summary>
        /// Removal goes through to the list, so it is allowed only when the list can change.
        /// </summary>
        public bool AllowRemove { get { return !_source.IsReadOnly; } }

        public object AddNew()
        {
            throw new NotSupportedException("Rows are added to the list, not to the view.");
        }

        #endregion

        #region IList

        public object this[int index]
        {
            // Gives the ObjectView wrapper; the item itself is its Object.
            get { return _rows[index]; }
            set { throw new NotSupportedException("Rows are changed in the list, not in the view."); }
        }

        public int Count
        {
            get { return _rows.Count; }
        }

        public bool IsReadOnly { get { return false; } }

        public bool IsFixedSize { get { return false; } }

        public bool IsSynchronized { get { return false; } }

        public object SyncRoot { get { return this; } }

        public int Add(object value)
        {
            throw new NotSupportedException("Rows are added to the list, not to the view.");
        }

        public void Insert(int index, object value)
        {
            throw new NotSupportedException("Rows are added to the list, not to the view.");
        }

        public void Clear()
        {
            // Only the rows the view shows are removed; items hidden by the filter stay in the
            // list. The flag silences the list's event for each removal, the finally clears it
            // even if a Remove throws, and one Reset afterwards rebuilds and notifies.
            _changingSource = true;
            try
            {
                foreach (ObjectView<T> row in _rows)
                {
                    _source.Remove(row.Object);
                }
            }
            finally
            {
                _changingSource = false;
            }
            Reset();
        }

        public bool Contains(object value)
        {
            return IndexOf(value) >= 0;
        }

        public int IndexOf(object value)
        {
            // Only rows of the current snapshot are found; any other value, including a bare item,
            // gives -1, because the cast yields null.
            return _rows.IndexOf(value as ObjectView<T>);
        }

        public void Remove(object value)
        {
            int index = IndexOf(value);
            if (index >= 0)
            {
                RemoveAt(index);
            }
        }

        public void RemoveAt(int index)
        {
            // The row leaves the snapshot first, then the item leaves the list with the flag set,
            // so no rebuild happens, the other rows keep their order and only one ItemDeleted at
            // the view index is raised.
            ObjectView<T> row = _rows[index];
            _rows.RemoveAt(index);
            _changingSource = true;
            try
            {
                _source.Remove(row.Object);
            }
            finally
            {
                _changingSource = false;
            }
            OnListChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
        }

        public void CopyTo(Array array, int index)
        {
            ((ICollection)_rows).CopyTo(array, index);
        }

        public IEnumerator GetEnumerator()
        {
            return _rows.GetEnumerator();
        }

        #endregion

        /// <summary>
        /// A property of T read and written through the row that wraps the item.
        /// </summary>
        private class ObjectViewPropertyDescriptor : PropertyDescriptor
        {
            private readonly PropertyDescriptor _inner;

            public ObjectViewPropertyDescriptor(PropertyDescriptor inner) : base(inner)
            {
                _inner = inner;
            }

            private static object Unwrap(object component)
            {
                var row = component as ObjectView<T>;
                // A component that is not a row is passed through as it is.
                return row != null ? (object)row.Object : component;
            }

            /// <summary>
            /// Binding reads these as properties of the rows, not of T.
            /// </summary>
            public override Type ComponentType { get { return typeof(ObjectView<T>); } }

            public override bool IsReadOnly { get { return _inner.IsReadOnly; } }

            public override Type PropertyType { get { return _inner.PropertyType; } }

            public override TypeConverter Converter { get { return _inner.Converter; } }

            public override bool CanResetValue(object component)
            {
                return _inner.CanResetValue(Unwrap(component));
            }

            public override object GetValue(object component)
            {
                return _inner.GetValue(Unwrap(component));
            }

            public override void ResetValue(object component)
            {
                _inner.ResetValue(Unwrap(component));
            }

            public override void SetValue(object component, object value)
            {
                _inner.SetValue(Unwrap(component), value);
                // Handlers added to this descriptor for that row hear of the edit.
                OnValueChanged(component, EventArgs.Empty);
            }

            public override bool ShouldSerializeValue(object component)
            {
                return _inner.ShouldSerializeValue(Unwrap(component));
            }
        }
    }
}
