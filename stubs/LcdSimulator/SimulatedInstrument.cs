// Stands in for the LCD simulator (the maker's separate program simulating one instrument): the
// instrument behind it, a PQ110-family analyser. It takes the bytes PowerView sends over its port
// and queues the answers the instrument protocol gives.
using System;
using System.Collections.Generic;
using System.Text;
using Elsalix.PowerView.Connections;
using Elsalix.PowerView.Instrument;

namespace LcdSimulator
{
    /// <summary>
    /// Binary commands are six bytes, a command code and two extended words, taken in either byte
    /// order; the answer starts with the command's echo, high bytes first. Remote configuration
    /// commands are text, two letters then their fields. Six escape bytes stop what is running.
    /// </summary>
    public class SimulatedInstrument
    {
        public const string Company = "Elsalix";
        public const string Model = "PQ110-SIM";
        public const string SerialNumber = "11500042";
        public const byte HardwareVersion = 10;
        public const byte FirmwareVersion = 115;
        public const ushort BuildNumber = 600;
        public const ushort Function = 1;
        public const string FirmwareText = "fw 11.5.600, hw 1.0";

        private const ushort ReadHeader = 0x5248;      // 'RH'
        private const ushort DownloadEntry = 0x4445;   // 'DE'
        private const ushort DownloadRecord = 0x444C;  // 'DL'
        private const ushort DownloadTestSequence = 0x4458;  // 'DX'
        private const ushort FlashRecordNumber = 0xFFFF;
        private const int BlockSize = 16384;
        private const byte Escape = 0x1B;

        private readonly object _lock = new object();
        private readonly List<byte> _input = new List<byte>();
        private readonly List<byte> _output = new List<byte>();
        private readonly InstrumentMemory _memory;
        private readonly RemoteSettings _settings;
        private readonly DateTime _manufactured = new DateTime(2020, 3, 14);
        private bool _swapped = true;

        public SimulatedInstrument(DateTime now)
        {
            _memory = new InstrumentMemory(now);
            _settings = new RemoteSettings(_memory);
        }

        public int RecordCount
        {
            get { lock (_lock) return _memory.RecordCount; }
        }

        /// <summary>
        /// Bytes arriving on the instrument's port; each complete command is answered at once.
        /// </summary>
        public void Receive(byte[] bytes)
        {
            lock (_lock)
            {
                _input.AddRange(bytes);
                while (TakeCommand())
                {
                }
            }
        }

        /// <summary>
        /// What the instrument has sent since the last call.
        /// </summary>
        public byte[] TakeOutput()
        {
            lock (_lock)
            {
                byte[] output = _output.ToArray();
                _output.Clear();
                return output;
            }
        }

        public void ClearBuffers()
        {
            lock (_lock)
            {
                _input.Clear();
                _output.Clear();
            }
        }

        /// <summary>
        /// Answers the first whole command in the input; false when none is complete yet.
        /// </summary>
        private bool TakeCommand()
        {
            if (_input.Count > 0 && _input[0] == Escape)
            {
                // A stop request: what was still to be sent is dropped and the stop confirmed.
                while (_input.Count > 0 && _input[0] == Escape)
                {
                    _input.RemoveAt(0);
                }
                _output.Clear();
                _output.AddRange(new byte[] { Escape, Escape });
                _output.AddRange(Encoding.ASCII.GetBytes("err!"));
                return true;
            }
            if (_input.Count < 6)
            {
                return false;
            }

            string text = Encoding.ASCII.GetString(_input.ToArray());
            int length = _settings.GetCommandLength(text);
            if (length > 0)
            {
                if (_input.Count < length)
                {
                    return false;
                }
                string command = text.Substring(0, length);
                _input.RemoveRange(0, length);
                _output.AddRange(Encoding.ASCII.GetBytes(_settings.Execute(command, DateTime.Now)));
                return true;
            }

            byte[] binary = _input.GetRange(0, 6).ToArray();
            _input.RemoveRange(0, 6);
            ExecuteBinary(binary);
            return true;
        }

        private static ushort Word(byte[] command, int offset, bool swapped)
        {
            return swapped
                ? (ushort)(command[offset] << 8 | command[offset + 1])
                : (ushort)(command[offset + 1] << 8 | command[offset]);
        }

        private static bool IsKnown(ushort code)
        {
            return code == ReadHeader || code == DownloadEntry || code == DownloadRecord || code == DownloadTestSequence;
        }

        private void ExecuteBinary(byte[] command)
        {
            // The command words come high byte first or low byte first, as the port's parameters
            // have it; the order of the last known command is kept for the next ones.
            if (IsKnown(Word(command, 0, true)))
            {
                _swapped = true;
            }
            else if (IsKnown(Word(command, 0, false)))
            {
                _swapped = false;
            }
            ushort main = Word(command, 0, _swapped);
            ushort ext1 = Word(command, 2, _swapped);
            ushort ext2 = Word(command, 4, _swapped);

            switch (main)
            {
                case ReadHeader:
                    Send(Echo(main, ext1, ext2), InstrumentData());
                    break;
                case DownloadEntry:
                    SendEntries(Echo(main, ext1, ext2), ext1);
                    break;
                case DownloadRecord:
                    SendRecord(Echo(main, ext1, ext2), main, ext1, ext2);
                    break;
                case DownloadTestSequence:
                    SendTestSequenceBlock(Echo(main, ext1, ext2));
                    break;
                default:
                    Refuse(main);
                    break;
            }
        }

        /// <summary>
        /// The answer to a command the instrument does not know: its code, then "ERR!".
        /// </summary>
        private void Refuse(ushort main)
        {
            Send(BigEndian(main), Encoding.ASCII.GetBytes("ERR!"));
        }

        private byte[] InstrumentData()
        {
            var data = new PQ92Native.INSTDATA
            {
                firm_data = Company, serial_no = SerialNumber, instrument = Model, user_data = "",
                production_date = new PQ92Native.PROD_DATE
                {
                    year = (byte)(_manufactured.Year - 1900), mon = (byte)(_manufactured.Month - 1), mday = (byte)_manufactured.Day
                },
                hw_version = HardwareVersion, fw_version = FirmwareVersion
            };
            var ext = new PQ100Native.INSTDATA_EXT { function = Function, buildNo = BuildNumber };
            return InstrumentMemory.Join(InstrumentMemory.Bytes(data), InstrumentMemory.Bytes(ext));
        }

        /// <summary>
        /// Entry 0 asks for the whole list, entry n for the list's entry n - 1: the length, the
        /// entries and their CRC. With no records in memory the answer is "NORE".
        /// </summary>
        private void SendEntries(byte[] echo, ushort entry)
        {
            var entries = new List<byte[]>();
            if (_memory.RecordCount == 0)
            {
                Send(BigEndian(DownloadEntry), Encoding.ASCII.GetBytes("NORE"));
                return;
            }
            if (entry == 0)
            {
                for (int i = 0; i < _memory.EntryCount; i++)
                {
                    entries.Add(_memory.GetEntry(i));
                }
            }
            else if (entry <= _memory.EntryCount)
            {
                entries.Add(_memory.GetEntry(entry - 1));
            }
            else
            {
                Refuse(DownloadEntry);
                return;
            }
            byte[] list = InstrumentMemory.Join(entries.ToArray());
            Send(echo, BigEndian((ushort)list.Length), list, BigEndian(Conversion.GetCRC16(list)));
        }

        /// <summary>
        /// Record n + 1 asks for the record at entry n, 0xFFFF for the whole flash memory. Block 0
        /// sends it whole, block b its b-th piece of 16384 bytes; each ends with its CRC. A block
        /// past the end has length 0 and nothing after it.
        /// </summary>
        private void SendRecord(byte[] echo, ushort main, ushort record, ushort block)
        {
            byte[] data = record == FlashRecordNumber ? _memory.GetFlashImage() : _memory.GetRecordData(record - 1);
            if (data == null)
            {
                Refuse(main);
                return;
            }
            if (block > 0)
            {
                int offset = Math.Min(data.Length, (block - 1) * BlockSize);
                int length = Math.Min(BlockSize, data.Length - offset);
                if (length == 0)
                {
                    Send(echo, BigEndian((uint)0));
                    return;
                }
                var piece = new byte[length];
                Buffer.BlockCopy(data, offset, piece, 0, length);
                data = piece;
            }
            Send(echo, BigEndian((uint)data.Length), data, BigEndian(Conversion.GetCRC16(data)));
        }

        /// <summary>
        /// The test sequence is read from flash memory in blocks of 16384 bytes, the block number
        /// given as four ASCII digits in the extended words (echoed): no length, the block, its
        /// CRC. Block 0 is the whole memory, ended by "AA" in place of a CRC. Past the end of the
        /// memory the instrument stays silent until stopped.
        /// </summary>
        private void SendTestSequenceBlock(byte[] echo)
        {
            int block = int.Parse(Encoding.ASCII.GetString(echo, 2, 4));
            byte[] image = _memory.GetFlashImage();
            if (block == 0)
            {
                Send(echo, image, Encoding.ASCII.GetBytes("AA"));
                return;
            }
            if (block * BlockSize > image.Length)
            {
                return;
            }
            var piece = new byte[BlockSize];
            Buffer.BlockCopy(image, (block - 1) * BlockSize, piece, 0, BlockSize);
            Send(echo, piece, BigEndian(Conversion.GetCRC16(piece)));
        }

        private static byte[] Echo(ushort main, ushort ext1, ushort ext2)
        {
            return InstrumentMemory.Join(BigEndian(main), BigEndian(ext1), BigEndian(ext2));
        }

        private void Send(params byte[][] parts)
        {
            foreach (byte[] part in parts)
            {
                _output.AddRange(part);
            }
        }

        private static byte[] BigEndian(ushort value)
        {
            return new[] { (byte)(value >> 8), (byte)value };
        }

        private static byte[] BigEndian(uint value)
        {
            return new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value };
        }
    }
}
