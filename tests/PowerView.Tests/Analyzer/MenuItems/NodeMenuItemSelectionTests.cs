/*
 * Checks which of the data explorer's node menu items offer themselves for made-up tree
 * selections, and what two of them do when clicked. Each test builds a PresentationModel and puts
 * the shared tree on a shown form before giving it the model. It then either sets the tree's
 * selection through Offered or sets its SelectedNode before clicking. Offered asks each item about
 * the first selected node and returns the short names of the items that accept it. Click wraps one
 * item in a context menu and clicks it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Elsalix.PowerView.Analyzer;
using Elsalix.PowerView.Analyzer.Views;
using Elsalix.PowerView.Controls;
using Elsalix.PowerView.PQ;
using Elsalix.PowerView.Presentation;
using PowerView.Tests.PQ;
using Xunit;

namespace PowerView.Tests.Analyzer
{
    /// <summary>
    /// The delete, colour, site, check, view snapshot and split items, and those that want a single
    /// selection, for made-up selections of the data explorer's tree.
    /// </summary>
    public class NodeMenuItemSelectionTests
    {
        /// <summary>
        /// Gives the menu items the tree and the model; the command manager and the view snapshot
        /// are null, and the other members do nothing.
        /// </summary>
        private class Explorer : ISupportTreeViewModel
        {
            public Explorer(TreeViewAdv tree, PresentationModel model) { TreeView = tree; Model = model; }
            public ICommandManager CommandManager { get { return null; } }
            public TreeViewAdv TreeView { get; private set; }
            public PresentationModel Model { get; private set; }
            public void ShowPropertiesForm() { }
            public void RefreshViews(DataNode dataNode) { }
            public ViewSnapshot CreateViewSnapshot() { return null; }
            public void CreateNewReport() { }
        }

        /// <summary>
        /// xUnit makes a new test class instance for each test, so each test gets its own tree.
        /// </summary>
        private readonly TreeViewAdv _tree = new TreeViewAdv { Dock = DockStyle.Fill };

        /// <summary>
        /// Returns the accepting items' type names without "MenuItem", space-separated in the order
        /// of items, for example "NodeDelete AddSubSite". The selection is set first because items
        /// can read the whole tree selection as well as the node passed, as the two-record merge
        /// case shows.
        /// </summary>
        private string Offered(IEnumerable<NodeMenuItem> items, params DataNode[] selected)
        {
            // The tree selects more than one node only by Ctrl+click; the selection is set as that leaves it.
            var selection = (List<TreeNodeAdv>)typeof(TreeViewAdv).GetField("_selection", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(_tree);
            // Cleared so that a previous call's selection does not carry over into this one.
            selection.Clear();
            foreach (DataNode node in selected)
                selection.Add(_tree.FindTreeNodeByDataNode(node));

            var names = new List<string>();
            // Only the first selected node is passed; with no selection the items are asked
            // through SupportsNullNode instead.
            foreach (NodeMenuItem item in items)
                if (selected.Length == 0 ? item.SupportsNullNode() : item.SupportsNode(selected[0]))
                    names.Add(item.GetType().Name.Replace("MenuItem", ""));
            return string.Join(" ", names);
        }

        [Fact]
        public void ItemsFollowTheNodeKindAndItsCheckedChildren()
        {
            // A site with an interval record of three voltage channels, and a site without records.
            var data = PQRecordFactory.CreateData(PQRecordFactory.CreateRecord(new DateTime(2024, 3, 1), 3, QuantityType.Voltage, Unit.Volts, (p, i) => 230));
            data.PQDataRecords[0].PQRecordProperties.MainType = RecordMainType.IP;
            // A second site with no records, so the expected items can be compared with the
            // record-bearing site.
            data.PQSites.Add(new PQSite { Name = "Empty" });
            var model = new PresentationModel(data);
            DataNode record = model.GetAllRecordNodes().Single();
            // The record's parent node is the site that holds it.
            DataNode site = record.Parent;
            DataNode channel = record.DataNodes[0];
            // A group with one channel inside the record, to compare with the group placed
            // directly under a site.
            DataNode group = record.AddNode(new DataNode(DataNodeType.Group, "Currents", null));
            group.AddNode(new DataNode(DataNodeType.LoggingData, "I1", null));
            DataNode snapshot = record.AddNode(new DataNode(DataNodeType.ViewSnapshot, "View", null));
            // The saved and unsaved snapshot nodes differ: the unsaved one offers neither delete
            // nor update.
            DataNode unsaved = record.AddNode(new DataNode(DataNodeType.ViewSnapshotUnsaved, "New view", null));
            // The root holds exactly the two sites, so the site that is not the record's is the
            // empty one.
            DataNode emptySite = model.Root.DataNodes.Single(n => n != site);
            DataNode siteGroup = emptySite.AddNode(new DataNode(DataNodeType.Group, "Loose", null));
            siteGroup.AddNode(new DataNode(DataNodeType.LoggingData, "I2", null));

            using (var form = new Form { ClientSize = new Size(300, 300) })
            {
                form.Controls.Add(_tree);
                form.Show();
                // The model is given only after the tree sits on the shown form, the order all
                // three tests keep.
                _tree.Model = model;
                var explorer = new Explorer(_tree, model);
                var items = new List<NodeMenuItem>
                {
                    new NodeDeleteMenuItem(explorer), new SetCustomColorMenuItem(explorer), new AddSiteMenuItem(explorer),
                    new AddSubSiteMenuItem(explorer), new SelectChildNodesMenuItem(explorer), new DeselectChildNodesMenuItem(explorer),
                    new AddViewSnapshotMenuItem(explorer), new UpdateViewSnapshotMenuItem(explorer), new SplitMenuItem(explorer)
                };
                // One checked channel leaves the record partly checked, so the site and the record
                // offer deselect as well as select, and snapshots can be added from it.
                channel.IsChecked = true;

                Assert.Equal("NodeDelete AddSubSite SelectChildNodes DeselectChildNodes", Offered(items, site));
                Assert.Equal("NodeDelete AddSubSite SelectChildNodes", Offered(items, emptySite));
                Assert.Equal("NodeDelete SelectChildNodes DeselectChildNodes AddViewSnapshot Split", Offered(items, record));
                Assert.Equal("NodeDelete SetCustomColor AddViewSnapshot", Offered(items, channel));
                // A group is deleted as channels of its record; outside a record there is nothing to delete.
                Assert.Equal("NodeDelete SelectChildNodes AddViewSnapshot", Offered(items, group));
                Assert.Equal("SelectChildNodes", Offered(items, siteGroup));
                Assert.Equal("NodeDelete SetCustomColor AddViewSnapshot UpdateViewSnapshot", Offered(items, snapshot));
                Assert.Equal("SetCustomColor AddViewSnapshot", Offered(items, unsaved));
                // With nothing selected and no active node, adding a site is the only item
                // offered.
                Assert.Equal("AddSite", Offered(items));
                // An active node lets a snapshot be added even when nothing is selected.
                _tree.ActiveDataNode = record;
                Assert.Equal("AddSite AddViewSnapshot", Offered(items));

                // Nothing checked in the record: no snapshot is added or updated from it.
                channel.IsChecked = false;
                // With no channel checked, the snapshot node loses the add and update snapshot
                // items.
                Assert.Equal("NodeDelete SetCustomColor", Offered(items, snapshot));
                Assert.Equal("AddSite", Offered(items));
            }
        }

        /// <summary>
        /// Single throws unless the item attached exactly one menu entry, so the click fails the
        /// test when the item is not enabled for the current selection.
        /// </summary>
        private static void Click(NodeMenuItem item)
        {
            var menu = new ContextMenuStrip();
            item.AttachEnabledItems(menu.Items);
            menu.Items.OfType<ToolStripMenuItem>().Single().PerformClick();
        }

        [Fact]
        public void SelectChildNodesChecksTheChannelsAndAnnouncesTheRecordAsChecked()
        {
            var model = new PresentationModel(PQRecordFactory.CreateData(PQRecordFactory.CreateRecord(new DateTime(2024, 3, 1), 3, QuantityType.Voltage, Unit.Volts, (p, i) => 230)));
            DataNode record = model.GetAllRecordNodes().Single();
            var announced = new List<string>();
            // Records the checked-list events in the order they are raised.
            model.NodeAddedToCheckedList += (s, e) => announced.Add("added " + e.DataNode.Text);
            model.NodeRemovedFromCheckedList += (s, e) => announced.Add("removed " + e.DataNode.Text);

            using (var form = new Form { ClientSize = new Size(300, 300) })
            {
                form.Controls.Add(_tree);
                form.Show();
                _tree.Model = model;
                // The selection is set through SelectedNode here, not through the private
                // selection list.
                _tree.SelectedNode = _tree.FindTreeNodeByDataNode(record);
                Click(new SelectChildNodesMenuItem(new Explorer(_tree, model)));

                Assert.True(record.DataNodes.All(n => n.IsChecked));
                // Exactly one announcement, for the record itself, and none for its separate
                // channels.
                Assert.Equal(new[] { "added " + record.Text }, announced);
            }
        }

        [Fact]
        public void ANewSubSiteTakesTheSitesCheckedRecordsOnly()
        {
            PQDataSingleRecord checkedRecord = PQRecordFactory.CreateRecord(new DateTime(2024, 3, 1), 3, QuantityType.Voltage, Unit.Volts, (p, i) => 230);
            PQDataSingleRecord uncheckedRecord = PQRecordFactory.CreateRecord(new DateTime(2024, 3, 2), 3, QuantityType.Voltage, Unit.Volts, (p, i) => 230);
            PQData data = PQRecordFactory.CreateData(checkedRecord);
            data.PQDataRecords.Add(uncheckedRecord);
            // Both records are put on the same site, the one the sub site will be added to.
            uncheckedRecord.PQRecordProperties.ActualSiteUsed = data.PQSites[0];
            var model = new PresentationModel(data);
            // Only the first record is checked.
            model.FindNodeByActualData(checkedRecord).IsChecked = true;

            using (var form = new Form { ClientSize = new Size(300, 300) })
            {
                form.Controls.Add(_tree);
                form.Show();
                _tree.Model = model;
                // The site's tree node is selected, so the sub site is added under it.
                _tree.SelectedNode = _tree.FindTreeNodeByDataNode(model.FindNodeByActualData(data.PQSites[0]));
                Click(new AddSubSiteMenuItem(new Explorer(_tree, model)));

                PQSubSite subSite = data.PQSites[0].PQSubSites.Single();
                Assert.Same(subSite, checkedRecord.PQRecordProperties.ActualSubSiteUsed);
                // The unchecked record keeps a sub site other than the new one.
                Assert.NotSame(subSite, uncheckedRecord.PQRecordProperties.ActualSubSiteUsed);
            }
        }

        [Fact]
        public void TwoSelectedRecordsAreMergedButNotRepairedShiftedRenamedOrReported()
        {
            // Built by hand: the record nodes carry no data, only their record type.
            var model = new PresentationModel();
            DataNode site = model.AddNode(new DataNode(DataNodeType.Site, "Site", new PQSite()));
            DataNode first = site.AddNode(new DataNode(DataNodeType.RecordIp, "First", null));
            DataNode second = site.AddNode(new DataNode(DataNodeType.RecordIp, "Second", null));

            using (var form = new Form { ClientSize = new Size(300, 300) })
            {
                form.Controls.Add(_tree);
                form.Show();
                _tree.Model = model;
                var explorer = new Explorer(_tree, model);
                var items = new List<NodeMenuItem>
                {
                    new MergeMenuItem(explorer), new RepairRecordMenuItem(explorer), new TimeShiftMenuItem(explorer),
                    new SplitMenuItem(explorer), new NodeRenameMenuItem(explorer), new ReportCreateFromViewsMenuItem(explorer)
                };

                // (With either record alone, all but merge are offered: see NodeMenuItemsTests.)
                Assert.Equal("Merge", Offered(items, first, second));
            }
        }
    }
}
