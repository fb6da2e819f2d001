using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace PowerView.Tests.Instrument
{
    /// <summary>
    /// Lays native structs out byte for byte as the instrument sends them.
    /// </summary>
    internal static class Records
    {
        public static byte[] Bytes(object s)
        {
            var bytes = new byte[Marshal.SizeOf(s)];
            var handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
            try { Marshal.StructureToPtr(s, handle.AddrOfPinnedObject(), false); }
            finally { handle.Free(); }
            return bytes;
        }

        public static byte[] Join(params object[] parts)
        {
            var all = new List<byte>();
            foreach (var p in parts)
                all.AddRange(p as byte[] ?? Bytes(p));
            return all.ToArray();
        }

        /// <summary>
        /// Echo of the 6-byte command the instrument received, which starts its reply.
        /// </summary>
        public static byte[] Echo(byte[] command)
        {
            return (byte[])command.Clone();
        }
    }
}
