/*
 * Makes one quantity criteria editable in a data grid. The grid takes its columns from the
 * DataGridInfo layout, where the second argument of each column is the name of a property below.
 * It then reads and writes those properties, which pass straight through to the wrapped criteria.
 * Only the quantity column is read-only, so an edit to any of the four numeric limits changes the
 * criteria held here at once.
 */
using System.Collections.Generic;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Presentation
{
    /// <summary>
    /// Wraps a quantity PQCriteria (not an event one) so a grid can edit its limits. The quantity
    /// is shown by its localized name and cannot be changed.
    /// </summary>
    public class LocalizedVoltageQualityCriteria : ISupportDataGridInfo
    {
        /// <summary>
        /// Built on first read and then shared by every instance, since the layout depends on no
        /// instance's data.
        /// </summary>
        private static DataGridInfo _columnInfoList;

        protected PQCriteria _criteria;

        /// <summary>
        /// Virtual, so a derived class may give its rows another column layout.
        /// </summary>
        public virtual DataGridInfo DataGridInfo
        {
            get
            {
                if (_columnInfoList == null)
                {
                    _columnInfoList = GetColumnInfoList();
                }
                return _columnInfoList;
            }
        }

        private static DataGridInfo GetColumnInfoList()
        {
            return new DataGridInfo(new List<IDataColumnInfo> {
                new DataColumnInfo(
                    "EN50160QuantityType", "QuantityType", FieldAlignment.Left, System.TypeCode.String, ColumnInfoOptions.None),
                new DataColumnInfo(
                    "EN50160PercentOfIntervalsConsidered", "PercentOfIntervalsToConsider", FieldAlignment.Right, System.TypeCode.Double, ColumnInfoOptions.Editable),
                new DataColumnInfo(
                    "EN50160MaximumNegativeDelta", "MinThreshold", FieldAlignment.Right, System.TypeCode.Double, ColumnInfoOptions.Editable),
                new DataColumnInfo(
                    "EN50160MaximumPositiveDelta", "MaxThreshold", FieldAlignment.Right, System.TypeCode.Double, ColumnInfoOptions.Editable),
                new DataColumnInfo(
                    "EN50160ReferenceValue", "ReferenceValue", FieldAlignment.Right, System.TypeCode.Double, ColumnInfoOptions.Editable)
            });
        }

        public PQCriteria Criteria
        {
            get
            {
                return _criteria;
            }
        }

        /// <summary>
        /// Read-only, matching the column built with ColumnInfoOptions.None; the localized name is
        /// looked up again on each read.
        /// </summary>
        public string QuantityType
        {
            get
            {
                return Localization.GetQuantityType(_criteria.QuantityInfo.QuantityType);
            }
        }

        /// <summary>
        /// Each getter reads from the wrapped criteria and each setter writes to it, so no value is
        /// cached here and the value is passed on unchanged.
        /// </summary>
        public double PercentOfIntervalsToConsider
        {
            get { return _criteria.PercentOfIntervalsToConsider; }
            set { _criteria.PercentOfIntervalsToConsider = value; }
        }

        public double MinThreshold
        {
            get { return _criteria.MinThreshold; }
            set { _criteria.MinThreshold = value; }
        }

        public double MaxThreshold
        {
            get { return _criteria.MaxThreshold; }
            set { _criteria.MaxThreshold = value; }
        }

        public double ReferenceValue
        {
            get { return _criteria.ReferenceValue; }
            set { _criteria.ReferenceValue = value; }
        }

        /// <summary>
        /// Every property but Criteria reads through this reference, so a null criteria, which the
        /// parameterless constructor leaves, makes them throw NullReferenceException.
        /// </summary>
        public LocalizedVoltageQualityCriteria(PQCriteria criteria)
        {
            _criteria = criteria;
        }

        /// <summary>
        /// Needed for the new() constraint; the criteria stays null.
        /// </summary>
        public LocalizedVoltageQualityCriteria()
        {
        }
    }
}
