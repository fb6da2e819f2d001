using Elsalix.PowerView.Connections;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Instrument
{
    public class PQ110_690InstrumentProperties : PQ110InstrumentProperties
    {
        /// <summary>
        /// Return instance of parser for new PQ110_690
        /// </summary>
        /// <param name="portWrapper"></param>
        /// <returns></returns>
        internal override IParser GetParser(PortWrapper portWrapper)
        {
            return new PQ110_690Parser(this, portWrapper);
        }
    }
}
