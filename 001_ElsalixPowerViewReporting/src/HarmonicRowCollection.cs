/*
 * Typed CollectionBase wrapper that holds HarmonicRow items and is filled from a sequence in the
 * constructor.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Elsalix.PowerView.Reporting
{
	public class HarmonicRowCollection : CollectionBase
	{
		public HarmonicRowCollection(IEnumerable<HarmonicRow> harmonics)
		{
			foreach (var h in harmonics)
			{
				Add(h);
			}
		}

		public void Add(HarmonicRow h)
		{
			List.Add(h);
		}

		public void AddRange(HarmonicRow[] h)
		{
			// Writes to InnerList, so unlike Add it skips CollectionBase's insert hooks.
			InnerList.AddRange(h);
		}

		public Boolean Contains(HarmonicRow h)
		{
			return (List.Contains(h));
		}

		public int IndexOf(HarmonicRow h)
		{
			return (List.IndexOf(h));
		}

		public void Insert(int index, HarmonicRow h)
		{
			List.Insert(index, h);
		}

		public void Remove(HarmonicRow h)
		{
			List.Remove(h);
		}
	}
}
