namespace Elsalix.PowerView.Analyzer
{
	partial class MainSettings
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainSettings));
			this.tabControl = new System.Windows.Forms.TabControl();
			this.tabConnection = new System.Windows.Forms.TabPage();
			this.groupSerial = new System.Windows.Forms.GroupBox();
			this.lblBaudRate = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.comboBaudRate = new System.Windows.Forms.ComboBox();
			this.comboPortName = new System.Windows.Forms.ComboBox();
			this.groupConnection = new System.Windows.Forms.GroupBox();
			this.label4 = new System.Windows.Forms.Label();
			this.comboCommType = new System.Windows.Forms.ComboBox();
			this.groupTcpIp = new System.Windows.Forms.GroupBox();
			this.btnTestUPNP = new System.Windows.Forms.Button();
			this.label16 = new System.Windows.Forms.Label();
			this.chkEnableUPNP = new System.Windows.Forms.CheckBox();
			this.tbSocketPort = new System.Windows.Forms.TextBox();
			this.label15 = new System.Windows.Forms.Label();
			this.groupFile = new System.Windows.Forms.GroupBox();
			this.btnFileSelect = new System.Windows.Forms.Button();
			this.txtBoxFile = new System.Windows.Forms.TextBox();
			this.label9 = new System.Windows.Forms.Label();
			this.tabProxy = new System.Windows.Forms.TabPage();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.chkProxyAuth = new System.Windows.Forms.CheckBox();
			this.tbProxyPwd = new System.Windows.Forms.TextBox();
			this.label13 = new System.Windows.Forms.Label();
			this.tbProxyUser = new System.Windows.Forms.TextBox();
			this.label14 = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.tbProxyPort = new System.Windows.Forms.TextBox();
			this.label11 = new System.Windows.Forms.Label();
			this.tbProxyHost = new System.Windows.Forms.TextBox();
			this.label10 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.comboProxyAuto = new System.Windows.Forms.ComboBox();
			this.tabEnvironment = new System.Windows.Forms.TabPage();
			this.groupAppearance = new System.Windows.Forms.GroupBox();
			this.label3 = new System.Windows.Forms.Label();
			this.comboLanguage = new System.Windows.Forms.ComboBox();
			this.chkFetchRssFeedOnStartup = new System.Windows.Forms.CheckBox();
			this.chkOpenSingleRecordAutomatically = new System.Windows.Forms.CheckBox();
			this.chkFocusAnalyzerWhenNodeClicked = new System.Windows.Forms.CheckBox();
			this.chkDisplayWelcomeScreenOnStartup = new System.Windows.Forms.CheckBox();
			this.tabTroubleshooting = new System.Windows.Forms.TabPage();
			this.groupDiagnostic = new System.Windows.Forms.GroupBox();
			this.chkEnableLogging = new System.Windows.Forms.CheckBox();
			this.chkShowRemoteDebugTerminal = new System.Windows.Forms.CheckBox();
			this.chkShowSystemChannels = new System.Windows.Forms.CheckBox();
			this.chkShowSystemEventsAlarms = new System.Windows.Forms.CheckBox();
			this.chkShowSystemRecordsWhenDownloading = new System.Windows.Forms.CheckBox();
			this.chkDownloadSingleBlockAlways = new System.Windows.Forms.CheckBox();
			this.btnOk = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnApply = new System.Windows.Forms.Button();
			this.label5 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.label12 = new System.Windows.Forms.Label();
			this.comboBox3 = new System.Windows.Forms.ComboBox();
			this.tabControl.SuspendLayout();
			this.tabConnection.SuspendLayout();
			this.groupSerial.SuspendLayout();
			this.groupConnection.SuspendLayout();
			this.groupTcpIp.SuspendLayout();
			this.groupFile.SuspendLayout();
			this.tabProxy.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.tabEnvironment.SuspendLayout();
			this.groupAppearance.SuspendLayout();
			this.tabTroubleshooting.SuspendLayout();
			this.groupDiagnostic.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControl
			// 
			resources.ApplyResources(this.tabControl, "tabControl");
			this.tabControl.Controls.Add(this.tabConnection);
			this.tabControl.Controls.Add(this.tabProxy);
			this.tabControl.Controls.Add(this.tabEnvironment);
			this.tabControl.Controls.Add(this.tabTroubleshooting);
			this.tabControl.Name = "tabControl";
			this.tabControl.SelectedIndex = 0;
			// 
			// tabConnection
			// 
			resources.ApplyResources(this.tabConnection, "tabConnection");
			this.tabConnection.Controls.Add(this.groupSerial);
			this.tabConnection.Controls.Add(this.groupConnection);
			this.tabConnection.Controls.Add(this.groupTcpIp);
			this.tabConnection.Controls.Add(this.groupFile);
			this.tabConnection.Name = "tabConnection";
			this.tabConnection.UseVisualStyleBackColor = true;
			// 
			// groupSerial
			// 
			resources.ApplyResources(this.groupSerial, "groupSerial");
			this.groupSerial.Controls.Add(this.lblBaudRate);
			this.groupSerial.Controls.Add(this.label1);
			this.groupSerial.Controls.Add(this.comboBaudRate);
			this.groupSerial.Controls.Add(this.comboPortName);
			this.groupSerial.Name = "groupSerial";
			this.groupSerial.TabStop = false;
			// 
			// lblBaudRate
			// 
			resources.ApplyResources(this.lblBaudRate, "lblBaudRate");
			this.lblBaudRate.Name = "lblBaudRate";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// comboBaudRate
			// 
			resources.ApplyResources(this.comboBaudRate, "comboBaudRate");
			this.comboBaudRate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBaudRate.FormattingEnabled = true;
			this.comboBaudRate.Name = "comboBaudRate";
			// 
			// comboPortName
			// 
			resources.ApplyResources(this.comboPortName, "comboPortName");
			this.comboPortName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboPortName.FormattingEnabled = true;
			this.comboPortName.Name = "comboPortName";
			// 
			// groupConnection
			// 
			resources.ApplyResources(this.groupConnection, "groupConnection");
			this.groupConnection.Controls.Add(this.label4);
			this.groupConnection.Controls.Add(this.comboCommType);
			this.groupConnection.Name = "groupConnection";
			this.groupConnection.TabStop = false;
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// comboCommType
			// 
			resources.ApplyResources(this.comboCommType, "comboCommType");
			this.comboCommType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboCommType.FormattingEnabled = true;
			this.comboCommType.Name = "comboCommType";
			this.comboCommType.SelectedIndexChanged += new System.EventHandler(this.comboCommType_SelectedIndexChanged);
			// 
			// groupTcpIp
			// 
			resources.ApplyResources(this.groupTcpIp, "groupTcpIp");
			this.groupTcpIp.Controls.Add(this.btnTestUPNP);
			this.groupTcpIp.Controls.Add(this.label16);
			this.groupTcpIp.Controls.Add(this.chkEnableUPNP);
			this.groupTcpIp.Controls.Add(this.tbSocketPort);
			this.groupTcpIp.Controls.Add(this.label15);
			this.groupTcpIp.Name = "groupTcpIp";
			this.groupTcpIp.TabStop = false;
			// 
			// btnTestUPNP
			// 
			resources.ApplyResources(this.btnTestUPNP, "btnTestUPNP");
			this.btnTestUPNP.Name = "btnTestUPNP";
			this.btnTestUPNP.UseVisualStyleBackColor = true;
			this.btnTestUPNP.Click += new System.EventHandler(this.btnTestUPNP_Click);
			// 
			// label16
			// 
			resources.ApplyResources(this.label16, "label16");
			this.label16.Name = "label16";
			// 
			// chkEnableUPNP
			// 
			resources.ApplyResources(this.chkEnableUPNP, "chkEnableUPNP");
			this.chkEnableUPNP.Name = "chkEnableUPNP";
			this.chkEnableUPNP.UseVisualStyleBackColor = true;
			this.chkEnableUPNP.CheckedChanged += new System.EventHandler(this.chkEnableUPNP_CheckedChanged);
			// 
			// tbSocketPort
			// 
			resources.ApplyResources(this.tbSocketPort, "tbSocketPort");
			this.tbSocketPort.Name = "tbSocketPort";
			this.tbSocketPort.TextChanged += new System.EventHandler(this.OnDataChange);
			this.tbSocketPort.Leave += new System.EventHandler(this.tbSocketPort_Leave);
			// 
			// label15
			// 
			resources.ApplyResources(this.label15, "label15");
			this.label15.Name = "label15";
			// 
			// groupFile
			// 
			resources.ApplyResources(this.groupFile, "groupFile");
			this.groupFile.Controls.Add(this.btnFileSelect);
			this.groupFile.Controls.Add(this.txtBoxFile);
			this.groupFile.Controls.Add(this.label9);
			this.groupFile.Name = "groupFile";
			this.groupFile.TabStop = false;
			// 
			// btnFileSelect
			// 
			resources.ApplyResources(this.btnFileSelect, "btnFileSelect");
			this.btnFileSelect.Name = "btnFileSelect";
			this.btnFileSelect.UseVisualStyleBackColor = true;
			this.btnFileSelect.Click += new System.EventHandler(this.btnFileSelect_Click);
			// 
			// txtBoxFile
			// 
			resources.ApplyResources(this.txtBoxFile, "txtBoxFile");
			this.txtBoxFile.Name = "txtBoxFile";
			// 
			// label9
			// 
			resources.ApplyResources(this.label9, "label9");
			this.label9.Name = "label9";
			// 
			// tabProxy
			// 
			resources.ApplyResources(this.tabProxy, "tabProxy");
			this.tabProxy.Controls.Add(this.groupBox2);
			this.tabProxy.Controls.Add(this.groupBox1);
			this.tabProxy.Name = "tabProxy";
			this.tabProxy.UseVisualStyleBackColor = true;
			// 
			// groupBox2
			// 
			resources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.Controls.Add(this.chkProxyAuth);
			this.groupBox2.Controls.Add(this.tbProxyPwd);
			this.groupBox2.Controls.Add(this.label13);
			this.groupBox2.Controls.Add(this.tbProxyUser);
			this.groupBox2.Controls.Add(this.label14);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			// 
			// chkProxyAuth
			// 
			resources.ApplyResources(this.chkProxyAuth, "chkProxyAuth");
			this.chkProxyAuth.Name = "chkProxyAuth";
			this.chkProxyAuth.UseVisualStyleBackColor = true;
			this.chkProxyAuth.CheckedChanged += new System.EventHandler(this.chkProxyAuth_CheckedChanged);
			// 
			// tbProxyPwd
			// 
			resources.ApplyResources(this.tbProxyPwd, "tbProxyPwd");
			this.tbProxyPwd.Name = "tbProxyPwd";
			this.tbProxyPwd.UseSystemPasswordChar = true;
			this.tbProxyPwd.TextChanged += new System.EventHandler(this.tbProxyPwd_TextChanged);
			this.tbProxyPwd.Enter += new System.EventHandler(this.tbProxyPwd_Enter);
			this.tbProxyPwd.Leave += new System.EventHandler(this.tbProxyPwd_Leave);
			// 
			// label13
			// 
			resources.ApplyResources(this.label13, "label13");
			this.label13.Name = "label13";
			// 
			// tbProxyUser
			// 
			resources.ApplyResources(this.tbProxyUser, "tbProxyUser");
			this.tbProxyUser.Name = "tbProxyUser";
			this.tbProxyUser.TextChanged += new System.EventHandler(this.OnDataChange);
			// 
			// label14
			// 
			resources.ApplyResources(this.label14, "label14");
			this.label14.Name = "label14";
			// 
			// groupBox1
			// 
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Controls.Add(this.tbProxyPort);
			this.groupBox1.Controls.Add(this.label11);
			this.groupBox1.Controls.Add(this.tbProxyHost);
			this.groupBox1.Controls.Add(this.label10);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.comboProxyAuto);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// tbProxyPort
			// 
			resources.ApplyResources(this.tbProxyPort, "tbProxyPort");
			this.tbProxyPort.Name = "tbProxyPort";
			this.tbProxyPort.TextChanged += new System.EventHandler(this.OnDataChange);
			// 
			// label11
			// 
			resources.ApplyResources(this.label11, "label11");
			this.label11.Name = "label11";
			// 
			// tbProxyHost
			// 
			resources.ApplyResources(this.tbProxyHost, "tbProxyHost");
			this.tbProxyHost.Name = "tbProxyHost";
			this.tbProxyHost.TextChanged += new System.EventHandler(this.OnDataChange);
			// 
			// label10
			// 
			resources.ApplyResources(this.label10, "label10");
			this.label10.Name = "label10";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// comboProxyAuto
			// 
			resources.ApplyResources(this.comboProxyAuto, "comboProxyAuto");
			this.comboProxyAuto.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboProxyAuto.FormattingEnabled = true;
			this.comboProxyAuto.Name = "comboProxyAuto";
			this.comboProxyAuto.SelectedIndexChanged += new System.EventHandler(this.comboProxyAuto_SelectedIndexChanged);
			// 
			// tabEnvironment
			// 
			resources.ApplyResources(this.tabEnvironment, "tabEnvironment");
			this.tabEnvironment.Controls.Add(this.groupAppearance);
			this.tabEnvironment.Name = "tabEnvironment";
			this.tabEnvironment.UseVisualStyleBackColor = true;
			// 
			// groupAppearance
			// 
			resources.ApplyResources(this.groupAppearance, "groupAppearance");
			this.groupAppearance.Controls.Add(this.label3);
			this.groupAppearance.Controls.Add(this.comboLanguage);
			this.groupAppearance.Controls.Add(this.chkFetchRssFeedOnStartup);
			this.groupAppearance.Controls.Add(this.chkOpenSingleRecordAutomatically);
			this.groupAppearance.Controls.Add(this.chkFocusAnalyzerWhenNodeClicked);
			this.groupAppearance.Controls.Add(this.chkDisplayWelcomeScreenOnStartup);
			this.groupAppearance.Name = "groupAppearance";
			this.groupAppearance.TabStop = false;
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// comboLanguage
			// 
			resources.ApplyResources(this.comboLanguage, "comboLanguage");
			this.comboLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboLanguage.FormattingEnabled = true;
			this.comboLanguage.Name = "comboLanguage";
			this.comboLanguage.SelectedIndexChanged += new System.EventHandler(this.OnDataChange);
			// 
			// chkFetchRssFeedOnStartup
			// 
			resources.ApplyResources(this.chkFetchRssFeedOnStartup, "chkFetchRssFeedOnStartup");
			this.chkFetchRssFeedOnStartup.Name = "chkFetchRssFeedOnStartup";
			this.chkFetchRssFeedOnStartup.UseVisualStyleBackColor = true;
			this.chkFetchRssFeedOnStartup.CheckedChanged += new System.EventHandler(this.OnDataChange);
			// 
			// chkOpenSingleRecordAutomatically
			// 
			resources.ApplyResources(this.chkOpenSingleRecordAutomatically, "chkOpenSingleRecordAutomatically");
			this.chkOpenSingleRecordAutomatically.Name = "chkOpenSingleRecordAutomatically";
			this.chkOpenSingleRecordAutomatically.UseVisualStyleBackColor = true;
			this.chkOpenSingleRecordAutomatically.CheckedChanged += new System.EventHandler(this.OnDataChange);
			// 
			// chkFocusAnalyzerWhenNodeClicked
			// 
			resources.ApplyResources(this.chkFocusAnalyzerWhenNodeClicked, "chkFocusAnalyzerWhenNodeClicked");
			this.chkFocusAnalyzerWhenNodeClicked.Name = "chkFocusAnalyzerWhenNodeClicked";
			this.chkFocusAnalyzerWhenNodeClicked.UseVisualStyleBackColor = true;
			this.chkFocusAnalyzerWhenNodeClicked.CheckedChanged += new System.EventHandler(this.OnDataChange);
			// 
			// chkDisplayWelcomeScreenOnStartup
			// 
			resources.ApplyResources(this.chkDisplayWelcomeScreenOnStartup, "chkDisplayWelcomeScreenOnStartup");
			this.chkDisplayWelcomeScreenOnStartup.Name = "chkDisplayWelcomeScreenOnStartup";
			this.chkDisplayWelcomeScreenOnStartup.UseVisualStyleBackColor = true;
			this.chkDisplayWelcomeScreenOnStartup.CheckedChanged += new System.EventHandler(this.OnDataChange);
			// 
			// tabTroubleshooting
			// 
			resources.ApplyResources(this.tabTroubleshooting, "tabTroubleshooting");
			this.tabTroubleshooting.Controls.Add(this.groupDiagnostic);
			this.tabTroubleshooting.Name = "tabTroubleshooting";
			this.tabTroubleshooting.UseVisualStyleBackColor = true;
			// 
			// groupDiagnostic
			// 
			resources.ApplyResources(this.groupDiagnostic, "groupDiagnostic");
			this.groupDiagnostic.Controls.Add(this.chkEnableLogging);
			this.groupDiagnostic.Controls.Add(this.chkShowRemoteDebugTerminal);
			this.groupDiagnostic.Controls.Add(this.chkShowSystemChannels);
			this.groupDiagnostic.Controls.Add(this.chkShowSystemEventsAlarms);
			this.groupDiagnostic.Controls.Add(this.chkShowSystemRecordsWhenDownloading);
			this.groupDiagnostic.Controls.Add(this.chkDownloadSingleBlockAlways);
			this.groupDiagnostic.Name = "groupDiagnostic";
			this.groupDiagnostic.TabStop = false;
			// 
			// chkEnableLogging
			// 
			resources.ApplyResources(this.chkEnableLogging, "chkEnableLogging");
			this.chkEnableLogging.Name = "chkEnableLogging";
			this.chkEnableLogging.UseVisualStyleBackColor = true;
			this.chkEnableLogging.CheckedChanged += new System.EventHandler(this.OnDataChange);
			// 
			// chkShowRemoteDebugTerminal
			// 
			resources.ApplyResources(this.chkShowRemoteDebugTerminal, "chkShowRemoteDebugTerminal");
			this.chkShowRemoteDebugTerminal.Name = "chkShowRemoteDebugTerminal";
			this.chkShowRemoteDebugTerminal.UseVisualStyleBackColor = true;
			this.chkShowRemoteDebugTerminal.CheckedChanged += new System.EventHandler(this.OnDataChange);
			// 
			// chkShowSystemChannels
			// 
			resources.ApplyResources(this.chkShowSystemChannels, "chkShowSystemChannels");
			this.chkShowSystemChannels.Name = "chkShowSystemChannels";
			this.chkShowSystemChannels.UseVisualStyleBackColor = true;
			this.chkShowSystemChannels.CheckedChanged += new System.EventHandler(this.OnDataChange);
			// 
			// chkShowSystemEventsAlarms
			// 
			resources.ApplyResources(this.chkShowSystemEventsAlarms, "chkShowSystemEventsAlarms");
			this.chkShowSystemEventsAlarms.Name = "chkShowSystemEventsAlarms";
			this.chkShowSystemEventsAlarms.UseVisualStyleBackColor = true;
			this.chkShowSystemEventsAlarms.CheckedChanged += new System.EventHandler(this.OnDataChange);
			// 
			// chkShowSystemRecordsWhenDownloading
			// 
			resources.ApplyResources(this.chkShowSystemRecordsWhenDownloading, "chkShowSystemRecordsWhenDownloading");
			this.chkShowSystemRecordsWhenDownloading.Name = "chkShowSystemRecordsWhenDownloading";
			this.chkShowSystemRecordsWhenDownloading.UseVisualStyleBackColor = true;
			this.chkShowSystemRecordsWhenDownloading.CheckedChanged += new System.EventHandler(this.OnDataChange);
			// 
			// chkDownloadSingleBlockAlways
			// 
			resources.ApplyResources(this.chkDownloadSingleBlockAlways, "chkDownloadSingleBlockAlways");
			this.chkDownloadSingleBlockAlways.Name = "chkDownloadSingleBlockAlways";
			this.chkDownloadSingleBlockAlways.UseVisualStyleBackColor = true;
			this.chkDownloadSingleBlockAlways.CheckedChanged += new System.EventHandler(this.OnDataChange);
			// 
			// btnOk
			// 
			resources.ApplyResources(this.btnOk, "btnOk");
			this.btnOk.Name = "btnOk";
			this.btnOk.UseVisualStyleBackColor = true;
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnApply
			// 
			resources.ApplyResources(this.btnApply, "btnApply");
			this.btnApply.Name = "btnApply";
			this.btnApply.UseVisualStyleBackColor = true;
			this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// label6
			// 
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			// 
			// label7
			// 
			resources.ApplyResources(this.label7, "label7");
			this.label7.Name = "label7";
			// 
			// label8
			// 
			resources.ApplyResources(this.label8, "label8");
			this.label8.Name = "label8";
			// 
			// label12
			// 
			resources.ApplyResources(this.label12, "label12");
			this.label12.Name = "label12";
			// 
			// comboBox3
			// 
			resources.ApplyResources(this.comboBox3, "comboBox3");
			this.comboBox3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox3.FormattingEnabled = true;
			this.comboBox3.Name = "comboBox3";
			// 
			// MainSettings
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnApply);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.tabControl);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.HelpButton = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "MainSettings";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.tabControl.ResumeLayout(false);
			this.tabConnection.ResumeLayout(false);
			this.groupSerial.ResumeLayout(false);
			this.groupSerial.PerformLayout();
			this.groupConnection.ResumeLayout(false);
			this.groupConnection.PerformLayout();
			this.groupTcpIp.ResumeLayout(false);
			this.groupTcpIp.PerformLayout();
			this.groupFile.ResumeLayout(false);
			this.groupFile.PerformLayout();
			this.tabProxy.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.tabEnvironment.ResumeLayout(false);
			this.groupAppearance.ResumeLayout(false);
			this.groupAppearance.PerformLayout();
			this.tabTroubleshooting.ResumeLayout(false);
			this.groupDiagnostic.ResumeLayout(false);
			this.groupDiagnostic.PerformLayout();
			this.ResumeLayout(false);
		}

		#endregion

		private System.Windows.Forms.TabControl tabControl;
		private System.Windows.Forms.TabPage tabConnection;
		private System.Windows.Forms.TabPage tabEnvironment;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnApply;
		private System.Windows.Forms.GroupBox groupAppearance;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.CheckBox chkDisplayWelcomeScreenOnStartup;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.ComboBox comboCommType;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ComboBox comboLanguage;
		private System.Windows.Forms.TabPage tabTroubleshooting;
		private System.Windows.Forms.GroupBox groupDiagnostic;
		private System.Windows.Forms.CheckBox chkDownloadSingleBlockAlways;
		private System.Windows.Forms.CheckBox chkEnableLogging;
		private System.Windows.Forms.CheckBox chkShowSystemRecordsWhenDownloading;
		private System.Windows.Forms.CheckBox chkFocusAnalyzerWhenNodeClicked;
		private System.Windows.Forms.CheckBox chkShowSystemEventsAlarms;
		private System.Windows.Forms.CheckBox chkShowSystemChannels;
		private System.Windows.Forms.CheckBox chkOpenSingleRecordAutomatically;
		private System.Windows.Forms.TabPage tabProxy;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.TextBox tbProxyPort;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.TextBox tbProxyHost;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ComboBox comboProxyAuto;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.ComboBox comboBox3;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.CheckBox chkProxyAuth;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.TextBox tbProxyUser;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.TextBox tbProxyPwd;
		private System.Windows.Forms.GroupBox groupFile;
		private System.Windows.Forms.Button btnFileSelect;
		private System.Windows.Forms.TextBox txtBoxFile;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.GroupBox groupSerial;
		private System.Windows.Forms.Label lblBaudRate;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox comboBaudRate;
		private System.Windows.Forms.ComboBox comboPortName;
		private System.Windows.Forms.GroupBox groupTcpIp;
		private System.Windows.Forms.Button btnTestUPNP;
		private System.Windows.Forms.Label label16;
		private System.Windows.Forms.CheckBox chkEnableUPNP;
		private System.Windows.Forms.TextBox tbSocketPort;
		private System.Windows.Forms.Label label15;
		private System.Windows.Forms.CheckBox chkFetchRssFeedOnStartup;
		private System.Windows.Forms.CheckBox chkShowRemoteDebugTerminal;
		public System.Windows.Forms.GroupBox groupConnection;
	}
}
