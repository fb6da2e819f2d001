using System.Drawing;
using System.Windows.Forms;
using ChartFX.WinForms;
using ChartFX.WinForms.Adornments;
using Elsalix.PowerView.Analyzer.Properties;
using Elsalix.PowerView.Analyzer.ViewSnapshots;

namespace Elsalix.PowerView.Analyzer
{
	internal class HarmonicsAnalysisForm : BaseToolbar, IChartTooltip
	{
		private class TooltipChartData : ChartData
		{
			public TooltipChartData( IViewSnapshotSource viewName, Chart chart )
				:base( viewName, chart )
			{}

			protected override IChartContextMenu CreateChartContextMenu()
			{
				return new DummyChartContextMenu();
			}
		}

		private readonly ChartData _chartData;

		public ChartData ChartData
		{
			get { return _chartData; }
		}

		private TextTipProvider _harmonicsTooltipProvider;

		private System.ComponentModel.IContainer components;
		private Chart _chart;
		private Label _label;

		public string TipText
		{
			get
			{
				return _label.Text;
			}
			set
			{
				_label.Text = value;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose( bool disposing )
		{
			if ( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			if ( disposing )
			{
				_harmonicsTooltipProvider.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HarmonicsAnalysisForm));
			this._chart = new ChartFX.WinForms.Chart();
			this._label = new Label();
			((System.ComponentModel.ISupportInitialize)(this._chart)).BeginInit();
			this.SuspendLayout();
			// 
			// _chart
			// 
			this._chart.AllSeries.Gallery = ChartFX.WinForms.Gallery.Bar;
			this._chart.AllSeries.Volume = ((short)(90));
			resources.ApplyResources(this._chart, "_chart");
			this._chart.Border = new ChartFX.WinForms.Adornments.SimpleBorder( ChartFX.WinForms.Adornments.SimpleBorderType.Color, Color.FromArgb( 215, 225, 243 ) );
			this._chart.LegendBox.Visible = false;
			this._chart.Name = "_chart";
			// 
			// _label
			// 
			resources.ApplyResources( this._label, "_label" );
			this._label.Name = "_label";
			// 
			// HarmonicsAnalysisForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = Color.FromArgb( 215, 225, 243 );
			this.Controls.Add(this._label);
			this.Controls.Add(this._chart);
			this.Name = "HarmonicsAnalysisForm";
			((System.ComponentModel.ISupportInitialize)(this._chart)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		#region IChartTooltip Members

		void IChartTooltip.Show( System.Drawing.Point p )
		{
			// intentionally empty
		}

		void IChartTooltip.Hide()
		{
			// intentionally empty
		}

		#endregion

		public HarmonicsAnalysisForm()
		{
			this.Font = System.Drawing.SystemFonts.MessageBoxFont;
			AutoScaleMode = AutoScaleMode.None;
			InitializeComponent();
			// The label is laid out for a smaller font; Mono draws no line that its height cuts.
			_label.Height = _label.PreferredHeight;
			this.ForeColor = System.Drawing.Color.Black;
			SetStyle( ControlStyles.ResizeRedraw, true );
			_chartData = new TooltipChartData( new DummyViewSnapshotSource( "ChartTooltip" ), _chart );
			TipText = Resources.HarmonicAnalysisTip;

			_chartData.PrepareForNewData();
			_chartData.DisplayGatheredData();
			_harmonicsTooltipProvider = new HarmonicsChartTextTipProvider( _chartData );
		}
		private void closeButton_Click( object sender, System.EventArgs e )
		{
			OnCloseRequest( e );
		}

		[System.ComponentModel.Description( "Raised when CloseRequest." )]
		public event System.EventHandler CloseRequest;

		[System.Diagnostics.DebuggerStepThrough]
		protected virtual void OnCloseRequest( System.EventArgs e )
		{
			System.EventHandler handler = CloseRequest;
			if ( handler != null )
			{
				handler( this, e );
			}
		}
	}
}
