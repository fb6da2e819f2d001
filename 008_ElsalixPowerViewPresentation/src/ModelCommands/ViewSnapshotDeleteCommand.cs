using System;
using System.Collections.Generic;
using System.Text;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Presentation.ModelCommands
{
    /// <summary>
    /// Simple snapshot delete command
    /// </summary>
    public class ViewSnapshotDeleteCommand : ICommand
    {
        PresentationModel _model;
        DataNode _parentNode;
        IList<DataNode> _nodes;
        IList<DataNode> _previousState;

        /// <summary>
        /// Constructor ViewSnapshotDelete
        /// </summary>
        /// <param name="model">The presentation model</param>
        /// <param name="nodesToDelete">Ready-only array of nodes (snapshots) to be deleted</param>
        public ViewSnapshotDeleteCommand(PresentationModel model, IList<DataNode> nodesToDelete)
        {
            _model = model;
            _nodes = new List<DataNode>();
            foreach (DataNode node in nodesToDelete)
            {
                // The current snapshot node and nodes with no data are dropped, so they are never
                // deleted.
                if (!(node is CurrentSnapshotActiveNode) && (node.ActualData != null))
                {
                    _nodes.Add(node);
                }
            }
            if (_nodes.Count > 0)
            {
                // The parent is taken from the first kept node; it stays null when no node is
                // kept.
                _parentNode = _nodes[0].Parent;
                // Undo re-adds from this list; it is null when nothing was kept, but then CanUndo
                // is false.
                _previousState = new List<DataNode>(_nodes);
            }
        }

        /// <summary>
		/// Read-only commnad name
		/// </summary>
		public string Name
        {
            get 
            {
                if (_nodes.Count == 1)
                {
                    return Localization.GetString("CommandDelete1ViewSnap");
                }
                else
                {
                    return string.Format(Localization.GetString("CommandDeleteNViewSnaps"), _nodes.Count);
                }
            }
        }

        /// <summary>
        /// Remove snapshot from model
        /// </summary>
        /// <returns>True</returns>
        public bool Execute()
        {
            ViewSnapshot snapshot;
            foreach (DataNode node in _nodes)
            {
                // Nodes whose data is not a ViewSnapshot are skipped.
                snapshot = node.ActualData as ViewSnapshot;
                if (snapshot != null)
                {
                    _model.PQDataManager.RemoveSnapshot(snapshot);
                }
            }
            return true;
        }

        /// <summary>
        /// Undo the command
        /// </summary>
        public void Undo()
        {
            foreach (DataNode node in _previousState)
            {
                // Snapshots are re-added in the original order; their old positions are not kept.
                _model.PQDataManager.AddSnapshot(node.ActualData as ViewSnapshot);
            }
        }

        /// <summary>
        /// Redo the command
        /// </summary>
        public void Redo()
        {
            Execute();
        }

        /// <summary>
		/// Returns true if the command can be Undone otherwise false
		/// </summary>
        public bool CanUndo
        {
            // Undo is possible only when at least one snapshot node was kept.
            get { return _nodes.Count > 0; }
        }
    }
}
