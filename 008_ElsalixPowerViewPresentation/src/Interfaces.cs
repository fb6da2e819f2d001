/*
 * Declares service contracts used across the presentation layer: IExport writes an IExportData to
 * an output file and IExportBuilder produces one; IChannelGroupsDataManager exposes values
 * addressed by group, channel, measurement and sample point numbers, with counts for each level;
 * the quantity, measurement, record-info and node interfaces describe groupable items, named data
 * series, and descriptive info for records and sites.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Presentation
{
    #region //[ General Section ]...................................

    #region [ IExport ]

    public interface IExport
    {
        void Transform(IExportData exportData, string outputFile);
    }

    #endregion [IExport]

    #region [ Generation Framework ]

    /// <summary>
    /// No access modifier, so the interface is internal to this assembly; the same holds for
    /// INodeGroupProvider.
    /// </summary>
    interface IExportBuilder
    {
        IExportData GetExportData();
    }

    #endregion [Generation Framework]

    #endregion

    #region //[ Channel groups ]...................................

    public interface IChannelGroupsDataManager
    {
        DateTime[] ActualTimeData { get; }

        QuantityInfo GetChannelYData(int groupNo, int channelNo);

        FloatingPointFormatter GetFloatingPointFormatter(int measNo);

        QuantityInfo GetGroupData(int groupNo);

        IPQMeasurementInfo GetMeasurementInfo(int measNo);

        double GetMeasurementData(int measNo, int pointNo);

        IEnumerable<IPQMeasurementInfo> GetAllMeasurements();

        string GetTime(int pointNo);

        int GetNumberOfChannelsPerGroup(int groupNo);

        int GetNumberOfMeasurementsPerChannel(int groupNo, int channelNo);

        int GetNumberOfMeasurementsPerGroup(int groupNo);

        List<IDataNodeView> HiddenNodes { get; }

        int NumberOfChannels { get; }

        int NumberOfGroups { get; }

        int NumberOfMeasurements { get; }

        int NumberOfSamples { get; }
    }

    #endregion

    #region //[ Quantities ]...................................

    public interface ISimpleQuantity
    {
        QuantityType QuantityType { get; set; }

        PhaseType PhaseType { get; set; }

        int PhaseNo { get; set; }
    }

    /// <summary>
    /// Extends ISimpleQuantity so grouping decisions can read quantity type, phase type and phase
    /// number; a strict and a loose match test are offered side by side for each GroupCriteria.
    /// </summary>
    public interface IGroupable : ISimpleQuantity
    {
        bool SupportsGrouping(GroupCriteria groupBy);

        bool MatchesGroupCriteriaStrict(IGroupable iGroupable, GroupCriteria groupBy);

        bool MatchesGroupCriteriaLoose(IGroupable iGroupable, GroupCriteria groupBy);

        bool MustGroupSeparately { get; }
    }

    #endregion

    #region //[ Measurements ]...................................

    public interface INamedMeasurement
    {
        IList Data { get; }

        string Name { get; }
    }

    /// <summary>
    /// Combines a named data list with measurement info, unit and quantity info, adding sample
    /// count, cache invalidation and record and site names.
    /// </summary>
    public interface IMeasurement : INamedMeasurement, IPQMeasurementInfo, ISupportQuantityUnit, ISupportQuantityInfo
    {
        int NumberOfSamples { get; }

        void InvalidateCache();

        string RecordName { get; }

        string SiteName { get; }
    }

    /// <summary>
    /// Typed form of the same measurement; AsSafeArray returns the data as a T array.
    /// </summary>
    public interface IMeasurement<T> : IMeasurement
    {
        T[] AsSafeArray { get; }
    }

    #endregion

    #region //[ Record info ]...................................

    public interface IInfoItem
    {
        string Name { get; }

        string Value { get; }
    }

    public interface IInfoGroup
    {
        string Name { get; }

        Bitmap Icon { get; }

        IEnumerable<IInfoItem> InfoItems { get; }
    }

    /// <summary>
    /// Name and CustomDescription are settable while Details and InfoGroups are read-only; each
    /// group lists name/value text pairs under a name and icon.
    /// </summary>
    public interface IRecordInfo
    {
        string Name { get; set; }

        string Details { get; }

        string CustomDescription { get; set; }

        IEnumerable<IInfoGroup> InfoGroups { get; }
    }

    #endregion

    #region //[ Nodes ]...................................

    public interface ISiteNodeInfo
    {
        string FullName { get; }

        DataNode SiteNode { get; }

        PQType SiteType { get; }
    }

    interface INodeGroupProvider
    {
        List<GroupNode> CreateEmptyNodeGroups();
    }

    #endregion
}
