/*
 * Builds the concrete PortWrapper for a CommunicationParameters instance, choosing by its
 * ActualCommunicationType, then stores the parameters on the new wrapper.
 */
using System;
using Elsalix.PowerView.Connections;

namespace Elsalix.PowerView.Connections
{
    public class PortWrapperFactory
    {
        public static PortWrapper CreatePortWrapper(CommunicationParameters parameters)
        {
            var newWrapper = CreateInternal(parameters);
            // Set here so a later Open() without arguments uses these parameters.
            newWrapper.CommunicationParameters = parameters;
            return newWrapper;
        }

        static PortWrapper CreateInternal(CommunicationParameters par)
        {
            switch (par.ActualCommunicationType)
            {
                case ConnectionType.Serial: return new SerialPortWrapper();
                case ConnectionType.UsbToSerial: return new FtdiPortWrapper();
                case ConnectionType.LcdSimulator: return new SimulatorPortWrapper();
                // TCP/IP and SSH gateway connections share one wrapper type.
                case ConnectionType.TcpIp: case ConnectionType.SSHGateway: return new TcpPortWrapper();
                case ConnectionType.BinaryLog:  return new BinaryLogWrapper();
                // Any other type throws NotImplementedException carrying the type name as its
                // message.
                default: throw new NotImplementedException(par.ActualCommunicationType.ToString());
            }
        }
    }
}
