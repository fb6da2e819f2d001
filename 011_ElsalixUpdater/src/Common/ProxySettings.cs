/*
 * Holds the proxy choice for reaching the update server and turns it into an IWebProxy for web
 * requests. Through SettingsHelper, Current gives one shared instance, and XmlSerializer reads its
 * public read-write properties from Proxy.config and writes them back there. The file sits in the
 * folder that UserFolders gives for the \Elsalix\PowerView path. GetWebProxy switches on
 * ProxyType: the system proxy with the current user's credentials, a custom host and port with an
 * optional name and password, or otherwise a proxy with no address. Credentials go in through
 * SetProxyCredentials and come out through GetProxyCredentials, and both turn null into an empty
 * string.
 */
using System;
using System.Net;
using System.Xml.Serialization;
using Elsalix.PowerView.Presentation;
using Elsalix.Updater;

namespace Elsalix.PowerView.Common
{
    /// <summary>
    /// Proxy that PowerView and the Updater use for the update server, shared by both programs in
    /// one file.
    /// </summary>
    public class ProxySettings : SettingsHelper<ProxySettings>, IProxyInfo
    {
        /// <summary>
        /// Computed once, when the type is first used, so every instance returns the same path from
        /// DefaultFileName.
        /// </summary>
        static string fileName = UserFolders.GetApplicationDataPath(@"\Elsalix\PowerView") + @"\Proxy.config";

        public interface IProxyCredentials
        {
            string ProxyName { get; }
            string ProxyPwd { get; }
        }

        private class ProxyCredentials : IProxyCredentials
        {
            private readonly string _name;
            private readonly string _pwd;

            public ProxyCredentials(string name, string pwd)
            {
                _name = name ?? "";
                _pwd = pwd ?? "";
            }

            public string ProxyName { get { return _name; } }
            public string ProxyPwd { get { return _pwd; } }
        }

        /// <summary>
        /// Starts as the running program's version. Load replaces it with the value read from the
        /// file, and Save writes whatever it holds at that time.
        /// </summary>
        string _version = System.Windows.Forms.Application.ProductVersion;
        ProxyType _proxyType;
        string _proxyHost = "";
        string _proxyPort = "";
        bool _proxyPasswordNeeded;
        string _proxyName = "";
        string _proxyPwd = "";

        public override string DefaultFileName
        {
            get { return fileName; }
        }

        public override string Version
        {
            get { return _version; }
            set { _version = value; }
        }

        public ProxyType ProxyType
        {
            get { return _proxyType; }
            set { _proxyType = value; }
        }

        public string ProxyHost
        {
            get { return _proxyHost; }
            set { _proxyHost = value; }
        }

        public string ProxyPort
        {
            get { return _proxyPort; }
            set { _proxyPort = value; }
        }

        public bool ProxyPasswordNeeded
        {
            get { return _proxyPasswordNeeded; }
            set { _proxyPasswordNeeded = value; }
        }

        /// <summary>
        /// Stored for the file only; read through GetProxyCredentials.
        /// </summary>
        public string ProxyName
        {
            get { return _proxyName; }
            set { _proxyName = value; }
        }

        /// <summary>
        /// Stored for the file only; read through GetProxyCredentials.
        /// </summary>
        public string ProxyPwd
        {
            get { return _proxyPwd; }
            set { _proxyPwd = value; }
        }

        /// <summary>
        /// Returns a new read-only snapshot, so later changes to the settings don't reach an object
        /// already handed out.
        /// </summary>
        public IProxyCredentials GetProxyCredentials()
        {
            return new ProxyCredentials(_proxyName, _proxyPwd);
        }

        /// <summary>
        /// Maps null to an empty string, while the ProxyName and ProxyPwd setters store null as it
        /// is.
        /// </summary>
        public void SetProxyCredentials(string name, string pwd)
        {
            _proxyName = name ?? "";
            _proxyPwd = pwd ?? "";
        }

        public IWebProxy GetWebProxy()
        {
            switch (_proxyType)
            {
                case ProxyType.System:
                    IWebProxy systemProxy = WebRequest.GetSystemWebProxy();
                    // DefaultCredentials are those of the current Windows user, and they are sent
                    // if the system proxy asks for authentication.
                    systemProxy.Credentials = CredentialCache.DefaultCredentials;
                    return systemProxy;
                case ProxyType.Custom:
                    // A port that is no number throws here, and the request fails with it.
                    var customProxy = new WebProxy(_proxyHost, int.Parse(_proxyPort));
                    // Name and password are kept even when this flag is off, but they are then not
                    // sent.
                    if (_proxyPasswordNeeded)
                    {
                        customProxy.Credentials = new NetworkCredential(_proxyName, _proxyPwd);
                    }
                    return customProxy;
                default:
                    // A proxy without an address passes every request on directly.
                    return new WebProxy();
            }
        }
    }
}
