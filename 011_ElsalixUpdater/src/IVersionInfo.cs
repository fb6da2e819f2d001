namespace Elsalix.Updater
{
    /// <summary>
    /// A version number with the vendor and architecture it is built for.
    /// </summary>
    public interface IVersionInfo
    {
        string Version { get; }

        ICompatibilityInfo Vendor { get; }

        ICompatibilityInfo Architecture { get; }

        bool IsCompatibleWith(IVersionInfo other);

        bool IsNewerThan(IVersionInfo other);
    }
}
