/*
 * Harmonics group for waveform records that holds only two leaf groups, voltage harmonics and
 * current harmonics, with no THD, TDD or per-phase split. It shares its name key with
 * HarmonicsTHDGroup but uses a waveform-specific icon.
 */
using System.Drawing;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Presentation
{
    class WaveformHarmonicsTHDGroup:MultipleGroupNodeGroup
    {
        public WaveformHarmonicsTHDGroup()
        {
            AddNode(new QuantityLeafGroupNode(QuantityType.VoltageHarmonic));
            AddNode(new QuantityLeafGroupNode(QuantityType.CurrentHarmonic));
            
        }
        public override string GroupName
        {
            get { return Localization.GetGroupName("HarmTHD"); }
        }

        public override Bitmap GroupIcon
        {
          get
          {
            return Localization.GetSmallIconWfHarmonics();
          }
        }
    }
}
