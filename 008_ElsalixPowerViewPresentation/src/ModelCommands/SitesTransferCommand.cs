using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Presentation.ModelCommands
{
    /// <summary>
    /// base class for copy/move/delete command used on site nodes
    /// </summary>
    public abstract class SitesTransferCommand : Commands.ACommand
    {
        #region Protected Members

        /// <summary>
        /// Holds all necessary  information about the node to transfer
        /// </summary>
        protected ReadOnlyCollection<SitePositionInfo> _nodeInformation;
        #endregion

        #region Constructors

        /// <summary>
        /// Constructor ( for all derived )
        /// </summary>
        /// <param name="destinationModel">Destination PM - where the nodes will be copied/moved</param>
        /// <param name="destinationNode">Destination node - where the data will be pasted</param>
        /// <param name="sourceNodes">List of nodes with data that need to be transfered ( site nodes )</param>
        public SitesTransferCommand(PresentationModel destinationModel, DataNode destinationNode, IList<DataNode> sourceNodes)
        {
            if (destinationModel == null)
            {
                // A null model is rejected before any source node is read.
                throw new ArgumentException();
            }

            DataNode destinationParent = null;
            int? destinationPos = null;
            if (destinationNode != null)
            {
                // Dropping on a normal node inserts before it in its parent's list; dropping on
                // the root appends at the end of the root's children.
                if (destinationNode != destinationModel.Root)
                {
                    destinationParent = destinationNode.Parent;
                    destinationPos = destinationParent.DataNodes.IndexOf(destinationNode);
                }
                else
                {
                    destinationParent = destinationNode;
                    // For example, a root with 3 children gives position 3, the end of the list.
                    destinationPos = destinationParent.DataNodes.Count;
                }
            }
            List<SitePositionInfo> info = new List<SitePositionInfo>();
            // There will be the segment transfer - all elements from the list should have the same pm
            PQData pqD = (sourceNodes[0].Model as PresentationModel).PQData;
            PQDataManager pqM = (sourceNodes[0].Model as PresentationModel).PQDataManager;

            foreach (DataNode node in sourceNodes)
            {
                // A node whose data is not a site gives null, and the position info constructor
                // throws ArgumentNullException.
                PQSite site = node.ActualData as PQSite;
                SitePositionInfo siteInfo = new SitePositionInfo(site);
                siteInfo.Source.ParentNode = node.Parent;
                siteInfo.Source.Position = node.Parent.DataNodes.IndexOf(node);
                siteInfo.Source.PQData = pqD;
                siteInfo.Source.PQDataManager = pqM;

                siteInfo.Destination.ParentNode = destinationParent;
                // Every site gets the same destination position; with a null destination node the
                // position stays null, meaning "do not care".
                siteInfo.Destination.Position = destinationPos;
                siteInfo.Destination.PQData = destinationModel.PQData;
                siteInfo.Destination.PQDataManager = destinationModel.PQDataManager;
                info.Add(siteInfo);
            }
            _nodeInformation = new ReadOnlyCollection<SitePositionInfo>(info);
        }
        #endregion Constructors

        #region Protected Methods
        /// <summary>
        /// Move records from their source PQDataManager to the destination
        /// </summary>
        protected void MoveSingleSite(SitePositionInfo info)
        {
            // Across data sets the site is first removed from the source; inside one data set
            // AddOrMoveSite only repositions it.
            if (!ReferenceEquals(info.Destination.PQData, info.Source.PQData))
            {
                DeleteSingleSite(info);
            }
            if (info.Destination.Position != null)
            {
                info.Destination.PQDataManager.AddOrMoveSite(info.Site, (int)info.Destination.Position);
            }
            else
            {
                info.Destination.PQDataManager.AddSite(info.Site);
            }
            // Site-level records are added after the site so they have a place to attach; subsite
            // records follow.
            info.Destination.PQDataManager.AddRecords(info.Records);

            foreach (SubSiteInfo subInfo in info.SubSites)
            {
                info.Destination.PQDataManager.AddRecords(subInfo.Records);
            }
        }

        /// <summary>
        /// Delete data from the location
        /// </summary>
        /// <param name="info"></param>
        protected void DeleteSingleSite(SitePositionInfo info)
        {
            // Records are removed before the site so that no record is left pointing at a site
            // that is gone.
            info.Source.PQDataManager.RemoveRecords(info.Records);
            foreach (SubSiteInfo subInfo in info.SubSites)
            {
                info.Source.PQDataManager.RemoveRecords(subInfo.Records);
            }
            info.Source.PQDataManager.RemoveSite(info.Site);
        }

        /// <summary>
        /// Transform all sites inside the node information 
        /// </summary>
        protected void CreateCopies()
        {
            Log.WriteLine(this, "Creating deep copy ", "start");
            List<SitePositionInfo> newInfo = new System.Collections.Generic.List<SitePositionInfo>();
            foreach (SitePositionInfo info in _nodeInformation)
            {
                // Each copy keeps the same source and destination objects but gets new site,
                // subsite and record instances.
                newInfo.Add(info.DeepCopy());
            }
            _nodeInformation = new ReadOnlyCollection<SitePositionInfo>(newInfo);
            Log.WriteLine(this, "Creating deep copy ", "done");
        }

        #endregion

        #region ICommand concignment

        /// <summary>
        /// Implements ICommand.CanUndo
        /// </summary>
        public override bool CanUndo
        {
            get
            {
                // An empty command has nothing to undo.
                if (_nodeInformation == null || _nodeInformation.Count == 0)
                {
                    return false;
                }
                foreach (SitePositionInfo site in _nodeInformation)
                {
                    // Undo is possible when at least one site really changes location; a move onto
                    // its own place is not undoable.
                    if (!site.Destination.Equals(site.Source))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        #endregion ICommand concignment
    }
}
