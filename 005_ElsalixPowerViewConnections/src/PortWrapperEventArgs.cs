/*
 * Event argument types for the connection layer: DataReceivedEventArgs carries each chunk
 * PortWrapper reads, InstrumentCommErrorEventArgs carries the kind of port failure PortWrapper
 * reports, and ParsingErrorEventArgs carries a parser error type with optional state text, extra
 * detail and a record number.
 */
using System;

namespace Elsalix.PowerView.Connections
{
	/// <summary>
	/// Summary description for PortEventArgs.
	/// </summary>
	public class DataReceivedEventArgs : EventArgs
	{
		/// <summary>
		/// Stores the array passed in without copying, so a handler that changes it changes what
		/// later handlers see.
		/// </summary>
		public byte[] DataReceived;

		public DataReceivedEventArgs(byte[] dataReceived)
		{
			this.DataReceived = dataReceived;
		}

	}// ends the PortEventArgs class


	/// <summary>
	/// Summary description for SerialPortErrorEventArgs.
	/// </summary>
	public class InstrumentCommErrorEventArgs : EventArgs
	{
		/// <summary>
		/// PortWrapper raises PortFailedToOpen whenever a buffer clear fails, CouldNotSendCommand
		/// when a queued write throws and CouldNotReadData when a read pass throws.
		/// </summary>
		public enum ErrorType
		{
			PortFailedToOpen,
			CouldNotSendCommand,
			BinaryFileRecordNotFound,
			CouldNotReadData,
			PortDisposedException,
            SocketException
		};

		private ErrorType _errorType;

		public InstrumentCommErrorEventArgs(ErrorType errorType)
		{
			this._errorType = errorType;
		}

		public ErrorType ActualErrorType
		{
			get { return this._errorType; }
		}
	}

	/// <summary>
	/// Summary description for ParsingErrorEventArgs.
	/// </summary>
	public class ParsingErrorEventArgs : EventArgs
	{
		public enum ErrorType
		{
			Unknown,
			LinkNotEstablished,
			InstrumentBusy,
			InstrumentErr,
			InstrumentEmpty,
			InstrumentNotSupported,
			CrcFailed,
			DeserializationFailed,
			InvalidDataLength,
			ExpectedDataNotReceived,
			UnsupportedRecordType,
			Timeout,
			PortBusy,
			InstrumentDidNotStopOnRequest
		}

		private string _parserState;
		private string _additionalInfo;
        private ErrorType _errorType;
		private int _recordEntry;

		/// <summary>
		/// Chains through the next constructor, so ParsingErrorEventArgs(ErrorType.CrcFailed) gives
		/// state "Undefined", AdditionalInfo "CrcFailed" and RecordEntryNumber 0.
		/// </summary>
		public ParsingErrorEventArgs(ErrorType errorType) : this(errorType, "Undefined") { }

		public ParsingErrorEventArgs(ErrorType errorType, string parserState) : this(errorType, parserState, errorType.ToString()) { }

		public ParsingErrorEventArgs(ErrorType errorType, string parserState, string additionalInfo, int recordEntry)
		{
			this._errorType = errorType;
			this._parserState = parserState;
			this._additionalInfo = additionalInfo;
			this._recordEntry = recordEntry;
		}

		public ParsingErrorEventArgs(ErrorType errorType, string parserState, string additionalInfo)
		{
			this._errorType = errorType;
			this._parserState = parserState;
			this._additionalInfo = additionalInfo;
		}
		/// <summary>
		/// Leaves the parser state null and the record number 0.
		/// </summary>
		public ParsingErrorEventArgs(string additionalInfo, ErrorType errorType)
		{
			this._errorType = errorType;
			this._additionalInfo = additionalInfo;
		}

		public ErrorType ActualErrorType
		{
			get { return this._errorType; }
		}

		public string ActualParserState
		{
			get { return this._parserState; }
		}

		public string AdditionalInfo
		{
			set { this._additionalInfo = value; }
			get { return this._additionalInfo; }
		}

		public int RecordEntryNumber
		{
			set { this._recordEntry = value; }
			get { return this._recordEntry; }
		}
	}//ParsingErrorEventArgs
}
