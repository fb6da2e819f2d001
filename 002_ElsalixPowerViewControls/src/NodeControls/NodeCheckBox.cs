using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace Elsalix.PowerView.Controls.NodeControls
{
    /// <summary>
    /// A check box bound to a bool property or to an enum property with the states Unchecked,
    /// Checked and Indeterminate. A click moves Unchecked to Checked; with ThreeState Checked goes
    /// on to Indeterminate, otherwise back to Unchecked. Nodes whose data node hides its check
    /// box get an empty space.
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
                    state = CheckBoxState.MixedNormal;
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
            CheckState state = GetCheckState(node);
            if (state == CheckState.Unchecked)
                state = CheckState.Checked;
            else if (state == CheckState.Checked && _threeState)
                state = CheckState.Indeterminate;
            else
                state = CheckState.Unchecked;
            SetCheckState(node, state);
            if (Parent != null)
                Parent.Invalidate();
            return true;
        }
    }
}
