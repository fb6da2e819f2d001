namespace Elsalix.PowerView.RemoteConnection
{
    partial class UserPhoneCallNotifyForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserPhoneCallNotifyForm));
            this.phoneImage = new System.Windows.Forms.PictureBox();
            this.lblMessage = new System.Windows.Forms.Label();
            this.lblPhoneNumber = new System.Windows.Forms.Label();
            this.btnOk = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.phoneImage)).BeginInit();
            this.SuspendLayout();
            // 
            // phoneImage
            // 
            resources.ApplyResources(this.phoneImage, "phoneImage");
            this.phoneImage.BackgroundImage = Images.Phone;
            this.phoneImage.Name = "phoneImage";
            this.phoneImage.TabStop = false;
            // 
            // lblMessage
            // 
            resources.ApplyResources(this.lblMessage, "lblMessage");
            this.lblMessage.Name = "lblMessage";
            // 
            // lblPhoneNumber
            // 
            resources.ApplyResources(this.lblPhoneNumber, "lblPhoneNumber");
            this.lblPhoneNumber.Name = "lblPhoneNumber";
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.Name = "btnOk";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // UserPhoneCallNotifyForm
            // 
            resources.ApplyResources(this, "$this");
            this.AcceptButton = this.btnOk;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.lblPhoneNumber);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.phoneImage);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UserPhoneCallNotifyForm";
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.phoneImage)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.PictureBox phoneImage;
        private System.Windows.Forms.Label lblMessage;
        private System.Windows.Forms.Label lblPhoneNumber;
        private System.Windows.Forms.Button btnOk;
    }
}
