/*
 * Splits the measurements of a MultipleIntervals into groups that share a UnitInfo and tags each
 * group with that unit. Each group keeps the source MultipleIntervals as its base. Instances come
 * only from the static factory, because the constructor is protected.
 */
using System.Collections.Generic;

namespace Elsalix.PowerView.Presentation
{
    public class SameAxisMultipleIntervals : MultipleIntervals, Elsalix.PowerView.PQ.ISupportQuantityUnit, Elsalix.PowerView.PQ.ISupportQuantityInfo
    {
        private readonly Elsalix.PowerView.PQ.UnitInfo _unitInfo;

        protected SameAxisMultipleIntervals(MultipleIntervals multipleIntervals,
            List<ValueMeasurement> list, Elsalix.PowerView.PQ.UnitInfo unitInfo) :
            base(multipleIntervals, list)
        {
            _unitInfo = unitInfo;
        }

        public static List<SameAxisMultipleIntervals> GetListOfSameAxisMultipleIntervals(MultipleIntervals multipleIntervals)
        {
            // Units are compared with ==. Each group's unit is taken from its first member, and
            // one SameAxisMultipleIntervals is made per group.
            List<List<ValueMeasurement>> groups = Common.GroupByCriteria<ValueMeasurement>.GroupItemsIntoLists(
                multipleIntervals.GetAllIntervals(), delegate(ValueMeasurement a, ValueMeasurement b)
                { return a.UnitInfo == b.UnitInfo; });
            List<SameAxisMultipleIntervals> result = new List<SameAxisMultipleIntervals>();
            foreach (List<ValueMeasurement> list in groups)
            {
                result.Add(new SameAxisMultipleIntervals(multipleIntervals, list, list[0].UnitInfo));
            }
            return result;
        }
	
        public Elsalix.PowerView.PQ.UnitInfo UnitInfo 
        {
	        get { return _unitInfo;}
        }

        public override string ToString()
        {
            // QuantityInfo comes from the base class.
            return "SameAxisMultipleIntervals (" + QuantityInfo.ToString() + ", " + UnitInfo.ToString() + ")";
        }
    }
}
