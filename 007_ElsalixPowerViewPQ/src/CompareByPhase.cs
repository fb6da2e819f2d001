/*
 * Orders QuantityInfo objects by phase number, with phase 0 after phases 1 to 3; nulls and other
 * types compare as equal.
 */
using System.Collections.Generic;
using System.Collections;

namespace Elsalix.PowerView.PQ
{
	public class CompareByPhase : IComparer
	{
		#region IComparer Members

		public int Compare(object x, object y)
		{
			if (x == null || y == null)
				return 0;
			if (!(x is QuantityInfo) || !(y is QuantityInfo))
				return 0;
			
			return Comparer((QuantityInfo)x, (QuantityInfo)y);
		}

		public static int Comparer(QuantityInfo a, QuantityInfo b)
		{
			return ComparePhase(a.PhaseNumber, b.PhaseNumber);
		}

		public static int ComparePhase(int a, int b)
		{
			// Phase 0 becomes 4, so ComparePhase(0, 2) returns 4 - 2 = 2 and sorts 0 last.
			if (a == 0)
				a = 4;
			if (b == 0)
				b = 4;
			return a - b;
		}
		#endregion
	}
}
