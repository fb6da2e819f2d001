/*
 * A ChartFX custom grid line that also stores an axis ID.
 */
using ChartFX.WinForms;

namespace Elsalix.PowerView.Analyzer
{
	internal class SingleLine : CustomGridLine
	{
		int _axis;

		public int AxisID
		{
			get { return _axis; }
			set { _axis = value; }
		}
	}
}
