/*
 * Shows a given text in a form: the constructor builds the controls from the form's resources,
 * then puts the string into its single text box.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Elsalix.PowerView.Analyzer
{
    public class SourceForm : Form
    {
        IContainer components;

        TextBox textBox1;

        public SourceForm(string source)
        {
            InitializeComponent();

            // Set after InitializeComponent, since textBox1 exists only once that has run.
            textBox1.Text = source;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SourceForm));
            this.textBox1 = new TextBox();
            this.SuspendLayout();
            // 
            // textBox1
            // 
            resources.ApplyResources(this.textBox1, "textBox1");
            this.textBox1.Name = "textBox1";
            // 
            // SourceForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.textBox1);
            this.Name = "SourceForm";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
