namespace Elsalix.PowerView.Controls
{
    /// <summary>
    /// Marks a holder of values computed once per layout and reused while drawing.
    /// </summary>
    internal interface IPrecalculated
    {
    }
}
