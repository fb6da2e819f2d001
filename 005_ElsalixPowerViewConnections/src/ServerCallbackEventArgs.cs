using System;

namespace Elsalix.PowerView.Connections
{
    /// <summary>
    /// Carries the kind of update the Elsalix server sent about the port mapping.
    /// </summary>
    public class ServerCallbackEventArgs : EventArgs
    {
        private readonly ResultType _type;

        public ResultType Type
        {
            get { return _type; }
        }

        public ServerCallbackEventArgs(ResultType type)
        {
            _type = type;
        }
    }
}
