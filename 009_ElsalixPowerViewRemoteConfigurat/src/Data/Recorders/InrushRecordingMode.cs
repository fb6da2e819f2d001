namespace Elsalix.PowerView.RemoteConfiguration.Data.Recorders
{
    /// <summary>
    /// How the inrush recorder measures the signal it triggers on and records; InrushRecorder
    /// keeps it as an int in TriggerMode.
    /// </summary>
    public enum InrushRecordingMode
    {
        HalfPeriodRms = 0
    }
}
