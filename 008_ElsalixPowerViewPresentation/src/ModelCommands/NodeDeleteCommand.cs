using System.Collections.Generic;
using System;
using Elsalix.PowerView.Presentation.Commands;

namespace Elsalix.PowerView.Presentation.ModelCommands
{
    /// <summary>
    /// Encapsulation command supports generic nodes deletion. The actual deletion is done by instance command based on node types.
    /// </summary>
    public class NodeDeleteCommand : WrapperCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NodeDeleteCommand" /> class, for single node delete.
        /// </summary>
        /// <param name="nodeToDelete">Node to delete from model</param>
        public NodeDeleteCommand(DataNode nodeToDelete)
            : this( new List<DataNode>( EnumerableHelper.FromSingleItem(nodeToDelete)))
        {
        }

        /// <summary>
        /// Wrapped instance command, actually doing the execution.
        /// </summary>
        private readonly ICommand _instance = EmptyCommand.Instance;

        /// <summary>
        /// Initializes a new instance of the <see cref="NodeDeleteCommand" /> class.
        /// </summary>
        /// <param name="nodesToDelete">Nodes to delete from model</param>
        public NodeDeleteCommand(IList<DataNode> nodesToDelete)
        {
            // An empty selection throws here, so callers must check before building the command.
            if ( nodesToDelete.Count == 0 )
            {
                throw new ArgumentOutOfRangeException("No nodes selected");
            }

            DataNode firstNode = nodesToDelete[0];
            // Nothing is deletable for these types; the instance stays EmptyCommand and IsValid is
            // false.
            if (firstNode.DataNodeType == DataNodeType.None || firstNode.DataNodeType == DataNodeType.ViewSnapshotUnsaved)
            {
                return; // do nothing
            }

            // The first node's type decides the command for the whole selection; mixed selections
            // are passed on unchanged.
            if (NodeType.IsNodeTypeRecord(firstNode.DataNodeType))
            {
                _instance = new RecordsDeleteCommand(firstNode.Model as PresentationModel, nodesToDelete);
            }
            else if (NodeType.IsNodeTypeSite(firstNode.DataNodeType))
            {
                _instance = new SitesDeleteCommand(firstNode.Model as PresentationModel, nodesToDelete);
            }
            else if (firstNode.DataNodeType == DataNodeType.ViewSnapshot || firstNode is ViewSnapshotsGroup)
            {
                 _instance = new ViewSnapshotDeleteCommand(firstNode.Model as PresentationModel, nodesToDelete);
            }
            else if ( firstNode.GetParentRecordNode() != null)
            {
                _instance = new ChannelsDeleteCommand(firstNode.Model as PresentationModel, nodesToDelete);
            }
        }

        /// <summary>
        /// Is the instance for command type found and created.
        /// </summary>
        public bool IsValid
        {
            // Callers should test this before running, since an empty command does nothing.
            get { return _instance != EmptyCommand.Instance; }
        }

        /// <summary>
        /// Wrapped command property.
        /// </summary>
        protected override ICommand Instance
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return _instance; }
        }
    }
}
