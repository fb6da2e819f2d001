/*
 * Orders views by ascending SortOrder when sorting lists of them.
 */
using System.Collections.Generic;

namespace Elsalix.PowerView.Analyzer.Views
{
    class ViewComparer : IComparer<View>
    {
        public int Compare(View x, View y) {
            return x.SortOrder - y.SortOrder;
        }
    }
}
