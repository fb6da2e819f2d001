namespace Elsalix.PowerView.Instrument
{
    /// <summary>
    /// Trigger source flags in bits 3..0 of a PQ110 waveform record's trigSel word: a level
    /// (limit) trigger and a slope (direction) trigger. The bit positions are inferred from the
    /// mask the caller applies; bits 15..4 hold the trigger channel.
    /// </summary>
    internal enum REC_TRIG_SEL : ushort
    {
        WF_TRIG_LIMIT = 0x0001,
        WF_TRGI_DIR = 0x0002
    }
}
