// Stand-in for the LCD simulator's Remoting and DeviceManager namespaces (maker's separate
// program). DummyCommListener imports both and uses none of their types, so each namespace only
// needs to exist.

namespace Remoting
{
    /// <summary>
    /// Gives the Remoting namespace a type so that it can be imported.
    /// </summary>
    public static class RemotingNamespace
    {
    }
}

namespace DeviceManager
{
    /// <summary>
    /// Gives the DeviceManager namespace a type so that it can be imported.
    /// </summary>
    public static class DeviceManagerNamespace
    {
    }
}
