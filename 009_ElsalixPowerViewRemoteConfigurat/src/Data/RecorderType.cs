namespace Elsalix.PowerView.RemoteConfiguration.Data
{
    /// <summary>
    /// The instrument's recorders. HarmonicsRecord is the general recorder's record type index for
    /// harmonics recording (GeneralRecorder.RecordType 2), not a recorder of its own.
    /// </summary>
    public enum RecorderType
    {
        None = 0,
        General = 1,
        HarmonicsRecord = 2,
        Inrush = 3,
        Waveform = 4,
        Transient = 5
    }
}
