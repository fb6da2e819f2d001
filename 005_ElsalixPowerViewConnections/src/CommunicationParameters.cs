/*
 * Holds the settings a port wrapper needs to reach an instrument: a base class with connection
 * type, port name, baud rate, byte order, logging mode and download options, plus one subclass per
 * transport that sets ActualCommunicationType in its constructor and adds its own fields.
 * PortWrapper.Open receives one of these objects, and BinaryLogWrapper casts it to
 * SimulatedCommunicationParameters to find the file to replay. The static GetPortNames and
 * GetBaudRates switch on ConnectionType to ask the matching wrapper class for choices, returning a
 * placeholder or empty result for the types they do not handle.
 */
using System;
using Elsalix.PowerView.Common;

namespace Elsalix.PowerView.Connections
{
    /// <summary>
    /// Summary description for CommunicationParameters.
    /// </summary>
    [Serializable]
    public class CommunicationParameters
    {
        public enum ByteOrder { Normal, Swapped };
        public enum LoggingMode { None, DiskBinary }

        /// <summary>
        /// Base default is Swapped; the serial constructors without a byte order argument pass
        /// Normal, while the parameterless subclass constructors keep Swapped.
        /// </summary>
        private ByteOrder commandByteOrder = ByteOrder.Swapped;
        private LoggingMode dataLoggingMode = LoggingMode.DiskBinary;
        public bool ForcePQPlusPlus;
        public bool ForceSingleBlockDownload;
        protected ConnectionType actualCommunicationType;
        protected string portName;
        protected int baudRate;

        public bool AlwaysDownloadSmallRecordsInOneBlock = true;
        public int SmallRecordSizeThreshold = 18000;

        /// <summary>
        /// Serial, UsbToSerial and LcdSimulator delegate to their wrapper class; UsbToSerial first
        /// throws InvalidOperationException when no driver is installed, and any other type, such
        /// as BinaryLog or TcpIp, gets a single "---" entry.
        /// </summary>
        public static string[] GetPortNames(ConnectionType connectionType)
        {
            switch (connectionType)
            {
                case ConnectionType.Serial:
                    return SerialPortWrapper.GetDeviceNames();
                case ConnectionType.UsbToSerial:
                    // First check that we have driver...
                    if (!FtdiPortWrapper.IsDriverInstalled())
                        throw new InvalidOperationException("Usb driver not installed");
                    return FtdiPortWrapper.GetDeviceNames();
                case ConnectionType.LcdSimulator:
                    return SimulatorPortWrapper.GetPortNames();
                default:
                    return new string[] { "---" };
            }
        }

        /// <summary>
        /// Only Serial and UsbToSerial have baud rate lists; any other type, LcdSimulator included,
        /// gets an empty array.
        /// </summary>
        public static int[] GetBaudRates(ConnectionType connectionType)
        {
            switch (connectionType)
            {
                case ConnectionType.Serial:
                    return SerialPortWrapper.GetBaudRates();
                case ConnectionType.UsbToSerial:
                    return FtdiPortWrapper.GetBaudRates();
                default:
                    return new int[] { };
            }
        }

        /// <summary>
        /// Base value 5; TcpCommunicationParameters overrides it with 2000.
        /// </summary>
        public virtual int NumberOfTimeoutRetries
        {
            get { return 5; }
        }
        public ConnectionType ActualCommunicationType
        {
            get { return actualCommunicationType; }
            // Calls Log.PropertyChanged only when the value actually changes; assigning the same
            // type again writes nothing.
            set
            {
                if (value != this.actualCommunicationType)
                {
                    this.actualCommunicationType = value;
                    Log.PropertyChanged(this, "ActualCommunicationType", value);
                }
            }
        }

        public CommunicationParameters.ByteOrder CommandByteOrder
        {
            get { return commandByteOrder; }
            set { commandByteOrder = value; }
        }
        public CommunicationParameters.LoggingMode DataLoggingMode
        {
            get { return dataLoggingMode; }
            set { dataLoggingMode = value; }
        }

        public string PortName
        {
            get { return portName; }
            set { portName = value; }
        }

        public int BaudRate
        {
            get { return baudRate; }
            set { baudRate = value; }
        }


        /// <summary>
        /// Subclass constructors without an explicit base call run this one, so they call
        /// Log.InitSuccess too; SerialCommunicationParameters() and
        /// UsbSerialCommunicationParameters() then call it a second time themselves.
        /// </summary>
        public CommunicationParameters()
        {
            Log.InitSuccess(this);
        }

        /// <summary>
        /// Sets the field directly, so unlike the property setter it writes no PropertyChanged
        /// entry, and it skips Log.InitSuccess.
        /// </summary>
        public CommunicationParameters(ConnectionType connectionType)
        {
            this.actualCommunicationType = connectionType;
        }
    }//CommunicationParameters

    public class LcdSimulatorCommunicationParameters : CommunicationParameters
    {
        private string processName;

        public string ProcessName
        {
            get { return processName; }
            set { processName = value; }
        }

        /// <summary>
        /// Sets the type through the property, so the change to LcdSimulator is logged; byte order
        /// stays Swapped.
        /// </summary>
        public LcdSimulatorCommunicationParameters(string processName)
        {
            this.ActualCommunicationType = ConnectionType.LcdSimulator;
            this.processName = processName;
        }

        public LcdSimulatorCommunicationParameters(string processName, CommunicationParameters.ByteOrder commandByteOrder)
        {
            this.ActualCommunicationType = ConnectionType.LcdSimulator;
            this.CommandByteOrder = commandByteOrder;
            this.processName = processName;
        }
    }

    /// <summary>
    /// Summary description for SimulatedCommunicationParameters.
    /// </summary>
    [Serializable]
    public class SimulatedCommunicationParameters : CommunicationParameters
    {
        private string fileName;


        public string FileName
        {
            get { return fileName; }
            set { fileName = value; }
        }

        /// <summary>
        /// BinaryLogWrapper.OpenDevice reads this file whole; nothing here checks that it exists.
        /// </summary>
        public SimulatedCommunicationParameters(string fileName)
        {
            this.ActualCommunicationType = ConnectionType.BinaryLog;
            this.fileName = fileName;
        }

        public SimulatedCommunicationParameters(string fileName, CommunicationParameters.ByteOrder commandByteOrder)
        {
            this.ActualCommunicationType = ConnectionType.BinaryLog;
            this.CommandByteOrder = commandByteOrder;
            this.fileName = fileName;
        }
    }//SimulatedCommunicationParameters
    /// <summary>
    /// Summary description for TcpCommunicationParameters.
    /// </summary>
    [Serializable]
    public class TcpCommunicationParameters : CommunicationParameters
    {
        /// <summary>
        /// Because the class is Serializable and this field carries no NonSerialized mark,
        /// serializing an instance also needs the object stored here to be serializable.
        /// </summary>
        private ITcpConnectionManager _connectionManager;

        /// <summary>
        /// communication
        /// </summary>
        public ITcpConnectionManager ConnectionManager
        {
            get { return _connectionManager; }
            set { _connectionManager = value; }
        }

        /// <summary>
        /// Chains to the ConnectionType constructor, so TcpIp is set with no PropertyChanged entry
        /// and no Log.InitSuccess call.
        /// </summary>
        public TcpCommunicationParameters(ITcpConnectionManager connectionManager)
            : base(ConnectionType.TcpIp)
        {
            _connectionManager = connectionManager;
        }

        public override int NumberOfTimeoutRetries
        {
            // For TCP/IP connection over built-in LAN interface we can expect LOTS of hold-off.
            get { return 2000; }
        }
    }//ends TcpCommunicationParameters class


    /// <summary>
    /// Summary description for SerialCommunicationParameters.
    /// </summary>
    [Serializable]
    public class SerialCommunicationParameters : CommunicationParameters
    {
        //stop bits
        private System.IO.Ports.StopBits stopBits = System.IO.Ports.StopBits.One;
        /// <summary>
        /// No initializer, so it starts at Parity.None, the enum's zero value; DtrEnable starts
        /// true and RtsEnable false.
        /// </summary>
        private System.IO.Ports.Parity parity;
        private bool dtrEnable = true;
        private bool rtsEnable;

        public bool DtrEnable
        {
            get { return dtrEnable; }
            set { dtrEnable = value; }
        }

        public bool RtsEnable
        {
            get { return rtsEnable; }
            set { rtsEnable = value; }
        }

        public System.IO.Ports.Parity Parity
        {
            get { return parity; }
            set { parity = value; }
        }
        public System.IO.Ports.StopBits StopBits
        {
            get { return stopBits; }
            set { stopBits = value; }
        }

        /// <summary>
        /// Leaves BaudRate at 0 and CommandByteOrder at Swapped, since neither is set here.
        /// </summary>
        public SerialCommunicationParameters()
        {
            this.ActualCommunicationType = ConnectionType.Serial;
            this.PortName = "COM1";
            Log.InitSuccess(this);
        }

        /// <summary>
        /// Fills in Parity.None, StopBits.One, Normal byte order and DiskBinary logging.
        /// </summary>
        public SerialCommunicationParameters(string portName, int baudRate)
            : this(portName, baudRate, System.IO.Ports.Parity.None, System.IO.Ports.StopBits.One, CommunicationParameters.ByteOrder.Normal, CommunicationParameters.LoggingMode.DiskBinary)
        {
        }

        public SerialCommunicationParameters(string portName, int baudRate, CommunicationParameters.ByteOrder commandByteOrder)
            : this(portName, baudRate, System.IO.Ports.Parity.None, System.IO.Ports.StopBits.One, commandByteOrder, CommunicationParameters.LoggingMode.DiskBinary)
        {
        }

        public SerialCommunicationParameters(
            string portName,
            int baudRate,
            System.IO.Ports.Parity parity,
            System.IO.Ports.StopBits stopBits,
            CommunicationParameters.ByteOrder commandByteOrder,
            CommunicationParameters.LoggingMode dataLoggingMode)
        {
            this.ActualCommunicationType = ConnectionType.Serial;
            this.PortName = portName;
            this.BaudRate = baudRate;
            this.StopBits = stopBits;
            this.Parity = parity;
            this.DataLoggingMode = dataLoggingMode;
            this.CommandByteOrder = commandByteOrder;
        }
    }
    /// <summary>
    /// Summary description for UsbSerialCommunicationParameters.
    /// </summary>
    [Serializable]
    public class UsbSerialCommunicationParameters : CommunicationParameters
    {
        //stop bits
        private System.IO.Ports.Parity parity;
        /// <summary>
        /// Starts at StopBits.None, the enum's zero value, and keeps it in the constructors without
        /// a stopBits argument; parity likewise stays Parity.None.
        /// </summary>
        private System.IO.Ports.StopBits stopBits;

        public class FtdiSetting
        {
            /// <summary>
            /// Returns a new instance on every read, so changes to the returned object never reach
            /// later defaults.
            /// </summary>
            public static FtdiSetting Default { get { return new FtdiSetting(); } }
            public byte Latency;
            public uint BufferSize;
            public uint ReadTimeout;
            public uint WriteTimeout;

            /// <summary>
            /// Each UsbSerialCommunicationParameters gets its own instance with these values
            /// through the _ftdiParams initializer.
            /// </summary>
            public FtdiSetting()
            {
                Latency = 16;
                BufferSize = 32768;
                ReadTimeout = 1;
                WriteTimeout = 1;
            }
        }

        private FtdiSetting _ftdiParams = new FtdiSetting();
		public System.IO.Ports.Parity Parity
		{
			get { return parity; }
			set { parity = value; }
		}
		public System.IO.Ports.StopBits StopBits
		{
			get { return stopBits; }
			set { stopBits = value; }
		}

        public FtdiSetting FtdiSettings
        {
            get { return _ftdiParams; }
            set { _ftdiParams = value; }
        }

        public UsbSerialCommunicationParameters()
        {
            this.ActualCommunicationType = ConnectionType.UsbToSerial;
            this.PortName = "USB <--> Serial [0]";
            Log.InitSuccess(this);
        }

        public UsbSerialCommunicationParameters(
            string portName,
            int baudRate,
            System.IO.Ports.Parity parity,
            System.IO.Ports.StopBits stopBits,
            CommunicationParameters.ByteOrder commandByteOrder,
            CommunicationParameters.LoggingMode dataLoggingMode)
        {
            this.ActualCommunicationType = ConnectionType.UsbToSerial;
            this.PortName = portName;
            this.BaudRate = baudRate;
            this.StopBits = stopBits;
            this.Parity = parity;
            this.DataLoggingMode = dataLoggingMode;
            this.CommandByteOrder = commandByteOrder;
        }

        /// <summary>
        /// Forces DiskBinary logging and leaves parity and stop bits at their zero values.
        /// </summary>
        public UsbSerialCommunicationParameters(
            string portName,
            int baudRate,
            CommunicationParameters.ByteOrder commandByteOrder)
        {
            this.ActualCommunicationType = ConnectionType.UsbToSerial;
            this.PortName = portName;
            this.BaudRate = baudRate;
            this.DataLoggingMode = CommunicationParameters.LoggingMode.DiskBinary;
            this.CommandByteOrder = commandByteOrder;
        }
    }
}
