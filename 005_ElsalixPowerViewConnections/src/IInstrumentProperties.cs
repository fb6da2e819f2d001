using System;

namespace Elsalix.PowerView.Connections {
	/// <summary>
	/// Denotes specific Power View instrument protocol commands
	/// </summary>
	public enum InstrumentCommand {
		/// <summary>
		/// Dummy state
		/// </summary>
		None,
		/// <summary>
		/// Download instrument info
		/// </summary>
		GetInstrumentInfo,
		/// <summary>
		/// Download list of all available records
		/// </summary>
		DownloadRecordList,
		/// <summary>
		/// Download a single entry from the list of all available records
		/// </summary>
		DownloadSingleRecordListEntry,
		/// <summary>
		/// Download a single record
		/// </summary>
		DownloadCompleteRecord,
		/// <summary>
		/// Download a block from a single record
		/// </summary>
		DownloadSingleRecordBlock,
		/// <summary>
		/// Run test sequence
		/// </summary>
		TestSequence
	}

	/// <summary>
	/// Per-instrument protocol settings used when building commands and reading replies.
	/// </summary>
	public interface IInstrumentProperties {
		/// <summary>
		/// Block size
		/// </summary>
		uint BlockSize { get; }
		/// <summary>
		/// Instrument description
		/// </summary>
		string FriendlyName { get; }
		/// <summary>
		/// Record block data length in bytes
		/// </summary>
		TypeCode RecordBlockDataLengthType { get; }
		/// <summary>
		/// Record data (record list entry) length in bytes
		/// </summary>
		TypeCode RecordDataLengthType { get; }
		/// <summary>
		/// Record list length in bytes
		/// </summary>
		TypeCode RecordListDataLengthType { get; }
		/// <summary>
		/// Returns true if command is sent back to PC
		/// </summary>
		bool ReturnsCommandEcho { get; }
		/// <summary>
		/// Can record data contain more than 1 record
		/// </summary>
		bool CanContainMultipleRecords { get; }
		/// <summary>
		/// Supports partial block downloading
		/// </summary>
		bool SupportsPartialBlockDownload { get; }
		/// <summary>
		/// Supports fetching and saving voltage event groups
		/// </summary>
		bool SupportsVoltageEventGroups { get; }
		/// <summary>
		/// Supports fetching and saving online snapshot
		/// </summary>
		bool SupportsOnlineSnapshot { get; }
		/// <summary>
		/// Supports sending stop command to device
		/// </summary>
		bool SupportsStopRequest { get; }
		/// <summary>
		/// Can we send meter configuration to this device?
		/// </summary>
		bool SupportsRemoteConfiguration { get; }

		/// <summary>
		/// The result is a TypeCode, not a byte count: it names the integer type of the length
		/// field for the given command.
		/// </summary>
		TypeCode GetLengthType(InstrumentCommand instrumentCommand);
		/// <summary>
		/// Protocol code written for the given command.
		/// </summary>
		ushort GetCommandCode(InstrumentCommand instrumentCommand);
	}
}
