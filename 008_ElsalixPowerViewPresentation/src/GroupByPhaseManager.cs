/*
 * Builds the empty group list for phase-oriented grouping: a snapshots group, one phase line group
 * each for phases 1, 2, 3 and 0, then a totals group. Every phase group gets its own fresh set of
 * the same five sub-groups, and frequency nodes are admitted to a phase group regardless of their
 * phase.
 */
using System.Collections.Generic;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Presentation
{
    public class GroupByPhaseManager : INodeGroupProvider
    {
        public List<GroupNode> CreateEmptyNodeGroups()
        {
            var result = new List<GroupNode>();
            result.Add(new ViewSnapshotsGroup());
            // The order matters because NodeGroupManager gives each node to the first group that
            // accepts it; phase 0 comes after phases 1 to 3 and before the totals group.
            AddPhaseLineFrequencyGroupNode(result,1 );
            AddPhaseLineFrequencyGroupNode(result, 2);
            AddPhaseLineFrequencyGroupNode(result, 3);
            AddPhaseLineFrequencyGroupNode(result, 0);
            result.Add(new TotalsGroupNode(GetTotalsNodes()));
            return result;
        }

        private void AddPhaseLineFrequencyGroupNode( List<GroupNode> list, int phaseNumber)
        {   
            // The predicate returns true without any further check. A frequency node that the
            // snapshots group does not take is therefore claimed by the phase 1 group, which is
            // the first phase group in the list.
            list.Add(new PhaseLineGroupNodeWithException(phaseNumber,GetPhaseNodes(phaseNumber),delegate (DataNode dataNode){
                return dataNode.QuantityType == QuantityType.Frequency;
            }));

        }

        private List<DataNode> GetTotalsNodes()
        {
            return new List<DataNode>() {
            new SymmetryGroup(),
            new PowerEnergyPhaseGroup(),
            new TemperatureGroup()
            };
        }

        private List<DataNode> GetPhaseNodes(int phaseNo)
        {
            // A new list is built on each call so every phase group owns separate sub-group
            // instances that fill independently.
            return new List<DataNode>() 
            {
                new UIFPhaseGroup(phaseNo), new FlickerGroup(), 
                new PowerEnergyPhaseGroup(), new HarmonicTHDPhaseGroup(),
                new InterHarmonicTHDPhaseGroup()
            };
            
        }



    }

    
}
