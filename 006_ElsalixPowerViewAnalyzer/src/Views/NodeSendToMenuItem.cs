/*
 * Adds a "Send to" context entry with two sub-items for record or site nodes, and also when no
 * node is under the menu. The mail action copies the selected nodes, or every site node when
 * nothing is selected, into a new model, saves it to a temporary zip file and opens a mail window
 * through MAPI with that file attached and a body listing the nodes. The new-document action
 * copies the selected nodes into a new model and opens it in a new window. Both show a wait
 * cursor, log exceptions instead of letting them escape, and restore the cursor afterwards.
 */
using System.Drawing;
using System.Windows.Forms;
using Elsalix.PowerView.Presentation;

namespace Elsalix.PowerView.Analyzer.Views
{
    internal class NodeSendToMenuItem : NodeMenuItem
    {
        public override bool SupportsNode(DataNode dataNode)
        {
            return NodeType.IsNodeTypeRecord(dataNode.DataNodeType) ||
                   NodeType.IsNodeTypeSite(dataNode.DataNodeType);
        }
        public override bool SupportsNullNode()
        {
            return true;
        }
        public override MenuGroupType MenuGroupType { get { return MenuGroupType.Action; } }
        public override string MenuItemText { get { return Localization.GetString("ContextMenuSendTo"); } }
        public override Image MenuItemImage { get { return null; } }
        /// <summary>
        /// The parent and both sub-items get the same enabled state; ApplyDefaultSettings returns
        /// the item, so it can be passed straight to Add.
        /// </summary>
        protected override ToolStripItem GetMenuItem(bool enabled)
        {
            var item =
                new ToolStripMenuItem(
                    MenuItemText,
                    MenuItemImage);

            ApplyDefaultSettings(item, enabled);

            var popUp = new ToolStripMenuItem(Localization.GetString("ContextMenuMailRecipient"),
                                              Properties.Resources.EnvelopeHS,
                                              OnSendToMailRecipientClick);

            var newDocument = new ToolStripMenuItem(
                Localization.GetString("ContextMenuNewDocument"), Properties.Resources.NewDocumentHS,
                OnSendToNewDocumentClick);

            item.DropDownItems.Add(ApplyDefaultSettings(popUp, enabled));
            item.DropDownItems.Add(ApplyDefaultSettings(newDocument, enabled));

            return item;
        }
        /// <summary>
        /// No toolbar button is built for this item.
        /// </summary>
        protected override ToolStripItem GetToolbarItem(bool enabled)
        {
            return null;
        }
        private void OnSendToMailRecipientClick(object sender, System.EventArgs e)
        {
            try
            {
                MDIParentForm.MainForm.Cursor = Cursors.WaitCursor;
                // When nothing is selected, every site node in the model is used, so the mail
                // action still has content.
                var nodes = treeView.SelectedDataNodes;

                if (nodes.Count == 0)
                {
                    nodes.AddRange(pqModel.GetSiteNodes());
                }

                if (nodes.Count > 0)
                {
                    // The selected nodes are copied into a separate model, so the saved file holds
                    // only those nodes.
                    var pqm = pqModel.CopyNodesToANewModel(dataExplorer.CommandManager, nodes);
                    var fileName = new Presentation.PQFileManager(pqm.PQData).SaveToTempZipFile();

                    // create body
                    var body = "(insert your message body here)\n\nAttachment contains the following nodes:";

                    foreach (DataNode node in nodes)
                    {
                        // Each node name goes on its own indented line: nodes "A" and "B" give
                        // "…nodes:\n   - A\n   - B" before the closing line.
                        body += "\n   - ";
                        body += node.Text;
                    }

                    body += "\nThis mail was generated using " + Localization.GetApplicationNameAndFullVersion();

                    var mapi = new Common.MAPI();
                    mapi.AddAttachment(fileName);
                    // The main form's handle parents the mail window; the subject is passed as an
                    // empty string.
                    mapi.SendMailPopup(MDIParentForm.MainForm.Handle, "", body);
                }
            }
            catch (System.Exception ex)
            {
                Common.Log.WriteException(this, ex);
            }
            finally
            {
                MDIParentForm.MainForm.Cursor = Cursors.Default;
            }
        }
        private void OnSendToNewDocumentClick(object sender, System.EventArgs e)
        {
            try
            {
                MDIParentForm.MainForm.Cursor = Cursors.WaitCursor;
                // Unlike the mail action, this one has no fallback to site nodes when nothing is
                // selected.
                var pqm = pqModel.CopyNodesToANewModel(dataExplorer.CommandManager, treeView.SelectedDataNodes);

                MDIParentForm.OpenNewWindow(pqm);
            }
            catch (System.Exception ex)
            {
                Common.Log.WriteException(this, ex);
            }
            finally
            {
                MDIParentForm.MainForm.Cursor = Cursors.Default;
            }
        }
        /// <summary>
        /// Clicking the parent entry does nothing; the work is done by the sub-items' handlers.
        /// </summary>
        protected override void MenuItemClickedEventHandler(object sender, System.EventArgs e)
        { }
        public NodeSendToMenuItem(ISupportTreeViewModel dataExplorer)
            : base(dataExplorer)
        {
            // Separators are placed both before and after the entry.
            placeSeparatorBeforeItem = true;
            placeSeparatorAfterItem = true;
        }
    }
}
