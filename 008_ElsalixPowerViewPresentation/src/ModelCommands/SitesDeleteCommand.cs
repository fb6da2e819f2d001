using System;
using System.Collections.Generic;
using System.Text;
using System.Collections.ObjectModel;

namespace Elsalix.PowerView.Presentation.ModelCommands
{
    /// <summary>
    /// help site delete command
    /// </summary>
    public class SitesDeleteCommand : SitesTransferCommand
    {
        /// <summary>
        /// Constructor - see base class constructor 
        /// it doesn't includes destination DataNode ( irrelevant )
        /// </summary>
        /// <param name="destinationModel">destination model</param>
        /// <param name="sourceNodes">nodes to delete</param>
        public SitesDeleteCommand(PresentationModel destinationModel, IList<DataNode> sourceNodes)
            : base(destinationModel, null, sourceNodes)
        {
        }

        /// <summary>
		/// Read-only commnad name
		/// </summary>
		public override string Name
		{
			get 
            {
                // A single site has its own text; otherwise the count fills the format string.
                if (_nodeInformation.Count == 1)
                {
                    return Localization.GetString("CommandDelete1Site");
                }
				return string.Format( Localization.GetString("CommandDeleteNSites"), _nodeInformation.Count );
			}
		}

        /// <summary>
        /// Execution of the command
        /// </summary>
        /// <returns>True</returns>
        public override bool Execute()
        {
            // Sites are removed one at a time in list order.
            Delete(_nodeInformation);
            return true;
        }

        /// <summary>
        /// Delete action
        /// </summary>
        /// <param name="list">information about the nodes</param>
        protected void Delete(ReadOnlyCollection<SitePositionInfo> list)
        {
            foreach (SitePositionInfo info in list)
            {
                DeleteSingleSite(info);
            }
        }

        /// <summary>
        /// Undo the consignment
        /// </summary>
        public override void Undo()
        {
            foreach (SitePositionInfo info in _nodeInformation)
            {
                // Reversing turns the stored source into the destination, so each site goes back
                // into its old data set at its old position.
                MoveSingleSite(info.Reversed());
            }
        }

        /// <summary>
        /// Redo the action
        /// </summary>
        public override void Redo()
        {
            Execute();
        }
    }
}
