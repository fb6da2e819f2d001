namespace Elsalix.PowerView.Analyzer.Views
{
	/// <summary>
	/// Supplies the cut, copy, paste and delete items of the Edit menu and toolbar for what has
	/// focus.
	/// </summary>
	public interface IClipboardMenuProvider : IViewMenuProvider
	{
		/// <summary>
		/// False when the provider has no clipboard items; the data explorer's are used instead.
		/// </summary>
		bool SupportsClipboardMenu { get; }
	}
}
