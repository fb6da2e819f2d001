/*
 * Builds string labels for a harmonic axis, one per point in the order given, and then appends the
 * localized THD label. The axis therefore always has one more entry than the points passed in. The
 * count constructor builds its points from IntRange(0, numberOfPoints - 1).
 */
using System.Collections.Generic;
using System.Text;

using System.Collections;

using Elsalix.PowerView.Common;
using Elsalix.PowerView.Presentation;


namespace Elsalix.PowerView.Analyzer
{
	class HarmonicThdAxis : IDataToDisplay
    {
		string[] _axis;

        public HarmonicThdAxis( int numberOfPoints )
            : this(new IntRange(0, numberOfPoints - 1))
        {
        }

		public HarmonicThdAxis(IEnumerable<int> points)
		{
			List<string> li = new List<string>();
			foreach (var i in points)
				li.Add(i.ToString());
			li.Add(Localization.GetString("QCategoryTHD"));
			_axis = li.ToArray();
		}

        #region IDataToDisplay Members

        public IList DataToDisplay
        {
            get { return _axis; }
        }

		#endregion
    }
}
