using System;
using Elsalix.PowerView.Connections;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Instrument
{
    /// <summary>
    /// A model's download parser as InstrumentDataProvider drives it: start a download, then
    /// listen to its events.
    /// </summary>
    internal interface IParser : IDisposable
    {
        /// <summary>
        /// True once the parser's handlers are attached and a download can be started.
        /// </summary>
        bool ReadyToStartParser { get; }

        event EventHandler<ParsingErrorEventArgs> ParsingError;

        event EventHandler<ProgressUpdatedEventArgs> ProgressChanged;

        event EventHandler<PQDataEventArgs> RecordDownloaded;

        event EventHandler<RecordListDownloadedEventArgs> RecordListDownloaded;

        void StartRecordListDownload();

        void StartRecordListSingleEntryDownload(IRecordEntryInfo recordEntry);

        void StartRecordDownload(IRecordEntryInfo recordEntry);

        void StartFlashDownload();

        /// <summary>
        /// Keeps the parser's loop alive but idle until the next download.
        /// </summary>
        void Standby();
    }
}
