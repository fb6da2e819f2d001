using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Elsalix.PowerView.PQ
{
    /// <summary>
    /// List of PQMeasurement with filter and find helpers. Except in FilterByQuantityInterval,
    /// every test skips measurements whose ParentChannel is null, because quantity and phase are
    /// read from that channel.
    /// </summary>
    public class SmartPQMList : List<PQMeasurement>
    {
        #region .ctors
        /// <summary>
        /// Creates an instance that has precopied contents of the argument
        /// </summary>
        public SmartPQMList(Collection<PQMeasurement> other)
        {
            // Copies item references, so the measurements themselves are shared. A
            // Collection<PQMeasurement> argument binds here rather than to the IEnumerable
            // overload, with the same result.
            foreach (PQMeasurement item in other)
            {
                this.Add(item);
            }
        }

        /// <summary>
        /// Creates an instance that has precopied contents of the argument
        /// </summary>
        public SmartPQMList(IEnumerable<PQMeasurement> other)
        {
            foreach (PQMeasurement item in other)
            {
                this.Add(item);
            }
        }

        /// <summary>
        /// Creates an instance that has precopied contents of the argument
        /// </summary>
        public SmartPQMList(SmartPQMList other)
        {
            // Binds for a SmartPQMList argument. It makes the same shallow copy as the other
            // constructors.
            foreach (PQMeasurement item in other)
            {
                this.Add(item);
            }
        }

        /// <summary>
        /// Creates an instance without any parameter
        /// </summary>
        public SmartPQMList()
        {

        }

        #endregion

        #region Project
        /// <summary>
        /// Project PQMeasurements
        /// </summary>
        public IEnumerable<TTarget> Project<TTarget>(
            Func<PQMeasurement, TTarget> func)
        {
            // Select is deferred: the list is read only when the result is enumerated, so later
            // changes show up. Changing the list during that enumeration throws
            // InvalidOperationException.
            return this.Select(func);
        }
        #endregion

        #region FilterByQuantityInterval
        /// <summary>
        /// Filters current instance according to given delegate and returns a new copy.
        /// </summary>
        public SmartPQMList FilterByQuantityInterval(Predicate<QuantityInfo> channelCriteriaMatch, Predicate<IntervalType> measurementCriteriaMatch)
        {
            SmartPQMList recordings = new SmartPQMList();

            foreach (PQMeasurement item in this)
            {
                // Without a parent channel, the channel predicate is skipped and the item is kept
                // on its interval type alone. The other filters drop such items.
                if (item.ParentChannel != null)
                {
                    // measurementCriteriaMatch runs only when the channel predicate passed.
                    if (channelCriteriaMatch(item.ParentChannel.QuantityInfo) && measurementCriteriaMatch(item.IntervalType))
                    {
                        recordings.Add(item);
                    }
                }
                else
                {
                    if (measurementCriteriaMatch(item.IntervalType))
                    {
                        recordings.Add(item);
                    }
                }
            }

            return recordings;
        }
        #endregion

        #region FilterByQuantity
        /// <summary>
        /// Filters current instance according to given delegate and returns a new copy.
        /// </summary>
        public SmartPQMList FilterByQuantity(Predicate<QuantityInfo> channelCriteriaMatch)
        {
            SmartPQMList recordings = new SmartPQMList();

            foreach (PQMeasurement item in this)
            {
                if ((item.ParentChannel != null) && channelCriteriaMatch(item.ParentChannel.QuantityInfo))
                {
                    recordings.Add(item);
                }
            }

            return recordings;
        }

        /// <summary>
        /// Filters current instance according to given QuantityType and returns a new copy.
        /// </summary>
        public SmartPQMList FilterByQuantity(QuantityType quantityType)
        {
            SmartPQMList recordings = new SmartPQMList();

            foreach (PQMeasurement item in this)
            {
                if ((item.ParentChannel != null))
                {
                    QuantityType quantityTypeChannel = item.ParentChannel.QuantityInfo.QuantityType;

                    if (quantityTypeChannel == quantityType)
                    {
                        recordings.Add(item);
                    }
                }
            }

            return recordings;
        }

        /// <summary>
        /// Filters current instance according to given quantity types and returns a new copy.
        /// </summary>
        public SmartPQMList FilterByQuantity(params QuantityType[] quantityTypeList)
        {
            SmartPQMList recordings = new SmartPQMList();

            foreach (PQMeasurement item in this)
            {
                if (item.ParentChannel != null)
                {
                    QuantityType channelQuantityType = item.ParentChannel.QuantityInfo.QuantityType;

                    // break stops after the first hit, so a type repeated in quantityTypeList does
                    // not add the item twice. An empty array yields an empty list.
                    foreach (var quantityType in quantityTypeList)
                    {
                        if (quantityType == channelQuantityType)
                        {
                            recordings.Add(item);
                            break;
                        }
                    }
                }
            }

            return recordings;
        }
        #endregion

        #region FilterByQuantity based on quantity type and phase type
        /// <summary>
        /// Filters current instance according to given quantity type and phase type and returns a new copy.
        /// </summary>
        public SmartPQMList FilterByQuantityPhase(QuantityType quantityType, PhaseType phaseType)
        {
            SmartPQMList recordings = new SmartPQMList();

            foreach (PQMeasurement item in this)
            {
                if (item.ParentChannel != null &&
                    (item.ParentChannel.QuantityInfo.QuantityType == quantityType) &&
                    (item.ParentChannel.QuantityInfo.PhaseType == phaseType))
                {
                    recordings.Add(item);
                }
            }

            return recordings;
        }
        #endregion

        #region FindByQuantity
        /// <summary>
        /// Finds first PQMeasurement which has quantity type the same, or NULL.
        /// </summary>
        public PQMeasurement FindByQuantity(QuantityType quantityType)
        {
            foreach (PQMeasurement item in this)
            {
                if (item.ParentChannel != null &&
                    item.ParentChannel.QuantityInfo.QuantityType == quantityType)
                {
                    return item;
                }
            }

            // null means no match. Items without a parent channel are never returned.
            return null;
        }
        #endregion

        #region FindByPhase
        /// <summary>
        /// Finds first PQMeasurement which has phase number the same, or NULL.
        /// </summary>
        public PQMeasurement FindByPhase(int phaseNumber)
        {
            foreach (PQMeasurement item in this)
            {
                if (item.ParentChannel != null &&
                    item.ParentChannel.QuantityInfo.PhaseNumber == phaseNumber)
                {
                    return item;
                }
            }

            return null;
        }
        #endregion

        #region FindByQuantityPhase
        /// <summary>
        /// Finds first PQMeasurement which has parent channel that is matching the give search arguments
        /// </summary>
        public PQMeasurement FindByQuantityPhase(QuantityType quantityType, PhaseType phaseType)
        {
            foreach (PQMeasurement item in this)
            {
                if (item.ParentChannel != null &&
                    item.ParentChannel.QuantityInfo.QuantityType == quantityType &&
                    item.ParentChannel.QuantityInfo.PhaseType == phaseType)
                {
                    return item;
                }
            }

            return null;
        }
        #endregion

        #region FilterByPhase
        /// <summary>
        /// Filters current instance according to given phase number (1, 2, 3, or 0) and returns a new copy.
        /// </summary>
        /// <param name="phaseNumber"></param>
        /// <returns>new copy of qiulist that contains only Channels for given phase.</returns>
        public SmartPQMList FilterByPhase(int phaseNumber)
        {
            SmartPQMList recordings = new SmartPQMList();

            foreach (PQMeasurement item in this)
            {
                if (item.ParentChannel != null && item.ParentChannel.QuantityInfo.PhaseNumber == phaseNumber)
                {
                    recordings.Add(item);
                }
            }

            return recordings;
        }
        #endregion

        #region Invoke Actions on List Items
        /// <summary>
        /// Invokes an action for every item in the list
        /// </summary>
        public void ExecuteForAll(Action<PQMeasurement> code)
        {
            // The action may change each measurement but must not add or remove items, because the
            // List enumerator then throws InvalidOperationException.
            foreach (PQMeasurement item in this)
            {
                code(item);
            }
        }
        #endregion

        #region Public properties
        /// <summary>
        /// Empty list of PQMeasurement.
        /// <para>
        /// This property is a simple shortcut to 'new SmartPQMList()'
        /// </para>
        /// </summary>
        public static SmartPQMList Empty
        {
            // Fresh list on each read, so callers can add to it freely.
            get { return new SmartPQMList(); }
        }
        #endregion

        #region Utils
        /// <summary>
        /// Finds any element in the collection, if such exists
        /// </summary>
        public PQMeasurement FindAny()
        {
            // Same result as First(): the first item, or null when the list is empty.
            if (this.Count > 0)
            {
                return this[0];
            }
            return null;
        }

        /// <summary>
        /// Gets a first element in the collection, if such exists
        /// </summary>
        public PQMeasurement First()
        {
            // On a SmartPQMList this method hides the LINQ First extension, so an empty list gives
            // null instead of an exception. First with a predicate still binds to LINQ.
            if (this.Count > 0)
            {
                return this[0];
            }
            return null;
        }

        /// <summary>
        /// Gets a last element in the collection, if such exists
        /// </summary>
        public PQMeasurement Last()
        {
            if (this.Count > 0)
            {
                // Index Count - 1. Like First, it gives null instead of an exception when the list
                // is empty.
                return this[this.Count - 1];
            }
            return null;
        } 
        #endregion
    }
}
