/*
 * Writes export data to an xlsx workbook with EPPlus, one worksheet per table. Transform deletes
 * any existing file, then sets the document properties, creates the named cell styles, fills the
 * cells and saves. The styles must exist before SetCellValues assigns them by name. Each sheet has
 * a bold header row of column names, with data starting in row 2. The cell style and stored value
 * depend on the column's TypeCode, and every column is auto-fitted after filling.
 */
namespace Elsalix.PowerView.Presentation
{
    using OfficeOpenXml;
    using OfficeOpenXml.Style.XmlAccess;
    
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;

    using PQ;

    using SysMath = System.Math;

    public class ExcelExport : IExport
    {
        /// <summary>
        /// These names link DefineCellStyles, which creates the styles, to SetCellValues and
        /// GetStyle, which assign them.
        /// </summary>
        private static readonly String HeaderStyleName = "HeaderCell";
        private static readonly String TimeStyleName = "DateTimeCell";
        private static readonly String ValueStyleName = "SampleValueCell";
        private static readonly String PlainTextStyleName = "PlainTextCell";
        
        [SuppressMessage("Microsoft.Mobility", "CA1304:SpecifyCultureInfo", MessageId = "System.String.Replace(System.String,System.String)")]
        public void Transform(IExportData exportData, string outputFile)
        {
            FileInfo fileInfo = new FileInfo(outputFile);
            // Deleting the old file makes the package start a new workbook instead of loading the
            // sheets already in the file.
            if (fileInfo.Exists)
            {
                fileInfo.Delete();
            }

            using (ExcelPackage pck = new ExcelPackage(fileInfo))
            {
                SetWorkbookProperties(exportData, pck);

                DefineCellStyles(pck);

                SetCellValues(exportData, pck);

                pck.Save();
            }
        }

        private void SetCellValues(IExportData exportData, ExcelPackage pck)
        {
            foreach (IExportTable table in exportData.Tables)
            {
                int colNum = table.Columns.Count;
                // A table with no columns still gets a worksheet, but with no header and no rows.
                int rowNum = 0; 
                if (colNum > 0)
                {
                    rowNum = table.Columns[0].Values.Length;
                }

                ExcelWorksheet worksheet = pck.Workbook.Worksheets.Add(table.Name);

                for (int i = 0; i < table.Columns.Count; i++)
                {
                    IExportColumn col = table.Columns[i];
                    // EPPlus cells are 1-based, so column index i goes to column i + 1 in header
                    // row 1.
                    ExcelRange cell = worksheet.Cells[1, i + 1];
                    cell.Value = col.Info.ColumnName;
                    cell.StyleName = HeaderStyleName;
                }

                for (int row = 0; row < rowNum; row++)
                {
                    for (int col = 0; col < colNum; col++)
                    {
                        // Data is shifted down one row below the header. Example: row 0, column 0
                        // goes to Cells[2,1].
                        ExcelRange cell = worksheet.Cells[row + 2, col + 1];
                        IExportColumn column = table.Columns[col];
                        cell.Value = GetValue(column.Values[row], column);
                        cell.StyleName = GetStyle(column);
                    }
                }

                for (int i = 0; i < table.Columns.Count; i++)
                {
                    // Runs after all values are set so each width fits the actual content.
                    worksheet.Column(i + 1).AutoFit();
                }
            }
        }

        private static void SetWorkbookProperties(IExportData exportData, ExcelPackage pck)
        {
            String userName = Environment.UserName;
            
            // Used as both subject and title: the application's full name, a space, then the
            // export name.
            String title = Localization.ApplicationFullName + " " + exportData.Name;

            OfficeProperties properties = pck.Workbook.Properties;
            properties.Author = userName;
            properties.Company = VendorInfo.CompanyLong;
            properties.Comments = VendorInfo.AppNameLong;
            properties.Subject = title;
            properties.Title = title;
        }

        private static void DefineCellStyles(ExcelPackage pck)
        {
            ExcelNamedStyleXml headerCellStyle = pck.Workbook.Styles.CreateNamedStyle(ExcelExport.HeaderStyleName);
            headerCellStyle.Style.Font.Bold = true;
            headerCellStyle.Style.Numberformat.Format = "@";

            ExcelNamedStyleXml timeCellStyle =
                pck.Workbook.Styles.CreateNamedStyle(ExcelExport.TimeStyleName);
            timeCellStyle.Style.Font.Bold = true;
            // Day-first date with milliseconds. Time cells are also bold, like the header.
            timeCellStyle.Style.Numberformat.Format = "d.m.yyyy h:mm:ss.000";

            ExcelNamedStyleXml valueCellStyle =
                pck.Workbook.Styles.CreateNamedStyle(ExcelExport.ValueStyleName);
            // Shows two decimals with a thousands separator. The stored value keeps the six
            // decimals left by GetValue.
            valueCellStyle.Style.Numberformat.Format = "#,##0.00";

            ExcelNamedStyleXml plainStringCellStyle =
                pck.Workbook.Styles.CreateNamedStyle(ExcelExport.PlainTextStyleName);
            // "@" marks the cell as text, as for the header style.
            plainStringCellStyle.Style.Numberformat.Format = "@";
        }

        private string GetStyle(IExportColumn column)
        {
            // DateTime columns get the time style, Double and Single columns the value style, and
            // every other type plain text.
            switch (column.Info.TypeCode)
            {
                case TypeCode.DateTime:
                    return ExcelExport.TimeStyleName;
                case TypeCode.Double:
                    return ExcelExport.ValueStyleName;
                case TypeCode.Single:    
                    return ExcelExport.ValueStyleName;
            }
            return ExcelExport.PlainTextStyleName;
        }

        private object GetValue(object p, IExportColumn column)
        {
            switch (column.Info.TypeCode)
            {
                case TypeCode.DateTime:
                    return p;
                case TypeCode.Double:
                    // Rounds to six decimals, so 1.23456789 becomes 1.234568. NaN or infinity
                    // becomes an empty string and leaves the cell blank. The unboxing cast needs a
                    // boxed double.
                    Double d = SysMath.Round((Double)p, 6);
                    return !Double.IsNaN(d) && !Double.IsInfinity(d) ? (Object)d : String.Empty;
                case TypeCode.Single:
                    Single s = (Single)p;
                    // Rounds through the double overload and casts back to float, with the same
                    // blank-for-NaN-or-infinity rule.
                    s = (Single )SysMath.Round( s, 6);
                    return !Single.IsNaN(s) && !Single.IsInfinity(s) ? (Object)s : String.Empty;
            }
            return p;
        }
    }
}
