using System.Collections.Generic;
using System.Linq;
using Elsalix.PowerView.Presentation;

namespace Elsalix.PowerView.Analyzer.Views
{
    /// <summary>
    /// Base for views that show several data nodes together: given the record, they show every
    /// checked child node whose data they support.
    /// </summary>
    public abstract class MultipleView : View
    {
        public override bool CanDisplayMultipleNodes
        {
            get { return true; }
        }

        public override void Update(IDataNodeView dataNode)
        {
            UpdateMultiple(GetSupportedNodes(dataNode));
        }

        /// <summary>
        /// Shows the given nodes at once, whatever the view would otherwise postpone.
        /// </summary>
        public virtual void UpdateImmediately(IEnumerable<IDataNodeView> dataNodes)
        {
            UpdateMultiple(dataNodes);
        }

        public abstract void UpdateMultiple(IEnumerable<IDataNodeView> dataNodes);

        /// <summary>
        /// The checked child nodes of the record, in tree order, that this view supports.
        /// </summary>
        protected List<IDataNodeView> GetSupportedNodes(IDataNodeView recordDataNode)
        {
            return recordDataNode.GetSelectedChildViews().Where(node => IsDataSupported(node.DataNodeType)).ToList();
        }
    }
}
