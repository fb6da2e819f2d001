/*
 * Text box that shows a hint in gray, using its own font, while it is empty. The hint sits in the
 * real Text, so reading Text while it shows returns the hint string; the Text setter, the Enter
 * and Leave overrides and UpdateTextStyle swap it in and out.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Elsalix.PowerView.Controls {
    public class ExtendedTextBox : TextBox
    {
        private Font _activeFont = SystemFonts.MessageBoxFont;
        private Font _inactiveFont = SystemFonts.MessageBoxFont;
        private string _inactiveText;

        public string InactiveText
        {
            get
            {
                return _inactiveText;
            }
            set
            {
                _inactiveText = value;
                UpdateTextStyle();
            }
        }

        /// <summary>
        /// While focused, setting Text leaves the style alone, so the hint is not put back during
        /// editing.
        /// </summary>
        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
                if (!this.Focused)
                {
                    UpdateTextStyle();
                }
            }
        }

        /// <summary>
        /// Writes base.Text rather than Text so the override does not call back in here; an empty
        /// box is given the hint.
        /// </summary>
        private void UpdateTextStyle()
        {
            if (this.Text == _inactiveText || this.Text == "")
            {
                if (base.Text != _inactiveText)
                {
                    base.Text = _inactiveText;
                }
                this.Font = _inactiveFont;
                this.ForeColor = SystemColors.GrayText;
            }
            else
            {
                this.Font = _activeFont;
                this.ForeColor = SystemColors.ControlText;
            }
        }

        /// <summary>
        /// Changing either font does not restyle the box at once; it takes effect at the next style
        /// update or focus change.
        /// </summary>
        public Font ActiveFont
        {
            get
            {
                return _activeFont;
            }
            set
            {
                _activeFont = value;
            }
        }

        public Font InactiveFont
        {
            get
            {
                return _inactiveFont;
            }

            set
            {
                _inactiveFont = value;
            }
        }

        protected override void OnEnter(EventArgs e)
        {
            // Clears the hint on focus; text matching the hint after trimming is treated as the
            // hint. The base text is set, since Enter may come before the box holds the focus
            // (as under Mono) and the Text setter would put the hint back.
            if (this.Text.Trim() == _inactiveText)
            {
                base.Text = "";
            }
            this.Font = _activeFont;
            this.ForeColor = SystemColors.ControlText;
            base.OnEnter(e);
        }

        /// <summary>
        /// Text that is empty or only whitespace is replaced by the hint on leaving.
        /// </summary>
        protected override void OnLeave(EventArgs e)
        {
            if (this.Text.Trim() == "")
            {
                this.Text = _inactiveText;
                this.Font = _inactiveFont;
                this.ForeColor = SystemColors.GrayText;
            }
            base.OnLeave(e);
        }
    }
}
