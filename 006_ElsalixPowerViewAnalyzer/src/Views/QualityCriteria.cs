/*
 * Three tabular criteria editors, each showing one slice of the current criteria provider's list:
 * event criteria, harmonic criteria, or all others except events, harmonics and interharmonics.
 * Each wraps the matching PQCriteria in its localized row type for the bound list. Its add-row
 * menu action appends a deep copy of the last row, or a starting criterion when the table is
 * empty. The non-harmonic view also decides which cells to disable. Interharmonic criteria are
 * listed by none of the three views.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using Elsalix.PowerView.Analyzer.Views;
using Elsalix.PowerView.PQ;
using Elsalix.PowerView.Presentation;

using Timer = System.Windows.Forms.Timer;
using Elsalix.PowerView.Common;


namespace Elsalix.PowerView.Analyzer.Views
{
    internal class VoltageQualityCriteriaEventsView : VoltageQualityCriteriaTabularView<LocalizedVoltageQualityEventsCriteria>
    {
        /// <summary>
        /// A new row copies the last one, or starts from a default PQCriteria when the table is
        /// empty.
        /// </summary>
        protected override void ContextMenu_AddRowMenuItemClicked(object sender, EventArgs e)
        {
            PQCriteria criteria = null;
            if (_listOfRows.Count > 0)
            {
                // The deep copy keeps the new row from sharing a criterion object with the row it
                // was copied from.
                criteria = _listOfRows[_listOfRows.Count - 1].Criteria.GetUniqueDeepCopy();
            }
            else
            {
                criteria = new PQCriteria();
            }
            // Every added event row considers 100 percent of intervals, whatever the copied row
            // had.
            criteria.PercentOfIntervalsToConsider = 100.0;
            _listOfRows.Add(new LocalizedVoltageQualityEventsCriteria(criteria));
        }
        /// <summary>
        /// The rows are the event criteria of the criteria provider; the data node is not read.
        /// </summary>
        protected override BindingList<LocalizedVoltageQualityEventsCriteria> GetLocalizedRowList(IDataNodeView dataNode)
        {
            return new BindingList<LocalizedVoltageQualityEventsCriteria>(
                CriteriaProvider.List.Where(c => c.QuantityInfo.QuantityType == QuantityType.Events).Select(c => new LocalizedVoltageQualityEventsCriteria(c)).ToList());
        }
        public VoltageQualityCriteriaEventsView(Control ctrl, Func<IPQCriteriaProvider> providerGetter)
            : base(ctrl, providerGetter)
        {
        }
    }
    internal class VoltageQualityCriteriaHarmonicView : VoltageQualityCriteriaTabularView<LocalizedVoltageQualityHarmonicCriteria>
    {
        /// <summary>
        /// A new row copies the last one and moves to the next harmonic, up to 50. For example, a
        /// last row at harmonic 7 gives 8, while a last row at 50 gives another row at 50.
        /// </summary>
        protected override void ContextMenu_AddRowMenuItemClicked(object sender, EventArgs e)
        {
            PQCriteria criteria = null;
            if (_listOfRows.Count > 0)
            {
                criteria = _listOfRows[_listOfRows.Count - 1].Criteria.GetUniqueDeepCopy();
                if (criteria.QuantityInfo.HarmonicNumber < 50)
                    criteria.QuantityInfo = criteria.QuantityInfo.SetHarmonicNumber(criteria.QuantityInfo.HarmonicNumber + 1);
            }
            else
            {
                // An empty table starts from a voltage, phase-to-neutral criterion in volts built
                // from fixed constructor arguments.
                criteria = new PQCriteria(new QuantityInfo(QuantityType.Voltage,
                                                        PhaseType.AllPhasesPhaseToNeutral,
                                                        0,
                                                        IntervalType.RmsMin,
                                                        1, false), new UnitInfo(Unit.Volts), 0, 0, 2, 95.0);
            }
            _listOfRows.Add(new LocalizedVoltageQualityHarmonicCriteria(criteria));
        }
        /// <summary>
        /// The rows are the harmonic criteria of the criteria provider; the data node is not read.
        /// </summary>
        protected override BindingList<LocalizedVoltageQualityHarmonicCriteria> GetLocalizedRowList(IDataNodeView dataNode)
        {
            return new BindingList<LocalizedVoltageQualityHarmonicCriteria>(
                CriteriaProvider.List.Where(c => c.QuantityInfo.IsHarmonic).Select(c => new LocalizedVoltageQualityHarmonicCriteria(c)).ToList());
        }
        public VoltageQualityCriteriaHarmonicView(Control ctrl, Func<IPQCriteriaProvider> providerGetter)
            : base(ctrl, providerGetter)
        {
        }
    }

    internal class VoltageQualityCriteriaNonHarmonicView : VoltageQualityCriteriaTabularView<LocalizedVoltageQualityCriteria>
    {
        /// <summary>
        /// Column 0 is never disabled, and neither is a null row. A row without a criterion, or a
        /// view without a provider, is disabled. Under the Customized standard, current, Pinst and
        /// FlickerPST rows are disabled; for example, a Current row under Customized is disabled
        /// but under any other standard is not.
        /// </summary>
        protected override bool ShouldDisableCell(DataGridViewCellPaintingEventArgs e, LocalizedVoltageQualityCriteria t)
        {
            if (e.ColumnIndex < 1)
                return false;
            
            if (t == null)
                return false;

            PQCriteria criteria = t.Criteria;

            if (criteria == null)
                return true;

            IPQCriteriaProvider v = this.CriteriaProvider;

            if (v == null)
                return true;

            if(v.Standard == PQStandard.Customized )
            {
                return t.Criteria.QuantityInfo.QuantityType.IsAnyOf(QuantityType.Current, QuantityType.Pinst, QuantityType.FlickerPST);
            }
            
            return false;
        }
        protected override void ContextMenu_AddRowMenuItemClicked(object sender, EventArgs e)
        {
            PQCriteria criteria = null;
            if (_listOfRows.Count > 0)
            {
                criteria = _listOfRows[_listOfRows.Count - 1].Criteria.GetUniqueDeepCopy();
            }
            else
            {
                // With an empty table, the provider's first criterion is copied without the
                // quantity filter used for the rows, and the provider list must hold at least one
                // criterion.
                criteria = CriteriaProvider.List[0].GetUniqueDeepCopy();
            }
            _listOfRows.Add(new LocalizedVoltageQualityCriteria(criteria));
        }
        /// <summary>
        /// The rows are the provider's criteria of quantities other than events, harmonics and
        /// interharmonics; the data node is not read.
        /// </summary>
        protected override BindingList<LocalizedVoltageQualityCriteria> GetLocalizedRowList(IDataNodeView dataNode)
        {
            return new BindingList<LocalizedVoltageQualityCriteria>(
                CriteriaProvider.List.Where(c => c.QuantityInfo.QuantityType != QuantityType.Events && !c.QuantityInfo.IsHarmonic && !c.QuantityInfo.IsInterharmonic).Select(c => new LocalizedVoltageQualityCriteria(c)).ToList());
        }
        public VoltageQualityCriteriaNonHarmonicView(Control ctrl, Func<IPQCriteriaProvider> currentProvider)
            : base(ctrl, currentProvider) { }
    }
}
