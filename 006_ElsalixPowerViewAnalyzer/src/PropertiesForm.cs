using System.Windows.Forms;
using Elsalix.PowerView.Analyzer.Views;
using Elsalix.PowerView.Presentation;

namespace Elsalix.PowerView.Analyzer
{
    /// <summary>
    /// Tool window beside the data tree that shows the properties of the selected node.
    /// </summary>
    public class PropertiesForm : BaseToolbar
    {
        private readonly PropertiesView _propertiesView;

        public PropertiesForm()
        {
            _propertiesView = new PropertiesView();
            Control grid = _propertiesView.GetDefaultGuiControl();
            grid.Dock = DockStyle.Fill;
            Controls.Add(grid);
            Text = _propertiesView.Text;
            Name = "PropertiesForm";
        }

        /// <summary>
        /// Null clears the grid.
        /// </summary>
        public void UpdateView(IDataNodeView dataNode)
        {
            _propertiesView.Update(dataNode);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _propertiesView.Dispose();
            base.Dispose(disposing);
        }
    }
}
