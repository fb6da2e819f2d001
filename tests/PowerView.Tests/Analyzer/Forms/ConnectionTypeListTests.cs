using System.Linq;
using System.Windows.Forms;
using Elsalix.PowerView.Analyzer;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.Connections;
using Xunit;

namespace PowerView.Tests.Analyzer
{
    public class ConnectionTypeListTests
    {
        [Fact]
        public void SettingsListEveryConnectionTypeByName()
        {
            using (var settings = new MainSettings())
            {
                ComboBox types = (ComboBox)settings.Controls.Find("comboCommType", true).Single();
                Assert.DoesNotContain("", types.Items.Cast<string>());
            }
        }

        /// <summary>
        /// The dialog lists serial and USB-serial, and the LCD simulator while the settings show it;
        /// a saved type it does not list (TCP/IP, or none in fresh settings) leaves it on its first
        /// listed type.
        /// </summary>
        [Theory]
        [InlineData(ConnectionType.TcpIp, false, "Serial")]
        [InlineData(ConnectionType.LcdSimulator, true, "LCD Simulator")]
        public void OpensOnTheSavedConnectionTypeWhenListed(ConnectionType saved, bool showSimulator, string shown)
        {
            ViewOptions options = SettingsHelper<ViewOptions>.Current;
            ConnectionType savedBefore = options.Connection.ConnectionType;
            bool showBefore = options.Debug.ShowLcdSimulatorInSettings;
            options.Connection.ConnectionType = saved;
            options.Debug.ShowLcdSimulatorInSettings = showSimulator;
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
                options.Connection.ConnectionType = savedBefore;
                options.Debug.ShowLcdSimulatorInSettings = showBefore;
            }
        }
    }
}
