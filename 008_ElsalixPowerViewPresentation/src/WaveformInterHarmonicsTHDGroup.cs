/*
 * An internal group whose constructor adds two leaf groups, for Waveform_Ih and Waveform_IhTHD. It
 * is named from the InterHarmTHD group key and reuses the waveform harmonics small icon.
 */
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Presentation
{
    internal class WaveformInterHarmonicsTHDGroup : MultipleGroupNodeGroup
    {
        public WaveformInterHarmonicsTHDGroup()
        {
            AddNode(new QuantityLeafGroupNode(QuantityType.Waveform_Ih));
            AddNode(new QuantityLeafGroupNode(QuantityType.Waveform_IhTHD));
        }

        public override string GroupName
        {
            get { return Localization.GetGroupName("InterHarmTHD"); }
        }

        public override System.Drawing.Bitmap GroupIcon
        {
            get { return Localization.GetSmallIconWfHarmonics(); }
        }
    }
}
