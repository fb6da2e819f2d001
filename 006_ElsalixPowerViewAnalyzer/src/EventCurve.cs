/*
 * A custom-painted control that draws power quality events through an EventCurveRenderer and
 * reports which events lie under the mouse. Each paint renders the curve first. If the client
 * rectangle changed or the event list was replaced, the paint then rebuilds a QuadTree that holds
 * a 2x2 box around each event's plotted point. Mouse moves query a 4x4 box around the cursor in
 * that tree. On a hit, the control raises TooltipRequested so subscribers can supply text, shows
 * that text, and raises HoverStarted; otherwise it raises HoverFinished. Until a paint has built
 * the tree, hover queries find nothing and request a repaint.
 */
#region Imports

using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using Elsalix.PowerView.Reporting;
using Elsalix.PowerView.PQ;
using System.Linq;
using System.Collections.ObjectModel;
using Elsalix.PowerView.Presentation;
using Elsalix.PowerView.Common;
using EventInfo = Elsalix.PowerView.Reporting.EventInfo;

#endregion

namespace Elsalix.PowerView.Analyzer
{
	public class EventCurve : Control
	{
		private ToolTip _toolTip;
		private EventCurveRenderer _renderer;

		public ReadOnlyCollection<EventInfo> PQEvents
		{
			// Wraps the renderer's array in a new read-only view on every call.
			get { return new ReadOnlyCollection<EventInfo>(_renderer.PQEvents); }
		}

		public EventCurve()
			: this(50, new PointF[0], new PointF[0])
		{
		}

		public EventCurve(int gridFreq, IEnumerable<PointF> overvoltageLimit, IEnumerable<PointF> undervoltageLimit)
		{
			// ResizeRedraw repaints the whole control on every resize, and that repaint is where
			// the quad tree is rebuilt for the new size.
			SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
			_renderer = new EventCurveRenderer(gridFreq, overvoltageLimit, undervoltageLimit);
			_toolTip = new ToolTip();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				_toolTip.Dispose();
			}
			base.Dispose(disposing);
		}

		private void SetTooltip(string text)
		{
			if (!string.IsNullOrEmpty(text))
			{
				_toolTip.Active = false;
				_toolTip.SetToolTip(this, text);
				_toolTip.Active = true;
			}
			else
			{
				// Null or empty text removes the tooltip from this control.
				_toolTip.SetToolTip(this, null);
			}
		}

		public void DisplayEvents(PhaseType phaseType, IEnumerable<EventInfo> events)
		{
			if (events == null) throw new ArgumentNullException("events");
			// Copies the sequence into an array, so later changes to the caller's collection do
			// not reach the renderer.
			_renderer.PQEvents = events.ToArray();
			_renderer.PhaseType = phaseType;
			// Dropping the tree makes the paint requested by Invalidate rebuild it for the new
			// events.
			_quadTree = null;
			Invalidate();
		}

		private RectangleF GetEventBoundingRectangle(EventInfo evt, EventCurveRenderer.BoundsInfo bounds)
		{
			var point = EventCurveRenderer.GetEventCoordinates(bounds, evt);
			// Gives a 2x2 box centred on the event's point; a point at (100, 40) spans (99, 39) to
			// (101, 41).
			return new RectangleF(point.X - 1, point.Y - 1, 2, 2);
		}

		protected override void OnResize(EventArgs e)
		{
			// A new size moves every plotted point, so the tree is discarded before the resize is
			// handled.
			_quadTree = null;
			base.OnResize(e);
		}

		/// <summary>
		/// Passed to TooltipRequested handlers, which read HoveredEvents and may set TooltipText;
		/// null or empty text clears the tooltip.
		/// </summary>
		public class TooltipCaptionArgs
		{
			public ReadOnlyCollection<EventInfo> HoveredEvents
			{
				get { return _events; }
			}

			public string TooltipText { get; set; }

			readonly ReadOnlyCollection<EventInfo> _events;

			public TooltipCaptionArgs(EventInfo[] evts)
			{
				_events =
					 new ReadOnlyCollection<EventInfo>(evts);
			}

		}

		protected override void OnMouseMove(MouseEventArgs e)
		{

			Point p = e.Location;

			// Querying happens only when the cursor has moved to a different pixel.
			if (_hoverPoint == null || p != _hoverPoint.Value)
			{
				EventInfo[] previousData = _hoverData;
				_hoverData = GetEventsAt(p);

				_hoverPoint = p;

				if (_hoverData.Length > 0)
				{
					// If the new hits have the same count as the previous ones and share at least
					// one event, nothing is raised. For example, moving within a single event's
					// area does not re-raise HoverStarted or reset the tooltip.
					if (previousData != null && previousData.Length == _hoverData.Length)
					{
						if (_hoverData.Intersect(previousData).Any())
						{
							// This return also skips base.OnMouseMove, so MouseMove subscribers
							// are not notified for this move.
							return;
						}
					}
					var args = new TooltipCaptionArgs(_hoverData);
					OnTooltipRequested(args);
					SetTooltip(args.TooltipText);
					OnHoverStarted(_hoverData);
				}
				else
				{
					// Raised on every move over empty space, not just when the cursor first leaves
					// an event.
					OnHoverFinished();
					SetTooltip(null);
				}
			}

			base.OnMouseMove(e);

		}

		protected virtual void OnTooltipRequested(TooltipCaptionArgs args)
		{
			if (TooltipRequested != null)
			{
				TooltipRequested(args);
			}
		}

		public event Action<TooltipCaptionArgs> TooltipRequested;

		protected override void OnMouseLeave(EventArgs e)
		{
			// Clearing both fields makes the next move re-query and re-raise events, even at the
			// same point.
			_hoverPoint = null;
			_hoverData = null;
			OnHoverFinished();

			base.OnMouseLeave(e);
		}

		protected virtual void OnHoverStarted(EventInfo[] hoveredEvents)
		{
			if (HoverStarted != null)
			{
				HoverStarted(hoveredEvents);
			}
		}

		protected virtual void OnHoverFinished()
		{
			if (HoverFinished != null)
			{
				HoverFinished();
			}
		}

		public event Action<EventInfo[]> HoverStarted;
		public event Action HoverFinished;

		/// <summary>
		/// Returns an empty array while no tree exists; Invalidate schedules the paint that builds
		/// one.
		/// </summary>
		private EventInfo[] GetEventsAt(Point hoverPoint)
		{
			var tree = _quadTree;
			if (tree == null)
			{
				//invalidate
				Invalidate();
				return new EventInfo[0];
			}

			//get ~4x4 pixel bounding rectangle
			var resultPts = tree.Query(new RectangleF(hoverPoint.X - 2, hoverPoint.Y - 2, 4, 4)).ToArray();

			return resultPts;
		}

		private QuadTree<EventInfo> _quadTree;
		/// <summary>
		/// Client rectangle at the last paint; OnPaint compares it with the current one to detect
		/// size changes.
		/// </summary>
		private Rectangle _previousRectangle;
		private Point? _hoverPoint;
		private EventInfo[] _hoverData;

		protected override void OnPaint(PaintEventArgs e)
		{
			// Rendering comes first because the returned bounds supply the axis rectangle and
			// coordinates the tree needs.
			EventCurveRenderer.BoundsInfo boundsInfo = _renderer.RenderControl(e.Graphics, ClientRectangle);

			if (_previousRectangle != ClientRectangle)
			{
				_quadTree = null;
			}

			//if it has resized or invalidated
			//if it has resized, previousclientrectangle != clientrectangle so quadtree will be null
			//if it has invalidated, quadtree has been nullified outside of the rendering code (for example when data has changed)
			if (_quadTree == null)
			{
				BuildQuadTree(boundsInfo);
			}

			_previousRectangle = ClientRectangle;
			base.OnPaint(e);
		}

		private void BuildQuadTree(EventCurveRenderer.BoundsInfo bounds)
		{
			//create root extent from bounds
			var tree = new QuadTree<EventInfo>(bounds.LimitedAxisRect, (EventInfo e) => GetEventBoundingRectangle(e, bounds));

			foreach (var evt in _renderer.PQEvents)
			{
				tree.Insert(evt);
			}
			// Assigned only after every insert, so hover queries never see a partly filled tree.
			_quadTree = tree;
		}
	}
}
