using System.Linq;
using System.Windows.Forms;
using Elsalix.PowerView.Analyzer;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.Connections;
using Xunit;

namespace PowerView.Tests.Analyzer
{
    public class FirmwareUpdaterTests
    {
        /// <summary>
        /// The dialog lists serial and USB-serial only; a saved type it does not list (TCP/IP, or
        /// none in fresh settings) leaves it on its first listed type.
        /// </summary>
        [Theory]
        [InlineData(ConnectionType.TcpIp, "Serial")]
        [InlineData(ConnectionType.UsbToSerial, "USB TO Serial")]
        public void OpensOnAListedConnectionType(ConnectionType saved, string shown)
        {
            ViewOptions.ConnectionOptions connection = SettingsHelper<ViewOptions>.Current.Connection;
            ConnectionType before = connection.ConnectionType;
            connection.ConnectionType = saved;
            try
            {
                using (var dialog = new FirmwareUpdater())
                {
                    ComboBox types = (ComboBox)dialog.Controls.Find("uxConnType", true).Single();
                    Assert.Equal(shown, types.SelectedItem);
                }
            }
            finally
            {
                connection.ConnectionType = before;
            }
        }
    }
}
