/*
 * A tree data node of type ViewSnapshotUnsaved. Its label is the localized UnsavedAnnotations text
 * in square brackets, built once in a static field, and assigning Text has no effect.
 */
using Elsalix.PowerView.Presentation.Properties;

namespace Elsalix.PowerView.Presentation
{
    public class CurrentSnapshotActiveNode : DataNode
    {
        private static readonly string _txt = "[" + Localization.GetString("UnsavedAnnotations") + "]";

        public CurrentSnapshotActiveNode() : base(DataNodeType.ViewSnapshotUnsaved, null)
        {
        }

        public override string Text
        {
            get { return _txt; }
            set { }
        }
    }
}
