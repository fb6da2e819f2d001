using System.Collections.Generic;

namespace Elsalix.PowerView.Presentation
{
    /// <summary>
    /// Class that defines the group structure under waveforms and handles matching waveform nodes to proper sections (under parent waveform node)
    /// </summary>
    public class WaveformGroupByQuantityManager : INodeGroupProvider
    {
        /// <summary>
        /// Returns a new list of empty groups on every call, so trees built from separate calls
        /// never share group instances. The list order is the order the sections are created in.
        /// </summary>
        public List<GroupNode> CreateEmptyNodeGroups()
        {
            return new List<GroupNode> {
                new ViewSnapshotsGroup(), 
                new UIFGroup(), 
                new WaveformHarmonicsTHDGroup(), 
                new WaveformInterHarmonicsTHDGroup() };
        }
    }
}
