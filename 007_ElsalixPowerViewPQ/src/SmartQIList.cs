using System;
using System.Collections.Generic;
using System.Linq;

namespace Elsalix.PowerView.PQ
{
    /// <summary>
    /// Generic container for type <typeparamref name="T"/> that handles quantity requests originating with -at least- the <see cref="ISupportQuantityInfo.QuantityInfo"/> property.
    /// </summary>
    /// <typeparam name="T">Type of container.</typeparam>
    public class SmartQIList<T> : List<T> where T : ISupportQuantityInfo
    {
        /// <summary>
        /// Returns a new list in the original order holding the same item references; this list is
        /// not changed. A null predicate throws only if the list has items.
        /// </summary>
        public SmartQIList<T> FilterByQuantity(Predicate<QuantityInfo> match)
        {
            SmartQIList<T> retList = new SmartQIList<T>();
            foreach (T item in this)
            {
                if (match(item.QuantityInfo) == true)
                    retList.Add(item);
            }
            return retList;
        }
        /// <summary> 
        /// Determines if current quantity subset contains ALL of the quantities described by the parmeters passed
        /// <param name="matches"> Describes list of quantities to find.</param>
        /// <returns>Returns true if all quantities described by the parameters exist in the current list. False if one or more don't.</returns>
        /// </summary>
        public bool ContainsAllQuantities(params QuantityType[] matches)
        {
            // An empty argument list returns true. Each type triggers a separate scan of the list.
            foreach (QuantityType quantityType in matches)
            {
                // A missing item is detected as null, so this check works only when T is a
                // reference type.
                if (FindFirstOrDefault(quantityType) == null) return false;
            }
            return true;
        }

        /// <summary>
        /// Filters on quantity (<see cref="QuantityType"/>,<see cref="ISupportQuantityInfo.QuantityInfo"/>) and returns filtered list of type <see cref="SmartQIList&lt;T&gt;"/>.
        /// This type of list (<see cref="SmartQIList&lt;T&gt;"/>) retains ability to filter on <see cref="ISupportQuantityInfo.QuantityInfo"/> further at later point in time.
        /// </summary>
        /// <param name="matches">Quantity matching criteria.</param>
        /// <returns>Filtered list of type <see cref="SmartQIList&lt;T&gt;"/></returns>
        public SmartQIList<T> FilterByQuantity(params QuantityType[] matches)
        {
            SmartQIList<T> retList = new SmartQIList<T>();
            // An empty argument list yields an empty result. Duplicate types have no effect.
            List<QuantityType> parameterList = new List<QuantityType>(matches);
            foreach (T item in this)
            {
                // Exact QuantityType match, so MIN and MAX variants of a quantity must each be
                // listed. An item with a null QuantityInfo throws here.
                if (parameterList.Contains(item.QuantityInfo.QuantityType) == true)
                    retList.Add(item);
            }
            return retList;
        }
        /// <summary>
        /// Returns first item of the container on which it was executed. If list contains no item, `null` is returned.
        /// </summary>
        /// <returns>First item of container or `null` if container is empfty.</returns>
        public T FindFirstOrDefault()
        {
            // Behaves the same as First() and FindAny().
            if (Count == 0)
                return default(T);
            else
                return this[0];
        }
        /// <summary>
        /// Returns first container item matching the provided match criteria. If none of the items matches the match criteria, `null` (default for type T) is returned.
        /// </summary>
        /// <param name="matches"> Quantitty match criteria.</param>
        /// <returns> Container item or `null` if none of the items matches provided matching criterion.</returns>
        public T FindFirstOrDefault(params QuantityType[] matches)
        {
            List<QuantityType> list = new List<QuantityType>(matches);
            foreach (T item in this)
            {
                    // Returns the first item in list order, not the item matching the earliest
                    // listed type.
                    if (list.Contains(item.QuantityInfo.QuantityType)) return item;
            }
            return default(T);
        }

        /// <summary>
        /// Returns first container item matching the provided predicate. If none of the items satisfies the predicate, `null` is returned.
        /// </summary>
        /// <param name="match"> Quantitty predicate.</param>
        /// <returns> Container item or `null` if none of the items satisfies provided predicate.</returns>
        public T FindFirstOrDefault(Predicate<QuantityInfo> match)
        {
            foreach (T item in this)
            {
                if (match(item.QuantityInfo)) return item;
            }
            return default(T);
        }
        /// <summary>
        /// Filters the container on phase number.
        /// </summary>
        /// <param name="phaseNo">Specifies the phase number '1' .. 'n'.</param>
        /// <returns>Filtered <see cref="SmartQIList&lt;T&gt;"/>.</returns>
        public SmartQIList<T> FilterByPhase(int phaseNo)
        {
            SmartQIList<T> retList = new SmartQIList<T>();
            foreach (T item in this)
            {
                // Only the phase number is checked, so phaseNo 1 keeps both SinglePhase 1 and
                // Neutral 1. Totals items carry 0.
                if (item.QuantityInfo.PhaseNumber == phaseNo)
                    retList.Add(item);
            }
            return retList;
        }
        /// <summary>
        /// Executes the provided action on all of the items of the container.
        /// </summary>
        /// <param name="code">Action (Lambda, delegate) to execute when iterating the container with T list member as the parameter.</param>
        public void ExecuteForAll(Action<T> code)
        {
            foreach (T item in this)
            {
                // Adding or removing list items inside the action makes the List enumerator throw
                // InvalidOperationException.
                code(item);
            }
        }
        /// <summary>
        /// Creates and returns an empty container - a useful mechanism for avoiding null checks before each container access.
        /// </summary>
        public static SmartQIList<T> Empty { get { return new SmartQIList<T>(); } }
        /// <summary>
        /// Returns first item of the container on which it was executed. If list contains no item, `default value` is returned.
        /// </summary>
        public T First()
        {
            // This instance method takes precedence over the LINQ First extension, so an empty
            // list returns default(T) instead of throwing.
            if (this.Count > 0)
                return this[0];
            else
                return default(T);
        }
        /// <summary>
        /// Returns any item of the container on which it was executed.
        /// </summary>
        public T FindAny()
        {
            // Always returns the first item, the same as First().
            if (this.Count > 0)
                return this[0];
            else
                return default(T);
        }
    }
}
