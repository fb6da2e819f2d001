/*
 * Adds the 690 variant's phase wiring decoding to the PQ110 structures by swapping in its own
 * record entry; PQ120Structs inherits it unchanged.
 */
using Elsalix.PowerView.Common;
using Elsalix.PowerView.Connections;
using Elsalix.PowerView.PQ;
using System;


namespace Elsalix.PowerView.Instrument
{
    internal class PQ110_690Structs : PQ110Structs
    {
        public override NativeData GetRecEntry()
        {
            return new PQ110_690RecEntry();
        }

        protected class PQ110_690RecEntry : PQ110RecEntry
        {
            protected override PhaseWiring GetPhaseWiring(IntermediateData pqIntermediateData)
            {
                // Only three-wire settings consult bits 12 to 15 of meastype. A value of 0, or any
                // unlisted value, gives FourWire, and 1 gives ThreeWire, so meastype 0x1003 yields
                // ThreeWire. Other wiring settings use the base result.
                if (pqIntermediateData.Settings.WiringConfiguration == WiringConfiguration.ThreeWire)
                {
                    switch ((this.REC_ENTRY_PP.meastype >> 12) & 0x0F)
                    {
                        case 0:
                            return Elsalix.PowerView.PQ.PhaseWiring.FourWire;

                        /// 4 Wiring Open 3 Phase wiring in S690 instrument
                        case 1:
                            return Elsalix.PowerView.PQ.PhaseWiring.ThreeWire;

                        default:
                            return PhaseWiring.FourWire;
                    }
                }

                return base.GetPhaseWiring(pqIntermediateData);
            }
        }
    }
}
