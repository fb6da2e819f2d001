using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using Elsalix.PowerView.PQ;
using Elsalix.PowerView.Presentation.Commands;

using Log = Elsalix.PowerView.Common.Log;

namespace Elsalix.PowerView.Presentation.ModelCommands
{
    /// <summary>
    /// Base class for all record transfers (copy, delete, move)
    /// </summary>
    public abstract class RecordsTransferCommand : ACommand
    {
        /// <summary>
        /// Source and destination information about all transfered records.
        /// </summary>
        protected ReadOnlyCollection<RecordPositionInfo> _recordInformation;

        /// <summary>
        /// Extracts and examines source and destination information about all items to be transfered
        /// </summary>
        /// <param name="destinationModel">Model where items are going</param>
        /// <param name="destinationNode">Here items are dropped</param>
        /// <param name="sourceNodes">Source items</param>
        /// <exception cref="ArgumentException">If destinationModel is null</exception>
        public RecordsTransferCommand(
            PresentationModel destinationModel, 
            DataNode destinationNode, 
            IList<DataNode> sourceNodes)
        {
            if (destinationModel == null)
            {
                throw new ArgumentException();
            }
            PQSite destinationSite = null;
            PQSubSite destinationSubSite = null;
            PQData destinationPQData = destinationModel.PQData;
            // The source data set is taken from the first node; all source nodes are assumed to
            // share it.
            PQData sourcePQData = (sourceNodes[0].ActualData as PQDataSingleRecord).ParentPQData;
            if (sourcePQData == null)
            {
                // A record with no parent data set is wrapped in a temporary PQData so it can be
                // removed and indexed like the others.
                sourcePQData = new PQData();
                sourcePQData.PQDataRecords.Add( sourceNodes[0].ActualData as PQDataSingleRecord );
            }
            // The destination's manager serves as source manager only when both sides share one
            // PQData.
            PQDataManager sourcePQDataManager = destinationModel.PQDataManager;
            if (sourcePQData != destinationPQData)
            {
                sourcePQDataManager = new PQDataManager( sourcePQData );
            }
            int? destinationPosition = null;
            if ( destinationNode != null)
            {
                destinationSite = destinationNode.ActualData as PQSite;
                destinationSubSite = destinationNode.ActualData as PQSubSite;

                if ( destinationNode.ActualData is PQDataSingleRecord)
                {   // If droping to record, then site/subsite are parent nodes.
                    PQDataSingleRecord rec = (PQDataSingleRecord)destinationNode.ActualData;
                    destinationSite    = destinationNode.Parent.ActualData as PQSite;
                    destinationSubSite = destinationNode.Parent.ActualData as PQSubSite;
                    // Dropping on a record inserts in its place, and the site and subsite come
                    // from the record node's parent.
                    destinationPosition = rec.ParentPQData.PQDataRecords.IndexOf(rec);

                    // Selected records ahead of the target will be removed first, so the index
                    // shifts down by that count. Moving indices 1 and 2 onto index 5 gives 3.
                    int selectedNodesInFrontOfDestination = 0;
                    foreach (DataNode node in sourceNodes)
                    {
                        PQDataSingleRecord phantomRec = node.ActualData as PQDataSingleRecord;
                        int phantomRecIndex = sourcePQData.PQDataRecords.IndexOf(phantomRec);
                        if ((destinationPosition != null) && (sourcePQData == rec.ParentPQData) && (phantomRecIndex < destinationPosition))
                        {   // Selected previous to destination
                            selectedNodesInFrontOfDestination++;
                        }
                    }

                    destinationPosition -= selectedNodesInFrontOfDestination;

                    if (destinationPosition < 0)
                    {
                        destinationPosition = 0;
                    }

                    // The destination node is lifted to the enclosing site or subsite once the
                    // record target is resolved.
                    destinationNode = destinationNode.GetParentNode( DataNodeType.Site | DataNodeType.SubSite);
                }
                else if (destinationSite != null)
                {
                    var destinationRecords = destinationSite.GetRecords();
                    // Dropping on a site appends after its last record in the data set order, or
                    // at 0 when it has none.
                    destinationPosition = destinationRecords.Count == 0
                                              ? 0
                                              : ( destinationPQData.PQDataRecords.IndexOf(
                                              (PQDataSingleRecord) destinationRecords[
                                              destinationRecords.Count - 1]) + 1);
                }
                else if (destinationSubSite != null)
                {
                    var destinationRecords = destinationSubSite.GetRecords();
                    destinationPosition = destinationRecords.Count == 0
                                              ? 0
                                              : ( destinationPQData.PQDataRecords.IndexOf(
                                              (PQDataSingleRecord) destinationRecords[
                                              destinationRecords.Count - 1]) + 1);
                }
            }

            {
                List<RecordPositionInfo> recordInformation = new List<RecordPositionInfo>();
                foreach ( var sourceNode in sourceNodes)
                {
                    PQDataSingleRecord record = sourceNode.ActualData as PQDataSingleRecord;
                    PQDataSingleRecord rec = record;
                    DataNode parentNode = sourceNode.Parent;
                    RecordPositionInfo temp = new RecordPositionInfo( rec );
                    // Destination positions are consecutive, starting at the computed slot, so the
                    // selection order is preserved; a null position stays null for all.
                    temp.Destination.Position = destinationPosition;
                    // Source index is recorded to let Undo reinsert at the original slot.
                    temp.Source.Position = sourcePQData.PQDataRecords.IndexOf( rec );
                    temp.Destination.Site = destinationSite;
                    temp.Destination.SubSite = destinationSubSite;
                    temp.Destination.PQData = destinationPQData;
                    temp.Destination.PQDataManager = destinationModel.PQDataManager;

                    // Source site and subsite come from the node parent, so a record under a
                    // subsite has a null Site here.
                    temp.Source.Site = parentNode == null ? null : parentNode.ActualData as PQSite;
                    temp.Source.SubSite = parentNode == null ? null : parentNode.ActualData as PQSubSite;
                    temp.Source.PQData = sourcePQData;
                    temp.Source.PQDataManager = sourcePQDataManager;

                    recordInformation.Add( temp );
                    destinationPosition = destinationPosition == null ? null : destinationPosition + 1;
                }

                _recordInformation = new ReadOnlyCollection<RecordPositionInfo>( recordInformation );
            }
        }

        /// <summary>
        /// True if clever Undo operation is possible (If any record has different Source and Destination locations)
        /// </summary>
        public override bool CanUndo
        {
            get
            {
                // With no records there is nothing to undo.
                if ((_recordInformation == null) || (_recordInformation.Count == 0))
                {
                    return false;
                }

                foreach (RecordPositionInfo info in _recordInformation)
                {
                    // If every record is already at its destination the transfer is a no-op and is
                    // not undoable.
                    if (!info.Destination.Equals(info.Source))
                    {   // At least one item is at different location after the move
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Moves a single record to specified location
        /// </summary>
        /// <param name="info">Description of move</param>
        protected void MoveSingleRecord(RecordPositionInfo info)
        {
            var record = info.Record;
            // Site reassignment runs only when the site actually changes; a subsite drop also sets
            // its parent site.
            if (info.Destination.Site != null && info.Source.Site != info.Destination.Site)
            {   // Needed for Sites tab, when this function is used for Copy/Delete/Move
                info.Destination.PQDataManager.SetRecordSite(record, info.Destination.Site);
            }
            else if (info.Destination.SubSite != null && info.Source.SubSite != info.Destination.SubSite)
            {   // Needed for Sites tab, when this function is used for Copy/Delete/Move
                info.Destination.PQDataManager.SetRecordSite(record, info.Destination.SubSite.ParentSite);
                info.Destination.PQDataManager.SetRecordSubSite(record, info.Destination.SubSite);
            }
            // Across data sets the record is removed from the source first, then added to the
            // destination.
            if ( info.Source.PQData != info.Destination.PQData)
            {   // Needed for Sites tab, when this function is used for Copy/Delete/Move
                info.Source.PQDataManager.RemoveRecord(record);
            }

            // A known position places the record there, moving it if already present; otherwise it
            // is appended.
            if (info.Destination.Position != null)
            {
                info.Destination.PQDataManager.AddOrMoveRecord(record, info.Destination.Position.Value);
            }
            else
            {
                info.Destination.PQDataManager.AddRecord(record);
            }
        }

        /// <summary>
        /// Deletes source record
        /// </summary>
        /// <param name="info">Description of source record</param>
        protected void DeleteSingleRecord(RecordPositionInfo info)
        {
            info.Source.PQDataManager.RemoveRecord(info.Record);
        }

        /// <summary>
        /// Creates deep copies of all items and replaces references, used by Copy command.
        /// </summary>
        protected void CreateCopies()
        {
            Log.WriteLine(this, "Creating deep copy ", "start");

            List<RecordPositionInfo> records = new List<RecordPositionInfo>();
            // The prefix is trimmed and rejoined with one space to avoid doubled or missing spaces
            // from the resource text.
            string recordNamePrefix = Localization.GetString("CopyOf").Trim() + " ";
            foreach (RecordPositionInfo info in _recordInformation)
            {
                // Copies replace the originals in the position list, so Execute and Undo act on
                // the copies, never the source records.
                var deepCopy = info.DeepCopy();
                deepCopy.Record.Name = recordNamePrefix + deepCopy.Record.Name;
                records.Add(deepCopy);
            }

            _recordInformation = new ReadOnlyCollection<RecordPositionInfo>(records);

            Log.WriteLine(this, "Creating deep copy ", "done");
        }
    }

    /// <summary>
    /// Holds class which encapsulate record copy operation.
    /// </summary>
    public class RecordsCopyCommand : RecordsTransferCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RecordsCopyCommand" /> class.
        /// </summary>
        /// <param name="destinationModel">Model of destination</param>
        /// <param name="destinationNode">Destination node</param>
        /// <param name="sourceNodes">Source node to copy</param>
        public RecordsCopyCommand(
            PresentationModel destinationModel, 
            DataNode destinationNode, 
            IList<DataNode> sourceNodes) : base( destinationModel, destinationNode, sourceNodes )
        {
            // Copies are made once at construction, so Redo re-adds the same copy objects.
            CreateCopies();
        }


        /// <summary>
        /// User defined name, displayed in e.g. toolstrip menu labels
        /// </summary>
        public override string Name
        {
            get
            {
                if (_recordInformation.Count == 1)
                {
                    return Localization.GetString("CommandCopy1Record");
                }
                else
                {
                    return string.Format(Localization.GetString("CommandCopyNRecords"), _recordInformation.Count);
                }
            }
        }

        /// <summary>
        /// Performs normal copy operation. Every selected record is just copied to destination location.
        /// </summary>
        /// <returns>True</returns>
        public override bool Execute()
        {
            foreach (RecordPositionInfo info in _recordInformation)
            {
                MoveSingleRecord(info);
            }

            return true;
        }

        /// <summary>
        /// Deletes copies from current destinations
        /// </summary>
        public override void Undo()
        {
            foreach (RecordPositionInfo info in _recordInformation)
            {
                // Reversed info points the source at the copy's destination, so the copy is
                // removed from where it was placed.
                DeleteSingleRecord(info.Reversed());
            }
        }

        /// <summary>
        /// Executes command again
        /// </summary>
        public override void Redo()
        {
            Execute();
        }
    }

    /// <summary>
    /// Holds class which encapsulate record delete operation.
    /// </summary>
    public class RecordsDeleteCommand : RecordsTransferCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RecordsDeleteCommand" /> class.
        /// </summary>
        /// <param name="destinationModel">Model of destination</param>
        /// <param name="sourceNodes">Source node to delete</param>
        public RecordsDeleteCommand(
            PresentationModel destinationModel, 
            IList<DataNode> sourceNodes)
            : base( destinationModel, null, sourceNodes )
        {
        }


        /// <summary>
        /// User defined name, displayed in e.g. toolstrip menu labels
        /// </summary>
        public override string Name
        {
            get
            {
                if (_recordInformation.Count == 1)
                {
                    return Localization.GetString("CommandDelete1Record");
                }
                else
                {
                    return String.Format( Localization.GetString("CommandDeleteNRecords"), _recordInformation.Count);
                }
            }
        }

        /// <summary>
        /// Performs deletion.
        /// </summary>
        /// <returns>True</returns>
        public override bool Execute()
        {
            Delete( _recordInformation);

            return true;
        }

        /// <summary>
        /// Deletes all records from a list
        /// </summary>
        /// <param name="list">List of records</param>
        protected void Delete(ReadOnlyCollection<RecordPositionInfo> list)
        {
            foreach (RecordPositionInfo info in list)
            {
                DeleteSingleRecord( info);
            }
        }

        /// <summary>
        /// Inserts deleted items
        /// </summary>
        public override void Undo()
        {
            foreach (RecordPositionInfo info in _recordInformation)
            {
                // Reversing the info sends each record back to its recorded source site and data
                // set.
                MoveSingleRecord(info.Reversed());
            }
        }

        /// <summary>
        /// Executes command again
        /// </summary>
        public override void Redo()
        {
            Execute();
        }
    }

    /// <summary>
    /// Holds class which encapsulate record move operation.
    /// </summary>
    public class RecordsMoveCommand : RecordsTransferCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RecordsMoveCommand" /> class.
        /// </summary>
        /// <param name="destinationModel">Model of destination</param>
        /// <param name="destinationNode">Destination node</param>
        /// <param name="sourceNodes">Source node to move</param>
        public RecordsMoveCommand(
            PresentationModel destinationModel, 
            DataNode destinationNode, 
            IList<DataNode> sourceNodes) 
            : base( destinationModel, destinationNode, sourceNodes )
        {
        }


        /// <summary>
        /// User defined name, displayed in e.g. toolstrip menu labels
        /// </summary>
        public override string Name
        {
            get
            {
                if (_recordInformation.Count == 1)
                {
                    return Localization.GetString("CommandMove1Record");
                }
                else
                {
                    return string.Format(Localization.GetString("CommandMoveNRecords"), _recordInformation.Count);
                    
                }
            }
        }

        /// <summary>
        /// Performs normal move operation. Every selected record is just moved to destination location.
        /// </summary>
        /// <returns>True</returns>
        public override bool Execute()
        {
            // A move that changes nothing is skipped and reported as failed, so it is not added as
            // an undoable step.
            if (CanUndo)
            {
                Move(_recordInformation);
            }

            return CanUndo;
        }

        /// <summary>
        /// Moves all records from a list
        /// </summary>
        /// <param name="list">List of records</param>
        protected void Move(ReadOnlyCollection<RecordPositionInfo> list)
        {
            foreach (RecordPositionInfo info in list)
            {
                MoveSingleRecord(info);
            }
        }

        /// <summary>
        /// Moves all records from a list (in reverse direction)
        /// </summary>
        /// <param name="list">List of records</param>
        protected void MoveReverse( IEnumerable<RecordPositionInfo> list)
        {
            foreach (RecordPositionInfo info in list)
            {
                MoveSingleRecord(info.Reversed());
            }
        }

        /// <summary>
        /// Moves all records back to original location
        /// </summary>
        public override void Undo()
        {
            MoveReverse(_recordInformation);
        }

        /// <summary>
        /// Executes move operation again
        /// </summary>
        public override void Redo()
        {
            Execute();
        }

        /// <summary>
        /// True if clever Undo operation is possible (If any record has different Source and Destination locations)
        /// </summary>
        public override bool CanUndo
        {
            get { return base.CanUndo; }
        }
    }
}
