using System;

namespace Elsalix.PowerView.Analyzer.Views
{
	/// <summary>
	/// Clipboard commands; distinct bits, so a set of enabled commands is one value.
	/// </summary>
	[Flags]
	public enum ClipboardCommandType
	{
		None = 0,
		Cut = 1,
		Copy = 2,
		Paste = 4,
		Delete = 8,
		All = Cut | Copy | Paste | Delete
	}
}
