/*
 * A settable list of strings with its selection, by index or by text.
 */
using System.Collections.Generic;

namespace Elsalix.PowerView.Connections {
	public interface IItemSelector {
		IEnumerable<string> Items { get; set; }

		int SelectedIndex { get; set; }
		string SelectedItem { get; set; }
	}
}
