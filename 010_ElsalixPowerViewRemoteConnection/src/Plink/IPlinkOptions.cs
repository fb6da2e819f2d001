namespace Elsalix.PowerView.RemoteConnection.Plink
{
    /// <summary>
    /// Tunnel settings: the local forward reaches the relay server's web service, the remote
    /// forward brings the instrument's connection from the server back to this computer.
    /// </summary>
    public interface IPlinkOptions
    {
        string Server { get; }
        int LocalForwardListenPort { get; set; }
        int LocalForwardDestinationPort { get; }
        int RemoteForwardListenPort { get; set; }
        int RemoteForwardDestinationPort { get; set; }

        /// <summary>
        /// Command line arguments for plink.
        /// </summary>
        string GetParameters();
    }
}
