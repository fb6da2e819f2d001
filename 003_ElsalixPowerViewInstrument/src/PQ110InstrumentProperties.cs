using Elsalix.PowerView.Connections;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Instrument
{
    /// <summary>
    /// Adds stop requests and remote configuration on top of the PQ100 properties.
    /// </summary>
    public class PQ110InstrumentProperties : PQ100InstrumentProperties
    {
        /// <summary>
        /// Returns true if instrument supports Stop result
        /// </summary>
        public override bool SupportsStopRequest { get { return true; } }

        /// <summary>
        /// Should be overridden by parsable instruments to return true
        /// </summary>
        public override bool SupportsRemoteConfiguration { get { return true; } }

        /// <summary>
        /// Return instance of parser for new PQ110
        /// </summary>
        /// <param name="portWrapper"></param>
        /// <returns></returns>
        internal override IParser GetParser(PortWrapper portWrapper)
        {
            return new PQ110Parser(this, portWrapper);
        }
    }
}
