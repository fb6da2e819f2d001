using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace Elsalix.PowerView.Controls.NodeControls
{
    /// <summary>
    /// A check box bound to a bool property or to an enum property with the states Unchecked,
    /// Checked and Indeterminate. A click checks an unchecked node and unchecks any other; the
    /// Indeterminate state is set by the data only, and with ThreeState it is drawn grey. Nodes
    /// whose data node hides its check box get an empty space.
    /// </summary>
    public class NodeCheckBox : BindableControl
    {
        private const int BoxSize = 13;

        private bool _threeState;

        public bool ThreeState
        {
            get { return _threeState; }
            set { _threeState = value; }
        }

        public CheckState GetCheckState(TreeNodeAdv node)
        {
            object value = GetValue(node);
            if (value is bool)
                return (bool)value ? CheckState.Checked : CheckState.Unchecked;
            if (value is Enum)
                return (CheckState)Enum.Parse(typeof(CheckState), value.ToString());
            return CheckState.Unchecked;
        }

        public void SetCheckState(TreeNodeAdv node, CheckState state)
        {
            Type type = GetPropertyType(node);
            if (type == typeof(bool))
                SetValue(node, state != CheckState.Unchecked);
            else if (type != null && type.IsEnum)
                SetValue(node, Enum.Parse(type, state.ToString()));
        }

        private static bool IsShown(TreeNodeAdv node)
        {
            return node.DataNode == null || node.DataNode.ShowCheckbox;
        }

        public override Size MeasureSize(TreeNodeAdv node, Graphics g)
        {
            return new Size(BoxSize, BoxSize);
        }

        public override void Draw(TreeNodeAdv node, Graphics g, Rectangle bounds, bool selected)
        {
            if (!IsShown(node))
                return;
            Point location = new Point(bounds.X, bounds.Y + (bounds.Height - BoxSize) / 2);
            CheckBoxState state;
            switch (GetCheckState(node))
            {
                case CheckState.Checked:
                    state = CheckBoxState.CheckedNormal;
                    break;
                case CheckState.Indeterminate:
                    state = _threeState ? CheckBoxState.MixedNormal : CheckBoxState.CheckedNormal;
                    break;
                default:
                    state = CheckBoxState.UncheckedNormal;
                    break;
            }
            CheckBoxRenderer.DrawCheckBox(g, location, state);
        }

        internal override bool Click(TreeNodeAdv node)
        {
            if (!IsShown(node))
                return false;
            SetCheckState(node, GetCheckState(node) == CheckState.Unchecked ? CheckState.Checked : CheckState.Unchecked);
            if (Parent != null)
                Parent.Invalidate();
            return true;
        }
    }
}
