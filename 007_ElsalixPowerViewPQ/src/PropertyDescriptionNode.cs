/*
 * Forms a tree of text descriptions, where each node holds a description and a list of child
 * nodes. From builds a one-level tree whose leaves are the ToString text of each item.
 */
using System.Collections.Generic;
using System.Linq;

namespace Elsalix.PowerView.PQ
{
    public class PropertyDescriptionNode :IPropertyDescriptionNode
    {
        private readonly List<IPropertyDescriptionNode> _childNodes;
        public List<IPropertyDescriptionNode> ChildNodes
        {
            get { return _childNodes; }
        }


        private readonly string _description;

        public PropertyDescriptionNode(string description, IEnumerable<IPropertyDescriptionNode> childNodes)
        {
            _description = description;
            // Copies the sequence into a new list, so later changes to the source do not affect
            // this node; ChildNodes still exposes that list for direct edits.
            _childNodes = new List<IPropertyDescriptionNode>(childNodes);
        }

        public PropertyDescriptionNode(string description) : this(description, EnumerableHelper.Empty<IPropertyDescriptionNode>())
        {
        }

        #region IPropertyDescriptionNode Members

        public IEnumerable<IPropertyDescriptionNode> Nodes
        {
            get { return _childNodes; }
        }

        public string Description
        {
            get { return _description; }
        }

        #endregion

        public static PropertyDescriptionNode From<T>(string name, IEnumerable<T> nodes)
        {
            // The List constructor enumerates the Select at once, so a null item throws here.
            return new PropertyDescriptionNode(name, nodes.Select(i => new PropertyDescriptionNode(i.ToString())));
        }
    }
}
