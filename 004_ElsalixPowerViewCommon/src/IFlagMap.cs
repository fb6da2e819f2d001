namespace Elsalix.PowerView.Common
{
    /// <summary>
    /// Maps a bit combination (From) to a value (To); used by <see cref="FlagsMapper"/> and
    /// <see cref="FlagsToMessageMapper"/>.
    /// </summary>
    public interface IFlagMap<T>
    {
        uint From { get; }
        T To { get; }
    }
}
