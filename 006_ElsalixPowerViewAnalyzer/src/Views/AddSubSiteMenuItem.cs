/*
 * Adds a sub-site under a selected site node. The checked records directly under that site are
 * moved into the new sub-site. The site node is then expanded, the new sub-site is selected, and
 * in-place renaming starts.
 */
using Elsalix.PowerView.Presentation;
using System;
using System.Collections.Generic;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Analyzer.Views
{
    class AddSubSiteMenuItem : NodeMenuItem
    {
        public override bool SupportsNode(DataNode dataNode)
        {
            // Only nodes of type Site qualify; the null-node case is refused.
            return dataNode.DataNodeType == DataNodeType.Site;
        }

        public override bool SupportsNullNode()
        {
            return false;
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
                return Localization.GetString("ContextMenuAddSubSite");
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
            // Nothing happens without a primary selection or when its node holds no data.
            if (this.treeView.SelectedNode != null && this.treeView.SelectedNode.DataNode != null)
            {
                DataNode siteNode = this.treeView.SelectedNode.DataNode;
                // A Site node whose data is not a PQSite is ignored.
                PQSite site = siteNode.ActualData as PQSite;
                if (site != null)
                {
                    // Add new subsite
                    PQSubSite subSite = this.pqModel.PQDataManager.AddSubSiteToSite(site);

                    // Move checked records under site node to created sub-site
                    if (siteNode.HasRecordChildren == true)
                    {
                        // RecordFilter is the mask of every record type, so one GetDataNodes call
                        // selects them all.
                        const DataNodeType singleRecordOrCompundSiteRecord = DataNodeType.RecordFilter;
                        // Only the checked records of these types under the site move into the new
                        // sub-site; unchecked ones stay. Nodes whose data is not a PQDataSingleRecord
                        // are skipped.
                        List<DataNode> records = siteNode.GetDataNodes(singleRecordOrCompundSiteRecord);
                        foreach (DataNode rec in records)
                        {
                            PQDataSingleRecord pqRec = rec.ActualData as PQDataSingleRecord;
                            // Each checked record is reassigned one at a time through the data
                            // manager.
                            if (pqRec != null && rec.IsChecked)
                            {
                                pqModel.PQDataManager.SetRecordSubSite(pqRec, subSite);
                            }
                        }
                    }

                    // Select added node
                    this.treeView.FindTreeNodeByDataNode(siteNode).Expand();

                    // The sub-site is found through the model by its data object, which is the one
                    // AddSubSiteToSite returned. The parent is expanded first so the new tree node
                    // is visible.
                    this.treeView.SelectedNode = this.treeView.FindTreeNodeByDataNode(this.pqModel.FindNodeByActualData(subSite));
                    // Renaming starts on the newly selected sub-site node.
                    this.treeView.BeginNodeEdit();
                }
            }
        }

        public AddSubSiteMenuItem(ISupportTreeViewModel dataExplorer)
            : base(dataExplorer)
        { }
    }
}
