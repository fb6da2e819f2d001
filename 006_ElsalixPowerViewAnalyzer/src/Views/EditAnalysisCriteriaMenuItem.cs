/*
 * Edits the voltage-quality criteria of a record through a modal VoltageQualityCriteriaForm. It is
 * offered for a node whose parent record passes IsNodeTypeRecordIp. The two public entry points
 * resolve the parent record node and its PQDataSingleRecord, then choose a criteria provider: one
 * from the record through the factory, or a default for a given standard. The shared private
 * overload seeds the form with the record's nominal voltage and frequency. On OK it replaces the
 * record's criteria and related settings, raises a property change, and clears the old results. It
 * then either retypes the record to match the standard or has the views update the overlay chart.
 * The dialog result is returned to the caller.
 */
using Elsalix.PowerView.Common;
using Elsalix.PowerView.Controls;
using Elsalix.PowerView.PQ;
using Elsalix.PowerView.Presentation;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
namespace Elsalix.PowerView.Analyzer.Views
{
	internal class EditAnalysisCriteriaMenuItem : NodeMenuItem
	{
		public EditAnalysisCriteriaMenuItem(ISupportTreeViewModel dataExplorer)
	: base(dataExplorer)
		{
			this.placeSeparatorBeforeItem = true;
		}
		public override bool SupportsNode(DataNode dataNode)
		{
			DataNode parentRecordNode = dataNode.GetParentRecordNode();
			// Any node inside a qualifying record works, not only the record itself, and only
			// while exactly one node is selected.
			return parentRecordNode != null && NodeType.IsNodeTypeRecordIp(parentRecordNode.DataNodeType) && this.treeView.SelectedNodes.Count == 1;
		}
		public override bool SupportsNullNode()
		{
			return false;
		}
		public override MenuGroupType MenuGroupType
		{
			get
			{
				return MenuGroupType.Action;
			}
		}
		public override string MenuItemText
		{
			get
			{
				return Localization.GetString("ContextMenuEditEn50160Criteria");
			}
		}
		public override Image MenuItemImage
		{
			get
			{
				return Localization.GetSmallNodeIcon(DataNodeType.RecordVoltageQuality);
			}
		}
		protected override void MenuItemClickedEventHandler(object sender, EventArgs e)
		{
			DataNode dataNode = this.treeView.SelectedNode.DataNode;
			if (dataNode == null)
			{
				return;
			}
			// The public overload climbs to the parent record itself, so the selected child node
			// can be passed as is.
			this.EditAnalysisCriteria(dataNode);
		}
		public DialogResult EditAnalysisCriteria(DataNode dataNode)
		{
			// The given node is replaced by its parent record node, and all later steps act on
			// that record.
			dataNode = dataNode.GetParentRecordNode();
			PQDataSingleRecord pQDataSingleRecord = dataNode.ActualData as PQDataSingleRecord;
			// The provider is obtained for this record through the factory, whereas the
			// standard-based overload always starts from defaults.
			IPQCriteriaProvider orCreateCriteriaProvider = CriteriaProviderFactory.GetOrCreateCriteriaProvider(pQDataSingleRecord);
			return this.EditAnalysisCriteria(dataNode, pQDataSingleRecord, orCreateCriteriaProvider);
		}
		private DialogResult EditAnalysisCriteria(DataNode dataNode, PQDataSingleRecord rec, IPQCriteriaProvider criteriaProvider)
		{
			// The form gets only the nominal voltage and frequency, taken from the settings the
			// record actually used.
			AnalysisSettings analysisSettings = new AnalysisSettings
			{
				NominalVoltage = rec.PQRecordProperties.ActualSettingsUsed.NominalVoltage,
				NominalFrequency = rec.PQRecordProperties.ActualSettingsUsed.NominalFrequency
			};
			DialogResult result;
			// The form is disposed when the block ends, after ResultCriteria has been read.
			using (VoltageQualityCriteriaForm voltageQualityCriteriaForm = new VoltageQualityCriteriaForm(analysisSettings, criteriaProvider, this.dataExplorer.CommandManager))
			{
				result = voltageQualityCriteriaForm.ShowDialog();
				if (result == DialogResult.OK)
				{
					IPQCriteriaProvider resultCriteria = voltageQualityCriteriaForm.ResultCriteria;
					PQVoltageQualityData pQVoltageQualityData = rec.PQRecord.PQVoltageQualityData;
					// Clear followed by AddRange refills the existing list object, so any holder
					// of the same list sees the new criteria.
					pQVoltageQualityData.CriteriaList.Clear();
					pQVoltageQualityData.CriteriaList.AddRange(resultCriteria.List);
					pQVoltageQualityData.ShouldIgnoreFlaggedIntervals = resultCriteria.ShouldIgnoreFlaggedIntervals;
					pQVoltageQualityData.LongInterruptionThreshold = resultCriteria.LongInterruptionTimeThreshold;
					pQVoltageQualityData.PQStandard = resultCriteria.Standard;
					// The change notice is raised once, after all of the criteria-related fields
					// have been updated.
					rec.PQRecord.RaisePropertyChanged("PQVoltageQualityData");
					// Stored voltage-quality results are cleared because they were computed under
					// the previous criteria.
					dataNode.DataNodeView.ClearVoltageQualityResults();
					// RecordLP and RecordWF records keep their main type; every other record is
					// retyped from the chosen standard.
					if (rec.PQRecordProperties.MainType != RecordMainType.RecordLP && rec.PQRecordProperties.MainType != RecordMainType.RecordWF)
					{
						RecordMainType recordTypeFromStandard = PQConversion.GetRecordTypeFromStandard(pQVoltageQualityData.PQStandard);
						rec.PQRecordProperties.MainType = recordTypeFromStandard;
						dataNode.DataNodeType = DataNodeType.RecordVoltageQuality;
						// Only a checked record makes the views reopen it; an unchecked record
						// changes type without notifying the views.
						if (dataNode.CheckState == ChkState.Checked)
						{
							SettingsHelper<ViewOptions>.Current.Display.NotifyViews(ChangedDataImpact.MustReopenRecord);
						}
					}
					else
					{
						// For RecordLP and RecordWF records, only the overlay chart is asked to
						// update.
						SettingsHelper<ViewOptions>.Current.Display.NotifyViews(ChangedDataImpact.UpdateOverlayChart);
					}
				}
			}
			return result;
		}
		public DialogResult EditAnalysisCriteria(DataNode dataNode, PQStandard standard)
		{
			dataNode = dataNode.GetParentRecordNode();
			PQDataSingleRecord pQDataSingleRecord = dataNode.ActualData as PQDataSingleRecord;
			// The form opens on the standard's default criteria instead of the record's current
			// ones.
			IPQCriteriaProvider criteriaProvider = CriteriaProviderFactory.CreateDefaultCriteriaProvider(standard);
			return this.EditAnalysisCriteria(dataNode, pQDataSingleRecord, criteriaProvider);
		}
	}
}
