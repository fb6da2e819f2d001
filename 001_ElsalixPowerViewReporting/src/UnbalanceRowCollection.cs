/*
 * Holds text rows for an unbalance result table in a typed collection built on CollectionBase. The
 * collection is filled from a sequence when it is constructed.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Elsalix.PowerView.Reporting
{
    public class UnbalanceRow
    {
        public string Name { get; set; }
        public string Result { get; set; }
        public string Limit { get; set; }
        public string T1perc { get; set; }
        public string T2perc { get; set; }
    }

    public class UnbalanceRowCollection : System.Collections.CollectionBase
    {
        /// <summary>
        /// Rows are added one at a time in enumeration order. A null sequence throws when the loop
        /// starts.
        /// </summary>
        public UnbalanceRowCollection(IEnumerable<UnbalanceRow> harmonics)
        {
            foreach (var row in harmonics)
            {
                this.Add(row);
            }
        }

        public void Add(UnbalanceRow h)
        {
            List.Add(h);
        }

        /// <summary>
        /// Writes straight to InnerList, so CollectionBase's insert and validate hooks are skipped,
        /// unlike Add, which goes through List.
        /// </summary>
        public void AddRange(UnbalanceRow[] h)
        {
            InnerList.AddRange(h);
        }

        /// <summary>
        /// UnbalanceRow does not override Equals, so lookups compare references and a new row with
        /// the same text is not found.
        /// </summary>
        public bool Contains(UnbalanceRow h)
        {
            return List.Contains(h);
        }

        public int IndexOf(UnbalanceRow h)
        {
            return List.IndexOf(h);
        }

        public void Insert(int index, UnbalanceRow h)
        {
            List.Insert(index, h);
        }

        public void Remove(UnbalanceRow h)
        {
            List.Remove(h);
        }

    }
}
