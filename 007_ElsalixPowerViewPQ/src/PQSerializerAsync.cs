/*
 * Binds the generic background loader to PQData, and falls back to a PQSerializer when no
 * serializer is passed.
 */
using Elsalix.PowerView.Common;


namespace Elsalix.PowerView.PQ
{
    public class PQSerializerAsync : SerializerAsync<PQData>
    {
        public PQSerializerAsync(IPQSerializer<PQData> serializer) : base(serializer)
        {

        }

        public PQSerializerAsync() : this(new PQSerializer())
        {
        }
    }
}
