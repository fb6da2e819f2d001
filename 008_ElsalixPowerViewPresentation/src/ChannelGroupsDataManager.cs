namespace Elsalix.PowerView.Presentation
{
    using PQ;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Lays the series of channel nodes out as table columns. The channels are put into groups by
    /// the group criteria, in the order the nodes come, and each channel gets one column per
    /// series that passes the interval filter. Measurement numbers run over all groups and
    /// channels in that order. The rows are the samples of the first channel's time axis.
    /// </summary>
    public class ChannelGroupsDataManager : IChannelGroupsDataManager
    {
        private class ChannelColumns
        {
            public QuantityInfo QuantityInfo;
            public List<ValueMeasurement> Measurements;
        }

        private class GroupColumns
        {
            public object Key;
            public QuantityInfo QuantityInfo;
            public readonly List<ChannelColumns> Channels = new List<ChannelColumns>();
            public int NumberOfMeasurements;
        }

        private readonly List<GroupColumns> _groups = new List<GroupColumns>();
        private readonly List<ValueMeasurement> _measurements = new List<ValueMeasurement>();
        private readonly List<FloatingPointFormatter> _formatters = new List<FloatingPointFormatter>();
        private readonly List<IDataNodeView> _hiddenNodes = new List<IDataNodeView>();
        private readonly TimeMeasurement _timeData;
        private readonly string _timeFormat;
        private readonly int _numberOfChannels;

        /// <summary>
        /// Nodes whose type is one of recordNodeTypes are records: they hold no series of their
        /// own and are passed over, as are nodes without series. A channel whose series are all
        /// filtered out is listed in HiddenNodes.
        /// </summary>
        public ChannelGroupsDataManager(IEnumerable<IDataNodeView> dataNodes, GroupCriteria groupBy, IntervalType intervalFilter,
            DataNodeType recordNodeTypes, string timeFormat)
        {
            _timeFormat = timeFormat;

            foreach (IDataNodeView node in dataNodes)
            {
                if ((node.DataNodeType & recordNodeTypes) > 0 || node.MultipleIntervalsCache == null)
                {
                    continue;
                }

                // A channel with a single series is shown unfiltered, so the filter can never
                // hide it completely.
                MultipleIntervals intervals = node.MultipleIntervalsCache;
                if (intervals.Count > 1)
                {
                    intervals = intervals.FilterByIntervalType(intervalFilter);
                }

                if (intervals.Count == 0)
                {
                    _hiddenNodes.Add(node);
                    continue;
                }

                if (_timeData == null)
                {
                    _timeData = node.TimeData;
                }

                ChannelColumns channel = new ChannelColumns();
                channel.QuantityInfo = intervals.QuantityInfo;
                channel.Measurements = intervals.GetAllIntervals();

                object key = GetGroupKey(channel.QuantityInfo, groupBy);
                GroupColumns group = _groups.Find(g => g.Key.Equals(key));
                if (group == null)
                {
                    // The group takes the quantity of its first channel, which its name is made of.
                    group = new GroupColumns();
                    group.Key = key;
                    group.QuantityInfo = channel.QuantityInfo;
                    _groups.Add(group);
                }

                group.Channels.Add(channel);
                group.NumberOfMeasurements += channel.Measurements.Count;
                _numberOfChannels++;
            }

            foreach (GroupColumns group in _groups)
            {
                foreach (ChannelColumns channel in group.Channels)
                {
                    foreach (ValueMeasurement measurement in channel.Measurements)
                    {
                        _measurements.Add(measurement);
                        _formatters.Add(new RangeBasedFloatingPoint(measurement.Min, measurement.Max));
                    }
                }
            }
        }

        /// <summary>
        /// Channels share a group when they share the key. The keys follow the names that
        /// Localization.GetGroupName gives: the energy direction, else the phase when grouping
        /// by phase, else the quantity without qualifier and sign.
        /// </summary>
        private static object GetGroupKey(QuantityInfo quantityInfo, GroupCriteria groupBy)
        {
            if (groupBy == GroupCriteria.EnergyDirection)
            {
                return quantityInfo.QuantityType.GetEnergyDirection();
            }

            if ((groupBy & GroupCriteria.Phase) > 0)
            {
                return new KeyValuePair<PhaseType, int>(quantityInfo.PhaseType, quantityInfo.PhaseNumber);
            }

            return quantityInfo.QuantityTypeWithoutQualifierAndSign;
        }

        public DateTime[] ActualTimeData
        {
            get { return _timeData == null ? new DateTime[0] : _timeData.ActualDateTime; }
        }

        public QuantityInfo GetChannelYData(int groupNo, int channelNo)
        {
            return _groups[groupNo].Channels[channelNo].QuantityInfo;
        }

        public FloatingPointFormatter GetFloatingPointFormatter(int measNo)
        {
            return _formatters[measNo];
        }

        public QuantityInfo GetGroupData(int groupNo)
        {
            return _groups[groupNo].QuantityInfo;
        }

        public IPQMeasurementInfo GetMeasurementInfo(int measNo)
        {
            return _measurements[measNo];
        }

        /// <summary>
        /// A series shorter than the time axis gives NaN past its end.
        /// </summary>
        public double GetMeasurementData(int measNo, int pointNo)
        {
            double[] values = _measurements[measNo].AsSafeArray;
            return pointNo < values.Length ? values[pointNo] : Double.NaN;
        }

        public IEnumerable<IPQMeasurementInfo> GetAllMeasurements()
        {
            foreach (ValueMeasurement measurement in _measurements)
            {
                yield return measurement;
            }
        }

        /// <summary>
        /// The sample time written with the time format given, see TimeMeasurement.GetFormattedData.
        /// </summary>
        public string GetTime(int pointNo)
        {
            return _timeData.GetFormattedData(_timeFormat)[pointNo];
        }

        public int GetNumberOfChannelsPerGroup(int groupNo)
        {
            return _groups[groupNo].Channels.Count;
        }

        public int GetNumberOfMeasurementsPerChannel(int groupNo, int channelNo)
        {
            return _groups[groupNo].Channels[channelNo].Measurements.Count;
        }

        public int GetNumberOfMeasurementsPerGroup(int groupNo)
        {
            return _groups[groupNo].NumberOfMeasurements;
        }

        public List<IDataNodeView> HiddenNodes
        {
            get { return _hiddenNodes; }
        }

        public int NumberOfChannels
        {
            get { return _numberOfChannels; }
        }

        public int NumberOfGroups
        {
            get { return _groups.Count; }
        }

        public int NumberOfMeasurements
        {
            get { return _measurements.Count; }
        }

        /// <summary>
        /// Counted on the actual times, since TimeMeasurement.NumberOfSamples needs them read
        /// first.
        /// </summary>
        public int NumberOfSamples
        {
            get { return ActualTimeData.Length; }
        }
    }
}
