namespace Elsalix.PowerView.RemoteConfiguration.Forms
{
	partial class GeneralRecorderView
	{
		private System.ComponentModel.IContainer components = null;

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GeneralRecorderView));
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.tbCIHarmTo = new System.Windows.Forms.NumericUpDown();
			this.tbVIHarmTo = new System.Windows.Forms.NumericUpDown();
			this.tbCHarmTo = new System.Windows.Forms.NumericUpDown();
			this.tbVHarmTo = new System.Windows.Forms.NumericUpDown();
			this.tbCIHarmFrom = new System.Windows.Forms.NumericUpDown();
			this.tbVIHarmFrom = new System.Windows.Forms.NumericUpDown();
			this.tbCHarmFrom = new System.Windows.Forms.NumericUpDown();
			this.tbVHarmFrom = new System.Windows.Forms.NumericUpDown();
			this.lblNumberOfChannels = new System.Windows.Forms.Label();
			this.labelCurrentIH = new System.Windows.Forms.Label();
			this.labelCurrentH = new System.Windows.Forms.Label();
			this.labelVoltageIH = new System.Windows.Forms.Label();
			this.labelVoltageH = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.cbIHarmonics = new System.Windows.Forms.CheckBox();
			this.label14 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label13 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.cbVoltageHarmOnly = new System.Windows.Forms.CheckBox();
			this.cbHarmonics = new System.Windows.Forms.CheckBox();
			this.cmbCIHarmType = new System.Windows.Forms.ComboBox();
			this.cmbVIHarmType = new System.Windows.Forms.ComboBox();
			this.cmbCHarmType = new System.Windows.Forms.ComboBox();
			this.cmbVHarmType = new System.Windows.Forms.ComboBox();
			this.cbSymm = new System.Windows.Forms.CheckBox();
			this.cbFlicker = new System.Windows.Forms.CheckBox();
			this.cbAlarms = new System.Windows.Forms.CheckBox();
			this.cbVEvents = new System.Windows.Forms.CheckBox();
			this.cbPower = new System.Windows.Forms.CheckBox();
			this.cbUIf = new System.Windows.Forms.CheckBox();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.tbStartDateTime = new System.Windows.Forms.DateTimePicker();
			this.tbDurMins = new System.Windows.Forms.NumericUpDown();
			this.label12 = new System.Windows.Forms.Label();
			this.tbDurHrs = new System.Windows.Forms.NumericUpDown();
			this.label11 = new System.Windows.Forms.Label();
			this.tbDurDays = new System.Windows.Forms.NumericUpDown();
			this.label10 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.cmbStartType = new System.Windows.Forms.ComboBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label3 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.lblRecorderConfiguration = new System.Windows.Forms.Label();
			this.cmbInterval = new System.Windows.Forms.ComboBox();
			this.cmbMemType = new System.Windows.Forms.ComboBox();
			this.cmbRecType = new System.Windows.Forms.ComboBox();
			this.groupBox2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.tbCIHarmTo)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.tbVIHarmTo)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.tbCHarmTo)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.tbVHarmTo)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.tbCIHarmFrom)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.tbVIHarmFrom)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.tbCHarmFrom)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.tbVHarmFrom)).BeginInit();
			this.groupBox3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.tbDurMins)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.tbDurHrs)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.tbDurDays)).BeginInit();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.tbCIHarmTo);
			this.groupBox2.Controls.Add(this.tbVIHarmTo);
			this.groupBox2.Controls.Add(this.tbCHarmTo);
			this.groupBox2.Controls.Add(this.tbVHarmTo);
			this.groupBox2.Controls.Add(this.tbCIHarmFrom);
			this.groupBox2.Controls.Add(this.tbVIHarmFrom);
			this.groupBox2.Controls.Add(this.tbCHarmFrom);
			this.groupBox2.Controls.Add(this.tbVHarmFrom);
			this.groupBox2.Controls.Add(this.lblNumberOfChannels);
			this.groupBox2.Controls.Add(this.labelCurrentIH);
			this.groupBox2.Controls.Add(this.labelCurrentH);
			this.groupBox2.Controls.Add(this.labelVoltageIH);
			this.groupBox2.Controls.Add(this.labelVoltageH);
			this.groupBox2.Controls.Add(this.label7);
			this.groupBox2.Controls.Add(this.cbIHarmonics);
			this.groupBox2.Controls.Add(this.label14);
			this.groupBox2.Controls.Add(this.label4);
			this.groupBox2.Controls.Add(this.label13);
			this.groupBox2.Controls.Add(this.label5);
			this.groupBox2.Controls.Add(this.cbVoltageHarmOnly);
			this.groupBox2.Controls.Add(this.cbHarmonics);
			this.groupBox2.Controls.Add(this.cmbCIHarmType);
			this.groupBox2.Controls.Add(this.cmbVIHarmType);
			this.groupBox2.Controls.Add(this.cmbCHarmType);
			this.groupBox2.Controls.Add(this.cmbVHarmType);
			this.groupBox2.Controls.Add(this.cbSymm);
			this.groupBox2.Controls.Add(this.cbFlicker);
			this.groupBox2.Controls.Add(this.cbAlarms);
			this.groupBox2.Controls.Add(this.cbVEvents);
			this.groupBox2.Controls.Add(this.cbPower);
			this.groupBox2.Controls.Add(this.cbUIf);
			resources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			// 
			// tbCIHarmTo
			// 
			resources.ApplyResources(this.tbCIHarmTo, "tbCIHarmTo");
			this.tbCIHarmTo.Maximum = new decimal(new int[] { 50, 0, 0, 0 });
			this.tbCIHarmTo.Name = "tbCIHarmTo";
			// 
			// tbVIHarmTo
			// 
			resources.ApplyResources(this.tbVIHarmTo, "tbVIHarmTo");
			this.tbVIHarmTo.Maximum = new decimal(new int[] { 50, 0, 0, 0 });
			this.tbVIHarmTo.Name = "tbVIHarmTo";
			// 
			// tbCHarmTo
			// 
			resources.ApplyResources(this.tbCHarmTo, "tbCHarmTo");
			this.tbCHarmTo.Maximum = new decimal(new int[] { 50, 0, 0, 0 });
			this.tbCHarmTo.Name = "tbCHarmTo";
			// 
			// tbVHarmTo
			// 
			resources.ApplyResources(this.tbVHarmTo, "tbVHarmTo");
			this.tbVHarmTo.Maximum = new decimal(new int[] { 50, 0, 0, 0 });
			this.tbVHarmTo.Name = "tbVHarmTo";
			// 
			// tbCIHarmFrom
			// 
			resources.ApplyResources(this.tbCIHarmFrom, "tbCIHarmFrom");
			this.tbCIHarmFrom.Maximum = new decimal(new int[] { 50, 0, 0, 0 });
			this.tbCIHarmFrom.Name = "tbCIHarmFrom";
			// 
			// tbVIHarmFrom
			// 
			resources.ApplyResources(this.tbVIHarmFrom, "tbVIHarmFrom");
			this.tbVIHarmFrom.Maximum = new decimal(new int[] { 50, 0, 0, 0 });
			this.tbVIHarmFrom.Name = "tbVIHarmFrom";
			// 
			// tbCHarmFrom
			// 
			resources.ApplyResources(this.tbCHarmFrom, "tbCHarmFrom");
			this.tbCHarmFrom.Maximum = new decimal(new int[] { 50, 0, 0, 0 });
			this.tbCHarmFrom.Name = "tbCHarmFrom";
			// 
			// tbVHarmFrom
			// 
			resources.ApplyResources(this.tbVHarmFrom, "tbVHarmFrom");
			this.tbVHarmFrom.Maximum = new decimal(new int[] { 50, 0, 0, 0 });
			this.tbVHarmFrom.Name = "tbVHarmFrom";
			// 
			// lblNumberOfChannels
			// 
			resources.ApplyResources(this.lblNumberOfChannels, "lblNumberOfChannels");
			this.lblNumberOfChannels.Name = "lblNumberOfChannels";
			// 
			// labelCurrentIH
			// 
			resources.ApplyResources(this.labelCurrentIH, "labelCurrentIH");
			this.labelCurrentIH.Name = "labelCurrentIH";
			// 
			// labelCurrentH
			// 
			resources.ApplyResources(this.labelCurrentH, "labelCurrentH");
			this.labelCurrentH.Name = "labelCurrentH";
			// 
			// labelVoltageIH
			// 
			resources.ApplyResources(this.labelVoltageIH, "labelVoltageIH");
			this.labelVoltageIH.Name = "labelVoltageIH";
			// 
			// labelVoltageH
			// 
			resources.ApplyResources(this.labelVoltageH, "labelVoltageH");
			this.labelVoltageH.Name = "labelVoltageH";
			// 
			// label7
			// 
			resources.ApplyResources(this.label7, "label7");
			this.label7.Name = "label7";
			// 
			// cbIHarmonics
			// 
			resources.ApplyResources(this.cbIHarmonics, "cbIHarmonics");
			this.cbIHarmonics.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cbIHarmonics.Name = "cbIHarmonics";
			this.cbIHarmonics.UseVisualStyleBackColor = true;
			// 
			// label14
			// 
			resources.ApplyResources(this.label14, "label14");
			this.label14.Name = "label14";
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// label13
			// 
			resources.ApplyResources(this.label13, "label13");
			this.label13.Name = "label13";
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// cbVoltageHarmOnly
			// 
			this.cbVoltageHarmOnly.ForeColor = System.Drawing.SystemColors.ControlText;
			resources.ApplyResources(this.cbVoltageHarmOnly, "cbVoltageHarmOnly");
			this.cbVoltageHarmOnly.Name = "cbVoltageHarmOnly";
			this.cbVoltageHarmOnly.UseVisualStyleBackColor = true;
			// 
			// cbHarmonics
			// 
			resources.ApplyResources(this.cbHarmonics, "cbHarmonics");
			this.cbHarmonics.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cbHarmonics.Name = "cbHarmonics";
			this.cbHarmonics.UseVisualStyleBackColor = true;
			// 
			// cmbCIHarmType
			// 
			this.cmbCIHarmType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbCIHarmType.FormattingEnabled = true;
			resources.ApplyResources(this.cmbCIHarmType, "cmbCIHarmType");
			this.cmbCIHarmType.Name = "cmbCIHarmType";
			// 
			// cmbVIHarmType
			// 
			this.cmbVIHarmType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbVIHarmType.FormattingEnabled = true;
			resources.ApplyResources(this.cmbVIHarmType, "cmbVIHarmType");
			this.cmbVIHarmType.Name = "cmbVIHarmType";
			// 
			// cmbCHarmType
			// 
			this.cmbCHarmType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbCHarmType.FormattingEnabled = true;
			resources.ApplyResources(this.cmbCHarmType, "cmbCHarmType");
			this.cmbCHarmType.Name = "cmbCHarmType";
			// 
			// cmbVHarmType
			// 
			this.cmbVHarmType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbVHarmType.FormattingEnabled = true;
			resources.ApplyResources(this.cmbVHarmType, "cmbVHarmType");
			this.cmbVHarmType.Name = "cmbVHarmType";
			// 
			// cbSymm
			// 
			resources.ApplyResources(this.cbSymm, "cbSymm");
			this.cbSymm.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cbSymm.Name = "cbSymm";
			this.cbSymm.UseVisualStyleBackColor = true;
			// 
			// cbFlicker
			// 
			resources.ApplyResources(this.cbFlicker, "cbFlicker");
			this.cbFlicker.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cbFlicker.Name = "cbFlicker";
			this.cbFlicker.UseVisualStyleBackColor = true;
			// 
			// cbAlarms
			// 
			resources.ApplyResources(this.cbAlarms, "cbAlarms");
			this.cbAlarms.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cbAlarms.Name = "cbAlarms";
			this.cbAlarms.UseVisualStyleBackColor = true;
			// 
			// cbVEvents
			// 
			resources.ApplyResources(this.cbVEvents, "cbVEvents");
			this.cbVEvents.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cbVEvents.Name = "cbVEvents";
			this.cbVEvents.UseVisualStyleBackColor = true;
			// 
			// cbPower
			// 
			resources.ApplyResources(this.cbPower, "cbPower");
			this.cbPower.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cbPower.Name = "cbPower";
			this.cbPower.UseVisualStyleBackColor = true;
			// 
			// cbUIf
			// 
			resources.ApplyResources(this.cbUIf, "cbUIf");
			this.cbUIf.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cbUIf.Name = "cbUIf";
			this.cbUIf.UseVisualStyleBackColor = true;
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.tbStartDateTime);
			this.groupBox3.Controls.Add(this.tbDurMins);
			this.groupBox3.Controls.Add(this.label12);
			this.groupBox3.Controls.Add(this.tbDurHrs);
			this.groupBox3.Controls.Add(this.label11);
			this.groupBox3.Controls.Add(this.tbDurDays);
			this.groupBox3.Controls.Add(this.label10);
			this.groupBox3.Controls.Add(this.label6);
			this.groupBox3.Controls.Add(this.label8);
			this.groupBox3.Controls.Add(this.cmbStartType);
			resources.ApplyResources(this.groupBox3, "groupBox3");
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.TabStop = false;
			// 
			// tbStartDateTime
			// 
			this.tbStartDateTime.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			resources.ApplyResources(this.tbStartDateTime, "tbStartDateTime");
			this.tbStartDateTime.Name = "tbStartDateTime";
			// 
			// tbDurMins
			// 
			resources.ApplyResources(this.tbDurMins, "tbDurMins");
			this.tbDurMins.Maximum = new decimal(new int[] { 59, 0, 0, 0 });
			this.tbDurMins.Name = "tbDurMins";
			// 
			// label12
			// 
			resources.ApplyResources(this.label12, "label12");
			this.label12.Name = "label12";
			// 
			// tbDurHrs
			// 
			resources.ApplyResources(this.tbDurHrs, "tbDurHrs");
			this.tbDurHrs.Maximum = new decimal(new int[] { 23, 0, 0, 0 });
			this.tbDurHrs.Name = "tbDurHrs";
			// 
			// label11
			// 
			resources.ApplyResources(this.label11, "label11");
			this.label11.Name = "label11";
			// 
			// tbDurDays
			// 
			resources.ApplyResources(this.tbDurDays, "tbDurDays");
			this.tbDurDays.Maximum = new decimal(new int[] { 99, 0, 0, 0 });
			this.tbDurDays.Name = "tbDurDays";
			// 
			// label10
			// 
			resources.ApplyResources(this.label10, "label10");
			this.label10.Name = "label10";
			// 
			// label6
			// 
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			// 
			// label8
			// 
			resources.ApplyResources(this.label8, "label8");
			this.label8.Name = "label8";
			// 
			// cmbStartType
			// 
			this.cmbStartType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbStartType.FormattingEnabled = true;
			resources.ApplyResources(this.cmbStartType, "cmbStartType");
			this.cmbStartType.Name = "cmbStartType";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.lblRecorderConfiguration);
			this.groupBox1.Controls.Add(this.cmbInterval);
			this.groupBox1.Controls.Add(this.cmbMemType);
			this.groupBox1.Controls.Add(this.cmbRecType);
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// lblRecorderConfiguration
			// 
			resources.ApplyResources(this.lblRecorderConfiguration, "lblRecorderConfiguration");
			this.lblRecorderConfiguration.Name = "lblRecorderConfiguration";
			// 
			// cmbInterval
			// 
			this.cmbInterval.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbInterval.FormattingEnabled = true;
			resources.ApplyResources(this.cmbInterval, "cmbInterval");
			this.cmbInterval.Name = "cmbInterval";
			// 
			// cmbMemType
			// 
			this.cmbMemType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbMemType.FormattingEnabled = true;
			resources.ApplyResources(this.cmbMemType, "cmbMemType");
			this.cmbMemType.Name = "cmbMemType";
			// 
			// cmbRecType
			// 
			this.cmbRecType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbRecType.FormattingEnabled = true;
			resources.ApplyResources(this.cmbRecType, "cmbRecType");
			this.cmbRecType.Name = "cmbRecType";
			// 
			// GeneralRecorderView
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.groupBox1);
			this.Name = "GeneralRecorderView";
			resources.ApplyResources(this, "$this");
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.tbCIHarmTo)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.tbVIHarmTo)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.tbCHarmTo)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.tbVHarmTo)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.tbCIHarmFrom)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.tbVIHarmFrom)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.tbCHarmFrom)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.tbVHarmFrom)).EndInit();
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.tbDurMins)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.tbDurHrs)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.tbDurDays)).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);
		}

		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.ComboBox cmbRecType;
		private System.Windows.Forms.Label lblRecorderConfiguration;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ComboBox cmbInterval;
		private System.Windows.Forms.ComboBox cmbMemType;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.CheckBox cbUIf;
		private System.Windows.Forms.CheckBox cbIHarmonics;
		private System.Windows.Forms.CheckBox cbHarmonics;
		private System.Windows.Forms.CheckBox cbSymm;
		private System.Windows.Forms.CheckBox cbFlicker;
		private System.Windows.Forms.CheckBox cbPower;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.ComboBox cmbVIHarmType;
		private System.Windows.Forms.ComboBox cmbVHarmType;
		private System.Windows.Forms.CheckBox cbAlarms;
		private System.Windows.Forms.CheckBox cbVEvents;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.ComboBox cmbStartType;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label lblNumberOfChannels;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.NumericUpDown tbVHarmFrom;
		private System.Windows.Forms.NumericUpDown tbVHarmTo;
		private System.Windows.Forms.NumericUpDown tbVIHarmTo;
		private System.Windows.Forms.NumericUpDown tbVIHarmFrom;
		private System.Windows.Forms.NumericUpDown tbDurDays;
		private System.Windows.Forms.NumericUpDown tbDurMins;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.NumericUpDown tbDurHrs;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.DateTimePicker tbStartDateTime;
		private System.Windows.Forms.NumericUpDown tbCIHarmTo;
		private System.Windows.Forms.NumericUpDown tbCHarmTo;
		private System.Windows.Forms.NumericUpDown tbCIHarmFrom;
		private System.Windows.Forms.NumericUpDown tbCHarmFrom;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.ComboBox cmbCIHarmType;
		private System.Windows.Forms.ComboBox cmbCHarmType;
		private System.Windows.Forms.Label labelCurrentIH;
		private System.Windows.Forms.Label labelCurrentH;
		private System.Windows.Forms.Label labelVoltageIH;
		private System.Windows.Forms.Label labelVoltageH;
		private System.Windows.Forms.CheckBox cbVoltageHarmOnly;
	}
}
