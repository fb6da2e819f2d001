/*
 * Binds the general recorder part of RemoteData to the panel's controls and keeps those controls
 * consistent with the data. CreateBindings first fills every combo box, then links each data
 * source to its controls, and finally applies the harmonic limits once. AttachHandlers subscribes
 * to item and instrument-info changes. Later changes re-run LimitMaximumAllowedHarmonic or rebuild
 * the record type list. Both handlers re-post themselves through BeginInvoke when called off the
 * UI thread, and both do nothing while RemoteData is null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.PQ;
using Elsalix.PowerView.Presentation;
using Elsalix.PowerView.RemoteConfiguration.Data;

namespace Elsalix.PowerView.RemoteConfiguration.Forms
{
	public partial class GeneralRecorderView : RemoteRecorderView
	{
		public override RecorderType RecorderType
		{
			get
			{
				return RecorderType.General;
			}
		}

		/// <summary>
		/// The designer sets the picker's Format to Custom, so the localized CustomFormat only
		/// takes effect after InitializeComponent has run.
		/// </summary>
		public GeneralRecorderView()
		{
			InitializeComponent();
			
			tbStartDateTime.CustomFormat = Localization.LongDateTimeWithoutMs;
		}

		/// <summary>
		/// The combo item lists are built before any binding is created, so every combo already
		/// holds its items when values are pushed into it.
		/// </summary>
		protected override List<BindingDataSource> CreateBindings()
		{
			CreateComboItems();

			// These two descriptors are shared by all four harmonic sources; each maps an int
			// From/To property onto a NumericUpDown's decimal Value.
			var rangeFrom = new BindingInfo<int, decimal>("From", "Value");
			var rangeTo = new BindingInfo<int, decimal>("To", "Value");

			// Maps default(HarmonicRangeType) to 0, Odd to 1 and All to 2. This is the same order
			// in which CreateComboItems adds the localized range names, so index and value must be
			// kept in step.
			var comboBindingInfo =
				new ComboBindingInfo<HarmonicRangeType>("RangeType",
					BindingMap<HarmonicRangeType, int>.From(default(HarmonicRangeType), HarmonicRangeType.Odd, HarmonicRangeType.All).To(0, 1, 2));

			BindingInfo<bool, bool> eventsEnabled = new BindingInfo<bool, bool>("GlobalEnable", "Enabled");
			// Enables the voltage-only checkbox only when RecordType is 2. Index 2 is the third
			// record type, which LoadRecordTypes adds only when GOST is supported. For example,
			// RecordType 1 leaves it disabled.
			BindingInfo<int, bool> voltageHarmonicsOnlyEnabled =
				new BindingInfo<int, bool>("RecordType", "Enabled",
					i => i == 2
				);

			// StartTimeProgrammed is bound twice: to the start combo (false is 0, true is 1) and,
			// one way, to the date picker's Visible. A manual start therefore hides the picker.
			// StartTimeUnix passes through the two conversion helpers below.
			List<BindingDataSource> bindings = new List<BindingDataSource>()
			{
				BindingHelper.Bind(RemoteData.Recorders.General)
					.To(cmbRecType)
					.Using(new ComboBindingInfo<int>("RecordType"))
					.To(cmbMemType)
					.Using(new ComboBindingInfo<int>("MemoryType"))
					.To(cmbInterval)
					.Using(new ComboBindingInfo<int>("IpTimeIdx"))
					.To(lblNumberOfChannels)
					.Using(new TextBoxBindingInfo<int>("NumberOfChannels"))
					.To(cmbStartType)
					.Using(
						new ComboBindingInfo<bool>("StartTimeProgrammed",
							BindingMap<bool, int>.From(false, true).To(0, 1))
					)
					.OneWay(tbStartDateTime)
					.Using(new BindingInfo<bool, bool>("StartTimeProgrammed", "Visible"))
					.To(tbStartDateTime)
					.Using(
						new BindingInfo<uint, DateTime>("StartTimeUnix", "Value",
							time => GetDateTimeFromUnix(time),
							time => GetUnixFromDateTime(time))
					)
					.To(tbDurDays)
					.Using(new BindingInfo<int, decimal>("DurationDays", "Value"))
					.To(tbDurHrs)
					.Using(new BindingInfo<int, decimal>("DurationHours", "Value"))
					.To(tbDurMins)
					.Using(new BindingInfo<int, decimal>("DurationMinutes", "Value"))
					.OneWay(cbVoltageHarmOnly)
					.Using(voltageHarmonicsOnlyEnabled),

				BindingHelper.Bind(RemoteData.Recorders.General.Items)
					.To(cbUIf)
					.Using(new CheckBoxBindingInfo("UIF"))
					.To(cbPower)
					.Using(new CheckBoxBindingInfo("Power"))
					.To(cbFlicker)
					.Using(new CheckBoxBindingInfo("Flicker"))
					.To(cbSymm)
					.Using(new CheckBoxBindingInfo("Symmetry"))
					.To(cbVEvents)
					.Using(new CheckBoxBindingInfo("Events"))
					.To(cbAlarms)
					.Using(new CheckBoxBindingInfo("Alarms"))
					.To(cbHarmonics)
					.Using(new CheckBoxBindingInfo("Harmonics"))
					.To(cbIHarmonics)
					.Using(new CheckBoxBindingInfo("InterHarmonics"))
					.To(cbVoltageHarmOnly)
					.Using(new CheckBoxBindingInfo("OnlyVoltageHarmonics")),
				
				BindingHelper.Bind(RemoteData.Recorders.General.VoltageHarmonics)
					.To(tbVHarmFrom)
					.Using(rangeFrom)
					.To(tbVHarmTo)
					.Using(rangeTo)
					.To(cmbVHarmType)
					.Using(comboBindingInfo),
				
				BindingHelper.Bind(RemoteData.Recorders.General.VoltageIHarmonics)
					.To(tbVIHarmFrom)
					.Using(rangeFrom)
					.To(tbVIHarmTo)
					.Using(rangeTo)
					.To(cmbVIHarmType)
					.Using(comboBindingInfo),

				BindingHelper.Bind(RemoteData.Recorders.General.CurrentHarmonics)
					.To(tbCHarmFrom)
					.Using(rangeFrom)
					.To(tbCHarmTo)
					.Using(rangeTo)
					.To(cmbCHarmType)
					.Using(comboBindingInfo),

				BindingHelper.Bind(RemoteData.Recorders.General.CurrentIHarmonics)
					.To(tbCIHarmFrom)
					.Using(rangeFrom)
					.To(tbCIHarmTo)
					.Using(rangeTo)
					.To(cmbCIHarmType)
					.Using(comboBindingInfo),
				
				BindingHelper.Bind(RemoteData.Settings.Events)
					.OneWay(cbVEvents)
					.Using(eventsEnabled),
				BindingHelper.Bind(RemoteData.Settings.Alarms)
					.OneWay(cbAlarms)
					.Using(eventsEnabled)
			};

			// The limits are applied once here because no Items change event has fired yet, so the
			// initial enabled state and maxima would otherwise not match the data.
			LimitMaximumAllowedHarmonic();

			return bindings;
		}


		/// <summary>
		/// The base attaches first; DetachHandlers unsubscribes in the reverse order, before
		/// calling the base.
		/// </summary>
		protected override void AttachHandlers(RemoteData remoteData)
		{
			base.AttachHandlers(remoteData);

			remoteData.Recorders.General.Items.PropertyChanged += Items_PropertyChanged;
			remoteData.Settings.InstrumentInfo.PropertyChanged += InstrumentInfo_PropertyChanged;
		}

		protected override void DetachHandlers(RemoteData remoteData)
		{
			remoteData.Recorders.General.Items.PropertyChanged-=Items_PropertyChanged;
			remoteData.Settings.InstrumentInfo.PropertyChanged -= InstrumentInfo_PropertyChanged;
			
			base.DetachHandlers(remoteData);
		}

		/// <summary>
		/// Lists the four harmonic from/to pairs in the order voltage, current, voltage inter,
		/// current inter. LimitMaximumAllowedHarmonic uses them to set each pair's maximum.
		/// </summary>
		protected override IEnumerable<Range<NumericUpDown>> GetNumericFromToPairs()
		{
			return new[]
			{
			  new Range<NumericUpDown>(tbVHarmFrom, tbVHarmTo),
			  new Range<NumericUpDown>(tbCHarmFrom, tbCHarmTo),
			  new Range<NumericUpDown>(tbVIHarmFrom, tbVIHarmTo),
			  new Range<NumericUpDown>(tbCIHarmFrom, tbCIHarmTo),
			};
		}

		/// <summary>
		/// Any instrument-info property change rebuilds the record type list, since firmware and
		/// build numbers decide whether GOST is offered.
		/// </summary>
		void InstrumentInfo_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			ShowAllowedRecordTypes();
		}

		private void Items_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Only these three item flags affect which harmonic controls are enabled and what
			// their maximum is; all other properties are ignored.
			if(e.PropertyName != "Harmonics" &&
			   e.PropertyName != "InterHarmonics" &&
			   e.PropertyName != "OnlyVoltageHarmonics")
			{
				return;
			}

			LimitMaximumAllowedHarmonic();
		}

		void ShowAllowedRecordTypes()
		{
			if(InvokeRequired)
			{
				BeginInvoke(new Action(ShowAllowedRecordTypes));
				return;
			}
			
			if (RemoteData == null)
			{
				return;
			}

			// Both thresholds are checked independently. For example, FwVersion 12 with BuildNo
			// 500 still yields false.
			bool supportsGOST = RemoteData.Settings.InstrumentInfo.FwVersion >= 11 && RemoteData.Settings.InstrumentInfo.BuildNo >= 730;
			LoadRecordTypes(cmbRecType, supportsGOST);
		}

		/// <summary>
		/// The voltage groups follow their own flag, while the current groups are additionally
		/// disabled when only voltage harmonics are recorded.
		/// </summary>
		private void LimitMaximumAllowedHarmonic()
		{
			if (InvokeRequired)
			{
				BeginInvoke(new Action(LimitMaximumAllowedHarmonic));
				return;
			}

			if (RemoteData == null)
			{
				return;
			}

			bool harmonics = RemoteData.Recorders.General.Items.Harmonics;
			bool interHarmonics = RemoteData.Recorders.General.Items.InterHarmonics;
			bool onlyVoltageHarmonics = RemoteData.Recorders.General.Items.OnlyVoltageHarmonics;

			foreach (Control control in new Control[] { tbVHarmFrom, tbVHarmTo, cmbVHarmType })
			{
				control.Enabled = harmonics;
			}

			foreach (Control control in new Control[] { tbCHarmFrom, tbCHarmTo, cmbCHarmType })
			{
				control.Enabled = harmonics && !onlyVoltageHarmonics;
			}

			foreach (Control control in new Control[] { tbVIHarmFrom, tbVIHarmTo, cmbVIHarmType })
			{
				control.Enabled = interHarmonics;
			}

			foreach (Control control in new Control[] { tbCIHarmFrom, tbCIHarmTo, cmbCIHarmType })
			{
				control.Enabled = interHarmonics && !onlyVoltageHarmonics;
			}

			// The maximum is 50, and drops to 25 only when harmonics and interharmonics are both
			// on and voltage-only is off. Turning voltage-only on restores 50. Lowering a
			// NumericUpDown's Maximum below its Value clamps the Value down.
			int harmvalue = 50;
			if (!onlyVoltageHarmonics && RemoteData.Recorders.General.Items.Harmonics && RemoteData.Recorders.General.Items.InterHarmonics)
			{
				harmvalue = 25;
			}

			foreach (Range<NumericUpDown> range in GetNumericFromToPairs())
			{
				range.From.Maximum = harmvalue;
				range.To.Maximum = harmvalue;
			}
		}

		/// <summary>
		/// cmbRecType is not cleared here because LoadRecordTypes clears and refills it. It starts
		/// without the GOST entry until instrument info arrives.
		/// </summary>
		private void CreateComboItems()
		{
			cmbMemType.Items.Clear();
			cmbInterval.Items.Clear();
			cmbStartType.Items.Clear();
			cmbVHarmType.Items.Clear();
			cmbCHarmType.Items.Clear();
			cmbVIHarmType.Items.Clear();
			cmbCIHarmType.Items.Clear();

        	bool supportsGOST = false;
			LoadRecordTypes(cmbRecType, supportsGOST);
			
			cmbMemType.Items.AddRange(new object[]
			{
				Localization.GetString("MemoryTypeLinear"),
				Localization.GetString("MemoryTypeCircular"),
			});

			// Each supported interval, given in seconds, becomes a short localized duration
			// string. The combo index then matches the position in SupportedIpTimes.
			cmbInterval.Items.AddRange(
			    EnumerableHelper.From(RemoteData.Recorders.General.SupportedIpTimes)
			        .Select(i => TimeSpan.FromSeconds(i))
			        .Select(time => Localization.GetDurationShort(time))
			        .ToArray()
			);

			cmbStartType.Items.AddRange(new object[]
			{
				Localization.GetString("RecorderStartTypeManual"),
				Localization.GetString("RecorderStartTypeProgrammed"),
			});
			
			string[] harmRangeItems = EnumerableHelper
				.From(default(HarmonicRangeType), HarmonicRangeType.Odd, HarmonicRangeType.All)
				.Select(t => Localization.GetHarmonicRangeType(t))
				.ToArray();

			cmbVHarmType.Items.AddRange(harmRangeItems);
			cmbCHarmType.Items.AddRange(harmRangeItems);

			cmbVIHarmType.Items.AddRange(harmRangeItems);
			cmbCIHarmType.Items.AddRange(harmRangeItems);
		}

		/// <summary>
		/// The previous selection index is restored only if it still exists after the rebuild. For
		/// example, index 2 (GOST) rebuilt with only two items stays unselected.
		/// </summary>
		private void LoadRecordTypes(ComboBox cmbRecType, bool supportsGOST)
		{
			int recTypeLastVisibleSelectedIndex = cmbRecType.SelectedIndex;

			cmbRecType.Items.Clear();
			
			cmbRecType.Items.AddRange(new object[]
			{
				Localization.GetString("RecorderTypeGeneral"),
				Localization.GetString("RecorderTypeEN50160"),
			});
			if (supportsGOST)
			{
				cmbRecType.Items.Add(Localization.GetString("RecorderTypeGOST"));
			}

			if (recTypeLastVisibleSelectedIndex >= 0 && recTypeLastVisibleSelectedIndex < cmbRecType.Items.Count)
			{
				cmbRecType.SelectedIndex = recTypeLastVisibleSelectedIndex;
			}
		}

		/// <summary>
		/// Together with GetUnixFromDateTime, this forms the two-way conversion used by the
		/// StartTimeUnix binding.
		/// </summary>
		private DateTime GetDateTimeFromUnix(uint time)
		{
			return UnixTime.ConvertToDateTime(time, 0);
		}

		private uint GetUnixFromDateTime(DateTime time)
		{
			return UnixTime.FromDateTime(time).Time;
		}

		/// <summary>
		/// Disposes the designer's component container before the base control.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}
	}
}
