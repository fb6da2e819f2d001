/*
 * Selects plain or tree-node text; PlainText is zero, TreeViewNodeText one.
 */
using System;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Presentation
{
    [Flags]
    public enum DisplayFormatting
    {
        PlainText,
        TreeViewNodeText
    }
}
