using Elsalix.PowerView.Common;

namespace Elsalix.PowerView.Connections
{
    /// <summary>
    /// Common contract for port handlers; only the watchdog timeout is shared here.
    /// </summary>
    public interface IPortWrapper
    { 
         /// <summary>
         /// Timeout in miliseconds for which connection will be discarded if no response is received.
         /// </summary>
         int WatchdogTime { get; }
    }
}
