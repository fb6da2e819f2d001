namespace Elsalix.PowerView.RemoteConfiguration.Data
{
    /// <summary>
    /// Whether a recorder of the instrument is running (Recording) or none is (Waiting).
    /// </summary>
    public enum RecorderStatus
    {
        Waiting,
        Recording
    }
}
