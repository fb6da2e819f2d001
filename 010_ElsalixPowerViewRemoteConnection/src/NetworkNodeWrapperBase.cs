/*
 * Base for network nodes that hold no state of their own and read their values from other objects.
 * The constructor subscribes to each source's PropertyChanged. Any change, whatever property it
 * names, re-raises every name in ClassProperties on the node, so bindings read everything again.
 * Subclasses supply the values, and Dispose removes the subscriptions.
 */
namespace Elsalix.PowerView.RemoteConnection
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;

    /// <summary>
    /// A node whose values are read from the objects it wraps: any change in a wrapped source is
    /// passed on as a change of every node property, since each may depend on it.
    /// </summary>
    public abstract class NetworkNodeWrapperBase : INetworkNode
    {
        /// <summary>
        /// Kept so that Dispose can unsubscribe from the same objects.
        /// </summary>
        private readonly INotifyPropertyChanged[] _sources;

        protected NetworkNodeWrapperBase(params INotifyPropertyChanged[] sources)
        {
            _sources = sources;
            foreach (var source in _sources)
            {
                source.PropertyChanged += Source_PropertyChanged;
            }
        }

        /// <summary>
        /// The properties raised when a wrapped source changes.
        /// </summary>
        protected virtual IEnumerable<string> ClassProperties
        {
            // AutoRetrying and AutoRetryingSeconds are included so that a subclass overriding them
            // is refreshed too. A subclass that adds properties overrides this list.
            get { return new[] { "Name", "Status", "Message", "IP", "Port", "AutoRetrying", "AutoRetryingSeconds" }; }
        }

        public abstract string Name { get; }
        public abstract NetworkStatus Status { get; }
        public abstract string Message { get; }
        public abstract string IP { get; }
        public abstract int Port { get; }

        public virtual bool AutoRetrying
        {
            // Nodes without a reconnector report no countdown.
            get { return false; }
        }

        public virtual int AutoRetryingSeconds
        {
            get { return 0; }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertiesChanged(params string[] propertyNames)
        {
            NotifyPropertiesChanged((IEnumerable<string>)propertyNames);
        }

        protected void NotifyPropertiesChanged(IEnumerable<string> propertyNames)
        {
            // The delegate is read once, so a handler removed on another thread during the loop
            // leaves no null to call.
            var handler = PropertyChanged;
            if (handler == null)
                return;

            foreach (var name in propertyNames)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        private void Source_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The changed source and its property name are ignored.
            NotifyPropertiesChanged(ClassProperties);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (var source in _sources)
                {
                    source.PropertyChanged -= Source_PropertyChanged;
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
