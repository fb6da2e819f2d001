/*
 * Adapts harmonic voltage quality criteria for a grid. It reuses the base class columns with the
 * first one replaced by an editable harmonic number column, and it reads and writes the harmonic
 * number through the wrapped criteria's quantity info.
 */
using Elsalix.PowerView.Common;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Presentation
{
    public class LocalizedVoltageQualityHarmonicCriteria : LocalizedVoltageQualityCriteria
    {
        private static DataGridInfo _columnInfoList;

        public override DataGridInfo DataGridInfo
        {
            get
            {
                // The column list is built once and cached in a static field shared by all
                // instances; it is copied into a new list so the base class columns are left
                // unchanged.
                if (_columnInfoList == null)
                {
                    System.Collections.Generic.List<IDataColumnInfo> BaseColumnInfoList =
                        new System.Collections.Generic.List<IDataColumnInfo>(base.DataGridInfo);

                    // Index 0 is replaced, which needs the base class to supply at least one
                    // column.
                    BaseColumnInfoList[0] = new DataColumnInfo(
                        "EN50160HarmonicNumber", "HarmonicNumber",
                        FieldAlignment.Right, System.TypeCode.Int32, ColumnInfoOptions.Editable);

                    _columnInfoList = new DataGridInfo(BaseColumnInfoList);
                }

                return _columnInfoList;
            }
        }

        public int HarmonicNumber
        {
            get
            {
                return _criteria.QuantityInfo.HarmonicNumber;
            }
            set
            {
                // Zero and negative values are ignored without notice, so setting 0 keeps the
                // previous harmonic number.
                if (value > 0)
                {
                    // The quantity info returned by SetHarmonicNumber is assigned back to the
                    // criteria.
                    _criteria.QuantityInfo = _criteria.QuantityInfo.SetHarmonicNumber(value);
                }
            }
        }

        public LocalizedVoltageQualityHarmonicCriteria(PQCriteria criteria) : base(criteria)
        {
        }
        
        public LocalizedVoltageQualityHarmonicCriteria()
        {
        }

    }
}
