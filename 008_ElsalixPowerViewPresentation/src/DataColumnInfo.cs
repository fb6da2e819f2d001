/*
 * Describes how one column of a data grid or export table is shown. It records which row property
 * supplies the value, the localized header, alignment, format string, type code, option flags,
 * optional drop-down items and an optional TypeConverter. Every shorter DataColumnInfo constructor
 * funnels into the full one. When no format is given, it fills the format from GetDefaultFormat,
 * and when no property name is given, it reuses the column name. SimpleDataColumnInfo is a lighter
 * variant with an unlocalized name, no options, no drop-down items and no converter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;

namespace Elsalix.PowerView.Presentation
{
    /// <summary>
    /// Predstavlja informacijo potrebno ob prikazu posameznega DataColumna na View-u. Te strani se mora
    /// držati tudi DataColumns v GUI-ju in drugih modeli, ki implementirajo ISupportsHierarchicalTable 
    /// ali ISupportDataGridInfo.
    /// </summary>
    public class DataColumnInfo : IDataColumnInfo
    {
        #region fields

        private readonly string _columnName;
        /// <summary>
        /// The property read from each row object, for example by GetTableValue through
        /// PropertyAccessorCache. It is never localized, so it must match the row type's property
        /// name exactly.
        /// </summary>
        private readonly string _propertyName;
        private readonly FieldAlignment _textAlignment;
        /// <summary>
        /// May be null. GetTableValue then falls back to TypeConverter, so a String column with a
        /// converter relies on this null default for the converter to be used.
        /// </summary>
        private readonly string _textFormat;
        private readonly TypeCode _typeCode;
        private readonly ColumnInfoOptions _options;
        private readonly IEnumerable<object> _dropDownItems;
        private readonly TypeConverter _typeConverter;
        
        #endregion


        #region properties

        /// <summary>
        /// Naziv columna, privzeto uporaba lokalizacije v primeru da je naziv column obstaja v bundle-u,
        /// v nasprotnem pa je vedno uporabljen naziv kot je poslan
        /// </summary>
        public string ColumnName { get { return _columnName; } }

        /// <summary>
        /// Naziv polja, ki ga je potreben dobiti iz objekta zaradi uporabe
        /// </summary>
        public string PropertyName { get { return _propertyName; } }

        /// <summary>
        /// Alinament uporabljen pri prikazu
        /// </summary>
        public FieldAlignment TextAlignment { get { return _textAlignment; } }

        /// <summary>
        /// Naziv formata, ki je bil uporabljen za formatiranje, ko se je uporabljala metoda ToString
        /// </summary>
        public string TextFormat { get { return _textFormat; } }

        /// <summary>
        /// Tip propertija, ki se pridobiva
        /// </summary>
        public TypeCode TypeCode{ get{ return _typeCode; } }

        /// <summary>
        /// Nekatere informaciej o objektu, ki jih dobimo iz izdelanega izpisa
        /// </summary>
        public ColumnInfoOptions Options { get { return _options; } }

        public IEnumerable<object> DropDownItems { get {return _dropDownItems;} }

        public TypeConverter TypeConverter { get { return _typeConverter; } }
        
        #endregion

        /// <summary>
        /// Picks a format from the type code alone. DateTime gets the localized long date-time
        /// pattern, Single and Double get "#,##0.00000", and String and every other code get null.
        /// For example, a Double 1234.5 renders as "1,234.50000" under a culture with comma
        /// grouping. An Int32 column gets no format.
        /// </summary>
        internal static string GetDefaultFormat(TypeCode typeCode)
        {
            switch (typeCode)
            {
                case TypeCode.String:
                {
                    return null;
                }
                case TypeCode.DateTime:
                {
                    return Localization.LongDateTimeWithMs;
                }
                case TypeCode.Single:
                case TypeCode.Double:
                {
                    return "#,##0.00000";
                }
                default:
                {
                    return null;
                }
            }
        }

        #region constructors

        /// <summary>
        /// The only convenience constructor that passes drop-down items. Like the others without a
        /// format argument, it derives the format from the type code.
        /// </summary>
        public DataColumnInfo(string columnName, string propertyName, FieldAlignment textAlignment, TypeCode typeCode, ColumnInfoOptions options, IEnumerable<object> dropDownItems)
            : this(columnName, propertyName, textAlignment, GetDefaultFormat(typeCode), null, typeCode, options, dropDownItems)
        {
        }

        public DataColumnInfo(string columnName, string propertyName, FieldAlignment textAlignment, TypeCode typeCode, ColumnInfoOptions options)
            : this(columnName, propertyName, textAlignment, GetDefaultFormat(typeCode), null, typeCode, options, null)
        {
        }
        /// <summary>
        /// Uses columnName both as the localization key for the header and as the property name, so
        /// the key must equal the row property name.
        /// </summary>
        public DataColumnInfo(string columnName, FieldAlignment textAlignment, TypeCode typeCode, ColumnInfoOptions options)
            : this(columnName, columnName, textAlignment, GetDefaultFormat(typeCode), null, typeCode, options, null)
        {
        }

        /// <summary>
        /// In GetTableValue the converter is consulted only when the derived format is null, which
        /// means type codes other than DateTime, Single and Double.
        /// </summary>
        public DataColumnInfo(string columnName, FieldAlignment textAlignment, TypeCode typeCode, TypeConverter typeConverter, ColumnInfoOptions options)
            : this(columnName, columnName, textAlignment, GetDefaultFormat(typeCode), typeConverter, typeCode, options, null)
        {
        }

        public DataColumnInfo(string columnName, FieldAlignment textAlignment, string textFormat, TypeCode typeCode, ColumnInfoOptions options)
            : this(columnName, columnName, textAlignment, textFormat, null, typeCode, options, null)
        {
        }

        public DataColumnInfo(string columnName, FieldAlignment textAlignment, string textFormat, TypeCode typeCode, TypeConverter typeConverter,  ColumnInfoOptions options)
            : this(columnName, columnName, textAlignment, textFormat, typeConverter, typeCode, options, null)
        {
        }

        public DataColumnInfo(string columnName, string propertyName, FieldAlignment textAlignment, string textFormat, TypeCode typeCode, ColumnInfoOptions options)
            : this(columnName, propertyName, textAlignment, textFormat, null, typeCode, options, null)
        {
        }

        /// <summary>
        /// Only this constructor assigns the fields. The name goes through Localization.GetString
        /// here, so every constructor yields a localized header while PropertyName keeps the raw
        /// key.
        /// </summary>
        public DataColumnInfo(string columnName, string propertyName, FieldAlignment textAlignment, string textFormat, TypeConverter typeConverter, TypeCode typeCode, ColumnInfoOptions options, IEnumerable<object> dropDownItems)
        {
            _columnName = Localization.GetString(columnName);
            _propertyName = propertyName;
            _textAlignment = textAlignment;
            _textFormat = textFormat;
            _typeConverter = typeConverter;
            _typeCode = typeCode;
            _options = options;
            _dropDownItems = dropDownItems;
        }

        #endregion
    }

    /// <summary>
    /// A minimal column description. HierarchicalTableExportTable wraps every exported column in
    /// one, as a left-aligned String column named by its header text.
    /// </summary>
    public class SimpleDataColumnInfo : IDataColumnInfo
    {
        #region private fields

        private readonly string _columnName;
        private readonly FieldAlignment _textAlignment;
        private readonly string _textFormat;
        private readonly TypeCode _typeCode;
        
        #endregion

        #region properties

        public string ColumnName { get { return _columnName; } }

        /// <summary>
        /// Returns the same text as ColumnName, so the header doubles as the lookup name.
        /// </summary>
        public string PropertyName { get { return _columnName; } }

        public FieldAlignment TextAlignment { get { return _textAlignment; } }

        public string TextFormat { get { return _textFormat; } }

        public TypeCode TypeCode { get { return _typeCode; } }

        public ColumnInfoOptions Options { get { return ColumnInfoOptions.None; } }

        public IEnumerable<object> DropDownItems { get { return null; } }

        public TypeConverter TypeConverter { get { return null; } }
        
        #endregion

        /// <summary>
        /// Unlike DataColumnInfo, the name is stored without localization.
        /// HierarchicalTableExportTable passes header strings that are already formatted.
        /// </summary>
        public SimpleDataColumnInfo(string columnName, FieldAlignment textAlignment, TypeCode typeCode)
        {
            _columnName = columnName;
            _textAlignment = textAlignment;
            _textFormat = DataColumnInfo.GetDefaultFormat(typeCode);
            _typeCode = typeCode;
        }
    }
}
