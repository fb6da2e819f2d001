/*
 * Holds one report row of harmonic results, keyed by text names such as PhaseA_Ku95. The setters
 * build those names and store text. The read-only properties look the names up and show
 * Localization.NotAvailable in place of a missing value.
 */
using System.Collections.Generic;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.PQ;
using Elsalix.PowerView.Presentation;
using Stimulsoft.Report;

namespace Elsalix.PowerView.Reporting
{
	public class HarmonicRow
	{
		public int HarmNo { get; set; }
		public string PhaseA_Ku95 { get { return Get("PhaseA_Ku95"); } }
		public string PhaseA_Ku100 { get { return Get("PhaseA_Ku100"); } }
		public string PhaseA_T1 { get { return Get("PhaseA_T1"); } }
		public string PhaseA_T2 { get { return Get("PhaseA_T2"); } }
		public string PhaseB_Ku95 { get { return Get("PhaseB_Ku95"); } }
		public string PhaseB_Ku100 { get { return Get("PhaseB_Ku100"); } }
		public string PhaseB_T1 { get { return Get("PhaseB_T1"); } }
		public string PhaseB_T2 { get { return Get("PhaseB_T2"); } }
		public string PhaseC_Ku95 { get { return Get("PhaseC_Ku95"); } }
		public string PhaseC_Ku100 { get { return Get("PhaseC_Ku100"); } }
		public string PhaseC_T1 { get { return Get("PhaseC_T1"); } }
		public string PhaseC_T2 { get { return Get("PhaseC_T2"); } }
		public string Limit_Ku95 { get { return Get("Limit_Ku95"); } }
		public string Limit_Ku100 { get { return Get("Limit_Ku100"); } }

		/// <summary>
		/// Indexed by phase number, so 0 maps to N and 1 to 3 map to A to C; any other number
		/// throws.
		/// </summary>
		static readonly char[] _phaseLetters = new[] {'N', 'A', 'B', 'C'};
		readonly Dictionary<string, string> _values = new Dictionary<string, string>();

		public void SetResult(int phaseNo, int perc, string value)
		{
			SetByName("Phase{0}_Ku{1}", phaseNo, perc, value);
		}

		public void SetT(int phaseNo, int perc, string value)
		{
			// 95 selects the T1 column and any other percentage selects T2.
			var t = perc == 95 ? 1 : 2;

			SetByName("Phase{0}_T{1}", phaseNo, t, value);
		}

		internal void SetLimit(int perc, string value)
		{
			// The phase argument does not appear in this pattern, so only perc fills the name: 95
			// gives Limit_Ku95.
			SetByName("Limit_Ku{1}", 1, perc, value);
		}

		void SetByName(string name, int phaseNo, int perc, string value)
		{
			// Example: phase 2 and perc 95 turn Phase{0}_Ku{1} into PhaseB_Ku95.
			name = name.FormatWith(_phaseLetters[phaseNo], perc);
			Set(name, value);
		}

		public void Set(string what, string value)
		{
			// Setting a name that already has a value overwrites it.
			_values[what] = value;
		}

		public void Set(string what, double value)
		{
			Set(what, GostR54149ReportGenerator.DoubleToString(value));
		}


		public HarmonicRow()
		{
			
		}

		public HarmonicRow(int hNo)
		{
			HarmNo = hNo;
		}

		string Get(string p)
		{
			return _values.GetOrDefault(p).Coalesce(Localization.NotAvailable);
		}
	}
}
