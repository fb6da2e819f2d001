using System.Collections.Generic;
using System;
using Elsalix.PowerView.Presentation;
using Elsalix.PowerView.PQ;
using Elsalix.PowerView.Common;

namespace Elsalix.PowerView.Analyzer
{
    /// <summary>
    /// AxisChannelGroupingManager - we need to show multiple channels on one Y axis if the measured quantity is the same.
    /// AxisChannelGroupingManager takes care of this and keeps track of which axis is used by each channelAxis
    /// </summary>
	internal class AxisChannelGroupingManager
	{
        /// <summary>
        /// One entry per shared Y axis. The first channel registered for a quantity/unit pair
        /// represents every later channel that is merged onto that axis.
        /// </summary>
        private List<ChannelAxis> yActualAxisList;

        public AxisChannelGroupingManager()
        {
            yActualAxisList = new List<ChannelAxis>( 5 );
        }

        internal void Clear()
        {
            yActualAxisList.Clear();
        }

        public IEnumerable<ChannelAxis> ChannelAxisList
        {
            get { return yActualAxisList; }
        }

        public int NumberOfAxes
        {
            get { return yActualAxisList.Count; }
        }

        /// <summary>
        /// Get quantity type and measurement unit from id associated to corresponding axis Id. 
        /// AxisProperties are used because of ActualAxisID, which serves as the actual ID for the axis
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public ISupportQuantityUnit GetQuantityInfoForAxisID(int id)
        {
            // Returns the first entry with that ID, or null when no axis has it.
            foreach (var axis in yActualAxisList)
            {
                if (axis.Properties.ActualAxisID == id)
                {
                    return new QuantityUnitInfo(axis.Intervals.QuantityInfo, axis.Intervals.UnitInfo);
                }
            }

            return null;
        }

        /// <summary>
        /// Get appropriate axis id for quantity type and measurement unit
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public int GetAxisIDByQuantity(ISupportQuantityUnit type)
        {
            // Returns -1 when no existing axis has the same unit and quantity type.
            foreach (var axis in yActualAxisList)
            {
                if (AxisShouldBeMerged(axis.Intervals, type))
                {
                    return axis.Properties.ActualAxisID;
                }
            }

            return -1;
        }

        /// <summary>
        /// Find appropriate axis for given axisInfo. If axisInfo gives a quantity that is already present in yActualAxisList
        /// (meaning an axis for that quantity is already present),this method will find it and property axis.Properties.ActualAxisID
        /// will correspond to the actualAxisID for previously declared axis , which shuld be used.
        /// If axisInfo does not have previously declared axis, a new axis will be created 
        /// (axis.Properties.ActualAxisID will correspond to previousAxisID+1, which will result in new axis being shown on GUI)
        /// </summary>
        /// <param name="axis"></param>
		public void FindBestAxisAndUpdateAxisInfo( ChannelAxis axis )
        {
            Log.DebugWriteLine(this, "Get Y-axis started");
            // Entries are only added below, with ID 0 first and then the last ID plus 1. So IDs
            // run 0..n-1 in list order; for example, IDs 0, 1 and 2 give a new axis ID 3.
            if (yActualAxisList.Count > 0)
            {
                ChannelAxis tmpChannelAxis = null;
                for (int i = 0; i < yActualAxisList.Count; ++i)
                {
                    tmpChannelAxis = yActualAxisList[i];
                    if (AxisShouldBeMerged(axis, tmpChannelAxis))
                    {

                        // A merged channel is not added to the list. Its min/max widens the range
                        // of the axis it joins.
                        axis.Properties.ActualAxisID = tmpChannelAxis.Properties.ActualAxisID;
                        tmpChannelAxis.Properties.UpdateMinMax(axis.Properties);
                        Log.DebugWriteLine(this, string.Format("Found axis with unit ({0}/{1}) at axis {2}", axis.Intervals.QuantityInfo.QuantityTypeWithoutQualifierAndSign, axis.Intervals.UnitInfo, tmpChannelAxis.Properties.ActualAxisID));
                        return; // found match
                    }
                }

                // This line is reached only when the loop ran to the end without a match, so
                // tmpChannelAxis is the last entry, which holds the highest ID.
                axis.Properties.ActualAxisID = tmpChannelAxis.Properties.ActualAxisID + 1;
            }
            else
            {
                axis.Properties.ActualAxisID = 0;
            }

            Log.DebugWriteLine(this, string.Format("Axis with unit ({0}/{1}) not found. Will use axis {2}", axis.Intervals.QuantityInfo.QuantityTypeWithoutQualifierAndSign, axis.Intervals.UnitInfo, axis.Properties.ActualAxisID));
            yActualAxisList.Add(axis);
            Log.DebugWriteLine(this, string.Format("Axis added to yAxisList. (len = {0})", yActualAxisList.Count));

        }

        /// <summary>
        /// We check if both axes share the same PQ rates (for example for all channels U12, U12rms and U12_1s will all have same PQrates).
        /// It checks if both chartAxis measure the same value
        /// </summary>
        /// <param name="chartAxis1"></param>
        /// <param name="chartAxis2"></param>
        /// <returns></returns>
        public static bool AxisShouldBeMerged(ChannelAxis chartAxis1, ChannelAxis chartAxis2)
        {
            return AxisShouldBeMerged(chartAxis1.Intervals, chartAxis2.Intervals);
        }

        public static bool AxisShouldBeMerged(ISupportQuantityUnit quantityUnit1, ISupportQuantityUnit quantityUnit2)
        {
            // Only the unit and the quantity type without qualifier and sign are compared.
            // Channels that differ only in qualifier or sign therefore share one axis.
            return (quantityUnit1.UnitInfo == quantityUnit2.UnitInfo) &&
                (quantityUnit1.QuantityInfo.QuantityTypeWithoutQualifierAndSign == quantityUnit2.QuantityInfo.QuantityTypeWithoutQualifierAndSign);
        }

        /// <summary>
        /// Get unit symbol - used only for y-axis 
        /// </summary>
        /// <param name="axisInfo"></param>
        /// <returns></returns>
        public string GetLocalizedAxisName(ChannelAxis axisInfo)
        {
            return Localization.GetSymbolUnit( axisInfo.Intervals );
        }
	}
}
