/*
 * Selects a report generator for a power-quality standard. Only EN 50160 and GOST R 54149-2010 are
 * mapped; any other value throws NotImplementedException. Each call returns a new instance.
 */
using System;
using Elsalix.PowerView.PQ;
using Elsalix.PowerView.Common;

namespace Elsalix.PowerView.Reporting
{
	public interface IReportGenerator
	{
		Stimulsoft.Report.StiReport CreateReportFor(PQDataSingleRecord rec, object settings);
	}

	public static class ReportGeneratorFactory
	{
		public static IReportGenerator GetReportGenerator(PQStandard standard)
		{
			switch (standard)
			{
				
				case PQStandard.EN_50160:
					return new En50160ReportGenerator();
				
				case PQStandard.GOST_P_54149_2010:
					return new GostR54149ReportGenerator();
				
				default:
					throw new NotImplementedException("Reporting not implemented for standard '{0}'".FormatWith(standard));
			}
		}
	}
}
