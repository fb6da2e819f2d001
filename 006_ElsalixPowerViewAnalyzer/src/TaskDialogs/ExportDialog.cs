/*
 * Asks the user for an export format and a destination file. GetExportTarget shows a task-dialog
 * command box whose buttons come from GetSupportedTypes, then maps the chosen ExportType to a
 * save-dialog filter and default extension and shows a SaveFileDialog. The result is an
 * ExportTarget pairing the type and path, or ExportTarget.None if either step is cancelled. The
 * pressed button is turned back into a type by index, so list order and button order must match.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Elsalix.PowerView.Presentation;
using System.Windows.Forms;

namespace Elsalix.PowerView.Analyzer.TaskDialogs
{
    internal class ExportDialog
    {
        /// <summary>
        /// Displays a dialog that asks the user about export
        /// </summary>
        static ExportType GetExportType()
        {
            // Built fresh on each call; the same instance later turns the returned index back into
            // a type.
            ExportInfoList infoDialogDescriptions = GetSupportedTypes();

            int resDialog = PSTaskDialog.TaskDialogManager.ShowCommandBox(
                Localization.GetString("ExportDialogWindowTitle"),
                Localization.GetString("ExportDialogTitle"),
                Localization.GetString("ExportDialogDescription"),
                PSTaskDialog.VistaOptionsInputAdapter.GetCommandButtons(infoDialogDescriptions.ToCommandButtonInfoArray()),
                true,
                Properties.VendorImages.ApplicationIcon);

            // A result of -1 gives None. Any other result indexes the list, so 0 is ExcelXml, 1 is
            // Csv and 2 is TabDelimited.
            if (resDialog == -1)
            {
                return ExportType.None;
            }
            else
            {
                return infoDialogDescriptions[resDialog].Type;
            }            
        }

        public static ExportTarget GetExportTarget()
        {
            string filter = null;
            string defExt = null;
            ExportType type = ExportDialog.GetExportType();

            switch (type)
            {
                case ExportType.ExcelXml:
                    // The format-specific filter comes first and the all-files entry second, so
                    // the format filter is the save dialog's initial selection.
                    filter = Localization.ExcelFilesExtensionFilters + Localization.AndAlsoAllFilesExtensionFilters;
                    defExt = "xlsx";
                    break;
                case ExportType.Csv:
                    filter = Localization.CsvFilesExtensionFilters + Localization.AndAlsoAllFilesExtensionFilters;
                    defExt = "csv";
                    break;
                case ExportType.TabDelimited:
                    filter = Localization.TabDelimitedExtensionFilters + Localization.AndAlsoAllFilesExtensionFilters;
                    defExt = "txt";
                    break;
                // Covers ExportType.None from a dismissed box, and any type with no case here,
                // such as one added only to GetSupportedTypes.
                default:
                    {
                        return ExportTarget.None;
                    }
            }

            string filePath = "";

            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.Filter = filter;
                dialog.DefaultExt = defExt;
                DialogResult resSavePath = dialog.ShowDialog();
                filePath = dialog.FileName;
                // A cancelled dialog and an empty file name both mean no export.
                if (resSavePath == DialogResult.Cancel || String.IsNullOrEmpty(filePath))
                {
                    return ExportTarget.None;
                }
            }

            return new ExportTarget(type, filePath);
        }

        /// <summary>
        /// Each description ends with a space and a multiple-sheets note: ExcelXml gets the
        /// supported note, Csv and TabDelimited the not-supported one.
        /// </summary>
        internal static ExportInfoList GetSupportedTypes()
        {
            return
                new ExportInfoList
                    {
                        new ExportInfo(
                            (ExportType.ExcelXml),
                            Localization.GetString("ExportDialogExcelXmlTitle"),
                            Localization.GetString("ExportDialogExcelXmlDescription") + " " + Localization.GetString("ExportDialogMultipleSheetsSupported")),

                            new ExportInfo(
                            (ExportType.Csv),
                            Localization.GetString("ExportDialogCsvTitle"),
                            Localization.GetString("ExportDialogCsvDescription") + " " + Localization.GetString("ExportDialogMultipleSheetsNotSupported")),

                            new ExportInfo(
                            (ExportType.TabDelimited),
                            Localization.GetString("ExportDialogTabDelimitedTitle"),
                            Localization.GetString("ExportDialogTabDelimitedDescription") + " " + Localization.GetString("ExportDialogMultipleSheetsNotSupported"))
                    };
        }

        /// <summary>
        /// Pairs an ExportType with the command button title and description shown for it.
        /// </summary>
        internal class ExportInfo
        {
            readonly ExportType _type;
            readonly PSTaskDialog.CommandButtonInfo _info;
            public ExportType Type
            {
                get
                {
                    return _type;
                }
            }
            public PSTaskDialog.CommandButtonInfo Info
            {
                get
                {
                    return _info;
                }
            }

            public ExportInfo(ExportType type, string title, string description)
            {
                _type = type;
                _info = new PSTaskDialog.CommandButtonInfo(title, description);
            }
        }

        internal class ExportInfoList : List<ExportInfo>
        {
            /// <summary>
            /// Fills the array in list order, so array index i and list index i name the same
            /// entry, which GetExportType relies on.
            /// </summary>
            public PSTaskDialog.ICommandButtonInfo[] ToCommandButtonInfoArray()
            {
                var arr = new PSTaskDialog.ICommandButtonInfo[Count];
                int i = 0;
                foreach (ExportInfo info in this)
                {
                    arr[i++] = info.Info;
                }

                return arr;
            }
        }
    }
}
