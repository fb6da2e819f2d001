/*
 * Builds the "add annotation" submenu for the chart point where the user clicked, and adds the
 * chosen balloon, arrow, text, ellipse or rectangle there. The constructor records the click from
 * the hit test and the quantity/axis info of the pane under it. Each menu handler later reuses
 * both: it places the annotation with its corner at the click, sizes it with GetStep, and then
 * redraws the whole chart. No toolbar items are added.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ChartFX.WinForms;
using Elsalix.PowerView.Analyzer.Views;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.Presentation;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Analyzer
{
	internal class ChartActionMenuProvider : IViewMenuProvider
	{
		private readonly ChartData _chartData;
		private readonly Point<double> _cursorCoordinates;
		private readonly ISupportQuantityUnit _axisInfo;
		/// <summary>
		/// The X and Y pixel coordinates of the click become the corner of every annotation
		/// rectangle built below.
		/// </summary>
		private readonly HitTestEventArgs _hitTest;	// get to know position of mouse click

		/// <summary>
		/// Placeholder text for new balloons and text boxes: the localized ClickToEdit string
		/// wrapped in square brackets.
		/// </summary>
		private readonly string _clickToEdit = String.Concat("[", Localization.GetString("ClickToEdit"), "]");

		public ChartActionMenuProvider(ChartData chartData, HitTestEventArgs e)
		{
			_chartData = chartData;
			_hitTest = e;
			// _hitTest must be assigned before these two calls, because both of them read it.
			_cursorCoordinates = GetClickedPoint();
			_axisInfo = GetAxisInfo();
		}

		private ISupportQuantityUnit GetAxisInfo()
		{
			// The pane, and so the axis, is chosen only from the vertical pixel of the click.
			int axisID = _chartData.GetPaneIdByPixel(_hitTest.Y);
			return _chartData.GetQuantityInfoByAxisID(axisID);
		}

		private Point<double> GetClickedPoint()
		{
			try
			{
				return new Point<double>(_hitTest.X, _hitTest.Y);
			}
			catch (Exception)
			{
				// If the point cannot be built, an empty point is returned, and AppendMenuItems
				// then adds no menu at all.
				return Point<double>.Empty;
			}
		}

		public void AppendMenuItems(ToolStripItemCollection menu)
		{
			if (_cursorCoordinates.IsEmpty)
				return;

			ToolStripMenuItem addAnnotationMenuItem = ApplyDefaultSettings(new ToolStripMenuItem(Localization.GetString("ContextMenuAddAnnotation"), Properties.Resources.Shapes));

			ToolStripMenuItem[] dropDownItems = new[]
			{
				new ToolStripMenuItem(Localization.GetString("ContextMenuAddBaloon"), null, OnAddBaloonClick),
				new ToolStripMenuItem(Localization.GetString("ContextMenuAddArrow"), null, OnAddArrowClick),
				new ToolStripMenuItem(Localization.GetString("ContextMenuAddText"), Properties.Resources.TextboxHS, OnAddTextClick),
				new ToolStripMenuItem(Localization.GetString("ContextMenuAddEllipse"), Properties.Resources.Circle, OnAddEllipseClick),
				new ToolStripMenuItem(Localization.GetString("ContextMenuAddRectangle"), Properties.Resources.Rectangle, OnAddRectangleClick)
			};
			foreach (var menuItem in dropDownItems)
			{
				ApplyDefaultSettings(menuItem);
			}

			addAnnotationMenuItem.DropDownItems.AddRange(dropDownItems);
			menu.Add(addAnnotationMenuItem);
		}

		private ToolStripMenuItem ApplyDefaultSettings(ToolStripMenuItem toolStripMenuItem)
		{
			// Turning off image scaling keeps each icon at its native size.
			toolStripMenuItem.ImageScaling = ToolStripItemImageScaling.None;
			return toolStripMenuItem;
		}

		public void AppendToolbarItems(ToolStripItemCollection toolbar)
		{
		}

		protected Point<double> ClickedPoint
		{
			get { return _cursorCoordinates; }
		}

		protected ISupportQuantityUnit ClickedAxisInfo
		{
			get { return _axisInfo; }
		}

		private void OnAddBaloonClick(object sender, EventArgs e)
		{
			var step = GetStep();
			_chartData.Annotations.AddBalloon(ClickedAxisInfo, _clickToEdit, SystemColors.Info, new Rectangle(_hitTest.X, _hitTest.Y, step.Width, step.Height));
			RefreshChart();
		}

		private void OnAddTextClick(object sender, EventArgs e)
		{
			var step = GetStep();
			_chartData.Annotations.AddText(ClickedAxisInfo, _clickToEdit, SystemColors.Info, new Rectangle(_hitTest.X, _hitTest.Y, step.Width, step.Height));
			RefreshChart();
		}

		private void OnAddArrowClick(object sender, EventArgs e)
		{
			var step = GetStep();
			// The width is negated so the arrow ends at the click. With a step of 40, the
			// rectangle is X = clickX + 40, Y = clickY - 40, width -40 and height 40.
			step.Width = -step.Width;
			_chartData.Annotations.AddArrow(ClickedAxisInfo, new Rectangle(_hitTest.X - step.Width, _hitTest.Y - step.Height, step.Width, step.Height));
			RefreshChart();
		}

		private void OnAddEllipseClick(object sender, EventArgs e)
		{
			AddWithBounds(_chartData.Annotations.AddEllipse);
		}

		private void OnAddRectangleClick(object sender, EventArgs e)
		{
			AddWithBounds(_chartData.Annotations.AddRectangle);
		}

		/// <summary>
		/// Ellipses and rectangles share this path, with the Annotations method passed in as a
		/// delegate.
		/// </summary>
		private void AddWithBounds(Action<ISupportQuantityUnit, Rectangle> addAction)
		{
			AddWithBounds(addAction, GetStep());
		}

		private void AddWithBounds(Action<ISupportQuantityUnit, Rectangle> addAction, Size step)
		{
			addAction(ClickedAxisInfo, new Rectangle(_hitTest.X, _hitTest.Y, step.Width, step.Height));
			RefreshChart();
		}

		private void RefreshChart()
		{
			//We only need to redraw the annotation layer, but redrawing everything is simpler and seems fast enough
			_chartData.DisplayGatheredData();
		}

		private Size GetStep()
		{
			if (ClickedAxisInfo != null)
				return GetStep(ClickedAxisInfo);

			// With no axis info for the clicked pane, a fixed 40x40 size is used.
			return new Size(40, 40);
		}

		private Size GetStep(ISupportQuantityUnit axisInfo)
		{
			int stepSize = 40;

			if (axisInfo != null)
			{
				ChartFX.WinForms.Axis axis = _chartData.FindAxisByQuantityUnit(axisInfo);
				if (axis != null)
				{
					//calculate step in pixels
					int minPixel = axis.ValueToPixel(axis.Min);
					int maxPixel = axis.ValueToPixel(axis.Max);
					// The step is half the pixel span of the axis from Min to Max. The sign is
					// dropped so either axis direction works. Example: Min at pixel 300 and Max at
					// 100 gives 100, which is capped to 50. A span of 300 to 200 gives 50, which
					// is reduced by 10 to 40.
					stepSize = (minPixel - maxPixel) / 2;
					if (stepSize < 0)
						stepSize = -stepSize;
					if (stepSize > 60)
						stepSize = 50;
					else
						stepSize -= 10;
				}
			}
			return new Size(stepSize, stepSize);
		}
	}
}
