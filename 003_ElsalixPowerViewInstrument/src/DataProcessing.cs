/*
 * Picks a firmware-specific processing set for a PQ instrument and exposes its scaling, RMS
 * calculator and post-processing objects. Each of the three is built lazily on first read through
 * a subclass factory hook, under double-checked locking with its own lock, and is then cached for
 * the life of the object. Building the RMS calculator or the post-processing object reads Scaling
 * first, so both receive the same scaling instance. The public calculation methods all route
 * through RmsCalc and its sub-calculators.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Instrument
{
    public abstract class DataProcessing:IDataProcessing
    {
        /// <summary>
        /// Cached instances; null means not built yet, so a factory hook that returns null is
        /// simply called again on the next read.
        /// </summary>
        private BaseScaling _scaling;
        private BaseRmsValues _rmsCalc;
        private PostProcessActions _postProc;

        /// <summary>
        /// One lock per cached field, so building one object never waits on another field's lock.
        /// </summary>
        private readonly object _scalingCreateLock = new object();
        private readonly object _rmsCreateLock = new object();
        private readonly object _postProcCreateLock = new object();

        #region helpers
        protected abstract BaseScaling GetScalingInstance();
        protected abstract BaseRmsValues GetRmsCalcInstance(BaseScaling scaling);
        protected abstract PostProcessActions GetPostProcInstance(BaseScaling scaling);

        /// <summary>
        /// Thresholds are checked from highest down and the first match wins: firmware 115 fails
        /// 120, passes 110 and gets PQ110DataProcessing. Firmware below 92 throws
        /// NotImplementedException.
        /// </summary>
        public static DataProcessing CreateFrom(PQInstrument i)
        {
            var firmwareVersion = i.FirmwareVersionSimple;
            if (firmwareVersion >= 120)
            {
                return new PQ120DataProcessing();
            }
            if (firmwareVersion >= 110)
            {
                return new PQ110DataProcessing();
            }
            if (firmwareVersion >= 100)
            {
                return new PQ100DataProcessing();
            }
            if (firmwareVersion >= 92)
            {
                // The build number matters only for firmware 92 to 99: a specified build of 529 or
                // more selects PQ92_529, while an unspecified or lower build falls through to
                // PQ92.
                if(i.BuildVersionSimpleSpecified && i.BuildVersionSimple >= 529L)
                {
                    return new PQ92_529DataProcessing();
                }
                return new PQ92DataProcessing();
            }

            throw new NotImplementedException();
        }

        internal static DataProcessing CreateMostCompatible()
        {
            return new PQ92DataProcessing();
        }

        #endregion 
        
        #region properties
        internal BaseScaling Scaling
        {
            get
            {
                // The outer check skips the lock once built; the inner check stops a thread that
                // waited on the lock from building a second instance.
                if (_scaling == null)
                {
                    lock (_scalingCreateLock)
                    {
                        if (_scaling == null)
                        {
                            _scaling = GetScalingInstance();
                        }
                    }
                }
                return _scaling;
            }
        }

        public BaseRmsValues RmsCalc
        {
            get
            {
                if (_rmsCalc == null)
                {
                    lock (_rmsCreateLock)
                    {
                        if (_rmsCalc == null)
                        {
                            // Reading Scaling here may itself build the scaling object under its
                            // own lock first.
                            _rmsCalc = GetRmsCalcInstance(Scaling);
                        }
                    }
                }
                return _rmsCalc;
            }
        }

        public PostProcessActions PostProcessing
        {
            get
            {
                if (_postProc == null)
                {
                    lock (_postProcCreateLock)
                    {
                        if (_postProc == null)
                        {
                            _postProc = GetPostProcInstance(Scaling);
                        }
                    }
                }
                return _postProc;
            }
        }
        #endregion 

        public double GetRms(float[] values, double noiseCorrection)
        {
            // The scaling passed in comes from RmsCalc.GetScaling(), not from the Scaling
            // property.
            return RmsCalc.GetSimpleRmsCalculator().GetRms(RmsCalc.GetScaling(), values, noiseCorrection);
        }

        public SmartQIList<ScalarValue> GetAllScalarValues(IMeasurementData measurementData, IEnumerable<ScalarValue> existingScalars)
        {
            return RmsCalc.CalculateScalars(measurementData, existingScalars);
        }

        public List<HarmonicCalculation> GetAllHarmonicsAndVectorValues(MeasurementData measurementData)
        {
            var harmonicsCalc = RmsCalc.GetHarmonicsCalculator();

            var result = new List<HarmonicCalculation>();
            // One result per measurement in input order; no measurements gives an empty list.
            foreach (var x in measurementData.Measurements)
            {
                result.Add(harmonicsCalc.GetHarmonicsAndVectors(x.Measurement));
            }

            return result;
        }

        public List<ScalarValue> GetSignalingScalars(MeasurementData measurementData, AdditionalQuantityInfo signalingInfo)
        {
            var harmonicsCalc = RmsCalc.GetHarmonicsCalculator();
            var result = new List<ScalarValue>();
            foreach (var x in measurementData.Measurements)
            {
                // Non-voltage measurements are skipped; a measurement not implementing
                // ISupportQuantityInfo makes this cast throw InvalidCastException.
                if (((ISupportQuantityInfo)x.Measurement).QuantityInfo.QuantityType != QuantityType.Voltage)
                {
                    continue;
                }
                result.Add(harmonicsCalc.GetSignalingValue(x.Measurement, signalingInfo));
            }

            return result;
        }
    }
}
