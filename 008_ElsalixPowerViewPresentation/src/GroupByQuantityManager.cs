/*
 * Supplies the empty top-level groups for quantity-oriented grouping, one per quantity family. The
 * list order is the order in which NodeGroupManager tries the groups when placing each node.
 */
using System.Collections.Generic;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Presentation
{
    public class GroupByQuantityManager : INodeGroupProvider
    {
        public List<GroupNode> CreateEmptyNodeGroups()
        {
            return new List<GroupNode>() { new ViewSnapshotsGroup(), new UIFGroup(), new PowerEnergyGroup(), new FlickerGroup(), new HarmonicsTHDGroup(), new InterHarmonicsTHDGroup(), new SymmetryGroup(), new SignalingGroup(), new TemperatureGroup() };
        }
        }
  

  
    
}
