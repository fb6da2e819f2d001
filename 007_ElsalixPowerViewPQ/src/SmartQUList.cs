using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Elsalix.PowerView.Common;

namespace Elsalix.PowerView.PQ
{
    /// <summary>
    /// A smart quantity unit list
    /// <para>
    /// This class built on top of SmartQIList and provides filtering, finding
    /// and sorting methods.
    /// </para>
    /// </summary>
	public class SmartQUList<T> : SmartQIList<T>
		where T : ISupportQuantityUnit
	{
        #region PhaseOrder enum
        /// <summary>
        /// Chooses where phase 0 lands in SortByPhase(PhaseOrder). NeutralLast treats phase 0 as 4,
        /// so it follows L3; NeutralFirst keeps the raw numbers.
        /// </summary>
        public enum PhaseOrder
        {
            /// <summary>
            /// [0; L1; L2; L3]
            /// </summary>
            NeutralFirst,
            /// <summary>
            /// [L1; L2; L3, 0]
            /// </summary>
            NeutralLast
        }
        #endregion

        #region .ctors
        public SmartQUList()
            : base()
        {
        }

        /// <summary>
        /// Creates an instance that has precopied contents of the argument
        /// </summary>
        public SmartQUList(IEnumerable<T> other)
        {
            // Copies item references one by one, so the new list shares its items with the source.
            // A null argument throws when the loop starts.
            foreach (T item in other)
            {
                base.Add(item);
            }
        }
        #endregion

        #region Public properties
        /// <summary>
        /// Empty list of T.
        /// <para>
        /// This property is a simple shortcut to 'new SmartQUList&lt;T&gt;()'
        /// </para>
        /// </summary>
        public static SmartQUList<T> Empty
        {
            // Returns a fresh list on every read, so a caller that adds to it never affects
            // another caller.
            get { return new SmartQUList<T>(); }
        }
        #endregion

        #region Public static methods
        /// <summary>
        /// Returns an object of type SmartQUList&lt;T&gt; if possible, or creates a new one by copying contents of the parameter if it can't be used. 
        /// </summary>
        internal static SmartQUList<T> CreateFrom(IEnumerable<T> results)
        {
            // An argument that already is a SmartQUList<T>, or a subclass of it, is returned as
            // is, so later changes to the result also change the argument. Any other sequence is
            // copied.
            if (results is SmartQUList<T>)
                return (SmartQUList<T>)results;
            else
                return new SmartQUList<T>(results);
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Creates and returns a copy of this instance
        /// </summary>
        /// <returns>Newly created List object</returns>
        public SmartQUList<T> Clone()
        {
            // Shallow copy: the list is new, the items are shared. Every sort method sorts such a
            // copy, so this instance keeps its order.
            return new SmartQUList<T>(this);
        }

        /// <summary>
        /// Appends the content of the given other enumeration to the current instance
        /// </summary>
        public SmartQUList<T> Append(IEnumerable<T> other)
        {
            // Unlike the Filter and Sort methods, this changes this instance. Returning this lets
            // calls be chained.
            base.AddRange(other);
            return this;
        }
       
        /// <summary>
        /// Filters current instance according to given delegate and returns a new copy.
        /// </summary>
        public SmartQUList<T> FilterByQuantityUnit(Predicate<QuantityInfo> matchByQuantity, Predicate<UnitInfo> matchByUnit)
        {
            SmartQUList<T> recordings = new SmartQUList<T>();

            foreach (T item in this)
            {
                // The unit predicate runs only for items whose quantity already matched. A null
                // predicate throws only when the list has items; an empty list yields an empty
                // result.
                if (matchByQuantity(item.QuantityInfo) &&
                    matchByUnit(item.UnitInfo))
                {
                    recordings.Add(item);
                }
            }

            return recordings;
        }

        /// <summary>
        /// Filters current instance according to given delegate and returns a new copy.
        /// </summary>
		public SmartQUList<T> FilterByQuantity(Predicate<QuantityInfo> match) 
		{
			SmartQUList<T> recordings = new SmartQUList<T>();
			
			foreach (T item in this)
			{
				if (match(item.QuantityInfo))
				{
					recordings.Add(item);
				}
			}

			return recordings;
		}

        /// <summary>
        /// Filters current instance according to given specified quantity and returns a new copy.
        /// </summary>
        public SmartQUList<T> FilterByQuantity(QuantityType match)
        {
            SmartQUList<T> recordings = new SmartQUList<T>();

            foreach (T item in this)
            {
                // For a reference type T, a null item throws here, as in every Filter, Find and
                // Sort method that reads QuantityInfo.
                if (item.QuantityInfo.QuantityType == match)
                {
                    recordings.Add(item);
                }
            }

            return recordings;
        }

        /// <summary>
        /// Filters current instance according to given specified quantity and returns a new copy.
        /// <para>
        /// Restriction: matches currently can't contain PQMGda and PQMGhd. 
        /// Easiest way to overcome this restriction is to check each item separetaly using Forall method.
        /// </para>
        /// </summary>
        public SmartQUList<T> FilterByQuantity(params QuantityType[] matches)
        {
            SmartQUList<T> results = new SmartQUList<T>();

            // Repeated types in matches change nothing. An empty array yields an empty list, and a
            // null array throws from the List constructor. Each item costs a linear scan of the
            // types.
            List<QuantityType> matchList = new List<QuantityType>(matches);

            foreach (T item in this)
            {
                if (matchList.Contains(item.QuantityInfo.QuantityType))
                {
                    results.Add(item);
                }
            }

            return results;
        }

        /// <summary>
        /// Filters current instance according to given delegate and returns a new copy.
        /// </summary>
		public SmartQUList<T> FilterByUnit(Predicate<UnitInfo> match)
		{
			SmartQUList<T> recordings = new SmartQUList<T>();
			
			foreach (T item in this)
			{
				if (match(item.UnitInfo))
				{
					recordings.Add(item);
				}
			}

			return recordings;
		}

		/// <summary>
		/// Filters current instance according to given phase number (1, 2, 3, or 0) and returns a new copy.
		/// </summary>
		/// <param name="phaseNo"></param>
		/// <returns>new copy of qiulist that contains only Channels for given phase.</returns>
		public SmartQUList<T> FilterByPhase(int phaseNo)
		{
			SmartQUList<T> recordings = new SmartQUList<T>();
			
			foreach (T item in this)
			{
				// Exact match on the number. Per PhaseOrder, 0 is the neutral and 1 to 3 are L1 to
				// L3.
				if (item.QuantityInfo.PhaseNumber == phaseNo)
				{
					recordings.Add(item);
				}
			}

			return recordings;
		}

        /// <summary>
        /// Filters current instance according to given quantity type and phase type and returns a new copy.
        /// </summary>
		public SmartQUList<T> FilterByQuantityPhaseType(QuantityType match, PhaseType phaseType)
		{
			SmartQUList<T> recordings = new SmartQUList<T>();
			
			foreach (T item in this)
			{
				// Same test as FilterByQuantityPhase. A change to one should be made to both, so
				// the two names keep returning the same items.
				if ((item.QuantityInfo.QuantityType == match) && (item.QuantityInfo.PhaseType == phaseType))
				{
					recordings.Add(item);
				}
			}

			return recordings;
		}

        /// <summary>
        /// Filters current instance according to given quantity type and phase type and returns a new copy.
        /// </summary>
        public SmartQUList<T> FilterByQuantityPhase(QuantityType quantityType, PhaseType phaseType)
        {
            SmartQUList<T> recordings = new SmartQUList<T>();

            foreach (T item in this)
            {
                if ((item.QuantityInfo.QuantityType == quantityType) && (item.QuantityInfo.PhaseType == phaseType))
                {
                    recordings.Add(item);
                }
            }

            return recordings;
        }

        /// <summary>
        /// Finds first object whose QuantityInfo and UnitInfo match delegates.
        /// </summary>
		public T FindQuantityUnit(Predicate<QuantityInfo> matchByQuantity, Predicate<UnitInfo> matchByUnit)
		{
			foreach (T item in this)
			{
                if (matchByQuantity(item.QuantityInfo) && 
                    matchByUnit(item.UnitInfo))
				{
					return item;
				}
			}

			// For a reference type T, this null means no match. For a value type T it is the
			// zeroed value, which a caller cannot tell apart from a real item.
			return default(T);
		}

        /// <summary>
        /// Finds first object whose QuantityInfo matches delegate.
        /// </summary>
		public T FindByQuantity(Predicate<QuantityInfo> match)
		{
			foreach (T item in this)
			{
				if (match(item.QuantityInfo))
				{
					return item;
				}
			}

			return default(T);
		}

        /// <summary>
        /// Finds first object whose QuantityInfo matches given QuantityType.
        /// </summary>
        public T FindByQuantity(QuantityType match)
        {
            foreach (T item in this)
            {
                if (item.QuantityInfo.QuantityType == match)
                {
                    return item;
                }
            }

            return default(T);
        }

        /// <summary>
        /// Finds first object whose QuantityInfo matches given QuantityType and PhaseNumber.
        /// </summary>
        public T FindByQuantityPhase(QuantityType match, int phaseNo)
        {
            foreach (T item in this)
            {
                if ((item.QuantityInfo.QuantityType == match) &&
                    (item.QuantityInfo.PhaseNumber == phaseNo))
                {
                    return item;
                }
            }

            return default(T);
        }

        /// <summary>
        /// Finds first object whose QuantityInfo  matches given QuantityType and PhaseType.
        /// </summary>
        public T FindByQuantityPhaseType(QuantityType match, PhaseType phaseType)
        {
            foreach (T item in this)
            {
                if ((item.QuantityInfo.QuantityType == match) && (item.QuantityInfo.PhaseType == phaseType))
                {
                    return item;
                }
            }

            return default(T);
        }

        /// <summary>
        /// Finds first object whose QuantityInfo contains given PhaseNumber, or null.
        /// </summary>
		public T FindByPhase(int phaseNo)
		{
			foreach (T item in this)
			{
				if (item.QuantityInfo.PhaseNumber == phaseNo)
				{
					return item;
				}
			}

			return default(T);
		}

        /// <summary>
        /// Finds first object whose UnitInfo matches delegate.
        /// </summary>
		public T FindByUnit(Predicate<UnitInfo> match)
		{
			foreach (T item in this)
			{
				if (match(item.UnitInfo))
				{
					return item;
				}
			}

			return default(T);
		}

        /// <summary>
        /// Creates sorted list according to PhaseNumber of QuantityInfo.
        /// </summary>
		public SmartQUList<T> SortByPhase(PhaseOrder phaseOrder)
		{
			SmartQUList<T> sortedInstance = this.Clone();

			sortedInstance.Sort(
				delegate(T a, T b)
				{
					int phaseNumberA = a.QuantityInfo.PhaseNumber;
					int phaseNumberB = b.QuantityInfo.PhaseNumber;

					// Example with NeutralLast: phases [0, 2, 1, 3] get keys [4, 2, 1, 3] and sort
					// as L1, L2, L3, 0. A phase number above 4 still sorts after the neutral.
					if (phaseNumberA == 0 && phaseOrder == PhaseOrder.NeutralLast) 
					{
						phaseNumberA = 4;
					}
					if (phaseNumberB == 0 && phaseOrder == PhaseOrder.NeutralLast)
					{
						phaseNumberB = 4;
					}

					// The difference carries the sign of the order. With phase numbers from 0 to 4
					// it cannot overflow; ints far apart near their limits would wrap and invert
					// the order.
					return phaseNumberA - phaseNumberB;
				});

			return sortedInstance;
		}

		/// <summary>
		/// Creates sorted list according to PhaseNumber of QuantityInfo.
		/// <para>
		/// Sorting order is [0, L1, L2, L3]
		/// </para>
		/// </summary>
		public SmartQUList<T> SortByPhase()
		{
			SmartQUList<T> sortedInstance = this.Clone();

			sortedInstance.Sort(
				delegate(T a, T b)
				{
					// Same order as SortByPhase(PhaseOrder.NeutralFirst).
					return a.QuantityInfo.PhaseNumber - b.QuantityInfo.PhaseNumber; 
				});

			return sortedInstance;
		}

        /// <summary>
        /// Creates sorted list according to the given comparison.
        /// </summary>
		public SmartQUList<T> SortBy(Comparison<T> comparison)
		{
			SmartQUList<T> sortedInstance = this.Clone();
			
			sortedInstance.Sort(comparison);

			return sortedInstance;
		}

        /// <summary>
        /// Creates sorted list according to the given comparison of QuantityInfo.
        /// </summary>
        public SmartQUList<T> SortBy(Comparison<QuantityInfo> comparison)
        {
            SmartQUList<T> sortedInstance = this.Clone();

            sortedInstance.Sort(delegate(T a, T b)
            {
                return comparison(a.QuantityInfo, b.QuantityInfo);
            });

            return sortedInstance;
        }
		
        /// <summary>
        /// Returns a copy of SmartQUList&lt;T&gt; sorted by harmonic number
        /// </summary>
		public SmartQUList<T> SortByHarmonicNumber()
		{
			SmartQUList<T> results = this.Clone();

			// Same subtraction rule as the phase sort: the sign of the difference gives the order
			// while harmonic numbers stay far from the int limits.
			results.Sort(delegate(T a, T b) { return a.QuantityInfo.HarmonicNumber - b.QuantityInfo.HarmonicNumber; });

			return results;
		}

        /// <summary>
        /// Invokes an action for every item in the list
        /// </summary>
        public SmartQUList<T> ExecuteForAll(Action<T> code)
        {
            foreach (T item in this)
            {
                code(item);
            }
            // Returns this instance, not a copy, so calls can be chained.
            return this;
        }

        /// <summary>
        /// Creates a new instance of type List&lt;Tother&gt;
        /// <para>
        /// Elements are added by using provided delegate function. 
        /// </para>
        /// </summary>
        public List<Tother> CreateList<Tother>(Func<T, Tother> projection)
        {
            List<Tother> list = new List<Tother>();

            foreach (T item in this)
            {
                list.Add(projection(item));
            }

            return list;
        }

        /// <summary>
        /// Groups list elements by projection. 
        /// </summary>
        public Dictionary<Tgroup, SmartQUList<T>> GroupBy<Tgroup>(
            Func<T, Tgroup> groupProjection)
        {
            // Each group list keeps its items in list order. Keys use the default equality of
            // Tgroup; a projection that returns null throws from the Dictionary.
            Dictionary<Tgroup, SmartQUList<T>> result = new Dictionary<Tgroup, SmartQUList<T>>();

            foreach (T item in this)
            {
                Tgroup group = groupProjection(item);

                SmartQUList<T> itemsInGroup = null;
                if (result.TryGetValue(group, out itemsInGroup) == false)
                {
                    itemsInGroup = new SmartQUList<T>();
                    result.Add(group, itemsInGroup);
                }

                itemsInGroup.Add(item);
            }

            return result;
        }

        /// <summary>
        /// Finds first enumeration item that isn't null
        /// </summary>
        public T FindFirstNonNull()
        {
            foreach (T item in this)
            {
                // For a value type T this is always true, so the first item is returned whatever
                // its value.
                if (item != null)
                {
                    return item;
                }
            }

            return default(T);
        }

        /// <summary>
        /// Returns list of distinct elements
        /// </summary>
        public SmartQUList<T> Distinct()
        {
            SmartQUList<T> result = new SmartQUList<T>();

            // The Dictionary serves as a set: the first of equal items is kept and list order is
            // preserved. Equality comes from the Equals and GetHashCode of T, which must agree. A
            // null item throws.
            Dictionary<T, object> distinctItems = new Dictionary<T, object>();
            foreach (T item in this)
            {
                if (!distinctItems.ContainsKey(item))
                {
                    result.Add(item);
                    distinctItems[item] = null;
                }
            }

            return result;
        }

        /// <summary>
        /// Returns list containing only distincts elements, based on specified comparison criteria
        /// </summary>
        public SmartQUList<T> Distinct(Func<T, T, bool> comparison)
        {
            SmartQUList<T> result = new SmartQUList<T>();

            // Compares each item with every item kept so far, so cost grows with the square of the
            // count. The first item of each matching group is kept. comparison gets the new item
            // first and the kept one second.
            foreach ( T item in this )
            {
                bool match = false;
                foreach (T i in result)
                {
                    if ( comparison (item, i ))
                    {
                        match = true;
                        break;
                    }
                }

                if (match == false)
                    result.Add(item);
            }

            return result;
        }

        #endregion
	}	
}
