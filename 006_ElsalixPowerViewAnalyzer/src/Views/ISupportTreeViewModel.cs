/*
 * Gives callers a command manager, a tree view control and a presentation model. It also offers
 * actions to show a properties form, refresh views for a data node, create a view snapshot and
 * start a new report.
 */
using Elsalix.PowerView.Controls;
using Elsalix.PowerView.PQ;
using Elsalix.PowerView.Presentation;

namespace Elsalix.PowerView.Analyzer.Views
{
    public interface ISupportTreeViewModel
    {
        ICommandManager CommandManager { get; }
        TreeViewAdv TreeView { get; }
        PresentationModel Model { get; }

        void ShowPropertiesForm();
        void RefreshViews(DataNode dataNode);
        ViewSnapshot CreateViewSnapshot();
        void CreateNewReport();
    }
}
