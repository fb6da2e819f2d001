using System;

namespace Elsalix.PowerView.Connections
{
    /// <summary>
    /// Checksums of the instrument protocol: the CRC-16 that ends each record block, sent most
    /// significant byte first.
    /// </summary>
    public static class Conversion
    {
        /// <summary>
        /// Reflected polynomial of CRC-16 (x^16 + x^15 + x^2 + 1).
        /// </summary>
        private const ushort Crc16Polynomial = 0xA001;

        /// <summary>
        /// CRC-16 of the whole buffer, starting from 0.
        /// </summary>
        public static ushort GetCRC16(byte[] data)
        {
            return CRC16Update(0, data);
        }

        /// <summary>
        /// Folds more bytes into a running CRC-16, so a record can be checked piece by piece as
        /// it arrives: CRC16Update(CRC16Update(0, a), b) equals GetCRC16 of a followed by b.
        /// </summary>
        public static ushort CRC16Update(ushort crc, byte[] data)
        {
            foreach (byte b in data)
            {
                crc ^= b;
                for (int bit = 0; bit < 8; bit++)
                {
                    if ((crc & 1) != 0)
                        crc = (ushort)((crc >> 1) ^ Crc16Polynomial);
                    else
                        crc = (ushort)(crc >> 1);
                }
            }
            return crc;
        }
    }
}
