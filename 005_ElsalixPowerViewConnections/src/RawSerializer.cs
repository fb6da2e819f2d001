using System;
using System.Runtime.InteropServices;

namespace Elsalix.PowerView.Connections
{
    /// <summary>
    /// Reads a struct or formatted class straight from raw bytes, laid out as the type's
    /// marshalled layout (Pack = 1 for the instrument records). The last object read is kept until
    /// the next attempt.
    /// </summary>
    public class RawSerializer
    {
        private object _object;

        /// <summary>
        /// Builds an object of the given type from the bytes at offset. False when fewer bytes than
        /// the type's marshalled size remain there, or when the type cannot be marshalled; the
        /// buffer is never changed.
        /// </summary>
        public bool TryDeserialization(byte[] buffer, int offset, Type type)
        {
            _object = null;

            if (buffer == null || type == null || offset < 0)
            {
                return false;
            }

            int size;
            try
            {
                size = Marshal.SizeOf(type);
            }
            catch (ArgumentException)
            {
                return false;
            }

            if (buffer.Length - offset < size)
            {
                return false;
            }

            // The buffer is pinned so the marshaller can read it through a pointer.
            GCHandle handle = GCHandle.Alloc(buffer, GCHandleType.Pinned);
            try
            {
                IntPtr start = new IntPtr(handle.AddrOfPinnedObject().ToInt64() + offset);
                _object = Marshal.PtrToStructure(start, type);
                return true;
            }
            catch (ArgumentException)
            {
                return false;
            }
            catch (MissingMethodException)
            {
                return false;
            }
            finally
            {
                handle.Free();
            }
        }

        /// <summary>
        /// The object from the last successful TryDeserialization, or null.
        /// </summary>
        public object GetObject()
        {
            return _object;
        }
    }
}
