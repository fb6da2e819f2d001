/*
 * Adds a new site from the tree's context menu when no node is selected. The command manager runs
 * the add, the new site's node is selected, and in-place renaming starts on it.
 */
using Elsalix.PowerView.Presentation;
using Elsalix.PowerView.Presentation.ModelCommands;
using System;
using System.Text;

namespace Elsalix.PowerView.Analyzer.Views
{
    class AddSiteMenuItem : NodeMenuItem
    {
        /// <summary>
        /// The item never appears for a specific node. SupportsNullNode makes it available only
        /// when the menu targets no node.
        /// </summary>
        public override bool SupportsNode(Elsalix.PowerView.Presentation.DataNode dataNode)
        {
            return false;
        }

        public override bool SupportsNullNode()
        {
            return true;
        }

        public override MenuGroupType MenuGroupType
        {
            get
            {
                return Elsalix.PowerView.Analyzer.MenuGroupType.Action;
            }
        }

        public override string MenuItemText
        {
            get 
            {
                return Localization.GetString("ContextMenuAddSite");
            }
        }

        public override System.Drawing.Image MenuItemImage
        {
            get 
            {
                return Elsalix.PowerView.Analyzer.Properties.Resources.nodeSite;
            }
        }

        protected override void MenuItemClickedEventHandler(object sender, EventArgs e)
        {
            // Add new site
            SiteAddCommand command = new SiteAddCommand(this.pqModel);
            // The command must run before the lookup below, because the lookup reads command.Site
            // to find the created site's node.
            this.dataExplorer.CommandManager.Execute(command);

            // Select added node
            treeView.SelectedNode = this.treeView.FindTreeNodeByDataNode(this.pqModel.FindNodeByActualData(command.Site));
            // Renaming starts on the node just selected, which is the newly added site.
            this.treeView.BeginNodeEdit();
        }

        public AddSiteMenuItem(ISupportTreeViewModel dataExplorer)
            : base(dataExplorer)
        { }
    }
}
