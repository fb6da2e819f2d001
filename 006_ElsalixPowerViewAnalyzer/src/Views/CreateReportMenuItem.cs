/*
 * Generates a power-quality report for a single selected record against the standard a subclass
 * chooses. The click handler first makes sure the record has analysis criteria, opening the
 * criteria editor if needed. It then warns when the record's standard differs from the report's.
 * Next it collects report settings from the virtual GetSettings, builds the report via GetReport
 * and shows it. Each of these steps can end the action when the user declines.
 */
namespace Elsalix.PowerView.Analyzer.Views
{
    using Elsalix.PowerView;
    using Elsalix.PowerView.Common;
    using Elsalix.PowerView.PQ;
    using Elsalix.PowerView.Presentation;
    using Elsalix.PowerView.Reporting;
    using Stimulsoft.Report;
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using Elsalix.PowerView.Analyzer.Properties;

    internal abstract class CreateReportMenuItem : NodeMenuItem
    {
        #region Supported Nodes
        public override bool SupportsNode(DataNode dataNode)
        {
            // The node type must pass the record check and the tree must have exactly one selected
            // node.
            return NodeType.IsNodeTypeRecordIp(dataNode.DataNodeType) && treeView.SelectedNodes.Count == 1;
        }

        public override bool SupportsNullNode()
        {
            return false;
        }
        #endregion

        #region Menu Configuration
        public override MenuGroupType MenuGroupType
        {
            get
            {
                return Elsalix.PowerView.Analyzer.MenuGroupType.Action;
            }
        }
        #endregion

        #region Report Generator
        /// <summary>
        /// Selects both the report generator in GetReport and the standard passed to the criteria
        /// editor.
        /// </summary>
        protected abstract Elsalix.PowerView.PQ.PQStandard ReportStandard { get; }
       
        /// <summary>
        /// The selection count is checked again here, because a multi-selection would make the
        /// primary node ambiguous.
        /// </summary>
        protected override void MenuItemClickedEventHandler(object sender, System.EventArgs e)
        {
            // Determine if more than one item is selected
            if (treeView.SelectedNodes.Count != 1)
            {
                return;
            }

            // Try to fetch the record from our selection
            PQDataSingleRecord pqRecord = treeView.SelectedNode.DataNode.ActualData as PQDataSingleRecord;
            if (pqRecord == null)
            {
                return;
            }

            // If record does not contain analysis settings than editor needs to be invoked
            if(pqRecord.PQRecord.PQVoltageQualityData == null ||
                pqRecord.PQRecord.PQVoltageQualityData.CriteriaList.Count == 0)
            {
                // There was no criteria configured. Or VoltageQualityData doesn't exist
                // Try to show GUI for editing criteria
                var editor = new EditAnalysisCriteriaMenuItem(this.dataExplorer);
                // The editor is given the report's standard. Anything other than OK leaves without
                // a report.
                var editorResult = editor.EditAnalysisCriteria(treeView.SelectedNode.DataNode, this.ReportStandard);

                // Don't continue with report generation if user didn't click OK in editor
                if (editorResult != DialogResult.OK)
                {
                    return;
                }
            }

            // Check if record PQ standard matches the report PQ standard
            if (pqRecord.PQRecord.PQVoltageQualityData.PQStandard != this.ReportStandard &&
                pqRecord.PQRecord.PQVoltageQualityData.PQStandard != PQStandard.AllStandards &&
                pqRecord.PQRecord.PQVoltageQualityData.PQStandard != PQStandard.EN50160_99)
            {
                string reportStandardName = Localization.GetPQStandard(this.ReportStandard);
                string dataStandardName = Localization.GetPQStandard(pqRecord.PQRecord.PQVoltageQualityData.PQStandard);

                // The second button is the default, so pressing Enter cancels rather than
                // proceeding.
                var dialogResult = MessageBox.Show(
                    Resources.ReportStandardDoesNotMatchLoadedSettingsMsg.FormatWith(dataStandardName, reportStandardName),
                    Resources.ReportStandardDoesNotMatchLoadedSettingsTitle, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning,
                    MessageBoxDefaultButton.Button2);
                if (dialogResult != DialogResult.OK)
                {
                    return;
                }
            }

            // Request report settings from the user
            // Default: No settings
            object settings = GetSettings(pqRecord);
            // Null signals that the user cancelled settings. The base version always returns a
            // non-null placeholder, so only overrides can cancel here.
            if (settings == null)
            {
                return;
            }

            // Create a new report
            StiReport report = GetReport(pqRecord, settings);

            // Show report
            if (report != null)
            {
                // A null report is skipped without a message.
                report.Show(false);
            }
        }

        protected virtual StiReport GetReport(PQDataSingleRecord rec, object settings)
        {
            try
            {
                // The wait cursor is restored in every path by the finally block. Exceptions are
                // logged and rethrown to the caller.
                Cursor.Current = Cursors.WaitCursor;
                var generator = ReportGeneratorFactory.GetReportGenerator(this.ReportStandard);
                var report = generator.CreateReportFor(rec, settings);
                return report;
            }
            catch (Exception ex)
            {
                Log.WriteException(this, ex);
                Cursor.Current = Cursors.Default;
                throw;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Overrides return null to cancel, or a settings object that the standard's report
        /// generator accepts.
        /// </summary>
        protected virtual object GetSettings(PQDataSingleRecord rec)
        {
            return new object(); // default: return dummy not null setting
        }

        public CreateReportMenuItem(ISupportTreeViewModel dataExplorer) : base(dataExplorer)
        { }
        #endregion
    }

    internal class CreateGOSTReportMenuItem : CreateReportMenuItem
    {
        public CreateGOSTReportMenuItem(ISupportTreeViewModel dataExplorer) : base(dataExplorer)
        {
        }

        /// <summary>
        /// No settings dialog is overridden, so GOST reports use the base placeholder settings.
        /// </summary>
        protected override Elsalix.PowerView.PQ.PQStandard ReportStandard
        {
            get { return PQStandard.GOST_P_54149_2010; }
        }

        public override System.Drawing.Image MenuItemImage
        {
            get
            {
                return Localization.GetSmallNodeIcon("IconGOSTReport");
            }
        }

        public override string MenuItemText
        {
            get
            {
                return Localization.GetString("MenuItemCreateGOSTReport");
            }
        }
    }

    internal class CreateEN50160ReportMenuItem : CreateReportMenuItem
    {
        public CreateEN50160ReportMenuItem(ISupportTreeViewModel dataExplorer) : base(dataExplorer)
        {
        }

        protected override Elsalix.PowerView.PQ.PQStandard ReportStandard
        {
            // This report uses EN_50160, the standard the record's EN 50160 criteria carry;
            // EN50160_99 record settings still pass the standard check without a warning.
            get { return PQStandard.EN_50160; }
        }

        public override System.Drawing.Image MenuItemImage
        {
            get
            {
                return Localization.GetSmallNodeIcon("IconEN50160Report");
            }
        }

        public override string MenuItemText
        {
            get
            {
                return Localization.GetString("MenuItemCreateEN50160Report");
            }
        }

        /// <summary>
        /// The dialog starts with flagged events ignored if the record's voltage quality data
        /// ignores flagged intervals. Cancel returns null, which stops the report; any other result
        /// returns the dialog's settings.
        /// </summary>
        protected override object GetSettings(PQDataSingleRecord rec)
        {
            var settings = new EN50160ReportSettings
            {
                ShouldIgnoreFlaggedEvents = rec.PQRecord.PQVoltageQualityData.ShouldIgnoreFlaggedIntervals
            };
            using (var dlg = new EN50160ReportSettingsForm(settings))
            {
                var dialogResult = dlg.ShowDialog();
                if (dialogResult == DialogResult.Cancel)
                {
                    return null;
                }
                return dlg.Settings;
            }
        }
    }
}
