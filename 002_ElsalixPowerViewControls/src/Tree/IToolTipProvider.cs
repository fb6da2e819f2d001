namespace Elsalix.PowerView.Controls
{
    /// <summary>
    /// Gives the tool tip text of a node of a <see cref="TreeViewAdv"/>; null shows no tip.
    /// </summary>
    public interface IToolTipProvider
    {
        string GetToolTip(TreeNodeAdv node);
    }
}
