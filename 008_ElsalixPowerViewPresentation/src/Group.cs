using System;
using System.ComponentModel;
using Elsalix.PowerView.PQ;
using Elsalix.PowerView.Common;

namespace Elsalix.PowerView.Presentation
{
	/// <summary>
	/// Properties as displayed for <see cref="Elsalix.PowerView.PQ.PQChannel"/> objects.
	/// </summary>
	/// <seealso cref="Elsalix.PowerView.Presentation.ChannelProperties"/>
	public class ChannelProperties : GlobalizedProperties
	{
		/// <summary>
		/// Encapsulated object.
		/// </summary>
		protected PQChannel chan;

		/// <summary>
		/// Null when the channel has no measurements; every getter that uses it checks for that.
		/// </summary>
		protected ConversionConstants conversionConstants;

		/// <summary>
		/// Channel's ID.
		/// </summary>
		[GlobalizedCategory("BasicInfo")]
		public string ID
		{
			get { return chan.ID; }
		}

		/// <summary>
		/// Channel's name.
		/// </summary>
		[GlobalizedCategory("BasicInfo")]
		public string Name
		{
			get
			{
				return chan.Name;
			}
		}

		/// <summary>
		/// Is the underlying quantity a single harmonic quantity (e.g. HI 5).
		/// </summary>
		[GlobalizedCategory("QuantityInfo")]
		public bool IsSingleHarmonic
		{
			// Read directly from the channel's quantity information on each access.
			get { return chan.QuantityInfo.IsSingleHarmonic; }
		}

		/// <summary>
		/// Decription of the underlying quantity type.
		/// </summary>
		[GlobalizedCategory("QuantityInfo")]
		public string QuantityType
		{
			get
			{
				return Localization.GetQuantityType(chan.QuantityInfo.QuantityType);
			}
		}

		/// <summary>
		/// Decription of the underlying quantity category.
		/// </summary>
		[GlobalizedCategory("QuantityInfo")]
		public string QuantityCategory
		{
			get
			{
				return Localization.GetQuantityCategory(chan.QuantityInfo.QuantityCategory);
			}
		}

		/// <summary>
		/// Channel's phase identifier.
		/// </summary>
		/// <seealso cref="Elsalix.PowerView.Presentation.Localization.GetPhaseDescription"/>
		[GlobalizedCategory("QuantityInfo")]
		public string PhaseType
		{
			get
			{
				// The phase description depends on both the phase type and the phase number.
				return Localization.GetPhaseDescription(chan.QuantityInfo.PhaseType, chan.QuantityInfo.PhaseNumber);
			}
		}

		/// <summary>
		/// Gain for converting from base units to presentation units. (Presentation = Value * Gain + Offset)
		/// </summary>
		/// <seealso cref="Elsalix.PowerView.PQ.PQQuantityInfo.Gain"/>
		[GlobalizedCategory("ConversionConstants")]
		public string Gain
		{
			get
			{
				// Conversion constants exist only when the channel has at least one measurement.
				if (conversionConstants != null)
				{
					return conversionConstants.Gain.ToString();
				}
				else
				{
					return Localization.NotAvailable;
				}
			}
		}

		/// <summary>
		/// Offset for converting from base units to presentation units. (Presentation = Value * Gain + Offset)
		/// </summary>
		/// <seealso cref="Elsalix.PowerView.PQ.PQQuantityInfo.Offset"/>
		[GlobalizedCategory("ConversionConstants")]
		public string Offset
		{
			get
			{
				if (conversionConstants != null)
				{
					return conversionConstants.Offset.ToString();
				}
				else
				{
					return Localization.NotAvailable;
				}
			}
		}

		/// <summary>
		/// Correction of the measured values, usually used to compensate measurement noise.
		/// </summary>
		[GlobalizedCategory("ConversionConstants")]
		public string NoiseCorrection
		{
			get
			{
				if (conversionConstants != null)
				{
					return conversionConstants.NoiseCorrection.ToString();
				}
				else
				{
					return Localization.NotAvailable;
				}
			}
		}

		/// <summary>
		/// Properties of the channel's measurements.
		/// </summary>
		[GlobalizedCategory("ConversionConstants")]
		public System.Collections.Generic.List<MeasurementProperties> ActualMeasurementData
		{
			get
			{
				return _actualMeasurementData;
			}
		}

		private System.Collections.Generic.List<MeasurementProperties> _actualMeasurementData;


		/// <summary>
		/// Creates instance and initializes the 'object' fields to the appropriate 
		/// type (<paramref name="wave"/> is expected to hold an instance of 
		/// <see cref="Elsalix.PowerView.PQ.PQChannel"/> object).
		/// </summary>
		/// <seealso cref="Elsalix.PowerView.PQ.PQChannel"/>
		/// <param name="wave">Object holding the instance.</param>
		public ChannelProperties(object wave)
		{
			// Any other object leaves chan null, and IsValidData then returns false.
			if (wave is PQChannel)
			{
				chan = wave as PQChannel;

				// Conversion constants are taken from the first measurement only, and the channel
				// view assumes all measurements share them. With no measurements the field stays
				// null and the gain, offset and noise values show the not-available text.
				if (chan.PQMeasurements.Count > 0)
				{
					conversionConstants = chan.PQMeasurements[0].ConversionConstants;
				}

				// The editable measurement list is built only when direct data modification is
				// allowed. Otherwise ActualMeasurementData stays null and nothing can be edited
				// from the grid.
				if (PresentationOptions.AllowDirectDataModificationInPropertiesForm)
				{
					_actualMeasurementData = new System.Collections.Generic.List<MeasurementProperties>();

					// One properties object per measurement, in the channel's measurement order.
					foreach(var measurement in chan.PQMeasurements)
					{
						_actualMeasurementData.Add(new MeasurementProperties(measurement));
					}
				}
			}
		}

		/// <summary>
		/// Overridden to check the encapsuled instance.
		/// </summary>
		/// <returns><c>true</c> if encapsuled <see cref="Elsalix.PowerView.PQ.PQChannel"/> instance holds 
		/// valid data; <c>false</c> otherwise.</returns>
		public override bool IsValidData()
		{
			return chan != null;
		}
	}

	/// <summary>
	/// Properties as displayed for current (<see cref="Elsalix.PowerView.PQ.PQChannel"/>) objects.
	/// </summary>
	/// <seealso cref="Elsalix.PowerView.Presentation.ChannelProperties"/>
	public class CurrentChannelProperties : ChannelProperties
	{
		/// <summary>
		/// Clamp data used for measurements forming this quantity.
		/// </summary>
		/// <seealso cref="Elsalix.PowerView.PQ.PQClampData"/>
		private PQClampData clampData;

		/// <summary>
		/// Name of the clamp used for measurements forming this quantity.
		/// </summary>
		/// <seealso cref="Elsalix.PowerView.PQ.PQClampData"/>
		private string clampName = Localization.NotAvailable;

		/// <summary>
		/// Name of <see cref="Elsalix.PowerView.PQ.PQClampData"/> entry stored in instrument.
		/// </summary>
		[GlobalizedCategory("ClampData")]
		public string ClampType { get { return clampName; } }

		/// <summary>
		/// Base value of the primary winding.
		/// </summary>
		[GlobalizedCategory("ClampData")]
		public string BasePrimary
		{
			// Uses clampData without a null check, so this works only when a clamp was found for
			// the phase.
			get { return Localization.GetValueWithUnit(clampData.BasePrimary, Unit.Amps); }
		}

		/// <summary>
		/// Value of the secondary winding.
		/// </summary>
		[GlobalizedCategory("ClampData")]
		public string Secondary
		{
			get { return Localization.GetValueWithUnit(clampData.Secondary, Unit.Amps); }
		}

		/// <summary>
		/// Multipliers applied to primary winding, allowing for extra primary windings.
		/// </summary>
		[GlobalizedCategory("ClampData")]
		public string PrimaryMultiplier
		{
			get { return clampData.PrimaryMultiplier.ToString(); }
		}

		/// <summary>
		/// Sensitivity ranges.
		/// </summary>
		[GlobalizedCategory("ClampData")]
		public string SensitivityRangeInPercent
		{
			get { return Localization.GetValueWithUnit(clampData.SensitivityRangeInPercent, Unit.Percent); }
		}

		/// <summary>
		/// Clamp ratio.
		/// </summary>
		[GlobalizedCategory("ClampData")]
		public double ClampConversionRatio
		{
			// Returned as a raw number, unlike the other clamp values, which are formatted with
			// units.
			get { return clampData.ClampRatio; }
		}

		/// <inheritdoc/>
		public CurrentChannelProperties(object wave) : base(wave)
		{
			// The base constructor leaves chan null for anything that is not a channel. In that
			// case the clamp data stays null and the clamp name keeps the not-available text.
			if (chan != null)
			{
				// The clamp is looked up by the channel's phase number in the settings that were
				// actually used for the record, which reaches up through the parent record.
				clampData = chan.ParentRecord.ParentPQDataSingleRecord.PQRecordProperties.ActualSettingsUsed.GetClampDataByPhaseNumber(chan.QuantityInfo.PhaseNumber);

				// The clamp name is resolved once here, so later changes to the clamp data do not
				// update the displayed name.
				clampName = Localization.GetClampData(clampData);
			}
		}
	}

	/// <summary>
	/// Properties as displayed for <see cref="Elsalix.PowerView.PQ.PQInstrument"/> objects.
	/// </summary>
	public class InstrumentProperties : GlobalizedProperties
	{
		/// <summary>
		/// Instance being viewed.
		/// </summary>
		private PQInstrument pqInstDefinition;

		/// <summary>
		/// Instrument's ID.
		/// </summary>
		[GlobalizedCategory("InstrumentDefinition")]
		public string InstrumentID { get { return pqInstDefinition.ID; } }

		/// <summary>
		/// Resource defined instrument name.
		/// </summary>
		[GlobalizedCategory("InstrumentDefinition")]
		public string InstrumentName { get { return pqInstDefinition.Name; } }

		/// <summary>
		/// Instrument's family.
		/// </summary>
		[GlobalizedCategory("InstrumentDefinition")]
		public Family Family { get { return pqInstDefinition.Family; } }

		/// <summary>
		/// Instrument's model.
		/// </summary>
		[GlobalizedCategory("InstrumentDefinition")]
		public string Model { get { return pqInstDefinition.Model; } }

		/// <summary>
		/// Device vendor.
		/// </summary>
		[GlobalizedCategory("InstrumentDefinition")]
		public string Company { get { return pqInstDefinition.Company; } }

		/// <summary>
		/// <see cref="Elsalix.PowerView.PQ.PQInstrument"/>'s serial number.
		/// </summary>
		[GlobalizedCategory("InstrumentDefinition")]
		public string SerialNumber { get { return pqInstDefinition.SerialNumber; } }

		/// <summary>
		/// Instrument's hardware version in hex format.
		/// </summary>
		[GlobalizedCategory("InstrumentDefinition")]
		public ulong HardwareVersionSimple { get { return pqInstDefinition.HardwareVersionSimple; } }

		/// <summary>
		/// Instrument's firmware version in hex format.
		/// </summary>
		[GlobalizedCategory("InstrumentDefinition")]
		public ulong FirmwareVersionSimple { get { return pqInstDefinition.FirmwareVersionSimple; } }


		/// <summary>
		/// Extended <see cref="Elsalix.PowerView.PQ.PQInstrument"/>'s hardware version.
		/// </summary>
		[GlobalizedCategory("InstrumentDefinition")]
		public string HardwareVersionExtended { get { return pqInstDefinition.HardwareVersionExtended; } }

		/// <summary>
		/// <see cref="Elsalix.PowerView.PQ.PQInstrument"/>'s firmware version if the instrument is a PowerQ4-4.
		/// </summary>
		[GlobalizedCategory("InstrumentDefinition")]
		public string FirmwareVersionExtended { get { return pqInstDefinition.FirmwareVersionExtended; } }

		/// <summary>
		/// Device's build number.
		/// </summary>
		[GlobalizedCategory("InstrumentDefinition")]
		public string BuildNumber { get { return pqInstDefinition.BuildVersionExtended; } }


		/// <summary>
		/// Instrument's type.
		/// </summary>
		[GlobalizedCategory("InstrumentDefinition")]
		public string FunctionCode
		{
			get
			{
				if (pqInstDefinition.FunctionCodeSpecified)
				{
					// Shown as at least four uppercase hex digits, e.g. 26 is shown as "001A".
					// Larger codes print more digits, and a code that is not specified shows the
					// not-available text.
					return string.Format("{0:X4}", pqInstDefinition.FunctionCode);
				}
				else
				{
					return Localization.NotAvailable;
				}
			}
		}


		/// <summary>
		/// Instrument's custom data.
		/// </summary>
		[GlobalizedCategory("InstrumentDefinition")]
		public string UserData { get { return pqInstDefinition.UserData; } }

		/// <summary>
		/// Device's manufacturing date.
		/// </summary>
		[GlobalizedCategory("InstrumentDefinition")]
		[TypeConverter(typeof(DateConverter))]
		public DateTime DateManufactured { get { return pqInstDefinition.DateManufactured; } }


		/// <summary>
		/// Timestamp of a last PQMtool-instrument connection.
		/// </summary>
		[GlobalizedCategory("InstrumentDefinition")]
		[TypeConverter(typeof(DateConverter))]
		public DateTime LastConnected { get { return pqInstDefinition.LastConnected; } }

		/// <summary>
		/// Last connection type, e.g. serial.
		/// </summary>
		[GlobalizedCategory("InstrumentDefinition")]
		public string LastConnectionType { get { return pqInstDefinition.LastConnectionType; } }

		/// <summary>
		/// Unlocalized text with notes saved by the manufacturer.
		/// </summary>
		[GlobalizedCategory("InstrumentDefinition")]
		public string InstrumentDescription { get { return pqInstDefinition.Description; } }

		/// <inheritdoc/>
		public InstrumentProperties(object pqInstProps)
		{
			Log.ConstructorStarted(this);

			// Any other object type leaves the definition null, and IsValidData then reports
			// false.
			if (pqInstProps != null && pqInstProps is PQInstrument)
			{
				pqInstDefinition = (PQInstrument)pqInstProps;
			}
		}

		/// <summary>
		/// Overridden to check the encapsuled instance.
		/// </summary>
		/// <returns><c>true</c> if encapsuled <see cref="Elsalix.PowerView.PQ.PQInstrument"/> instance holds valid data; <c>false</c> otherwise.</returns>
		public override bool IsValidData()
		{
			return pqInstDefinition != null;
		}
	}

	/// <summary>
	/// Properties specific to <see cref="Elsalix.PowerView.PQ.PQEvent"/> group.
	/// </summary>
	public class EventGroupProperties : GlobalizedProperties
	{
		/// <summary>
		/// Instance being represented.
		/// </summary>
		private PQEvent pqEventGroup;

		/// <summary>
		/// Event's ID.
		/// </summary>
		[GlobalizedCategory("BasicInfo")]
		public string ID { get { return pqEventGroup.ID; } }

		/// <summary>
		/// Group's minimal start time.
		/// </summary>
		[TypeConverter(typeof(DateConverter))]
		[GlobalizedCategory("EventTimes")]
		public DateTime StartTime { get { return pqEventGroup.StartTime; } }

		/// <summary>
		/// Group's maximal end time.
		/// </summary>
		[GlobalizedCategory("EventTimes")]
		[TypeConverter(typeof(DateConverter))]
		public DateTime StopTime { get { return pqEventGroup.EndTime; } }

		/// <summary>
		/// Brief description of sub-events and their number.
		/// </summary>
		[GlobalizedCategory("EventDetails")]
		public string EventType { get { return Localization.GetEventGroupTypeList(pqEventGroup); } }

		/// <summary>
		/// Event's description.
		/// </summary>
		[GlobalizedCategory("EventDetails")]
		public string Description
		{
			get { return pqEventGroup.Description; }
			// Writes straight to the event group, so the edit takes effect at once without a
			// separate commit.
			set { pqEventGroup.Description = value; }
		}

		/// <summary>
		/// How many sub events are contained in <see cref="Elsalix.PowerView.PQ.PQEvent"/> group.
		/// </summary>
		public int NumberOfSubEvents { get { return pqEventGroup.SubEvents.Count; } }

		/// <summary>
		/// Overriden to check the object being represented.
		/// </summary>
		/// <returns><c>true</c> if <see cref="Elsalix.PowerView.PQ.PQEvent"/> is not <c>null</c>; <c>false</c> otherwise.</returns>
		public override bool IsValidData()
		{
			return pqEventGroup != null;
		}

		/// <summary>
		/// Default constructor saving <paramref name="eventGroup"/> to private field.
		/// </summary>
		/// <param name="eventGroup"></param>
		public EventGroupProperties(object eventGroup)
		{
			// Using "as" leaves the field null for a non-event object instead of throwing. The
			// getters do not check for null, so callers should test IsValidData first.
			pqEventGroup = eventGroup as PQEvent;
		}
	}

	/// <summary>
	/// Properties specific to the <see cref="Elsalix.PowerView.PQ.PQDataSingleRecord"/> object.
	/// </summary>
	public class RecordProperties : GlobalizedProperties
	{
		/// <summary>
		/// Instance being viewed.
		/// </summary>
		private PQDataSingleRecord pqSingleRec;


		/// <summary>
		/// Record properties.
		/// </summary>
		private PQRecordProperties pqRecProperties;


		/// <summary>
		/// Instrument definition.
		/// </summary>
		private PQInstrument pqInstDefinition
		{
			// Resolved on every access instead of cached, so it always reflects the instrument
			// currently set on the record properties.
			get { return pqRecProperties.ActualInstrumentUsed; }
		}


		/// <summary>
		/// Time axis data.
		/// </summary>
		private PQTimeAxis pqCommonAxis;

		/// <summary>
		/// Clamp data during measurement.
		/// </summary>
		private PQRecordSetting pqMeasSettings
		{
			// Resolved on every access, like the instrument definition, so changes to the settings
			// used are picked up.
			get { return pqRecProperties.ActualSettingsUsed; }
		}

		/// <summary>
		/// Record's measurement site definition.
		/// </summary>
		private PQSite pqSiteDefinition
		{
			get { return pqRecProperties.ActualSiteUsed; }
		}

		/// <summary>
		/// Record's ID.
		/// </summary>
		[GlobalizedCategory("BasicInfo")]
		public string ID { get { return pqRecProperties.ID; } }

		/// <summary>
		/// Record's name which normally should consists of
		/// equipment and location names.
		/// </summary>
		[GlobalizedCategory("BasicInfo")]
		public string Name
		{
			get { return pqRecProperties.Name; }
			// The record name is written directly to the record properties.
			set { pqRecProperties.Name = value; }
		}

		/// <summary>
		/// Record's main type e.g. measurement or exported measurement.
		/// </summary>
		[GlobalizedCategory("BasicTypeInfo")]
		public string MainType
		{
			get { return Localization.GetRecordMainType(pqRecProperties.MainType); }
		}

		/// <summary>
		/// Record's subtype e.g. PHANOM RMS measurement or TREND RMS measurement.
		/// </summary>
		[GlobalizedCategory("BasicTypeInfo")]
		public string SubType
		{
			get { return Localization.GetRecordSubType(pqRecProperties.SubType); }
		}


		/// <summary>
		/// Identifies if record is standard or time range measurement.
		/// </summary>
		[GlobalizedCategory("BasicTypeInfo")]
		public string RecordComplexity
		{
			get { return Localization.GetRecordComplexity(pqRecProperties.RecordComplexity); }
		}


		/// <summary>
		/// Date and time of a measurement start event.
		/// </summary>
		[TypeConverter(typeof(DateConverter))]
		[GlobalizedCategory("RecordTimes")]
		public DateTime ProgramStartTime { get { return pqRecProperties.ProgramStartTime; } }

		/// <summary>
		/// Date and time of a measurement end event.
		/// </summary>
		[GlobalizedCategory("RecordTimes")]
		[TypeConverter(typeof(DateConverter))]
		public DateTime ProgramStopTime { get { return pqRecProperties.ProgramStopTime; } }

		/// <summary>
		/// Date and time of the first measured value.
		/// </summary>
		[TypeConverter(typeof(DateConverter))]
		[GlobalizedCategory("RecordTimes")]
		public DateTime ActualStartTime { get { return pqRecProperties.ActualStartTime; } }

		/// <summary>
		/// Date and time of the last measured value.
		/// </summary>
		[GlobalizedCategory("RecordTimes")]
		[TypeConverter(typeof(DateConverter))]
		public DateTime ActualStopTime { get { return pqRecProperties.ActualStopTime; } }

		/// <summary>
		/// Date and time on are the measurements entries started.
		/// </summary>
		[TypeConverter(typeof(DateConverter))]
		[GlobalizedCategory("RecordTimes")]
		public DateTime DateCreated { get { return pqRecProperties.DateCreated; } }

		/// <summary>
		/// When were the measurement first downloaded from the instrument.
		/// </summary>
		[GlobalizedCategory("RecordTimes")]
		[TypeConverter(typeof(DateConverter))]
		public DateTime DateDownloaded { get { return pqRecProperties.DateDownloaded; } }

		/// <summary>
		/// Blackout inrush trigger time, e.g. time when inrush was triggered.
		/// </summary>
		[GlobalizedCategory("RecordTimes")]
		[TypeConverter(typeof(DateConverter))]
		public DateTime InrushTriggerTime { get { return pqRecProperties.InrushTriggerTime; } }



		/// <summary>
		/// Name of technician performing measurement.
		/// </summary>
		[GlobalizedCategory("Misc")]
		public string RecordedBy
		{
			get { return pqRecProperties.RecordedBy; }
			// The technician name is written directly to the record properties.
			set { pqRecProperties.RecordedBy = value; }
		}

		/// <summary>
		/// Name of technician downloading measurement.
		/// </summary>
		[GlobalizedCategory("Misc")]
		public string DownloadedBy
		{
			get { return pqRecProperties.DownloadedBy; }
		}

		/// <summary>
		/// Name of program downloading measurement.
		/// </summary>
		[GlobalizedCategory("Misc")]
		public string DownloadedWith
		{
			get { return pqRecProperties.DownloadedWith; }
		}

		/// <summary>
		/// Windows version used while downloading measurement.
		/// </summary>
		[GlobalizedCategory("Misc")]
		public string DownloadedUsingWindowsVersion
		{
			get { return pqRecProperties.DownloadedUsingWindowsVersion; }
		}


		/// <summary>
		/// User entered description.
		/// </summary>
		[GlobalizedCategory("Misc")]
		public string Description
		{
			get { return pqRecProperties.Description; }
			// The description is written directly to the record properties.
			set { pqRecProperties.Description = value; }
		}


		/// <summary>
		/// Number of events contained in standard record.
		/// </summary>
		/// <remarks>
		/// In case that <see cref="Elsalix.PowerView.PQ.PQRecordProperties.AdvancedProperties"/> record properties are 
		/// loaded number of RMS events will be larger by one. This is because also transient event is stored in the name 
		/// of standard record.
		/// </remarks>
		[GlobalizedCategory("Misc")]
		public ulong NumberOfEvents { get { return pqRecProperties.NumberOfEvents; } }

		/// <summary>
		/// Number of RMS intervals contained in standard record.
		/// </summary>
		/// <remarks>
		/// In case that <see cref="Elsalix.PowerView.PQ.PQRecordProperties.AdvancedProperties"/> record properties are 
		/// loaded number of RMS intervals will be larger by one. This is because also half cycle RMS is stored in
		/// the name of standard record.
		/// </remarks>
		[GlobalizedCategory("Misc")]
		public ulong NumberOfIntervals { get { return pqRecProperties.NumberOfIntervals; } }

		/// <summary>
		/// Entry number as stored inside the instrument.
		/// </summary>
		[GlobalizedCategory("Misc")]
		public string DownloadedAsEntryNo
		{
			get
			{
				string entryNumber = pqRecProperties.DownloadedAsEntryNo;

				// System records get a localized tag appended to the entry number, so they can be
				// told apart from normal entries.
				if (pqRecProperties.IsRecordSystem)
				{
					entryNumber += " " + Localization.SystemRecordTag;
				}

				return entryNumber;
			}
		}

		/// <summary>
		/// Entry number as stored inside the instrument.
		/// </summary>
		[GlobalizedCategory("Misc")]
		public string StandardEntryNo
		{
			get
			{
				return pqRecProperties.EntryNumber.ToString();
			}
		}

		/// <summary>
		/// First <see cref="Elsalix.PowerView.PQ.PQRecordProperties"/> number stored if record type is
		/// PHANOM circular record.
		/// </summary>
		[GlobalizedCategory("Misc")]
		public string CircularRecordFirstIpNumber
		{
			get
			{
				// Only circular records have a first IP number; for all other records the
				// not-applicable text is shown.
				if (pqRecProperties.IsRecordCircular == false)
				{
					return Localization.NotApplicable;
				}
				else
				{
					return pqRecProperties.CircularRecordFirstIpNumber.ToString();
				}
			}
		}

		/// <summary>
		/// Why the measurement has stopped.
		/// </summary>
		[GlobalizedCategory("Misc")]
		public string StopCause
		{
			get
			{
				return Localization.GetRecordStopCause(pqRecProperties.StopCause);
			}
		}

		/// <summary>
		/// Measurement site ID. If the ID is unknown, a localized description is displayed.
		/// </summary>
		[GlobalizedCategory("Misc")]
		public string SiteID
		{
			get { return idWrapper(pqRecProperties.SiteID); }
		}

		/// <summary>
		/// Measurement sub-site ID. If the ID is unknown, a localized description is displayed.
		/// Sub-site is optional part.
		/// </summary>
		[GlobalizedCategory("Misc")]
		public string SubSiteID
		{
			get { return idWrapper(pqRecProperties.SubSiteID); }
		}

		/// <summary>
		/// List of unused or back-up member's properties. The list is loaded when PQMtool loads
		/// <see cref="Elsalix.PowerView.PQ.PQDataSingleRecord"/> with advanced record loader.
		/// </summary>
		[GlobalizedCategory("Misc")]
		public System.Collections.Generic.IList<NameStringPair> InternalProperties
		{
			// This is available only when the advanced loader has filled AdvancedProperties.
			get { return pqRecProperties.AdvancedProperties.Properties; }
		}


		/// <summary>
		/// Instrument's ID.
		/// </summary>
		[GlobalizedCategory("InstrumentDefinition")]
		public string InstrumentID { get { return pqRecProperties.InstrumentID; } }

		/// <summary>
		/// Resource defined instrument name.
		/// </summary>
		[GlobalizedCategory("InstrumentDefinition")]
		public string InstrumentName { get { return pqInstDefinition.Name; } }

		/// <summary>
		/// Instrument's family.
		/// </summary>
		[GlobalizedCategory("InstrumentDefinition")]
		public string Family { get { return Localization.GetInstrumentFamily(pqInstDefinition.Family); } }

		/// <summary>
		/// Instrument's model.
		/// </summary>
		[GlobalizedCategory("InstrumentDefinition")]
		public string Model { get { return pqInstDefinition.Model; } }

		/// <summary>
		/// Device vendor.
		/// </summary>
		[GlobalizedCategory("InstrumentDefinition")]
		public string Company { get { return pqInstDefinition.Company; } }

		/// <summary>
		/// <see cref="Elsalix.PowerView.PQ.PQInstrument"/>'s serial number.
		/// </summary>
		[GlobalizedCategory("InstrumentDefinition")]
		public string SerialNumber { get { return pqInstDefinition.SerialNumber; } }

		/// <summary>
		/// Instrument's hardware version in hex format.
		/// </summary>
		[GlobalizedCategory("InstrumentDefinition")]
		public ulong HardwareVersionSimple { get { return pqInstDefinition.HardwareVersionSimple; } }

		/// <summary>
		/// Instrument's firmware version in hex format.
		/// </summary>
		[GlobalizedCategory("InstrumentDefinition")]
		public ulong FirmwareVersionSimple { get { return pqInstDefinition.FirmwareVersionSimple; } }


		/// <summary>
		/// Extended <see cref="Elsalix.PowerView.PQ.PQInstrument"/>'s hardware version.
		/// </summary>
		[GlobalizedCategory("InstrumentDefinition")]
		public string HardwareVersionExtended { get { return pqInstDefinition.HardwareVersionExtended; } }

		/// <summary>
		/// <see cref="Elsalix.PowerView.PQ.PQInstrument"/>'s firmware version if the instrument is a PowerQ4-4.
		/// </summary>
		[GlobalizedCategory("InstrumentDefinition")]
		public string FirmwareVersionExtended { get { return pqInstDefinition.FirmwareVersionExtended; } }

		/// <summary>
		/// Device's build number.
		/// </summary>
		[GlobalizedCategory("InstrumentDefinition")]
		public string BuildNumber { get { return pqInstDefinition.BuildVersionExtended; } }


		/// <summary>
		/// Instrument's type.
		/// </summary>
		[GlobalizedCategory("InstrumentDefinition")]
		public string FunctionCode
		{
			get
			{
				if (pqInstDefinition.FunctionCodeSpecified)
				{
					// Same formatting as the instrument view, e.g. 26 is shown as "001A".
					return string.Format("{0:X4}", pqInstDefinition.FunctionCode);
				}
				else
				{
					return Localization.NotAvailable;
				}
			}
		}


		/// <summary>
		/// Instrument's custom data.
		/// </summary>
		[GlobalizedCategory("InstrumentDefinition")]
		public string UserData { get { return pqInstDefinition.UserData; } }

		/// <summary>
		/// Device's manufacturing date.
		/// </summary>
		[GlobalizedCategory("InstrumentDefinition")]
		[TypeConverter(typeof(DateConverter))]
		public DateTime DateManufactured { get { return pqInstDefinition.DateManufactured; } }


		/// <summary>
		/// Timestamp of a last PQMtool-instrument connection.
		/// </summary>
		[TypeConverter(typeof(DateConverter))]
		[GlobalizedCategory("InstrumentDefinition")]
		public DateTime LastConnected { get { return pqInstDefinition.LastConnected; } }

		/// <summary>
		/// Last connection type, e.g. serial.
		/// </summary>
		[GlobalizedCategory("InstrumentDefinition")]
		public string LastConnectionType { get { return pqInstDefinition.LastConnectionType; } }

		/// <summary>
		/// Unlocalized text with notes saved by the manufacturer.
		/// </summary>
		[GlobalizedCategory("InstrumentDefinition")]
		public string InstrumentDescription { get { return pqInstDefinition.Description; } }


		/// <summary>
		/// Measurement setting's ID.
		/// </summary>
		[GlobalizedCategory("MeasurementSettings")]
		public string SettingsID { get { return pqRecProperties.SettingsID; } }

		/// <summary>
		/// Measurement type used i.e. conversion constants.
		/// </summary>
		[GlobalizedCategory("MeasurementSettings")]
		public string MeasurementType { get { return pqMeasSettings.MeasurementType; } }

		/// <summary>
		/// Voltage ratios used during measurement.
		/// </summary>
		[GlobalizedCategory("MeasurementSettings")]
		public System.Collections.Generic.List<PQChannelRatio> VoltageRatios { get { return pqMeasSettings.VoltageRatios; } }

		/// <summary>
		/// Current ratios used during measurement.
		/// </summary>
		[GlobalizedCategory("MeasurementSettings")]
		public System.Collections.Generic.List<PQChannelRatio> CurrentRatios { get { return pqMeasSettings.CurrentRatios; } }

		/// <summary>
		/// Reference nominal voltage UN.
		/// </summary>
		[GlobalizedCategory("MeasurementSettings")]
		public double NominalVoltage { get { return pqMeasSettings.NominalVoltage; } }

		/// <summary>
		/// Reference nominal current IN.
		/// </summary>
		[GlobalizedCategory("MeasurementSettings")]
		public double NominalCurrent { get { return pqMeasSettings.NominalCurrent; } }

		/// <summary>
		/// Net frequency (in Hz 50, 60, 400).
		/// </summary>
		[GlobalizedCategory("MeasurementSettings")]
		public double NominalFrequency
		{
			get
			{
				return pqMeasSettings.NominalFrequency;
			}
		}


		/// <summary>
		/// Rate at which instantaneous RMS snapshot samples are taken.
		/// </summary>
		[GlobalizedCategory("MeasurementSettings")]
		public string SnapshotFrequency
		{
			get
			{
				// Only rates above 1 Hz are shown as a frequency; 1 Hz or less shows the empty RMS
				// table entry. The format keeps up to three decimals and drops trailing zeros,
				// e.g. 2.5 is shown as "2.5 Hz".
				if (pqRecProperties.SnapshotFrequencyHz > 1.0d)
				{
					return string.Format("{0:#.###} {1}", pqRecProperties.SnapshotFrequencyHz, Localization.GetUnit(Elsalix.PowerView.PQ.Unit.Hertz));
				}
				else
				{
					return Localization.EmptyRmsTableEntry;
				}
			}
		}


		/// <summary>
		/// Type of wiring used during measurement.
		/// </summary>
		[GlobalizedCategory("MeasurementSettings")]
		public string WiringConfiguration
		{
			get
			{
				return Localization.GetWiringConfiguration(pqMeasSettings.WiringConfiguration);
			}
		}


		/// <summary>
		/// Align of phase values defined by isolated/grounded or single phase measurement type.
		/// </summary>
		[GlobalizedCategory("MeasurementSettings")]
		public string PhaseWiring
		{
			get
			{
				return Localization.GetPhaseWiring(pqMeasSettings.PhaseWiring);
			}
		}


		/// <summary>
		/// Voltage channel whose values define HALF CYCLE RMS events duration from recording start.
		/// </summary>
		[GlobalizedCategory("MeasurementSettings")]
		public string SyncType
		{
			get
			{
				return Localization.GetRecordSyncType(pqMeasSettings.SyncType);
			}
		}


		/// <summary>
		/// The number of 10ms pre-trigger intervals recorded in inrush current measurements.
		/// </summary>
		[GlobalizedCategory("MeasurementSettings")]
		public ulong InrushPretriggerIntervals { get { return pqMeasSettings.InrushPretriggerIntervals; } }

		/// <summary>
		/// The number of total 10ms intervals recorded in inrush current measurements.
		/// </summary>
		[GlobalizedCategory("MeasurementSettings")]
		public ulong InrushTotalIntervals { get { return pqMeasSettings.InrushTotalIntervals; } }


		/// <summary>
		/// General RMS recording interval.
		/// </summary>
		[GlobalizedCategory("MeasurementSettings")]
		public double IntervalDuration { get { return pqMeasSettings.IntervalDuration; } }



		/// <summary>
		/// Minimal RMS threshold to consider a value as swell.
		/// </summary>
		[GlobalizedCategory("EventSettings")]
		public string SwellThreshold
		{
			get
			{
				// The setting holds the allowed rise above nominal, so the displayed threshold is
				// 100 plus that value. For example, 10 is shown as 110 %.
				return Localization.GetValueWithUnit(100d + pqMeasSettings.SwellPercentage, Elsalix.PowerView.PQ.Unit.Percent);
			}
		}


		/// <summary>
		/// Maximal RMS threshold to consider a value as dip.
		/// </summary>
		[GlobalizedCategory("EventSettings")]
		public string DipThreshold
		{
			get
			{
				// The setting holds the allowed drop below nominal, so the displayed threshold is
				// 100 minus that value. For example, 10 is shown as 90 %.
				return Localization.GetValueWithUnit(100d - pqMeasSettings.DipPercentage, Elsalix.PowerView.PQ.Unit.Percent);
			}
		}


		/// <summary>
		/// Voltage RMS threshold to consider voltage or current value as interruption.
		/// </summary>
		[GlobalizedCategory("EventSettings")]
		public string InterruptionThreshold
		{
			get
			{
				// Unlike swell and dip, the interruption percentage is shown exactly as stored,
				// with no offset from 100.
				return Localization.GetValueWithUnit(pqMeasSettings.InterruptPercentage, Elsalix.PowerView.PQ.Unit.Percent);
			}
		}


		/// <summary>
		/// List of all clamps and their data as provided by <see cref="Elsalix.PowerView.PQ.PQRecordProperties"/> object.
		/// </summary>
		private System.Collections.Generic.List<ClampDataProperties> _clampDataList;

		[GlobalizedCategory("Misc")]
		public System.Collections.Generic.List<ClampDataProperties> ClampData
		{
			get
			{
				return _clampDataList;
			}
		}





		/// <summary>
		/// Type of quantity (e.g. voltage).
		/// </summary>
		[GlobalizedCategory("TimeAxisData")]
		public string QuantityType
		{
			get
			{
				return Localization.GetQuantityType(pqCommonAxis.QuantityType);
			}
		}

		/// <summary>
		/// Measurement unit and value offset.
		/// </summary>
		[GlobalizedCategory("TimeAxisData")]
		public string Unit
		{
			get
			{
				return Localization.GetUnitName(pqCommonAxis.Unit);
			}
		}

		/// <summary>
		/// SI prefix for the given measurement unit.
		/// </summary>
		[GlobalizedCategory("TimeAxisData")]
		public string UnitPrefix
		{
			get
			{
				return Localization.GetUnitPrefixName(pqCommonAxis.UnitPrefix);
			}
		}

		/// <summary>
		/// Scale of displayed values against stored values, e.g. 0.01V = -40dBm (dBmV) where scale is -40.
		/// </summary>
		[GlobalizedCategory("TimeAxisData")]
		public double SeriesScale { get { return pqCommonAxis.SeriesScale; } }

		/// <summary>
		/// Offset of displayed values against stored values, e.g. 0.01V = -40dBm (dBmV) where offset is 0.
		/// </summary>
		[GlobalizedCategory("TimeAxisData")]
		public double SeriesOffset { get { return pqCommonAxis.SeriesOffset; } }

		/// <summary>
		/// Sample rate in samples per sample (actual sample count depends on <see cref="Representation"/>.
		/// </summary>
		[GlobalizedCategory("TimeAxisData")]
		public double SampleRate { get { return pqCommonAxis.SampleRate; } }

		/// <summary>
		/// Number of samples in channel (actual meaning depend on the <see cref="Representation"/> member).
		/// </summary>
		[GlobalizedCategory("TimeAxisData")]
		public ulong NumberOfSamples { get { return pqCommonAxis.NumberOfSamples; } }

		/// <summary>
		/// Average length of millisecond long snapshot.
		/// </summary>
		[GlobalizedCategory("TimeAxisData")]
		public double SnapshotLengthMs { get { return pqCommonAxis.SnapshotLengthMs; } }


		/// <summary>
		/// Type of stored data, e.g. per phase or harmonic series.
		/// </summary>
		[GlobalizedCategory("TimeAxisData")]
		public string Representation
		{
			get
			{
				return Localization.GetRepresentation(pqCommonAxis.Representation);
			}
		}

		/// <summary>
		/// Wrapper for ID, if ID == Unknown, localized description is returned.
		/// </summary>
		/// <param name="id"><see cref="Elsalix.PowerView.PQ.PQRecordProperties"/>'s Id.</param>
		/// <returns>Localized string if ID == Unknown, ID otherwise.</returns>
		private string idWrapper(string id)
		{
			// Site IDs are compared against the ID of the unknown-instrument placeholder. A match
			// means the site was never assigned, and the localized "unknown" text is shown
			// instead.
			if (id == PQInstrument.Unknown.ID)
			{
				return Localization.GetString("IdUnknown");
			}
			else
			{
				return id;
			}
		}


		/// <inheritdoc/>
		public RecordProperties(object pqRecProps)
		{
			// Logged before any checks, so construction is traced even when the argument is not a
			// record.
			Elsalix.PowerView.Common.Log.ConstructorStarted(this);

			if (pqRecProps != null && pqRecProps is PQDataSingleRecord)
			{

				pqSingleRec = (PQDataSingleRecord)pqRecProps;
				// Every getter that is not instrument- or time-axis-specific reads from these
				// record properties. IsValidData tests only this field.
				pqRecProperties = pqSingleRec.PQRecordProperties;


				if (pqSingleRec != null)
				{
					pqCommonAxis = pqSingleRec.PQTimeAxis;
				}


				// A default time axis stands in when the record has none, so the time-axis getters
				// return default values instead of failing on null.
				if (pqCommonAxis == null)
				{
					pqCommonAxis = new PQTimeAxis();
				}


				// The clamp list is built only when the settings carry clamp data. Otherwise
				// ClampData stays null and the grid shows no list.
				if (pqRecProperties.ActualSettingsUsed.ClampData != null)
				{
					_clampDataList = new System.Collections.Generic.List<ClampDataProperties>();

					// Each clamp entry is wrapped in its own properties object so it expands as a
					// nested item in the grid.
					foreach (PQClampData clampData in pqRecProperties.ActualSettingsUsed.ClampData)
					{
						_clampDataList.Add(new ClampDataProperties(clampData));
					}
				}
			}
		}

		/// <summary>
		/// Overriden to check the object being represented.
		/// </summary>
		/// <returns><c>true</c> if <see cref="Elsalix.PowerView.PQ.PQDataSingleRecord"/> is not <c>null</c>; <c>false</c> otherwise.</returns>
		public override bool IsValidData()
		{
			return pqRecProperties != null;
		}
	}


	/// <summary>
	/// Type converter required by the <see cref="System.Windows.Forms.PropertyGrid"/> to display <see cref="DateTime"/> values.
	/// </summary>
	public class DateConverter : System.ComponentModel.StringConverter
	{
		private readonly string _defaultValue;

		private readonly Predicate<DateTime> _isInvalid;

		private readonly Func<DateTime, string> _project;

		/// <inheritdoc/>
		public DateConverter() : this(String.Empty) { }

		/// <summary>
		/// Initializes a new <see cref="DateConverter"/> instance with <paramref name="defaultValue"/> as invalid-date placeholder.
		/// </summary>
		/// <param name="defaultValue">String with which to replace invalid date values.</param>
		public DateConverter(string defaultValue) : this(defaultValue, IsDateTimeInvalid, Localization.GetLongDateTimeWithMs)
		{ }

		/// <summary>
		/// Initializes a new <see cref="DateConverter"/> instance with <paramref name="defaultValue"/> as invalid-date placeholder.
		/// </summary>
		/// <param name="defaultValue">String with which to replace invalid date values.</param>
		/// <param name="project">Function to convert valid Date field to string</param>
		public DateConverter(string defaultValue, Func<DateTime, string> project) : this(defaultValue, IsDateTimeInvalid, project)
		{ }

		/// <summary>
		/// Initializes a new <see cref="DateConverter"/> instance with <paramref name="defaultValue"/> as invalid-date placeholder.
		/// </summary>
		/// <param name="defaultValue">String with which to replace invalid date values.</param>
		/// <param name="isValueInvalid">Function which precisely determines whether a value is invalid or not.</param>
		/// <param name="project">Function to convert valid Date field to string</param>
		public DateConverter(string defaultValue, Predicate<DateTime> isValueInvalid, Func<DateTime, string> project)
		{
			_defaultValue = defaultValue;
			_isInvalid = isValueInvalid;
			_project = project;
		}

		/// <summary>
		/// Determines a value is DateTime that is not [supposed to be] actually displayed.
		/// </summary>
		/// <param name="value"><see cref="DateTime"/> <paramref name="value"/> value to be evaluated.</param>
		/// <returns><c>true</c> if date is invalid; <c>false</c> otherwise.</returns>
		public static bool IsDateTimeInvalid(DateTime value)
		{
			// DateTime.MinValue and DateTime.MaxValue are treated as "not set" markers, not as
			// real timestamps. Any other value is formatted.
			return value.Equals(DateTime.MinValue) || value.Equals(DateTime.MaxValue);
		}

		/// <inheritdoc/>
		public override bool CanConvertTo(System.ComponentModel.ITypeDescriptorContext context, Type destinationType)
		{
			// Reports that conversion to DateTime is possible, but ConvertTo formats only to
			// string and passes every other target type to the base converter.
			if (destinationType == typeof(DateTime))
			{
				return true;
			}

			return base.CanConvertTo(context, destinationType);
		}

		/// <inheritdoc/>
		public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType != typeof(string))
			{
				return base.ConvertTo(context, culture, value, destinationType);
			}

			// The cast assumes the value is a DateTime. This holds because the converter is
			// attached only to DateTime properties.
			var valueToBeConverted = (DateTime)value;

			// Invalid dates are replaced by the placeholder string. With the parameterless
			// constructor the placeholder is empty, so an unset date shows as a blank cell.
			return _isInvalid(valueToBeConverted) ? _defaultValue : _project(valueToBeConverted);
		}

		/// <inheritdoc/>
		public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context, Type sourceType)
		{
			if (sourceType == typeof(string))
			{
				return true;
			}

			return base.CanConvertFrom(context, sourceType);
		}

		/// <inheritdoc/>
		public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
		{
			if (value is String)
			{
				DateTime returnValue;
				String sValue = value.ToString();
				// Parsing uses DateTime.TryParse with the current culture, not the culture passed
				// in. A string that does not parse falls through to the base StringConverter.
				if (DateTime.TryParse(sValue, out returnValue))
				{
					return returnValue;
				}
			}

			return base.ConvertFrom(context, culture, value);
		}
	}

	/// <summary>
	/// Wrapper around general date converter used to convert MinValue
	/// to "Never" string for <see cref="System.Windows.Forms.PropertyGrid"/> display.
	/// </summary>
	public class KnownDateOrNever : DateConverter
	{
		/// <inheritdoc/>
		public KnownDateOrNever() : base(Properties.Resources.Never, Localization.GetLongDateTimeWithoutMs) { }
	}

	/// <summary>
	/// Wraps a single measurement for the property grid. When direct data modification is enabled,
	/// its values can be edited through ActualData.
	/// </summary>
	public class MeasurementProperties : GlobalizedProperties
	{
		private readonly PQMeasurement _meas;

		/// <summary>
		/// Creates properties for the measurement <paramref name="meas"/>.
		/// </summary>
		public MeasurementProperties(PQMeasurement meas)
		{
			// The measurement is stored as given, and a null is accepted here. The getters
			// dereference it, so IsValidData is the only check that holds for null.
			_meas = meas;
		}

		/// <summary>
		/// Measurement's name.
		/// </summary>
		[GlobalizedCategory("BasicInfo")]
		public string Name
		{
			get { return _meas.Name; }
		}

		[GlobalizedCategory("QuantityInfo")]
		public string QuantityType
		{
			// Quantity and phase come from the parent channel, because a measurement has no
			// quantity information of its own.
			get { return Localization.GetQuantityType(_meas.ParentChannel.QuantityInfo.QuantityType); }
		}

		[GlobalizedCategory("QuantityInfo")]
		public string PhaseType
		{
			get { return Localization.GetPhaseDescription(_meas.ParentChannel.QuantityInfo.PhaseType, _meas.ParentChannel.QuantityInfo.PhaseNumber); }
		}

		[GlobalizedCategory("QuantityInfo")]
		public string IntervalType
		{
			get { return Localization.GetIntervalType(_meas.IntervalType); }
		}

		[GlobalizedCategory("ActualData")]
		public float[] ActualData
		{
			get
			{
				return _meas.AsArray;
			}

			set
			{
				// Edits are applied only when the new array has exactly as many values as the
				// stored one; a null or differently sized array is ignored without any message, so
				// the grid keeps showing the old data.
				if (value != null && value.Length == _meas.AsArray.Length)
				{
					// The values are copied into the existing array element by element instead of
					// replacing it, so anything else holding that array sees the edited values.
					for (int i = 0; i < value.Length; i++)
					{
						_meas.AsArray[i] = value[i];
					}

					// Recalculate feature values
					_meas.CalculateFeatureValues();

					// Notify the whole data set! This needs to be done
					// so that all the views in the main form are updated
					_meas.ParentChannel.ParentRecord.ParentPQDataSingleRecord.UpdateNotification();
				}
			}
		}
	
		public override bool IsValidData()
		{
			return _meas != null;
		}
	}
}
