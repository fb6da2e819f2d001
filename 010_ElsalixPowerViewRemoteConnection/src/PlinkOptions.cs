using System;
using System.Text;
using Elsalix.PowerView.RemoteConnection.Plink;

namespace Elsalix.PowerView.RemoteConnection
{
    /// <summary>
    /// SSH tunnel settings, saved with the connection options.
    /// </summary>
    [Serializable]
    public class PlinkOptions : IPlinkOptions
    {
        private string _server = "";
        public string Server
        {
            get { return _server; }
            set { _server = value; }
        }

        private int _sshPort = 22;
        public int SshPort
        {
            get { return _sshPort; }
            set { _sshPort = value; }
        }

        private string _userName = "";
        public string UserName
        {
            get { return _userName; }
            set { _userName = value; }
        }

        private string _password = "";
        public string Password
        {
            get { return _password; }
            set { _password = value; }
        }

        private int _localForwardListenPort = 7780;
        public int LocalForwardListenPort
        {
            get { return _localForwardListenPort; }
            set { _localForwardListenPort = value; }
        }

        private int _localForwardDestinationPort = 80;
        public int LocalForwardDestinationPort
        {
            get { return _localForwardDestinationPort; }
            set { _localForwardDestinationPort = value; }
        }

        private int _remoteForwardListenPort = 7781;
        public int RemoteForwardListenPort
        {
            get { return _remoteForwardListenPort; }
            set { _remoteForwardListenPort = value; }
        }

        private int _remoteForwardDestinationPort = 7781;
        public int RemoteForwardDestinationPort
        {
            get { return _remoteForwardDestinationPort; }
            set { _remoteForwardDestinationPort = value; }
        }

        /// <summary>
        /// Verbose (-v) so that plink prints the forwarding lines PlinkManager waits for; no shell
        /// (-N), only the two forwards. User and password are left out when not set.
        /// </summary>
        public string GetParameters()
        {
            var sb = new StringBuilder("-ssh -v -N");
            sb.AppendFormat(" -P {0}", SshPort);
            if (!string.IsNullOrEmpty(UserName))
                sb.AppendFormat(" -l {0}", UserName);
            if (!string.IsNullOrEmpty(Password))
                sb.AppendFormat(" -pw {0}", Password);
            sb.AppendFormat(" -L {0}:{1}:{2}", LocalForwardListenPort, Server, LocalForwardDestinationPort);
            sb.AppendFormat(" -R {0}:127.0.0.1:{1}", RemoteForwardListenPort, RemoteForwardDestinationPort);
            sb.AppendFormat(" {0}", Server);
            return sb.ToString();
        }

        /// <summary>
        /// Points a server URL at the local end of the tunnel, keeping its path:
        /// http://host/PQ/ becomes http://127.0.0.1:LocalForwardListenPort/PQ/.
        /// </summary>
        public string InjectHost(string url)
        {
            var builder = new UriBuilder(url);
            builder.Host = "127.0.0.1";
            builder.Port = LocalForwardListenPort;
            return builder.Uri.ToString();
        }
    }
}
