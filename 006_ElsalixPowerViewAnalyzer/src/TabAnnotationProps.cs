/*
 * Borderless, topmost form that edits a tabular annotation's description. The text box is filled
 * when the form loads or when Annotation is set to another instance, and the form closes itself
 * once it is deactivated. With the one-argument constructor every text change is written straight
 * back to the annotation.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Elsalix.PowerView.Analyzer.ViewSnapshots;

namespace Elsalix.PowerView.Analyzer
{
    public partial class TabAnnotationProps : Form
    {
        TabularAnnotation _ann;
        public TabularAnnotation Annotation
        {
            get
            {
                return _ann;
            }
            set
            {
                // Reassigning the same instance leaves the text box untouched.
                if (_ann == value)
                {
                    return;
                }
                _ann = value;
                SetTextBoxValue(_ann);
            }
        }

        void SetTextBoxValue(TabularAnnotation ann)
        {
            if (ann == null)
            {
                return;
            }
            // When called off the UI thread, it queues itself on the UI thread and returns at
            // once; the text is set later.
            if (InvokeRequired)
            {
                BeginInvoke(new Action<TabularAnnotation>(SetTextBoxValue), ann);
                return;
            }
            tbDesc.Text = ann.Description;

        }
        public TabAnnotationProps()
        {
            this.Font = SystemFonts.MessageBoxFont;
            InitializeComponent();
        }
        protected override void OnLoad(EventArgs e)
        {
            SetTextBoxValue(_ann);
            Focus();
            this.tbDesc.Focus();
            // From here on, clicking outside the form deactivates it and closes it.
            Deactivate += new EventHandler(TabAnnotationProps_Deactivate);
            base.OnLoad(e);
        }

        void TabAnnotationProps_Deactivate(object sender, EventArgs e)
        {
            Close();
        }

        private void TabAnnotationProps_LostFocus(object sender, EventArgs e)
        {
        }

        public TabAnnotationProps(TabularAnnotation ann)
            : this()
        {
            // Assigns the field directly, so the text box is filled in OnLoad rather than here.
            _ann = ann;
            tbDesc.TextChanged += new EventHandler(tbDesc_TextChanged);
        }

        void tbDesc_TextChanged(object sender, EventArgs e)
        {
            // Writes on every keystroke; filling the box from the annotation also passes through
            // here and writes the same text back.
            _ann.Description = tbDesc.Text;
        }
    }
}
