using System;
using System.Collections.Generic;
using System.Text;

namespace Elsalix.PowerView.Presentation.ModelCommands
{
    /// <summary>
    /// Site copy command
    /// </summary>
    public class SitesCopyCommand : SitesTransferCommand
    {
        /// <summary>
        /// Constructor SitesCopy - see base class
        /// </summary>
        /// <param name="destinationModel">The destination model (tree) where the data will be copied</param>
        /// <param name="destinationNode">DataNode at the new tree where the copyied data will be pasted</param>
        /// <param name="sourceNodes">All site/subsite nodes that need to be copyied</param>
        public SitesCopyCommand(PresentationModel destinationModel, DataNode destinationNode, IList<DataNode> sourceNodes)
            : base(destinationModel, destinationNode, sourceNodes)
        {
            // Copies are made once, at construction, so Execute, Undo and Redo all work on the
            // same copied instances and never on the originals.
            CreateCopies();
        }

        /// <summary>
		/// Read-only commnad name
		/// </summary>
		public override string Name
		{
			get 
            {
                // A single site has its own text; otherwise the count fills the format string.
                if( _nodeInformation.Count == 1 )
                {
                    return Localization.GetString("CommandCopy1Site");
                }
				return string.Format( Localization.GetString("CommandCopyNSites"), _nodeInformation.Count );
            }
		}

        /// <summary>
        /// Performs the copy command
        /// </summary>
        /// <returns>True</returns>
        public override bool Execute()
        {
            foreach (SitePositionInfo info in _nodeInformation)
            {
                MoveSingleSite(info);
            }
            return true;
        }

        /// <summary>
        /// Udo the copy command
        /// </summary>
        public override void Undo()
        {
            foreach (SitePositionInfo info in _nodeInformation)
            {
                // Reversed makes the destination the source, so the copies are deleted from the
                // data set they were pasted into.
                DeleteSingleSite(info.Reversed());
            }
        }

        /// <summary>
        /// Copies the site at new location
        /// </summary>
        public override void Redo()
        {
            // Redo pastes the same copies again instead of making new ones.
            Execute();
        }
    }
}
