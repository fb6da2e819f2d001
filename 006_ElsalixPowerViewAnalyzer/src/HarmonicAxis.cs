/*
 * Provides integer harmonic-order axis points. The count constructor passes IntRange(0,
 * numberOfPoints - 1) to the sequence constructor, which copies into an array whatever integers
 * the sequence yields.
 */
using System.Collections.Generic;

using System.Collections;

using Elsalix.PowerView.Common;

namespace Elsalix.PowerView.Analyzer
{
	class HarmonicAxis : IDataToDisplay
    {
		int[] _axis;

        public HarmonicAxis( int numberOfPoints )
			: this(new IntRange(0, numberOfPoints - 1))
        {
        }

		public HarmonicAxis(IEnumerable<int> points)
		{
			_axis = new List<int>(points).ToArray();
		}

        #region IDataToDisplay Members

        public IList DataToDisplay
        {
            get { return _axis; }
        }

		#endregion
    }
}
