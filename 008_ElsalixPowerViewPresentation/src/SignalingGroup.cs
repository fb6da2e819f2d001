/*
 * Groups signaling nodes into one sub-group per signaling frequency, creating sub-groups on
 * demand. CanAcceptNode asks the base check first. If that fails and the node carries a PQChannel,
 * it adds a new sub-group for that frequency, so the call changes the group's contents. AddToGroup
 * puts the node into the first sub-group that matches its frequency.
 */
using System;
using System.Drawing;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Presentation
{
    class SignalingGroup : MultipleGroupNodeGroup
    {
        public SignalingGroup()
        {
            
        }

        public override bool CanAcceptNode(DataNode dataNode)
        {
            if (dataNode.QuantityType != QuantityType.Signaling)
            {
                return false;
            }

            if (base.CanAcceptNode(dataNode))
            {
                return true;
            }
            var channel = dataNode.ActualData as PQChannel;
            if (channel == null)
            {
                return false;
            }
            // For example, a channel at frequency f that the existing sub-groups reject produces a
            // new SingleFreqSignalingGroup(f).
            double freq = channel.QuantityInfo.AdditionalInfo.SignalingFrequency;

            var existingGroup = new SingleFreqSignalingGroup(freq);
            AddNode(existingGroup);

            // The result is the new sub-group's own test, which repeats the channel check and
            // compares the same frequency, so it is true here.
            return existingGroup.CanAcceptNode(dataNode);

        }

        public override void AddToGroup(DataNode dataNode)
        {
            // With no sub-groups this throws, and a node that matches none of the sub-groups is
            // not stored.
            if (DataNodes.Count == 0)
            {
                throw new ArgumentException("Group can not accept this node");
            }
            // Every entry of DataNodes is cast to SingleFreqSignalingGroup, so the list must hold
            // only such sub-groups or the loop throws InvalidCastException.
            foreach (SingleFreqSignalingGroup group in DataNodes)
            {
                if (group.CanAcceptNode(dataNode))
                {
                    group.AddNode(dataNode);
                    return;
                }
            }
        }

        public override string GroupName
        {
            get { return Localization.GetGroupName("Signaling"); }
        }

        public override Bitmap GroupIcon
        {
            get
            {
                return null;
            }
        }

        private class SingleFreqSignalingGroup : GroupNode
        {
            private double _signalingFrequency;

            public SingleFreqSignalingGroup(double signalingFrequency)
            {
                _signalingFrequency = signalingFrequency;
            }

            public override bool CanAcceptNode(DataNode dataNode)
            {
                if (dataNode.QuantityType != QuantityType.Signaling)
                {
                    return false;
                }

                var channel = dataNode.ActualData as PQChannel;
                if (channel == null)
                {
                    return false;
                }
                // Frequencies are compared with exact double equality, so two channels share a
                // sub-group only if their stored frequencies are exactly equal.
                return _signalingFrequency == channel.QuantityInfo.AdditionalInfo.SignalingFrequency;
            }

            public override string GroupName
            {
                get { return Localization.GetValueWithUnit(_signalingFrequency, Unit.Hertz); }
            }

            public override Bitmap GroupIcon
            {
                get
                {
                    return null;
                }
            }
        }
    }
}
