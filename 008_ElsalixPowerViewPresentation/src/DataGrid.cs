/*
 * Describes data-grid columns for the presentation layer: IDataColumnInfo carries one column's
 * header, bound property, alignment, format, converter, type code, option flags and drop-down
 * items, IDataGridInfo answers the same questions by column index, and ISupportDataGridInfo lets
 * an object hand out its grid description.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Elsalix.PowerView.Common;

namespace Elsalix.PowerView.Presentation
{
    /// <summary>
    /// Bit flags, combined with | and tested with &amp;; Editable is 16 and DropDownList 4096, so
    /// the value 8 and the bits from 32 to 2048 are unassigned.
    /// </summary>
    [Flags]
    public enum ColumnInfoOptions
    {
        None = 0,
        Sort = 1,
        Filter = 2,
        DefaultForSorting = 4,
        Editable = 16,
        
        DropDownList = 4096,
    }

    public enum FieldAlignment
    {
        Left,
        Center,
        Right
    }

    public interface IDataColumnInfo
    {
        string ColumnName { get; }

        string PropertyName { get; }

        FieldAlignment TextAlignment { get; }

        string TextFormat { get; }

        TypeConverter TypeConverter { get; }

        TypeCode TypeCode { get; }

        ColumnInfoOptions Options { get; }

        IEnumerable<object> DropDownItems { get; }
    }

    public interface IDataGridInfo
    {
        string GetColumnName(int i);

        string GetPropertyName(int i);

        string DefaultSortedPropertyName { get; }

        string GetColumnFormat(int i);

        int GetNumberOfColumns();

        bool ShouldFilterProperty(int i);

        bool ShouldSortProperty(int i);

        FieldAlignment GetPropertyAlignment(int i);

        bool IsColumnDropDown(int i);

        IEnumerable<object> GetDropDownItemsList(int i);
    }

    public interface ISupportDataGridInfo
    {
        DataGridInfo DataGridInfo { get; }
    }

}
