namespace Elsalix.PowerView.Common
{
    /// <summary>
    /// The side of a table page on which an arrow shows that the table continues on another page.
    /// </summary>
    public enum ContinueArrowType
    {
        Up,
        Down,
        Left,
        Right
    }
}
