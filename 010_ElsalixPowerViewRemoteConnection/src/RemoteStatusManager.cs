/*
 * Builds a fixed set of five network nodes (computer, router, server, instrument and
 * instrument-to-server) and the server notifier, then exposes them through typed properties and a
 * name-keyed indexer. Each node gets a reference back to this manager, so nodes can reach the TCP
 * manager, the notifier and each other through it. Disposing the manager disposes every registered
 * node and then stops the notifier.
 */
using System;
using System.Collections.Generic;
using Elsalix.PowerView.Connections;

namespace Elsalix.PowerView.RemoteConnection
{
    public class RemoteStatusManager : IRemoteStatusManager, IDisposable
    {
        #region fields
        private readonly NetworkNodeComputer _computer;
        private readonly NetworkNodeRouter _router;
        private readonly NetworkNodeServer _server;
        private readonly NetworkNodeInstrument _instrument;
        private readonly NetworkNodeInstrumentToServer _instToServer;
        /// <summary>
        /// Keyed by each node's Name; this is the table the NodeIndexer reads from.
        /// </summary>
        private Dictionary<string, INetworkNode> _nodes = new Dictionary<string, INetworkNode>();
        private NodeIndexer _indexer;
        private readonly ITcpConnectionManager _tcpManager;
        private readonly IServerNotifier _serverNotifier;
        #endregion
        #region properties

        public INetworkNode Computer
        {
            get { return _computer; }
        }

        public INetworkNode Router
        {
            get { return _router; }
        }

        public INetworkNode Server
        {
            get { return _server; }
        }

        public INetworkNode Instrument
        {
            get { return _instrument; }
        }

        public INetworkNode InstrumentToServer
        {
            get { return _instToServer; }
        }


        public NodeIndexer Nodes
        {
            get { return _indexer; }
        }

        public ITcpConnectionManager Manager
        {
            get { return _tcpManager; }
        }

        public IServerNotifier ServerNotifier
        {
            get { return _serverNotifier; }
        }

        #endregion properties

        #region constructors

        public RemoteStatusManager(ITcpConnectionManager tcpManager, Func<IServerNotifier> srvNotifierFactory, IRemoteServerConfiguration config)
        {
            // Nodes receive this manager before the foreach below fills the dictionary, so a
            // lookup through Nodes from inside a node constructor would find no entries.
            _indexer = new NodeIndexer(this);
            _tcpManager = tcpManager;
            // The factory is invoked once; the notifier it returns is stopped when the manager is
            // disposed.
            _serverNotifier = srvNotifierFactory();
            _computer = new NetworkNodeComputer(this);
            _router = new NetworkNodeRouter(this);
            _server = new NetworkNodeServer(this);
            _instrument = new NetworkNodeInstrument(this);
            _instToServer = new NetworkNodeInstrumentToServer(this);
            // all connections should be defined here
            foreach (var node in new INetworkNode[] { _computer, _router, _server, _instrument, _instToServer })
            {
                // Dictionary.Add throws if two nodes report the same Name, so node names must be
                // distinct.
                _nodes.Add(node.Name, node);
            }
        }
        #endregion constructors

        #region IDispose implementation
        ~RemoteStatusManager()
        {
            // destructor calls Dispose
            Dispose(false);
        }
        private bool _disposed;
        /// <summary>
        /// Cleanup runs only when disposing is true and not yet disposed; the finalizer path just
        /// sets the flag. An exception from any node or from Stop is swallowed, ending the rest of
        /// that cleanup.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            try
            {
                if (disposing && !_disposed)
                {
                    // Free other state (managed objects).
                    foreach (var node in _nodes.Values)
                    {
                        node.Dispose();
                    }
                    _serverNotifier.Stop();
                }
            }
            catch
            {
            }
            // Set on every path, so a second Dispose call does nothing.
            _disposed = true;
        }

        public void Dispose()
        {
            // implement IDisposable - NOTE: only called when initiated by callers
            Dispose(true);
        }

        #endregion

        public class NodeIndexer
        {
            private readonly RemoteStatusManager _parent;

            public RemoteStatusManager Parent
            {
                get { return _parent; }
            }

            public NodeIndexer(RemoteStatusManager parent)
            {
                _parent = parent;
            }

            /// <summary>
            /// Throws KeyNotFoundException for a name that is not registered.
            /// </summary>
            public INetworkNode this[string index]
            {
                get { return _parent._nodes[index]; }
            }
        }
    }
}
