/*
 * A serial-port test console. Start opens the port with the saved connection settings. Send builds
 * a three-word command from the two text boxes and writes it to the port. The receive handler
 * collects incoming bytes into a shared buffer. A one-second timer waits for the line to go quiet,
 * then prints the collected reply as a hex and ASCII dump in the output box. Stop, or closing the
 * form, closes the port.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Timers;
using System.Runtime.InteropServices;

using Elsalix.PowerView.PQ;
using Elsalix.PowerView.Common;
using System.IO.Ports;

namespace Elsalix.PowerView.Analyzer
{
    public partial class Terminal : Form
    {
        /// <summary>
        /// Scratch buffer for a single port read. Its bytes are then copied into allData.
        /// </summary>
        byte[] buffer;
        /// <summary>
        /// Holds the reply collected since the last send, at most 64 KB. The receive thread and the
        /// UI thread share it, so both lock on this array.
        /// </summary>
        byte[] allData;
        int length;
        ASCIIEncoding ascii;
        int allDataLen;
        DateTime lastReceivedTime;
        System.Timers.Timer myTimer;

        /// <summary>
        /// The Timers.Timer raises this on a thread-pool thread, so the dump is passed to the UI
        /// thread with BeginInvoke. If nothing has arrived since the form opened, lastReceivedTime
        /// is still at its default, so the first tick flushes at once.
        /// </summary>
        private void myTimer_Elapsed(Object sender, EventArgs e)
        {
            if (ElapsedTime.TotalSeconds > 1)
            {
                textBox1.BeginInvoke(new EventHandler(DisplayText));

                // Stops after one flush, so a reply is dumped once per send.
                myTimer.Enabled = false;
            }
        }


        public Terminal()
        {
            InitializeComponent();
            ascii = new System.Text.ASCIIEncoding();
            buffer = new byte[1024 * 64];
            allData = new byte[1024 * 64];
            myTimer = new System.Timers.Timer(1000);
            myTimer.Enabled = false;
            myTimer.Elapsed += new System.Timers.ElapsedEventHandler(myTimer_Elapsed);

            //test stuff
            Log.InitSuccess(this);
            
            // Writes a vector and its angle to the output box, then the results of rotating it by
            // plus and minus that angle.
            VectorValue Vz = new VectorValue(1, 1);
            textBox1.AppendText(Vz.ToString() + Environment.NewLine);
            textBox1.AppendText(Vz.Angle.ToString() + Environment.NewLine);
            VectorValue Vp1 = Vz.Rotate(Vz.Angle);
            textBox1.AppendText(Vp1.ToString() + Environment.NewLine);
            textBox1.AppendText(Vp1.Angle.ToString() + Environment.NewLine);
            VectorValue Vp2 = Vz.Rotate(-Vz.Angle);
            textBox1.AppendText(Vp2.ToString() + Environment.NewLine);
            textBox1.AppendText(Vp2.Angle.ToString() + Environment.NewLine);
            
            //test 
            textBox1.AppendText(Utility.MeasureDisplayStringWidth("probni text  bla", SystemFonts.MessageBoxFont).ToString());
        }

        public TimeSpan ElapsedTime
        {
            get { return DateTime.Now - lastReceivedTime; }
        }

        private void Terminal_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (serialPort1.IsOpen)
                serialPort1.Close();
        }

        private void textBox1_KeyPress(object sender, KeyPressEventArgs e)
        {
        }

        private void DisplayText(object sender, EventArgs e)
        {
            // Same lock as the receive handler, so the dump never sees allDataLen change part way
            // through.
            lock (allData)
            {
                FlushToTextBox(allData, allDataLen, "Received before timeout:");
            }
        }

        /// <summary>
        /// method reads type from raw buffer
        /// </summary>
        /// <param name="rawData">data that is latter converted to struct</param>
        /// <param name="position">raw data starting position</param>
        /// <param name="anyType">the struct that we want to convert from raw data</param>
        /// <returns>null if raw data is too short for struct, otherwise new instance of struct</returns>
        public static object RawDeserialize(byte[] rawData, int position, Type anyType)
        {
            int rawsize = Marshal.SizeOf(anyType);
            // Example: an 8-byte struct with 10 bytes of data at position 4 leaves only 6 bytes,
            // so the result is null.
            if (rawsize > rawData.Length - position)
                return null;
            // The bytes are copied to unmanaged memory because PtrToStructure reads from a
            // pointer. The memory is freed once the struct has been built.
            IntPtr buffer = Marshal.AllocHGlobal(rawsize);
            Marshal.Copy(rawData, position, buffer, rawsize);
            object retobj = Marshal.PtrToStructure(buffer, anyType);
            Marshal.FreeHGlobal(buffer);
            return retobj;
        }

        private void serialPort1_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            lock (allData)
            {
                // SerialPort raises this on a secondary thread, which is why the UI is not touched
                // here.
                length = Math.Min(serialPort1.BytesToRead, buffer.Length);
                //cannot update GUI from here (?)
                length = serialPort1.Read(buffer, 0, length);
                // Caps the copy at the room left in allData. Bytes beyond 64 KB are dropped until
                // the next send resets the count.
                length = Math.Min(length, allData.Length - allDataLen);
                Array.Copy(buffer, 0, allData, allDataLen, length);
                allDataLen += length;
                lastReceivedTime = DateTime.Now;
            }
        }


        /// <summary>
        /// Each value goes out as 2 bytes in BitConverter's machine byte order, which is low byte
        /// first on little-endian Windows.
        /// </summary>
        public void SendCommand(ushort mainCommand, ushort extendedCommand1, ushort extendedCommand2)
        {
            ClearOutBuffer();
            Write(BitConverter.GetBytes(mainCommand), 2);
            Write(BitConverter.GetBytes(extendedCommand1), 2);
            Write(BitConverter.GetBytes(extendedCommand2), 2);
        }

        private void ClearOutBuffer()
        {
            if (serialPort1.IsOpen)
                serialPort1.DiscardOutBuffer();
        }
        public void Write(byte[] buffer, int len)
        {
            if (serialPort1.IsOpen)
            {
                // The bytes are also echoed to the output box, but only when the port is open.
                serialPort1.Write(buffer, 0, len);
                FlushToTextBox(buffer, len, "Tx Command");
            }
        }

        string getAscii(byte[] buffer, int start, int len)
        {
            string s = "";
            for (int k = start; k < start + len; k++)
            {
                // Control characters below 32 and DEL (127) are shown as dots, so each byte fills
                // one column.
                if (buffer[k] > 31 && buffer[k] != 127)
                    s += ascii.GetString(buffer, k, 1);
                else
                    s += ".";
            }
            return s;
        }

        public void FlushToTextBox(byte[] buffer, int len, string prefixMessage)
        {

            //Display text read from port to textBox1
            string hex = "";
            // This local string hides the encoder field of the same name. getAscii still uses the
            // field.
            string ascii = "";
            string fLine = "";
            for (int i = 0; i < len; i++)
            {
                // print 16 bytes in 1 line
                ascii += getAscii(buffer, i, 1);
                hex += string.Format("{0:X2} ", buffer[i]);

                // A line is complete after every 16th byte. Its offset is that of its first byte,
                // i - 15.
                if (i % 16 == 15)
                {
                    fLine += string.Format("{0:X8}   ", i - 15) + ascii + "    " + hex + "\r\n";
                    hex = "";
                    ascii = "";

                }
            
              
            }

           // Example: with len = 20, one full line is written at 00000000. The last 4 bytes get 12
           // spaces of padding and the offset (20/16)*16 = 16, which prints as 00000010.
           if (len % 16 != 0)
           {
               for (int i = 0; i < 16 - len % 16; i++)
                   ascii += " ";
               fLine += string.Format("{0:X8}   ", (len / 16) * 16) + ascii + "    " + hex + "\r\n";
           }


            textBox1.AppendText(prefixMessage + "\r\n" + fLine + "\r\n");
        }

        private void splitContainer1_Panel1_Paint(object sender, PaintEventArgs e)
        {

        }

        private void buttonStart_Click(object sender, EventArgs e)
        {
            serialPort1.PortName = SettingsHelper<ViewOptions>.Current.Connection.PortName;
            serialPort1.BaudRate = SettingsHelper<ViewOptions>.Current.Connection.PortBaudRate;
            serialPort1.Parity = SettingsHelper<ViewOptions>.Current.Connection.PortParity;
            serialPort1.StopBits = SettingsHelper<ViewOptions>.Current.Connection.PortStopBits;
         
            // Open can throw, for example when the port is missing or in use. The error is logged
            // and printed, and the buttons keep their state.
            try
            {
                // Open the port for communications
                serialPort1.Open();
                textBox1.AppendText("[Port opened: " + serialPort1.PortName + "," +
                    serialPort1.BaudRate.ToString() + "]\r\n");
                if (serialPort1.IsOpen)
                {
                    buttonStart.Enabled = false;
                    buttonStop.Enabled = true;
                    buttonSend.Enabled = true;
                    textBox1.ReadOnly = false;
                }
            }
            catch (Exception ex)
            {
                Log.WriteException(this, "TERMINAL: Could not open port", ex);
                textBox1.AppendText("Could not open port.\r\n");
                textBox1.AppendText("Error: " + ex.Message);
            }
        }

        private void buttonSend_Click(object sender, EventArgs e)
        {
            // Needs at least two characters, because the first two ASCII bytes form the main
            // command.
            if (commTxt.Text.Length < 2)
                return;
            // Send the user's text straight out the port
            Byte[] b = ascii.GetBytes(commTxt.Text);
            // Convert.ToUInt16 throws on text that is not a number in range. The shift moves the
            // value into the high byte: "3" becomes 0x0300. Values over 255 lose their upper bits.
            ushort c = Convert.ToUInt16(txt2.Text);
            c <<= 8;
            // Example: the text "AB" gives the bytes 0x41 and 0x42, which read as 0x4241 on a
            // little-endian machine.
            SendCommand(BitConverter.ToUInt16(b,0), c, 0);
            lock (allData)
            {
                // Resets the reply buffer under the lock, so the timer's dump shows only bytes
                // received after this send.
                allDataLen = 0;
            }
            myTimer.Enabled = true;
        }

        private void buttonStop_Click(object sender, EventArgs e)
        {
            if (serialPort1.IsOpen)
            {
                serialPort1.Close();
                buttonStart.Enabled = true;
                buttonStop.Enabled = false;
                buttonSend.Enabled = false;
                textBox1.ReadOnly = true;
            }
        }

        private void Terminal_Load(object sender, EventArgs e)
        {

        }

        private void commTxt_TextChanged(object sender, EventArgs e)
        {

        }

        private void commTxt_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Pressing Enter (key code 13) in either text box sends, just like the Send button.
            if (e.KeyChar == 13)
                buttonSend_Click(this, EventArgs.Empty);
        }
    }
}
