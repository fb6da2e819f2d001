/*
 * Fixed-size panel that shows the system warning icon beside a title line and a message line;
 * Title and Message store null as an empty string, so the labels never get null text.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Elsalix.PowerView.Analyzer
{
	internal class SimpleWarningPanel : Panel
	{
		private PictureBox _noteImage;
		private Label _hintLabel;
		private Label _warningLabel;

		public SimpleWarningPanel()
		{
			InitializeComponent();
			_noteImage.Image = SystemIcons.Warning.ToBitmap();
		}

		private void InitializeComponent()
		{
			_noteImage = new PictureBox();
			_warningLabel = new Label();
			_hintLabel = new Label();
			((ISupportInitialize)(_noteImage)).BeginInit();
			SuspendLayout();
			// 
			// noteImage
			// 
			_noteImage.Location = new Point(7, 7);
			_noteImage.Name = "_noteImage";
			_noteImage.Size = new Size(32, 32);
			_noteImage.TabIndex = 0;
			_noteImage.TabStop = false;
			// 
			// warningLabel
			// 
			_warningLabel.AutoSize = true;
			_warningLabel.Location = new Point(46, 9);
			_warningLabel.Name = "_warningLabel";
			_warningLabel.Size = new Size(0, 13);
			_warningLabel.TabIndex = 1;
			// 
			// hintLabel
			// 
			_hintLabel.AutoSize = true;
			_hintLabel.Location = new Point(46, 25);
			_hintLabel.Name = "_hintLabel";
			_hintLabel.Size = new Size(0, 13);
			_hintLabel.TabIndex = 1;
			// 
			// SimpleWarningPanel
			// 
			Controls.AddRange(new Control[] { _noteImage, _warningLabel, _hintLabel });
			Size = new Size(500, 38);
			((ISupportInitialize)(_noteImage)).EndInit();
			ResumeLayout(false);
		}

		public string Title
		{
			get { return _warningLabel.Text; }
			set { _warningLabel.Text = value ?? string.Empty; }
		}

		public string Message
		{
			get { return _hintLabel.Text; }
			set { _hintLabel.Text = value ?? string.Empty; }
		}
	}
}
