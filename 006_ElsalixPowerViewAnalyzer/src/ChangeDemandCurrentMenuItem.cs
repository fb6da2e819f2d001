/*
 * Offers the calculation settings of a current TDD channel as a tree context-menu action. A node
 * qualifies if it is a current TDD channel, or if it is a group whose first child is one. On
 * click, a settings dialog opens, filled from the owning record's properties. Only when the user
 * confirms and the values actually change are they written back to the record and the TDD channel
 * rebuilt. The views are then told to recreate the tree nodes without recalculating measurements.
 */
namespace Elsalix.PowerView.Analyzer
{
    using Elsalix.PowerView;
    using Elsalix.PowerView.Analyzer.Views;
    using Elsalix.PowerView.Common;
    using Elsalix.PowerView.Presentation;
    using Elsalix.PowerView.PQ;
    using System;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    class ChangeDemandCurrentMenuItem : NodeMenuItem
    {
        #region Initialization
        public ChangeDemandCurrentMenuItem(ISupportTreeViewModel dataExplorer)
            : base(dataExplorer)
        {
        }
        #endregion

        #region Supported Nodes
        public override bool SupportsNode(DataNode dataNode)
        {
            // Visibility rests on the same lookup the click handler uses, so the item shows
            // exactly when a click can find a channel.
            PQChannel tddChannel = GetTDDChannelForThisNode(dataNode);
            if (tddChannel == null)
            {
                return false;
            }
            return true;
        }
        
        /// <summary>
        /// Returns the channel whose quantity type is CurrentTDD, or null for anything else,
        /// including nodes with no data.
        /// </summary>
        PQChannel GetTDDChannelForThisNode(DataNode dataNode)
        {
            // If TDD Data Node is selected than we need to use channel
            if (dataNode.DataNodeType == DataNodeType.Group)
            {
                // Only the first child of a group is checked. An empty group yields null here and
                // is rejected on the next line.
                dataNode = dataNode.GetAllChildren().FirstOrDefault();
            }
            if (dataNode == null || dataNode.ActualData == null)
            {
                return null;
            }

            // Check if we support this node
            PQChannel channel = dataNode.ActualData as PQChannel;

            // Only TDD channels
            if (channel == null || channel.QuantityInfo.QuantityType != QuantityType.CurrentTDD)
            {
                return null;
            }
            return channel;
        }

        public override bool SupportsNullNode()
        {
            return false;
        }
        #endregion

        #region Menu Configuration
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
                return Localization.GetString("MenuItemTDDCalculationSettings");
            }
        }

        public override Image MenuItemImage
        {
            get
            {
                return null;
            }
        }
        #endregion

        #region Command
        protected override void MenuItemClickedEventHandler(object sender, EventArgs e)
        {
            // The action works on the primary selected node, not on the node the menu was built
            // for. A node that does not resolve to a TDD channel ends the action silently.
            DataNode dataNode = this.treeView.SelectedNode.DataNode;
            if (dataNode == null)
            {
                return;
            }
            PQChannel tddChannel = GetTDDChannelForThisNode(dataNode);
            if (tddChannel == null)
            {
                return;
            }

            // The record that holds the TDD settings is two levels above the channel: the
            // channel's parent record, then that record's single-record owner.
            PQDataSingleRecord record = tddChannel.ParentRecord.ParentPQDataSingleRecord;
            var recProp = record.PQRecordProperties;
            var settings = new GetIDemSettingsForm.IDemSettings(
                recProp.UserSpecifiedTDDCurrent, recProp.TDDAverageCurrent); // init from existing settings

            using (var settingsDialog = new GetIDemSettingsForm(settings))
            {
                var dialogResult = settingsDialog.ShowDialog();
                // Only Cancel aborts; any other dialog result goes on to read back the settings.
                if (dialogResult == DialogResult.Cancel)
                {
                    return;
                }
                settings = settingsDialog.Settings;
                // Comparing against the stored values skips the channel rebuild and view refresh
                // when the user confirmed without changing anything.
                if (recProp.UserSpecifiedTDDCurrent != settings.UseCustomCurrentValue || 
                    recProp.TDDAverageCurrent != settings.CustomCurrent)
                {
                    recProp.UserSpecifiedTDDCurrent = settings.UseCustomCurrentValue;
                    recProp.TDDAverageCurrent = settings.CustomCurrent;
                    // The rebuild reads the two properties set just above, so they must be
                    // assigned before this call.
                    PQDataManager.AddTDDChannel(record, false);

                    // The impact flags ask the views to rebuild the tree nodes while keeping the
                    // existing measurement results.
                    SettingsHelper<ViewOptions>.Current.Display.NotifyViews(
                        ChangedDataImpact.RecreateNodesAndRefreshTreeView | ChangedDataImpact.DontRecalculateMeasurements);
                }
            }
        }
        #endregion
    }
}
