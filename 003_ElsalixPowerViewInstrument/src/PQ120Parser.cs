using Elsalix.PowerView.Connections;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Instrument
{
    /// <summary>
    /// Parses like the PQ110_690 but with PQ120 structs.
    /// </summary>
    internal class PQ120Parser : PQ110_690Parser
    {
        /// <summary>
        /// Parser constructor
        /// </summary>
        /// <param name="instProps"></param>
        /// <param name="port"></param>
        public PQ120Parser(InstrumentProperties instProps, PortWrapper port)
            : base(instProps, port)
        {
        }

        /// <summary>
        /// Set up structs.
        /// </summary>
        protected override void InitializeNativeData()
        {
            // Called by the base parser to choose the native struct set; PQ120Structs adds nothing
            // to PQ110_690Structs.
            parserStructs = new PQ120Structs();
        }
    }
}
