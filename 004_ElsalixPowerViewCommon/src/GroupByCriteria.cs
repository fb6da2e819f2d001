using System;
using System.Collections.Generic;

namespace Elsalix.PowerView.Common
{
    /// <summary>
    /// Groups items by a pairwise criterion: an item joins the first group whose first item it
    /// matches, otherwise it starts a new group. Groups and their items keep the source order.
    /// </summary>
    public static class GroupByCriteria<T>
    {
        public static List<List<T>> GroupItemsIntoLists(IEnumerable<T> items, Func<T, T, bool> belongTogether)
        {
            var groups = new List<List<T>>();
            foreach (T item in items)
            {
                List<T> group = groups.Find(g => belongTogether(g[0], item));
                if (group == null)
                {
                    group = new List<T>();
                    groups.Add(group);
                }
                group.Add(item);
            }
            return groups;
        }
    }
}
