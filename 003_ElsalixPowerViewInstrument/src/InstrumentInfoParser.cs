/*
 * Holds a settable PQInstrument and offers a Parse method that takes a BinaryQueue receive buffer
 * and returns a ParserResult.
 */
using Elsalix.PowerView.PQ;
using Elsalix.PowerView.Connections;

namespace Elsalix.PowerView.Instrument
{
    public class InstrumentInfoParser
    {
        private PQInstrument _instrument = null;
        public PQInstrument Instrument
        {
            get { return _instrument; }
            set { _instrument = value; }
        }
        public ParserResult Parse(BinaryQueue receiveBuffer)
        {
            return ParserResult.DeserializationError;
        }
    }
}
