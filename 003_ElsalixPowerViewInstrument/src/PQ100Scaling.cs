namespace Elsalix.PowerView.Instrument
{
    /// <summary>
    /// PQ100 scaling: the base conversions with the PQ100 clamp table, the PQ100 interval flag
    /// layout and a decoder for the channel codes of alarm entries and waveform triggers.
    /// </summary>
    internal class PQ100Scaling : BaseScaling
    {
        public PQ100Scaling()
        {
            ChannelCodeParser = new PQ100ChannelCodeParser(this);
        }

        /// <summary>
        /// Called by BaseScaling on first use of ClampDataCalculator.
        /// </summary>
        protected override IClampDataCalculator GetClampDataCalculator()
        {
            return new PQ100ClampDataCalculator();
        }

        public override IIpFlagsParser GetIpFlagsParser()
        {
            return new PQ100Structs.PQ100IpFlagsParser();
        }
    }
}
