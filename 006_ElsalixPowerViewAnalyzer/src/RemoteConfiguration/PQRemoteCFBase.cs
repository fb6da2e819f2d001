/*
 * Fixes the configuration form's data type to RemoteData and adds no behavior of its own.
 */
using Elsalix.PowerView.Presentation;

using Elsalix.PowerView.RemoteConfiguration.Data;
using Elsalix.PowerView.Common;

namespace Elsalix.PowerView.Analyzer.RemoteConfiguration
{
    public class PQRemoteCFBase : BaseRemoteConfigForm<RemoteData>
    {
        public PQRemoteCFBase()
            : base()
        {
        }
    }
}
