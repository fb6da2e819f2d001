/*
 * Carries a progress value and, optionally, total and downloaded byte counts to progress event
 * handlers; all three can be changed after construction.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Elsalix.PowerView.Common;

namespace Elsalix.PowerView.Connections
{
    public class ProgressUpdatedEventArgs : EventArgs
    {
        /// <summary>
        /// Stored as given; no range is enforced.
        /// </summary>
        private float _progress;
        private int _totalBytesToDownload = 0;
        private int _actualBytesDownloaded = 0;

        public ProgressUpdatedEventArgs(float progress)
        {
            _progress = progress;
        }

        public float Progress
        {
            get { return _progress; }
            set { _progress = value; }
        }

        /// <summary>
        /// Chains to the progress-only constructor. When that constructor is used on its own, both
        /// byte counts stay 0.
        /// </summary>
        public ProgressUpdatedEventArgs(float progress, int totalBytes, int bytesDownloaded)
            : this(progress)
        {
            _totalBytesToDownload = totalBytes;
            _actualBytesDownloaded = bytesDownloaded;
        }

        public int TotalBytesToDownload
        {
            get { return _totalBytesToDownload; }
            set { _totalBytesToDownload = value; }
        }

        public int ActualBytesDownloaded
        {
            get { return _actualBytesDownloaded; }
            set { _actualBytesDownloaded = value; }
        }
    }
}
