/*
 * Prepares the data objects that Stimulsoft reports bind to, plus helpers to load and localize
 * those reports. ChartDataCollection turns a time axis and a measurement into one row per
 * timestamp, tracks the minimum and maximum, and suggests a padded axis range. Harmonic rows keep
 * per-phase strings in a dictionary, and any entry never set reads back as
 * Localization.NotAvailable. EmbeddedHelper loads a report layout from an embedded resource and
 * sets process-wide viewer options. The globalization manager resolves report texts through a
 * ResourceManager for the assigned culture.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Linq;
using System.Text;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.PQ;
using Elsalix.PowerView.Presentation;
using Stimulsoft.Base;
using Stimulsoft.Base.Drawing;
using Stimulsoft.Base.Serializing;
using Stimulsoft.Report;
using Stimulsoft.Report.Chart;
using Stimulsoft.Report.Components;
using Stimulsoft.Report.Components.Table;
using Stimulsoft.Base.Design;
using Stimulsoft.Report.Painters;

namespace Elsalix.PowerView.Reporting
{
	public class ChartDataRow
	{
		public DateTime Time { get; set; }
		public float? Value { get; set; }
	}

	/// <summary>
	/// Typed list of rows that also keeps the raw time and value arrays it was built from. Those
	/// arrays are exposed as they are.
	/// </summary>
	public class ChartDataCollection : CollectionBase
	{
		private readonly DateTime[] _times;
		private readonly float[] _values;
		public DateTime[] Times { get { return _times; } }
		public float[] Values { get { return _values; } }

		public ChartDataCollection(PQ.PQDataSingleRecord rec, PQMeasurement meas)
		{
			_times = rec.PQTimeAxis.ActualDateTime;
			// Without a measurement, every value is NaN, so every row's Value is null, Min and Max
			// stay NaN, and GetSuggestedAxisRange returns 0..1. This assumes that AsArray has at
			// least as many entries as the time axis.
			_values = meas != null ? meas.AsArray : Enumerable.Repeat(float.NaN, _times.Length).ToArray();
			_min = float.NaN;
			_max = float.NaN;
			for (int i = 0; i < _times.Length; i++)
			{
				var v = _values[i];
				var cdr = new ChartDataRow { Time = _times[i], Value = !float.IsNaN(v) ? (float?)v : null };
				Add(cdr);

				// NaN values never pass either comparison, so they are skipped once a real value
				// has seeded Min and Max. The IsNaN checks let the first real value do that
				// seeding.
				if (v < _min || float.IsNaN(_min))
					_min = v;
				if (v > _max || float.IsNaN(_max))
					_max = v;
			}
		}

		private readonly float _min;
		public float Min { get { return _min; } }

		private readonly float _max;
		public float Max { get { return _max; } }

		/// <summary>
		/// After the swap below, min holds the larger bound and max the smaller. For example,
		/// 220..240 gives step 4 and the range 216..244. Flat data at 230 gets step 10 and
		/// 220..240. Flat data at 0 gets -0.1..0.1. Flat data at 0.2 gets step 0.2 and 0..0.4.
		/// </summary>
		public Range<float> GetSuggestedAxisRange()
		{
			var min = (double)_min;
			var max = (double)_max;

			// A NaN, infinite or double.MinValue bound falls back to the fixed range 0..1.
			if (double.IsInfinity(min) || min == double.MinValue || double.IsNaN(min))
				return new Range<float>(0, 1);

			if (double.IsInfinity(max) || max == double.MinValue || double.IsNaN(max))
				return new Range<float>(0, 1);

			if (min < max)
			{
				var tmp = min;
				min = max;
				max = tmp;
			}

			// One fifth of the span is added as padding on each side.
			var step = (min - max) / 5;

			// Spans under 0.01 would leave almost no padding, so the step is chosen from the size
			// of the larger bound instead.
			if (step < 0.01)
			{
				var mag = Math.Abs(min);
				if (mag > 0)
				{
					if (mag < 0.5)
						step = mag;
					else if(mag < 100)
						step = 1;
					else if(mag < 500)
						step = 10;
					else
						step = 50;
				}
				else
				{
					step = 1;
				}
			}

			// A bound of exactly zero moves by a fixed 0.1 rather than by the step.
			if (min == 0)
				min = 0.1;
			else
				min += step;

			if (max == 0)
				max = -0.1;
			else
				max -= step;

			// The smaller bound is passed first.
			return new Range<float>((float)max, (float)min);
		}

		/// <summary>
		/// Calls through List run the CollectionBase insert hooks. AddRange below writes to
		/// InnerList directly and skips them.
		/// </summary>
		public void Add(ChartDataRow h)
		{
			List.Add(h);
		}

		public void AddRange(ChartDataRow[] h)
		{
			InnerList.AddRange(h);
		}

		public bool Contains(ChartDataRow h)
		{
			return (List.Contains(h));
		}

		public int IndexOf(ChartDataRow h)
		{
			return List.IndexOf(h);
		}

		public void Insert(int index, ChartDataRow h)
		{
			List.Insert(index, h);
		}

		public void Remove(ChartDataRow h)
		{
			List.Remove(h);
		}

	}

	/// <summary>
	/// Harmonic table row. The six phase getters read from a string dictionary, so the report
	/// always gets text.
	/// </summary>
	public class EN50160HarmonicRow
	{
		public string HarmNo { get; set; }
		public string Requirement { get; set; }

		private readonly Dictionary<string, string> _values = new Dictionary<string, string>();

		public string L1Value { get { return Get("L1Value"); } }
		public string L1Passed { get { return Get("L1Passed"); } }
		public string L2Value { get { return Get("L2Value"); } }
		public string L2Passed { get { return Get("L2Passed"); } }
		public string L3Value { get { return Get("L3Value"); } }
		public string L3Passed { get { return Get("L3Passed"); } }

		/// <summary>
		/// The key is built by FormatWith from the pattern and the phase number. Only keys that
		/// match the six getter names are ever read back.
		/// </summary>
		public void SetValue(int phaseNo, string value) { SetByName("L{0}Value", phaseNo, value); }

		public void SetPassFail(int phaseNo, string value) { SetByName("L{0}Passed", phaseNo, value); }

		private void SetByName(string name, int phaseNo, string value)
		{
			name = name.FormatWith(phaseNo);
			Set(name, value);
		}

		/// <summary>
		/// Overwrites any earlier value stored under the same key.
		/// </summary>
		public void Set(string what, string value)
		{
			_values[what] = value;
		}

		/// <summary>
		/// Numbers are turned into text by GostR54149ReportGenerator.DoubleToString before being
		/// stored.
		/// </summary>
		public void Set(string what, double value)
		{
			Set(what, GostR54149ReportGenerator.DoubleToString(value));
		}

		private string Get(string p)
		{
			// Keys that were never set fall back to Localization.NotAvailable through Coalesce.
			return _values.GetOrDefault(p).Coalesce(Localization.NotAvailable);
		}

		public EN50160HarmonicRow()
		{
		}

		/// <summary>
		/// Stores the harmonic number as text and leaves Requirement unset.
		/// </summary>
		public EN50160HarmonicRow(int hNo)
		{
			HarmNo = hNo.ToString();
		}
	}

	public class EN50160HarmonicRowCollection : CollectionBase
	{
		/// <summary>
		/// Copies the whole sequence at construction time, in enumeration order.
		/// </summary>
		public EN50160HarmonicRowCollection(IEnumerable<EN50160HarmonicRow> harmonics)
		{
			foreach (var harmonic in harmonics)
				Add(harmonic);
		}

		public void Add(EN50160HarmonicRow h)
		{
			List.Add(h);
		}

		public void AddRange(EN50160HarmonicRow[] h)
		{
			InnerList.AddRange(h);
		}

		public bool Contains(EN50160HarmonicRow h)
		{
			return (List.Contains(h));
		}

		public int IndexOf(EN50160HarmonicRow h)
		{
			return List.IndexOf(h);
		}

		public void Insert(int index, EN50160HarmonicRow h)
		{
			List.Insert(index, h);
		}

		public void Remove(EN50160HarmonicRow h)
		{
			List.Remove(h);
		}

	}

	internal class EmbeddedHelper
	{
		/// <summary>
		/// Matching is by substring, so the first resource name that contains the text wins. First
		/// throws if no name matches. The globalization manager is assigned before the layout is
		/// loaded.
		/// </summary>
		public static StiReport LoadReportFrom(string resource, IStiGlobalizationManager globalizationMgr)
		{
			var report = new StiReport();
			var asm = System.Reflection.Assembly.GetExecutingAssembly();
			var resourceName = asm.GetManifestResourceNames().First(r => r.Contains(resource));

			report.GlobalizationManager = globalizationMgr;
			report.LoadReportFromResource(asm, resourceName);

			report.IsEditedInViewer = true;
			// Lets the viewer edit the rendered report and makes the report cache all of its data.
			report.CacheAllData = true;

			return report;
		}

		/// <summary>
		/// StiOptions are static, so these settings apply to every viewer opened afterwards. Find,
		/// context menu and thumbnails are always shown, and page design is always hidden, whatever
		/// the flag is.
		/// </summary>
		public static void GlobalMakeReportEditable(bool editable)
		{
			StiOptions.Viewer.Windows.ShowFindTool = true;
			StiOptions.Viewer.Windows.ShowContextMenu = true;
			StiOptions.Viewer.Windows.ShowThumbsPanel = true;
			StiOptions.Viewer.Windows.ShowEditorTool = editable;
			StiOptions.Viewer.Windows.ShowSelectTool = editable;
			StiOptions.Viewer.Windows.ShowPageDesignButton = false;
			StiOptions.Viewer.Windows.ShowPageDeleteButton = editable;
			StiOptions.Viewer.Windows.ShowPageNewButton = editable;
		}

	}

	public class EN50160GlobalizationManager : IStiGlobalizationManager, IStiGlobalizationManagerList
	{
		private System.Globalization.CultureInfo culture;
		private System.Resources.ResourceManager nativeManager;

		/// <summary>
		/// Lists the text names that this manager offers to the report. A new array is built on
		/// each call.
		/// </summary>
		public string[] GetTextGlobalizedNames()
		{
			return new[]
				   {
					   "_100T5000",
						"_10T200",
						"_10T500",
						"_120U110",
						"_200T500",
						"_3SMeanValu",
						"_40U4",
						"_500T1000",
						"_500T5000",
						"_500T6000",
						"_70U40",
						"_80U70",
						"_90U80",
						"AddiEqui",
						"Address",
						"Client",
						"Company",
						"Connection",
						"Criteria",
						"CurrClam",
						"Dips",
						"DipsOfNomiVolt",
						"DuraMs",
						"DuraS",
						"Duration",
						"EffeMeasPeri",
						"Email",
						"EN5016Limi",
						"EN5016Repo",
						"EN5016Stan",
						"EN50CompSumm",
						"FirmVers",
						"FlagData",
						"FlicOfInteWeek",
						"FlicSeve",
						"FlicSeve1",
						"FreqOfInteWeek",
						"FreqOfInteWeek1",
						"Harmonic",
						"HarmVolt",
						"HarmVolt1",
						"HystVolt",
						"InstName",
						"Instrument",
						"InteOfNomiVolt",
						"InteOfNomiVolt1",
						"Interharmonic",
						"Interrupts",
						"Interval",
						"InteThre",
						"InteVolt",
						"InteVolt1",
						"L1",
						"L2",
						"L3",
						"LInterHarmonicRowL2Value",
						"LInterHarmonicRowL3Value",
						"LongTermFlicSeve",
						"Manufacturer",
						"MeanValuOfThe",
						"MeasMeanRMSValu",
						"MeasMeanRMSValu1",
						"MeasMeanRMSValu2",
						"MeasMeanRMSValu3",
						"MeasMeth",
						"MeasQuan",
						"Measured",
						"Measurement",
						"Name",
						"NomiFreq",
						"NomiVolt",
						"NomiVoltFreq",
						"NumbOfDipsWith",
						"NumbOfInteWith",
						"NumbOfSwelWith",
						"Objective",
						"OneCyclRMSUpda",
						"OneCyclRMSUpda1",
						"OperCond",
						"OperName",
						"Phone",
						"PoweFreq",
						"Requirement",
						"Requirements",
						"ResiVoltOfNomi",
						"Sect421",
						"Sect422",
						"Sect4232",
						"Sect424",
						"Sect425",
						"Sect426Info",
						"Sect427",
						"Sect4324",
						"Sect4325",
						"SeriNumb",
						"ShorDescOfMeas",
						"ShorDescOfProb",
						"Signaling",
						"SignOfEachDay",
						"SignOfEachDay1",
						"SignV",
						"SignV1",
						"SiteDesc",
						"SitePict",
						"StarTime",
						"Status",
						"StopTime",
						"SuppVoltVari",
						"Swells",
						"SwelVoltOfNomi",
						"TInte",
						"TInte1",
						"U120",
						"U5",
						"UInte",
						"UVolt",
						"VoltInteBegiWhen",
						"VoltOfInteWeek",
						"VoltOfInteWeek1",
						"VoltOfInteWeek2",
						"VoltSignAtSign",
						"VoltSignAtSign1",
						"VoltUnba",
				   };
		}

		public string[] GetImageGlobalizedNames()
		{
			// No images are localized.
			return new string[0];
		}

		public System.Globalization.CultureInfo Culture
		{
			get { return culture; }
			set { culture = value; }
		}

		public string GetString(string name)
		{
			// Looks up the name for Culture. ResourceManager returns null for a missing name and
			// uses the current UI culture when Culture is null.
			return nativeManager.GetString(name, Culture);
		}

		public object GetObject(string name)
		{
			return nativeManager.GetObject(name, Culture);
		}

		/// <summary>
		/// basename names a resource set inside the executing assembly.
		/// </summary>
		public EN50160GlobalizationManager(string basename, System.Globalization.CultureInfo culture)
		{
			nativeManager = new System.Resources.ResourceManager(basename, System.Reflection.Assembly.GetExecutingAssembly());
			this.culture = culture;
		}
	}

}
