// Stand-in for the UPnP NAT helper, which adds and removes port mappings on the router through
// Windows' UPnP NAT service. Here no UPnP router answers: there are no mappings to read, and
// adding or removing one fails. Only what Elsalix.PowerView.Connections calls is here.
using System;

/// <summary>
/// Port mappings of the UPnP router in front of this machine.
/// </summary>
public static class UPnPNATHelper
{
    /// <summary>
    /// The router's static port mappings; null when no UPnP router was found.
    /// </summary>
    public static object StaticPortMappings
    {
        get { return null; }
    }

    public static bool Add(int externalPort, string protocol, int internalPort, string internalClient, bool enabled, string description)
    {
        throw new InvalidOperationException("No UPnP router found");
    }

    public static void Remove(int externalPort, string protocol)
    {
        throw new InvalidOperationException("No UPnP router found");
    }
}
