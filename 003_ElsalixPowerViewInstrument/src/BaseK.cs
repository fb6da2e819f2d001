/*
 * Adds K-factor channels to a non-snapshot record, one per phase number 0 to 3 for RmsAvg voltage
 * harmonics and again for current harmonics. GetKChannel builds each one from the per-phase
 * harmonic measurements; phases with no harmonics add nothing.
 */
using System;
using Elsalix.PowerView.PQ;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.Instrument;

namespace Elsalix.PowerView.Instrument
{
	internal class BaseK : IPostProcessing
	{
		protected void CalculateK(PQDataSingleRecord pqDataSingleRecord)
		{
			if (pqDataSingleRecord.IsRecordWaveformSnapshot)
				return;

			SmartPQMList allHarmVoltages = pqDataSingleRecord.PQRecord.GetMeasurements(
				QuantityType.VoltageHarmonic, IntervalType.RmsAvg);
			
			SmartPQMList allHarmCurrents = pqDataSingleRecord.PQRecord.GetMeasurements(
				QuantityType.CurrentHarmonic, IntervalType.RmsAvg);

			for (int i = 0; i < 4; i++)
			{
				PQChannel kchannel = this.GetKChannel(allHarmVoltages, i);
				if (kchannel != null)
				{
					pqDataSingleRecord.PQRecord.AddChannel(kchannel);
				}
			}

			for (int i = 0; i < 4; i++)
			{
				PQChannel kchannel = this.GetKChannel(allHarmCurrents, i);
				if (kchannel != null)
				{
					pqDataSingleRecord.PQRecord.AddChannel(kchannel);
				}
			}
		}

		private PQChannel GetKChannel(SmartPQMList listOfHarmonicChannels, int phaseNo)
		{
			var phaseHarms = listOfHarmonicChannels.FilterByQuantity(
				quantity => quantity.PhaseNumber == phaseNo);

			PQChannel channelOfKFactor = null;

			if (phaseHarms.Count > 0)
			{
				// Every harmonic of the phase is read up to the first one's length, so each must
				// hold at least that many items.
				int length = phaseHarms[0].Length;
				QuantityInfo kFactorQuantity = null;

				// The first harmonic's quantity decides whether a voltage-related or
				// current-related custom quantity is produced.
				if (phaseHarms[0].ParentChannel.QuantityInfo.QuantityTypeWithoutQualifierAndSign 
					== QuantityType.VoltageHarmonic)
				{
					kFactorQuantity = new QuantityInfo(QuantityType.VoltageRelatedCustomQuantity, 
						PhaseType.Phase, phaseNo);
				}
				else
				{
					kFactorQuantity = new QuantityInfo(QuantityType.CurrentRelatedCustomQuantity, 
						PhaseType.Phase, phaseNo);
				}
				
				channelOfKFactor = new PQChannel(kFactorQuantity);

				PQMeasurement kFactorMeasurement = new PQMeasurement(IntervalType.RmsAvg);

				channelOfKFactor.PQMeasurements.Add(kFactorMeasurement);

				kFactorMeasurement.AllocateBuffer(length);
				
				double[] umHkSq = new double[length];
				double[] umSq = new double[length];
				
				//   D_n   sqrt( Sum_i ( V_i * Harm_i) ^ 2 )
				//---------= ---------------------------------
				//  G_n-1   sqrt( Sum_i ( V_i ) ^ 2 )
				foreach (PQMeasurement harm in phaseHarms)
				{
					// For each item index, this sums (value * h)^2 and value^2 over harmonics
					// above the first. For example, h3 = 2 and h5 = 1 give (36 + 25) / (4 + 1) =
					// 12.2, so K = sqrt(12.2), about 3.49.
					int hNo = harm.ParentChannel.QuantityInfo.HarmonicNumber;
					// the only harmonic not contributing to K factor is the 1st harmonic
					if (hNo > 1)
					{
						for (int i = 0; i < length; i++)
						{
							umHkSq[i] += Math.Pow((harm[i] * hNo), 2);
							umSq[i] += Math.Pow((harm[i]), 2);
						}
					}
				}

				for (int i = 0; i < length; i++)
				{
					// With no harmonic content above the first, the ratio is undefined, so 0 is
					// stored instead.
					if (umSq[i] != 0)
						kFactorMeasurement.AddItem(i, (float)Math.Sqrt(umHkSq[i] / umSq[i]));
					else
						kFactorMeasurement.AddItem(i, 0f);
				}
			}
			
			// Returns null when the phase has no harmonic measurements, and CalculateK then skips
			// it.
			return channelOfKFactor;
		}

		#region IPostProcessing Members

		public void Process(PQDataSingleRecord pqDataSingleRecord)
		{
			this.CalculateK(pqDataSingleRecord);
		}

		#endregion
	}
}
