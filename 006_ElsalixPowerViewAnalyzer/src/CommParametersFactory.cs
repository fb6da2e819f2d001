/*
 * Turns the current ViewOptions connection settings into the CommunicationParameters subclass for
 * the chosen connection type. The settings are read again from SettingsHelper<ViewOptions>.Current
 * for each value, and the private constructor leaves the static method as the only entry point.
 */
using Elsalix.PowerView.Connections;
using Elsalix.PowerView.Common;

namespace Elsalix.PowerView.Analyzer
{
    class CommParametersFactory
    {
        CommParametersFactory()
        {
        }

        /// <summary>
        /// Builds parameters from the current connection settings. Every branch assigns a value, so
        /// the result is never null, and Unknown and other types get plain CommunicationParameters.
        /// </summary>
        public static CommunicationParameters CreateCommunicationParameters()
        {
            CommunicationParameters commParams = null;
            // Serial and USB-serial take the same port name, baud rate, parity and stop bits,
            // normal byte order and binary disk logging. BinaryLog replays the configured file,
            // and the LCD simulator uses only the port name.
            switch (SettingsHelper<ViewOptions>.Current.Connection.ConnectionType)
            {
                case ConnectionType.Serial:
                    commParams = new SerialCommunicationParameters(
                        SettingsHelper<ViewOptions>.Current.Connection.PortName,
                        SettingsHelper<ViewOptions>.Current.Connection.PortBaudRate,
                        SettingsHelper<ViewOptions>.Current.Connection.PortParity,
                        SettingsHelper<ViewOptions>.Current.Connection.PortStopBits,
                        CommunicationParameters.ByteOrder.Normal, 
                        CommunicationParameters.LoggingMode.DiskBinary);
                   break;
                case ConnectionType.BinaryLog:
                    commParams = new SimulatedCommunicationParameters(
                        SettingsHelper<ViewOptions>.Current.Connection.SimulatedConnectionFileName, 
                        CommunicationParameters.ByteOrder.Normal);
                    break;
                case ConnectionType.UsbToSerial:
                    commParams = new UsbSerialCommunicationParameters(
                        SettingsHelper<ViewOptions>.Current.Connection.PortName, 
                        SettingsHelper<ViewOptions>.Current.Connection.PortBaudRate,
                        SettingsHelper<ViewOptions>.Current.Connection.PortParity,
                        SettingsHelper<ViewOptions>.Current.Connection.PortStopBits,
                        CommunicationParameters.ByteOrder.Normal,
                        CommunicationParameters.LoggingMode.DiskBinary);
                    break;
                case ConnectionType.TcpIp:
                // SSH gateway falls through to TCP, so both use the TCP manager. The cast throws
                // InvalidCastException if that manager is not an ITcpConnectionManager.
                case ConnectionType.SSHGateway:
                    commParams = new TcpCommunicationParameters(
                        (ITcpConnectionManager)SettingsHelper<ViewOptions>.Current.Connection.TcpManager);
                    break;
                case ConnectionType.LcdSimulator:
                    commParams = new LcdSimulatorCommunicationParameters(
                        SettingsHelper<ViewOptions>.Current.Connection.PortName,
                        CommunicationParameters.ByteOrder.Normal);
                    break;
                case ConnectionType.Unknown:
                    commParams = new CommunicationParameters();
                    break;
                default:
                    commParams = new CommunicationParameters();
                    break;
            }

            // True only when the debug setting is on and the connection is neither TCP nor SSH.
            // For example, debug on with Serial gives true, and debug on with TcpIp gives false.
            commParams.ForceSingleBlockDownload = SettingsHelper<ViewOptions>.Current.Debug.DownloadSingleBlockAlways
                                                  && (SettingsHelper<ViewOptions>.Current.Connection.ConnectionType != ConnectionType.TcpIp
                                                      && SettingsHelper<ViewOptions>.Current.Connection.ConnectionType != ConnectionType.SSHGateway);

            return commParams;
        }
    }
}
