namespace Elsalix.PowerView.Connections
{
    /// <summary>
    /// Order in which the bytes of a number go on the wire.
    /// </summary>
    public enum Endianness
    {
        /// <summary>
        /// Least significant byte first, so 0x1234 is sent as 0x34, 0x12.
        /// </summary>
        LittleEndian,

        /// <summary>
        /// Most significant byte first, so 0x1234 is sent as 0x12, 0x34.
        /// </summary>
        BigEndian
    }
}
