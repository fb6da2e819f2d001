/*
 * Builds and caches the presentation data for one DataNode: time axes, interval measurement sets,
 * long-waveform RMS series and single 1024-sample windows, filtered event and alarm lists, RMS
 * table rows, voltage thresholds and voltage-quality results. Most members of a non-record node
 * hand the request to the view of the node's parent record, so record-level caches are shared by
 * every child beneath it. Caches fill on first read and are dropped by InvalidateCache, which
 * recurses into all child views. A filter mask must be set before the matching list getter runs,
 * because each getter rebuilds only when the mask differs from the one its cached list used.
 * Voltage-quality results come from a thread-pool calculation that callers poll; state shared with
 * the worker is guarded by one lock.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Threading;
using System.Linq;
using Elsalix.PowerView.PQ;
using Elsalix.PowerView.Common;
using Predicate = System.Predicate<Elsalix.PowerView.PQ.QuantityInfo>;
using Elsalix.PowerView.Instrument;
using RecordInfo = Elsalix.PowerView.Presentation.RecordInfo;

namespace Elsalix.PowerView.Presentation
{
	public class DataNodeView : IDataNodeView
	{
		private DataNode dataNode = null;

		/// <summary>
		/// Lazy caches. Each stays null until its getter first runs, and only InvalidateCache(true)
		/// resets it to null. A getter whose builder returns early leaves its field null and tries
		/// again on the next read.
		/// </summary>
		private TimeMeasurement _timeData;
		private MultipleIntervals _multipleIntervals;
		private MultipleIntervals _longWaveformSignals;
		private TimeMeasurement _longWfTimeMeasurement;
		private MultipleIntervals _singleWindow;
		private TimeMeasurement _singleWindowTime;

		/// <summary>
		/// Event filtering uses two masks. _eventTypesToFilter is the current exclusion mask, and
		/// _lastEventFilter is the mask the cached list was built with. A mismatch forces a
		/// rebuild.
		/// </summary>
		private BindingList<LocalizedPQEvent> _eventList;
		private EventType _lastEventFilter;
		/// <summary>
		/// A zero mask excludes nothing, so every event is listed until a filter is set.
		/// </summary>
		private EventType _eventTypesToFilter = 0;

		private BindingList<LocalizedPQAlarm> _alarmList;
		private AlarmType _lastAlarmFilter;
		private AlarmType _alarmTypesToFilter = 0;

		/// <summary>
		/// Window number of the cached single window. The value -1 means no window is cached; it
		/// never equals a requested window number, which starts at 0.
		/// </summary>
		private int _windowNo = -1;
		private BindingList<LocalizedRmsSingleRow> _rmsList;
		private IList<IEventThreshold> _valueThresholds;

		/// <summary>
		/// Guards _calculating, _calculated, _results and _voltageQualityCalculator, which the
		/// caller's thread and the thread-pool worker both read and write.
		/// </summary>
		private object _asyncLock = new object();
		
		/// <summary>
		/// _calculating is true while a queued calculation is expected to deliver. _calculated is
		/// true once _results holds a delivered result.
		/// </summary>
		private bool _calculating;
		private bool _calculated;

		private IVoltageQualityCalculator _voltageQualityCalculator;
		private IPQAnalysisResults _results;
		private InternalData _internalData;

		public DataNodeView(DataNode dataNode)
		{
			this.dataNode = dataNode;
			_internalData = new InternalData(this);
		}

		public PQDataSingleRecord ParentRecord
		{
			get
			{
				DataNode parentRecord = dataNode.GetParentRecordNode();
				return parentRecord != null ? parentRecord.ActualData as PQDataSingleRecord : null;
			}
		}

		public DataNodeType DataNodeType
		{
			get { return dataNode.DataNodeType; }
		}

		public DataNodeType ParentRecordDataNodeType
		{
			get
			{
				DataNode parentRecord = dataNode.GetParentRecordNode();
				return parentRecord == null ? DataNodeType.None : parentRecord.DataNodeType;
			}
		}

		public Color DisplayColor
		{
			get { return dataNode.DisplayColor; }
		}

		public TimeMeasurement TimeData
		{
			get 
			{
				if (_timeData == null)
				{
					GetTimeDataCache();
				}
				return _timeData;
			}
		}

		public MultipleIntervals MultipleIntervalsCache
		{
			get
			{
				if (_multipleIntervals == null)
				{
					GetMultipleIntervalsCache();
				}
				return _multipleIntervals;
			}
		}

		public MultipleIntervals GetMultipleIntervals(IntervalType intervalFilter)
		{
			return MultipleIntervalsCache.FilterByIntervalType(intervalFilter);
		}

		/// <summary>
		/// Builds a default MultipleIntervals for a channel node and passes it to the
		/// PresentationModel in event args. Whatever the args hold after the call becomes the
		/// cache. A node whose data is not a PQChannel caches nothing, and MultipleIntervalsCache
		/// then returns null.
		/// </summary>
		private void GetMultipleIntervalsCache()
		{
			Log.WriteLine(this, "Creating MultipleIntervals Cache here");
			PQChannel actualChannel = dataNode.ActualData as PQChannel;
			if (actualChannel == null)
				return;

			MultipleIntervalsEventArgs e = new MultipleIntervalsEventArgs(new MultipleIntervals(actualChannel));
			if ((dataNode.Model as PresentationModel) != null)
				((PresentationModel)dataNode.Model).OnMultipleIntervalsRequested(e);
			// If the model is not a PresentationModel, the default object built above is cached
			// unchanged.
			_multipleIntervals = e.MultipleIntervals;
		}

		/// <summary>
		/// A record node builds its axis from the record's PQTimeAxis. Every other node stores its
		/// parent record view's TimeData instance, so all channels of one record share one time
		/// axis object.
		/// </summary>
		private void GetTimeDataCache()
		{
			if (NodeType.IsNodeTypeRecord(dataNode.DataNodeType))
			{
				PQDataSingleRecord actualRecord = (PQDataSingleRecord)dataNode.ActualData;
				_timeData = new TimeMeasurement(actualRecord.PQTimeAxis);
			}
			else
			{
				_timeData = dataNode.GetParentRecordNode().DataNodeView.TimeData;
			}
		}

		public MultipleIntervals LongWaveformRms
		{
			get 
			{ 
				if (_longWaveformSignals == null)
				{
					GenerateLongWaveformSignals();
				}
				return _longWaveformSignals;
			}
		}

		/// <summary>
		/// Works only for channel nodes of triggered records; otherwise the cache stays null. The
		/// WfCycle samples are cut into sections and the RMS of each section is computed with the
		/// instrument's processing and the measurement's noise correction. The series is then
		/// paired with the record's long-waveform time stamps and wrapped as one AggregatedOther
		/// measurement in a MultipleIntervals tagged LongWaveformRms.
		/// </summary>
		private void GenerateLongWaveformSignals()
		{
			PQChannel pqChannel = dataNode.ActualData as PQChannel;
			if (pqChannel == null || !pqChannel.ParentRecord.ParentPQDataSingleRecord.IsRecordTriggered)
				return;
		   
			PQMeasurement pqMeas = pqChannel.FindMeasurement(IntervalType.WfCycle);
			PQInstrument instrument = pqChannel.ParentRecord.ParentPQDataSingleRecord.PQRecordProperties.ActualInstrumentUsed;  
			float[] signalWf = pqMeas.AsArray;

			// Each long-waveform RMS point covers one 1024-sample section; a trailing partial
			// section is dropped by the integer division. Example: 10,500 samples give 10
			// sections, the last 260 samples unused. A waveform shorter than 1024 samples is one
			// section of its own length.
			int sectionLength = Math.Min(1024, signalWf.Length);
			int waveformCycles =signalWf.Length / sectionLength;
			
			// The array holds one entry per section plus one more. This matches the waveformCycles
			// + 1 time stamps that GenerateLongWaveformTime builds when the time axis has as many
			// entries as the waveform.
			float[] rmsList = new float[waveformCycles + 1];
			IDataProcessing proc = SimpleProcessing.From(instrument);

			for (int i = 0; i < waveformCycles; i++)
			{
				int start = i * sectionLength;
				if (start+sectionLength > signalWf.Length)
				{
					throw new InvalidOperationException("Waveform length not multiple of "+sectionLength);
				}
				float[] sectionWf = new float[sectionLength];
				Array.Copy(signalWf, start, sectionWf, 0, sectionLength);
				rmsList[i] = (float)proc.GetRms(sectionWf, pqMeas.ConversionConstants.NoiseCorrection);
			}
			// The extra last point repeats the final section's value so the series ends flat at
			// the closing time stamp.
			rmsList[rmsList.Length - 1] = rmsList[rmsList.Length - 2];

			PQMeasurement measurement = new PQMeasurement(IntervalType.AggregatedOther, pqMeas.UnitInfo, rmsList);
			// On a channel node, LongWaveformRmsTimeMeasurement delegates to the parent record's
			// view, so the time stamps come from the record.
			ValueMeasurement vm = new ValueMeasurement(measurement, this.LongWaveformRmsTimeMeasurement.ActualDateTime, 
                new ValueMeasurement.PQMeasurementInfo(pqMeas));
			_longWaveformSignals = new MultipleIntervals(pqChannel, new List<ValueMeasurement>(EnumerableHelper.FromSingleItem(vm)), 
                IntervalType.LongWaveformRms);

		}

		public TimeMeasurement LongWaveformRmsTimeMeasurement
		{
			get
			{
				if (_longWfTimeMeasurement == null)
				{
					GenerateLongWaveformTime();
				}
				return _longWfTimeMeasurement;
			}
		}

		/// <summary>
		/// Only a triggered record builds time stamps; an untriggered record leaves the cache null.
		/// Each stamp is the time of the first sample of a section, using the same section rule as
		/// the RMS values. Non-record nodes reuse the parent record view's instance.
		/// </summary>
		private void GenerateLongWaveformTime()
		{
			if (NodeType.IsNodeTypeRecord(dataNode.DataNodeType))
			{
				PQDataSingleRecord actualRecord = (PQDataSingleRecord)dataNode.ActualData;
				if (!actualRecord.IsRecordTriggered)
					return;

				TimeMeasurement tm = this.TimeData;
				DateTime[] tmDates = tm.ActualDateTime;

				// The duration of one waveform is the whole axis span in milliseconds divided by
				// NumberOfConsecutiveWf, read through RecordProperties. Example: a 2000 ms span
				// and 10 consecutive waveforms give 200 ms.
				double wfRecordLengthM = ((tmDates.LastOrDefault()) -
										  (tmDates.FirstOrDefault())).TotalMilliseconds /

										 RecordProperties.NumberOfConsecutiveWf;
				int sectionLength = Math.Min(1024, tmDates.Length);
				int waveformCycles = tmDates.Length/sectionLength;

				DateTime[] signalTime = new DateTime[waveformCycles + 1];

				for (int i = 0; i < waveformCycles; i++)
				{
					int index = i*sectionLength;
					// Example: with 10,500 entries the stamps are taken at indexes 0, 1024, …,
					// 9216.
					signalTime[i] = tmDates[index];
				}
				// The closing stamp is the last section's start plus one waveform duration. It
				// pairs with the repeated last RMS value so the series has an end time.
				signalTime[signalTime.Length - 1] = signalTime[signalTime.Length - 2].AddMilliseconds(wfRecordLengthM);

				_longWfTimeMeasurement = new TimeMeasurement(signalTime, true);
			}
			else
			{
				_longWfTimeMeasurement = dataNode.GetParentRecordNode().DataNodeView.LongWaveformRmsTimeMeasurement;
			}
		}


		/// <summary>
		/// This method and GetSingleLongWaveformWindowTime share one cache keyed by _windowNo.
		/// Asking either one for a new window number regenerates both the samples and the time
		/// stamps.
		/// </summary>
		public MultipleIntervals GetSingleLongWaveformWindow(int windowNo)
		{
			if (windowNo != _windowNo || _singleWindow == null || _singleWindowTime == null)
			{
				GenerateSingleLongWfWindow(windowNo);
			}
			return _singleWindow;
		}

		public TimeMeasurement GetSingleLongWaveformWindowTime(int windowNo)
		{
			if (windowNo != _windowNo || _singleWindow == null || _singleWindowTime == null)
			{
				GenerateSingleLongWfWindow(windowNo);
			}
			return _singleWindowTime;
		}

		/// <summary>
		/// Builds the window from the parent record's time slice first and stops if that slice is
		/// null. It then copies the matching slice of WfCycle samples. Window 0 covers samples
		/// 0–1023 and window 3 covers 3072–4095; a window reaching past the waveform end throws.
		/// </summary>
		private void GenerateSingleLongWfWindow(int windowNo)
		{
			PQChannel pqChannel = dataNode.ActualData as PQChannel;
			
			if (pqChannel == null || !pqChannel.ParentRecord.ParentPQDataSingleRecord.IsRecordTriggered)
				return;

			_singleWindowTime = GenerateSingleLongWfWindowTime(windowNo);
			if (_singleWindowTime == null)
				return;

			PQMeasurement pqMeas = pqChannel.FindMeasurement(IntervalType.WfCycle);  
			float[] waveform = pqMeas.AsArray;

			int sectionLength = Math.Min(1024, waveform.Length);
			float[] wfSection = new float[sectionLength];
			int start = windowNo * sectionLength;
			if (start + sectionLength > waveform.Length)
			{
				throw new InvalidOperationException("Window number out of range");
			}
			Array.Copy(waveform, start, wfSection, 0, sectionLength);
			PQMeasurement measurement = new PQMeasurement(IntervalType.WfCycle, pqMeas.UnitInfo, wfSection);
			ValueMeasurement vm = new ValueMeasurement(measurement, _singleWindowTime.ActualDateTime,
                new ValueMeasurement.PQMeasurementInfo(pqMeas));
			_singleWindow = new MultipleIntervals(pqChannel, new List<ValueMeasurement>(EnumerableHelper.FromSingleItem(vm)),
                IntervalType.LongWaveformRms);
			// The window number is recorded last, so a failed or early-returning build leaves the
			// previous key. The next call then tries again.
			_windowNo = windowNo;
		}

		/// <summary>
		/// On a record node, copies the time stamps of section windowNo and passes them with the
		/// record's first time stamp. Array.Copy throws ArgumentException if the slice runs past
		/// the axis. Other nodes call this method on the parent record's view.
		/// </summary>
		private TimeMeasurement GenerateSingleLongWfWindowTime(int windowNo)
		{
			if (NodeType.IsNodeTypeRecord(dataNode.DataNodeType))
			{
				PQDataSingleRecord actualRecord = (PQDataSingleRecord)dataNode.ActualData;
				if (!actualRecord.IsRecordTriggered)
					return null;

				TimeMeasurement tm = this.TimeData;
				DateTime[] tmDates = tm.ActualDateTime;
				
				int sectionLength = Math.Min(1024, tmDates.Length);
				DateTime[] times = new DateTime[sectionLength];
				int start = windowNo * sectionLength;

				Array.Copy(tmDates, start, times, 0, sectionLength);						
				return new TimeMeasurement(times, tmDates[0], true);
			}
			else
			{
				return dataNode.GetParentRecordNode().DataNodeView.GenerateSingleLongWfWindowTime(windowNo);
			}
		}

		/// <summary>
		/// Creates a new properties object on every read, choosing the class from the data's
		/// PQType. Data that is not ITypeInfo falls back to the parent record's properties.
		/// Unsupported types, and objects whose IsValidData is false, yield null.
		/// </summary>
		public GlobalizedProperties GlobalizedProperties
		{
			get
			{
				if (dataNode == null)
					return null;
				ITypeInfo actualData = dataNode.ActualData as ITypeInfo;
				if (actualData == null)
				{
					// Return prop view for parent record if present
					DataNode parentRecord = dataNode.GetParentRecordNode();
					if (parentRecord != null) 
						return parentRecord.DataNodeView.GlobalizedProperties;
					return null;
				}
				GlobalizedProperties gp = null;
				switch (actualData.PQType)
				{
					case PQType.PQSite:
						gp = new SiteProperties(actualData);
						break;
					case PQType.PQSubSite:
						gp = new SubSiteProperties(actualData);
						break;
					// A record's node holds the PQDataSingleRecord that RecordProperties reads.
					case PQType.PQDataSingleRecord:
					case PQType.PQRecord:
						gp = new RecordProperties(actualData);
						break;
					case PQType.PQChannel:
                        PQChannel ch = actualData as PQChannel;
					    if (ch != null)
					    {
                            // Current channels get CurrentChannelProperties; every other quantity
                            // type gets ChannelProperties.
                            if (ch.QuantityInfo.QuantityType == QuantityType.Current)
                            {
                                gp = new CurrentChannelProperties(actualData);
                            }
                            else
                            {
                                gp = new ChannelProperties(actualData);
                            }
					    }
					    break;
					case PQType.PQEvent:
						gp = new EventGroupProperties(actualData);
						break;
					case PQType.PQInstrument:
						gp = new InstrumentProperties(actualData);
						break;
                    case PQType.ViewSnapshot :
                        gp = new ViewSnapshotProperties(actualData as ViewSnapshot);
                        break;
					default:
						return null; // Unsupported properties view
				}
				if (gp != null && gp.IsValidData())
					return gp;
				return null;
			}
		}

		/// <summary>
		/// Stores the mask on this view and, for a non-record node, on the parent record view too.
		/// A child's GetEventList delegates to the record, which then sees the new mask. No list is
		/// cleared here; the getter detects the change by comparing masks.
		/// </summary>
		public void SetEventFilter(EventType eventTypesToFilter)
		{
			_eventTypesToFilter = eventTypesToFilter;
			if (NodeType.IsNodeTypeRecord(dataNode.DataNodeType))
				return;
			else
			{
				DataNode parentRecord = dataNode.GetParentRecordNode();
				if (parentRecord != null)
					parentRecord.DataNodeView.SetEventFilter(eventTypesToFilter);
				return;
			}
		}

		/// <summary>
		/// Returns the cached list while the mask is unchanged. Otherwise it rebuilds by node kind.
		/// A PQEvent node lists its sub-events, wrapped for VoltScanner instruments. A record lists
		/// one multiphase entry per event group. Other nodes return the parent record's list. Null
		/// results when a record has no PQRecord or a node has no record.
		/// </summary>
		public BindingList<LocalizedPQEvent> GetEventList()
		{
			if (_eventList != null && _lastEventFilter == _eventTypesToFilter)
				return _eventList;

			// The mask is stored before building. A node that only delegates keeps _eventList
			// null, so it delegates again on every call.
			_lastEventFilter = _eventTypesToFilter;
			bool isVoltageScanner = ParentRecord != null && ParentRecord.PQRecordProperties.ActualInstrumentUsed.Family == Family.VoltScanner;
			if (dataNode.ActualData is PQEvent) // it is PQ330_SubEvent
			{
				_eventList = new BindingList<LocalizedPQEvent>();
				
				PQEvent eventGroup = (PQEvent)dataNode.ActualData;
				foreach (PQEvent subEvent in eventGroup.SubEvents)
				{
				  // An event is kept only when its Type shares no bit with the mask. Example: with
				  // a mask of Dip|Swell, a dip is dropped; with a mask of 0, every sub-event is
				  // kept.
				  if ((_eventTypesToFilter & subEvent.Type) == 0)
				  {
					  if (isVoltageScanner)
					  {
						  _eventList.Add(new LocalizedVoltScannerEvent(subEvent));
					  }
					  else
					  {
						  _eventList.Add(new LocalizedPQEvent(subEvent));
					  }
				  }
				}	
				return _eventList;
			}
			else if (NodeType.IsNodeTypeRecord(dataNode.DataNodeType)) // it is a PQDataSingleRecord
			{
				if (dataNode != null)
				{
					PQDataSingleRecord actualRecord = (PQDataSingleRecord) dataNode.ActualData;
					if (actualRecord.PQRecord != null)
					{
						_eventList = new BindingList<LocalizedPQEvent>();
						foreach (PQEvent eventGroup in actualRecord.PQRecord.PQEventGroups)
						{
							if ((_eventTypesToFilter & eventGroup.Type) == 0)
							{
								_eventList.Add(new LocalizedPQMultiphaseEvent(eventGroup));
							}
						}
						return _eventList;
					}
				}
			}
			else
			{
				DataNode parentRecord = dataNode.GetParentRecordNode();
				if (parentRecord != null)
				{
					return parentRecord.DataNodeView.GetEventList();
				}
			}
			return null;
		}

		/// <summary>
		/// Uses the same pattern as SetEventFilter. The mask is also pushed to the parent record
		/// view, which owns the alarm list that children delegate to.
		/// </summary>
		public void SetAlarmFilter(AlarmType alarmTypesToFilter)
		{
            _alarmTypesToFilter = alarmTypesToFilter;
			if (NodeType.IsNodeTypeRecord(dataNode.DataNodeType))
				return;
			else
			{
				DataNode parentRecord = dataNode.GetParentRecordNode();
				if (parentRecord != null)
					parentRecord.DataNodeView.SetAlarmFilter(alarmTypesToFilter);
				return;
			}
		}

		public BindingList<LocalizedPQAlarm> GetAlarmList()
		{
			if (_alarmList != null && _lastAlarmFilter == _alarmTypesToFilter)
				return _alarmList;
			
			_lastAlarmFilter = _alarmTypesToFilter;
			// Only a record caches its own list; other nodes return their parent record's list
			// each time, and a record without PQRecord returns null.
			if (NodeType.IsNodeTypeRecord(dataNode.DataNodeType)) // it is a PQDataSingleRecord
			{
				
				PQDataSingleRecord actualRecord = (PQDataSingleRecord) dataNode.ActualData;
				if (actualRecord.PQRecord != null)
				{
					_alarmList = new BindingList<LocalizedPQAlarm>();
                    foreach (PQAlarm alarm in actualRecord.PQRecord.PQAlarms)
					{
						// An alarm is listed only if its Type has no bit in common with the
						// exclusion mask.
						if ((_alarmTypesToFilter & alarm.Type) == 0)
						{
							_alarmList.Add(new LocalizedPQAlarm(alarm));
						}
					}
					return _alarmList;
				}
			}
			else
			{
				DataNode parentRecord = dataNode.GetParentRecordNode();
				if (parentRecord != null)
				{
					return parentRecord.DataNodeView.GetAlarmList();
				}
			}
			return null;
		}

		/// <summary>
		/// A record builds its rows once from PQRecord scalars through ViewTransform. The filters
		/// never affect this list; only InvalidateCache drops it.
		/// </summary>
		public BindingList<LocalizedRmsSingleRow> RmsList
		{
			get
			{
				// Cache in dataNodeView so all open presentations use the same data unless we update
				if (_rmsList != null)  return _rmsList; 

				// Get the actual data
				if (NodeType.IsNodeTypeRecord(dataNode.DataNodeType)) // it is a PQDataSingleRecord
				{
					_rmsList = new BindingList<LocalizedRmsSingleRow>();

					PQDataSingleRecord actualRecord = dataNode.ActualData as PQDataSingleRecord;
					if (actualRecord.PQRecord == null)
						return null;
					_rmsList = new ViewTransform().GetTableRows(actualRecord.PQRecord.GetScalars());
					return _rmsList;
				}
				else
				{
					DataNode parentRecord = dataNode.GetParentRecordNode();
					// A non-record node delegates only when its parent is a waveform record; under
					// any other record it gets null.
					if (parentRecord != null && NodeType.IsNodeTypeRecordWf(parentRecord.DataNodeType))
					{
						return parentRecord.DataNodeView.RmsList;
					}
				}
				return null;
			}
		}
		
        /// <summary>
        /// Available only to nodes whose parent record is an IP record. The provider comes from
        /// CriteriaProviderFactory's get-or-create call for that record.
        /// </summary>
        public IPQCriteriaProvider PQCriteriaProvider
    	{
    		get 
    		{
                DataNode record = dataNode.GetParentRecordNode();
                if (record == null || !NodeType.IsNodeTypeRecordIp(record.DataNodeType))
                    return null;

                PQDataSingleRecord rec = record.ActualData as PQDataSingleRecord;
    			return CriteriaProviderFactory.GetOrCreateCriteriaProvider(rec);
    		}
    	}


		/// <summary>
		/// Nothing in this class resets _valueThresholds; InvalidateCache leaves it alone. The
		/// first result, empty or filled, is therefore kept for the view's lifetime.
		/// </summary>
		public IList<IEventThreshold> ValueThresholds
		{
			get
			{
				// Cache so dip/swell/interrupts thresholds are available on PresentationModel

				if (_valueThresholds != null) 
					return _valueThresholds; 

				// Create list to return
				_valueThresholds = new List<IEventThreshold>();

				// Check that we have voltage dips and information to calculate threholds
				DataNode record = dataNode.GetParentRecordNode();
				// Thresholds are built only for voltage nodes under a non-waveform record that has
				// at least one event group.
				if (dataNode.QuantityType != QuantityType.Voltage || 
					record == null || 
					NodeType.IsNodeTypeRecordWf(record.DataNodeType))
					return _valueThresholds;

				PQDataSingleRecord rec = (PQDataSingleRecord)record.ActualData;

				if (rec.PQRecord.PQEventGroups.Count ==0)
					return _valueThresholds;

				// Create return list
				var nominalVoltage = rec.PQRecordProperties.ActualSettingsUsed.NominalVoltage;
				// Dip and swell lie below and above nominal by their percentages; interruption is
				// a plain percentage of nominal. With floating-point settings, nominal 230, dip
				// 10, swell 10 and interrupt 5 give 207, 253 and 11.5.
				var dipThreshold = (100 - rec.PQRecordProperties.ActualSettingsUsed.DipPercentage) / 100 * nominalVoltage; // dip percentage is percent of nominal
				var swellThreshold = (100+rec.PQRecordProperties.ActualSettingsUsed.SwellPercentage)/100*nominalVoltage;		
				var interruptThreshold = rec.PQRecordProperties.ActualSettingsUsed.InterruptPercentage / 100 * nominalVoltage;
				
				// A zero nominal, a zero dip percentage or coinciding dip and swell thresholds
				// leave the cached list empty.
				if (rec.PQRecordProperties.ActualSettingsUsed.NominalVoltage == 0 
					|| rec.PQRecordProperties.ActualSettingsUsed.DipPercentage ==0
					|| dipThreshold == swellThreshold)
					return _valueThresholds;

				_valueThresholds.Add(new LocalizedEventThreshold(QuantityType.Voltage, EventType.Dip, dipThreshold));
				_valueThresholds.Add(new LocalizedEventThreshold(QuantityType.Voltage, EventType.Swell, swellThreshold));
                _valueThresholds.Add(new LocalizedEventThreshold(QuantityType.Voltage, EventType.Interruption, interruptThreshold));

				return _valueThresholds;

			}
		}
		/// <summary>
		/// After Batch Analysis a record may have changed, so cache must be cleared
		/// or calculations based on cached data will give different results for
		/// the same record simply caused because outputs have been reused
		/// </summary>
		public void ClearVoltageQualityResults()
		{
			DataNode parentRecordNode;
			// A non-record node clears its parent record's results, since only the record holds
			// them.
			if (!NodeType.IsNodeTypeRecord(this.dataNode.DataNodeType))
			{
				parentRecordNode = this.dataNode.GetParentRecordNode();
				if (parentRecordNode != null)
				{
					parentRecordNode.DataNodeView.ClearVoltageQualityResults();
				}
				return;
			}

			// Dropping _calculating also lets the next GetVoltageQualityResults call queue a new
			// calculation at once, even while an older worker is still running.
			lock (_asyncLock)
			{
				_calculating = false;
				_calculated = false;
				_results = null;
			}	
		}

		/// <summary>
		/// Callers poll this method. It returns null until a queued calculation has stored results,
		/// and the stored results afterwards. A non-record node asks its parent record, or returns
		/// null without one. Only a record node queues work, with at most one calculation
		/// outstanding per record.
		/// </summary>
		public IPQAnalysisResults GetVoltageQualityResults(IVoltageQualityCalculator calculator)
		{
			DataNode parentRecordNode;
			if (!NodeType.IsNodeTypeRecord(this.dataNode.DataNodeType))
			{
				parentRecordNode = this.dataNode.GetParentRecordNode();
				if (parentRecordNode == null)
				{
					return null;
				}
				return parentRecordNode.DataNodeView.GetVoltageQualityResults(calculator);
			}

			lock (_asyncLock)
			{
				if (_calculated)
				{
					if (_results != null)
					{
						return _results;
					}
					// A finished calculation that produced null is treated as not calculated, so a
					// new one is queued below.
					_calculated = false;
				}

				if (!_calculating)
				{
					// The calculator is handed to the worker thread and stored as the latest request's;
					// if a calculation is already running, a calculator passed now is ignored.
					this._voltageQualityCalculator = calculator;
					_calculating = true;
					_calculated = false;
					ThreadPool.QueueUserWorkItem(CalculateVoltageQualityResults, calculator);
				}
			}

			return null;
		}

		public RecordInfo RecordInfo
		{
			get
			{
				var actualData = this.dataNode.GetParentRecordNode();
				if (actualData == null)
				{
					return null;
				}
				return RecordInfo.From(actualData.ActualData as PQDataSingleRecord);
			}
		}

		/// <summary>
		/// Do calculations on a thread, in the order of the QueueUserWorkItem called.
		/// </summary>
		private void CalculateVoltageQualityResults(object state)
		{
			IPQAnalysisResults results;
			// The state is reset at the start so a stale result is never returned while this run
			// is in progress.
			lock (_asyncLock)
			{
				_calculating = true;
				_calculated = false;
				_results = null;
			}

			if (!NodeType.IsNodeTypeRecord(this.dataNode.DataNodeType))
			{
				_calculating = false;
				return;
			}

			// The calculation runs outside the lock, so callers polling GetVoltageQualityResults
			// are not blocked while it runs.
			results = ((IVoltageQualityCalculator)state).CalculateResults();

			// Results are stored only if nothing cleared _calculating and no later request replaced
			// the calculator while the calculation ran, so a clear during a running calculation
			// discards its output.
			lock (_asyncLock)
			{
				// The comparison is by reference against the calculator this run was given.
				if (_calculating && _voltageQualityCalculator == state)
				{
					_calculating = false;
					_calculated = true;
					_results = results; 
				}
			}
		}	

		public IPQSimpleProperties SimpleProperties
		{
			get
			{
				if (dataNode == null)
					return null;
				return (dataNode as IPQSimpleProperties);
			}
		}

		/// <summary>
		/// Uses the light form: this node's own lazily built time and window objects survive, while
		/// all child views are fully reset.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0"),
		 SuppressMessage("Microsoft.Design", "CA1033:InternalMembersShouldNotBeVisibleToDerivedTypes")]
		public void InvalidateCache()
		{
			InvalidateCache(false);
		}

		/// <summary>
		/// Always tells the interval cache to invalidate itself and drops the event, alarm and RMS
		/// lists. Every child view is invalidated with setToNull true, so the whole subtree loses
		/// its lazy caches. With setToNull false, this node keeps its time axes, window caches and
		/// interval object. Voltage-quality results and value thresholds are not touched.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0"),
		 SuppressMessage("Microsoft.Design", "CA1033:InternalMembersShouldNotBeVisibleToDerivedTypes")]
		public void InvalidateCache(bool setToNull)
		{
			if (_multipleIntervals != null)
				_multipleIntervals.InvalidateCache();

			foreach (DataNode childNode in dataNode.GetAllChildren())
			{
				childNode.DataNodeView.InvalidateCache(true);
			}

			if (setToNull)
			{
				_multipleIntervals = null;
				_timeData = null;
				_longWfTimeMeasurement = null;
				_longWaveformSignals = null;
				_singleWindow = null;
				_singleWindowTime = null;
				_windowNo = -1;
			}

			_eventList = null;
			_alarmList = null;
			_rmsList = null;
		}

		/// <summary>
		/// Drops every lazy cache on this node as well as on the subtree.
		/// </summary>
		[SuppressMessage("Microsoft.Naming", 
			"CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "cache"),
		SuppressMessage("Microsoft.Design", "CA1033:InternalMembersShouldNotBeVisibleToDerivedTypes")]
		public void InvalidateCacheFull()
		{
			InvalidateCache(true);
		}

		/// <summary>
		/// Casts the parent record node's data directly, so a node without a parent record throws
		/// here.
		/// </summary>
		public PQRecordProperties RecordProperties
		{
			[SuppressMessage("Microsoft.Design", "CA1033:InternalMembersShouldNotBeVisibleToDerivedTypes")]
			get { return ((PQDataSingleRecord)dataNode.GetParentRecordNode().ActualData).PQRecordProperties; }
		}

		/// <summary>
		/// When hiding neutrals, an item is dropped only if its PhaseType is not Phase and its
		/// PhaseNumber is 0. Any item that is a phase, or has a nonzero phase number, is kept.
		/// </summary>
		public IEnumerable<VectorValue> GetVectors(bool hideNeutralChannels)
		{
			PQRecord record = ((PQDataSingleRecord)dataNode.GetParentRecordNode().ActualData).PQRecord;
            if (hideNeutralChannels)
                return record.GetVectorsByCriteria(q => q.PhaseType == PhaseType.Phase || q.PhaseNumber != 0);
			else
				return record.GetVectors();
		}
		public IEnumerable<ScalarValue> GetScalars(bool hideNeutralChannels)
		{
            PQRecord record = ((PQDataSingleRecord)dataNode.GetParentRecordNode().ActualData).PQRecord;
			if (hideNeutralChannels)
                return record.GetScalarsByCriteria(q => q.PhaseType == PhaseType.Phase || q.PhaseNumber != 0);
			else
				return record.GetScalars();
		}

		/// <summary>
		/// An iterator: checked nodes are read only when the result is enumerated, so it reflects
		/// the state at that moment.
		/// </summary>
		public IEnumerable<IDataNodeView> GetSelectedChildViews()
		{
			foreach (DataNode node in dataNode.GetCheckedNodes())
			{
				yield return node.DataNodeView;
			}
		}

		public IDataNodeView GetParentRecordView()
		{
			if (dataNode == null)
				return null;
			DataNode recordNode = dataNode.GetParentRecordNode();
			if (recordNode == null)
				return null;
			return recordNode.DataNodeView;
		}


		public bool IsRecordWaveformSnapshot
		{
			get
			{
				DataNode recordNode = dataNode.GetParentRecordNode();
				if (recordNode == null)
					return false;
				return NodeType.IsNodeTypeRecordWf(recordNode.DataNodeType);
			}
		}

		public string Text
		{
			get { return dataNode.Text; }
		}

		internal InternalData Internal
		{
			get { return _internalData; }
		}

		public IEnumerable<IDataNodeView> GetAllChildViews()
		{
			foreach (DataNode node in dataNode.GetAllChildren())
			{
				yield return node.DataNodeView;
			}
		}

		/// <summary>
		/// A RecordWaveform node gets the waveform template. A node type whose value has bit 512 or
		/// 1024 set (mask 1536) gets the IP template with every "fff" widened to "ffffff", showing
		/// millionths of a second in .NET format strings. All other types get the plain IP
		/// template.
		/// </summary>
		public string GetTimeFormat()
		{
            if (this.DataNodeType == DataNodeType.RecordWaveform)
            {
			    return Localization.GetWaveformTimeDataTemplate();
            }
            if (((long)this.DataNodeType & 1536L) > 0)
            {
                return Localization.GetIpTimeDataTemplate().Replace("fff", "ffffff");
            }
            return Localization.GetIpTimeDataTemplate();
		}

		/// <summary>
		/// This class has been created to reduce the difference between DataNodeView
		/// and the now obsolete PowerView_GUI_DotNET.DataNodeView
		/// </summary>
		[SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses",
			 Justification = "This is an inner implementation class")]
		internal class InternalData
		{
			private readonly DataNodeView _parent;

			public InternalData(DataNodeView parent)
			{
				_parent = parent;
			}

			/// <summary>
			/// Reads the node's data on each access; nothing is cached here.
			/// </summary>
			internal object ActualData
			{
				get { return _parent.dataNode.ActualData; }
			}
		}
	}
}
