using System.Collections.Generic;
using Elsalix.PowerView.RemoteConfiguration.Data;

namespace Elsalix.PowerView.RemoteConfiguration.Rules
{
    /// <summary>
    /// The command set for one firmware family, grouped by task, all working on one RemoteData.
    /// </summary>
    public interface IProtocolPackage
    {
        RemoteData RemoteData { get; }

        IEnumerable<IRemoteProtocol> GetQueryProtocols();

        IEnumerable<IRemoteProtocol> GetUpdateProtocols();

        IEnumerable<IRemoteProtocol> GetStartProtocols();

        IEnumerable<IRemoteProtocol> GetStopProtocols();

        IEnumerable<IRemoteProtocol> GetTriggerProtocols();

        IEnumerable<IRemoteProtocol> GetRecorderStatusProtocols();

        IEnumerable<IRemoteProtocol> GetClearMemoryProtocols();

        IEnumerable<RecorderType> GetSupportedRecorders();
    }
}
