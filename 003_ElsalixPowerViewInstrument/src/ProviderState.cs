namespace Elsalix.PowerView.Instrument
{
    /// <summary>
    /// What InstrumentDataProvider is busy with, as reported with its progress.
    /// </summary>
    public enum ProviderState
    {
        UnInited,
        Undefined,
        Idle,
        InstrumentDetectionInProgress,
        RecordListDownloadInProgress,
        RecordsDownloadInProgress,
        DownloadActualRecord,
        DownloadOtherRecord,
        OperationFinished
    }
}
