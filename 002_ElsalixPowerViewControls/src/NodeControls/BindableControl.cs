using System.ComponentModel;

namespace Elsalix.PowerView.Controls.NodeControls
{
    /// <summary>
    /// A node control that shows a property of the node's data node, named by DataPropertyName.
    /// </summary>
    public abstract class BindableControl : NodeControl
    {
        private string _dataPropertyName;

        public string DataPropertyName
        {
            get { return _dataPropertyName; }
            set { _dataPropertyName = value; }
        }

        private PropertyDescriptor GetProperty(TreeNodeAdv node)
        {
            if (node.DataNode == null || string.IsNullOrEmpty(_dataPropertyName))
                return null;
            return TypeDescriptor.GetProperties(node.DataNode)[_dataPropertyName];
        }

        /// <summary>
        /// The property value, or null when the data node has no such property.
        /// </summary>
        public object GetValue(TreeNodeAdv node)
        {
            PropertyDescriptor property = GetProperty(node);
            return property == null ? null : property.GetValue(node.DataNode);
        }

        public void SetValue(TreeNodeAdv node, object value)
        {
            PropertyDescriptor property = GetProperty(node);
            if (property != null)
                property.SetValue(node.DataNode, value);
        }

        /// <summary>
        /// Type of the bound property, or null when the data node has no such property.
        /// </summary>
        protected System.Type GetPropertyType(TreeNodeAdv node)
        {
            PropertyDescriptor property = GetProperty(node);
            return property == null ? null : property.PropertyType;
        }
    }
}
