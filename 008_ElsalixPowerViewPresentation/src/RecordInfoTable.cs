/*
 * Flattens a RecordInfo into a two-column table of label and value rows for the hierarchical table
 * renderers. Each group contributes a title row holding its name with an empty value, followed by
 * its items, and the title row's index is recorded so renderers can draw it as a section heading.
 * There are no column header levels or row header columns, and cell lookups index the flat list
 * directly.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Linq;
using Elsalix.PowerView.Common;

namespace Elsalix.PowerView.Presentation
{
    public class RecordInfoTable : IHierarchicalTable
    {
        protected List<InfoItem> _internalTable = new List<InfoItem>();
        private RecordInfo _recordInfo;
        private List<TitleRow> _titleRows = new List<TitleRow>();
        public int NumberOfDataColumns { get { return 2; } }
        public int NumberOfRows { get { return _internalTable.Count; } }
        public int NumberOfColumnHeaderLevels { get { return 0; } }
        public int NumberOfLeftmostColumnsToUseAsRowHeaders { get { return 0; } }

        public RecordInfoTable(RecordInfo recordInfo, bool isPrinting = false)
        {
            _recordInfo = recordInfo;

            foreach (InfoGroup group in _recordInfo.InfoGroups)
            {
                // The index is taken before the placeholder row is added, so it equals that row's
                // position in the flat list.
                _titleRows.Add(new TitleRow(_internalTable.Count, group.Name));
                _internalTable.Add(new InfoItem(group.Name, string.Empty));

                foreach (InfoItem info in group.InfoItems)
                {
                    // When printing, clamp descriptions are cut to the text before the first
                    // comma, or to at most 60 characters without a comma; e.g. "X, 1000 A" becomes
                    // "X". A new item is added, so the group's own item stays unchanged.
                    if (info.IsClampDescription && isPrinting == true)
                    {
                        string formattedValue = string.Empty;
                        if (info.Value.Contains(","))
                        {
                            formattedValue = info.Value.Substring(0, info.Value.IndexOf(','));
                        }
                        else
                        {
                            formattedValue = TruncateLongString(info.Value, 60);
                        }

                        InfoItem formattedInfo = new InfoItem(info.Name, formattedValue, true);
                        _internalTable.Add(formattedInfo);
                    }
                    else
                    {
                        _internalTable.Add(info);
                    }

                }
            }
        }

        public static string TruncateLongString(string str, int maxLength)
        {
           // Math.Min keeps Substring in range, so strings shorter than maxLength come back whole.
           return str.Substring(0, Math.Min(str.Length, maxLength));
        }

        public int GetColumnHeaderColumnSpan(int level, int dataColumnNumber)
        {
            return 1;
        }

        public int GetColumnHeaderRowSpan(int level, int dataColumnNumber)
        {
            return 1;
        }

        public string GetColumnHeaderText(int level, int dataColumnNumber)
        {
            return string.Empty;
        }

        public string GetTableValue(int dataColumnNumber, int row)
        {
            // Column 0 is the label; any other column number returns the value.
            if (dataColumnNumber == 0)
            {
                return _internalTable[row].Name;
            }
            else
            {
                return _internalTable[row].Value;
            }
        }

        public bool ShouldRenderCellAsHeader(int dataColumnNumber, int row)
        {
            return false;
        }

        public List<TitleRow> GetTitleRows()
        {
            return _titleRows;
        }

        public List<TitleRow> GetHeaderTitleRows()
        {
            return null;
        }
    }
}
