using Elsalix.PowerView.Connections;

namespace Elsalix.PowerView.Instrument
{
    /// <summary>
    /// Parses like the PQ92 but with PQ100 structs, and also reads the alarm table records that
    /// the PQ92 does not have.
    /// </summary>
    internal class PQ100Parser : PQ92Parser
    {
        /// <summary>
        /// Parser constructor
        /// </summary>
        /// <param name="instProps"></param>
        /// <param name="port"></param>
        public PQ100Parser(InstrumentProperties instProps, PortWrapper port)
            : base(instProps, port)
        {
        }

        /// <summary>
        /// Set up structs.
        /// </summary>
        protected override void InitializeNativeData()
        {
            parserStructs = new PQ100Structs();
        }

        /// <summary>
        /// Reads one REC_ALARM entry into the record; after an entry the state is kept, so the next
        /// call looks for another one.
        /// </summary>
        protected override ParserResult CheckForVAlarms(ParserExceptionHandling parserExceptionHandling, ParserState parserState)
        {
            NativeData recVAlarm = ((PQ100Structs)parserStructs).GetRecVAlarm();
            ParserResult parserResult = recVAlarm.GetParserResult(parserExceptionHandling, receiveBuffer,
                stateData, pqIntermediateData, pqDataSingleRecord);

            if (parserResult == ParserResult.Success)
            {
                State = parserState;
            }

            return parserResult;
        }
    }
}
