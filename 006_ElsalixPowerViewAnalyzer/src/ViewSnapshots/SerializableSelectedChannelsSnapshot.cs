/*
 * Stores the IDs of selected channels as a view property that can be described and carried over to
 * another record. When copied for a different record, each ID is mapped to the channel at the same
 * position in the new record. An ID that named the old record itself becomes the new record's ID.
 */
using System;
using System.Collections.Generic;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Analyzer.ViewSnapshots
{
    public class SerializableSelectedChannelsSnapshot : ViewProperty
    {
        #region Member objects
        private List<string> _selectedChannels = new List<string>();
        #endregion

        #region Properties
        public List<string> SelectedChannels
        {
            get { return _selectedChannels; }
        }
        #endregion

        #region Public methods
        public void AddChannel(IPQSimpleProperties props)
        {
            SelectedChannels.Add(props.ID);
        }
        public void AddRange(IEnumerable<IPQSimpleProperties> props)
        {
            EnumerableHelper.ForEach(EnumerableHelper.From(props), AddChannel);
        }
        public override IPropertyDescriptionNode GetPropertyDescriptionNode()
        {
            return PropertyDescriptionNode.From(Name, SelectedChannels);
        }
        protected override ViewProperty GetCopyAndRewireInternal(PQDataSingleRecord oldRec, PQDataSingleRecord newRec)
        {
            SerializableSelectedChannelsSnapshot ret = new SerializableSelectedChannelsSnapshot();
            // Same record on both sides: IDs are copied unchanged without any lookup.
            if (oldRec.ID == newRec.ID)
            {
                ret.SelectedChannels.AddRange(SelectedChannels);
                return ret;
            }
            foreach(string chanelId in SelectedChannels)
            {
                ret.SelectedChannels.Add(Rewire(oldRec, newRec, chanelId));
            }
            return ret;
        }
        private string Rewire(PQDataSingleRecord oldRec, PQDataSingleRecord newRec, string channelId)
        {
            if(oldRec.ID == channelId)
            {
                return newRec.ID;
            }
            // IDs not found among the old record's channels are kept as they are.
            PQChannel channel = oldRec.PQRecord.FindChannel(c => c.ID == channelId);
            if(channel == null)
            {
                return channelId;
            }

            // Mapping is by position: the channel at index 2 of the old record becomes the channel
            // at index 2 of the new one, so the new record needs at least as many channels.
            int index = oldRec.PQRecord.PQChannels.IndexOf(channel);
            PQChannel replacement = newRec.PQRecord.PQChannels[index];
            return replacement.ID;
        }
        #endregion
    }
}
