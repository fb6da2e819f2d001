namespace Elsalix.PowerView.Presentation
{
    /// <summary>
    /// How the program reaches the internet: directly, through the system's proxy, or through the
    /// proxy host and port given in the settings.
    /// </summary>
    public enum ProxyType
    {
        None,
        System,
        Custom,
    }
}
