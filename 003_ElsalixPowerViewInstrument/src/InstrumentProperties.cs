/*
 * Base for per-firmware instrument descriptions: subclasses supply the parser, block size, length
 * types, command codes and feature flags. Static helpers map a firmware version and build to a
 * concrete subclass or family; FromInstrument then stores the instrument on the chosen properties,
 * and FriendlyName is built from it.
 */
using System;
using Elsalix.PowerView.PQ;
using Elsalix.PowerView.Connections;

namespace Elsalix.PowerView.Instrument
{
	public abstract class InstrumentProperties : IInstrumentProperties
	{
		internal abstract IParser GetParser(PortWrapper port);

		public abstract uint BlockSize { get; }

		public abstract TypeCode RecordBlockDataLengthType { get; }

		public abstract TypeCode GetLengthType(InstrumentCommand instrumentCommand);

		public abstract ushort GetCommandCode(InstrumentCommand instrumentCommand);

		public abstract bool CanContainMultipleRecords { get; }

		public abstract TypeCode RecordDataLengthType { get; }

		public abstract TypeCode RecordListDataLengthType { get; }

		public abstract bool ReturnsCommandEcho { get; }

		public abstract bool SupportsPartialBlockDownload { get; }

		public abstract bool SupportsOnlineSnapshot { get; }

		public abstract bool SupportsStopRequest { get; }

		public abstract bool SupportsVoltageEventGroups { get; }

		public abstract bool SupportsRemoteConfiguration { get; }

		public abstract bool IsRecordSystem(IntermediateData recordEntry);

		public abstract bool IsRecordSystemValid(IntermediateData recordEntry);

		public abstract string GetDisplayRecordEntryNumber(IntermediateData recordEntry);

		public static InstrumentProperties Default { get { return new PQ92InstrumentProperties(); } }

		private static InstrumentProperties FromVersion(ulong hw, ulong fw, long build)
		{
			// Only the firmware and build numbers decide. Example: fw 115 with build 700 gives
			// PQ110_690, with build 500 gives PQ110; fw 91 falls through to Default, a new PQ92
			// instance.
			if (fw >= 120)
				return new PQ120InstrumentProperties();
			else if (fw >= 110)
				return build >= 690
					? new PQ110_690InstrumentProperties() as InstrumentProperties
					: new PQ110InstrumentProperties();
			else if (fw >= 100)
				return new PQ100InstrumentProperties();
			else if (fw >= 92)
				return new PQ92InstrumentProperties();
			return Default;
		}

		public static InstrumentProperties FromInstrument(PQInstrument instrument)
		{
			// VoltScanner instruments are rejected before any version mapping.
			if (instrument.Family == Family.VoltScanner)
				throw new InvalidOperationException("Cannot instantiate VoltScanner properties without calib constants");
			var instrumentProperties = FromVersion(
				instrument.HardwareVersionSimple,
				instrument.FirmwareVersionSimple,
				instrument.BuildVersionSimple
			);
			instrumentProperties.PQInstrumentDefinition = instrument;
			return instrumentProperties;
		}

		public static PQ.Family GetInstrumentFamily(PQInstrument pqDataInstrument)
		{
			return GetInstrumentFamily(
				pqDataInstrument.HardwareVersionSimple,
				pqDataInstrument.FirmwareVersionSimple,
				pqDataInstrument.BuildVersionSimple
			);
		}

		public static PQ.Family GetInstrumentFamily(ulong hw, ulong fw, long build)
		{
			// The thresholds differ from FromVersion: fw 120 and above also maps to PowerQ4.
			// Example: fw 105 gives PowerQPlusPlus; fw below 92 gives PowerQ.
			if (fw >= 110)
				return Family.PowerQ4;
			else if (fw >= 100)
				return Family.PowerQPlusPlus;
			else if (fw >= 92)
				return Family.PowerQPlus;
			return Family.PowerQ;
		}

		private PQInstrument pqInstrumentDefinition;
		public PQInstrument PQInstrumentDefinition
		{
			get { return pqInstrumentDefinition; }
			protected set { pqInstrumentDefinition = value; }
		}

		protected InstrumentProperties()
		{

		}
		public InstrumentProperties(PQInstrument pqInstrumentDefinition)
		{
			this.PQInstrumentDefinition = pqInstrumentDefinition;
		}

		public static string GetDefaultInstrumentName(PQInstrument pqInstData)
		{
			// Builds Company, Family and "Fw" plus the extended firmware version, separated by
			// spaces; the company part and its space are omitted when Company is null.
			string instrumentName = "";
			if (pqInstData.Company != null)
			{
				instrumentName = pqInstData.Company + " ";
			}
			instrumentName += pqInstData.Family.ToString() + " ";
			instrumentName += "Fw" + pqInstData.FirmwareVersionExtended;
			return instrumentName;
		}


		private string _friendlyName = null;
		public virtual string FriendlyName
		{
			get
			{
				// Computed on first read and cached, so later changes to PQInstrumentDefinition do
				// not alter the name.
				if (_friendlyName == null)
					_friendlyName = GetDefaultInstrumentName(this.PQInstrumentDefinition);
				return _friendlyName;
			}
		}

		public bool IsRecordSystem(PQRecordProperties recProps)
		{
			// Wraps the record properties in an IntermediateData so the subclass's
			// IntermediateData check can be reused.
			IntermediateData iData = new IntermediateData();
			iData.EntryNumber = recProps.EntryNumber;
			iData.InstrumentUsed = recProps.ActualInstrumentUsed;
			iData.Properties = recProps;
			iData.Settings = recProps.ActualSettingsUsed;
			return IsRecordSystem(iData);
		}
	}
}
