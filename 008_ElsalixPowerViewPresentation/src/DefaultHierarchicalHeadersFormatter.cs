/*
 * Flattens a multi-level column header into one string per data column by joining the texts of
 * each header level with " / ", top level first. For example, levels "Sales" and "North" on one
 * column give "Sales / North".
 */
using System.Collections.Generic;
using Elsalix.PowerView.Common;

namespace Elsalix.PowerView.Presentation
{
    class DefaultHierarchicalHeadersFormatter : IHierarchicalHeadersFormatter
    {
        public List<string> GetColumnHeadersAsOneString(IHierarchicalTable table)
        {
            int numberOfColumns = table.NumberOfDataColumns;
            int numberOfRows = table.NumberOfRows;
            int numberOfTitleRows = table.NumberOfColumnHeaderLevels;
            
            checked
            {
                int startIdx = 0;
                List<string> retVal = new List<string>();
                // default one line headers
                for (int j = startIdx; j < numberOfColumns; j++)
                {
                    // Level 0 is read for every column even when the table reports zero header
                    // levels, so the list always has NumberOfDataColumns entries.
                    retVal.Add(table.GetColumnHeaderText(0, j));
                }
                for (int i = 1; i < numberOfTitleRows; ++i)
                {
                    for (int j = startIdx; j < numberOfColumns; j++)
                    {
                        // Appends each deeper level to the string started for the same column.
                        retVal[j - startIdx] += " / " + table.GetColumnHeaderText(i, j);
                    }
                }
                return retVal;
            }
        }
    }
}
