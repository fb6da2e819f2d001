namespace Elsalix.PowerView.Controls
{
    /// <summary>
    /// How many nodes of a <see cref="TreeViewAdv"/> can be selected at once.
    /// </summary>
    public enum TreeSelectionMode
    {
        Single,
        Multi,
        /// <summary>
        /// Several nodes, all children of one parent.
        /// </summary>
        MultiSameParent
    }

    /// <summary>
    /// Where dragged nodes would go relative to the node under the mouse.
    /// </summary>
    public enum NodePosition
    {
        Inside,
        Before,
        After
    }
}
