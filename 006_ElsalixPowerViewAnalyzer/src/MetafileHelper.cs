using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace Elsalix.PowerView.Analyzer
{
    /// <summary>
    /// Records drawing into a metafile the size of a control, for copying to the clipboard as a
    /// scalable picture.
    /// </summary>
    internal class MetafileHelper : IDisposable
    {
        private readonly Graphics _referenceGraphics;
        private readonly Metafile _metafile;
        private Graphics _graphics;

        public MetafileHelper(Control control)
        {
            // The control's device context gives the metafile its resolution.
            _referenceGraphics = control.CreateGraphics();
            IntPtr hdc = _referenceGraphics.GetHdc();
            try
            {
                _metafile = new Metafile(hdc, new Rectangle(Point.Empty, control.ClientSize), MetafileFrameUnit.Pixel, EmfType.EmfPlusDual);
            }
            finally
            {
                _referenceGraphics.ReleaseHdc(hdc);
            }
            _graphics = Graphics.FromImage(_metafile);
        }

        /// <summary>
        /// What is drawn here goes into the metafile.
        /// </summary>
        public Graphics Graphics
        {
            get { return _graphics; }
        }

        /// <summary>
        /// Ends the recording and puts a copy of the metafile on the clipboard.
        /// </summary>
        public void CopyToClipboard()
        {
            if (_graphics != null)
            {
                _graphics.Dispose();
                _graphics = null;
            }
            // The clipboard gets its own copy, so disposing the helper leaves it intact.
            Clipboard.SetData(DataFormats.EnhancedMetafile, _metafile.Clone());
        }

        public void Dispose()
        {
            if (_graphics != null)
                _graphics.Dispose();
            _metafile.Dispose();
            _referenceGraphics.Dispose();
        }
    }
}
