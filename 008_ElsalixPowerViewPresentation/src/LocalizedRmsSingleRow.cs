/*
 * Presents one quantity's RMS values as a table row: symbol, name, L1, L2, L3, neutral, total and
 * unit. The constructor converts the ScalarValue array to display strings once, taking the
 * quantity and unit from the first non-null entry. The properties then read fixed array slots.
 * PhaseColumnNames and LineColumnNames list header texts in grid-column order.
 */
using System;
using System.ComponentModel.Design;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Presentation
{
    public class LocalizedRmsSingleRow : ISupportDataGridInfo
    {
        #region private fields

        private static DataGridInfo _columnInfoList;
        private QuantityInfo quantityInfo;
        private UnitInfo unitInfo;
        private string[] _rmsValues;
        /// <summary>
        /// Localized once when the type is initialized, so these headers keep the language active
        /// at that moment.
        /// </summary>
        public static readonly string[] PhaseColumnNames = new string[]{
                Localization.GetString("RmsTableSymbol"), Localization.GetString("RmsTableName"),
                Localization.GetString("RmsTableL1"), Localization.GetString("RmsTableL2"),
                Localization.GetString("RmsTableL3"),
                Localization.GetString("RmsTableLN"), Localization.GetString("RmsTableTotal"),
                Localization.GetString("RmsTableUnit")};

        /// <summary>
        /// The entries at the LN and Total positions are null.
        /// </summary>
        public static readonly string[] LineColumnNames = new string[]{
                Localization.GetString("RmsTableSymbol"), Localization.GetString("RmsTableName"),
                Localization.GetString("RmsTableL12"), Localization.GetString("RmsTableL23"),
                Localization.GetString("RmsTableL31"),
                null, null,
                Localization.GetString("RmsTableUnit")};

        #endregion

        #region ISupportDataGridInfo implementation

        public DataGridInfo DataGridInfo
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
            // Each first argument is localized for the header, and the second binds to a property
            // of this class. Symbol is DefaultForSorting, but no column has Sort, so DataGridInfo
            // reports EnableSorting false.
            return new DataGridInfo(
                        new DataColumnInfo("RmsTableSymbol", "Symbol", FieldAlignment.Center, TypeCode.String, ColumnInfoOptions.DefaultForSorting),
                        new DataColumnInfo("RmsTableName", "Name", FieldAlignment.Left, TypeCode.String, ColumnInfoOptions.None),
                        new DataColumnInfo("RmsTableL1", "L1", FieldAlignment.Right, TypeCode.String, ColumnInfoOptions.None),
                        new DataColumnInfo("RmsTableL2", "L2", FieldAlignment.Right, TypeCode.String, ColumnInfoOptions.None),
                        new DataColumnInfo("RmsTableL3", "L3", FieldAlignment.Right, TypeCode.String, ColumnInfoOptions.None),
                        new DataColumnInfo("RmsTableLN", "LN", FieldAlignment.Right, TypeCode.String, ColumnInfoOptions.None),
                        new DataColumnInfo("RmsTableTotal", "Total", FieldAlignment.Right, TypeCode.String, ColumnInfoOptions.None),
                        new DataColumnInfo("RmsTableUnit", "Unit", FieldAlignment.Center, TypeCode.String, ColumnInfoOptions.None));
        }

        #endregion

        /// <summary>
        /// Returns QuantityInfo for this row. Can be null, if it is empty.
        /// </summary>
        public QuantityInfo GetQuantityInfo()
        {
            return quantityInfo;
        }
        #region properties
        
        public string Symbol {
            get
            {
                
                // Only active and apparent power append the quantity sign to the symbol; other
                // quantities show the symbol alone.
                if (quantityInfo.QuantityTypeWithoutQualifierAndSign == QuantityType.ActivePower || quantityInfo.QuantityTypeWithoutQualifierAndSign == QuantityType.ApparentPower)
                {
                    return Localization.GetSymbolOnly(quantityInfo.QuantityType) +
                        Localization.GetQuantitySign(quantityInfo.QuantitySign);
                }
                else
                {
                    return Localization.GetSymbolOnly(quantityInfo.QuantityType);
                }
            }
        }
        
        public string Name { get { return Localization.GetQuantityType(quantityInfo.QuantityType); } }

        public string Unit { get { return Localization.GetUnit(unitInfo.Unit, unitInfo.UnitPrefix); } }

        public string L1
        {
            get
            {
                return _rmsValues[1];
            }
        }

        public string L2
        {
            get
            {
                return _rmsValues[2];
            }
        }

        public string L3
        {
            get
            {
                return _rmsValues[3];
            }
        }

        /// <summary>
        /// The array puts neutral first: index 0 is LN, 1 to 3 are L1 to L3, and 4 is Total. An
        /// input array therefore needs at least five entries for every value property to be
        /// readable.
        /// </summary>
        public string LN
        {
            get
            {
                return _rmsValues[0];
            }
        }

        public string Total 
        {
            get
            {
                return _rmsValues[4];
            }
        }
        #endregion


        #region constructor

        /// <summary>
        /// For a non-null array, quantity and unit come from the first non-null entry, and each
        /// slot is converted using its index as the phase number. A null array gives ten null slots
        /// and default QuantityInfo and UnitInfo.
        /// </summary>
        public LocalizedRmsSingleRow(ScalarValue[] rmsValues)
        {
            if (rmsValues != null)
            {
                _rmsValues = new string[rmsValues.Length];
                for (int i = 0; i < rmsValues.Length; i++)
                {
                    var rmsValue = rmsValues[i];
                    if (quantityInfo == null && rmsValue != null )
                    {
                        quantityInfo = rmsValue.QuantityInfo;
                        unitInfo = rmsValue.UnitInfo;
                    }
                    _rmsValues[i] = PrepareForDisplay(rmsValue, i);
                }
            }
            else
            {
                _rmsValues = new string[10];
                quantityInfo = new QuantityInfo();
                unitInfo = new UnitInfo();
            }
            
        }

        /// <summary>
        /// Leaves all fields null, so GetQuantityInfo returns null and ToString returns "null".
        /// </summary>
        public LocalizedRmsSingleRow()
        {
        }

        private string PrepareForDisplay(ScalarValue value, int phaseNo)
        {
            // Missing or invalid values become the empty table entry instead of a formatted
            // number.
            if (value == null || !value.ValueValid)
            {
                return Localization.EmptyRmsTableEntry;
            }
            else
            {
                return Localization.GetRmsTableEntry(value, phaseNo);
            }
        }

        #endregion

        public override string ToString()
        {
            if(quantityInfo != null)
            {
                return string.Format(quantityInfo.ToString() + ", VAL = {0} | {1} | {2} | {3}", L1, L2, L3, LN, Total);
            }
            else
            {
                return "null";
            }
        }

    }
}
