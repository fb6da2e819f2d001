/*
 * Turns bytes from the instrument's receive buffer into record list entries and complete power
 * quality records by running a state machine. Each call to SingleStateTransition dispatches on
 * State to one handler, which tries to parse one native structure from parserStructs. On success
 * the handler moves State on; otherwise it leaves State as it was, so the next call runs the same
 * handler again. A record list request fills pqIntermediateDataList with one IntermediateData per
 * entry. A record request then takes the entry at stateData.currentRecordNo, branches by record
 * type into IP, waveform, EN50160 or event parsing, and ends with REC_END, a CRC check and a
 * PQData raised through OnRecordDownloaded. Handlers share the running CRC, the remaining length
 * and the channel, sample and event counters through stateData.
 */
#region using

using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using Elsalix.PowerView.Connections;
using Elsalix.PowerView.PQ;
using Elsalix.PowerView.Common;

#endregion

namespace Elsalix.PowerView.Instrument
{
    /// <summary>
    /// Parser that handles native data parsing for 91+/92+/93+ instrument types.
    /// Subclasses are responsible for specific differences in the way the data
    /// is parsed between these similiar instruments.
    /// All communication properties are taken from the supplied port parameters
    /// </summary>
    class PQ92Parser : Parser
    {
        /// <summary>
        /// Creates a new parser instance that uses the supplied properties
        /// </summary>
        /// <param name="instProperties">Properties with settings that depend on the instrument types.</param>
        /// <param name="port">Port with the set of properties that should be used for communication with the connected instrument.</param>
        public PQ92Parser(InstrumentProperties instProperties, PortWrapper port) : base(instProperties, port)
        {
        }

        /// <summary>
        /// Creates the native structure definitions used by this instrument type.
        /// </summary>
        protected override void InitializeNativeData()
        {
            // Every NativeData structure parsed below comes from parserStructs, so it has to be
            // assigned before any transition handler runs.
            parserStructs = new PQ92Structs();
        }

        /// <summary>
        /// Does a single logical transition from one state to another one.
        /// </summary>
        protected override void SingleStateTransition()
        {
            // Some states share a handler. The single entry list start reuses the full list start.
            // Each "single IP received" state returns to its header handler so that the next IP
            // value is parsed the same way. Any state not listed here makes the call do nothing.
            switch (State)
            {
                // have all the details - size, quant. count of all items, start the collection
                case ParserState.RecordListRequestStarted:
                case ParserState.RecordListSingleEntryRequestStarted:
                    TransitionRecordListRequestStarted();
                    break;
                // RecordList length is known, try to get REC_ENTRY structure (record descriptor)
                case ParserState.RecordListRequestLengthInfoReceived:
                    TransitionRecordListRequestLengthInfoReceived();
                    break;
                // REC_ENTRY structure collected, get REC_SPEC to complete a single data entry
                // and repeat for all records
                case ParserState.RecordListRecEntryWithoutRecSpecReceived:
                    TransitionRecordListRecEntryWithoutRecSpecReceived();
                    break;
                // RecordList data collection complete... now get the end of record list structure
                // and then return a ParserResult for one of thte requests
                case ParserState.RecordListRequestDataReceived:
                    TransitionRecordListRequestDataReceived();
                    break;
                case ParserState.RecordRequestStarted:
                    TransitionRecordRequestStarted();
                    break;
                case ParserState.RecordRequestLengthInfoReceived:
                    TransitionRecordRequestLengthInfoReceived();
                    break;
                case ParserState.RecordIPsmpStarted:
                    TransitionRecordIPsmpStarted();
                    break;
                case ParserState.RecordIPstdStarted:
                    TransitionRecordIPstdStarted();
                    break;
                case ParserState.RecordIPextStarted:
                    TransitionRecordIPextStarted();
                    break;
                case ParserState.RecordIPstdHeaderReceived:
                case ParserState.RecordIPsingleStdIpReceived:
                    TransitionRecordIPstdHeaderReceived();
                    break;
                case ParserState.RecordIPsimpleIpAllReceived:
                    TransitionRecordIPsimpleIpAllReceived();
                    break;
                case ParserState.RecordIPextHeaderReceived:
                case ParserState.RecordIPsingleExtIpReceived:
                    TransitionRecordIPextHeaderReceived();
                    break;
                case ParserState.RecordWaveformStarted:
                    TransitionRecordWaveformStarted();
                    break;
                case ParserState.RecordWaveformHeaderReceived:
                    TransitionRecordWaveformHeaderReceived();
                    break;
                case ParserState.RecordWaveLastChannelReceived:
                    TransitionRecordWaveLastChannelReceived();
                    break;
                case ParserState.RecordTriggeredWaveformStarted:
                    TransitionRecordTriggeredWaveformStarted();
                    break;
                case ParserState.RecordTriggeredWaveformHeaderReceived:
                    TransitionRecordTriggeredWaveformHeaderReceived();
                    break;
                case ParserState.RecordTriggeredWaveLastChannelReceived:
                    TransitionRecordTriggeredWaveLastChannelReceived();
                    break;
                case ParserState.RecordIPEN50160Started:
                    TransitionRecordIPEN50160Started();
                    break;
                case ParserState.RecordIPEN50160HeaderReceived:
                case ParserState.RecordIPEN50160SingleIpReceived:
                    TransitionRecordIPEN50160HeaderReceived();
                    break;
                case ParserState.RecordVoltageEventsStarted:
                    TransitionRecordVoltageEventsStarted();
                    break;
                case ParserState.RecordVoltageAlarmsStarted:
                    TransitionRecordVoltageAlarmsStarted();
                    break;
                case ParserState.RecordRequestAllDataReceived:
                    TransitionRecordRequestAllDataReceived();
                    break;
                case ParserState.FlashDownloadStarted:
                    TransitionFlashDownloadStarted();
                    break;
                case ParserState.FlashDownloadFinished:
                    TransitionFlashDownloadFinished();
                    break;
            }
        }

        /// <summary>
        /// Checks periodically until the supplied condition is true or the supplied time passes.
        /// </summary>
        /// <param name="condition">Condition to test for, can be a compound expression.</param>
        /// <param name="timeoutMs">Timeout in milliseconds</param>
        /// <returns>True when the condition was met before the timeout.</returns>
        protected bool IsTrueWithTimeout(Func<bool> condition, int timeoutMs)
        {
            // The timeout becomes a count of 50 ms polls by integer division. For example, 1000 ms
            // gives 20 checks and 120 ms gives 2, while anything under 50 ms gives 0 checks and an
            // immediate false.
            int waitChunkMs = 50;
            int totalChunks = 0;
            timeoutMs = timeoutMs / waitChunkMs;

            // Waiting also stops as soon as the parser reaches Idle or Error, and then returns
            // false. With a 20-poll budget the post-increment lets the condition be evaluated at
            // most 20 times.
            while (State != ParserState.Idle && State != ParserState.Error && totalChunks++ < timeoutMs)
            {
                try
                {
                    // The condition is re-evaluated on each poll, so a compound expression sees
                    // fresh parser state every 50 ms.
                    if (condition())
                    {
                        return true;
                    }
                }
                catch (Exception e)
                {
                    // An exception from the condition is logged and ends the wait with false
                    // instead of propagating to the caller.
                    Log.WriteLine("Exception while waiting for condition");
                    Log.WriteException(this, e);
                    return false;
                }
                Thread.Sleep(waitChunkMs);
            }

            return false;
        }

        /// <summary>
        /// Default for the triggered waveform states. A subclass for an instrument that records
        /// triggered waveforms has to override all three of these handlers. Otherwise the state
        /// chosen for triggered records in TransitionRecordRequestLengthInfoReceived throws here.
        /// </summary>
        protected virtual void TransitionRecordTriggeredWaveformStarted()
        {
            throw new NotImplementedException("Triggered waveform not implemented for this instrument type");
        }

        protected virtual void TransitionRecordTriggeredWaveformHeaderReceived()
        {
            throw new NotImplementedException("Triggered waveform not implemented for this instrument type");
        }

        protected virtual void TransitionRecordTriggeredWaveLastChannelReceived()
        {
            throw new NotImplementedException("Triggered waveform not implemented for this instrument type");
        }

        /// <summary>
        /// Flash download states throw here too, unless a subclass overrides both handlers.
        /// </summary>
        protected virtual void TransitionFlashDownloadFinished()
        {
            throw new NotImplementedException("Flash download not implemented for this instrument type");
        }

        protected virtual void TransitionFlashDownloadStarted()
        {
            throw new NotImplementedException("Flash download not implemented for this instrument type");
        }

        # region RecordList request transition handlers

        /// <summary>
        /// Until the connection reports the length info, this returns without changing State, so
        /// the same handler is tried again on the next transition.
        /// </summary>
        protected virtual void TransitionRecordListRequestStarted()
        {
            if (LengthInfoReceived)
            {
                // The total payload length comes from the connection for list requests, while
                // record requests take it from the entry's TotalRecordSize.
                stateData.remainingDataLength = instrumentConnection.ExpectedDataOrBlockLength;
                stateData.totalExpectedData = stateData.remainingDataLength;

                ushort singleRecordListItemLength = parserStructs.GetSingleRecordListItemLength();
                // The item count is the whole number of fixed-size list items in the payload. For
                // example, 300 bytes with a 100-byte item gives 3 items. A 310-byte payload also
                // gives 3, and then fails the multiple check below.
                int calculatedExpectedNumberOfItems = (int)(stateData.remainingDataLength / singleRecordListItemLength);

                Log.DebugWriteLine(this, String.Format(
                    "ReceivedDataLength={0}, SingleEntrySize={1}, CalculatedNumberOfItems={2}",
                     stateData.remainingDataLength, singleRecordListItemLength, stateData.expectedNumberOfItems));

                // validate that the received data is a multiple of expected REC_SPEC size
                if ((calculatedExpectedNumberOfItems * singleRecordListItemLength) != stateData.remainingDataLength)
                {
                    // After the error event is raised, execution still falls through and sets up
                    // the list with the truncated item count.
                    Log.DebugWriteLine(this, "Record List Request Parsing Error! ReceivedDataLength is not a multiple of expected SingleEntrySize");
                    OnParsingError(new ParsingErrorEventArgs(ParsingErrorEventArgs.ErrorType.InvalidDataLength));
                }

                // make more meters parse (new records found, the list is longer now)
                if (State == ParserState.RecordListRequestStarted)
                {
                    // A full list request restarts from record 0 with a fresh CRC and the newly
                    // computed count.
                    stateData.expectedNumberOfItems = calculatedExpectedNumberOfItems;
                    stateData.currentRecordNo = 0;
                    stateData.calculatedCRC = 0;
                }
                else if (State == ParserState.RecordListSingleEntryRequestStarted)
                {
                    // A single entry request only resets the CRC. It keeps the currentRecordNo and
                    // expectedNumberOfItems already in stateData, so parsing continues from that
                    // index up to that count.
                    stateData.calculatedCRC = 0;
                }

                // A full list request rebuilds the array at the current expected count. A single
                // entry request keeps the entries parsed by earlier list passes, growing the array
                // when the requested entry lies beyond it.
                if (State == ParserState.RecordListRequestStarted || pqIntermediateDataList == null)
                {
                    pqIntermediateDataList = new IntermediateData[stateData.expectedNumberOfItems];
                }
                else if (pqIntermediateDataList.Length < stateData.expectedNumberOfItems)
                {
                    // Array.Resize keeps the existing entries and appends null slots. The
                    // REC_ENTRY step creates an IntermediateData for a slot only when it is still
                    // null.
                    Array.Resize(ref pqIntermediateDataList, stateData.expectedNumberOfItems);
                }
                // From here the list is parsed as REC_ENTRY/REC_SPEC pairs, one pair per record.
                State = ParserState.RecordListRequestLengthInfoReceived;
            }
        }

        protected virtual void TransitionRecordListRequestLengthInfoReceived()
        {
            // The loop runs as a state cycle: REC_ENTRY, REC_SPEC, increment currentRecordNo,
            // repeat. With 3 items the states alternate for records 0, 1 and 2, and once
            // currentRecordNo reaches 3 the list moves on to the CRC check.
            if (stateData.currentRecordNo < stateData.expectedNumberOfItems)
            {
                NativeData recEntry = parserStructs.GetRecEntry();

                // An existing entry object is reused, so a single entry request updates the same
                // IntermediateData that earlier list passes returned.
                if (pqIntermediateDataList[stateData.currentRecordNo] == null)
                {
                    pqIntermediateDataList[stateData.currentRecordNo] = new IntermediateData();
                }
                // pqIntermediateData points at the list slot itself, so whatever REC_ENTRY fills
                // in lands directly in pqIntermediateDataList.
                pqIntermediateData = pqIntermediateDataList[stateData.currentRecordNo];

                // will go in RecordListRecEntryWithoutRecSpecReceived state if successful
                ParserResult parserResult = recEntry.GetParserResult(ParserExceptionHandling.ThrowAllExceptions,
                    receiveBuffer, stateData, pqIntermediateData);

                // Any result other than Success leaves State and currentRecordNo unchanged, so the
                // same REC_ENTRY is tried again on the next call.
                if (parserResult == ParserResult.Success)
                {
                    State = ParserState.RecordListRecEntryWithoutRecSpecReceived;
                    Log.DebugWriteLine(this, String.Format("Successfully parsed REC_ENTRY for rec. {0}", stateData.currentRecordNo));
                }
            }
            else
            {
                Log.WriteLine(this, "Record list parsed completely");
                State = ParserState.RecordListRequestDataReceived;
            }
        }

        protected virtual void TransitionRecordListRecEntryWithoutRecSpecReceived()
        {
            // REC_SPEC is parsed into the same list slot as the preceding REC_ENTRY, which
            // completes that record's description.
            NativeData recSpec = parserStructs.GetRecSpec();
            ParserResult parserResult = recSpec.GetParserResult(ParserExceptionHandling.ThrowAllExceptions, receiveBuffer,
                stateData, pqIntermediateDataList[stateData.currentRecordNo]);

            if (parserResult == ParserResult.Success)
            {
                Log.DebugWriteLine(this, String.Format("Successfully parsed REC_SPEC for rec. {0}",
                    stateData.currentRecordNo), Environment.NewLine + Environment.NewLine);

                // When ForcePQPlusPlus is set on the connection, the instrument identity parsed
                // from the list is replaced for this entry.
                if (instrumentConnection.CommunicationParameters.ForcePQPlusPlus)
                {
                    pqIntermediateDataList[stateData.currentRecordNo].InstrumentUsed = PQInstrument.GetForcedPQPlusPlus();
                }

                // The record index advances only after REC_SPEC succeeds, so a REC_ENTRY is never
                // paired with the next record's REC_SPEC.
                stateData.currentRecordNo++;
                State = ParserState.RecordListRequestLengthInfoReceived;
            }
        }

        protected virtual void TransitionRecordListRequestDataReceived()
        {
            // The list ends with a 16-bit CRC. Until it can be dequeued, nothing changes and the
            // check is retried on the next call.
            ushort receivedCRC = 0;
            if (receiveBuffer.TryToDequeue(ref receivedCRC))
            {
                Log.DebugWriteLine(this, String.Format("CalculatedCRC={0:x4}, ReceivedCRC={1:x4}", stateData.calculatedCRC, receivedCRC));

                // stateData.calculatedCRC was reset when the request started and has been handed
                // to every structure parse since, so it covers all list bytes.
                if (receivedCRC == stateData.calculatedCRC)
                {
                    // State becomes Idle before the event is raised, so subscribers already see an
                    // idle parser.
                    State = ParserState.Idle;
                    OnRecordListDownloaded(new RecordListDownloadedEventArgs(
                        pqIntermediateDataList));
                }
                else
                {
                    // On a mismatch the list is not published and State is not changed here.
                    Log.DebugWriteLine(this, "CRC error");
                    OnParsingError(new ParsingErrorEventArgs(ParsingErrorEventArgs.ErrorType.CrcFailed));
                }
            }
        }

        # endregion

        # region Record Request transition handlers

        /// <summary>
        /// A record request indexes pqIntermediateDataList by currentRecordNo, so a record list
        /// must already have been parsed and the index set before this state is entered.
        /// </summary>
        protected virtual void TransitionRecordRequestStarted()
        {
            if (LengthInfoReceived)
            {
                // Like the list start, this waits for LengthInfoReceived and otherwise leaves
                // State unchanged for a retry.
                pqIntermediateData = pqIntermediateDataList[stateData.currentRecordNo];
                
                // clean objects
                pqIntermediateData.ListOfAlarms.Clear();
                // The same IntermediateData can be downloaded more than once, and without clearing
                // these lists, alarms, scalars and events from an earlier download would be added
                // to the new record again.
                pqIntermediateData.ListOfScalarValues.Clear();
                pqIntermediateData.ListOfVEvents.Clear();

                // new data container
                pqDataSingleRecord = new PQDataSingleRecord();
                
                // The record size comes from the entry data parsed during the list request, not
                // from the connection.
                stateData.remainingDataLength = (uint)pqIntermediateData.TotalRecordSize;
                stateData.totalExpectedData = stateData.remainingDataLength;
                stateData.calculatedCRC = 0;

                // State moves on before the debug block, so logging has no effect on parsing.
                State = ParserState.RecordRequestLengthInfoReceived;

                // start parsing structures
                pqDataSingleRecord.PQRecordProperties = pqIntermediateData.Properties.GetUniqueDeepCopy();

                // This block is diagnostic only. The display number lookup sits in an empty catch,
                // so a failure there leaves "??" in the log and the download goes on.
                if (Log.DebuggingEnabled)
                {
                    Log.DebugWriteLine(this, String.Format("Expected length = {0}", stateData.remainingDataLength));

                    string displayRecordEntryNumber = "??";
                    try
                    {
                        displayRecordEntryNumber = InstrumentProperties.FromInstrument(pqIntermediateData.InstrumentUsed)
                          .GetDisplayRecordEntryNumber(pqIntermediateData);
                    }
                    catch { }
                    Log.DebugWriteLine(this, String.Format("****** Record download request for record {0} (displayed as '{1}' in list) ******",
                        stateData.currentRecordNo, displayRecordEntryNumber));
                    Log.DebugWriteLine(this, "Known data for this record follows:");

                    if (pqIntermediateData != null)
                    {
                        if (pqIntermediateData.Properties != null)
                        {
                            Log.LogStruct(this, typeof(PQRecordProperties), pqIntermediateData.Properties);
                        }

                        if (pqIntermediateData.Settings != null)
                        {
                            Log.LogStruct(this, typeof(PQRecordSetting), pqIntermediateData.Settings);
                        }

                        if (pqIntermediateData.ChannelDefinitions != null)
                        {
                            Log.LogStruct(this, typeof(PQChannelDefinition[]), pqIntermediateData.ChannelDefinitions);
                        }
                    }
                }
            }
        }

        protected virtual void TransitionRecordRequestLengthInfoReceived()
        {
            // AlarmTable and IpVoltageEvents records have no REC_START. Each gets an empty
            // PQRecord and goes straight to an event or alarm state: AlarmTable to the voltage
            // events state, IpVoltageEvents to the voltage alarms state.
            if (pqIntermediateData.Properties.MainType == RecordMainType.AlarmTable)
            {
                pqDataSingleRecord.PQRecord = new PQRecord();
                State = ParserState.RecordVoltageEventsStarted;
                return;
            }
            else if (pqIntermediateData.Properties.MainType == RecordMainType.IpVoltageEvents)
            {
                pqDataSingleRecord.PQRecord = new PQRecord();
                State = ParserState.RecordVoltageAlarmsStarted;
                return;
            }

            // Every other record type starts with REC_START, and nothing below runs until it has
            // been parsed in full.
            NativeData recStart = parserStructs.GetRecStart();
            ParserResult parserResult = recStart.GetParserResult(ParserExceptionHandling.ThrowAllExceptions, receiveBuffer,
                stateData, pqIntermediateData, pqDataSingleRecord);

            if (parserResult == ParserResult.Success)
            {
                // The record type and complexity from the list entry pick the first data state for
                // the record body.
                switch (pqIntermediateData.Properties.MainType)
                {
                    case RecordMainType.IP:
                        switch (pqIntermediateData.Properties.RecordComplexity)
                        {
                            case RecordComplexity.Simple:
                                State = ParserState.RecordIPsmpStarted;
                                break;
                            case RecordComplexity.Standard:
                                State = ParserState.RecordIPstdStarted;
                                break;
                            case RecordComplexity.Extended:
                                State = ParserState.RecordIPextStarted;
                                break;
                            // An unknown complexity is logged and then parsed as a standard IP
                            // record.
                            default:
                                Log.DebugWriteLine(this, "Error, unknown IP channel complexity: " +
                                    pqIntermediateData.Properties.RecordComplexity);
                                State = ParserState.RecordIPstdStarted;
                                break;
                        }
                        break;
                    case RecordMainType.WaveformSnapshot:
                        // Triggered snapshots go to the triggered waveform states, whose handlers
                        // throw in this class unless they are overridden.
                        if (pqIntermediateData.Properties.IsRecordTriggered)
                        {
                            State = ParserState.RecordTriggeredWaveformStarted;
                        }
                        else
                        {
                            State = ParserState.RecordWaveformStarted;
                        }
                        break;
                    case RecordMainType.PowerQualityEN50160:
                    case RecordMainType.PowerQualityGOST:
                        State = ParserState.RecordIPEN50160Started;
                        break;
                    case RecordMainType.VoltageEventTable:
                        State = ParserState.RecordVoltageEventsStarted;
                        break;
                    // An unsupported type raises a parsing error, and this switch leaves State
                    // unchanged.
                    default:
                        Log.DebugWriteLine(this, "Unsupported record type: " + pqIntermediateDataList[stateData.currentRecordNo].Properties.MainType);
                        OnParsingError(new ParsingErrorEventArgs(ParsingErrorEventArgs.ErrorType.UnsupportedRecordType));
                        break;
                }

                // The counters are reset for every record type, so the IP, waveform and event
                // handlers all begin at channel 0, sample 0 and event 0.
                stateData.currentChannelNo = 0;
                stateData.currentEventNo = 0;
                stateData.currentSampleNo = 0;
                stateData.currentWaveformNo = 0;
            }
        }

        /// <summary>
        /// Simple IP records carry one 16-bit value per channel for each sample point, with no
        /// per-interval header.
        /// </summary>
        protected virtual void TransitionRecordIPsmpStarted()
        {
            byte[] readData = null;
            // read an entire IP with all of it's channels
            int dataChunkSize = 2 * pqIntermediateData.ChannelDefinitions.Length;

            // The whole sample point is dequeued at once or not at all. For example, 6 channels
            // need 12 bytes, and a shorter buffer leaves State unchanged for a retry.
            if (receiveBuffer.TryToDequeue(ref readData, dataChunkSize))
            {
                // The per-IP CRC is kept only when stateData asks for it, alongside the record CRC
                // updated next.
                if (stateData.CalculateSingleIpCRC)
                {
                    NativeData.UpdateCRC(readData, ref stateData.singleIpCRC);
                }

                // Every consumed byte updates the record CRC and lowers remainingDataLength, which
                // keeps the final CRC check in line with the stream.
                NativeData.UpdateDataLengthAndCRC(readData, ref stateData.calculatedCRC, ref stateData.remainingDataLength);
                ushort[] currentSampleChannelValues = new ushort[pqIntermediateData.ChannelDefinitions.Length];

                // Buffer.BlockCopy reinterprets the bytes as ushort values in platform byte order,
                // one per channel in definition order.
                Buffer.BlockCopy(readData, 0, currentSampleChannelValues, 0, dataChunkSize);

                // process all channels at this sample point
                for (int channelNo = pqIntermediateData.ChannelDefinitions.Length, chNo = 0; chNo < channelNo; chNo++)
                {
                    PQChannelDefinition channel = pqIntermediateData.ChannelDefinitions[chNo];
                    // Each raw value is first passed through ProcessIpValue, which replaces it in
                    // the array. It is then converted to an actual value and stored at interval
                    // type index 0 for the current sample.
                    currentSampleChannelValues[chNo] = stateData.Scaling.ProcessIpValue(
                        currentSampleChannelValues[chNo], pqIntermediateData, channel.QuantityInfo,
                        channel.GetIntervalType(pqIntermediateData, 0),
                        stateData.currentSampleNo);
                    pqDataSingleRecord.AddSingleIpValue(chNo, 0, stateData.currentSampleNo,
                        stateData.Scaling.ConvertToActualIpValue(currentSampleChannelValues[chNo],
                        ScalingData.FromIntermediateData(pqIntermediateData, channel.QuantityInfo)));
                }

                // move on to the next sample
                stateData.currentSampleNo++;

                // One pass handles one sample point. With 100 intervals the state repeats until
                // currentSampleNo reaches 100 and then waits for REC_END.
                if (stateData.currentSampleNo < (int)pqIntermediateData.Properties.NumberOfIntervals)
                {
                    State = ParserState.RecordIPsmpStarted;
                }
                else
                {
                    State = ParserState.RecordIPsimpleIpAllReceived;
                }
            }
        }

        /// <summary>
        /// Simple IP records must end with REC_END here. Under ThrowAllExceptions, anything else is
        /// not treated as another structure.
        /// </summary>
        protected virtual void TransitionRecordIPsimpleIpAllReceived()
        {
            // Last structure that we should receive in RecordIpSmp
            CheckForRecordEnd(ParserExceptionHandling.ThrowAllExceptions, State);
        }

        /// <summary>
        /// Standard IP records start each interval with an IP_START header. If its cookie is
        /// missing, the data is tested against the other structures that can follow the IP data.
        /// </summary>
        protected virtual void TransitionRecordIPstdStarted()
        {
            NativeData ipStart = parserStructs.GetIpStart();
            ParserResult parserResult = ipStart.GetParserResult(ParserExceptionHandling.ThrowAllExceptCookie, receiveBuffer,
                stateData, pqIntermediateData, pqDataSingleRecord);

            if (parserResult == ParserResult.Success)
            {
                State = ParserState.RecordIPstdHeaderReceived;
            }
            else if (parserResult == ParserResult.CookieNotFound)
            {
                // A missing IP_START cookie means the interval data is over, so events, alarms,
                // power log and finally REC_END are tried.
                CheckForAllOtherStructs();
            }
        }

        protected virtual void CheckForAllOtherStructs()
        {
            // Short-circuit order matters. Each check runs only if the previous one found no
            // cookie, so a successful event batch skips alarms and power log for this call.
            // CheckForVAlarms always reports CookieNotFound in this class. REC_END is tried with
            // ThrowAllExceptions only when all three found nothing.
            if (CheckForVEvents(ParserExceptionHandling.ThrowAllExceptCookie, State) == ParserResult.CookieNotFound &&
                CheckForVAlarms(ParserExceptionHandling.ThrowAllExceptCookie, State) == ParserResult.CookieNotFound &&
                CheckForPowLogEn(ParserExceptionHandling.ThrowAllExceptCookie, State) == ParserResult.CookieNotFound)
            {
                // We did not move, move on to last structure
                CheckForRecordEnd(ParserExceptionHandling.ThrowAllExceptions, State);
            }
        }

        protected virtual void TransitionRecordIPextStarted()
        {
            // Extended IP records use their own interval header but leave the same way as the
            // standard path when its cookie is missing.
            NativeData ipStart = parserStructs.GetIpStartExt();
            ParserResult parserResult = ipStart.GetParserResult(ParserExceptionHandling.ThrowAllExceptCookie, receiveBuffer,
                stateData, pqIntermediateData, pqDataSingleRecord);

            if (parserResult == ParserResult.Success)
            {
                State = ParserState.RecordIPextHeaderReceived;
            }
            else if (parserResult == ParserResult.CookieNotFound)
            {
                CheckForAllOtherStructs();
            }
        }

        protected virtual void TransitionRecordIPstdHeaderReceived()
        {
            // After a header, the next item is an IP_REC. If that cookie is missing, events and
            // alarms are tried, and then the power log is tried with ThrowAllExceptions rather
            // than ThrowAllExceptCookie.
            ParserResult parserResult = ParseSingleIntervalIpRecStd();
            if (parserResult == ParserResult.CookieNotFound &&
                CheckForVEvents(ParserExceptionHandling.ThrowAllExceptCookie, State) == ParserResult.CookieNotFound &&
                CheckForVAlarms(ParserExceptionHandling.ThrowAllExceptCookie, State) == ParserResult.CookieNotFound)
            {
                CheckForPowLogEn(ParserExceptionHandling.ThrowAllExceptions, State);
            }
        }

        ///<summary>
        /// Expects to be within IP data and tries to parse another IP data entry.
        ///</summary>
        protected virtual ParserResult ParseSingleIntervalIpRecStd()
        {
            // try to collect a single IP data structure
            NativeData rec = parserStructs.GetIpRec();
            // Only the cookie-not-found case comes back as a result. The caller uses it to try the
            // other structures.
            ParserResult parserResult = rec.GetParserResult(ParserExceptionHandling.ThrowAllExceptCookie,
                receiveBuffer, stateData, pqIntermediateData, pqDataSingleRecord);

            if (parserResult == ParserResult.Success)
            {
                // The interval is complete once currentChannelNo equals the channel count. For
                // example, with 4 channels, after the fourth IP_REC the state returns to IP_START
                // and the sample number increases.
                if (stateData.currentChannelNo == pqIntermediateData.ChannelDefinitions.Length)
                {
                    State = ParserState.RecordIPstdStarted;
                    stateData.currentSampleNo++;
                    stateData.currentChannelNo = 0;
                }
                else
                {
                    // Otherwise the state maps back to this same handler, so the next channel's
                    // IP_REC is parsed on the next call.
                    State = ParserState.RecordIPsingleStdIpReceived;
                }
            }

            return parserResult;
        }

        /// <summary>
        /// Unlike the standard path, a missing IP_REC cookie here goes through
        /// CheckForAllOtherStructs, which can end in REC_END.
        /// </summary>
        protected virtual void TransitionRecordIPextHeaderReceived()
        {
            ParserResult parserResult = ParseSingleIntervalIpRecExt();
            if (parserResult == ParserResult.CookieNotFound)
            {
                CheckForAllOtherStructs();
            }
        }

        protected virtual ParserResult ParseSingleIntervalIpRecExt()
        {
            // Several extended IP records are parsed per call. The batch limit is the channel
            // count capped at 200 and at least 1. For example, 8 channels give 8, 500 channels
            // give 200 and 0 channels give 1.
            int wdBytesPerRun = 200;

            if (wdBytesPerRun >= pqIntermediateData.ChannelDefinitions.Length)
            {
                wdBytesPerRun = pqIntermediateData.ChannelDefinitions.Length;
            }
            if (wdBytesPerRun < 1)
            {
                wdBytesPerRun = 1;
            }
            int index = 0;
            
            NativeData rec = parserStructs.GetIpRecExt();
            ParserResult parserResult = ParserResult.Success;

            // The post-increment compared with <= allows up to wdBytesPerRun + 1 passes. The loop
            // also stops on any non-success result, on an error, or once the state has returned to
            // IP start.
            while (parserResult == ParserResult.Success && index++ <= wdBytesPerRun &&
                State != ParserState.RecordIPextStarted && !IsError)
            {
                // The completeness check runs before each parse. When all channels of the interval
                // are in, the sample advances and the loop stops so the next call expects a new
                // interval header.
                if (stateData.currentChannelNo == pqIntermediateData.ChannelDefinitions.Length)
                {
                    State = ParserState.RecordIPextStarted;
                    stateData.currentSampleNo++;
                    stateData.currentChannelNo = 0;
                    break;
                }
                else
                {
                    // State is set before the parse so that, if data runs short, the next call
                    // resumes in this handler through RecordIPsingleExtIpReceived.
                    State = ParserState.RecordIPsingleExtIpReceived;
                }

                parserResult = rec.GetParserResult(ParserExceptionHandling.ThrowAllExceptCookie,
                    receiveBuffer, stateData, pqIntermediateData, pqDataSingleRecord);

                if (parserResult == ParserResult.Success)
                {
                    // Each parsed record resets the watchdog, so a long batch over a slow link
                    // still counts as progress.
                    ResetWatchdogTimer();
                }
            }

            if (index > 1)
            {
                Log.DebugWriteLine(this, "ParseSingleIntervalIpRecExt", " managed to deserialize ", (index - 1).ToString(), " items");
            }
            // The last result is returned, and CookieNotFound sends the caller on to the other
            // structures.
            return parserResult;
        }

        protected virtual void TransitionRecordWaveformStarted()
        {
            // A waveform snapshot starts with WF_START, and the per-channel sample blocks follow
            // it.
            NativeData wfStart = parserStructs.GetWfStart();
            ParserResult parserResult = wfStart.GetParserResult(ParserExceptionHandling.ThrowAllExceptions, receiveBuffer,
                stateData, pqIntermediateData, pqDataSingleRecord);

            if (parserResult == ParserResult.Success)
            {
                State = ParserState.RecordWaveformHeaderReceived;
            }
        }

        protected virtual void TransitionRecordWaveformHeaderReceived()
        {
            byte[] scanReadBuffer = null;
            // Waveform data arrives one channel at a time, 2 bytes per sample. For example, 1024
            // intervals mean 2048 bytes per channel.
            int dataChunkSize = (int)(2 * pqIntermediateData.Properties.NumberOfIntervals);
            // The whole channel block must be buffered before anything is consumed, and a partial
            // block leaves State unchanged for a retry.
            if (stateData.currentChannelNo < pqIntermediateData.ChannelDefinitions.Length &&
                receiveBuffer.TryToDequeue(ref scanReadBuffer, dataChunkSize))
            {
                // receive a single channel with all it's samples
                NativeData.UpdateDataLengthAndCRC(scanReadBuffer, ref stateData.calculatedCRC, ref stateData.remainingDataLength);
                short[] currentChannelWaveData = new short[pqIntermediateData.Properties.NumberOfIntervals];

                // Samples are read as signed 16-bit values, unlike the unsigned values of simple
                // IP records.
                Buffer.BlockCopy(scanReadBuffer, 0, currentChannelWaveData, 0, dataChunkSize);

                PQChannelDefinition chanDef = pqIntermediateData.ChannelDefinitions[stateData.currentChannelNo];

                // In four-wire wiring, channels with phase number 0 are still consumed and counted
                // in the CRC but are not stored. All other channels are scaled with their
                // conversion constants and the record's scalar values.
                if (pqIntermediateData.Settings.WiringConfiguration != WiringConfiguration.FourWire ||
                    chanDef.QuantityInfo.PhaseNumber != 0)
                {
                    pqDataSingleRecord.SetMeasurement(
                    stateData.Scaling.ConvertToActualWfValue(currentChannelWaveData,
                        ScalingData.FromIntermediateData(pqIntermediateData, chanDef.QuantityInfo),
                        chanDef.ConversionConstants, pqIntermediateData.ListOfScalarValues),
                    chanDef);
                }

                // The channel index advances whether or not the channel was stored, so the next
                // block is matched to the next definition.
                stateData.currentChannelNo++;

                if (stateData.currentChannelNo < pqIntermediateData.ChannelDefinitions.Length)
                {
                    State = ParserState.RecordWaveformHeaderReceived;
                }
                else
                {
                    State = ParserState.RecordWaveLastChannelReceived;
                }
            }
        }

        /// <summary>
        /// After the last channel, only REC_END may follow.
        /// </summary>
        protected virtual void TransitionRecordWaveLastChannelReceived()
        {
            // Last structure that we should receive in RecordWave.
            CheckForRecordEnd(ParserExceptionHandling.ThrowAllExceptions, State);
        }

        protected virtual void TransitionRecordIPEN50160Started()
        {
            // EN50160 and GOST records follow the standard IP pattern: an interval header, then
            // records until every channel is in, and on a missing header cookie the other
            // structures are tried.
            NativeData en50160dataStart = parserStructs.GetIpStartEN50160();
            ParserResult parserResult = en50160dataStart.GetParserResult(ParserExceptionHandling.ThrowAllExceptCookie,
                receiveBuffer, stateData, pqIntermediateData, pqDataSingleRecord);

            if (parserResult == ParserResult.Success)
            {
                State = ParserState.RecordIPEN50160HeaderReceived;
            }
            else if (parserResult == ParserResult.CookieNotFound)
            {
                CheckForAllOtherStructs();
            }
        }

        protected virtual void TransitionRecordIPEN50160HeaderReceived()
        {
            NativeData recEN50160 = parserStructs.GetIpRecEN50160();
            ParserResult parserResult = recEN50160.GetParserResult(ParserExceptionHandling.ThrowAllExceptCookie,
                receiveBuffer, stateData, pqIntermediateData, pqDataSingleRecord);

            if (parserResult == ParserResult.Success)
            {
                // As in the standard path, reaching the channel count closes the interval and
                // returns to the header state for the next sample.
                if (stateData.currentChannelNo == pqIntermediateData.ChannelDefinitions.Length)
                {
                    State = ParserState.RecordIPEN50160Started;
                    stateData.currentSampleNo++;
                    stateData.currentChannelNo = 0;
                }
                else
                {
                    State = ParserState.RecordIPEN50160SingleIpReceived;
                }
            }
        }

        /// <summary>
        /// Events are collected in batches. Only when a batch finds no event at all is REC_END
        /// tried, with ThrowAllExceptions.
        /// </summary>
        protected virtual void TransitionRecordVoltageEventsStarted()
        {
            if (CheckForVEvents(ParserExceptionHandling.ThrowAllExceptCookie, State) ==
                    ParserResult.CookieNotFound)
            {
                CheckForRecordEnd(ParserExceptionHandling.ThrowAllExceptions, State);
            }
        }

        protected virtual void TransitionRecordVoltageAlarmsStarted()
        {
            // In this class CheckForVAlarms returns CookieNotFound at once, so REC_END is tried
            // with ThrowAllExceptCookie. If REC_END is found, the CRC is read on the next call in
            // RecordRequestAllDataReceived.
            if (CheckForVAlarms(ParserExceptionHandling.ThrowAllExceptCookie, State) == 
                    ParserResult.CookieNotFound &&
                CheckForRecordEnd(ParserExceptionHandling.ThrowAllExceptCookie, State) == 
                    ParserResult.CookieNotFound)
            {
                // If REC_END is not found either, the CRC step runs directly from this state.
                // Should the CRC not be buffered yet, the state stays in the alarm state and the
                // whole check repeats on the next call.
                TransitionRecordRequestAllDataReceived();
            }
        }

        /// <summary>
        /// Attempts to deserialize a PQEvent structure from the receive buffer.
        /// </summary>
        /// <param name="parserExceptionHandling">How parsing errors are handled.</param>
        /// <param name="lastState">State to return to after an event has been parsed.</param>
        /// <returns>Result of the parsing attempt.</returns>
        protected virtual ParserResult CheckForVEvents(ParserExceptionHandling parserExceptionHandling, ParserState lastState)
        {
            // Any handling mode other than ThrowAllExceptCookie gets one attempt with no batching.
            if (parserExceptionHandling != ParserExceptionHandling.ThrowAllExceptCookie)
            {
                return CheckForSingleVEvent(parserExceptionHandling, lastState);
            }

            ParserResult parserResult = ParserResult.Success;

            // reset the watchdog timer after collecting a batch of events
            int eventBatchSize = 40;
            int currentBatchCount = 0;

            while (parserResult == ParserResult.Success &&
                currentBatchCount++ < eventBatchSize &&
                State != ParserState.Idle && State != ParserState.Error)
            {
                parserResult = CheckForSingleVEvent(parserExceptionHandling, lastState);
            }

            // if the cookie isn't found at this point then we made a full run through the
            // cookies at least once - so pretend we didn't find any events to avoid overwriting
            // ParserResult.Success when we have actually managed to collect some events
            // if you get multiple calls to this batch collection then you need to know if it
            // worked at least once, or if no voltage events were found at all, so you need
            // to return ParserResult.Success here.
            if (parserResult == ParserResult.CookieNotFound && currentBatchCount > 1)
            {
                // For example, three events followed by a missing cookie leave currentBatchCount
                // at 4, so Success is returned. A missing cookie on the very first try leaves it
                // at 1, and CookieNotFound is returned. Forty successful events end the loop with
                // Success.
                parserResult = ParserResult.Success;
            }

            return parserResult;
        }

        protected virtual ParserResult CheckForSingleVEvent(ParserExceptionHandling parserExceptionHandling, ParserState lastState)
        {
            // A single REC_V_EVENT is parsed into the shared intermediate data and record.
            NativeData recVEvent = parserStructs.GetRecVEvent();
            ParserResult parserResult = recVEvent.GetParserResult(parserExceptionHandling, receiveBuffer,
                stateData, pqIntermediateData, pqDataSingleRecord);

            if (parserResult == ParserResult.Success)
            {
                // Restoring lastState keeps the caller's state active, so its handler runs again
                // and looks for the next event.
                State = lastState; // we need another REC_V_EVENT call, as soon as we parse A record
            }

            return parserResult;
        }

        protected virtual ParserResult CheckForVAlarms(ParserExceptionHandling parserExceptionHandling, ParserState parserState)
        {
            // This instrument type has no alarm structure, so the check always reports
            // CookieNotFound and callers move on. Subclasses may override it to parse alarms.
            return ParserResult.CookieNotFound;
        }

        protected virtual ParserResult CheckForPowLogEn(ParserExceptionHandling parserExceptionHandling, ParserState lastState)
        {
            // POW_LOG_EN entries can repeat. On success the caller's state is kept so the next
            // call looks for another one.
            NativeData recIp = parserStructs.GetPowLogEn();
            ParserResult parserResult = recIp.GetParserResult(parserExceptionHandling, receiveBuffer,
                stateData, pqIntermediateData, pqDataSingleRecord);

            if (parserResult == ParserResult.Success)
            {
                State = lastState; // we need another POW_LOG_EN call, as soon as we parse A POW_LOG_EN
            }

            return parserResult;
        }

        protected virtual ParserResult CheckForRecordEnd(ParserExceptionHandling parserExceptionHandling, ParserState lastState)
        {
            Log.DebugWriteLine(this, "CheckForRecordEnd");
            // REC_END closes the record body. Once it is parsed the state moves to
            // RecordRequestAllDataReceived, where the CRC is read next.
            NativeData recEnd = parserStructs.GetRecEnd();

            ParserResult parserResult = recEnd.GetParserResult(parserExceptionHandling, receiveBuffer,
                stateData, pqIntermediateData, pqDataSingleRecord);

            Log.DebugWriteLine(this, "CheckForRecordEnd parser result = ", parserResult.ToString());

            if (parserResult == ParserResult.Success)
            {
                State = ParserState.RecordRequestAllDataReceived;
                Log.DebugWriteLine(this, "CheckForRecordEnd - REC_END structure parsed");
            }
            return parserResult;
        }
        #endregion

        #region Record Request received callbacks
        ///<summary>
        /// Called when the CRC of a record download has been received to 
        /// determine whether the record has been fully and properly received.
        ///</summary>
        ///<returns>Success, CookieNotFound on a CRC error, or NotEnoughDataForCookie when the CRC has not been received yet</returns>
        protected virtual ParserResult CrcCheckPassed()
        {
            // The CRC follows REC_END as a 16-bit value.
            ushort receivedCRC = 0;
            if (receiveBuffer.TryToDequeue(ref receivedCRC))
            {
                // Besides the CRC computed over the record, two fixed values are accepted as a
                // valid CRC as they stand.
                if (receivedCRC == stateData.calculatedCRC ||
                    receivedCRC == 0x0c4d ||
                    receivedCRC == 0xc1ce)
                {
                    return ParserResult.Success;
                }
                else
                {
                    Log.WriteLine(this, "Constant CRC=", ((ushort)0x0c4d).ToString("x4"), ", Expected Actual CRC=", stateData.calculatedCRC.ToString("x4"), ", Received CRC=", receivedCRC.ToString("x4"));
                    Log.WriteLine(this, "CRC error");
                    // A mismatch raises the CRC error event and returns CookieNotFound, so the
                    // caller does not finish the record.
                    OnParsingError(new ParsingErrorEventArgs(ParsingErrorEventArgs.ErrorType.CrcFailed));
                    return ParserResult.CookieNotFound;
                } 
            }
            else
            {
                // If the CRC is not buffered yet, nothing is consumed and the caller keeps its
                // state for a retry.
                return ParserResult.NotEnoughDataForCookie;
            }
        }

        ///<summary>
        /// Finalizes the downloaded record once its CRC has been checked
        /// and raises the record downloaded event.
        ///</summary>
        protected virtual void TransitionRecordRequestAllDataReceived()
        {
            // Only a passing CRC finalizes the record. Not enough data leaves State as it is for a
            // retry, and a mismatch has already raised the error event.
            if (CrcCheckPassed() == ParserResult.Success)
            {
                PQData pqData = new PQData();

                // The communication type actually used is stored on the instrument as its enum
                // name.
                pqIntermediateData.InstrumentUsed.LastConnectionType =
                    EnumHelper<ConnectionType>.ToString(instrumentConnection.CommunicationParameters.ActualCommunicationType);

                pqData.PQInstruments.Add(pqIntermediateData.InstrumentUsed);
                pqData.PQRecordSettings.Add(pqIntermediateData.Settings);

                // Each download gets a new, empty site. The record's properties point at the
                // first, and only, instrument, settings and site of this PQData, with no sub-site.
                PQSite site = new PQSite();

                pqData.PQSites.Add(site);

                PQRecordProperties recordProperties = pqDataSingleRecord.PQRecordProperties;
                // The properties object is the deep copy made when the record request started.
                // Name, references and dates are set on that copy, not on the list entry's
                // properties.
                recordProperties.Name = pqIntermediateData.Name;

                recordProperties.ActualInstrumentUsed = pqData.PQInstruments[0];
                recordProperties.ActualSettingsUsed = pqData.PQRecordSettings[0];
                recordProperties.ActualSiteUsed = pqData.PQSites[0];
                recordProperties.ActualSubSiteUsed = null;

                // The current OS user is recorded both as the one who recorded and the one who
                // downloaded the record, and both dates are set to the download time.
                recordProperties.RecordedBy = Environment.UserName;
                recordProperties.DownloadedBy = Environment.UserName;
                recordProperties.DateDownloaded = DateTime.Now;
                recordProperties.DateCreated = DateTime.Now;

                // EN50160 data parsed for the record replaces the voltage quality data. Without
                // it, the existing voltage quality data only gets a default analysis standard
                // picked for this record.
                if (pqIntermediateData.En50160data != null && pqDataSingleRecord.PQRecord != null)
                {
                    pqDataSingleRecord.PQRecord.PQVoltageQualityData = pqIntermediateData.En50160data;
                }
                else
                {
                    pqDataSingleRecord.PQRecord.PQVoltageQualityData.PQStandard =
                        CriteriaProviderFactory.GetDefaultAnalysisStandard(pqDataSingleRecord);
                }

                // Voltage events collected during parsing become the record's event groups.
                foreach (PQEvent pqEvent in pqIntermediateData.ListOfVEvents)
                {
                    pqDataSingleRecord.PQRecord.PQEventGroups.Add(pqEvent);
                }

                if (pqDataSingleRecord.PQRecord != null)
                {
                    foreach (ScalarValue scalarValue in pqIntermediateData.ListOfScalarValues)
                    {
                        pqDataSingleRecord.PQRecord.AddScalar(scalarValue);
                    }
                }

                // When voltage quality data exists and 10-second frequency values were collected,
                // a frequency channel and a matching flags channel are built. The integer flags
                // are converted to floats so they fit a PQMeasurement.
                if (pqDataSingleRecord.PQRecord.PQVoltageQualityData != null &&
                    pqIntermediateData.Frequency10sBuffer.Count > 0)
                {
                    QuantityType freqQuantityType = QuantityType.Frequency10s;
                    PQMeasurement frequency10sMeasurement = new PQMeasurement(IntervalType.RmsAvg,
                        PQConversion.GetDefaultUnit(freqQuantityType), pqIntermediateData.Frequency10sBuffer.ToArray());
                    pqDataSingleRecord.PQRecord.PQVoltageQualityData.Frequency10sIntervals =
                        new PQChannel(new QuantityInfo(freqQuantityType, PhaseType.Undefined), frequency10sMeasurement);

                    PQMeasurement frequency10Flags = new PQMeasurement(IntervalType.RmsAvg,
                        Unit.None, pqIntermediateData.Freq10EventFlags.Select<int, float>(Convert.ToSingle).ToArray());
                    pqDataSingleRecord.PQRecord.PQVoltageQualityData.Frequency10sEventFlags =
                        new PQChannel(new QuantityInfo(QuantityType.IpFlags, PhaseType.Undefined), frequency10Flags);
                }

                // For four-wire waveform snapshots, phase-number-0 channels with a defined phase
                // type are also removed from the finished record.
                if (pqDataSingleRecord.IsRecordWaveformSnapshot &&
                    pqIntermediateData.Settings.WiringConfiguration == WiringConfiguration.FourWire)
                {
                    SmartQIList<PQChannel> zeroChannels =
                        pqDataSingleRecord.PQRecord.GetChannels(qInfo => qInfo.PhaseType != PhaseType.Undefined && qInfo.PhaseNumber == 0);
                    zeroChannels.ExecuteForAll(channelToRemove => pqDataSingleRecord.PQRecord.RemoveChannel(channelToRemove));
                }

                // The flicker flag channels and the IP flags channel are added before the record
                // joins the PQData, so post-processing sees them.
                ProcessFlickerTrend(pqIntermediateData, pqDataSingleRecord);
                AddIpFlagsChannel(pqIntermediateData, pqDataSingleRecord);

                pqData.PQDataRecords.Add(pqDataSingleRecord);

                if (Log.DebuggingEnabled)
                {
                    Log.LogStruct(this, typeof(PQRecordSetting), pqIntermediateData.Settings);
                    Log.LogStruct(this, typeof(PQRecordProperties), pqIntermediateData.Properties);
                }

                // A circular record is trimmed by one interval when three things hold: a middle
                // REC_END was parsed, the last sample counter equals NumberOfIntervals minus 1,
                // and the last timestamp is DateTime.MinValue. For example, with 100 intervals and
                // a counter of 99, every measurement and the time axis drop to 99 entries and
                // NumberOfIntervals becomes 99.
                if (pqDataSingleRecord.PQRecordProperties.IsRecordCircular)
                {
                    if (stateData.circularMiddleRecEndParsed && stateData.currentSampleNo ==
                        (int)pqDataSingleRecord.PQRecordProperties.NumberOfIntervals - 1 &&
                        pqDataSingleRecord.PQTimeAxis.ActualDateTime != null && 
                        pqDataSingleRecord.PQTimeAxis.ActualDateTime.Length > 0 &&
                        pqDataSingleRecord.PQTimeAxis.ActualDateTime[pqDataSingleRecord.PQTimeAxis.ActualDateTime.Length - 1] == DateTime.MinValue)
                    {
                        foreach (PQMeasurement measurement in pqDataSingleRecord.PQRecord.GetMeasurements())
                        {
                            float[] data = measurement.AsArray;
                            Array.Resize<float>(ref data, data.Length - 1);
                            measurement.SetData(data);
                        }

                        DateTime[] dateTimes = pqDataSingleRecord.PQTimeAxis.ActualDateTime;
                        Array.Resize<DateTime>(ref dateTimes, dateTimes.Length - 1);
                        pqDataSingleRecord.PQTimeAxis.ActualDateTime = dateTimes;

                        pqDataSingleRecord.PQRecordProperties.NumberOfIntervals--;
                    }

                    // These advanced properties record the circular-record values used in that
                    // decision, for later inspection.
                    PQCustomProperties advProperties = pqDataSingleRecord.PQRecordProperties.AdvancedProperties;
                    advProperties.Add("Circular: rec. middle 'Rec_End' encountered?", stateData.circularMiddleRecEndParsed.ToString());
                    advProperties.Add("Circular: REC_ENTRY number of IPs", pqDataSingleRecord.PQRecordProperties.NumberOfIntervals.ToString());
                    advProperties.Add("Circular: last IP counter", stateData.currentSampleNo.ToString());
                }

                Log.DebugWriteLine(this, "Finished parsing, receive buffer length = " + receiveBuffer.Length);
                // State is Idle before post-processing and the event, so subscribers see a parser
                // that is ready for the next request.
                State = ParserState.Idle;

                Log.DebugWriteLine(this, "Postprocessing...");
                // Post-processing changes the record before it is published through
                // OnRecordDownloaded.
                stateData.DataProcessing.PostProcessing.ExecuteAll(pqDataSingleRecord);

                Log.DebugWriteLine(this, "Parsing finished");

                OnRecordDownloaded(new PQDataEventArgs(pqData));
            }
        }

        /// <summary>
        /// Adds channel with custom flags
        /// </summary>
        /// <param name="pqIntermediateData">Intermediate data holding the collected IP flags.</param>
        /// <param name="pqDataSingleRecord">Record the flags channel is added to.</param>
        private void AddIpFlagsChannel(IntermediateData pqIntermediateData, PQDataSingleRecord pqDataSingleRecord)
        {
            // No channel is added when no IP flags were collected.
            var ipFlags = pqIntermediateData.IpFlags;
            if (ipFlags == null || ipFlags.Count == 0) return;

            // Each flag enum value is cast to its integer value and stored as a float, one per
            // interval.
            var data = ipFlags.Select<IpFlags, float>(i => Convert.ToSingle((int)i)).ToArray();

            var measurement = new PQMeasurement(IntervalType.RmsAvg, Unit.None, data);

            var channel = new PQChannel(new QuantityInfo(QuantityType.IpFlags, PhaseType.Undefined), measurement);
            pqDataSingleRecord.PQRecord.AddChannel(channel);
        }

        /// <summary>
        /// Builds one FlickerFlags channel for each phase number from 0 to 3 that has PLT, PST or
        /// PST-1-minute channels. Each interval's value is the sum of the bit values of the flicker
        /// quantities whose overflow flag is set there. Waveform snapshots are skipped.
        /// </summary>
        private void ProcessFlickerTrend(IntermediateData intermediateData, PQDataSingleRecord pqDataSingleRecord)
        {
            if (pqDataSingleRecord.IsRecordWaveformSnapshot)
                return;

            var flickerQuantities = new List<QuantityType>();
            flickerQuantities.Add(PQ.QuantityType.FlickerPLT);
            flickerQuantities.Add(PQ.QuantityType.FlickerPST);
            flickerQuantities.Add(PQ.QuantityType.FlickerPST1min);

            for (int phaseNo = 0; phaseNo <= 3; phaseNo++)
            {
                var channels = pqDataSingleRecord.PQRecord.GetChannels(qInfo => qInfo.PhaseNumber == phaseNo && flickerQuantities.Contains(qInfo.QuantityType));

                if (channels.Count > 0)
                {
                    // The flags channel takes its quantity info from the first matching channel,
                    // with the quantity type set to FlickerFlags.
                    var flickerChannel = new PQChannel(channels[0].QuantityInfo.SetQuantityType(QuantityType.FlickerFlags));

                    foreach (var channel in channels)
                    {
                        foreach (var measurement in channel.GetAllMeasurements())
                        {
                            IntervalType intervalType = measurement.IntervalType;
                            var measurements = flickerChannel.GetMeasurements(intervalType);
                            PQMeasurement flickerMeasurement;

                            // The flags channel holds one measurement per interval type, sized to
                            // the first source measurement of that type. Later sources of the same
                            // type add into it.
                            if (measurements.Count == 0)
                            {
                                flickerMeasurement = flickerChannel.AddMeasurement(
                                    new PQMeasurement(intervalType, measurement.UnitInfo, new float[measurement.AsArray.Length]));
                            }
                            else
                            {
                                flickerMeasurement = measurements[0];
                            }

                            float[] channelData = measurement.AsArray;
                            float[] flickerData = flickerMeasurement.AsArray;
                            float flagValue = GetFlickerFlagValue(measurement.QuantityInfo);

                            for (int i = 0; i < channelData.Length; i++)
                            {
                                // For example, if PST and PLT both have the overflow flag set at
                                // interval i, the flags value there becomes 2 + 1 = 3.
                                if (intermediateData.IsFlickerOverflowFlagSet(i, measurement.QuantityInfo, intervalType))
                                {
                                    flickerData[i] += flagValue;
                                }
                            }
                        }
                    }

                    // Feature values are computed only after all flags have been summed, so they
                    // reflect the combined flags.
                    pqDataSingleRecord.PQRecord.AddChannel(flickerChannel);

                    foreach (PQMeasurement measurement in flickerChannel.GetAllMeasurements())
                    {
                        measurement.CalculateFeatureValues();
                    }
                }
            }
        }

        /// <summary>
        /// PLT, PST and PST-1-minute get the distinct bits 1, 2 and 4, so a summed flag value shows
        /// which quantities overflowed. Any other quantity type gets 512.
        /// </summary>
        private int GetFlickerFlagValue(QuantityInfo quantityInfo)
        {
            switch (quantityInfo.QuantityType)
            {
                case QuantityType.FlickerPLT:
                    return 1;

                case QuantityType.FlickerPST:
                    return 2;

                case QuantityType.FlickerPST1min:
                    return 4;
            }

            return 512;
        }

        #endregion
    }
}
