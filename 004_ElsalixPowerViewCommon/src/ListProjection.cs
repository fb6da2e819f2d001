using System;
using System.Collections.Generic;

namespace Elsalix.PowerView.Common
{
    /// <summary>
    /// A list made of each item of a source sequence passed through a projection, in source order.
    /// </summary>
    public class ListProjection<TSource, TDest> : List<TDest>
    {
        public ListProjection(IEnumerable<TSource> source, Func<TSource, TDest> projection)
        {
            foreach (TSource item in source)
                Add(projection(item));
        }
    }
}
