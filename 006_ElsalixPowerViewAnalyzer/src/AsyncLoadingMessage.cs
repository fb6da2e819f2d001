/*
 * Modal "please wait" dialog that plays an animated wait cursor while a file loads. Load creates
 * the cursor and starts a 25 ms timer. Each tick invalidates the picture box, and each repaint
 * draws the current frame at (10, 10) and steps to the next. If the cursor cannot be created or
 * drawn, the error is logged and the animation stops while the dialog stays usable. Closing stops
 * the timer and unhooks the paint handler.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Elsalix.PowerView.Common;


namespace Elsalix.PowerView.Analyzer
{
    public class AsyncLoadingMessage : Form
    {
        AnimatedCursor _animatedCursor;
        #region sinscos
        /// <summary>
        /// Drawing before stepping means the next repaint shows the next frame. After one failure
        /// the cursor is dropped, and later repaints draw nothing.
        /// </summary>
        void pictureBox1_Paint(object sender, PaintEventArgs e)
        {
            if (_animatedCursor != null)
            {
                try
                {
                    _animatedCursor.Draw(e.Graphics, 10, 10);
                    _animatedCursor.Step();
                }
                catch (Exception x)
                {
                    Log.WriteException(this, x);
                    _animatedCursor = null;
                }
            }
        }

        /// <summary>
        /// The button stops the animation and closes the form, which raises FormClosing for any
        /// listener such as the file loader.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            timer1.Stop();
            this.Close();
        }

        private void AsyncLoadingMessage_Load(object sender, EventArgs e)
        {
            try
            {
                Log.WriteLine(this, "Load, creating cursor");
                _animatedCursor = new AnimatedCursor(Cursors.WaitCursor);
                Log.WriteLine(this, "Load, creating cursor done");
            }
            catch (Exception x)
            {
                Log.WriteException(this, x);
                _animatedCursor = null;
            }
            // A 25 ms interval asks for about 40 repaints a second.
            timer1.Interval = 25;
            timer1.Start();
            // The paint handler is attached here rather than in InitializeComponent and is removed
            // again in FormClosing.
            pictureBox1.Paint +=
                new PaintEventHandler(pictureBox1_Paint);

            
        }


        private void timer1_Tick(object sender, EventArgs e)
        {
            pictureBox1.Invalidate();
        }

        private void AsyncLoadingMessage_FormClosing(object sender, FormClosingEventArgs e)
        {
            timer1.Stop();
            pictureBox1.Paint -= pictureBox1_Paint;
        }
        #endregion sinscos

        #region temp
        /// <summary>
        /// The cursor and timer are disposed even when disposing is false.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (_animatedCursor != null)
            {
                _animatedCursor.Dispose();
                _animatedCursor = null;
            }
            if (timer1 != null)
                timer1.Dispose();
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region InitializeComponent
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AsyncLoadingMessage));
            this.button1 = new System.Windows.Forms.Button();
            this.lblPleaseWait = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // button1
            // 
            resources.ApplyResources(this.button1, "button1");
            this.button1.AccessibleDescription = null;
            this.button1.AccessibleName = null;
            this.button1.BackgroundImage = null;
            this.button1.Font = null;
            this.button1.Name = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // lblPleaseWait
            // 
            resources.ApplyResources(this.lblPleaseWait, "lblPleaseWait");
            this.lblPleaseWait.AccessibleDescription = null;
            this.lblPleaseWait.AccessibleName = null;
            this.lblPleaseWait.Font = null;
            this.lblPleaseWait.Name = "lblPleaseWait";
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.AccessibleDescription = null;
            this.pictureBox1.AccessibleName = null;
            this.pictureBox1.BackgroundImage = null;
            this.pictureBox1.Font = null;
            this.pictureBox1.ImageLocation = null;
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // AsyncLoadingMessage
            // 
            resources.ApplyResources(this, "$this");
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.BackgroundImage = null;
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.lblPleaseWait);
            this.Controls.Add(this.button1);
            this.Font = null;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = null;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AsyncLoadingMessage";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.AsyncLoadingMessage_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AsyncLoadingMessage_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
        /// <summary>
        /// The message-box font and AutoScaleMode are set before InitializeComponent, which then
        /// applies its own scaling mode and resources.
        /// </summary>
        public AsyncLoadingMessage()
        {
            this.Font = SystemFonts.MessageBoxFont;
            this.AutoScaleMode = AutoScaleMode.None;
            InitializeComponent();
        }
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Label lblPleaseWait;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Timer timer1;

        private System.ComponentModel.IContainer components = null;
        #endregion
    }
}
