namespace Elsalix.PowerView.Instrument.Instruments.PowerPA {
    using System;
    using Elsalix.PowerView.Common;
    using Elsalix.PowerView.Connections;
    using Elsalix.PowerView.Instrument;
    using Elsalix.PowerView.PQ;

    /// <summary>
    /// Parser for PowerPA data; callers watch the events for progress, records, record lists and
    /// errors.
    /// </summary>
    internal class PAParser : IParser {
        #region PARSER Interface Implementation
        /// <summary>
        /// Only this class can set this flag, so callers must wait for it before starting.
        /// </summary>
        public bool ReadyToStartParser {
            get;
            private set;
        }

        public event EventHandler<ParsingErrorEventArgs> ParsingError;

        public event EventHandler<ProgressUpdatedEventArgs> ProgressChanged;

        public event EventHandler<PQDataEventArgs> RecordDownloaded;

        public event EventHandler<RecordListDownloadedEventArgs> RecordListDownloaded;

        /// <summary>
        /// No PowerPA request or reply layout is defined (the Intermediate classes hold only the
        /// readings of a phase), so each download is refused, as other models refuse what their
        /// hardware lacks.
        /// </summary>
        public void StartRecordListDownload() {
            throw new NotSupportedException(DownloadNotSupported);
        }

        public void StartRecordListSingleEntryDownload(IRecordEntryInfo recordEntry) {
            throw new NotSupportedException(DownloadNotSupported);
        }

        public void StartRecordDownload(IRecordEntryInfo recordEntry) {
            throw new NotSupportedException(DownloadNotSupported);
        }

        public void StartFlashDownload() {
            throw new NotSupportedException(DownloadNotSupported);
        }

        /// <summary>
        /// This parser runs no loop and holds no port, so there is nothing to put on standby.
        /// </summary>
        public void Standby() {
        }

        /// <summary>
        /// This parser holds no port or handlers, so there is nothing to release.
        /// </summary>
        public void Dispose() {
        }
        #endregion

        private const string DownloadNotSupported = "PowerPA downloads are not supported: no request or reply layout is defined for this instrument.";

    }

}
