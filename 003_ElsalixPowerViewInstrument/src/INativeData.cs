using Elsalix.PowerView.Connections;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Instrument
{
    /// <summary>
    /// One binary block of a download: reads it from the receive buffer into the record.
    /// </summary>
    internal interface INativeData
    {
        ParserResult GetParserResult(ParserExceptionHandling parserExceptionHandling, BinaryQueue receiveBuffer, StateData stateData, IntermediateData pqIntermediateData, PQDataSingleRecord pqDataSingleRecord);
    }
}
