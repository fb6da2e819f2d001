/*
 * Vector diagram view limited to long-waveform data and long-waveform records, replacing rather
 * than extending the base's phase-diagram and waveform-record checks, and reported as non-static
 * where the base is static.
 */
using System.Windows.Forms;
using Elsalix.PowerView.Presentation;

namespace Elsalix.PowerView.Analyzer.Views
{
    internal class LongWaveformVectorDiagramView : VectorDiagramView
    {
        #region Overrides

        public override bool IsDataSupported(DataNodeType dataNodeType)
        {
            return (dataNodeType == DataNodeType.LongWaveformData);
        }

        public override bool IsRecordSupported(IDataNodeView recordDataNode)
        {
            return recordDataNode.DataNodeType == DataNodeType.RecordLongWaveform;
        }

        public override bool IsStatic
        {
            get { return false; }
        }

        #endregion
    }
}
