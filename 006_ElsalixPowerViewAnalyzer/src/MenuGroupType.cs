namespace Elsalix.PowerView.Analyzer
{
	/// <summary>
	/// Menu and toolbar group that a menu item is placed in.
	/// </summary>
	public enum MenuGroupType
	{
		None,
		Edit,
		Action,
		Chart
	}
}
