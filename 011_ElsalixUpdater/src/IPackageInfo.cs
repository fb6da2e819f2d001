namespace Elsalix.Updater
{
    /// <summary>
    /// A package on the update server: its ID, the account that reads it and how its release and
    /// file names are parsed into versions.
    /// </summary>
    public interface IPackageInfo
    {
        int ID { get; }

        string UserName { get; }

        string Pwd { get; }

        IVersionInfo ParseReleaseVersion(string releaseName);

        IVersionInfo ParseFileVersion(string fileName);
    }
}
