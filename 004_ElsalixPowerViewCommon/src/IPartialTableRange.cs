namespace Elsalix.PowerView.Common
{
    /// <summary>
    /// A rectangle of cells in a table; all bounds are inclusive.
    /// </summary>
    public interface IPartialTableRange
    {
        int StartRow { get; }
        int EndRow { get; }
        int StartCol { get; }
        int EndCol { get; }
    }
}
