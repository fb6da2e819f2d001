/*
 * Wraps a Win32 cursor handle, including animated cursors, so it can be loaded from a file,
 * resource, handle or existing Cursor, drawn frame by frame onto a Graphics, and handed to
 * WinForms as a Cursor. Each loading path stores the native handle in hCur, then evaluateFrames
 * counts the frames by probing DrawIconEx, and createCursor builds the Cursor from that same
 * handle. Draw renders the frame chosen by Frame or advanced by Step. The object owns the handle:
 * Load and Dispose destroy it through clearCursor, and Clone copies it so each instance destroys
 * only its own.
 */
namespace Elsalix.PowerView.Common
{
    using System;

    using System.Drawing;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    public class AnimatedCursor : IDisposable, ICloneable
    {
        // operation to perform when calling LoadImage
        const int IMAGE_BITMAP = 0;
        const int IMAGE_ICON = 1;
        const int IMAGE_CURSOR = 2;

        // options for LoadImage
        const int LR_DEFAULTCOLOR = 0x00000000;
        const int LR_MONOCHROME = 0x00000001;
        const int LR_COLOR = 0x00000002;
        const int LR_COPYRETURNORG = 0x00000004;
        const int LR_COPYDELETEORG = 0x00000008;
        const int LR_LOADFROMFILE = 0x00000010;
        const int LR_LOADTRANSPARENT = 0x00000020;
        const int LR_DEFAULTSIZE = 0x00000040;
        const int LR_LOADMAP3DCOLORS = 0x00001000;
        const int LR_CREATEDIBSECTION = 0x00002000;
        const int LR_COPYFROMRESOURCE = 0x00004000;

        // options for DrawIconEx
        const int DI_MASK = 0x0001;
        const int DI_IMAGE = 0x0002;
        const int DI_NORMAL = 0x0003;
        const int DI_COMPAT = 0x0004;
        const int DI_DEFAULTSIZE = 0x0008;

        // native methods
        [DllImport ("user32")]
        private static extern int DrawIconEx (IntPtr hDC, int xLeft, int yTop, 
            IntPtr hIcon, int cxWidth, int cyWidth, int istepIfAniCur, 
            IntPtr hbrFlickerFreeDraw, int diFlags);

        [DllImport ("user32", CharSet=CharSet.Auto)]
        private static extern IntPtr LoadImage (IntPtr hInst, string lpsz, int uType,
            int cx, int cy, int uFlags);

        [DllImport ("user32", CharSet=CharSet.Auto)]
        private static extern IntPtr LoadImage (IntPtr hInst, int lpsz, int uType,
            int cx, int cy, int uFlags);

        [DllImport ("user32")]
        private static extern IntPtr CopyImage (IntPtr handle, int uType, 
            int cxDesired, int cyDesired, int uFlags);

        [DllImport ("user32")]
        private static extern int DestroyCursor (IntPtr hCursor);

        /// <summary>
        /// Native cursor handle owned by this instance; zero means nothing is loaded.
        /// </summary>
        private IntPtr hCur = IntPtr.Zero;
        /// <summary>
        /// Built from hCur by createCursor, so it shares the native handle rather than holding a
        /// copy.
        /// </summary>
        private Cursor cursor;
        private int frameCount = 0;
        /// <summary>
        /// Index of the frame Draw renders, kept in step with frameCount by Step.
        /// </summary>
        private int frame = 0;

        public AnimatedCursor ()
        {

        }

        public AnimatedCursor (string fileName)
        {
            Load (fileName);
        }

        public AnimatedCursor (IntPtr hInstance, int resourceId)
        {
            // Zero sizes and flags let LoadImage use the resource's own size; on failure hCur
            // stays zero and no frames or Cursor are set up.
            hCur = LoadImage (hInstance, resourceId, IMAGE_CURSOR, 0, 0, 0);
            if (hCur != IntPtr.Zero)
            {
                evaluateFrames ();
                createCursor ();
            }
        }

        public AnimatedCursor (IntPtr hInstance, string resourceName)
        {
            hCur = LoadImage (hInstance, resourceName, IMAGE_CURSOR, 0, 0, 0);
            if (hCur != IntPtr.Zero)
            {
                evaluateFrames ();
                createCursor ();
            }
        }

        /// <summary>
        /// The handle is adopted, not copied, so Dispose or Load will destroy it.
        /// </summary>
        public AnimatedCursor (IntPtr handle)
        {
            hCur = handle;
            evaluateFrames ();
            createCursor ();
        }

        /// <summary>
        /// CopyImage gives this instance its own handle, so disposing it does not destroy the
        /// handle of the Cursor passed in.
        /// </summary>
        public AnimatedCursor (Cursor cursor) : this (CopyImage (cursor.Handle, IMAGE_CURSOR, 0, 0, 0))
        {                                                                                          
        }

        public object Clone ()
        {
            AnimatedCursor cursor;
            // An empty instance clones to another empty instance; otherwise the clone gets a
            // copied handle and recounts its frames.
            if (hCur != IntPtr.Zero)
            {
                IntPtr copy = CopyImage (hCur, IMAGE_CURSOR, 0, 0, 0);
                cursor = new AnimatedCursor (copy);
            }
            else
                cursor = new AnimatedCursor ();
            return cursor;
        }

        public IntPtr Handle
        {
            get { return hCur; }
        }

        public Cursor Cursor
        {
            get { return cursor; }
        }

        public int FrameCount
        {
            get { return frameCount; }
        }

        /// <summary>
        /// Wraps around after the last frame: with frameCount 3 the frame goes 0, 1, 2, 0. With no
        /// frames, frame returns to 0 on every call.
        /// </summary>
        public void Step ()
        {
            frame++;
            if (frame >= frameCount)
                frame = 0;
        }

        public int Frame
        {
            get
            {
                return frame;
            }
            set
            {
                if ((value<0) || (value>frameCount))
                    throw new ArgumentException ("Frame must be between 0 and FrameCount-1", 
                        "Frame");
                frame = value;
            }
        }

        public void Draw (Graphics gfx, int x, int y)
        {
            Draw (gfx, x, y, 0, 0, false);
        }

        public void Draw (Graphics gfx, int x, int y, int width, int height, bool stretch)
        {
            // Zero width and height make DrawIconEx use the cursor's own size, so the rectangle's
            // size only matters when stretching.
            if (!stretch)
            {
                width = 0;
                height = 0;
            }
            // The device context must be released before the Graphics is used again, which is why
            // ReleaseHdc follows the single DrawIconEx call.
            IntPtr hDC = gfx.GetHdc ();
            DrawIconEx (hDC, x, y, hCur, width, height, frame, IntPtr.Zero, DI_NORMAL);
            gfx.ReleaseHdc (hDC);
        }

        public void Draw (Graphics gfx, Rectangle rect, bool stretch)
        {
            Draw (gfx, rect.X, rect.Y, rect.Width, rect.Height, stretch);
        }

        public void Load (string fileName)
        {
            // Destroys the handle held so far before replacing it with the one loaded from the
            // file.
            clearCursor ();
            // LR_LOADFROMFILE makes LoadImage treat the string as a file path.
            hCur = LoadImage (Marshal.GetHINSTANCE (GetType ().Module), fileName, 
                IMAGE_CURSOR, 0, 0, LR_LOADFROMFILE);
            if (hCur != IntPtr.Zero)
            {
                evaluateFrames ();
                createCursor ();
            }
        }

        private void evaluateFrames ()
        {
            // Frames are counted by drawing step 0, 1, 2 and so on into a scratch bitmap until
            // DrawIconEx fails: for a three-frame cursor, steps 0 to 2 succeed and step 3 fails,
            // giving 3.
            frameCount = 0;
            frame = 0;
            Bitmap bitmap = new Bitmap (128, 128);
            Graphics gfx = Graphics.FromImage (bitmap);
            IntPtr hDC = gfx.GetHdc ();
            int result = 1;
            // Released in finally: a Graphics finalized with its HDC still held ends the process
            // where DrawIconEx is missing (Mono), though the caller catches the exception.
            try
            {
                while ((result != 0) && (frameCount<130))
                {
                    result = DrawIconEx (hDC, 0, 0, hCur, 0, 0, frameCount, IntPtr.Zero, DI_NORMAL);
                    if (result != 0)
                        frameCount++;
                }
            }
            finally
            {
                gfx.ReleaseHdc (hDC);
            }
            // If all 130 probes succeed, no frame count was found and the cursor is treated as
            // having a single frame.
            if (frameCount>=130)
                frameCount = 1;
        }

        private void createCursor ()
        {
            cursor = new Cursor (hCur);
        }

        private void clearCursor ()
        {
            if (hCur!=IntPtr.Zero)
            {
                DestroyCursor (hCur);
                hCur = IntPtr.Zero;
            }
            if (cursor!=null)
                cursor.Dispose ();
        }

        public void Dispose ()
        {
            clearCursor ();
        }

    }
}
