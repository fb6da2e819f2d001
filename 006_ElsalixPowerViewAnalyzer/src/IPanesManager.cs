using ChartFX.WinForms;

namespace Elsalix.PowerView.Analyzer
{
	/// <summary>
	/// Gives the Y axes of a chart's panes, by number or by the pixel row they cover.
	/// </summary>
	public interface IPanesManager
	{
		int NumberOfPanes { get; }
		Axis GetYAxisByNumber(int no);
		Axis GetYAxisByPixel(int pixel);
	}
}
