using Elsalix.PowerView.Connections;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Instrument
{
    internal class PQ110Parser : PQ100Parser
    {
        /// <summary>
        /// Parser constructor
        /// </summary>
        /// <param name="instProps"></param>
        /// <param name="port"></param>
        public PQ110Parser(InstrumentProperties instProps, PortWrapper port)
            : base(instProps, port)
        {
        }

        /// <summary>
        /// Set up structs.
        /// </summary>
        protected override void InitializeNativeData()
        {
            parserStructs = new PQ110Structs();
        }

        /// <summary>
        /// Circular records may hold a middle record end block between intervals.
        /// </summary>
        protected override void TransitionRecordIPEN50160Started()
        {
            // Non-circular records, or circular ones whose intervals are all read, take the plain
            // base transition.
            if (!IsCircularIntervalPending())
            {
                base.TransitionRecordIPEN50160Started();
                return;
            }

            INativeData middleRecEnd = parserStructs.GetCircularEN50160IpMiddleRecEnd();
            // The base transition runs only if the middle end block was consumed or its cookie was
            // absent; otherwise the method returns and waits for more data.
            if (ParseCircularMiddleRecEnd(middleRecEnd))
            {
                base.TransitionRecordIPEN50160Started();
            }
        }

        /// <summary>
        /// Circular records may hold a middle record end block between intervals.
        /// </summary>
        protected override void TransitionRecordIPextStarted()
        {
            if (!IsCircularIntervalPending())
            {
                base.TransitionRecordIPextStarted();
                return;
            }

            INativeData middleRecEnd = parserStructs.GetCircularIpMiddleRecEnd();
            if (ParseCircularMiddleRecEnd(middleRecEnd))
            {
                base.TransitionRecordIPextStarted();
            }
        }

        #region Private methods

        /// <summary>
        /// Returns true if a circular record still expects more intervals.
        /// </summary>
        private bool IsCircularIntervalPending()
        {
            // Once a middle end block has been parsed, the current interval is counted as one
            // further along.
            int sampleNo = stateData.currentSampleNo;
            if (stateData.circularMiddleRecEndParsed)
            {
                sampleNo++;
            }

            // E.g. 10 intervals with sampleNo 9 after a parsed middle block gives 10, so no more
            // intervals are pending.
            return pqIntermediateData.Properties.IsRecordCircular
                && sampleNo < (int)pqIntermediateData.Properties.NumberOfIntervals;
        }

        /// <summary>
        /// Parses the middle record end block. Returns true if parsing may continue with the base transition.
        /// </summary>
        private bool ParseCircularMiddleRecEnd(INativeData middleRecEnd)
        {
            // Cookie errors come back as results instead of exceptions, so a missing block is not
            // fatal.
            ParserResult result = middleRecEnd.GetParserResult(ParserExceptionHandling.ThrowAllExceptCookie,
                                                               receiveBuffer,
                                                               stateData,
                                                               pqIntermediateData,
                                                               pqDataSingleRecord);

            if (result == ParserResult.Success)
            {
                // After a middle block the parser continues in the extended interval state.
                State = ParserState.RecordIPextStarted;
                stateData.circularMiddleRecEndParsed = true;
                return true;
            }

            // A missing cookie means no middle block is present and parsing continues;
            // not-enough-data and other results stop it.
            return result == ParserResult.CookieNotFound;
        }

        #endregion
    }
}
