/*
 * PQ120 properties keep PQ110 behaviour, including stop request support, but disable remote
 * configuration and parse with PQ120Parser.
 */
using Elsalix.PowerView.Connections;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Instrument
{
    public class PQ120InstrumentProperties : PQ110InstrumentProperties
    {
        public override bool SupportsRemoteConfiguration { get { return false; } }

        internal override IParser GetParser(PortWrapper portWrapper)
        {
            return new PQ120Parser(this, portWrapper);
        }
    }
}
