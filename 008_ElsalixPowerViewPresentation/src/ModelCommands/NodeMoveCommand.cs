using System. Collections. Generic;
using System;
using Elsalix.PowerView.Presentation.Commands;

namespace Elsalix.PowerView.Presentation.ModelCommands
{
    /// <summary>
    /// Encapsulation command supports generic nodes move. The actual move is done by instance command based on node types.
    /// </summary>
    public class NodeMoveCommand : WrapperCommand
    {
        private readonly ICommand _instance;

        /// <summary>
        /// Initializes a new instance of the <see cref="NodeMoveCommand" /> class.
        /// </summary>
        /// <param name="destinationModel">Model of destination</param>
        /// <param name="destinationNode">Destination node</param>
        /// <param name="nodesToDelete">Nodes to move</param>
        public NodeMoveCommand(PresentationModel destinationModel, DataNode destinationNode, IList<DataNode> nodesToDelete)
        {
            // An empty selection throws rather than producing an empty command.
            if (nodesToDelete.Count == 0)
            {
                throw new ArgumentOutOfRangeException("No nodes selected");
            }

            DataNode firstNode = nodesToDelete[0];

            // Only records and sites can be moved, chosen by the first selected node's type.
            if (NodeType.IsNodeTypeRecord(firstNode.DataNodeType))
            {
                _instance = new RecordsMoveCommand(destinationModel, destinationNode, nodesToDelete);
            }
            else if (NodeType.IsNodeTypeSite(firstNode.DataNodeType))
            {
                _instance = new SitesMoveCommand( destinationModel, destinationNode, nodesToDelete);
            }
            else
            {
                // Any other node type throws, unlike NodeDeleteCommand which falls back to an
                // empty command.
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Wrapped instance command
        /// </summary>
        protected override ICommand Instance
        {
            get { return _instance; }
        }
    }
}
