using System;

namespace Elsalix.PowerView.Common
{
    /// <summary>
    /// Event handler with a typed sender and a single typed value in its arguments.
    /// </summary>
    public delegate void EventHandlerExt<TSender, T>(TSender sender, EventArgsExt<T> e);

    /// <summary>
    /// Event arguments carrying a single value.
    /// </summary>
    public class EventArgsExt<T> : EventArgs
    {
        private readonly T _value;

        public EventArgsExt(T value)
        {
            _value = value;
        }

        public T Value
        {
            get { return _value; }
        }
    }
}
