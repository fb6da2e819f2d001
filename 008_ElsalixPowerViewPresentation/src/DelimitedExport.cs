/*
 * Writes each table of an export to its own delimited text file, named after the output file plus
 * the table name. Transform works out one path per table and opens a writer for it.
 * TransformSingleTable then writes a header row of column names and one line per data row. Each
 * value is turned into text by the column's StringFormatInfo and then quoted by FormatForCsv. The
 * two subclasses fix the delimiter to a tab or to the localized list separator.
 */
namespace Elsalix.PowerView.Presentation
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Text;

    using Common;

    public class DelimitedExport : IExport
    {
        /// <summary>
        /// Placed between fields in both the header line and every body line, never after the last
        /// field.
        /// </summary>
        private readonly string _delimiter;

        public DelimitedExport(string delimiter)
        {
            _delimiter = delimiter;
        }

        /// <summary>
        /// Wraps every cell in double quotes and swaps the formatted text "NaN" for a quoted "---".
        /// Subclasses may override this to use the column info.
        /// </summary>
        protected virtual string FormatForCsv(string p, IDataColumnInfo iDataColumnInfo)
        {
            return p == "NaN" ? "\"---\"" : "\"" + p + "\"";
        }

        [SuppressMessage("Microsoft.Mobility", "CA1304:SpecifyCultureInfo", MessageId = "System.String.Replace(System.String,System.String)")]
        public void Transform(IExportData exportData, string outputFile)
        {
            string dir = Path.GetDirectoryName(outputFile);
            // GetDirectoryName drops the trailing separator, so it is added back before
            // concatenating. Example: "C:\out\data.csv" with table "Phase A" gives
            // "C:\out\data.PhaseA.csv".
            if (!dir.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                dir += Path.DirectorySeparatorChar;
            }

            foreach (IExportTable table in exportData.Tables)
            {
                // Tables without columns get no file, because TransformSingleTable reads
                // Columns[0] for the header without checking.
                if (table.Columns.Count > 0)
                {
                    string tableFile = String.Format("{0}{1}.{2}{3}", dir,
                        Path.GetFileNameWithoutExtension(outputFile),
                        table.Name.Replace(" ", ""),
                        Path.GetExtension(outputFile));

                    using (TextWriter writer = new StreamWriter(tableFile))
                    {
                        TransformSingleTable(table, writer);
                    }
                }
            }
        }

        public void TransformSingleTable(IExportTable exportTable, TextWriter writer)
        {
            // The header is written outside the try block, so a table with zero columns throws
            // here instead of being logged.
            int colNum = exportTable.Columns.Count;

            //headers
            writer.Write(exportTable.Columns[0].Info.ColumnName);

            for (int j = 1; j < colNum; j++)
            {
                writer.Write(_delimiter);
                writer.Write(exportTable.Columns[j].Info.ColumnName);
            }

            //body
            try
            {
                // The row count comes from the first column only. Any exception below is logged,
                // and the file keeps the rows already written.
                int rowNum = exportTable.Columns[0].Values.Length;

                // Builds one formatter per column, in column order, so formatInfoList[j] matches
                // Columns[j].
                List<StringFormatInfo> formatInfoList = StringFormatInfo.GetListOfFormats(exportTable.Columns);

                for (int i = 0; i < rowNum; i++)
                {
                    // Each row starts with a newline, which ends the previous line. The WriteLine
                    // after the loop ends the last line.
                    writer.WriteLine();
                    writer.Write(FormatForCsv(formatInfoList[0].GetString(exportTable.Columns[0].Values[i]), exportTable.Columns[0].Info));

                    for (int j = 1; j < colNum; j++)
                    {
                        writer.Write(_delimiter);
                        writer.Write(FormatForCsv(formatInfoList[j].GetString(exportTable.Columns[j].Values[i]), exportTable.Columns[j].Info));
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteException(this, ex);
            }

            writer.WriteLine();
        }
    }

    public class TabDelimitedExport : DelimitedExport
    {
        public TabDelimitedExport()
            : base("\t")
        { }
    }

    public class CommaSeparatedExport : DelimitedExport
    {
        public CommaSeparatedExport()
            : base(Localization.ListSeparator)
        { }
    }
}
