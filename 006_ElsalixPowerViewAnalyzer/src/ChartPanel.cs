/*
 * Hosts one ChartFX Chart, filled to the panel, as the docked control of an AdditionalInfoPanel,
 * and exposes the same chart through AxChart. The parameterless constructor builds the chart
 * through InitializeComponent. The named constructor runs that first and then sets an instance
 * name, which ToString returns. AddDataForAxis turns an axis's scale, scroll, format and
 * visibility settings into text rows of a LogCollection.
 */
#region Imports

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ChartFX.WinForms;
using ChartFX.WinForms.Adornments;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.Presentation;
using Elsalix.PowerView.Instrument;

#endregion

namespace Elsalix.PowerView.Analyzer
{
    /// <summary>
    /// Additional info panel that supports display of the <see cref="Chart"/> control.
    /// </summary>
    public class ChartPanel : AdditionalInfoPanel
    {
        #region Constructor

        /// <summary>
        /// Stays empty unless the named constructor assigns it; being readonly, it can only be set
        /// during construction.
        /// </summary>
        private readonly string _instanceName = string.Empty;

        /// <summary>
        /// Initializes a new instance of the <see cref="ChartPanel"/> class.
        /// </summary>
        public ChartPanel()
        {
            InitializeComponent();
        }

        #endregion

        #region Override method

        /// <summary>
        /// Gets the docked control.
        /// </summary>
        protected override Control DockedControl
        {
            // Returns the same instance as AxChart, so the base panel and outside callers work on
            // one control.
            get { return _chart; }
        }

        #region Public properties

        public string InstanceName
        {
            get
            {
                return _instanceName;
            }
        }

        #endregion

        #region AxChart

        /// <summary>
        /// Gets the chart.
        /// </summary>
        public Chart AxChart
        {
            get { return _chart; }
        }

        #endregion

        #endregion

        public ChartPanel(string name)
            :this()
        {
            // For name "Voltage" this gives "Chart Voltage"; a null name gives "Chart ", since
            // string concatenation treats null as empty.
            _instanceName = "Chart " + name;
        }

        public override string ToString()
        {
            // The text "null" appears only if the field holds null; both constructors leave it
            // non-null.
            return _instanceName ?? "null";
        }

        #region Logging of current condition

        internal static void LogCurrentCondition(object sender, Chart chart)
        {
        }

        internal static void LogCurrentCondition(object sender, Axis axis)
        {
        }

        internal static void LogCurrentCondition(object sender, Chart chart, bool breakOnException)
        {
        }

        /// <summary>
        /// Each row is a string array that starts with the prefix p, followed by a label and the
        /// value as text. The two rows holding only p and an empty string act as separators: one
        /// after the scale and scroll group, one at the end.
        /// </summary>
        private static void AddDataForAxis(LogCollection list, Axis axis, string p)
        {
            list.Add(new string[] { p, "min", axis.Min.ToString() });
            list.Add(new string[] { p, "max", axis.Max.ToString() });
            list.Add(new string[] { p, "scroll size", axis.ScrollSize.ToString() });
            list.Add(new string[] { p, "scr.pos", axis.ScrollPosition.ToString() });
            list.Add(new string[] { p, "step=", axis.Step.ToString() });
            list.Add(new string[] { p, "scale unit=", axis.ScaleUnit.ToString() });
            list.Add(new string[] { p, string.Empty });
            list.Add(new string[] { p, "visible=", axis.Visible.ToString() });
            list.Add(new string[] { p, "sections.count=", axis.Sections.Count.ToString() });
            list.Add(new string[] { p, "separation=", axis.Separation.ToString() });
            list.Add(new string[] { p, "labels format=", axis.LabelsFormat.Format.ToString() });
            list.Add(new string[] { p, "font=", axis.Font.Name });
            list.Add(new string[] { p, "autoscale=", axis.AutoScale.ToString() });
            list.Add(new string[] { p, "data format=", axis.DataFormat.Format.ToString() });
            list.Add(new string[] { p, string.Empty });
        }

        #endregion

        #region Component Designer generated code

        private IContainer components;
        private Chart _chart;

        /// <summary>
        /// Only the components container is disposed here; the chart, as a child in Controls, is
        /// disposed by the base Control.Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The chart is set up between BeginInit/EndInit and SuspendLayout/ResumeLayout. Because of
        /// DockStyle.Fill, the chart's Location and Size are replaced by the panel's client area
        /// once layout runs.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(ChartPanel));
            _chart = new Chart();
            ((ISupportInitialize)_chart).BeginInit();
            SuspendLayout();
            // 
            // _chart
            // 
            _chart.Dock = DockStyle.Fill;
            _chart.DataSource = null;
            _chart.Border = new SimpleBorder();
            _chart.Enabled = true;
            _chart.Location = new Point(0, 47);
            _chart.Name = "_chart";
            _chart.Size = new Size(621, 531);
            _chart.TabIndex = 0;
            // 
            // ChartPanel
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(_chart);
            Name = "Chart";
            Size = new Size(621, 581);
            ((ISupportInitialize)_chart).EndInit();
            ResumeLayout(false);
        }

        #endregion
    }
}
