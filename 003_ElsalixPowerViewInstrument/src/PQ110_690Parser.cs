using Elsalix.PowerView.Connections;

namespace Elsalix.PowerView.Instrument
{
    internal class PQ110_690Parser : PQ110Parser
    {
        /// <summary>
        /// Parser constructor
        /// </summary>
        /// <param name="instProps"></param>
        /// <param name="port"></param>
        public PQ110_690Parser(InstrumentProperties instProps, PortWrapper port)
            : base(instProps, port)
        {
        }

        /// <summary>
        /// Set up structs.
        /// </summary>
        protected override void InitializeNativeData()
        {
            parserStructs = new PQ110_690Structs();
        }
    }
}
