/*
 * Editable table of interharmonic voltage-quality criteria. Rows are the provider's interharmonic
 * criteria, and "Add row" appends one that follows on from the last row.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Elsalix.PowerView.Common.Fourier;
using Elsalix.PowerView.PQ;
using Elsalix.PowerView.Presentation;

namespace Elsalix.PowerView.Analyzer.Views
{
    class VoltageQualityCriteriaInterHarmonicView : VoltageQualityCriteriaTabularView<LocalizedVoltageQualityInterHarmonicCriteria>
    {
        protected override void ContextMenu_AddRowMenuItemClicked(object sender, EventArgs e)
        {
            PQCriteria pqCriteria = null;
            if (_listOfRows.Count > 0)
            {
                // The new row is a deep copy of the last row with the harmonic number raised by
                // one, capped at 50. For example, 7 gives 8, and once the last row is 50 further
                // rows repeat 50.
                pqCriteria = ((LocalizedVoltageQualityCriteria)_listOfRows[_listOfRows.Count - 1]).Criteria.GetUniqueDeepCopy();
                if (pqCriteria.QuantityInfo.HarmonicNumber < 50)
                {
                    pqCriteria.QuantityInfo = pqCriteria.QuantityInfo.SetHarmonicNumber(pqCriteria.QuantityInfo.HarmonicNumber + 1);
                }
            }
            else
            {
                // An empty table starts from a new interharmonic voltage criterion for phase
                // totals, with a percent unit.
                pqCriteria = new PQCriteria(new QuantityInfo(QuantityType.ProbabilityMV_InterharmonicVoltage, PhaseType.Totals, 0, IntervalType.AggregationInterval, 1, false), new UnitInfo(Unit.Percent), 0, 0, 2, 95);
            }

            _listOfRows.Add(new LocalizedVoltageQualityInterHarmonicCriteria(pqCriteria));
        }

        /// <summary>
        /// The rows are the interharmonic criteria of the criteria provider; the data node is not read.
        /// </summary>
        protected override BindingList<LocalizedVoltageQualityInterHarmonicCriteria> GetLocalizedRowList(IDataNodeView dataNode)
        {
            // The list is new, so adding or removing rows does not change CriteriaProvider.List
            // itself.
            return new BindingList<LocalizedVoltageQualityInterHarmonicCriteria>(
                CriteriaProvider.List.Where(c => c.QuantityInfo.IsInterharmonic).Select(c => new LocalizedVoltageQualityInterHarmonicCriteria(c)).ToList());
        }
        public VoltageQualityCriteriaInterHarmonicView(Control ctrl, Func<IPQCriteriaProvider> providerGetter) 
            : base(ctrl, providerGetter)
        {
        }
    }
}
