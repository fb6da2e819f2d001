using Elsalix.PowerView.Connections;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Instrument
{
    /// <summary>
    /// Parses like the PQ92 but with PQ100 structs, and also reads the alarm table records that
    /// the PQ92 does not have.
    /// </summary>
    internal class PQ100Parser : PQ92Parser
    {
        /// <summary>
        /// Parser constructor
        /// </summary>
        /// <param name="instProps"></param>
        /// <param name="port"></param>
        public PQ100Parser(InstrumentProperties instProps, PortWrapper port)
            : base(instProps, port)
        {
        }

        /// <summary>
        /// Set up structs.
        /// </summary>
        protected override void InitializeNativeData()
        {
            parserStructs = new PQ100Structs();
        }

        /// <summary>
        /// The record number Parser.TryFlashDownload asks for the whole flash memory with; the
        /// test sequence download asks for record 1.
        /// </summary>
        private const int FlashRecordNumber = 65534;

        /// <summary>
        /// The flash memory as received, handed on once it is checked.
        /// </summary>
        private byte[] flashImage;

        /// <summary>
        /// Once the connection has the length, waits until the whole flash memory is in the buffer,
        /// which Parser.TryFlashDownload sizes for it, and takes it at once into the CRC.
        /// </summary>
        protected override void TransitionFlashDownloadStarted()
        {
            if (LengthInfoReceived && receiveBuffer.Length >= PQ100Constants.FlashSize)
            {
                receiveBuffer.TryToDequeue(ref flashImage, PQ100Constants.FlashSize);
                stateData.calculatedCRC = 0;
                NativeData.UpdateCRC(flashImage, ref stateData.calculatedCRC);
                State = ParserState.FlashDownloadFinished;

                // The test sequence's blocks carry their own CRCs, which the connection checked,
                // and no end follows them, so the instrument is stopped after the last.
                if (stateData.requestedRecordNo != FlashRecordNumber)
                {
                    instrumentConnection.SendStopRequest();
                    OnFlashDownloaded();
                }
            }
        }

        /// <summary>
        /// The flash memory ends with its CRC, as a record does.
        /// </summary>
        protected override void TransitionFlashDownloadFinished()
        {
            if (CrcCheckPassed() == ParserResult.Success)
            {
                OnFlashDownloaded();
            }
        }

        private void OnFlashDownloaded()
        {
            State = ParserState.Idle;
            OnRecordDownloaded(new FlashDataEventArgs(flashImage));
        }

        /// <summary>
        /// Reads one REC_ALARM entry into the record; after an entry the state is kept, so the next
        /// call looks for another one.
        /// </summary>
        protected override ParserResult CheckForVAlarms(ParserExceptionHandling parserExceptionHandling, ParserState parserState)
        {
            NativeData recVAlarm = ((PQ100Structs)parserStructs).GetRecVAlarm();
            ParserResult parserResult = recVAlarm.GetParserResult(parserExceptionHandling, receiveBuffer,
                stateData, pqIntermediateData, pqDataSingleRecord);

            if (parserResult == ParserResult.Success)
            {
                State = parserState;
            }

            return parserResult;
        }
    }
}
