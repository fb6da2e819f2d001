/*
 * Holds an ordered, read-only list of column descriptions for one grid. It also derives, from the
 * columns' flags, whether sorting is on and which column sorts by default.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Elsalix.PowerView.Presentation
{
    public class DataGridInfo : ReadOnlyCollection<IDataColumnInfo>
    {
        #region fields

        private readonly IDataColumnInfo _defaultColumnForSorting;
        private readonly bool _enableSorting;
        
        #endregion


        #region properties

        public IDataColumnInfo DefaultColumnForSorting { get { return _defaultColumnForSorting; }}
        public bool EnableSorting { get { return _enableSorting; } }

        #endregion
        
        public DataGridInfo(params IDataColumnInfo[] list) : this(list as IList<IDataColumnInfo>)
        {
        }

        /// <summary>
        /// Scans the columns in order. A Sort flag turns sorting on, and from then on the first
        /// column serves as a fallback default. The first DefaultForSorting column becomes the
        /// default and ends the scan. For LocalizedPQAlarm, StartTime replaces the fallback. An
        /// empty list leaves both unset.
        /// </summary>
        public DataGridInfo(IList<IDataColumnInfo> list) : base(list)
        {
            foreach (var dataGridInfo in list)
            {
                if ((dataGridInfo.Options & ColumnInfoOptions.Sort) > 0)
                {
                    _enableSorting = true;
                }
                if ((dataGridInfo.Options & ColumnInfoOptions.DefaultForSorting) > 0)
                {
                    _defaultColumnForSorting = dataGridInfo;
                    break;
                }

                if ( _defaultColumnForSorting == null && _enableSorting )
                {
                    _defaultColumnForSorting = list[0];
                }
            }
        }

        public DataGridInfo WithoutColumns(params string[] columnNames)
        {
            var list = new List<IDataColumnInfo>(this);

            foreach (var columnName in columnNames)
            {
                // Matches on PropertyName. Rebuilding through the constructor recomputes the
                // sorting flags.
                list.RemoveAll(item => item.PropertyName == columnName);
            }

            return new DataGridInfo(list);
        }
    }
}
