/*
 * Base class for context-menu items that act on data-explorer tree nodes. Subclasses declare which
 * nodes they support, including the case of no node. They reach the tree and presentation model
 * through the shared data explorer.
 */
namespace Elsalix.PowerView.Analyzer.Views
{
    using Elsalix.PowerView.Controls;
    using Elsalix.PowerView.Presentation;

    /// <summary>
    /// Menu item that acts on nodes of the data explorer tree.
    /// </summary>
    public abstract class NodeMenuItem : DynamicMenuItem
    {
        protected ISupportTreeViewModel dataExplorer;

        public NodeMenuItem(ISupportTreeViewModel dataExplorer)
        {
            this.dataExplorer = dataExplorer;
        }

        /// <summary>
        /// Decides whether the item is offered for a given node.
        /// </summary>
        public abstract bool SupportsNode(DataNode dataNode);

        /// <summary>
        /// Decides whether the item is offered when the menu targets no node.
        /// </summary>
        public abstract bool SupportsNullNode();

        /// <summary>
        /// Both accessors read through the data explorer on each call, so they follow whatever tree
        /// and model it currently exposes.
        /// </summary>
        protected TreeViewAdv treeView
        {
            get
            {
                return this.dataExplorer.TreeView;
            }
        }

        protected PresentationModel pqModel
        {
            get
            {
                return this.dataExplorer.Model;
            }
        }
    }
}
