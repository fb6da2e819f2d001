/*
 * Wraps a parent intervals provider for GOST reporting: voltage criteria are swapped for
 * percent-deviation criteria, and per-phase RMS voltage measurements gain derived positive and
 * negative deviation series. The constructor fixes the nominal voltage and the criteria list once.
 * GetMeasurements builds its extended list on first call and caches it. Events pass straight
 * through from the parent.
 */
using System.Collections.Generic;
using System.Linq;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Reporting
{
	internal class GostSpecificIntervalsProvider : IIntervalsProvider
	{
		private readonly IIntervalsProvider _parent;
		private readonly IPQCriteriaProvider _criteriaProvider;
		/// <summary>
		/// Null until the first GetMeasurements call, then holds the cached list, including any
		/// derived deviation series.
		/// </summary>
		private IList<IMeasurementInfo> _measurements;
		private readonly PQDataSingleRecord _rec;
		private readonly double _nominalVoltage;

		public IIntervalsProvider ParentProvider
		{
			get { return _parent; }
		}

		public IPQCriteriaProvider CriteriaProvider
		{
			get { return _criteriaProvider; }
		}

		public PQDataSingleRecord Record
		{
			get { return _rec; }
		}

		public double NominalVoltage
		{
			get { return _nominalVoltage; }
		}

		public GostSpecificIntervalsProvider(PQDataSingleRecord rec, IIntervalsProvider parentProvider,
			IPQCriteriaProvider criteriaProvider)
		{
			_parent = parentProvider;
			_rec = rec;
			
			var critList = criteriaProvider.List;
			// Every Voltage criterion is replaced by two deviation criteria; if there are several,
			// the nominal voltage ends up as the last one's ReferenceValue.
			var newCriteria = new List<PQCriteria>();
			for (int i = 0; i < critList.Count; i++)
			{
				var crit = critList[i];
				if (crit.QuantityInfo.QuantityType == QuantityType.Voltage)
				{
					_nominalVoltage = crit.ReferenceValue;
					newCriteria.AddRange(GetDeviationCriteria(crit));
				}
				else
				{
					newCriteria.Add(crit);
				}
			}

			// With no voltage criterion, or a zero reference, the value is still 0, so 220.0 is
			// used; this also keeps the division in GetMeasurements away from zero.
			if (_nominalVoltage == 0.0)
			{
				_nominalVoltage = 220.0;
			}

			_criteriaProvider = new ListCriteriaProvider(PQStandard.Unknown, newCriteria);
		}

		public IEnumerable<IMeasurementInfo> GetMeasurements()
		{
			if (_measurements == null)
			{
				var list = _parent.GetMeasurements().ToList();
				// Derivation is skipped when the parent already supplies deviation series, so they
				// are not added twice.
				if (!list.Any(p => p.QuantityInfo.QuantityType == QuantityType.VoltagePositiveDeviationPerc
				                   || p.QuantityInfo.QuantityType == QuantityType.VoltageNegativeDeviationPerc))
				{
					var nominalVoltage = _nominalVoltage;
					var rmsList = list.Where(p => p.QuantityInfo.QuantityType == QuantityType.Voltage
					                              && p.IntervalType == IntervalType.RmsAvg 
					                              && p.QuantityInfo.PhaseNumber > 0).ToArray();
					foreach (var b in rmsList)
					{
						var data = b.Data;
						var count = data.Count;
						var plus = new float[count];
						var minus = new float[count];
						// Scales stored values by their unit prefix so they can be compared with
						// the nominal voltage.
						var measRatio = PQConversion.GetRatioFromUnitPrefix(b.UnitInfo.UnitPrefix);

						for (int i = 0; i < count; i++)
						{
							float d = data[i];
							if (float.IsNaN(d))
							{
								minus[i] = float.NaN;
								plus[i] = float.NaN;
							}
							else
							{
								var actualRms = d*measRatio;
								// Example: nominal 220 and reading 231 give |231-220|/220*100 = 5,
								// stored in plus with minus left at 0; reading 209 gives 5 in
								// minus and 0 in plus.
								var res = (float) (System.Math.Abs(actualRms - nominalVoltage)/
								                   nominalVoltage*100);
								if (actualRms >= nominalVoltage)
								{
									plus[i] = res;
								}
								else
								{
									minus[i] = res;
								}
							}
						}

						list.Add(new MeasurementInfo(plus, 
							b.QuantityInfo.SetQuantityType(QuantityType.VoltagePositiveDeviationPerc),
							b.IntervalType,
							new UnitInfo(Unit.Percent)));
						list.Add(new MeasurementInfo(minus,
							b.QuantityInfo.SetQuantityType(QuantityType.VoltageNegativeDeviationPerc),
							b.IntervalType,
							new UnitInfo(Unit.Percent)));

					}
				}

				_measurements = list;
			}

			return _measurements;
		}

		public IEnumerable<PQEvent> GetEvents()
		{
			return _parent.GetEvents();
		}

		private static IEnumerable<PQCriteria> GetDeviationCriteria(PQCriteria rmsVoltageCriteria)
		{
			yield return new PQCriteria(rmsVoltageCriteria.QuantityInfo.SetQuantityType(QuantityType.VoltagePositiveDeviationPerc),
				new UnitInfo(Unit.Percent),
				0, 0, rmsVoltageCriteria.MaxThreshold, rmsVoltageCriteria.PercentOfIntervalsToConsider);


			// MinThreshold is taken as an absolute value, so a limit of -10 becomes a ceiling of
			// 10 percent for negative deviation.
			yield return new PQCriteria(rmsVoltageCriteria.QuantityInfo.SetQuantityType(QuantityType.VoltageNegativeDeviationPerc),
				new UnitInfo(Unit.Percent),
				0, 0, System.Math.Abs(rmsVoltageCriteria.MinThreshold), rmsVoltageCriteria.PercentOfIntervalsToConsider);
		}
	}
}
