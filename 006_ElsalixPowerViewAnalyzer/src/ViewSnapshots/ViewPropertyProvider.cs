/*
 * Gives typed access to one named property of one named view in the snapshot manager's active
 * snapshot, creating whatever is missing. Every read of Property re-resolves through
 * ActiveSnapshot, ActiveView and the view's property list, so it follows snapshot switches without
 * caching.
 */
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Analyzer.ViewSnapshots
{
    public class ViewPropertyProvider<T> : IViewPropertyProvider<T>
        where T : ViewProperty, new()
    {
        readonly string _propertyName;
        readonly IViewSnapshotManager _manager;
        readonly string _viewName;

        public ViewPropertyProvider(IViewSnapshotManager manager, string viewName, string propertyName)
        {
            _manager = manager;
            _viewName = viewName;
            _propertyName = propertyName;
        }

        public string PropertyName
        {
            get { return _propertyName; }
        }

        public IViewSnapshotManager Manager
        {
            get { return _manager; }
        }

        public string ViewName
        {
            get { return _viewName; }
        }

        public ViewSnapshot ActiveSnapshot
        {
            get { return _manager.ActiveSnapshot; }
        }

        public ViewInfo ActiveView
        {
            get { return GetActiveView(); }
        }

        public T Property
        {
            get { return GetActiveProperty(); }
        }

        /// <summary>
        /// Returns null when there is no active snapshot. Otherwise it returns the first view named
        /// ViewName, adding a new empty one to the snapshot if none exists, so merely reading
        /// ActiveView can change the snapshot.
        /// </summary>
        protected virtual ViewInfo GetActiveView()
        {
            ViewSnapshot snapshot = ActiveSnapshot;

            if (snapshot == null)
                return null;

            foreach (ViewInfo view in snapshot.Views)
            {
                if (view.Name == ViewName)
                    return view;
            }

            ViewInfo newView = new ViewInfo();
            newView.Name = ViewName;
            snapshot.Views.Add(newView);
            return newView;
        }

        /// <summary>
        /// A property matches only if it is a T and has PropertyName; one with the right name but
        /// another type is skipped, and a second property of that name is added.
        /// </summary>
        protected virtual T GetActiveProperty()
        {
            ViewInfo view = ActiveView;

            if (view == null)
                return default(T);

            foreach (ViewProperty property in view.Properties)
            {
                if (property is T && property.Name == PropertyName)
                    return (T)property;
            }

            T newProperty = new T();
            newProperty.Name = PropertyName;
            view.Properties.Add(newProperty);
            return newProperty;
        }
    }
}
