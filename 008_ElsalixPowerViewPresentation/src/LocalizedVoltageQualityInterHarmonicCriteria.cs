/*
 * A criteria row for interharmonics. It reuses the base grid description but swaps the first
 * column for an editable Int32 column bound to HarmonicNumber, and reads and writes that number
 * through the wrapped criteria.
 */
using System;
using System.Collections.Generic;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Presentation
{
    public class LocalizedVoltageQualityInterHarmonicCriteria : LocalizedVoltageQualityCriteria
    {
        #region private fields

        private static DataGridInfo _columnInfoList;

        #endregion


        #region ISupportDataGridInfo Members

        public override DataGridInfo DataGridInfo
        {
            get
            {
                if (_columnInfoList == null)
                {
                    // Copies the base columns so the base list stays unchanged. The result is
                    // cached in this class's own static field.
                    var list = new List<IDataColumnInfo>(base.DataGridInfo);
                    list[0] = new DataColumnInfo(
                        "EN50160InterHarmonicNumber", "HarmonicNumber", FieldAlignment.Right, TypeCode.Int32, ColumnInfoOptions.Editable);
                    _columnInfoList = new DataGridInfo(list);

                }
                return _columnInfoList;
            }
        }

        #endregion

        public int HarmonicNumber
        {
            get { return _criteria.QuantityInfo.HarmonicNumber; }
            set
            {
                // Zero and negative numbers are ignored. The result of SetHarmonicNumber is
                // assigned back to the criteria.
                if (value > 0)
                {
                    _criteria.QuantityInfo = _criteria.QuantityInfo.SetHarmonicNumber(value);
                }
            }
        }

        #region constructors

        public LocalizedVoltageQualityInterHarmonicCriteria(PQCriteria criteria) : base(criteria)
        {
        }

        public LocalizedVoltageQualityInterHarmonicCriteria()
            : base()
        {
        }

        #endregion
    }
}
