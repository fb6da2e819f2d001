/*
 * Hosts a master chart above a tabbed detail area in a horizontal splitter, and hands both
 * controls to callers to fill in.
 */
using System;
using System.Windows.Forms;

namespace Elsalix.PowerView.Analyzer
{
	public partial class MasterDetailChart : UserControl
	{
		public MasterDetailChart()
		{
			InitializeComponent();
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
		}

		public ChartPanel MasterChart
		{
			get { return _chartMaster; }
		}

		public TabControl DetailView
		{
			get { return _tabsContainer; }
		}
	}
}
