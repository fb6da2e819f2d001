/*
 * Null-object IItemSelector: it lists no items, ignores all writes and always reports index 0 and
 * an empty selected item.
 */
using System.Collections.Generic;

namespace Elsalix.PowerView.Connections
{
    public class DummySelector : IItemSelector
    {
        public IEnumerable<string> Items
        {
            get { yield break; }
            set { }
        }

        public int SelectedIndex
        {
            get { return 0; }
            set { }
        }

        public string SelectedItem
        {
            get { return ""; }
            set { }
        }
    }
}
