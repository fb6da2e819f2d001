using Elsalix.PowerView.Connections;
using Elsalix.PowerView.Common;

namespace Elsalix.PowerView.Analyzer
{
    /// <summary>
    /// Only static use is intended, since the constructor is not public.
    /// </summary>
    class CommParametersFactory
    {
        CommParametersFactory()
        {
        }

        /// <summary>
        /// Builds parameters from the current connection settings. Every branch assigns a value, so
        /// the result is never null, and OFF and unknown types get plain CommunicationParameters.
        /// </summary>
        public static CommunicationParameters CreateCommunicationParameters()
        {
            CommunicationParameters commParams = null;
            switch (SettingsHelper<ViewOptions>.Current.Connection.ConnectionType)
            {
                // Serial and USB links use little-endian order and a circular log, while the file
                // simulation and LCD simulator use little-endian order only.
                case ConnectionType.RS232:
                    commParams = new SerialCommunicationParameters(
                        SettingsHelper<ViewOptions>.Current.Connection.PortName,
                        SettingsHelper<ViewOptions>.Current.Connection.PortBaudRate,
                        SettingsHelper<ViewOptions>.Current.Connection.PortParity,
                        SettingsHelper<ViewOptions>.Current.Connection.PortStopBits,
                        CommunicationParameters.ByteOrder.LittleEndian, 
                        CommunicationParameters.LoggingMode.CircularLog);
                   break;
                case ConnectionType.Simulated:
                    commParams = new SimulatedCommunicationParameters(
                        SettingsHelper<ViewOptions>.Current.Connection.SimulatedConnectionFileName, 
                        CommunicationParameters.ByteOrder.LittleEndian);
                    break;
                case ConnectionType.USB:
                    commParams = new UsbSerialCommunicationParameters(
                        SettingsHelper<ViewOptions>.Current.Connection.PortName, 
                        SettingsHelper<ViewOptions>.Current.Connection.PortBaudRate,
                        SettingsHelper<ViewOptions>.Current.Connection.PortParity,
                        SettingsHelper<ViewOptions>.Current.Connection.PortStopBits,
                        CommunicationParameters.ByteOrder.LittleEndian,
                        CommunicationParameters.LoggingMode.CircularLog);
                    break;
                case ConnectionType.TCP:
                case ConnectionType.TCP_Wireless:
                    // Both TCP kinds share one parameter type. TcpManager must be an
                    // ITcpConnectionManager or the cast throws.
                    commParams = new TcpCommunicationParameters(
                        (ITcpConnectionManager)SettingsHelper<ViewOptions>.Current.Connection.TcpManager);
                    break;
                case ConnectionType.Simulator:
                    commParams = new LcdSimulatorCommunicationParameters(
                        SettingsHelper<ViewOptions>.Current.Connection.PortName,
                        CommunicationParameters.ByteOrder.LittleEndian);
                    break;
                case ConnectionType.OFF:
                    commParams = new CommunicationParameters();
                    break;
                default:
                    commParams = new CommunicationParameters();
                    break;
            }

            // Single-block download is forced only when the debug option is on and the connection
            // is neither TCP kind, so TCP connections never force it.
            commParams.ForceSingleBlockDownload = SettingsHelper<ViewOptions>.Current.Debug.DownloadSingleBlockAlways
                                                  && (SettingsHelper<ViewOptions>.Current.Connection.ConnectionType != ConnectionType.TCP
                                                      && SettingsHelper<ViewOptions>.Current.Connection.ConnectionType != ConnectionType.TCP_Wireless);

            return commParams;
        }
    }
}
