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
        #endregion

    }

}
