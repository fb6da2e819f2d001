using System.Collections.Generic;
using System;
using Elsalix.PowerView.Presentation.Commands;

namespace Elsalix.PowerView.Presentation.ModelCommands
{
    /// <summary>
    /// Encapsulation command supports generic nodes copy. The actual copy operation is done by instance command based on node types.
    /// </summary>
    public class NodeCopyCommand : WrapperCommand
    {
        private readonly ICommand _instance;

        /// <summary>
        /// Initializes a new instance of the <see cref="NodeCopyCommand" /> class.
        /// </summary>
        /// <param name="destinationModel">Model of destination</param>
        /// <param name="destinationNode">Destination node</param>
        /// <param name="nodesToDelete">Nodes to copy</param>
        public NodeCopyCommand(PresentationModel destinationModel, DataNode destinationNode, IList<DataNode> nodesToDelete)
        {
            // An empty selection throws rather than producing an empty command.
            if (nodesToDelete.Count == 0)
            {
                throw new ArgumentOutOfRangeException("No nodes selected");
            }

            DataNode firstNode = nodesToDelete[0];

            // Only records and sites can be copied, chosen by the first selected node's type.
            if (NodeType.IsNodeTypeRecord(firstNode.DataNodeType))
            {
                _instance = new RecordsCopyCommand(destinationModel, destinationNode, nodesToDelete);
            }
            else if (NodeType.IsNodeTypeSite(firstNode.DataNodeType))
            {
                _instance = new SitesCopyCommand(destinationModel, destinationNode, nodesToDelete);
            }
            else
            {
                // Any other node type throws, so callers must filter selections beforehand.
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
