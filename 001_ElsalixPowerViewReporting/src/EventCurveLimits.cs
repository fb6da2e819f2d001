/*
 * Supplies fixed event limit curves as point arrays: an undervoltage and an overvoltage outline
 * for each of three curve sets. Within each array the first coordinates rise, and two points that
 * share a first coordinate form a vertical step between levels. The last point, at 1000000,
 * carries the final level across the rest of the axis. Every getter builds a new array on each
 * call, so a caller that edits the result changes no other caller's copy.
 */
using System;
using Elsalix.PowerView.PQ;
using System.Drawing;

namespace Elsalix.PowerView.Reporting
{
    public interface IEventCurveLimits
	{
		PointF[] Undervoltage { get; }
		PointF[] Overvoltage { get; }
	}

	public class IEC61000_4_11_Class2 : IEventCurveLimits
	{
		public PointF[] Undervoltage
		{
			get
			{
				return new PointF[] {
					new PointF(0.02f, 0f),
					new PointF(0.02f, 70f),
					new PointF(0.5f, 70f),
					new PointF(0.5f, 90f),
                    new PointF(1000000, 90f)
				};
			}
		}
		public PointF[] Overvoltage
		{
			get
			{
				// No overvoltage limit is given for this class, so callers receive an empty array
				// rather than null.
				return new PointF[0];
			}
		}

	}

	public class IEC61000_4_11_Class3 : IEventCurveLimits
	{
		public PointF[] Undervoltage
		{
			get
			{
				return new PointF[] {
					new PointF(0.02f, 0f),
					new PointF(0.02f, 40f),
					new PointF(0.2f, 40f),
					new PointF(0.2f, 70f),
					new PointF(0.5f, 70f),
					new PointF(0.5f, 80f),
					new PointF(5f, 80f),
					new PointF(5f, 90f),
                    new PointF(1000000, 90f)
				};
			}
		}
		public PointF[] Overvoltage
		{
			get
			{
				return new PointF[0];
			}
		}

	}

	public class ITICCurveLimits : IEventCurveLimits
	{
		public PointF[] Undervoltage
		{
			get
			{
				return new PointF[] {
					new PointF(0.02f, 0f),
					new PointF(0.02f, 70f),
					new PointF(0.5f, 70f),
					new PointF(0.5f, 80f),
					new PointF(10f, 80f),
					new PointF(10f, 90f),
                    new PointF(1000000, 90f)
				};
			}
		}

		public PointF[] Overvoltage
		{
			get
			{
				return new PointF[] {
					new PointF((float)Math.Pow(10, Math.Log10(0.0001) + 0.3333333333333333),400f),
                    new PointF(0.001f, 200f),
					new PointF(0.003f, 140f),
					new PointF(0.003f, 120f),
					new PointF(0.5f, 120f),
					new PointF(0.5f, 110),
					new PointF(1000000, 110f)
					};
			}
		}

	}

    
}
