/*
 * PortWrapper that talks to an LCD simulator through .NET Remoting instead of a physical port.
 * Reads, writes and buffer clears all go through one IPQSimulatedHandshake proxy. The nested
 * LcdServer creates that proxy lazily and caches it in static fields, after configuring Remoting
 * from a config file in the application path. Opening checks only that a process name is set and
 * that the proxy can be obtained, and the open state is a local flag that ClosePort clears.
 */
using System;
using System.IO;
using System.Runtime.Remoting;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.Connections;
using Elsalix.PowerView.LcdSimulatorCommunication;
using SterLcdRemoting;

namespace Elsalix.PowerView.Connections
{
    public class SimulatorPortWrapper : PortWrapper
    {
        private bool _open = false;
        protected override byte[] ReadInputBytes()
        {
            // Called repeatedly by the receiver thread; a null result and a null buffer both count
            // as no data.
            PQSimulatedConnectionData data = LcdServer.GetInstance().ReadBuffer();
            if (data == null)
                return EmptyBuffer;
            byte[] buffer = data.Buffer;
            if (buffer == null)
                return EmptyBuffer;
            return buffer;
        }

        protected override void ClosePort()
        {
            // Only the local flag changes; the cached proxy stays for the next open.
            _open = false;
        }

        protected override bool IsOpen
        {
            get { return _open; }
        }

        protected override void ClearBuffers()
        {
            LcdServer.GetInstance().ClearBuffers();
        }

        protected override bool WriteToPort(byte[] buffer)
        {
            LcdServer.GetInstance().ExecuteCommand(buffer);
            return true;
        }

        protected override bool OpenDevice(CommunicationParameters commParameters)
        {
            var parameters = commParameters as LcdSimulatorCommunicationParameters;
            // A missing process name fails the open without contacting the simulator.
            if (parameters.ProcessName == null)
                return false;

            try
            {
                // Called only to force the Remoting setup and proxy lookup; any failure is logged
                // and reported as false.
                LcdServer.GetInstance();
                _open = true;
            }
            catch (Exception e)
            {
                Log.WriteException(this, e);
                _open = false;
            }

            return _open;
        }

        public override int WatchdogTime
        {
            get { return 4000; }
        }

        public static string[] GetPortNames()
        {
            // A single fixed name, since the simulator has no real port list.
            return new string[] { "STER Simulator" };
        }

        class LcdServer
        {
            static IPQSimulatedHandshake _handshake;
            /// <summary>
            /// Static, so the Remoting configuration and proxy are shared by all
            /// SimulatorPortWrapper instances in the process.
            /// </summary>
            static bool _configured = false;

            public static IPQSimulatedHandshake GetInstance()
            {
                if (_handshake == null)
                {
                    if (!_configured)
                    {
                        // The file name is appended directly, so GetApplicationPath must return a
                        // path ending in a separator.
                        var serverConfig = UserFolders.GetApplicationPath() + "Elsalix.PowerView.Connections.dll.config";
                        if (File.Exists(serverConfig))
                        {
                            RemotingConfiguration.Configure(serverConfig, false);
                            _configured = true;
                        }
                        else
                        {
                            _configured = false;
                            // Without the file, every call throws FileNotFoundException and checks
                            // for the file again next time, since _configured stays false.
                            throw new FileNotFoundException("Remoting configuration file not found");
                        }
                    }

                    if (_configured)
                    {
                        // Once obtained, the proxy is reused; if this yields null, the next call
                        // tries the lookup again.
                        _handshake = (IPQSimulatedHandshake)RemotingHelper.GetObject(typeof(IPQSimulatedHandshake));
                    }
                }
                return _handshake;
            }
        }
    }
}
