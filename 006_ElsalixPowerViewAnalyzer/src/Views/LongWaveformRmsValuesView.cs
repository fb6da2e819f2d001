/*
 * Makes the RMS values grid also accept long-waveform data and long-waveform records on top of
 * what the base accepts, and reports the view as non-static where the base reports static.
 */
using Elsalix.PowerView.Presentation;

namespace Elsalix.PowerView.Analyzer.Views
{
    internal class LongWaveformRmsValuesView : RmsValuesView
    {
        public override bool IsDataSupported(DataNodeType dataNodeType)
        {
            return (base.IsDataSupported(dataNodeType) || (dataNodeType == DataNodeType.LongWaveformData));
        }

        public override bool IsRecordSupported(IDataNodeView recordDataNode)
        {
            return (base.IsRecordSupported(recordDataNode) || recordDataNode.DataNodeType == DataNodeType.RecordLongWaveform);
        }

        public override bool IsStatic
        {
            get { return false;  }
        }
    }
}
