using System;

namespace Elsalix.PowerView.Common
{
    /// <summary>
    /// Raises events; an event without subscribers (a null handler) is skipped.
    /// </summary>
    public static class EventHelper
    {
        public static void Invoke(object sender, EventHandler handler)
        {
            if (handler != null)
            {
                handler(sender, EventArgs.Empty);
            }
        }

        public static void Invoke<TArgs>(object sender, EventHandler<TArgs> handler, TArgs e) where TArgs : EventArgs
        {
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        /// <summary>
        /// Any other handler type taking (sender, e).
        /// </summary>
        public static void Invoke(object sender, Delegate handler, EventArgs e)
        {
            if (handler != null)
            {
                handler.DynamicInvoke(sender, e);
            }
        }
    }
}
