/*
 * Derives symmetrical components and unbalance percentages from the per-phase voltage and current
 * vectors of a waveform snapshot record, and adds the results back to that record. It runs as a
 * post-processing step: Process hands the record to the virtual CalculateSymmetry, which does
 * nothing for other records or when any phase vector is missing.
 */
using Elsalix.PowerView.Common;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Instrument
{
    internal class BaseSymmetry : IPostProcessing
    {
        /// <summary>
        /// Collects phase 1..3 vectors, with voltages limited to the primary phase type of the
        /// wiring and currents of any phase type; a later vector for the same phase overwrites an
        /// earlier one. Phase numbers above 3 would fall outside the arrays.
        /// </summary>
        protected virtual void CalculateSymmetry(PQDataSingleRecord pqDataSingleRecord)
        {
            Log.DebugWriteLine(this, "Calculating harmonics (for snapshots only)");
            if(pqDataSingleRecord != null && pqDataSingleRecord.PQRecordProperties != null &&
                pqDataSingleRecord.IsRecordWaveformSnapshot)
            {
                VectorValue[] VRST = new VectorValue[3];
                VectorValue[] IRST = new VectorValue[3];
                var primaryPhaseType = PQConversion.GetPhaseType(pqDataSingleRecord.PQRecordProperties.ActualSettingsUsed.WiringConfiguration);
                pqDataSingleRecord.PQRecord.GetVectors().ExecuteForAll((vectorValue)=>
                    {
                        if (vectorValue.QuantityInfo.PhaseNumber > 0)
                        {
                            if (vectorValue.QuantityInfo.QuantityType == QuantityType.Voltage &&
                                vectorValue.QuantityInfo.PhaseType == primaryPhaseType)
                            {
                                VRST[vectorValue.QuantityInfo.PhaseNumber - 1] = vectorValue;
                            }
                            else if (vectorValue.QuantityInfo.QuantityType == QuantityType.Current)
                            {
                                IRST[vectorValue.QuantityInfo.PhaseNumber - 1] = vectorValue;
                            }
                        }
                    }
                );

                var aOPrim = new VectorValue(2.0943951023931953); //120 deg.
                var aOSec = new VectorValue(4.1887902047863905); //240 deg.
                // All six phase vectors must be present; otherwise the method returns without
                // adding anything to the record.
                for (int i = 0; i < 3; i++)
                {
                    if (VRST[i] == null || IRST[i] == null)
                    {
                        return;
                    }
                }

                // Standard symmetrical-component formulas: zero sequence is the plain average,
                // while positive and negative sequence rotate phases 2 and 3 by 120° and 240° in
                // opposite orders before averaging.
                var vM0 = (VRST[0] + VRST[1] + VRST[2]) / 3;
                var vM1 = (VRST[0] + aOPrim * VRST[1] + aOSec * VRST[2]) / 3;
                var vM2 = (VRST[0] + aOSec * VRST[1] + aOPrim * VRST[2]) / 3;
                var iM0 = (IRST[0] + IRST[1] + IRST[2]) / 3;
                var iM1 = (IRST[0] + aOPrim * IRST[1] + aOSec * IRST[2]) / 3;
                var iM2 = (IRST[0] + aOSec * IRST[1] + aOPrim * IRST[2]) / 3;

                vM0.QuantityInfo = new QuantityInfo(QuantityType.VoltageSymmetryZero, PhaseType.Undefined);
                vM1.QuantityInfo = new QuantityInfo(QuantityType.VoltageSymmetryPositive, PhaseType.Undefined);
                vM2.QuantityInfo = new QuantityInfo(QuantityType.VoltageSymmetryNegative, PhaseType.Undefined);
                iM0.QuantityInfo = new QuantityInfo(QuantityType.CurrentSymmetryZero, PhaseType.Undefined);
                iM1.QuantityInfo = new QuantityInfo(QuantityType.CurrentSymmetryPositive, PhaseType.Undefined);
                iM2.QuantityInfo = new QuantityInfo(QuantityType.CurrentSymmetryNegative, PhaseType.Undefined);

                pqDataSingleRecord.PQRecord.AddVector(vM0);
                pqDataSingleRecord.PQRecord.AddVector(vM1);
                pqDataSingleRecord.PQRecord.AddVector(vM2);
                pqDataSingleRecord.PQRecord.AddVector(iM0);
                pqDataSingleRecord.PQRecord.AddVector(iM1);
                pqDataSingleRecord.PQRecord.AddVector(iM2);

                // Unbalance is the negative or zero sequence magnitude as a percent of the
                // positive one, capped at 100. A zero positive sequence reports 100. Example: |V2|
                // 2.3 over |V1| 230 gives 1.0.
                var ubV = (vM1.AbsoluteValue != 0) ? (vM2.AbsoluteValue / vM1.AbsoluteValue) * 100.0 : 100;
                if (ubV > 100)
                    ubV = 100;
                var uoV = (vM1.AbsoluteValue != 0) ? (vM0.AbsoluteValue / vM1.AbsoluteValue) * 100.0 : 100;
                if (uoV > 100)
                    uoV = 100;
                var ubI = (iM1.AbsoluteValue != 0) ? (iM2.AbsoluteValue / iM1.AbsoluteValue) * 100.0 : 100;
                if (ubI > 100)
                    ubI = 100;
                var uoI = (iM1.AbsoluteValue != 0) ? (iM0.AbsoluteValue / iM1.AbsoluteValue) * 100.0 : 100;
                if (uoI > 100)
                    uoI = 100;

                pqDataSingleRecord.PQRecord.AddScalar(new ScalarValue(QuantityType.VoltageUnsymmetryNegative,
                    PhaseType.Undefined, ubV));
                pqDataSingleRecord.PQRecord.AddScalar(new ScalarValue(QuantityType.VoltageUnsymmetryZero,
                    PhaseType.Undefined, uoV));
                pqDataSingleRecord.PQRecord.AddScalar(new ScalarValue(QuantityType.CurrentUnsymmetryNegative,
                    PhaseType.Undefined, ubI));
                pqDataSingleRecord.PQRecord.AddScalar(new ScalarValue(QuantityType.CurrentUnsymmetryZero,
                    PhaseType.Undefined, uoI));
            }
        }

        public void Process(PQDataSingleRecord pqDataSingleRecord)
        {
            CalculateSymmetry(pqDataSingleRecord);
        }
    }
}
