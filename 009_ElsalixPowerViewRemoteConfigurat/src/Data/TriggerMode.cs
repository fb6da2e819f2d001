namespace Elsalix.PowerView.RemoteConfiguration.Data
{
    /// <summary>
    /// Values of the int TriggerMode that the inrush, waveform and transient recorders hold.
    /// Auto is 0, the value each recorder starts with.
    /// </summary>
    public static class TriggerMode
    {
        public const int Auto = 0;
    }
}
