/*
 * Base for parsers that turn one fixed-layout binary structure from the receive queue into data.
 * GetRawObject checks the subclass's cookie, deserializes the type GetNativeType names once enough
 * bytes are queued, and folds those bytes into the CRC and remaining-length counters of the shared
 * StateData. Process then passes the object to AcceptRawObject and on to ReturnPqRecord or
 * ReturnPqData. The static helpers do the same CRC and length bookkeeping for callers that read
 * raw bytes themselves.
 */
using System;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.Connections;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Instrument
{
    internal abstract class NativeData : INativeData
    {
        /// <summary>
        /// Replaced on every GetRawObject call, even one that fails, so the abstract methods read
        /// the state of the current parse.
        /// </summary>
        protected StateData stateData;

        /// <summary>
        /// Zero means no cookie is expected and the check always succeeds.
        /// </summary>
        protected abstract ushort Cookie();
        protected abstract Type GetNativeType();
        protected abstract void AcceptRawObject(object rawObject);
        protected abstract void ReturnPqData(IntermediateData pqIntermediateData);
        protected abstract void ReturnPqRecord(IntermediateData pqIntermediateData, PQDataSingleRecord pqDataSingleRecord);

        public ParserResult GetParserResult(ParserExceptionHandling parserExceptionHandling, BinaryQueue receiveBuffer, StateData stateData, IntermediateData pqIntermediateData, PQDataSingleRecord pqDataSingleRecord)
        {
            object raw = null;
            ParserResult result = GetRawObject(parserExceptionHandling, receiveBuffer, stateData, out raw);
            if (result == ParserResult.Success)
            {
                // Only a Success result is processed; every other result is returned unchanged.
                Process(raw, pqIntermediateData, pqDataSingleRecord);
            }
            return result;
        }

        /// <summary>
        /// A non-null record selects ReturnPqRecord, otherwise ReturnPqData; the four-argument
        /// GetParserResult passes null and so always takes the ReturnPqData path.
        /// </summary>
        public void Process(object rawObject, IntermediateData pqIntermediateData, PQDataSingleRecord pqDataSingleRecord)
        {
            AcceptRawObject(rawObject);
            if (pqDataSingleRecord != null)
            {
                ReturnPqRecord(pqIntermediateData, pqDataSingleRecord);
            }
            else
            {
                ReturnPqData(pqIntermediateData);
            }
        }

        public ParserResult GetParserResult(ParserExceptionHandling parserExceptionHandling, BinaryQueue receiveBuffer, StateData stateData, IntermediateData pqIntermediateData)
        {
            return GetParserResult(parserExceptionHandling, receiveBuffer, stateData, pqIntermediateData, null);
        }

        public ParserResult GetRawObject(ParserExceptionHandling parserExceptionHandling, BinaryQueue receiveBuffer, StateData stateData, out object rawObject)
        {
            rawObject = null;
            this.stateData = stateData;
            
            // Too few bytes for the cookie, or a wrong cookie, returns here before any
            // deserialization is attempted.
            ParserResult cookieResult = CookieHelper.Check(Cookie(), receiveBuffer, parserExceptionHandling);
            if (cookieResult!=ParserResult.Success)
            {
                return cookieResult;    
            }

            if (receiveBuffer.CanDeserialize(GetNativeType()))
            {
                Type nativeMeasurementType = GetNativeType();

                if (nativeMeasurementType == null)
                {
                    throw new NullReferenceException("Native type was null");
                }

                if (receiveBuffer.TryToDeserialize(nativeMeasurementType))
                {

                    // When enabled, the same bytes also go into singleIpCRC, which has no length
                    // counter of its own.
                    if (stateData.CalculateSingleIpCRC)
                    {
                        UpdateCRC(receiveBuffer, ref stateData.singleIpCRC, nativeMeasurementType);
                    }

                    // CRC and length are updated from a Peek of the type's marshalled size, before
                    // GetDeserializedObject is called.
                    UpdateDataLengthAndCRC(receiveBuffer, stateData, nativeMeasurementType);
                    rawObject = receiveBuffer.GetDeserializedObject();
                    return ParserResult.Success;
                }

                
                // Only ReturnResultOnly suppresses this exception; CookieHelper throws only under
                // ThrowAllExceptions, but every other mode throws here.
                if (parserExceptionHandling == ParserExceptionHandling.ReturnResultOnly)
                { 
                    return ParserResult.DeserializationError;
                }

                throw new ParserDeserializationException();
            }

            // Too few bytes are queued for the whole structure; stateData has already been
            // replaced.
            return ParserResult.NotEnoughDataForObject;
        }

        public static void UpdateDataLengthAndCRC(BinaryQueue receiveBuffer, StateData stateData, Type anyType)
        {
           UpdateDataLengthAndCRC(receiveBuffer, ref stateData.calculatedCRC, ref stateData.remainingDataLength,
                                       System.Runtime.InteropServices.Marshal.SizeOf(anyType));
        }

        public static void UpdateDataLengthAndCRC(BinaryQueue receiveBuffer, StateData stateData, int length)
        {
            UpdateDataLengthAndCRC(receiveBuffer, ref stateData.calculatedCRC, ref stateData.remainingDataLength, length);
        }

        public static void UpdateDataLengthAndCRC(BinaryQueue receiveBuffer, ref ushort calculatedCRC, ref uint remainingDataLength, Type anyType)
        {
            UpdateDataLengthAndCRC(receiveBuffer, ref calculatedCRC, ref remainingDataLength, System.Runtime.InteropServices.Marshal.SizeOf(anyType));
        }
        
        /// <summary>
        /// length is cast to ushort, so sizes above 65535 wrap (70000 becomes 4464); the CRC covers
        /// the peeked bytes and remainingDataLength drops by the same amount, with no floor at
        /// zero.
        /// </summary>
        public static void UpdateDataLengthAndCRC(BinaryQueue receiveBuffer, ref ushort calculatedCRC, ref uint remainingDataLength, int length)
        {
            ushort size = (ushort)length;
            calculatedCRC = Conversion.CRC16Update(calculatedCRC, receiveBuffer.Peek(size));
            remainingDataLength -= size;
        }

        /// <summary>
        /// Updates only the CRC; remainingDataLength is left as it is.
        /// </summary>
        public static void UpdateCRC(BinaryQueue receiveBuffer, ref ushort calculatedCRC, Type anyType)
        {
            var size = (ushort)(System.Runtime.InteropServices.Marshal.SizeOf(anyType));
            calculatedCRC = Conversion.CRC16Update(calculatedCRC, receiveBuffer.Peek(size));
        }

        /// <summary>
        /// Same bookkeeping for bytes already taken from the queue, sized by the array length.
        /// </summary>
        public static void UpdateDataLengthAndCRC(byte[] buffer, ref ushort calculatedCRC, ref uint remainingDataLength)
        {
            var size = (ushort) (buffer.Length);
            calculatedCRC = Conversion.CRC16Update(calculatedCRC, buffer);
            remainingDataLength -= size;
        }

        public static void UpdateCRC(byte[] buffer, ref ushort calculatedCRC)
        {
            calculatedCRC = Conversion.CRC16Update(calculatedCRC, buffer);
        }
    }
}
