/*
 * Offers two repair actions for a single record in a task-dialog command box and opens the
 * matching form. GetSelectedRepairOption maps the pressed button index to RepairOptions.
 * ShowOptions then opens, modally, either the TimeShift form, given only the record's properties,
 * or the SignalRescaling form, given the whole record. Dismissing the box opens nothing.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Elsalix.PowerView.PQ;
using Elsalix.PowerView.Presentation;
using Elsalix.PowerView.Common;


namespace Elsalix.PowerView.Analyzer.TaskDialogs
{
    public class RepairDialog
    {
        /// <summary>
        /// None stands for a dismissed box; only the other two values open a form.
        /// </summary>
        enum RepairOptions
        {
            None,
            TimeShift,
            Rescale
        }
        
        public static void ShowOptions(PQDataSingleRecord rec)
        {
            RepairOptions res = RepairDialog.GetSelectedRepairOption();

            switch (res)
            {
                
                case RepairOptions.TimeShift:
                    {
                        TimeShift frmTimeShift = new TimeShift(rec.PQRecordProperties);

                        // ShowDialog blocks until the form closes, so ShowOptions returns only
                        // after the repair form is done.
                        frmTimeShift.ShowDialog();
                        break;
                    }
                case RepairOptions.Rescale:
                    {
                        SignalRescaling frmSignalRescaling = new SignalRescaling(rec);

                        frmSignalRescaling.ShowDialog();
                        break;
                    }
                default:
                    {
                        // Nothing
                        break;
                    }
            }
        }
        private static RepairOptions GetSelectedRepairOption()
        {
            // The order of the Add calls fixes the indices: the shift-time button is 0 and the
            // rescale button is 1, matching the checks below.
            List<PSTaskDialog.ICommandButtonInfo> commands = new List<PSTaskDialog.ICommandButtonInfo>();
            
            commands.Add(new PSTaskDialog.CommandButtonInfo(Localization.GetString("RepairRecordCmdShiftTimeTxt"), Localization.GetString("RepairRecordCmdShiftTimeInfo")));
            commands.Add(new PSTaskDialog.CommandButtonInfo(Localization.GetString("RepairRecordCmdRescaleSignalsTxt"), Localization.GetString("RepairRecordCmdRescaleSignalsInfo")));

            int resDialog = PSTaskDialog.TaskDialogManager.ShowCommandBox(
                Localization.GetString("RepairRecordFormTxt"),
                Localization.GetString("RepairRecordFormTxt"),
                Localization.GetString("RepairRecordLblHelpTxt") + "\n\n" + Localization.GetString("RepairRecordLabel1Txt"),
                PSTaskDialog.VistaOptionsInputAdapter.GetCommandButtons(commands),
                true,
                Common.Utility.GetIconFromBitmap(Analyzer.Properties.Resources.Rescue));

            if (resDialog == -1)
            {
                return RepairOptions.None;
            }
            else
            {
                if (resDialog == 0)
                {
                    return RepairOptions.TimeShift;
                }
                else if (resDialog == 1)
                {
                    return RepairOptions.Rescale;
                }
                else
                {
                    // Any result other than -1, 0 or 1 throws NotImplementedException.
                    throw new NotImplementedException();
                }
            }
        }

    }
}
