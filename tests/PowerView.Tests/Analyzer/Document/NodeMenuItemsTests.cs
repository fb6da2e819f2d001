/*
 * Checks which node menu items offer themselves for a site, an interval record, a waveform record,
 * a channel and an empty selection, on a small tree built by hand in a shown form. Explorer gives
 * the items the tree and the model through ISupportTreeViewModel; its other members do nothing or
 * return null. Enabled asks each item whether it supports the selected node, or a null selection,
 * and joins the names of those that do in list order.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Elsalix.PowerView.Analyzer;
using Elsalix.PowerView.Analyzer.Views;
using Elsalix.PowerView.Controls;
using Elsalix.PowerView.PQ;
using Elsalix.PowerView.Presentation;
using Xunit;

namespace PowerView.Tests.Analyzer
{
    public class NodeMenuItemsTests
    {
        /// <summary>
        /// The data explorer as the menu items see it: its tree and model.
        /// </summary>
        private class Explorer : ISupportTreeViewModel
        {
            public Explorer(TreeViewAdv tree, PresentationModel model)
            {
                TreeView = tree;
                Model = model;
            }

            public ICommandManager CommandManager { get { return null; } }
            public TreeViewAdv TreeView { get; private set; }
            public PresentationModel Model { get; private set; }
            public void ShowPropertiesForm() { }
            public void RefreshViews(DataNode dataNode) { }
            public ViewSnapshot CreateViewSnapshot() { return null; }
            public void CreateNewReport() { }
        }

        /// <summary>
        /// Each name is the type name with MenuItem removed, so NodeCopyMenuItem becomes NodeCopy,
        /// and names keep the order the items were listed in; a null selection asks
        /// SupportsNullNode instead of SupportsNode.
        /// </summary>
        private static string Enabled(IEnumerable<NodeMenuItem> items, DataNode selected)
        {
            var names = new List<string>();
            foreach (NodeMenuItem item in items)
                if (selected == null ? item.SupportsNullNode() : item.SupportsNode(selected))
                    names.Add(item.GetType().Name.Replace("MenuItem", ""));
            return string.Join(" ", names);
        }

        [Fact]
        public void ItemsAreOfferedForTheSelectedNodeOnly()
        {
            var model = new PresentationModel();
            // The clipboard is emptied first, so the null-selection check starts with nothing
            // copied.
            model.ClipboardCopy(new List<DataNode>(), CopyMode.Copy);
            // The record and the waveform both sit directly under the site, with different record
            // node types.
            DataNode site = model.AddNode(new DataNode(DataNodeType.Site, "Site", null));
            DataNode record = site.AddNode(new DataNode(DataNodeType.RecordIp, "Record", null));
            DataNode channel = record.AddNode(new DataNode(DataNodeType.LoggingData, "U1", null));
            DataNode waveform = site.AddNode(new DataNode(DataNodeType.RecordWaveform, "Waveform", null));

            using (var form = new Form { ClientSize = new Size(300, 200) })
            {
                var tree = new TreeViewAdv { Dock = DockStyle.Fill };
                form.Controls.Add(tree);
                form.Show();
                tree.Model = model;
                var explorer = new Explorer(tree, model);
                var items = new List<NodeMenuItem>
                {
                    new NodeCopyMenuItem(explorer), new NodeCutMenuItem(explorer), new NodePasteMenuItem(explorer),
                    new NodeRenameMenuItem(explorer), new MergeMenuItem(explorer), new RepairRecordMenuItem(explorer),
                    new TimeShiftMenuItem(explorer), new ExportMenuItem(explorer), new ReportCreateFromViewsMenuItem(explorer),
                    new NodePropertiesMenuItem(explorer)
                };

                // Each case selects the node in the tree and also passes it to Enabled.
                tree.SelectedNode = tree.FindTreeNodeByDataNode(record);
                // Paste and Merge are not among the items offered for a lone selected record.
                Assert.Equal("NodeCopy NodeCut NodeRename RepairRecord TimeShift Export ReportCreateFromViews NodeProperties", Enabled(items, record));

                // A waveform record is no interval record: no repair or time shift.
                tree.SelectedNode = tree.FindTreeNodeByDataNode(waveform);
                Assert.Equal("NodeCopy NodeCut NodeRename Export ReportCreateFromViews NodeProperties", Enabled(items, waveform));

                // A channel takes its record's report; it is neither copied nor exported alone.
                tree.SelectedNode = tree.FindTreeNodeByDataNode(channel);
                Assert.Equal("ReportCreateFromViews NodeProperties", Enabled(items, channel));

                tree.SelectedNode = tree.FindTreeNodeByDataNode(site);
                // A site is offered no export, report, repair or time shift.
                Assert.Equal("NodeCopy NodeCut NodeRename NodeProperties", Enabled(items, site));

                // With nothing selected only paste is offered, and only once something was copied.
                tree.SelectedNode = null;
                Assert.Equal("", Enabled(items, null));
                model.ClipboardCopy(new List<DataNode> { record }, CopyMode.Copy);
                Assert.Equal("NodePaste", Enabled(items, null));
                // The clipboard is emptied again, so the copied record does not stay in the model.
                model.ClipboardCopy(new List<DataNode>(), CopyMode.Copy);
            }
        }
    }
}
