/*
 * Implements IChannelGroupsDataManager by forwarding every member to Parent, which the derived
 * class supplies. Each member is virtual, so overriding one leaves the rest reading Parent. Counts
 * and data must stay consistent across overrides. ChannelDataHierarchicalTable sizes its arrays
 * from NumberOfMeasurements. It fills them by walking groups and channels with the per-group and
 * per-channel counts, so a mismatch there indexes out of range.
 */
namespace Elsalix.PowerView.Presentation
{
    using PQ;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Passes every request on to Parent. A derived class overrides only what it changes, e.g.
    /// adds samples or relabels times.
    /// </summary>
    public abstract class ChannelDataManagerWrapper : IChannelGroupsDataManager
    {
        /// <summary>
        /// Parent is read anew on every call, so the manager it returns may change between calls.
        /// </summary>
        protected abstract IChannelGroupsDataManager Parent { get; }

        /// <summary>
        /// ChannelGroupsDataManager counts its samples as the length of these times, so a wrapper
        /// that adds samples should change both this and NumberOfSamples.
        /// </summary>
        public virtual DateTime[] ActualTimeData
        {
            get { return Parent.ActualTimeData; }
        }

        public virtual QuantityInfo GetChannelYData(int groupNo, int channelNo)
        {
            return Parent.GetChannelYData(groupNo, channelNo);
        }

        public virtual FloatingPointFormatter GetFloatingPointFormatter(int measNo)
        {
            return Parent.GetFloatingPointFormatter(measNo);
        }

        public virtual QuantityInfo GetGroupData(int groupNo)
        {
            return Parent.GetGroupData(groupNo);
        }

        public virtual IPQMeasurementInfo GetMeasurementInfo(int measNo)
        {
            return Parent.GetMeasurementInfo(measNo);
        }

        /// <summary>
        /// measNo runs over all groups and channels in order; pointNo is the table row.
        /// </summary>
        public virtual double GetMeasurementData(int measNo, int pointNo)
        {
            return Parent.GetMeasurementData(measNo, pointNo);
        }

        public virtual IEnumerable<IPQMeasurementInfo> GetAllMeasurements()
        {
            return Parent.GetAllMeasurements();
        }

        /// <summary>
        /// pointNo has the same range as the rows, 0 to NumberOfSamples minus one.
        /// </summary>
        public virtual string GetTime(int pointNo)
        {
            return Parent.GetTime(pointNo);
        }

        public virtual int GetNumberOfChannelsPerGroup(int groupNo)
        {
            return Parent.GetNumberOfChannelsPerGroup(groupNo);
        }

        public virtual int GetNumberOfMeasurementsPerChannel(int groupNo, int channelNo)
        {
            return Parent.GetNumberOfMeasurementsPerChannel(groupNo, channelNo);
        }

        public virtual int GetNumberOfMeasurementsPerGroup(int groupNo)
        {
            return Parent.GetNumberOfMeasurementsPerGroup(groupNo);
        }

        public virtual List<IDataNodeView> HiddenNodes
        {
            get { return Parent.HiddenNodes; }
        }

        public virtual int NumberOfChannels
        {
            get { return Parent.NumberOfChannels; }
        }

        public virtual int NumberOfGroups
        {
            get { return Parent.NumberOfGroups; }
        }

        /// <summary>
        /// This count plus one, for the time column, is the number of table columns.
        /// </summary>
        public virtual int NumberOfMeasurements
        {
            get { return Parent.NumberOfMeasurements; }
        }

        public virtual int NumberOfSamples
        {
            get { return Parent.NumberOfSamples; }
        }
    }
}
