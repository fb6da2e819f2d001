/*
 * Turns raw 16-bit interval values and waveform sample counts from an instrument record into
 * scaled engineering values, and decodes range, wiring and frequency fields from a meastype word.
 * Interval data goes through AddIpIntervals, which remaps THD interval types, strips and records
 * flicker overflow flags via ProcessIpValue, then scales each value with ConvertToActualIpValue,
 * whose factor comes from GetRatio once GetScalingBaseQuantityType has folded the quantity into a
 * base family. Waveform data goes through ConvertToActualWfValue, which scales every sample and
 * also appends one noise-corrected RMS scalar computed from the same window. Most steps are
 * virtual so subclasses can replace tables, ranges and gain handling.
 */
using System;
using System.Collections.Generic;
using Elsalix.PowerView.PQ;
using Elsalix.PowerView.Common.Fourier;
using Elsalix.PowerView.Common;

namespace Elsalix.PowerView.Instrument
{
    public class BaseScaling
    {
        private IChannelCodeParser channelCodeParser;

        private IClampDataCalculator clampDataCalculator;

        /// <summary>
        /// When a subclass returns false, ProcessIpValue passes flicker values through untouched
        /// instead of treating the marker bit as an overflow flag.
        /// </summary>
        protected virtual bool FlickerChannelsContainOverflowBit
        {
            get { return true; }
        }

        /// <summary>
        /// Mask for the flicker overflow marker; 32768 is bit 15 (0x8000) of a 16-bit value.
        /// </summary>
        protected virtual int FlickerOverflowBit
        {
            get { return 32768; }
        }

        /// <summary>
        /// Maps the interval types of a THD channel onto THD-specific ones: RmsMax to THDabsMax,
        /// RmsAvgOn to THDpercAvg, RmsMin to THDpercMax, and anything else to THDabsAvg.
        /// </summary>
        public virtual IntervalType GetIntervalTypeForTHD(IntervalType intervalType)
		{
			switch (intervalType)
			{
				case IntervalType.RmsMax:
					return IntervalType.THDabsMax;
				case IntervalType.RmsAvgOn:
					return IntervalType.THDpercAvg;
				case IntervalType.RmsMin:
					return IntervalType.THDpercMax;
				default:
					return IntervalType.THDabsAvg;
			}
		}

		/// <summary>
		/// Returns the low decimal digits of number, i.e. number modulo 10^decimals, with decimals
		/// capped at 5; e.g. 123456 with 5 decimals gives 23456, and 0 decimals gives 0.
		/// </summary>
		private static uint GetDecimalRest(uint number, byte decimals)
		{
			if (decimals > 5) decimals = 5;
			uint val = 1;
			while (decimals > 0)
			{
				val *= 10;
				decimals--;
			}
			uint current = number;
			current = current / val;
			current = current * val;
			number = number - current;
			return number;
		}

		/// <summary>
		/// Multiplies input by IntK as a fixed-point value with five decimal places, splitting IntK
		/// so the integer and fractional parts are multiplied separately. Example: IntK 250000 and
		/// input 3 give low part 50000*3 = 150000, so remainder 50000 and carry 1, plus high part
		/// 3*2 = 6. The output is then 7 and the return value is 50000, i.e. 7.5.
		/// </summary>
		private static uint ScaleIntoNaturalDecimal(PQClampData currclampset, ushort input, out uint output)
		{
			uint restTemp1, clampScalingValue;
			uint restPartCT = GetDecimalRest((uint)currclampset.NativeConstants.IntK, 5);
			restPartCT *= input;
			restTemp1 = restPartCT % 100000;
			uint mainPartCT = restPartCT / 100000;
			restPartCT = (uint)input * ((uint)currclampset.NativeConstants.IntK / 100000);
			mainPartCT = mainPartCT + restPartCT;
			clampScalingValue = mainPartCT;
			output = clampScalingValue;
			return restTemp1;
		}

        /// <summary>
        /// Folds a quantity into the family whose ratio GetRatio should use: all power types become
        /// ActivePower, and symmetry, unsymmetry and flicker types become FlickerPST, so they share
        /// the 0.1 factor.
        /// </summary>
        protected QuantityType GetScalingBaseQuantityType(QuantityInfo qInfo)
        {
            var originalQType = qInfo.QuantityType;
            switch (originalQType)
            {
                case QuantityType.Voltage:
                    return QuantityType.Voltage;

                case QuantityType.Current:
                    return QuantityType.Current;

                case QuantityType.ActivePower:
                case QuantityType.ReactivePower:
                case QuantityType.ApparentPower:
                    return QuantityType.ActivePower;

                case QuantityType.VoltageSymmetryPositive:
                case QuantityType.VoltageSymmetryNegative:
                case QuantityType.VoltageSymmetryZero:
                case QuantityType.CurrentSymmetryPositive:
                case QuantityType.CurrentSymmetryNegative:
                case QuantityType.CurrentSymmetryZero:
                case QuantityType.VoltageUnsymmetryNegative:
                case QuantityType.VoltageUnsymmetryZero:
                case QuantityType.CurrentUnsymmetryNegative:
                case QuantityType.CurrentUnsymmetryZero:
                case QuantityType.FlickerPST:
                case QuantityType.FlickerPLT:
                    return QuantityType.FlickerPST;

                default:
                    // Harmonics in absolute (non-percent) intervals are scaled like plain voltage
                    // or current, picking up the VT or CT ratio; percent-interval harmonics keep
                    // their own type and get a factor of 1.
                    if (!IntervalTypeFilters.IsHarmPercentInterval(qInfo.IntervalType))
                    {
                        switch (originalQType)
                        {
                            case QuantityType.VoltageHarmonic:
                            case QuantityType.VoltageInterHarmonic:
                                return QuantityType.Voltage;

                            case QuantityType.CurrentHarmonic:
                            case QuantityType.CurrentInterHarmonic:
                                return QuantityType.Current;
                        }
                    }
                    break;
            }
            return originalQType;
        }


		/// <summary>
		/// Scale factor applied after a raw value is divided by 10; any type not listed falls
		/// through to 0.1.
		/// </summary>
		internal virtual double GetRatio(IScalingData scalingData)
		{
            var quantity = GetScalingBaseQuantityType(scalingData.QuantityInfo);
			switch (quantity)
			{
				case QuantityType.Voltage:
					return scalingData.VoltageRatio.Ratio;

				case QuantityType.Current:
					return scalingData.ClampData.ClampRatio;

				case QuantityType.CurrentHarmonic:
				case QuantityType.VoltageHarmonic:
				case QuantityType.CurrentInterHarmonic:
				case QuantityType.VoltageInterHarmonic:
					return 1;

				case QuantityType.PowerFactor:
				case QuantityType.DisplacementFactor:
				case QuantityType.VoltageTHD:
				case QuantityType.CurrentTHD:
					return 0.01f;

				case QuantityType.ActivePower:
					// Power combines both the clamp and voltage ratios with a 1000 factor and the
					// subclass-controlled range scaling below.
					return scalingData.ClampData.ClampRatio * scalingData.VoltageRatio.Ratio * 1000.0 * GetPowerRatioScaling(scalingData);

				case QuantityType.FlickerPST:
				case QuantityType.FlickerPLT:
					return 0.1f;
					
				case QuantityType.Signaling:
					return 1;
					
				case QuantityType.VoltageDeviationPerc:
					return 0.1f;
			}
			return 0.1f;
		}

        /// <summary>
        /// Range divided by 100; e.g. a range of 100 leaves the power factor unchanged and a range
        /// of 10 shrinks it to a tenth.
        /// </summary>
        protected virtual double GetPowerRatioScaling(IScalingData scalingData)
        {
            return (scalingData.CurrentRatio.Range) / 100.0;
        }

		internal virtual double GetRatio(IntermediateData pqIntermediateData, QuantityInfo quantityInfo)
		{
			return GetRatio(ScalingData.FromIntermediateData(pqIntermediateData, quantityInfo));
		}

		internal virtual float ConvertToActualIpValue(ushort inputValue, IScalingData scalingData)
		{
			// 0xFFFF marks a missing value and becomes NaN before any scaling; otherwise the
			// result is input/10 times the ratio, e.g. 2301 with ratio 1 gives 230.1.
			if (inputValue == 0xFFFF)
				return float.NaN;
			double ratiof = GetRatio(scalingData);
			return (float)((inputValue / 10f) * ratiof);
		}

		internal virtual float ConvertToAlarmRecordedValue(ushort inputValue, IScalingData scalingData)
		{
			return ConvertToActualIpValue(inputValue, scalingData);
		}

		/// <summary>
		/// Tables read only by GetNativeSqrtInternal: SQ_NOR has 32 entries indexed by the
		/// leading-zero count of a 32-bit input, and SQ_VAL has 129 entries so that index hight+1
		/// stays in range.
		/// </summary>
		protected static readonly ushort[] SQ_NOR = 
		{
			65535, 46340, 32768, 23170, 16384, 11585, 8192, 5793, 4096, 2896, 2048, 1448, 1024, 724, 512, 362,
			256, 181, 128, 91, 64, 45, 32, 23, 16, 11, 8, 6, 4, 3, 2, 1
		};

		protected static readonly ushort[] SQ_VAL = 
		{
			46341, 46522, 46702, 46881, 47059, 47237, 47415, 47591, 47767, 47942, 48117, 48291, 48465, 48637, 48809, 48981,
			49152, 49322, 49492, 49661, 49830, 49998, 50166, 50332, 50499, 50665, 50830, 50995, 51159, 51323, 51486, 51649,
			51811, 51972, 52134, 52294, 52454, 52614, 52773, 52932, 53090, 53248, 53405, 53562, 53719, 53874, 54030, 54185,
			54340, 54494, 54647, 54801, 54954, 55106, 55258, 55410, 55561, 55712, 55862, 56012, 56162, 56311, 56459, 56608,
			56756, 56903, 57051, 57198, 57344, 57490, 57636, 57781, 57926, 58071, 58215, 58359, 58503, 58646, 58789, 58931,
			59073, 59215, 59357, 59498, 59639, 59779, 59919, 60059, 60199, 60338, 60477, 60615, 60754, 60891, 61029, 61166,
			61303, 61440, 61576, 61712, 61848, 61984, 62119, 62254, 62388, 62523, 62657, 62790, 62924, 63057, 63190, 63323,
			63455, 63587, 63719, 63850, 63982, 64113, 64243, 64374, 64504, 64634, 64763, 64893, 65022, 65151, 65280, 65408, 65535
		};

		/// <summary>
		/// Counts the leading zero bits of a 16-bit value; e.g. 0x0100 gives 7, and 0 gives 0
		/// rather than looping forever.
		/// </summary>
		protected static byte _prior(ushort inp)
		{
			if (inp == 0) return 0;
			byte res = 0;
			while ((inp & 0x8000) == 0)
			{
				inp <<= 1;
				res++;
			}
			return res;
		}
        
		/// <summary>
		/// Integer approximation that shifts the input left until bit 31 is set, counting the
		/// shifts in i. It then takes the top 16 bits, linearly interpolates between two adjacent
		/// SQ_VAL entries using the low byte, and rescales by SQ_NOR[i] / 65536. Zero returns 0
		/// early because the shift loop would not end.
		/// </summary>
		protected virtual ushort GetNativeSqrtInternal(uint inp)
		{
			if (inp == 0) return 0;
			ushort out1;
			uint inp_temp;
			byte hight, lov, i;
			uint pom1, pom2;
			i = 0;
			inp_temp = inp;
			while ((inp_temp & 0x80000000) == 0)
			{
				inp_temp <<= 1;
				i++;
			}
			inp_temp >>= 16;
			// After normalisation the top byte is always 128..255, so the modulo maps it to 0..127
			// for indexing SQ_VAL.
			hight = (byte)(inp_temp / 256);
			hight = (byte)(hight % 128);
			lov = (byte)(inp_temp % 256);
			pom1 = (uint)(SQ_VAL[hight + 1] - SQ_VAL[hight]);
			pom1 = pom1 * lov;
			pom1 = pom1 / 256;
			pom1 = pom1 + SQ_VAL[hight];
			pom2 = SQ_NOR[i];
			pom1 = pom1 * pom2;
			pom1 = pom1 / 65536;
			out1 = (ushort)pom1;
			return out1;
		}

		/// <summary>
		/// Non-positive input yields 0 instead of NaN, so noise and RMS paths never produce NaN
		/// from a negative difference.
		/// </summary>
		public double NativeSqrt(double input)
		{
			if (input <= 0)
				return 0;
			else
				return Math.Sqrt(input);
		}

		public ushort RemoveFlickerFlagAndSaveOverflowBit(ushort inputValue, IntermediateData pqIntermediateData,
			QuantityInfo quantityInfo, IntervalType intervalType, int currentIntervalNo)
		{
			const ushort NAN_VALUE = 0xFFFF;
			var retVal = inputValue;
			// The check comes before the bit test because 0xFFFF also has the overflow bit set and
			// would otherwise be stripped and flagged.
			if (retVal == NAN_VALUE)
				return retVal;

			// A set overflow bit is cleared from the value and recorded against this interval,
			// quantity and interval type in the intermediate data; e.g. 0x8005 becomes 5 with the
			// flag set.
			if ((retVal & FlickerOverflowBit) > 0)
			{
				retVal = RemoveFlickerOverflowFlagInternal(retVal);
				pqIntermediateData.SetFlickerOverflowFlag(currentIntervalNo, quantityInfo, intervalType);
			}
			
			return retVal;
		}

		protected ushort RemoveFlickerOverflowFlagInternal(ushort inputValue)
		{
			return (ushort)(inputValue & ~FlickerOverflowBit);
		}

		/// <summary>
		/// Scales one waveform sample: the count is multiplied by sqrt(32) before gain and
		/// rounding, then scaled by the VT/CT ratio over 5792 and divided by 10, with precision
		/// limited to float.
		/// </summary>
		protected virtual double GetWfValueInternal(double inputValue, double ratioVtCt, double gainConst)
		{
			double ret = GetRmsFromCounts(inputValue * Math.Sqrt(32), gainConst);
			ret = ret * ratioVtCt / 5792 /*181.0 * 32*/;
			return (float)(ret / 10);
		}

		protected virtual double GetWfValueRms3WInternal(double rms, double ratioVtCt, double gainConst, double noiseThreshold)
		{
			return GetWfValueRmsInternal(rms, ratioVtCt, gainConst, noiseThreshold);
		}

		/// <summary>
		/// RMS path: gain and rounding are applied to the RMS count, and noise is removed before
		/// the ratio is applied, so the threshold is compared in unscaled units.
		/// </summary>
		protected virtual double GetWfValueRmsInternal(double inputValue, double ratioVtCt, double gainConst, double noiseThreshold)
		{
			double ret = GetRmsFromCounts(inputValue, gainConst);
			ret /= 5792 /*181.0 * 32*/;
			return (float)(NoiseCorrectionRms(ret, noiseThreshold) * ratioVtCt / 10.0);
		}

		/// <summary>
		/// Hook for subclasses to adjust the channel gain from the scaling data; the base returns
		/// it unchanged.
		/// </summary>
		protected virtual double AdjustGainInternal(ScalingData convData, double channelGain)
		{
			return channelGain;
		}

		/// <summary>
		/// Shared by the signed and unsigned single-sample wrappers below, which differ only in the
		/// input type widened to double.
		/// </summary>
		internal virtual double ConvertSingleItemToActualWfValueAnySign(double inputValue, ScalingData scalingData, ConversionConstants convConst)
		{
			double ratioCorrection = GetRatio(scalingData);
			double gainCorrection = AdjustGainInternal(scalingData, convConst.Gain);
			return GetWfValueInternal(inputValue, ratioCorrection, gainCorrection);
		}

		internal double ConvertToActualWfValueSigned(short inputValue, ScalingData convData, ConversionConstants convConst)
		{
			return ConvertSingleItemToActualWfValueAnySign(inputValue, convData, convConst);
		}

		internal double ConvertToActualWfValueUnsigned(ushort inputValue, ScalingData scalingData, ConversionConstants convConst)
		{
			return ConvertSingleItemToActualWfValueAnySign(inputValue, scalingData, convConst);
		}

		/// <summary>
		/// Sample counts of the 20 groups summed by GetRmsValueInCounts; they total 1024, so the
		/// waveform passed there must hold at least that many samples.
		/// </summary>
		protected readonly byte[] unitLen = { 51, 51, 51, 52, 51, 51, 51, 52, 51, 51, 51, 52, 51, 51, 51, 52, 51, 51, 51, 51 };
				
        /// <summary>
        /// Scales every sample with one ratio and gain computed up front, then derives the RMS from
        /// the same raw samples and appends it as a scalar to rmsListToUpdate, which the caller
        /// must supply non-null.
        /// </summary>
        internal virtual float[] ConvertToActualWfValue(short[] inputValue, ScalingData scalingData, 
            ConversionConstants convConst, List<ScalarValue> rmsListToUpdate)
		{
			int inputValueLength = inputValue.Length;
			double ratioCorrection = GetRatio(scalingData);
			double gainCorrection = AdjustGainInternal(scalingData, convConst.Gain); //- same for both rms and wf values
			double noiseThreshold = convConst.NoiseCorrection;
			float[] ret = new float[inputValueLength];

			int i;

			for (i = 0; i < inputValue.Length; i++)
                ret[i] = (float)GetWfValueInternal(inputValue[i], ratioCorrection, gainCorrection);

            // Wiring Unknown uses the plain RMS path; every other wiring uses the 3W hook, which
            // in this base class does the same thing.
            var rmsCounts = GetRmsValueInCounts(inputValue, scalingData);			
			double rms = 0;
			if (scalingData.WiringConfiguration == WiringConfiguration.Unknown)
			{
                rms = GetWfValueRmsInternal(rmsCounts, ratioCorrection, gainCorrection, noiseThreshold);
			}
			else
			{
                rms = GetWfValueRms3WInternal(rmsCounts, ratioCorrection, gainCorrection, noiseThreshold);
			}
			rmsListToUpdate.Add(new ScalarValue(
			    scalingData.QuantityInfo, rms));

			return ret;
		}
        
        /// <summary>
        /// For each of the 20 groups, sums squared absolute samples, divides the sum by 8 rounding
        /// to nearest (the +4), and accumulates. The total is divided by 4 and square-rooted, so
        /// the overall divisor is 32.
        /// </summary>
        protected virtual double GetRmsValueInCounts(short[] inputValue, ScalingData scalingData)
        {
            int j = 0;
			ulong suma = 0, t1 = 0;
			byte k, m;
			for (k = 0; k < 20; k++)
			{
				t1 = 0;
				for (m = unitLen[k]; m > 0; m--)
				{
					short value = inputValue[j++];
					if (value < 0)
						value = (short)(-value);
					t1 += (uint)(value * value);
				}
				
				suma += (t1 + 4) / 8;
			}
			suma /= 4;
            return NativeSqrt(suma);
        }

		/// <summary>
		/// Range tables indexed by the range fields of meastype; they are exposed through virtual
		/// properties so subclasses can supply their own arrays.
		/// </summary>
		private readonly double[] rangeI = new double[] { 10, 100 };
		private readonly double[] rangeU = new double[] { 550, 300, 130, 70 };
		private readonly double[] rangeU3W = new double[] { 952, 519, 225, 121 };

		internal virtual double[] RangeI { get { return rangeI; } }

		internal virtual double[] RangeU { get { return rangeU; } }

		internal virtual double[] RangeU3W { get { return rangeU3W; } }

		internal virtual double ProcessorFrequencyKHz { get { return 20.0; } }
        public IChannelCodeParser ChannelCodeParser
        {
            get { return channelCodeParser; }
            protected set { channelCodeParser = value; }
        }
		internal double GetVoltageRatio(ushort vt)
		{
			return vt;
		}

		internal double GetCurrentRatio(ushort ct)
		{
			return ct;
		}

		/// <summary>
		/// Applies gain and rounds halves away from zero; e.g. 2.5 counts at gain 1 gives 3.
		/// </summary>
		protected virtual double GetRmsFromCounts(double counts, double channelGainModified)
		{
			return Math.Round(counts * channelGainModified, MidpointRounding.AwayFromZero);
		}

        protected virtual IClampDataCalculator GetClampDataCalculator()
        {
            return new BaseClampDataCalculator();
        }

        /// <summary>
        /// Created on first access through the virtual factory, then reused for the lifetime of
        /// this instance.
        /// </summary>
        public IClampDataCalculator ClampDataCalculator
        {
            get
            {
                if (clampDataCalculator == null)
                {
                    clampDataCalculator = GetClampDataCalculator();
                }
                return clampDataCalculator;
            }
        }

        #region
        /// <summary>
        /// Only flicker-category values are treated specially, and only while
        /// FlickerChannelsContainOverflowBit is true.
        /// </summary>
        public ushort ProcessIpValue(ushort value, IntermediateData intermediateData,
            QuantityInfo qInfo, Elsalix.PowerView.PQ.IntervalType iType, int intervalNumber)
        {
            if (FlickerChannelsContainOverflowBit &&
                qInfo.QuantityCategory == QuantityCategory.Flicker)
            {
                return RemoveFlickerFlagAndSaveOverflowBit(value, intermediateData, qInfo, iType, intervalNumber);
            }
            else
            {
                return value;
            }
            
        }


        /// <summary>
        /// Changes both values and intervalTypes in place, so the caller sees processed values and
        /// any remapped THD types. intervalTypes must be at least as long as values.
        /// </summary>
        public void AddIpIntervals(PQDataSingleRecord pqDataSingleRecord, int currentChannelNo, int currentIntervalNo,
            IntermediateData intermediateData, ushort[] values, IntervalType[] intervalTypes)
        {
            var valuesLength = values.Length;            
            PQChannelDefinition currentChDef = intermediateData.ChannelDefinitions[currentChannelNo];
            // Remapping happens before the loop so the flag record, QuantityInfo and measurement
            // index all use the THD interval type.
            if (currentChDef.QuantityInfo.QuantityCategory == QuantityCategory.THD)
            {
                for (int j = 0; j < intervalTypes.Length; j++)
                {
                    intervalTypes[j] = GetIntervalTypeForTHD(intervalTypes[j]);
                }
            }

            for (int i = 0; i < valuesLength; i++)
            {
                values[i] = ProcessIpValue(values[i], intermediateData, 
                    currentChDef.QuantityInfo, intervalTypes[i], currentIntervalNo);
                
                // Each value is scaled with a QuantityInfo carrying its own interval type, so
                // percent and absolute harmonic intervals get different ratios.
                QuantityInfo quantityInfoIp = currentChDef.QuantityInfo.SetIntervalType(intervalTypes[i]);

                float value = ConvertToActualIpValue(values[i], 
                    ScalingData.FromIntermediateData(intermediateData, quantityInfoIp));
                pqDataSingleRecord.AddSingleIpValue(currentChannelNo, currentChDef.GetMeasurementIndex(intervalTypes[i]),
                    currentIntervalNo, value);
            }
        }
        #endregion
        /// <summary>
        /// Rounds to 5 decimal places with halves away from zero.
        /// </summary>
        protected double AdjustValue(double value)
        {
            return Math.Round(value, 5, MidpointRounding.AwayFromZero);
        }

		/// <summary>
		/// Counts polarity changes of the voltage samples and, at each counted change, votes on the
		/// current's sign, returning the net vote. Rising voltage with positive current and falling
		/// voltage with non-positive current each subtract one, and the opposite cases add one.
		/// uPtr must be non-empty and iPtr at least as long.
		/// </summary>
		public virtual int GetQsign(float[] uPtr, float[] iPtr)
		{
			uint i;
			int res, polarity, period;
			uint length = (uint)uPtr.Length;

			// Zero voltage counts as negative, both here and in the loop below.
			polarity = (uPtr[0] > 0) ? 0 : 1;

			res = 0;
			// period holds the countdown index of the last counted crossing. Starting it at length
			// + length/10 makes the first gap length/10; e.g. for 1024 samples it is 102, so an
			// immediate first crossing is already counted.
			period = (int)length + (int)length / 10;

			int j = 0;
			for (i = length; i > 0; i--)
			{
				var richtungV = uPtr[j];
				var richtungI = iPtr[j] / 2;
				j++;
				if (richtungV > 0)
				{
					if (polarity == 1)
					{
						// Crossings closer than 96 samples to the last counted one change polarity
						// but cast no vote, which stops ripple near zero from being counted twice.
						if (period - i > 95)
						{
							period = (int)i;
							if (richtungI > 0)
								res--;
							else
								res++;
						}
						polarity = 0;
					}

				}
				else
				{
					if (polarity == 0)
					{
						if (period - i > 95)
						{
							period = (int)i;
							if (richtungI > 0)
								res++;
							else
								res--;
						}
						polarity = 1;
					}
				}
			}
			return res;
		}

		/// <summary>
		/// Removes noise in quadrature: sqrt(rms² − noise²), e.g. rms 5 and noise 3 give 4. Values
		/// at or below the noise level become 0, and a zero threshold leaves rms unchanged.
		/// </summary>
		public virtual double NoiseCorrectionRms(double rms, double noiseCorr)
		{
			if (noiseCorr == 0.0)
				return rms;
			double tmp = noiseCorr;
			if (rms > tmp)
				return NativeSqrt(Math.Pow(rms, 2) - Math.Pow(tmp, 2));
			return (0);
		}

		/// <summary>
		/// Same quadrature subtraction as NoiseCorrectionRms, applied with the threshold in raw
		/// counts.
		/// </summary>
		public virtual double NoiseCorrectionCounts(double counts, double noiseCorrInCounts)
		{
			if (noiseCorrInCounts == 0.0)
				return counts;
			double tmp = noiseCorrInCounts;
			if (counts > tmp)
				return NativeSqrt(Math.Pow(counts, 2) - Math.Pow(tmp, 2));
			return 0;
		}

		/// <summary>
		/// Bits 4..7 of meastype select the current range; an index past the table logs a warning
		/// and falls back to entry 0.
		/// </summary>
		public double GetCurrentRangeFromMeastype(ushort meastype)
		{
			int Irange = (meastype >> 4) & 0x0F;
			if (Irange >= RangeI.Length)
			{
				Irange = 0;
				Log.WriteLine(this, "WARNING !!! Unrecognized Irange in meastype");
			}
			return RangeI[Irange];
		}

		/// <summary>
		/// Bits 8..11 select the voltage range, and the wiring bit chooses the table. Example:
		/// 0x0110 has range index 1 and bit 0 clear, so it returns RangeU3W[1] = 519.
		/// </summary>
		public double GetVoltageRangeFromMeastype(ushort meastype)
		{
			int Urange = (meastype >> 8) & 0x0F;
			if (Urange >= RangeU.Length)
			{
				Urange = 0;
				Log.WriteLine(this, "WARNING !!! Unrecognized Urange in meastype");
			}
			switch (GetWiringConfigurationFromMeastype(meastype))
			{
				case WiringConfiguration.FourWire: return RangeU3W[Urange];
				case WiringConfiguration.Unknown: return RangeU[Urange];
				default: throw new NotImplementedException("Unknown voltage range");
			}
		}

		/// <summary>
		/// Only bit 0 is read, 0 meaning FourWire and 1 Unknown, so the default branch cannot be
		/// reached.
		/// </summary>
		public WiringConfiguration GetWiringConfigurationFromMeastype(ushort meastype)
		{
			switch (meastype & 0x01)
			{
				case 0: return WiringConfiguration.FourWire;
				case 1: return WiringConfiguration.Unknown;
				default: throw new NotImplementedException("Unknown wiring config");
			}
		}

		/// <summary>
		/// Raw value is in units of 1/500 Hz; e.g. 25000 gives 50.0.
		/// </summary>
		public double GetFrequency(ushort p)
		{
			return p / 500.0;
		}
        
        /// <summary>
        /// The base throws, so any subclass whose callers need an interval flags parser must
        /// override this.
        /// </summary>
        public virtual IIpFlagsParser GetIpFlagsParser()
        {
            throw new NotImplementedException("Not used in fw9.2");
        }
    }
}
