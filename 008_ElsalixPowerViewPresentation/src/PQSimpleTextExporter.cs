/*
 * Exports in one call: builds a PQMeasurementsExportTable with the default localized table name,
 * wraps it in an unnamed ExportData and passes it to the given exporter.
 */
namespace Elsalix.PowerView.Presentation
{
    using PQ;

    using SysCollections = System.Collections.Generic;

    public class PQSimpleTextExporter
    {
		public static void Export(TimeMeasurement timeAxis, SysCollections.IEnumerable<ValueMeasurement> valueMeasurements, IExport export, string outputFile)
        {
            PQMeasurementsExportTable table = new PQMeasurementsExportTable(timeAxis, valueMeasurements);
            
            ExportData exportData = new ExportData(table);

            export.Transform(exportData, outputFile);
        }
    }
}
