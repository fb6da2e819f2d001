/*
 * Shows a dialog that edits voltage-quality criteria. The constructor builds the controls and the
 * four table views, then fills them through LoadCriteria. LoadCriteria keeps deep copies of the
 * given criteria in _provider and splits them by kind into four BindingLists that the views keep.
 * Changing the standard calls LoadCriteria again with that standard's defaults. OK gathers the
 * four lists into a new provider in ResultCriteria. The views read _provider through a getter, so
 * they always see the provider from the latest load.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Elsalix.PowerView.Analyzer.Views;
using Elsalix.PowerView.PQ;
using Elsalix.PowerView.Presentation;

namespace Elsalix.PowerView.Analyzer
{
    /// <summary>
    /// Edits a copy of voltage-quality criteria in four tables (quantities, harmonics,
    /// interharmonics, events), with the standard, the long interruption threshold and whether
    /// flagged intervals are ignored. The criteria passed in stay untouched; OK leaves the edited
    /// set in ResultCriteria. Choosing another standard loads that standard's default criteria.
    /// </summary>
    public class VoltageQualityCriteriaForm : Form
    {
        /// <summary>
        /// The combo box lists these in the same order, so a combo index is an index into this
        /// array; the last entry, Customized, is the fallback for any standard not listed.
        /// </summary>
        private static readonly PQStandard[] Standards = { PQStandard.EN_50160, PQStandard.GOST_P_54149_2010, PQStandard.Customized };

        private readonly ComboBox _comboStandard;
        private readonly CheckBox _chkIgnoreFlagged;
        private readonly NumericUpDown _numLongInterruption;
        private readonly VoltageQualityCriteriaNonHarmonicView _nonHarmonicView;
        private readonly VoltageQualityCriteriaHarmonicView _harmonicView;
        private readonly VoltageQualityCriteriaInterHarmonicView _interHarmonicView;
        private readonly VoltageQualityCriteriaEventsView _eventsView;
        /// <summary>
        /// Replaced on each LoadCriteria, so it must not be cached; the views reach it only through
        /// the getter passed to them.
        /// </summary>
        private IPQCriteriaProvider _provider;
        private BindingList<LocalizedVoltageQualityCriteria> _nonHarmonicRows;
        private BindingList<LocalizedVoltageQualityHarmonicCriteria> _harmonicRows;
        private BindingList<LocalizedVoltageQualityInterHarmonicCriteria> _interHarmonicRows;
        private BindingList<LocalizedVoltageQualityEventsCriteria> _eventsRows;
        /// <summary>
        /// True while LoadCriteria sets the combo box, so comboStandard_SelectedIndexChanged does
        /// not load defaults over the criteria being loaded.
        /// </summary>
        private bool _loading;

        public VoltageQualityCriteriaForm(AnalysisSettings analysisSettings, IPQCriteriaProvider criteriaProvider, ICommandManager commandManager)
        {
            Font = SystemFonts.MessageBoxFont;
            Text = Localization.GetString("ContextMenuEditEn50160Criteria");
            Icon = Properties.VendorImages.ApplicationIcon;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            ClientSize = new Size(760, 520);

            Label lblNominal = new Label();
            lblNominal.AutoSize = true;
            lblNominal.Location = new Point(12, 12);
            lblNominal.Text = string.Format("{0}: {1} V    {2}: {3} Hz",
                Localization.GetString("RecordPropertiesNominalVoltage"), analysisSettings.NominalVoltage,
                Localization.GetString("RecordPropertiesNominalFrequency"), analysisSettings.NominalFrequency);

            _comboStandard = new ComboBox();
            _comboStandard.DropDownStyle = ComboBoxStyle.DropDownList;
            _comboStandard.Location = new Point(12, 40);
            _comboStandard.Size = new Size(240, 21);
            foreach (PQStandard standard in Standards)
                _comboStandard.Items.Add(Localization.GetString("PQStandard" + standard));

            _chkIgnoreFlagged = new CheckBox();
            _chkIgnoreFlagged.AutoSize = true;
            _chkIgnoreFlagged.Location = new Point(270, 42);
            _chkIgnoreFlagged.Text = "Ignore flagged intervals";

            Label lblInterruption = new Label();
            lblInterruption.AutoSize = true;
            lblInterruption.Location = new Point(470, 44);
            lblInterruption.Text = Localization.GetString("RecordPropertiesInterruptionThreshold") + " [s]";
            _numLongInterruption = new NumericUpDown();
            // One day in seconds. LoadCriteria clamps larger thresholds to this value, because
            // NumericUpDown would reject them.
            _numLongInterruption.Maximum = 86400;
            _numLongInterruption.Location = new Point(660, 40);
            _numLongInterruption.Size = new Size(88, 20);

            // Anchored on all four sides, the tabs grow with the form while the buttons stay at
            // the bottom right.
            TabControl tabs = new TabControl();
            tabs.Location = new Point(12, 72);
            tabs.Size = new Size(736, 400);
            tabs.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            // A lambda rather than the provider itself: _provider is still null here and changes
            // with each standard chosen.
            Func<IPQCriteriaProvider> providerGetter = () => _provider;
            _nonHarmonicView = new VoltageQualityCriteriaNonHarmonicView(AddGridPage(tabs, "Quantities"), providerGetter);
            _harmonicView = new VoltageQualityCriteriaHarmonicView(AddGridPage(tabs, "Harmonics"), providerGetter);
            _interHarmonicView = new VoltageQualityCriteriaInterHarmonicView(AddGridPage(tabs, "Interharmonics"), providerGetter);
            _eventsView = new VoltageQualityCriteriaEventsView(AddGridPage(tabs, Localization.GetString("VoltageInterruptions")), providerGetter);
            // The tables show no record, so they need no container of their own; Init sets up
            // their grids and the context menu that adds and deletes rows.
            foreach (Views.View view in new Views.View[] { _nonHarmonicView, _harmonicView, _interHarmonicView, _eventsView })
                view.Init(DummyViewContainer.Instance);

            Button btnOk = new Button();
            btnOk.Text = "OK";
            btnOk.DialogResult = DialogResult.OK;
            btnOk.Location = new Point(562, 484);
            btnOk.Size = new Size(90, 26);
            btnOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnOk.Click += btnOk_Click;
            Button btnCancel = new Button();
            btnCancel.Text = "Cancel";
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(658, 484);
            btnCancel.Size = new Size(90, 26);
            btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            AcceptButton = btnOk;
            CancelButton = btnCancel;

            Controls.AddRange(new Control[] { lblNominal, _comboStandard, _chkIgnoreFlagged, lblInterruption, _numLongInterruption, tabs, btnOk, btnCancel });

            // Loading before the handler is attached means setting the first SelectedIndex cannot
            // trigger a reload of defaults.
            LoadCriteria(criteriaProvider);
            _comboStandard.SelectedIndexChanged += comboStandard_SelectedIndexChanged;
        }

        /// <summary>
        /// The edited criteria; set when the form closes with OK.
        /// </summary>
        public IPQCriteriaProvider ResultCriteria { get; private set; }

        /// <summary>
        /// Returns the page's grid so each view is built on its own grid.
        /// </summary>
        private static DataGridView AddGridPage(TabControl tabs, string text)
        {
            TabPage page = new TabPage(text);
            // CriteriaGridView instead of DataGridView, for its handling of a failed cell commit.
            DataGridView grid = new CriteriaGridView();
            grid.Dock = DockStyle.Fill;
            page.Controls.Add(grid);
            tabs.TabPages.Add(page);
            return grid;
        }

        /// <summary>
        /// A table whose Enter or Tab, leaving a cell with a value the cell cannot take, hands the
        /// table's exception to the program's exception handler, as the .NET Framework's message
        /// loop does with a key's exception. Mono's loop lets it end this window's loop, leaving the
        /// main window disabled.
        /// </summary>
        private class CriteriaGridView : DataGridView
        {
            protected override bool ProcessDialogKey(Keys keyData)
            {
                try
                {
                    return base.ProcessDialogKey(keyData);
                }
                catch (Exception e)
                {
                    Application.OnThreadException(e);
                    // Reports the key as handled, so the grid does nothing more with it.
                    return true;
                }
            }
        }

        /// <summary>
        /// Shows deep copies of the provider's criteria, each in the table of its kind.
        /// </summary>
        private void LoadCriteria(IPQCriteriaProvider provider)
        {
            // Reset in finally, so the combo handler works again even if loading throws.
            _loading = true;
            try
            {
                // The rows wrap these copies, so table edits change neither the caller's provider
                // nor a default provider.
                List<PQCriteria> criteria = provider.List.Select(c => c.GetUniqueDeepCopy()).ToList();
                _provider = new ListCriteriaProvider(provider.Standard, criteria, provider.LongInterruptionTimeThreshold)
                {
                    ShouldIgnoreFlaggedIntervals = provider.ShouldIgnoreFlaggedIntervals
                };
                // The EN 50160 editions are offered as EN 50160; any other standard as customized.
                PQStandard shown = (provider.Standard & (PQStandard.EN_50160 | PQStandard.EN50160_99 | PQStandard.EN50160_2010)) != 0 ? PQStandard.EN_50160 : provider.Standard;
                int index = Array.IndexOf(Standards, shown);
                // For example, EN50160_2010 is shown as EN_50160 (index 0) and GOST_P_54149_2010
                // as index 1. A standard absent from Standards gives -1 and is shown as Customized
                // (index 2), while _provider keeps the original standard.
                _comboStandard.SelectedIndex = index < 0 ? Standards.Length - 1 : index;
                _chkIgnoreFlagged.Checked = provider.ShouldIgnoreFlaggedIntervals;
                // For example, a threshold of 100000 s shows as 86400.
                _numLongInterruption.Value = Math.Min(_numLongInterruption.Maximum, (decimal)provider.LongInterruptionTimeThreshold.TotalSeconds);

                // The events, harmonic and interharmonic filters are applied one after another;
                // the non-harmonic table takes what none of them match.
                _eventsRows = new BindingList<LocalizedVoltageQualityEventsCriteria>(
                    criteria.Where(c => c.QuantityInfo.QuantityType == QuantityType.Events).Select(c => new LocalizedVoltageQualityEventsCriteria(c)).ToList());
                _harmonicRows = new BindingList<LocalizedVoltageQualityHarmonicCriteria>(
                    criteria.Where(c => c.QuantityInfo.IsHarmonic).Select(c => new LocalizedVoltageQualityHarmonicCriteria(c)).ToList());
                _interHarmonicRows = new BindingList<LocalizedVoltageQualityInterHarmonicCriteria>(
                    criteria.Where(c => c.QuantityInfo.IsInterharmonic).Select(c => new LocalizedVoltageQualityInterHarmonicCriteria(c)).ToList());
                _nonHarmonicRows = new BindingList<LocalizedVoltageQualityCriteria>(
                    criteria.Where(c => c.QuantityInfo.QuantityType != QuantityType.Events && !c.QuantityInfo.IsHarmonic && !c.QuantityInfo.IsInterharmonic)
                        .Select(c => new LocalizedVoltageQualityCriteria(c)).ToList());
                // The views keep these lists, so rows added or deleted in a table show up here.
                _eventsView.Update(_eventsRows);
                _harmonicView.Update(_harmonicRows);
                _interHarmonicView.Update(_interHarmonicRows);
                _nonHarmonicView.Update(_nonHarmonicRows);
            }
            finally
            {
                _loading = false;
            }
        }

        private void comboStandard_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Skips changes made by LoadCriteria itself and the moment when nothing is selected.
            if (_loading || _comboStandard.SelectedIndex < 0)
                return;
            // Discards every table edit, the flag check box and the threshold, and replaces them
            // with the chosen standard's defaults.
            LoadCriteria(CriteriaProviderFactory.CreateDefaultCriteriaProvider(Standards[_comboStandard.SelectedIndex]));
        }

        /// <summary>
        /// Collects the rows of the four tables, in table order, into the result.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            // Reads the lists the views keep, so rows added or deleted in the tables are included.
            var criteria = new List<PQCriteria>();
            criteria.AddRange(_nonHarmonicRows.Select(r => r.Criteria));
            criteria.AddRange(_harmonicRows.Select(r => r.Criteria));
            criteria.AddRange(_interHarmonicRows.Select(r => r.Criteria));
            criteria.AddRange(_eventsRows.Select(r => r.Criteria));
            // The standard comes from _provider, the last one loaded, not from the combo text. The
            // threshold is whole seconds, for example 600 gives ten minutes. ResultCriteria stays
            // null unless OK is clicked.
            ResultCriteria = new ListCriteriaProvider(_provider.Standard, criteria, TimeSpan.FromSeconds((double)_numLongInterruption.Value))
            {
                ShouldIgnoreFlaggedIntervals = _chkIgnoreFlagged.Checked
            };
        }
    }
}
