namespace Elsalix.PowerView.RemoteConnection
{
    partial class RemoteConnectionForm
    {
        private System.ComponentModel.IContainer components;

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RemoteConnectionForm));
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.pictureBox4 = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.routerStatusImage = new System.Windows.Forms.PictureBox();
            this.instStatusImage = new System.Windows.Forms.PictureBox();
            this.serverStatusImage = new System.Windows.Forms.PictureBox();
            this.instServerStatusImage = new System.Windows.Forms.PictureBox();
            this.lblCompSwVersion = new System.Windows.Forms.Label();
            this.lblCompIp = new System.Windows.Forms.Label();
            this.lblCompStatus = new System.Windows.Forms.Label();
            this.instStatusLine = new Elsalix.PowerView.Controls.Line();
            this.instServerStatusLineA = new Elsalix.PowerView.Controls.Line();
            this.serverStatusLineA = new Elsalix.PowerView.Controls.Line();
            this.instServerStatusLineB = new Elsalix.PowerView.Controls.Line();
            this.serverStatusLineB = new Elsalix.PowerView.Controls.Line();
            this.routerStatusLine = new Elsalix.PowerView.Controls.Line();
            this.routerStatusLabel = new System.Windows.Forms.Label();
            this.serverStatusLabel = new System.Windows.Forms.Label();
            this.instStatusLabel = new System.Windows.Forms.Label();
            this.instServerStatusLabel = new System.Windows.Forms.Label();
            this.lblRouterIp = new System.Windows.Forms.Label();
            this.lblRouterStatus = new System.Windows.Forms.Label();
            this.lblInstIp = new System.Windows.Forms.Label();
            this.lblInstStatus = new System.Windows.Forms.Label();
            this.lblServerStatus = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label7 = new System.Windows.Forms.Label();
            this.portTb = new System.Windows.Forms.TextBox();
            this.btnConnect = new System.Windows.Forms.Button();
            this.lblManagerAutoRetrying = new System.Windows.Forms.Label();
            this.lblServerRetrying = new System.Windows.Forms.Label();
            this.lblInstPhone = new System.Windows.Forms.Label();
            this.lblInstSerial = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.pictureBox5 = new System.Windows.Forms.PictureBox();
            this._trayIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this._mainContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.showStatusToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.closeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.label6 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.routerStatusImage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.instStatusImage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.serverStatusImage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.instServerStatusImage)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).BeginInit();
            this._mainContextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.BackgroundImage = Images.NetworkComputer;
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // pictureBox2
            // 
            resources.ApplyResources(this.pictureBox2, "pictureBox2");
            this.pictureBox2.BackgroundImage = Images.NetworkRouter;
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.TabStop = false;
            // 
            // pictureBox3
            // 
            resources.ApplyResources(this.pictureBox3, "pictureBox3");
            this.pictureBox3.BackgroundImage = Images.NetworkServer;
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.TabStop = false;
            // 
            // pictureBox4
            // 
            resources.ApplyResources(this.pictureBox4, "pictureBox4");
            this.pictureBox4.BackgroundImage = Images.NetworkInstrument;
            this.pictureBox4.Name = "pictureBox4";
            this.pictureBox4.TabStop = false;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.Name = "label3";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.BackColor = System.Drawing.Color.Transparent;
            this.label4.Name = "label4";
            // 
            // routerStatusImage
            // 
            resources.ApplyResources(this.routerStatusImage, "routerStatusImage");
            this.routerStatusImage.BackColor = System.Drawing.Color.Transparent;
            this.routerStatusImage.BackgroundImage = Images.QuestionDisabled;
            this.routerStatusImage.Name = "routerStatusImage";
            this.routerStatusImage.TabStop = false;
            // 
            // instStatusImage
            // 
            resources.ApplyResources(this.instStatusImage, "instStatusImage");
            this.instStatusImage.BackColor = System.Drawing.Color.Transparent;
            this.instStatusImage.BackgroundImage = Images.QuestionDisabled;
            this.instStatusImage.Name = "instStatusImage";
            this.instStatusImage.TabStop = false;
            // 
            // serverStatusImage
            // 
            resources.ApplyResources(this.serverStatusImage, "serverStatusImage");
            this.serverStatusImage.BackColor = System.Drawing.Color.Transparent;
            this.serverStatusImage.BackgroundImage = Images.QuestionDisabled;
            this.serverStatusImage.Name = "serverStatusImage";
            this.serverStatusImage.TabStop = false;
            // 
            // instServerStatusImage
            // 
            resources.ApplyResources(this.instServerStatusImage, "instServerStatusImage");
            this.instServerStatusImage.BackColor = System.Drawing.Color.Transparent;
            this.instServerStatusImage.BackgroundImage = Images.QuestionDisabled;
            this.instServerStatusImage.Name = "instServerStatusImage";
            this.instServerStatusImage.TabStop = false;
            // 
            // lblCompSwVersion
            // 
            resources.ApplyResources(this.lblCompSwVersion, "lblCompSwVersion");
            this.lblCompSwVersion.BackColor = System.Drawing.Color.Transparent;
            this.lblCompSwVersion.Name = "lblCompSwVersion";
            // 
            // lblCompIp
            // 
            resources.ApplyResources(this.lblCompIp, "lblCompIp");
            this.lblCompIp.BackColor = System.Drawing.Color.Transparent;
            this.lblCompIp.Name = "lblCompIp";
            // 
            // lblCompStatus
            // 
            resources.ApplyResources(this.lblCompStatus, "lblCompStatus");
            this.lblCompStatus.BackColor = System.Drawing.Color.Transparent;
            this.lblCompStatus.Name = "lblCompStatus";
            // 
            // instStatusLine
            // 
            resources.ApplyResources(this.instStatusLine, "instStatusLine");
            this.instStatusLine.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
            this.instStatusLine.ForeColor = System.Drawing.Color.LightGray;
            this.instStatusLine.Name = "instStatusLine";
            // 
            // instServerStatusLineA
            // 
            resources.ApplyResources(this.instServerStatusLineA, "instServerStatusLineA");
            this.instServerStatusLineA.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
            this.instServerStatusLineA.ForeColor = System.Drawing.Color.LightGray;
            this.instServerStatusLineA.Name = "instServerStatusLineA";
            this.instServerStatusLineA.Orientation = System.Windows.Forms.Orientation.Vertical;
            // 
            // serverStatusLineA
            // 
            resources.ApplyResources(this.serverStatusLineA, "serverStatusLineA");
            this.serverStatusLineA.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
            this.serverStatusLineA.ForeColor = System.Drawing.Color.LightGray;
            this.serverStatusLineA.Name = "serverStatusLineA";
            this.serverStatusLineA.Orientation = System.Windows.Forms.Orientation.Vertical;
            // 
            // instServerStatusLineB
            // 
            resources.ApplyResources(this.instServerStatusLineB, "instServerStatusLineB");
            this.instServerStatusLineB.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
            this.instServerStatusLineB.ForeColor = System.Drawing.Color.LightGray;
            this.instServerStatusLineB.Name = "instServerStatusLineB";
            // 
            // serverStatusLineB
            // 
            resources.ApplyResources(this.serverStatusLineB, "serverStatusLineB");
            this.serverStatusLineB.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
            this.serverStatusLineB.ForeColor = System.Drawing.Color.LightGray;
            this.serverStatusLineB.Name = "serverStatusLineB";
            // 
            // routerStatusLine
            // 
            resources.ApplyResources(this.routerStatusLine, "routerStatusLine");
            this.routerStatusLine.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
            this.routerStatusLine.ForeColor = System.Drawing.Color.LightGray;
            this.routerStatusLine.Name = "routerStatusLine";
            // 
            // routerStatusLabel
            // 
            resources.ApplyResources(this.routerStatusLabel, "routerStatusLabel");
            this.routerStatusLabel.BackColor = System.Drawing.Color.Transparent;
            this.routerStatusLabel.ForeColor = System.Drawing.Color.Silver;
            this.routerStatusLabel.Name = "routerStatusLabel";
            // 
            // serverStatusLabel
            // 
            resources.ApplyResources(this.serverStatusLabel, "serverStatusLabel");
            this.serverStatusLabel.BackColor = System.Drawing.Color.Transparent;
            this.serverStatusLabel.ForeColor = System.Drawing.Color.Silver;
            this.serverStatusLabel.Name = "serverStatusLabel";
            // 
            // instStatusLabel
            // 
            resources.ApplyResources(this.instStatusLabel, "instStatusLabel");
            this.instStatusLabel.BackColor = System.Drawing.Color.Transparent;
            this.instStatusLabel.ForeColor = System.Drawing.Color.Silver;
            this.instStatusLabel.Name = "instStatusLabel";
            // 
            // instServerStatusLabel
            // 
            resources.ApplyResources(this.instServerStatusLabel, "instServerStatusLabel");
            this.instServerStatusLabel.BackColor = System.Drawing.Color.Transparent;
            this.instServerStatusLabel.ForeColor = System.Drawing.Color.Silver;
            this.instServerStatusLabel.Name = "instServerStatusLabel";
            // 
            // lblRouterIp
            // 
            resources.ApplyResources(this.lblRouterIp, "lblRouterIp");
            this.lblRouterIp.BackColor = System.Drawing.Color.Transparent;
            this.lblRouterIp.Name = "lblRouterIp";
            // 
            // lblRouterStatus
            // 
            resources.ApplyResources(this.lblRouterStatus, "lblRouterStatus");
            this.lblRouterStatus.BackColor = System.Drawing.Color.Transparent;
            this.lblRouterStatus.Name = "lblRouterStatus";
            // 
            // lblInstIp
            // 
            resources.ApplyResources(this.lblInstIp, "lblInstIp");
            this.lblInstIp.BackColor = System.Drawing.Color.Transparent;
            this.lblInstIp.Name = "lblInstIp";
            // 
            // lblInstStatus
            // 
            resources.ApplyResources(this.lblInstStatus, "lblInstStatus");
            this.lblInstStatus.BackColor = System.Drawing.Color.Transparent;
            this.lblInstStatus.Name = "lblInstStatus";
            // 
            // lblServerStatus
            // 
            resources.ApplyResources(this.lblServerStatus, "lblServerStatus");
            this.lblServerStatus.BackColor = System.Drawing.Color.Transparent;
            this.lblServerStatus.Name = "lblServerStatus";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackColor = System.Drawing.Color.OldLace;
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.label7);
            this.panel1.Controls.Add(this.portTb);
            this.panel1.Controls.Add(this.btnConnect);
            this.panel1.Controls.Add(this.pictureBox1);
            this.panel1.Controls.Add(this.instServerStatusImage);
            this.panel1.Controls.Add(this.lblCompSwVersion);
            this.panel1.Controls.Add(this.serverStatusImage);
            this.panel1.Controls.Add(this.lblCompIp);
            this.panel1.Controls.Add(this.instStatusImage);
            this.panel1.Controls.Add(this.lblCompStatus);
            this.panel1.Controls.Add(this.routerStatusImage);
            this.panel1.Controls.Add(this.pictureBox4);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.routerStatusLine);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.lblManagerAutoRetrying);
            this.panel1.Controls.Add(this.lblServerRetrying);
            this.panel1.Controls.Add(this.lblServerStatus);
            this.panel1.Controls.Add(this.serverStatusLineA);
            this.panel1.Controls.Add(this.lblInstPhone);
            this.panel1.Controls.Add(this.lblInstSerial);
            this.panel1.Controls.Add(this.lblInstStatus);
            this.panel1.Controls.Add(this.instServerStatusLineA);
            this.panel1.Controls.Add(this.lblInstIp);
            this.panel1.Controls.Add(this.instStatusLine);
            this.panel1.Controls.Add(this.lblRouterStatus);
            this.panel1.Controls.Add(this.pictureBox2);
            this.panel1.Controls.Add(this.lblRouterIp);
            this.panel1.Controls.Add(this.pictureBox3);
            this.panel1.Controls.Add(this.instServerStatusLabel);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.instStatusLabel);
            this.panel1.Controls.Add(this.routerStatusLabel);
            this.panel1.Controls.Add(this.serverStatusLabel);
            this.panel1.Controls.Add(this.serverStatusLineB);
            this.panel1.Controls.Add(this.instServerStatusLineB);
            this.panel1.Name = "panel1";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // portTb
            // 
            resources.ApplyResources(this.portTb, "portTb");
            this.portTb.Name = "portTb";
            // 
            // btnConnect
            // 
            resources.ApplyResources(this.btnConnect, "btnConnect");
            this.btnConnect.Name = "btnConnect";
            this.btnConnect.UseVisualStyleBackColor = true;
            this.btnConnect.Click += new System.EventHandler(this.btnConnect_Click);
            // 
            // lblManagerAutoRetrying
            // 
            resources.ApplyResources(this.lblManagerAutoRetrying, "lblManagerAutoRetrying");
            this.lblManagerAutoRetrying.BackColor = System.Drawing.Color.Transparent;
            this.lblManagerAutoRetrying.ForeColor = System.Drawing.Color.DarkRed;
            this.lblManagerAutoRetrying.Name = "lblManagerAutoRetrying";
            // 
            // lblServerRetrying
            // 
            resources.ApplyResources(this.lblServerRetrying, "lblServerRetrying");
            this.lblServerRetrying.BackColor = System.Drawing.Color.Transparent;
            this.lblServerRetrying.Name = "lblServerRetrying";
            // 
            // lblInstPhone
            // 
            resources.ApplyResources(this.lblInstPhone, "lblInstPhone");
            this.lblInstPhone.BackColor = System.Drawing.Color.Transparent;
            this.lblInstPhone.Name = "lblInstPhone";
            // 
            // lblInstSerial
            // 
            resources.ApplyResources(this.lblInstSerial, "lblInstSerial");
            this.lblInstSerial.BackColor = System.Drawing.Color.Transparent;
            this.lblInstSerial.Name = "lblInstSerial";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.BackColor = System.Drawing.Color.Transparent;
            this.label5.Name = "label5";
            // 
            // pictureBox5
            // 
            resources.ApplyResources(this.pictureBox5, "pictureBox5");
            this.pictureBox5.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox5.BackgroundImage = Images.Network;
            this.pictureBox5.Name = "pictureBox5";
            this.pictureBox5.TabStop = false;
            // 
            // _trayIcon
            // 
            resources.ApplyResources(this._trayIcon, "_trayIcon");
            this._trayIcon.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.trayIcon_MouseDoubleClick);
            // 
            // _mainContextMenu
            // 
            resources.ApplyResources(this._mainContextMenu, "_mainContextMenu");
            this._mainContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.showStatusToolStripMenuItem,
            this.toolStripMenuItem1,
            this.closeToolStripMenuItem});
            this._mainContextMenu.Name = "contextMenuStrip1";
            // 
            // showStatusToolStripMenuItem
            // 
            resources.ApplyResources(this.showStatusToolStripMenuItem, "showStatusToolStripMenuItem");
            this.showStatusToolStripMenuItem.Name = "showStatusToolStripMenuItem";
            this.showStatusToolStripMenuItem.Click += new System.EventHandler(this.showStatusToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            // 
            // closeToolStripMenuItem
            // 
            resources.ApplyResources(this.closeToolStripMenuItem, "closeToolStripMenuItem");
            this.closeToolStripMenuItem.Name = "closeToolStripMenuItem";
            this.closeToolStripMenuItem.Click += new System.EventHandler(this.closeToolStripMenuItem_Click);
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.BackColor = System.Drawing.Color.Transparent;
            this.label6.Name = "label6";
            // 
            // RemoteConnectionForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pictureBox5);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.label6);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "RemoteConnectionForm";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.routerStatusImage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.instStatusImage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.serverStatusImage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.instServerStatusImage)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).EndInit();
            this._mainContextMenu.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private Elsalix.PowerView.Controls.Line routerStatusLine;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.PictureBox pictureBox3;
        private System.Windows.Forms.PictureBox pictureBox4;
        private Elsalix.PowerView.Controls.Line instStatusLine;
        private Elsalix.PowerView.Controls.Line serverStatusLineA;
        private Elsalix.PowerView.Controls.Line serverStatusLineB;
        private Elsalix.PowerView.Controls.Line instServerStatusLineB;
        private Elsalix.PowerView.Controls.Line instServerStatusLineA;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.PictureBox routerStatusImage;
        private System.Windows.Forms.PictureBox instStatusImage;
        private System.Windows.Forms.PictureBox serverStatusImage;
        private System.Windows.Forms.PictureBox instServerStatusImage;
        private System.Windows.Forms.Label lblCompSwVersion;
        private System.Windows.Forms.Label lblCompIp;
        private System.Windows.Forms.Label lblCompStatus;
        private System.Windows.Forms.Label routerStatusLabel;
        private System.Windows.Forms.Label serverStatusLabel;
        private System.Windows.Forms.Label instStatusLabel;
        private System.Windows.Forms.Label instServerStatusLabel;
        private System.Windows.Forms.Label lblRouterIp;
        private System.Windows.Forms.Label lblRouterStatus;
        private System.Windows.Forms.Label lblInstIp;
        private System.Windows.Forms.Label lblInstStatus;
        private System.Windows.Forms.Label lblServerStatus;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.PictureBox pictureBox5;
        private System.Windows.Forms.NotifyIcon _trayIcon;
        private System.Windows.Forms.ContextMenuStrip _mainContextMenu;
        private System.Windows.Forms.ToolStripMenuItem showStatusToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem closeToolStripMenuItem;
        private System.Windows.Forms.Label lblServerRetrying;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox portTb;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label lblInstPhone;
        private System.Windows.Forms.Label lblInstSerial;
        private System.Windows.Forms.Label lblManagerAutoRetrying;
        public System.Windows.Forms.Button btnConnect;
    }
}
