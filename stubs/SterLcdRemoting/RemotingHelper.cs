// Stand-in for the LCD simulator's remoting library (SterLcdRemoting), the maker's separate
// program. Only what Elsalix.PowerView.Connections calls is here.
using System;
using System.Runtime.Remoting;

namespace SterLcdRemoting
{
    /// <summary>
    /// Gets a proxy to a remote object whose type the remoting configuration file registers as a
    /// well-known client type.
    /// </summary>
    public static class RemotingHelper
    {
        /// <summary>
        /// Throws RemotingException when the loaded configuration names no URL for the type.
        /// </summary>
        public static object GetObject(Type type)
        {
            foreach (WellKnownClientTypeEntry entry in RemotingConfiguration.GetRegisteredWellKnownClientTypes())
            {
                if (entry.ObjectType == type)
                {
                    return Activator.GetObject(type, entry.ObjectUrl);
                }
            }

            throw new RemotingException("No well-known client type registered for " + type.FullName);
        }
    }
}
