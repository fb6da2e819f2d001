/*
 * Mutable parse state shared by the parsers of one transfer: record, channel, event and sample
 * counters, the running CRCs and the bytes still expected. The fields are public so the NativeData
 * helpers can update them by ref.
 */
namespace Elsalix.PowerView.Instrument
{
    internal class StateData
    {
        private DataProcessing _dataProcessing;
        public int measurementsPerChannel;
        public int totalNumberOfChannels;

        public int requestedRecordNo;
        public int currentRecordNo;
        public int currentChannelNo;
        public int currentEventNo;
        public int currentSampleNo;
        public int currentWaveformNo;

        public ushort calculatedCRC;
        public bool CalculateSingleIpCRC;
        public ushort singleIpCRC;
        public uint remainingDataLength;
        public uint totalExpectedData;
        public int expectedNumberOfItems;

        public InstrumentProperties ConnectedInstrument;

        public bool circularMiddleRecEndParsed;

        public DataProcessing DataProcessing
        {
            get { return _dataProcessing; }
            set { _dataProcessing = value; }
        }

        public BaseScaling Scaling
        {
            // Throws if DataProcessing has not been set.
            get { return _dataProcessing.Scaling; }
        }
    }   

}
