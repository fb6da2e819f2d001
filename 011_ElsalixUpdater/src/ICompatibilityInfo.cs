namespace Elsalix.Updater
{
    /// <summary>
    /// A named vendor or architecture; a neutral one is compatible with any other.
    /// </summary>
    public interface ICompatibilityInfo
    {
        string Name { get; }

        bool IsNeutral { get; }

        bool IsCompatibleWith(ICompatibilityInfo other);
    }
}
