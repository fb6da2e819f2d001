namespace Elsalix.PowerView.Controls
{
    /// <summary>
    /// How the mouse relates to a cell block of the <see cref="CustomGridView"/>.
    /// </summary>
    public enum CellState
    {
        Normal,
        MouseHover,
        MouseDown
    }
}
