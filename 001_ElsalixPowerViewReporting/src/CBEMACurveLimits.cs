/*
 * Builds two limit curves as point arrays. Each property samples 100 log-spaced inputs and maps
 * each one to a point. The point's x is the input times 1.2/20, and its y comes from a clamped
 * curve function.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.PQ;
using Elsalix.PowerView.Presentation;
using Stimulsoft.Report.Chart;

namespace Elsalix.PowerView.Reporting
{
	public class CBEMACurveLimits : IEventCurveLimits
	{
		public static float UndervoltageFcn(double i)
		{
			// The input is converted to 10·log10(i). For example, i = 100 gives 20, which is below
			// the cutoff of 22, so the cubic below is used.
			i = Math.Log10(i) * 10;

			if (i >= 22)
				return 87;

			double middle = ((75*Math.Pow(i, 3)) - (4381*Math.Pow(i, 2)) + (86462*i) + 297094) / 10040;

			if (middle < 0) return 0;
			if (middle > 87) return 87;
			return (float)middle;
		}

		public static float OvervoltageFcn(double i)
		{
			// With ii = 10·log10(i), any i of about 20 or more (ii ≥ 13) returns the floor value
			// of 106 directly.
			var ii = Math.Log10(i) * 10;
			if(ii >= 13)
				return 106;

			ii += 31;
			var middle = -0.000052937946 * Math.Pow(ii, 4) + 0.003475635501 * Math.Pow(ii, 3) + 0.166350990003 * Math.Pow(ii, 2) - 16.59532927786 * Math.Pow(ii, 1) + 416.35006644936;

			if (middle < 106) return 106;
			if (middle > 400) return 400;
			return (float)middle;
		}

		public System.Drawing.PointF[] Undervoltage
		{
			get { return GenerateLogspace(0.5, 10000000, 100).Select(i => new System.Drawing.PointF((float)(i / 20 * 1.2), UndervoltageFcn(i))).ToArray(); }
		}

		public System.Drawing.PointF[] Overvoltage
		{
			get { return GenerateLogspace(0.001, 10000000, 100).Select(i => new System.Drawing.PointF((float)(i / 20 * 1.2), OvervoltageFcn(i))).ToArray(); }
		}

		public static IEnumerable<double> GenerateLogspace(double from, double to, int numPoints)
		{
			double logFrom = Math.Log10(from);
			double logTo = Math.Log10(to);
			// Points are spaced evenly in log10. For example, from = 1, to = 100 and numPoints = 3
			// yield 1, 10 and 100.
			double factor = (logTo - logFrom) / (numPoints - 1);
			for (int idx = 0; idx < numPoints; idx++)
				yield return Math.Pow(10, logFrom + factor * idx);
		}

	}
}
