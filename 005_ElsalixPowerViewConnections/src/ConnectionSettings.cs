/*
 * Holds process-wide connection options in one shared instance reached through GlobalSettings; its
 * only option is a flag that turns watchdog timeouts off.
 */
using System.IO.Ports;
using System.Windows.Forms;

namespace Elsalix.PowerView.Connections
{
    public class ConnectionSettings
    {
        private static ConnectionSettings globalSettings = new ConnectionSettings();

        private bool disableWatchdogTimeouts = false;

        public bool DisableWatchdogTimeouts
        {
            get { return disableWatchdogTimeouts; }
            set { disableWatchdogTimeouts = value; }
        }

        public static ConnectionSettings GlobalSettings
        {
            get { return ConnectionSettings.globalSettings; }
        }

        /// <summary>
        /// Protected, so callers use the shared GlobalSettings instance instead of creating their
        /// own.
        /// </summary>
        protected ConnectionSettings()
        {
        }
    }
}
