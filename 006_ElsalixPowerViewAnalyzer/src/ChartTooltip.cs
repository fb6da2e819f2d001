/*
 * Bordered user control that shows a caption label above a bar chart, with a close button in the
 * corner. Clicking the button only raises CloseRequest, so the owner decides how to hide or
 * discard the tooltip. The chart is wrapped once in a ChartData built on a dummy snapshot source
 * named "ChartTooltip", with a dummy context menu. Callers fill the chart through the ChartData
 * property and set the caption through TipText.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using ChartFX.WinForms;
using ChartFX.WinForms.Adornments;
using Elsalix.PowerView.Analyzer.Properties;
using Elsalix.PowerView.Analyzer.ViewSnapshots;
using Elsalix.PowerView.Presentation;

namespace Elsalix.PowerView.Analyzer
{
    /// <summary>
    /// Chart control dedicated for instant display of data points
    /// based on position info delivered by mouse events.
    /// It should be able to anchor and support data hierarchy (aka drill)
    /// </summary>
    
    class ChartTooltip : UserControl
    {
        /// <summary>
        /// Created once in the constructor and kept for the lifetime of the control, so every fill
        /// of the chart goes through the same wrapper.
        /// </summary>
        private readonly ChartData _chartData;

        private IContainer components;
        private Chart _chart;
        private Label _label;
        private Button closeButton;

        public ChartData ChartData
        {
            get { return _chartData; }
        }

        public string TipText
        {
            get { return _label.Text; }
            set { _label.Text = value; }
        }

        public ChartTooltip() {
            // These are set before InitializeComponent, which then sets AutoScaleMode back to
            // Font.
            Font = System.Drawing.SystemFonts.MessageBoxFont;
            AutoScaleMode = AutoScaleMode.None;
            InitializeComponent();
            BorderStyle = BorderStyle.FixedSingle;
            ForeColor = Color.Black;
            SetStyle(ControlStyles.ResizeRedraw, true);
            // This must follow InitializeComponent, because _chart is created there.
            _chartData = new TooltipChartData(new DummyViewSnapshotSource("ChartTooltip"), _chart);
        }

        /// <summary>
        /// ChartData subclass whose only change is to return a dummy context menu for the tooltip
        /// chart.
        /// </summary>
        class TooltipChartData : ChartData
        {
            public TooltipChartData(IViewSnapshotSource viewName, Chart chart)
                : base(viewName, chart)
            {

            }

            protected override IChartContextMenu CreateChartContextMenu()
            {
                return new DummyChartContextMenu();
            }
        }

        private void closeButton_Click(object sender, EventArgs e)
        {
            OnCloseRequest(e);
        }

        #region Events

        [Description("Raised when CloseRequest.")]
        public event EventHandler CloseRequest;

        [DebuggerStepThrough]
        protected virtual void OnCloseRequest(EventArgs e) {
            // The delegate is copied to a local so that an unsubscribe between the null check and
            // the call cannot leave a null delegate to invoke.
            EventHandler handler = CloseRequest;
            if (handler != null) handler(this, e);
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this._chart = new ChartFX.WinForms.Chart();
            this._label = new System.Windows.Forms.Label();
            this.closeButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this._chart)).BeginInit();
            this.SuspendLayout();
            // 
            // _chart
            // 
            this._chart.AllSeries.Gallery = ChartFX.WinForms.Gallery.Bar;
            this._chart.AllSeries.Volume = ((short)(90));
            this._chart.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._chart.Border = new ChartFX.WinForms.Adornments.SimpleBorder(ChartFX.WinForms.Adornments.SimpleBorderType.Color, System.Drawing.Color.FromArgb(215, 225, 243));
            this._chart.LegendBox.Visible = false;
            this._chart.Location = new System.Drawing.Point(0, 47);
            this._chart.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this._chart.Name = "_chart";
            this._chart.Size = new System.Drawing.Size(624, 362);
            this._chart.TabIndex = 0;
            // 
            // _label
            // 
            this._label.AutoSize = true;
            this._label.Location = new System.Drawing.Point(15, 11);
            this._label.Name = "_label";
            this._label.Size = new System.Drawing.Size(22, 39);
            this._label.TabIndex = 1;
            this._label.Text = "Tip\r\nTip\r\nTip";
            // 
            // closeButton
            // 
            this.closeButton.BackColor = System.Drawing.Color.Transparent;
            this.closeButton.BackgroundImage = Resources.DeleteHS;
            this.closeButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.closeButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.closeButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.closeButton.ForeColor = System.Drawing.Color.Snow;
            this.closeButton.Location = new System.Drawing.Point(583, 11);
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new System.Drawing.Size(29, 30);
            this.closeButton.TabIndex = 2;
            this.closeButton.UseVisualStyleBackColor = false;
            this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
            // 
            // ChartTooltip
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(215, 225, 243);
            this.Controls.Add(this.closeButton);
            this.Controls.Add(this._label);
            this.Controls.Add(this._chart);
            this.Name = "ChartTooltip";
            this.Size = new System.Drawing.Size(624, 409);
            ((System.ComponentModel.ISupportInitialize)(this._chart)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }

}
