/*
 * A group node for data nodes of type ViewSnapshot, named from the ViewSnapshots group key and
 * using the snapshot icon.
 */
using System.Drawing;

namespace Elsalix.PowerView.Presentation
{
    public class ViewSnapshotsGroup : NodeTypeGroupNode
    {
        public ViewSnapshotsGroup() : base(DataNodeType.ViewSnapshot)
        {
        }

        public override string GroupName
        {
            get { return Localization.GetGroupName("ViewSnapshots"); }
        }

        public override Bitmap GroupIcon
        {
            get { return Localization.GetSmallIconViewSnapshots(); }
        }

        /// <summary>
        /// Overridden to do nothing, so the base removal of empty group nodes never runs for this
        /// group.
        /// </summary>
        public override void RemoveEmptyGroupNodes() {}
    }
}
