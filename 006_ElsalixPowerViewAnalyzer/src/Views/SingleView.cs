/*
 * Base for views that show one data node at a time; Clear does nothing here.
 */
namespace Elsalix.PowerView.Analyzer.Views
{
    using System.Windows.Forms;

    public abstract class SingleView : View
    {
        public override bool CanDisplayMultipleNodes
        {
            get { return false; }
        }

        public override void Clear()
        {
        }
    }
}
