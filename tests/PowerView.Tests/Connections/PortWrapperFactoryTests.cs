/*
 * Checks that the port wrapper factory picks a wrapper class by connection type, keeps the given
 * parameters object, and throws NotImplementedException for types with no wrapper.
 */
using System;
using Elsalix.PowerView.Connections;
using Xunit;

namespace PowerView.Tests.Connections
{
    public class PortWrapperFactoryTests
    {
        [Theory]
        [InlineData(ConnectionType.Serial, "SerialPortWrapper")]
        [InlineData(ConnectionType.UsbToSerial, "FtdiPortWrapper")]
        [InlineData(ConnectionType.LcdSimulator, "SimulatorPortWrapper")]
        [InlineData(ConnectionType.TcpIp, "TcpPortWrapper")]
        [InlineData(ConnectionType.SSHGateway, "TcpPortWrapper")]
        [InlineData(ConnectionType.BinaryLog, "BinaryLogWrapper")]
        public void EachConnectionTypeGetsItsPortWrapper(ConnectionType type, string wrapper)
        {
            var parameters = new CommunicationParameters(type);

            var port = PortWrapperFactory.CreatePortWrapper(parameters);

            Assert.Equal(wrapper, port.GetType().Name);
            // The wrapper holds the very parameters object passed in.
            Assert.Same(parameters, port.CommunicationParameters);
        }

        [Theory]
        [InlineData(ConnectionType.Unknown)]
        [InlineData(ConnectionType.UsbFileSystem)]
        [InlineData(ConnectionType.HexAssistant)]
        public void TypesWithoutPortWrapperAreRefused(ConnectionType type)
        {
            // Each of these types fails at creation time, before any port is opened.
            Assert.Throws<NotImplementedException>(() => PortWrapperFactory.CreatePortWrapper(new CommunicationParameters(type)));
        }
    }
}
