/*
 * Groups the PQ110 protocols into the sets a caller runs for the query, update, start, stop,
 * trigger, status and clear-memory steps, all bound to one RemoteData. The query, update and start
 * sets are built once in the constructor and handed back on every call. The stop, trigger, status
 * and clear-memory sets are built anew on each call. Start protocols are picked by the recorder
 * currently selected in RemoteData.
 */
using System.Collections.Generic;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.RemoteConfiguration.Data;
using Elsalix.PowerView.RemoteConfiguration.Rules.PQ110;

namespace Elsalix.PowerView.RemoteConfiguration.Rules.PQ110
{
	class ProtocolPackage : IProtocolPackage
	{
		/// <summary>
		/// Thirteen query protocols, built once. The list includes the voltage and record status
		/// queries, which have no update counterpart here.
		/// </summary>
		private readonly IEnumerable<IRemoteProtocol> _queryProtocols;
		private readonly IEnumerable<IRemoteProtocol> _updateProtocols;
		/// <summary>
		/// One start protocol per recorder type, keyed by the same four types listed in _recorders.
		/// </summary>
		private readonly Dictionary<RecorderType, IEnumerable<IRemoteProtocol>> _startProtocols;

		private readonly RemoteData _remoteData;

		/// <summary>
		/// The same four types as the keys of _startProtocols, so each type reported as supported
		/// has a start protocol.
		/// </summary>
		private readonly RecorderType[] _recorders = new[]
		{
			RecorderType.General, 
			RecorderType.Inrush,
			RecorderType.Transient,
			RecorderType.Waveform,
		};

		public ProtocolPackage(RemoteData remoteData)
		{
			// Assigned first because the Create methods pass _remoteData to every protocol they
			// build; if it were set later, they would all get null.
			_remoteData = remoteData;
			_queryProtocols = CreateQueryProtocols();
			_updateProtocols = CreateUpdateProtocols();
			_startProtocols = CreateStartProtocols();
		}

		private IEnumerable<IRemoteProtocol> CreateQueryProtocols()
		{
			return EnumerableHelper.From<IRemoteProtocol>(
				new RecordStatusQueryProtocol(_remoteData),
				new AlarmSetupQueryProtocol(_remoteData),
				new ClampSetupQueryProtocol(_remoteData),
				new ClampNSetupQueryProtocol(_remoteData),
				new ConnectionSetupQueryProtocol(_remoteData),
				new EventSetupQueryProtocol(_remoteData),
				new ClearMemoryQueryProtocol(_remoteData),
				new SignalingSetupQueryProtocol(_remoteData),
				new VoltageSetupQueryProtocol(_remoteData),
				new GeneralRecorderQueryProtocol(_remoteData),
				new InrushRecorderQueryProtocol(_remoteData),
				new TransientRecorderQueryProtocol(_remoteData),
				new WaveformRecorderQueryProtocol(_remoteData)
 				 );
		}

		private IEnumerable<IRemoteProtocol> CreateUpdateProtocols()
		{
			// The clear-memory entry is the query type: it re-reads which lists can be cleared; the
			// clear itself is sent by GetClearMemoryProtocols.
			return EnumerableHelper.From<IRemoteProtocol>(
				new AlarmSetupUpdateProtocol(_remoteData),
				new ConnectionSetupUpdateProtocol(_remoteData),
				new ClampSetupUpdateProtocol(_remoteData),
				new ClampNSetupUpdateProtocol(_remoteData),
				new EventSetupUpdateProtocol(_remoteData),
				new ClearMemoryQueryProtocol(_remoteData),
				new SignalingSetupUpdateProtocol(_remoteData),
				new GeneralRecorderUpdateProtocol(_remoteData),
				new InrushRecorderUpdateProtocol(_remoteData),
				new TransientRecorderUpdateProtocol(_remoteData),
				new WaveformRecorderUpdateProtocol(_remoteData)
				);
		} 

		private Dictionary<RecorderType, IEnumerable<IRemoteProtocol>> CreateStartProtocols()
		{
			return new Dictionary<RecorderType, IEnumerable<IRemoteProtocol>>
				       {
				       	{RecorderType.General, EnumerableHelper.From<IRemoteProtocol>(new GeneralRecorderStartProtocol(_remoteData))},
				       	{RecorderType.Inrush, EnumerableHelper.From<IRemoteProtocol>(new InrushRecorderStartProtocol(_remoteData))},
				       	{RecorderType.Transient, EnumerableHelper.From<IRemoteProtocol>(new TransientRecorderStartProtocol(_remoteData))},
				       	{RecorderType.Waveform, EnumerableHelper.From<IRemoteProtocol>(new WaveformRecorderStartProtocol(_remoteData))}
				       };
		}

		public RemoteData RemoteData
		{
			get { return _remoteData; }
		}

		/// <summary>
		/// Returns the same cached sequence each time, so its protocols and their rules are reused
		/// across runs.
		/// </summary>
		public IEnumerable<IRemoteProtocol> GetQueryProtocols()
		{
			return _queryProtocols;
		}

		public IEnumerable<IRemoteProtocol> GetUpdateProtocols()
		{
			return _updateProtocols;
		}

		/// <summary>
		/// A CurrentRecorder outside the four keys makes the dictionary indexer throw
		/// KeyNotFoundException.
		/// </summary>
		public IEnumerable<IRemoteProtocol> GetStartProtocols()
		{
			var recorder = RemoteData.Recorders.CurrentRecorder;
			return _startProtocols[recorder];
		}

		public IEnumerable<IRemoteProtocol> GetStopProtocols()
		{
			return EnumerableHelper.From<IRemoteProtocol>(new RecordersStopProtocol(RemoteData));
		}

		public IEnumerable<IRemoteProtocol> GetTriggerProtocols()
		{
			return EnumerableHelper.From<IRemoteProtocol>(new TriggerSaveScopeProtocol(RemoteData));
		}

		public IEnumerable<IRemoteProtocol> GetRecorderStatusProtocols()
		{
			return EnumerableHelper.From<IRemoteProtocol>(new RecordStatusQueryProtocol(RemoteData));
		}

		/// <summary>
		/// This is the only set here that contains ClearMemoryUpdateProtocol; the update list holds
		/// the query type instead.
		/// </summary>
		public IEnumerable<IRemoteProtocol> GetClearMemoryProtocols()
		{
			return EnumerableHelper.From<IRemoteProtocol>(new ClearMemoryUpdateProtocol(RemoteData));
		}

		public IEnumerable<RecorderType> GetSupportedRecorders()
		{
			return _recorders;
		}
	}
}
