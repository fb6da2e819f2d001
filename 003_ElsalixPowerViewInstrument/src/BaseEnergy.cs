/*
 * Derives energy channels from the power channels of a non-snapshot record that has properties and
 * actual timestamps. For each qualifying channel with a non-empty RmsAvg measurement,
 * CalculateEnergy multiplies each interval's value by that interval's length in hours. It gives
 * the result the energy type mapped from the power type. The two virtual hooks let a subclass
 * change which channels qualify and how types map.
 */
using System;
using System.Collections.Generic;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Instrument
{
	internal class BaseEnergy : IPostProcessing
	{
		#region Virtual methods

		/// <summary>
		/// Selects every channel whose quantity category is Power; all other channels are left out
		/// of the energy pass.
		/// </summary>
		protected virtual bool ShouldCalculateEnergy(PQChannel singleChan)
		{
			return singleChan.QuantityInfo.QuantityCategory == QuantityCategory.Power;
		}

		/// <summary>
		/// Capacitive power maps to inductive energy and inductive power to capacitive energy; any
		/// type not listed yields QuantityType.None.
		/// </summary>
		protected virtual QuantityType GetEnergyTypeFromPower(QuantityType powerType)
		{
			switch (powerType)
			{
				case QuantityType.ActivePower:
					return QuantityType.ActiveEnergy;

				case QuantityType.ActivePowerPositive:
					return QuantityType.ActiveEnergyPositive;

				case QuantityType.ReactivePowerCapacitiveNegative:
					return QuantityType.ReactiveEnergyInductiveNegative;

				case QuantityType.ReactivePowerCapacitivePositive:
					return QuantityType.ReactiveEnergyInductivePositive;

				case QuantityType.ReactivePowerInductiveNegative:
					return QuantityType.ReactiveEnergyCapacitiveNegative;

				case QuantityType.ReactivePowerInductivePositive:
					return QuantityType.ReactiveEnergyCapacitivePositive;

				case QuantityType.ApparentPower:
					return QuantityType.ApparentEnergy;

				case QuantityType.ApparentPowerPositive:
					return QuantityType.ApparentEnergyPositive;
			}

			return QuantityType.None;
		}

		protected virtual void CalculateEnergy(PQDataSingleRecord pqDataSingleRecord)
		{
			if (pqDataSingleRecord.IsRecordWaveformSnapshot)
				return;

			if (pqDataSingleRecord.PQRecordProperties == null)
				return;

			if (pqDataSingleRecord.PQTimeAxis == null)
				return;

			if (pqDataSingleRecord.PQTimeAxis.ActualDateTime == null)
				return;

			var dts = pqDataSingleRecord.PQTimeAxis.ActualDateTime;

			var newEnergyValues = new List<PQChannel>();
			foreach (var singleChan in pqDataSingleRecord.PQRecord.PQChannels)
			{
				if (ShouldCalculateEnergy(singleChan))
				{
					var meas = singleChan.FindMeasurement(IntervalType.RmsAvg);
					if (meas != null && meas.Length > 0)
					{
						var newEnergyChannel = new PQChannel(singleChan.QuantityInfo.SetQuantityType(GetEnergyTypeFromPower(singleChan.QuantityInfo.QuantityType)));

						var newEnergyArray = new float[meas.Length];
						TimeSpan timeDiff;
						// The first interval runs from the record's actual start time to the first
						// timestamp, and each later one runs between consecutive timestamps, so
						// dts must hold at least as many entries as the measurement.
						timeDiff = dts[0].Subtract(pqDataSingleRecord.PQRecordProperties.ActualStartTime);

						// A first timestamp at or before the start time would give zero or
						// negative energy, so the configured interval duration, read as seconds,
						// is used instead.
						if (timeDiff.TotalSeconds <= 0)
							timeDiff = TimeSpan.FromSeconds(pqDataSingleRecord.PQRecordProperties.ActualSettingsUsed.IntervalDuration);

						// Dividing value times seconds by 3600 gives value times hours: 1200 over
						// a 600 s interval becomes 1200 * 600 / 3600 = 200.
						newEnergyArray[0] = (float)((meas[0] * timeDiff.TotalSeconds) / 3600.0);
						for (int i = 1; i < meas.Length; i++)
						{
							timeDiff = dts[i].Subtract(dts[i - 1]);
							newEnergyArray[i] = (float)((meas[i] * timeDiff.TotalSeconds) / 3600.0);
						}
						var newEnergyMeas = new PQMeasurement(IntervalType.RmsAvg, newEnergyChannel.QuantityInfo.QuantityType.GetDefaultUnit(), newEnergyArray);
						// The source's unit prefix is carried over because the values are not
						// rescaled.
						newEnergyMeas.UnitInfo = newEnergyMeas.UnitInfo.SetUnitPrefix(meas.UnitInfo.UnitPrefix);
						newEnergyChannel.PQMeasurements.Add(newEnergyMeas);

						newEnergyValues.Add(newEnergyChannel);
					}
				}
			}

			// Channels are added only after the scan, so the enumerated channel collection is not
			// changed during the loop.
			foreach (var newEnergyValue in newEnergyValues)
			{
				pqDataSingleRecord.PQRecord.PQChannels.Add(newEnergyValue);
			}
		}

		#endregion

		#region IPostProcessing Members

		public void Process(PQDataSingleRecord pqDataSingleRecord)
		{
			CalculateEnergy(pqDataSingleRecord);
		}

		#endregion
	}
}
