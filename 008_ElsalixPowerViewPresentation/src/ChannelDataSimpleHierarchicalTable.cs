using System.Collections.Generic;
using Elsalix.PowerView.Common;

namespace Elsalix.PowerView.Presentation
{
    /// <summary>
    /// The channel table of a data manager with one header row: the first column holds the sample
    /// times and acts as row header, then one column per measurement, named by its symbol, phase,
    /// unit and interval type. Values are written as the table view shows them.
    /// </summary>
    public class ChannelDataSimpleHierarchicalTable : IHierarchicalTable
    {
        private readonly IChannelGroupsDataManager _dataManager;

        protected IChannelGroupsDataManager DataManager
        {
            get { return _dataManager; }
        }

        public ChannelDataSimpleHierarchicalTable(IChannelGroupsDataManager dataManager)
        {
            _dataManager = dataManager;
        }

        public int NumberOfDataColumns
        {
            get { return _dataManager.NumberOfMeasurements + 1; }
        }

        public int NumberOfRows
        {
            get { return _dataManager.NumberOfSamples; }
        }

        public virtual int NumberOfColumnHeaderLevels
        {
            get { return 1; }
        }

        public int NumberOfLeftmostColumnsToUseAsRowHeaders
        {
            get { return 1; }
        }

        public virtual int GetColumnHeaderColumnSpan(int level, int dataColumnNumber)
        {
            return 1;
        }

        public virtual int GetColumnHeaderRowSpan(int level, int dataColumnNumber)
        {
            return 1;
        }

        public virtual string GetColumnHeaderText(int level, int dataColumnNumber)
        {
            if (dataColumnNumber == 0)
            {
                return Localization.GetUtcTimeAxisName();
            }

            return Localization.GetSymbolPhaseUnitInterval(_dataManager.GetMeasurementInfo(dataColumnNumber - 1));
        }

        /// <summary>
        /// NaN and infinite values give the empty table entry, see FloatingPointFormatter.
        /// </summary>
        public string GetTableValue(int dataColumnNumber, int row)
        {
            if (dataColumnNumber == 0)
            {
                return _dataManager.GetTime(row);
            }

            int measNo = dataColumnNumber - 1;
            return _dataManager.GetFloatingPointFormatter(measNo).GetTableFormattedString(_dataManager.GetMeasurementData(measNo, row));
        }

        public bool ShouldRenderCellAsHeader(int dataColumnNumber, int row)
        {
            return false;
        }

        /// <summary>
        /// The table has no title rows.
        /// </summary>
        public List<TitleRow> GetTitleRows()
        {
            return null;
        }

        public List<TitleRow> GetHeaderTitleRows()
        {
            return null;
        }
    }
}
