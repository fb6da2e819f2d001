using System;

namespace Elsalix.PowerView.Connections
{
    /// <summary>
    /// Turns numbers into bytes in a fixed byte order, whatever the order of this machine.
    /// </summary>
    public class EndianBitConverter
    {
        private static readonly EndianBitConverter _littleEndian = new EndianBitConverter(Endianness.LittleEndian);
        private static readonly EndianBitConverter _bigEndian = new EndianBitConverter(Endianness.BigEndian);

        private readonly Endianness _endianness;

        private EndianBitConverter(Endianness endianness)
        {
            _endianness = endianness;
        }

        /// <summary>
        /// The shared converter for the given byte order.
        /// </summary>
        public static EndianBitConverter Instance(Endianness endianness)
        {
            return endianness == Endianness.BigEndian ? _bigEndian : _littleEndian;
        }

        public byte[] GetBytes(UInt16 value)
        {
            return GetBytes(value, 2);
        }

        public byte[] GetBytes(UInt32 value)
        {
            return GetBytes(value, 4);
        }

        /// <summary>
        /// Takes the low byteCount bytes of value, least significant first, and reverses them for
        /// big-endian.
        /// </summary>
        private byte[] GetBytes(UInt32 value, int byteCount)
        {
            var bytes = new byte[byteCount];
            for (int i = 0; i < byteCount; i++)
            {
                bytes[i] = (byte)(value >> (8 * i));
            }

            if (_endianness == Endianness.BigEndian)
            {
                Array.Reverse(bytes);
            }

            return bytes;
        }
    }
}
