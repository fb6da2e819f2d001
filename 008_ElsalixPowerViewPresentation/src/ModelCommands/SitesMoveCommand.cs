using System.Collections.Generic;
using System.Text;

namespace Elsalix.PowerView.Presentation.ModelCommands
{
    /// <summary>
    /// Site move command
    /// </summary>
    public class SitesMoveCommand : SitesTransferCommand
    {
        /// <summary>
        /// Constructor of the command
        /// </summary>
        /// <param name="destinationModel">Destination PM</param>
        /// <param name="destinationNode">Destination node</param>
        /// <param name="sourceNodes">List of source DataNodes</param>
        public SitesMoveCommand(PresentationModel destinationModel, DataNode destinationNode, IList<DataNode> sourceNodes)
            : base(destinationModel, destinationNode, sourceNodes)
        {
        }

        /// <summary>
		/// Read-only commnad name
		/// </summary>
		public override string Name
		{
			// The name is the same whatever the number of sites.
			get { return Localization.GetString("CommandMoveSite"); }
		}

        /// <summary>
        /// executes the command
        /// </summary>
        /// <returns></returns>
        public override bool Execute()
        {
            foreach (SitePositionInfo info in _nodeInformation)
            {
                // Each site goes to the same destination position, in list order.
                MoveSingleSite(info);
            }
            return true;
        }

        /// <summary>
        /// undo the command
        /// </summary>
        public override void Undo()
        {
            foreach (SitePositionInfo info in _nodeInformation)
            {
                // Undo sends each site back to its own recorded source location, one at a time.
                MoveSingleSite(info.Reversed());
            }
        }

        /// <summary>
        /// Redo the operation
        /// </summary>
        public override void Redo()
        {
            Execute();
        }
    }
}
