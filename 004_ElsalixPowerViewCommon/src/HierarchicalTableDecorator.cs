/*
 * Forwards every IHierarchicalTable member unchanged to a table fixed at construction, so a
 * subclass can override only the virtual members it needs. Subclasses can also reach the wrapped
 * table through OriginalTable.
 */
using System.Collections.Generic;

namespace Elsalix.PowerView.Common
{
    /// <summary>
    /// Actually pass through to original table. Use this as a guide when needed to "wrap" an existing object.
    /// Inherit from it to change only parts of its bahavior.
    /// </summary>
    public class HierarchicalTableDecorator : IHierarchicalTable
    {
        private readonly IHierarchicalTable _table;

        protected IHierarchicalTable OriginalTable
        {
            get { return _table; }
        }

        /// <summary>
        /// A null table is not rejected here; it fails with NullReferenceException on the first
        /// forwarded call.
        /// </summary>
        public HierarchicalTableDecorator(IHierarchicalTable table)
        {
            _table = table;
        }        

        /// <summary>
        /// The calculator sizes its width arrays from this count and then asks for values and
        /// header text per column, so overriding it generally needs matching overrides of those
        /// members.
        /// </summary>
        public virtual int NumberOfDataColumns
		{
			get { return _table.NumberOfDataColumns; }
		}
		public virtual int NumberOfRows
		{
			get { return _table.NumberOfRows; }
		}
		public virtual int NumberOfColumnHeaderLevels
		{
			get { return _table.NumberOfColumnHeaderLevels; }
		}
        public virtual int NumberOfLeftmostColumnsToUseAsRowHeaders
        {
            get { return _table.NumberOfLeftmostColumnsToUseAsRowHeaders; }
        }
        public virtual int GetColumnHeaderColumnSpan(int level, int dataColumnNumber)
        {
            return _table.GetColumnHeaderColumnSpan(level, dataColumnNumber);
        }
        public virtual int GetColumnHeaderRowSpan(int level, int dataColumnNumber)
        {
            return _table.GetColumnHeaderRowSpan(level, dataColumnNumber);
        }
        public virtual string GetColumnHeaderText(int level, int dataColumnNumber)
		{
			return _table.GetColumnHeaderText(level, dataColumnNumber);
		}
        public virtual string GetTableValue(int dataColumnNumber, int row)
		{
			return _table.GetTableValue(dataColumnNumber, row);
		}
        public virtual bool ShouldRenderCellAsHeader(int dataColumnNumber, int row)
        {
            return _table.ShouldRenderCellAsHeader(dataColumnNumber, row);
        }
        /// <summary>
        /// Null passes through unchanged; the calculator treats a null list as having no title
        /// rows.
        /// </summary>
        public virtual List<TitleRow> GetTitleRows()
        {
            return _table.GetTitleRows();
        }
        public virtual List<TitleRow> GetHeaderTitleRows()
        {
            return _table.GetHeaderTitleRows();
        }
	}
}
