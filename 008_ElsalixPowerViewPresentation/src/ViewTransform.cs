/*
 * Turns a flat list of scalar values into table rows of five phase slots each. Values are bucketed
 * by phase number, with averages in slot 4, the phase-1 bucket is padded with NaN placeholders for
 * quantities only other phases have, and then each phase-1 entry becomes one LocalizedRmsSingleRow
 * holding, per slot, the first value that RmsSameRow pairs with it.
 */
using System.Collections.Generic;
using System.Linq;
using Elsalix.PowerView.PQ;
using Elsalix.PowerView.Common;
using System.ComponentModel;

namespace Elsalix.PowerView.Presentation
{
    public class ViewTransform
    {
        #region Public interface [Tables]

        public BindingList<LocalizedRmsSingleRow> GetTableRows(IEnumerable<ScalarValue> list)
        {
            SmartQUList<ScalarValue> rmsList = null;

            // avoid conversions where possible
            if (list is SmartQUList<ScalarValue>)
            {
                // Reuses an existing SmartQUList instead of building a new one; the input is only
                // read, since rows are built in separate bucket lists.
                rmsList = list as SmartQUList<ScalarValue>;
            }
            else
            {
                rmsList = new SmartQUList<ScalarValue>(list);
            }


            BindingList<LocalizedRmsSingleRow> tableData = new BindingList<LocalizedRmsSingleRow>();

            // group all values by phase number
            SmartQUList<ScalarValue>[] rmsByPhase = new SmartQUList<ScalarValue>[5];
            for (uint i = 0; i < 5; i++)
            {
                rmsByPhase[i] = new SmartQUList<ScalarValue>();
            }

            rmsList.ExecuteForAll(delegate(ScalarValue rms)
            {
                // PhaseNumber indexes the bucket directly, so it must lie in 0 to 4; Average
                // values go to bucket 4 whatever their phase number.
                int phaseNo = rms.QuantityInfo.PhaseNumber;

                if (rms.QuantityInfo.PhaseType == PhaseType.Average)
                {
                    phaseNo = 4;
                }

                rmsByPhase[phaseNo].Add(rms);
            });

            // Not a copy: placeholders appended below become part of bucket 1 as well, so later
            // rows fill slot 1 with them, holding NaN.
            SmartQUList<ScalarValue> phaseL1 = rmsByPhase[1];

            // check if other phases have extra values - so that table
            // has same number of rows for all three phases
            for (int i = 0; i < 5; i++)
            {
                if (i != 1)
                {
                    // iterate through every element of list
                    foreach (ScalarValue singleValue in rmsByPhase[i])
                    {
                        bool found = false;
                        // try to find same row in phaseL1 list
                        foreach (ScalarValue quantityPhaseL1 in phaseL1)
                        {
                            if (RmsSameRow(quantityPhaseL1, singleValue))
                            {
                                found = true;
                                break;
                            }
                        }

                        // it doesn't exist, create one with
                        //  same unit, as in first L1 C quantity (with empty value)
                        if (!found)
                        {
                            // Example: bucket 1 holds only a voltage and bucket 2 a voltage and a
                            // current with matching units; the current finds no match, so a NaN
                            // current is appended and rowCount becomes 2.
                            phaseL1.Add(new ScalarValue(singleValue.QuantityInfo,
                                singleValue.UnitInfo, double.NaN));
                        }
                    }
                }
            }

            int rowCount = phaseL1.Count;
            Log.DebugWriteLine(this, "rowCount=", rowCount.ToString());
            for (int index = 0; index < rowCount; index++)
            {
                ScalarValue quantityPhaseL1 = phaseL1[index];

                ScalarValue[] singleRow = new ScalarValue[5];
                for (uint i = 0; i < 5; i++)
                {
                    // find corresponding phase for phaseL1[index]
                    SmartQUList<ScalarValue> currentList = rmsByPhase[i];
                    // A slot stays null when its bucket has no matching value, e.g. slot 0 when no
                    // value has phase number 0.
                    singleRow[i] = null;

                    // iterate through every element of list
                    foreach (ScalarValue singleValue in currentList)
                    {
                        // find coresponding row
                        if (RmsSameRow(quantityPhaseL1, singleValue))
                        {
                            singleRow[i] = singleValue;
                            break;
                        }
                    }
                }

                tableData.Add(new LocalizedRmsSingleRow(singleRow));
            }

            return tableData;
        }

        #endregion [Public interface]

        #region [ Misc ]

        /// <summary>
        /// Argument order matters: only the second value's Average phase type is accepted as a
        /// wildcard. Since &amp;&amp; binds tighter than ||, the sign check applies only to
        /// Frequency and FundamentalFrequency; other quantities match whatever their sign, as long
        /// as base type and unit agree.
        /// </summary>
        private static bool RmsSameRow(ScalarValue quantityPhaseL1, ScalarValue singleValue)
        {
            if (singleValue.QuantityInfo.QuantityTypeWithoutQualifierAndSign == quantityPhaseL1.QuantityInfo.QuantityTypeWithoutQualifierAndSign)
            {
                if (singleValue.QuantityInfo.QuantitySign == quantityPhaseL1.QuantityInfo.QuantitySign || 
                    singleValue.QuantityInfo.QuantityTypeWithoutQualifierAndSign != QuantityType.Frequency && singleValue.QuantityInfo.QuantityTypeWithoutQualifierAndSign != QuantityType.FundamentalFrequency) 
                {
                    if (singleValue.UnitInfo.Unit == quantityPhaseL1.UnitInfo.Unit)
                    {
                        return singleValue.QuantityInfo.PhaseType == quantityPhaseL1.QuantityInfo.PhaseType ||
                            singleValue.QuantityInfo.PhaseType == PhaseType.Average; // for rare cases, where there is no L1L2, L2L3 or L3L1 in meter
                    }
                }
            }

            return false;
        }

        #endregion [Misc]
    }
}
