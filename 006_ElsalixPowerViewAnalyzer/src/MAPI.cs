using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace Elsalix.PowerView.Common
{
    /// <summary>
    /// Sends mail through Windows' Simple MAPI: the user's default mail program opens a new mail
    /// with the attachments added here, and the user completes and sends it.
    /// </summary>
    public class MAPI
    {
        private const int MAPI_LOGON_UI = 0x00000001;
        private const int MAPI_DIALOG = 0x00000008;

        private readonly List<string> _attachments = new List<string>();

        public void AddAttachment(string fileName)
        {
            _attachments.Add(fileName);
        }

        /// <summary>
        /// Opens the mail program's new-mail window, owned by the given window, and returns the
        /// Simple MAPI result code (0 on success).
        /// </summary>
        public int SendMailPopup(IntPtr parentWindow, string subject, string body)
        {
            MapiMessage message = new MapiMessage();
            message.subject = subject;
            message.noteText = body;
            message.fileCount = _attachments.Count;
            message.files = GetAttachments();
            try
            {
                return MAPISendMail(IntPtr.Zero, parentWindow, message, MAPI_LOGON_UI | MAPI_DIALOG, 0);
            }
            finally
            {
                FreeAttachments(message.files);
            }
        }

        /// <summary>
        /// The attachments as an unmanaged array of file descriptors, or zero when there are none.
        /// </summary>
        private IntPtr GetAttachments()
        {
            if (_attachments.Count == 0)
                return IntPtr.Zero;

            int size = Marshal.SizeOf(typeof(MapiFileDesc));
            IntPtr files = Marshal.AllocHGlobal(_attachments.Count * size);
            for (int i = 0; i < _attachments.Count; i++)
            {
                MapiFileDesc file = new MapiFileDesc();
                // -1 leaves the attachment's place in the text to the mail program.
                file.position = -1;
                file.path = _attachments[i];
                file.name = Path.GetFileName(_attachments[i]);
                Marshal.StructureToPtr(file, new IntPtr(files.ToInt64() + i * size), false);
            }
            return files;
        }

        private void FreeAttachments(IntPtr files)
        {
            if (files == IntPtr.Zero)
                return;

            int size = Marshal.SizeOf(typeof(MapiFileDesc));
            for (int i = 0; i < _attachments.Count; i++)
            {
                Marshal.DestroyStructure(new IntPtr(files.ToInt64() + i * size), typeof(MapiFileDesc));
            }
            Marshal.FreeHGlobal(files);
        }

        [DllImport("MAPI32.DLL", CharSet = CharSet.Ansi)]
        private static extern int MAPISendMail(IntPtr session, IntPtr uiParam, MapiMessage message, int flags, int reserved);

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private class MapiMessage
        {
            public int reserved;
            public string subject;
            public string noteText;
            public string messageType;
            public string dateReceived;
            public string conversationID;
            public int flags;
            public IntPtr originator;
            public int recipCount;
            public IntPtr recips;
            public int fileCount;
            public IntPtr files;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private class MapiFileDesc
        {
            public int reserved;
            public int flags;
            public int position;
            public string path;
            public string name;
            public IntPtr type;
        }
    }
}
