/*
 * Names the steps of Parser's download state machine: idle and error, then the record list, record
 * and flash downloads, each going from a started state through the states for the parts received.
 */
namespace Elsalix.PowerView.Instrument
{
    /// <summary>
    /// States of the record list, record and flash download state machine of Parser.
    /// </summary>
    internal enum ParserState
    {
        /// <summary>
        /// PQ100Parser returns here after it hands on a flash image.
        /// </summary>
        Idle,
        Error,

        // Record list download
        RecordListRequestStarted,
        RecordListSingleEntryRequestStarted,
        RecordListRequestLengthInfoReceived,
        RecordListRecEntryWithoutRecSpecReceived,
        RecordListRequestDataReceived,

        // Record download
        RecordRequestStarted,
        RecordRequestLengthInfoReceived,
        RecordIPsmpStarted,
        RecordIPstdStarted,
        RecordIPextStarted,
        RecordIPstdHeaderReceived,
        RecordIPsingleStdIpReceived,
        RecordIPsimpleIpAllReceived,
        RecordIPextHeaderReceived,
        RecordIPsingleExtIpReceived,
        RecordWaveformStarted,
        RecordWaveformHeaderReceived,
        RecordWaveLastChannelReceived,
        RecordTriggeredWaveformStarted,
        RecordTriggeredWaveformHeaderReceived,
        RecordTriggeredWaveLastChannelReceived,
        RecordIPEN50160Started,
        RecordIPEN50160HeaderReceived,
        RecordIPEN50160SingleIpReceived,
        RecordVoltageEventsStarted,
        RecordVoltageAlarmsStarted,
        RecordRequestAllDataReceived,

        // Flash download
        FlashDownloadStarted,
        /// <summary>
        /// The trailing CRC is checked here before the image is handed on; a test sequence does not
        /// wait here.
        /// </summary>
        FlashDownloadFinished
    }
}
