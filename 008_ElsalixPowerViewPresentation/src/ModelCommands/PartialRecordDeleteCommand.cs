/*
 * Cuts a range of rows out of a record by building a shortened deep copy and swapping it into the
 * model in place of the original. The constructor clamps the requested range to the time axis and
 * works out the ranges to keep and their total length. Execute builds the copy, while Undo and
 * Redo only swap the two record objects at the stored list index. The time axis and every
 * measurement array are shortened with the same kept ranges, so their rows stay aligned.
 */
using System;
using System.Collections.Generic;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Presentation.ModelCommands
{
    /// <summary>
    /// Encapsulates record trim, fills undo/redo list.
    /// </summary>
    public class PartialRecordDeleteCommand : ICommand
    {
        private readonly PresentationModel _model;
        private readonly DataNode _recNode;
        private readonly Range<int> _rowsToDelete;
        private readonly List<Range<int>> _rowsToKeep;
        private readonly int _newLength;
        private readonly PQDataSingleRecord _parentRec;
        private PQDataSingleRecord _trimmedRec;
        private int _recPositionIndex;

        /// <summary>
        /// Initializes a new instance of the PartialRecordDeleteCommand class.
        /// </summary>
        /// <param name="recNode">Data node containing record</param>
        /// <param name="rowsToDelete">Row indices to remove from new record</param>
        public PartialRecordDeleteCommand( DataNode recNode, Range<int> rowsToDelete)
        {
            _model = recNode.Model as PresentationModel;
            _recNode = recNode;

            _parentRec = recNode.ActualData as PQDataSingleRecord;
            // Example: a 10-row time axis and rows [3,5] give kept ranges [0,2] and [6,9] and a
            // new length of 7. A request of [-2,20] is clamped to [0,9], which leaves no kept
            // ranges and a length of 0.
            _rowsToDelete = Limit(rowsToDelete, _parentRec);
            _rowsToKeep = GetEverythingElse(_rowsToDelete, _parentRec);
            _newLength = GetTotalRemainingLength( _rowsToKeep);
        }

        private int GetTotalRemainingLength(List<Range<int>> rowsToKeep)
        {
            int length = 0;
            foreach (Range<int> range in rowsToKeep)
            {
                // Ranges are inclusive at both ends, hence the +1.
                length += range.To - range.From + 1;
            }

            return length;
        }

        private List<Range<int>> GetEverythingElse(Range<int> rowsToDelete, PQDataSingleRecord rec)
        {
            List<Range<int>> remaingingParts = new List<Range<int>>();

            // A part before the deleted rows exists only when the deletion does not start at row
            // 0. Likewise, a part after it exists only when the deletion ends before the last row.
            if (rowsToDelete.From > 0)
            {
                remaingingParts.Add(new Range<int>(0, rowsToDelete.From - 1));
            }

            if (rowsToDelete.To < rec.PQTimeAxis.ActualDateTime.Length - 1)
            {
                remaingingParts.Add(new Range<int>(rowsToDelete.To + 1, rec.PQTimeAxis.ActualDateTime.Length - 1));
            }

            return remaingingParts;
        }

        private Range<int> Limit(Range<int> input, PQDataSingleRecord rec)
        {
            int from = input.From;
            int to = input.To;
            if (from < 0)
            {
                from = 0;
            }
            if (to >= rec.PQTimeAxis.ActualDateTime.Length)
            {
                to = rec.PQTimeAxis.ActualDateTime.Length - 1;
            }

            return new Range<int>(from, to);
        }

        /// <summary>
        /// Uncheck all nodes in record, this is to avoide problems when removing nodes from charts due to "old" check states
        /// </summary>
        private void UncheckAllNodes()
        {
            foreach (DataNode node in _recNode.GetCheckedNodes())
            {
                node.CheckState = ChkState.Unchecked;
            }
        }

        /// <summary>
        /// User defined name, displayed in e.g. toolstrip menu labels
        /// </summary>
        public string Name
        {
            get
            {
                return Localization.GetString("CommandDeletePartialData");
            }
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <returns>True if all went succesfully, false otherwise</returns>
        public bool Execute()
        {
            // All work happens on the copy inside the try. Any exception returns false before the
            // model is changed, so the original record stays in place.
            try
            {
                UncheckAllNodes();
                _trimmedRec = _parentRec.GetUniqueDeepCopy();
                _trimmedRec.Name = Localization.PartialRecordName(_parentRec.Name);
                // A null description becomes empty; otherwise ", " is appended. The note then
                // reads, for example, "Trimmed range [3,5]", using the clamped range.
                if (_trimmedRec.PQRecordProperties.Description == null)
                {
                    _trimmedRec.PQRecordProperties.Description = "";
                }
                else
                {
                    _trimmedRec.PQRecordProperties.Description += ", ";
                }
                _trimmedRec.PQRecordProperties.Description += "Trimmed range [" + _rowsToDelete.From + "," + _rowsToDelete.To + "]";
                _trimmedRec.PQTimeAxis.ActualDateTime = PartialArray(_trimmedRec.PQTimeAxis.ActualDateTime);
                foreach (PQChannel chan in _trimmedRec.PQRecord.PQChannels)
                {
                    foreach (PQMeasurement meas in chan.PQMeasurements)
                    {
                        // Each measurement array is cut with the row ranges of the time axis, so
                        // it must be at least as long as the time axis. A shorter one makes
                        // Array.Copy throw, and Execute returns false.
                        meas.SetData(PartialArray(meas.AsArray));
                    }
                }
                // The index is taken before removal, so the trimmed record takes the original's
                // slot. Undo and Redo reuse it.
                _recPositionIndex = _parentRec.ParentPQData.PQDataRecords.IndexOf(_parentRec);
                new UnitPrefixCalculator().Process(_trimmedRec);
                
            }
            catch
            {
                return false;
            }

            _model.PQDataManager.RemoveRecord(_parentRec);
            _model.PQDataManager.AddRecord(_trimmedRec, _recPositionIndex);
            RestoreView(_trimmedRec);
            return true;
        }

        private void RestoreView(PQDataSingleRecord rec)
        {
            // Called after AddRecord, so the node for the newly placed record can be found,
            // checked and expanded.
            DataNode recNode = _model.FindNodeByActualData(rec);
            recNode.IsChecked = true;
            _model.Expand(recNode);
        }

        private T[] PartialArray<T>(T[] src)
        {
            // Kept ranges are copied back to back. For [0,2] and [6,9], src[0..2] lands in
            // dst[0..2] and src[6..9] in dst[3..6].
            T[] dst = new T[_newLength];
            int current = 0;
            foreach (Range<int> range in _rowsToKeep)
            {
                int length = range.To - range.From + 1;
                Array.Copy(src, range.From, dst, current, length);
                current += length;
            }
            return dst;
        }

        /// <summary>
        /// Restore from deleted state.
        /// </summary>
        public void Undo()
        {
            _model.PQDataManager.RemoveRecord(_trimmedRec);
            _model.PQDataManager.AddRecord(_parentRec, _recPositionIndex);
            RestoreView(_parentRec);
        }

        /// <summary>
        /// Restore from 'Undo' state, where the original record is restored.
        /// Replace the original record with the trimmed one again.
        /// </summary>
        public void Redo()
        {
            // Reuses the copy built by Execute instead of trimming again.
            _model.PQDataManager.RemoveRecord(_parentRec);
            _model.PQDataManager.AddRecord(_trimmedRec, _recPositionIndex);
            RestoreView(_trimmedRec);
        }

        /// <summary>
        /// Indicates whether this command can perform the Undo function.
        /// </summary>
        public bool CanUndo
        {
            get { return true; }
        }
    }
}
