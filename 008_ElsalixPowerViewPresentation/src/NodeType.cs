/*
 * Classifies DataNodeType values either by bit masks or by comparison with single values; some
 * helpers are extension methods and others are plain static methods.
 */
namespace Elsalix.PowerView.Presentation
{
    public static class NodeType
    {
        /// <summary>
        /// Record types use bits 4 to 15, and group types use bits 40 to 42. A type matches when
        /// any of its bits falls inside the mask.
        /// </summary>
        private const long RecordTypesMask = 0xFFF0L;
        private const long GroupTypesMask = 0x70000000000L;

        public static bool IsNodeTypeRecord(this DataNodeType dataNodeType)
        {
            return ((long)dataNodeType & RecordTypesMask) > 0;
        }

        public static bool IsNodeTypeRecordIp(DataNodeType dataNodeType)
        {
            // Ip records are all record types except the waveform, long waveform, transient and
            // inrush kinds.
            return NodeType.IsNodeTypeRecord(dataNodeType) && dataNodeType != DataNodeType.RecordWaveform
                && dataNodeType != DataNodeType.RecordLongWaveform && dataNodeType != DataNodeType.RecordTransient
                && dataNodeType != DataNodeType.RecordInrush;
        }

        /// <summary>
        /// True only for RecordInrush, which IsNodeTypeRecordIp excludes.
        /// </summary>
        public static bool IsNodeTypeRecordIpInrush(DataNodeType dataNodeType)
        {
            return dataNodeType == DataNodeType.RecordInrush;
        }

        public static bool IsNodeTypeRecordWf(DataNodeType dataNodeType)
        {
            return dataNodeType == DataNodeType.RecordWaveform;
        }

        public static bool IsNodeTypeSite(this DataNodeType dataNodeType)
        {
            return dataNodeType == DataNodeType.Site;
        }

        public static bool IsNodeTypeSubSite(this DataNodeType dataNodeType)
        {
            return dataNodeType == DataNodeType.SubSite;
        }

        public static bool IsNodeTypeGroup(DataNodeType dataNodeType)
        {
            return ((long)dataNodeType & GroupTypesMask) > 0;
        }
    }
}
