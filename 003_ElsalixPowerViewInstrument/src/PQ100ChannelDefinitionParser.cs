/*
 * Parses PQ100 channel definitions with the base parser unchanged, passing the record settings and
 * lookup tables on to it.
 */
namespace Elsalix.PowerView.Instrument {
    using Elsalix.PowerView.Common;
    using Elsalix.PowerView.PQ;

    internal class PQ100ChannelDefinitionParser : BaseChannelDefinitionParser {
        public PQ100ChannelDefinitionParser(PQRecordSetting recordSettings, IQuantityLookupTables lookupTables)
            : base(recordSettings, lookupTables) {
        }
    }
}
