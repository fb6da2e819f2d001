using Elsalix.PowerView.Common;

namespace Elsalix.PowerView.Presentation
{
    /// <summary>
    /// The channel table of a data manager with three header rows, as the table view shows them:
    /// the group over all its columns, the channel over its columns, then the measurement. The
    /// time column header spans all three rows. The names come from the formatter.
    /// </summary>
    public class ChannelDataHierarchicalTable : ChannelDataSimpleHierarchicalTable
    {
        private readonly IHierarchicalColumnTableFormatter _formatter;

        // For each data column: its group and channel, and the last column of each. Column 0 is
        // the time column and stays unset.
        private readonly int[] _groupNo;
        private readonly int[] _channelNo;
        private readonly int[] _groupEndColumn;
        private readonly int[] _channelEndColumn;

        public ChannelDataHierarchicalTable(IChannelGroupsDataManager dataManager, IHierarchicalColumnTableFormatter formatter)
            : base(dataManager)
        {
            _formatter = formatter;

            int columns = NumberOfDataColumns;
            _groupNo = new int[columns];
            _channelNo = new int[columns];
            _groupEndColumn = new int[columns];
            _channelEndColumn = new int[columns];

            int column = 1;
            for (int g = 0; g < dataManager.NumberOfGroups; g++)
            {
                int groupEnd = column + dataManager.GetNumberOfMeasurementsPerGroup(g) - 1;

                for (int c = 0; c < dataManager.GetNumberOfChannelsPerGroup(g); c++)
                {
                    int channelEnd = column + dataManager.GetNumberOfMeasurementsPerChannel(g, c) - 1;

                    for (; column <= channelEnd; column++)
                    {
                        _groupNo[column] = g;
                        _channelNo[column] = c;
                        _groupEndColumn[column] = groupEnd;
                        _channelEndColumn[column] = channelEnd;
                    }
                }
            }
        }

        public override int NumberOfColumnHeaderLevels
        {
            get { return 3; }
        }

        /// <summary>
        /// A column inside a group or channel gets the span from it to the end of that group or
        /// channel, so a page that starts there still heads its part of the span.
        /// </summary>
        public override int GetColumnHeaderColumnSpan(int level, int dataColumnNumber)
        {
            if (dataColumnNumber == 0)
            {
                return 1;
            }

            switch (level)
            {
                case 0:
                    return _groupEndColumn[dataColumnNumber] - dataColumnNumber + 1;
                case 1:
                    return _channelEndColumn[dataColumnNumber] - dataColumnNumber + 1;
                default:
                    return 1;
            }
        }

        public override int GetColumnHeaderRowSpan(int level, int dataColumnNumber)
        {
            return dataColumnNumber == 0 && level == 0 ? 3 : 1;
        }

        public override string GetColumnHeaderText(int level, int dataColumnNumber)
        {
            if (dataColumnNumber == 0)
            {
                return level == 0 ? Localization.GetUtcTimeAxisName() : string.Empty;
            }

            switch (level)
            {
                case 0:
                    return _formatter.GetGroupName(DataManager.GetGroupData(_groupNo[dataColumnNumber]));
                case 1:
                    return _formatter.GetChannelName(DataManager.GetChannelYData(_groupNo[dataColumnNumber], _channelNo[dataColumnNumber]));
                default:
                    return _formatter.GetMeasurementName(DataManager.GetMeasurementInfo(dataColumnNumber - 1));
            }
        }
    }
}
