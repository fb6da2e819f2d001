/*
 * Drives an FTDI USB-to-serial device through native FTD2XX.dll calls and plugs into PortWrapper
 * by overriding open, write, read, clear and close. To open, it enumerates devices by index and
 * builds names of the form description plus " [index]". It matches the configured port name
 * against that list, opens the matching index, then applies baud rate, a purge, timeouts, 8N1
 * framing, transfer sizes and latency in that order, stopping at the first non-OK status. The
 * native handle lives in ftdiPort alongside the isOpen flag. Reads, close and the IsOpen check
 * serialize on exclusivePortAccess, while writes, purges and bit-mode calls use the handle
 * directly and need an open device. Static helpers report whether the driver answers and which
 * baud rates are offered.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Threading;
using System.IO.Ports;

using Elsalix.PowerView.Common;

namespace Elsalix.PowerView.Connections
{
    public class FtdiPortWrapper : PortWrapper
    {
        private class FTDIPort
        {
            /// <summary>
            /// Handle written by FT_Open and passed as ftHandle to every later native call on this
            /// device.
            /// </summary>
            public UInt32 DeviceID;     

            public FTDIPort(UInt32 deviceId)
            {
                DeviceID = deviceId;               
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public FtdiPortWrapper()
            : base()
        { }


        #region [ Ftdi Device Properties ]

        /// <summary>
        /// Null until FT_Open succeeds; set back to null only when FT_Close returns FT_OK.
        /// </summary>
        private FTDIPort ftdiPort = null;
        
        /// <summary>
        /// Result of the last open or close attempt; IsOpen reports true only when this is set and
        /// ftdiPort is non-null.
        /// </summary>
        private bool isOpen = false;

        #endregion


        #region [ Communication ]

        /// <summary>
        /// Opens the device at a zero-based enumeration index, the same index GetDeviceNames uses
        /// for its array. A port object that is already held is passed to Close() first. The handle
        /// is stored only when FT_Open returns FT_OK; on failure ftdiPort is not replaced and false
        /// is returned.
        /// </summary>
        private bool OpenDevice(UInt32 deviceNumber)
        {
            // check we already had something opened
            if (ftdiPort != null) 
            {
                Close();                
            }

            UInt32 deviceID = 0;
            NativeMethods.FT_STATUS status = NativeMethods.FT_STATUS.FT_OK;

            status = NativeMethods.FT_Open(deviceNumber, ref deviceID);
            // isOpen reflects only this FT_Open result, whatever its earlier value was.
            isOpen = (status == NativeMethods.FT_STATUS.FT_OK);
            if (isOpen)
            {              
                ftdiPort = new FTDIPort(deviceID);
            }

            return isOpen;
        }
               
        #endregion

        #region [ static methods ]

        /// <summary>
        /// FT_LIST_NUMBER_ONLY makes the driver write the device count into numberOfDevices. Any
        /// exception, such as FTD2XX.dll failing to load, yields a count of 0 and false.
        /// </summary>
        private static bool GetNumberOfDevices(ref UInt32 numberOfDevices)
        {
            try
            {
                NativeMethods.FT_STATUS status = NativeMethods.FT_ListDevices(ref numberOfDevices, null, NativeMethods.FT_LIST_NUMBER_ONLY);
                // The count is logged even when the status is not FT_OK.
                Log.DebugWriteLine("Ftdi", "Ftdi: found " + numberOfDevices + " device(s)");
                return (status == NativeMethods.FT_STATUS.FT_OK);
            }
            catch
            {
                numberOfDevices = 0;
                return false;
            }
        }

        /// <summary>
        /// Reads the description of one device by index into a 64-byte buffer and returns it with
        /// the index appended. Returns false, leaving deviceName empty, on a non-OK status or an
        /// exception.
        /// </summary>
        private static bool GetDeviceNames(UInt32 deviceNumber, out String deviceName)
        {
            byte[] b = new byte[64];
            deviceName = "";

            try
            {
                unsafe
                {
                    fixed (byte* p = b)
                    {
                        // With FT_LIST_BY_INDEX the first argument is the device index;
                        // FT_OPEN_BY_DESCRIPTION asks for the description string rather than the
                        // serial number.
                        NativeMethods.FT_STATUS status = NativeMethods.FT_ListDevices(
                                                                deviceNumber, p, NativeMethods.FT_LIST_BY_INDEX | NativeMethods.FT_OPEN_BY_DESCRIPTION);
                        if (status == NativeMethods.FT_STATUS.FT_OK)
                        {
                            System.Text.ASCIIEncoding encoder = new System.Text.ASCIIEncoding();

                            // Trims trailing zero bytes by scanning back from the last byte. For
                            // example, if bytes 0 to 9 are text and the rest are zero, length
                            // stops at 9 and 10 bytes are decoded. Zero bytes before the last
                            // non-zero byte are kept.
                            int length = b.Length - 1;
                            while (length > 0 && b[length] == 0)
                            {
                                length--;
                            }

                            deviceName = encoder.GetString(b, 0, length + 1);
                            // A description "D" at index 2 becomes "D [2]". OpenDevice compares
                            // the configured PortName against exactly this form.
                            deviceName = deviceName + " [" + deviceNumber.ToString() + "]";
                            return true;
                        }
                    }
                }
            }
            catch { }


            return false;
        }

        /// <summary>
        /// Succeeds whenever the count query returns FT_OK; the count itself is not checked, so a
        /// driver with zero devices attached still counts as installed.
        /// </summary>
        public static bool IsDriverInstalled()
        {
            try
            {
                UInt32 numberOfDevices = 0;

                if (GetNumberOfDevices(ref numberOfDevices))
                {
                    return true;
                }
            }
            catch { }

            return false;
        }

        /// <summary>
        /// All-or-nothing: returns an empty array if the count query fails, the count is zero, any
        /// single name lookup fails or anything throws. Array position equals the device index that
        /// FT_Open expects.
        /// </summary>
        public static String[] GetDeviceNames()
        {

            try
            {

                UInt32 numberOfDevices = 0;
                if (!GetNumberOfDevices(ref numberOfDevices) || numberOfDevices == 0) return new String[0];


                String[] deviceNames = new String[numberOfDevices];

                for (UInt32 deviceNumber = 0; deviceNumber < numberOfDevices; ++deviceNumber)
                {
                    if (!GetDeviceNames(deviceNumber, out deviceNames[deviceNumber])) return new String[0];
                }

                return deviceNames;
            }
            catch { }

            return new String[0];
        }

        /// <summary>
        /// Offers 2400 through 921600 baud; the 300, 600, 1200 and 14400 constants are not
        /// included.
        /// </summary>
        public static int[] GetBaudRates()
        {
            return new int[] {	(int)NativeMethods.FT_BAUD_2400,
								(int)NativeMethods.FT_BAUD_4800,
								(int)NativeMethods.FT_BAUD_9600,
								(int)NativeMethods.FT_BAUD_19200,
								(int)NativeMethods.FT_BAUD_38400,
								(int)NativeMethods.FT_BAUD_57600,
								(int)NativeMethods.FT_BAUD_115200,
								(int)NativeMethods.FT_BAUD_230400,
								(int)NativeMethods.FT_BAUD_460800,
								(int)NativeMethods.FT_BAUD_921600};
        }
        #endregion

        #region [ PortWrapper implemenation ]

        /// <summary>
        /// Shared by ReadInputBytes, ClosePort and IsOpen, so FT_Close cannot run while a status
        /// query and read are in progress.
        /// </summary>
        object exclusivePortAccess = new object();


        /// <summary>
        /// Open USB port and apply config settings
        /// </summary>
        /// <returns>true if successfully opened, otherwise false</returns>
        /// <remarks>USB port may have already been opened</remarks>
        protected override bool OpenDevice(CommunicationParameters commParameters)
        {
            // Only USB serial parameters are accepted; anything else throws instead of returning
            // false.
            UsbSerialCommunicationParameters usbConnParams = commParameters as UsbSerialCommunicationParameters;
            if (usbConnParams == null)
            {
                throw new ArgumentException("Expected UsbSerialCommunicationParameters in OpenDevice");
            }

            // try to find the port by name
            String[] usbDeviceNames = GetDeviceNames();
            UInt32 i = 0;
            // The loop has an empty body: i ends at the first exact name match, or at Length when
            // nothing matches, including when the list is empty.
            for (; i < usbDeviceNames.Length && usbDeviceNames[i] != usbConnParams.PortName; i++) ;

            // A missing name throws PortNotFoundException rather than returning false, so callers
            // see it as a distinct failure.
            if (i == usbDeviceNames.Length)
            {
                throw new PortNotFoundException(
                    String.Format(@"UsbToSerial port '{0}' does not exist, check Tools/Options",
                                  usbConnParams.PortName));
            }

            // Calls the private overload with the matched index; if FT_Open fails, nothing below
            // runs.
            if (!OpenDevice(i))
            {
                Log.DebugWriteLine(this, "Error! FTDI driver did not open");
                return false;
            }


            // call ftdi functions to open output port
            NativeMethods.FT_STATUS ftStatus;
            // Each configuration step below returns false at its first non-OK status. The handle
            // opened above stays in ftdiPort with isOpen still set.
            ftStatus = NativeMethods.FT_SetBaudRate(ftdiPort.DeviceID, (UInt32)usbConnParams.BaudRate);
            if (ftStatus != NativeMethods.FT_STATUS.FT_OK)
            {
                return false;
            }

            // Empties both receive and transmit queues before timeouts and framing are applied.
            ftStatus = NativeMethods.FT_Purge(ftdiPort.DeviceID, NativeMethods.FT_PURGE_RX | NativeMethods.FT_PURGE_TX);
            if (ftStatus != NativeMethods.FT_STATUS.FT_OK)
            {
                return false;
            }

            ftStatus = NativeMethods.FT_SetTimeouts(
                ftdiPort.DeviceID, (UInt32)usbConnParams.FtdiSettings.ReadTimeout, (UInt32)usbConnParams.FtdiSettings.WriteTimeout);
            if (ftStatus != NativeMethods.FT_STATUS.FT_OK)
            {
                return false;
            }

            // Word length 8, stop bits 0 (FT_STOP_BITS_1) and parity 0 (FT_PARITY_NONE) give 8N1
            // framing.
            ftStatus = NativeMethods.FT_SetDataCharacteristics(ftdiPort.DeviceID,
                                                               NativeMethods.FT_BITS_8,
                                                               0, 0);
            if (ftStatus != NativeMethods.FT_STATUS.FT_OK)
            {
                return false;
            }

            // The same BufferSize is used for both the in and out transfer sizes.
            ftStatus = NativeMethods.FT_SetUSBParameters(
                ftdiPort.DeviceID, usbConnParams.FtdiSettings.BufferSize, usbConnParams.FtdiSettings.BufferSize);
            if (ftStatus != NativeMethods.FT_STATUS.FT_OK)
            {
                return false;
            }

            ftStatus = NativeMethods.FT_SetLatencyTimer(ftdiPort.DeviceID, usbConnParams.FtdiSettings.Latency);
            if (ftStatus != NativeMethods.FT_STATUS.FT_OK)
            {
                return false;
            }

            ClearBuffersSafe();

            Log.InitSuccess(this);

            return true;
        }

        /// <summary>
        /// Issues two FT_SetBitMode calls with different masks and mode 0x00, 1 ms apart. The
        /// device must already be open because ftdiPort is used directly, and both statuses are
        /// discarded.
        /// </summary>
        public void ResetDevice()
        {
            NativeMethods.FT_SetBitMode(ftdiPort.DeviceID, 0xF2, 0x00);
            System.Threading.Thread.Sleep(1);
            NativeMethods.FT_SetBitMode(ftdiPort.DeviceID, 0xF8, 0x00);
        }

        /// <summary>
        /// Three FT_SetBitMode calls with mode 0x20 and different masks, separated by two 200 ms
        /// sleeps, so the call blocks for about 400 ms. Needs an open device; the statuses are
        /// discarded.
        /// </summary>
        public void SetProgrammingMode()
        {
            NativeMethods.FT_SetBitMode(ftdiPort.DeviceID, 0xF0, 0x20);
            Thread.Sleep(200);
            NativeMethods.FT_SetBitMode(ftdiPort.DeviceID, 0xF1, 0x20);
            Thread.Sleep(200);
            NativeMethods.FT_SetBitMode(ftdiPort.DeviceID, 0x00, 0x20);

        }

        /// <summary>
        /// Changes the transfer sizes after opening, using the same value in both directions, and
        /// reports whether the driver accepted it.
        /// </summary>
        public bool SetOutputBuffer(uint size)
        {
            NativeMethods.FT_STATUS ftStatus = NativeMethods.FT_SetUSBParameters(ftdiPort.DeviceID, size, size);
            if (ftStatus != NativeMethods.FT_STATUS.FT_OK)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Succeeds only if FT_Write returns FT_OK and every byte was accepted, so a partial write
        /// returns false. It runs without taking exclusivePortAccess.
        /// </summary>
        protected override bool WriteToPort(byte[] buffer)
        {
            uint bytesWritten = 0;

            NativeMethods.FT_STATUS status = NativeMethods.FT_Write(ftdiPort.DeviceID, buffer,
                                                                    (UInt32)buffer.Length, ref bytesWritten);
            return ((status == NativeMethods.FT_STATUS.FT_OK) && (bytesWritten == (UInt32)buffer.Length));
        }

        /// <summary>
        /// Read from USB port
        /// </summary>
        protected override byte[] ReadInputBytes()
        {
            // The lock spans both the queue-length query and the read, so the length cannot go
            // stale because of a concurrent close.
            lock (exclusivePortAccess)
            {
                // Reads only what is already queued, so this call never waits for data to arrive.
                uint rxDataLength = GetInputBufferLength();
                if (rxDataLength == 0)
                {
                    return EmptyBuffer;
                }

                byte[] buffer = new byte[rxDataLength];

                UInt32 bytesReceived = 0;

                // The private overload returns FT_DEVICE_NOT_OPENED without touching the driver
                // when no port is open, which takes the error path below.
                NativeMethods.FT_STATUS status = ReadInputBytes(rxDataLength, buffer, ref bytesReceived);
                if (status != NativeMethods.FT_STATUS.FT_OK)
                {
                    Log.WriteLine(
                            this,
                            String.Format("ERROR while reading! Ftdi result status was not FT_OK, but: {0}",
                                (int)status)
                        );

                    // A read failure raises the communication-error event and returns an empty
                    // buffer instead of throwing.
                    OnCommunicationError(new InstrumentCommErrorEventArgs
                                            (InstrumentCommErrorEventArgs.ErrorType.CouldNotReadData));
                    return EmptyBuffer;
                }


                // Shrinks the array when fewer bytes arrived than were queued. For example, 100
                // queued and 60 read gives a 60-byte result.
                if (bytesReceived != rxDataLength)
                {
                    Array.Resize(ref buffer, (int)bytesReceived);
                }


                Log.WriteLine(this, "Received ", buffer.Length.ToString(), " bytes from FTDI");

                return buffer;
            }
        }

        /// <summary>
        /// The FT_GetStatus result is ignored. On failure rxDataLength stays 0, which
        /// ReadInputBytes treats as no data.
        /// </summary>
        private UInt32 GetInputBufferLength()
        {
            UInt32 rxDataLength = 0;
            UInt32 txDataLength = 0;
            UInt32 eventStatus = 0;

            NativeMethods.FT_GetStatus(ftdiPort.DeviceID, ref rxDataLength, ref txDataLength, ref eventStatus);

            return rxDataLength;
        }

        /// <summary>
        /// Calls FT_Read only when a port object exists and isOpen is set; otherwise it reports
        /// FT_DEVICE_NOT_OPENED.
        /// </summary>
        private NativeMethods.FT_STATUS ReadInputBytes(UInt32 rxDataLength, byte[] buffer, ref UInt32 bytesReceived)
        {
            NativeMethods.FT_STATUS status = NativeMethods.FT_STATUS.FT_DEVICE_NOT_OPENED;
            if (ftdiPort != null)
            {
                if (isOpen)
                {
                    status = NativeMethods.FT_Read(ftdiPort.DeviceID, buffer, rxDataLength, ref bytesReceived);
                }
            }
            return status;
        }

        /// <summary>
        /// Handles three states: open with a handle (close it), flagged closed (log only), and
        /// flagged open with no handle (reset the flag).
        /// </summary>
        protected override void ClosePort()
        {
            Log.DebugWriteLine(this, "ClosePort");
            if (ftdiPort != null && isOpen)
            {
                // close device
                try
                {
                    lock (exclusivePortAccess)
                    {
                        Log.DebugWriteLine(this, "Closing Usb port");
                        NativeMethods.FT_STATUS ftStatus = NativeMethods.FT_Close(ftdiPort.DeviceID);
                        // isOpen is cleared, and ftdiPort dropped, only when FT_Close returns
                        // FT_OK. On another status both are kept and the check at the end logs
                        // that the port is still open.
                        isOpen = !(ftStatus == NativeMethods.FT_STATUS.FT_OK);

                        if (!isOpen)
                        {
                            ftdiPort = null;
                            Log.WriteLine(this, "Closed successfully");
                        }
                    }
                }
                catch (Exception e)
                {
                    // An exception is logged and not rethrown, so ClosePort does not throw from
                    // this block.
                    Log.WriteException(this, "Error while closing UsbConnection", e);
                }


            }
            else if (!isOpen)
            {
                Log.DebugWriteLine(this, "Port already closed");
            }
            else if (ftdiPort == null)
            {
                Log.DebugWriteLine(this, "Port is null and open?");
                // Flagged open with no handle is an inconsistent state; the flag is reset so later
                // opens start clean.
                isOpen = false;
            }


            if (isOpen)
            {
                Log.DebugWriteLine(this, "Port still open?");
            }

        }

        /// <summary>
        /// Purges both queues directly, without the lock and without checking the status. Requires
        /// an open device because ftdiPort is dereferenced.
        /// </summary>
        protected override void ClearBuffers()
        {
            NativeMethods.FT_Purge(ftdiPort.DeviceID, NativeMethods.FT_PURGE_RX | NativeMethods.FT_PURGE_TX);
        }

        protected override bool IsOpen
        {
            get
            {
                bool isport;
                // Both fields are read under the lock so the result cannot mix states from a close
                // in progress.
                lock (exclusivePortAccess)
                    isport = ftdiPort != null && isOpen;
                return isport;
            }
        }

        public override int WatchdogTime
        {
            // A fixed value of 4000, independent of the connection parameters.
            get { return 4000; }
        }

        #endregion [ PortWrapper implemenation ]

        #region [ FtdiInterface ]

        /// <summary>
        /// P/Invoke declarations for FTD2XX.dll; every device call takes the UInt32 handle obtained
        /// from FT_Open.
        /// </summary>
        private static class NativeMethods
        {
            #region [ Constants ]

            internal const UInt32 FT_BAUD_300 = 300;
            internal const UInt32 FT_BAUD_600 = 600;
            internal const UInt32 FT_BAUD_1200 = 1200;
            internal const UInt32 FT_BAUD_2400 = 2400;
            internal const UInt32 FT_BAUD_4800 = 4800;
            internal const UInt32 FT_BAUD_9600 = 9600;
            internal const UInt32 FT_BAUD_14400 = 14400;
            internal const UInt32 FT_BAUD_19200 = 19200;
            internal const UInt32 FT_BAUD_38400 = 38400;
            internal const UInt32 FT_BAUD_57600 = 57600;
            internal const UInt32 FT_BAUD_115200 = 115200;
            internal const UInt32 FT_BAUD_230400 = 230400;
            internal const UInt32 FT_BAUD_460800 = 460800;
            internal const UInt32 FT_BAUD_921600 = 921600;

            // Ftdi.ListDevices flags (used in FT_ListDevices)
            internal const UInt32 FT_LIST_NUMBER_ONLY = 0x80000000;
            /// <summary>
            /// Combined with FT_OPEN_BY_DESCRIPTION in GetDeviceNames to read one device's
            /// description by index.
            /// </summary>
            internal const UInt32 FT_LIST_BY_INDEX = 0x40000000;
            internal const UInt32 FT_LIST_ALL = 0x20000000;

            // Ftdi.Open flags (used in FT_OpenEx)
            internal const UInt32 FT_OPEN_BY_SERIAL_NUMBER = 0x00000001;
            internal const UInt32 FT_OPEN_BY_DESCRIPTION = 0x00000002;

            // FT_SetDataCharacteristics flags 
            internal const byte FT_BITS_8 = 8;
            internal const byte FT_BITS_7 = 7;
            internal const byte FT_BITS_6 = 6;
            internal const byte FT_BITS_5 = 5;

            internal const byte FT_STOP_BITS_1 = 0;
            internal const byte FT_STOP_BITS_1_5 = 1;
            internal const byte FT_STOP_BITS_2 = 2;

            internal const byte FT_PARITY_NONE = 0;
            internal const byte FT_PARITY_ODD = 1;
            internal const byte FT_PARITY_EVEN = 2;
            internal const byte FT_PARITY_MARK = 3;
            internal const byte FT_PARITY_SPACE = 4;

            // FT_SetFlowControl flags 
            internal const ushort FT_FLOW_NONE = 0x0000;
            internal const ushort FT_FLOW_RTS_CTS = 0x0100;
            internal const ushort FT_FLOW_DTR_DSR = 0x0200;
            internal const ushort FT_FLOW_XON_XOFF = 0x0400;

            // FT_Purge flags (used in FT_Purge)
            internal const byte FT_PURGE_RX = 1;
            internal const byte FT_PURGE_TX = 2;

            // FT_SetEventNotification flags
            internal const UInt32 FT_EVENT_RXCHAR = 0x00000001;
            internal const UInt32 FT_EVENT_MODEM_STATUS = 0x00000002;

            #endregion [ Constants ]


            #region [ Enums ]

            /// <summary>
            /// Values run from FT_OK = 0 up to FT_OTHER_ERROR = 17, so the integer logged on a read
            /// failure maps back here; for example, 4 is FT_IO_ERROR.
            /// </summary>
            internal enum FT_STATUS
            {
                FT_OK = 0,
                FT_INVALID_HANDLE,
                FT_DEVICE_NOT_FOUND,
                FT_DEVICE_NOT_OPENED,
                FT_IO_ERROR,
                FT_INSUFFICIENT_RESOURCES,
                FT_INVALID_PARAMETER,
                FT_INVALID_BAUD_RATE,
                FT_DEVICE_NOT_OPENED_FOR_ERASE,
                FT_DEVICE_NOT_OPENED_FOR_WRITE,
                FT_FAILED_TO_WRITE_DEVICE,
                FT_EEPROM_READ_FAILED,
                FT_EEPROM_WRITE_FAILED,
                FT_EEPROM_ERASE_FAILED,
                FT_EEPROM_NOT_PRESENT,
                FT_EEPROM_NOT_PROGRAMMED,
                FT_INVALID_ARGS,
                FT_OTHER_ERROR
            };
            #endregion [ Enums ]


            #region [ Functions ]

            #region [ Device enumeration ]
            /// <summary>
            /// Overload for FT_LIST_NUMBER_ONLY: the count comes back through the ref argument, and
            /// the string argument is passed as null.
            /// </summary>
            [DllImport("FTD2XX.dll")]
            internal static extern FT_STATUS FT_ListDevices(ref UInt32 pvArg1, String pvArg2, UInt32 dwFlags);

            /// <summary>
            /// Pointer overload for FT_LIST_BY_INDEX: pvArg1 carries the index and pvArg2 points at
            /// the pinned buffer that receives the text.
            /// </summary>
            [DllImport("FTD2XX.dll")]
            internal unsafe static extern FT_STATUS FT_ListDevices(UInt32 pvArg1, void* pvArg2, UInt32 dwFlags);
            #endregion


            #region [ Open and close device ]

            [DllImport("FTD2XX.dll")]
            internal static extern FT_STATUS FT_Open(UInt32 uiPort, ref UInt32 ftHandle);

            [DllImport("FTD2XX.dll")]
            internal unsafe static extern FT_STATUS FT_OpenEx(void* pvArg1, UInt32 dwFlags, ref UInt32 ftHandle);

            [DllImport("FTD2XX.dll")]
            internal static extern FT_STATUS FT_Close(UInt32 ftHandle);

            #endregion [ Open and close device ]


            #region [ Write and read methods ]

            /// <summary>
            /// [In, Out] makes the marshaller copy the bytes the driver wrote back into the managed
            /// array.
            /// </summary>
            [DllImport("FTD2XX.dll")]
            internal static extern FT_STATUS FT_Read(UInt32 ftHandle, [In, Out] byte[] lpBuffer, UInt32 dwBytesToRead, ref UInt32 lpdwBytesReturned);

            [DllImport("FTD2XX.dll")]
            internal static extern FT_STATUS FT_Write(UInt32 ftHandle, byte[] lpBuffer, UInt32 dwBytesToRead, ref UInt32 lpdwBytesWritten);

            #endregion


            #region [ Set / Get methods ]

            #region [ communication settings ]

            [DllImport("FTD2XX.dll")]
            internal static extern FT_STATUS FT_SetBaudRate(UInt32 ftHandle, UInt32 dwBaudRate);

            [DllImport("FTD2XX.dll")]
            internal static extern FT_STATUS FT_SetDataCharacteristics(UInt32 ftHandle, byte uWordLength, byte uStopBits, byte uParity);

            [DllImport("FTD2XX.dll")]
            internal static extern FT_STATUS FT_SetFlowControl(UInt32 ftHandle, char usFlowControl, byte uXon, byte uXoff);

            [DllImport("FTD2XX.dll")]
            internal static extern FT_STATUS FT_GetStatus(UInt32 ftHandle, ref UInt32 lpdwAmountInRxQueue, ref UInt32 lpdwAmountInTxQueue, ref UInt32 lpdwEventStatus);

            [DllImport("FTD2XX.dll")]
            internal static extern FT_STATUS FT_Purge(UInt32 ftHandle, UInt32 dwMask);

            [DllImport("FTD2XX.dll")]
            internal static extern FT_STATUS FT_SetTimeouts(UInt32 ftHandle, UInt32 dwReadTimeout, UInt32 dwWriteTimeout);

            [DllImport("FTD2XX.dll")]
            internal static extern FT_STATUS FT_ResetDevice(UInt32 ftHandle);

            [DllImport("FTD2XX.dll")]
            internal static extern FT_STATUS FT_SetUSBParameters(UInt32 ftHandle, UInt32 dwInTransferSize, UInt32 dwOutTransferSize);

            #endregion [ communication settings ]


            [DllImport("FTD2XX.dll")]
            internal static extern FT_STATUS FT_SetDtr(UInt32 ftHandle);

            [DllImport("FTD2XX.dll")]
            internal static extern FT_STATUS FT_ClrDtr(UInt32 ftHandle);

            [DllImport("FTD2XX.dll")]
            internal static extern FT_STATUS FT_SetRts(UInt32 ftHandle);

            [DllImport("FTD2XX.dll")]
            internal static extern FT_STATUS FT_ClrRts(UInt32 ftHandle);

            [DllImport("FTD2XX.dll")]
            internal static extern FT_STATUS FT_GetModemStatus(UInt32 ftHandle, ref UInt32 lpdwModemStatus);

            [DllImport("FTD2XX.dll")]
            internal static extern FT_STATUS FT_SetChars(UInt32 ftHandle,
                                                        byte uEventCh,
                                                        byte uEventChEn,
                                                        byte uErrorCh,
                                                        byte uErrorChEn);

            [DllImport("FTD2XX.dll")]
            internal static extern FT_STATUS FT_GetQueueStatus(UInt32 ftHandle, ref UInt32 lpdwAmountInRxQueue);

            [DllImport("FTD2XX.dll")]
            internal static extern FT_STATUS FT_SetBreakOn(UInt32 ftHandle);

            [DllImport("FTD2XX.dll")]
            internal static extern FT_STATUS FT_SetBreakOff(UInt32 ftHandle);

            [DllImport("FTD2XX.dll")]
            internal unsafe static extern FT_STATUS FT_SetEventNotification(UInt32 ftHandle, UInt32 dwEventMask, void* pvArg);

            [DllImport("FTD2XX.dll")]
            internal static extern FT_STATUS FT_SetDivisor(UInt32 ftHandle, char usDivisor);

            [DllImport("FTD2XX.dll")]
            internal static extern FT_STATUS FT_GetLatencyTimer(UInt32 ftHandle, ref byte pucTimer);

            [DllImport("FTD2XX.dll")]
            internal static extern FT_STATUS FT_SetLatencyTimer(UInt32 ftHandle, byte ucTimer);

            [DllImport("FTD2XX.dll")]
            internal static extern FT_STATUS FT_GetBitMode(UInt32 ftHandle, ref byte pucMode);

            [DllImport("FTD2XX.dll")]
            internal static extern FT_STATUS FT_SetBitMode(UInt32 ftHandle,  byte ucMask, byte ucEnable);
            #endregion [ Set / Get methods ]
            #endregion [ Functions ]
        }
        #endregion [ FtdiInterface ]


    }
}
