/*
 * A dialog for editing EN 50160 report settings through four radio groups: flagged events,
 * connection type, operating conditions with a free-text description, and event curve. The
 * settings constructor copies an existing object into the controls. OK builds a new settings
 * object from the controls and replaces the one Settings returns, while Cancel leaves the
 * passed-in or default object in place. The conditions text box is toggled whenever either
 * operating-conditions radio changes.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Elsalix.PowerView.Presentation;
using Elsalix.PowerView.Reporting;

namespace Elsalix.PowerView.Analyzer
{
    public class EN50160ReportSettingsForm : Form
    {
        private System.ComponentModel.IContainer components;
        private Label _lblDescription;
        private GroupBox groupBox1;
        private RadioButton _flaggedExclude;
        private RadioButton _flaggedInclude;
        private GroupBox groupBox2;
        private RadioButton _systemNoSync;
        private RadioButton _systemSync;
        private GroupBox groupBox3;
        private TextBox _tbConditions;
        private RadioButton _operCustom;
        private RadioButton _operNormal;
        private GroupBox groupBox4;
        private RadioButton _curveCBEMA;
        private RadioButton _curveITIC;
        private RadioButton _curveNone;
        private Button btnOk;
        private Button btnCancel;
        /// <summary>
        /// Settings returns this default object when the form is built without arguments and OK is
        /// never clicked.
        /// </summary>
        private EN50160ReportSettings _settings = new EN50160ReportSettings();

        public EN50160ReportSettingsForm()
            : base()
        {
            InitializeComponent();
        }

        public EN50160ReportSettingsForm(EN50160ReportSettings settings)
            : this()
        {
            // Keeping the caller's instance means Cancel hands back the very object that was
            // passed in.
            _settings = settings;
            _flaggedExclude.Checked = settings.ShouldIgnoreFlaggedEvents;
            _flaggedInclude.Checked = !settings.ShouldIgnoreFlaggedEvents;
            // Setting the designer-checked radio to false unchecks it. If ConnectionType matched
            // neither value, both radios would end unchecked and OK would save NoSync.
            _systemSync.Checked = settings.ConnectionType == EN50160ReportSettings.ConnType.Sync;
            _systemNoSync.Checked = settings.ConnectionType == EN50160ReportSettings.ConnType.NoSync;
            // The same applies here: with no curve radio checked, the ternary in btnOk_Click falls
            // through to CBEMA.
            _curveNone.Checked = settings.IncludeEventGraph == EN50160ReportSettings.EventGraphType.None;
            _curveITIC.Checked = settings.IncludeEventGraph == EN50160ReportSettings.EventGraphType.ITIC;
            _curveCBEMA.Checked = settings.IncludeEventGraph == EN50160ReportSettings.EventGraphType.CBEMA;
            // A null description falls back to the localized "Abnormal" text. Checking _operCustom
            // fires CheckedChanged, which enables the text box.
            if (!settings.NormalConditions)
            {
                _tbConditions.Text = settings.CustomConditionsDescription ?? Localization.GetString("Abnormal");
                _operCustom.Checked = true;
            }
            else
                _operNormal.Checked = true;
        }

        public EN50160ReportSettings Settings
        {
            get
            {
                return _settings;
            }
        }

        private void OperatingConditions_RadioChanged(object sender, EventArgs e)
        {
            ToggleCustomConditionsTBState();
        }

        private void ToggleCustomConditionsTBState()
        {
            // Both operating-conditions radios call this, so it runs for the radio being unchecked
            // and for the one being checked. The result depends only on _operCustom.
            _tbConditions.Enabled = _operCustom.Checked;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // A fresh object is built rather than editing _settings, so the instance given to the
            // constructor is never modified. btnOk has DialogResult OK, so the form closes after
            // this handler and callers read the result through Settings. With normal conditions,
            // the description is saved as an empty string whatever the text box holds.
            this._settings = new EN50160ReportSettings()
            {
                ShouldIgnoreFlaggedEvents = _flaggedExclude.Checked,
                ConnectionType = _systemSync.Checked ? EN50160ReportSettings.ConnType.Sync : EN50160ReportSettings.ConnType.NoSync,
                CustomConditionsDescription = this._operCustom.Checked ? (this._tbConditions.Text ?? "") : "",
                IncludeEventGraph = _curveNone.Checked ? EN50160ReportSettings.EventGraphType.None : _curveITIC.Checked ? EN50160ReportSettings.EventGraphType.ITIC : EN50160ReportSettings.EventGraphType.CBEMA,
                NormalConditions = _operNormal.Checked
            };
        }

        protected override void Dispose(bool disposing)
        {
            // components may be null when the designer created nothing that needs it.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EN50160ReportSettingsForm));
            this._lblDescription = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this._flaggedExclude = new System.Windows.Forms.RadioButton();
            this._flaggedInclude = new System.Windows.Forms.RadioButton();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this._systemNoSync = new System.Windows.Forms.RadioButton();
            this._systemSync = new System.Windows.Forms.RadioButton();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this._tbConditions = new System.Windows.Forms.TextBox();
            this._operCustom = new System.Windows.Forms.RadioButton();
            this._operNormal = new System.Windows.Forms.RadioButton();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this._curveCBEMA = new System.Windows.Forms.RadioButton();
            this._curveITIC = new System.Windows.Forms.RadioButton();
            this._curveNone = new System.Windows.Forms.RadioButton();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.SuspendLayout();
            // 
            // _lblDescription
            // 
            resources.ApplyResources(this._lblDescription, "_lblDescription");
            this._lblDescription.Name = "_lblDescription";
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this._flaggedExclude);
            this.groupBox1.Controls.Add(this._flaggedInclude);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // _flaggedExclude
            // 
            resources.ApplyResources(this._flaggedExclude, "_flaggedExclude");
            this._flaggedExclude.Checked = true;
            this._flaggedExclude.Name = "_flaggedExclude";
            this._flaggedExclude.TabStop = true;
            this._flaggedExclude.UseVisualStyleBackColor = true;
            // 
            // _flaggedInclude
            // 
            resources.ApplyResources(this._flaggedInclude, "_flaggedInclude");
            this._flaggedInclude.Name = "_flaggedInclude";
            this._flaggedInclude.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this._systemNoSync);
            this.groupBox2.Controls.Add(this._systemSync);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // _systemNoSync
            // 
            resources.ApplyResources(this._systemNoSync, "_systemNoSync");
            this._systemNoSync.Name = "_systemNoSync";
            this._systemNoSync.UseVisualStyleBackColor = true;
            // 
            // _systemSync
            // 
            resources.ApplyResources(this._systemSync, "_systemSync");
            this._systemSync.Checked = true;
            this._systemSync.Name = "_systemSync";
            this._systemSync.TabStop = true;
            this._systemSync.UseVisualStyleBackColor = true;
            // 
            // groupBox3
            // 
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Controls.Add(this._tbConditions);
            this.groupBox3.Controls.Add(this._operCustom);
            this.groupBox3.Controls.Add(this._operNormal);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // _tbConditions
            // 
            resources.ApplyResources(this._tbConditions, "_tbConditions");
            this._tbConditions.Name = "_tbConditions";
            // 
            // _operCustom
            // 
            resources.ApplyResources(this._operCustom, "_operCustom");
            this._operCustom.Name = "_operCustom";
            this._operCustom.UseVisualStyleBackColor = true;
            this._operCustom.CheckedChanged += new System.EventHandler(this.OperatingConditions_RadioChanged);
            // 
            // _operNormal
            // 
            resources.ApplyResources(this._operNormal, "_operNormal");
            this._operNormal.Checked = true;
            this._operNormal.Name = "_operNormal";
            this._operNormal.TabStop = true;
            this._operNormal.UseVisualStyleBackColor = true;
            this._operNormal.CheckedChanged += new System.EventHandler(this.OperatingConditions_RadioChanged);
            // 
            // groupBox4
            // 
            resources.ApplyResources(this.groupBox4, "groupBox4");
            this.groupBox4.Controls.Add(this._curveCBEMA);
            this.groupBox4.Controls.Add(this._curveITIC);
            this.groupBox4.Controls.Add(this._curveNone);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.TabStop = false;
            // 
            // _curveCBEMA
            // 
            resources.ApplyResources(this._curveCBEMA, "_curveCBEMA");
            this._curveCBEMA.Name = "_curveCBEMA";
            this._curveCBEMA.UseVisualStyleBackColor = true;
            // 
            // _curveITIC
            // 
            resources.ApplyResources(this._curveITIC, "_curveITIC");
            this._curveITIC.Name = "_curveITIC";
            this._curveITIC.UseVisualStyleBackColor = true;
            // 
            // _curveNone
            // 
            resources.ApplyResources(this._curveNone, "_curveNone");
            this._curveNone.Checked = true;
            this._curveNone.Name = "_curveNone";
            this._curveNone.TabStop = true;
            this._curveNone.UseVisualStyleBackColor = true;
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.Name = "btnOk";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // EN50160ReportSettingsForm
            // 
            this.AcceptButton = this.btnOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this._lblDescription);
            this.Name = "EN50160ReportSettingsForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
