/*
 * Removes selected channels, alarms and voltage events from one record and puts them back on undo.
 * FindActualDataToDelete turns the selected tree nodes into the record's PQChannel, PQAlarm and
 * PQEvent objects once, and Redo reuses those lists. Execute and Undo both change the record while
 * record-data-changed events are suspended and uncheck the record's nodes. They then rebuild the
 * record's child nodes and expand a node so the affected place stays visible. Every selected node
 * is treated as belonging to the record of the first one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Presentation.ModelCommands
{
    /// <summary>
    /// Encapsulates channels deletion on single record.
    /// </summary>
    public class ChannelsDeleteCommand : ICommand
    {
        private readonly PresentationModel _model;
        /// <summary>
        /// Copy of the selected nodes. The first one fixes the record and, through its parent,
        /// which node Execute expands afterwards.
        /// </summary>
        private readonly List<DataNode> _allNodes;

        /// <summary>
        /// _recNode and _parentRec are set by FindActualDataToDelete. A non-null _parentRec tells
        /// Execute that the lists are already filled, so Redo reuses them instead of collecting
        /// again.
        /// </summary>
        private DataNode _recNode;
        private PQRecord _parentRec;
        private readonly List<PQChannel> _channels = new List<PQChannel>();
        private readonly List<PQAlarm> _alarms = new List<PQAlarm>();
        private readonly List<PQEvent> _events = new List<PQEvent>();

        /// <summary>
        /// Initializes a new instance of the ChannelsDeleteCommand class.
        /// </summary>
        /// <param name="model">Presentation model</param>
        /// <param name="nodesToDelete">Nodes which should be deleted</param>
        public ChannelsDeleteCommand(PresentationModel model, IList<DataNode> nodesToDelete)
        {
            _model = model;
            _allNodes = new List<DataNode>(nodesToDelete);
        }

        /// <summary>
        /// Searches for actual data to be removed.
        /// </summary>
        public void FindActualDataToDelete()
        {
            _recNode = _allNodes[0].GetParentRecordNode();
            // The record node's data is expected to be a PQDataSingleRecord. The PQRecord inside
            // it owns the channel, alarm and event collections edited here.
            _parentRec = (_recNode.ActualData as PQDataSingleRecord).PQRecord;

            foreach (DataNode node in _allNodes)
            {
                if (node.DataNodeType == DataNodeType.AlarmsGroup)
                {
                    // An alarms group node selects every alarm of the record, and Execute then
                    // clears the whole alarm list.
                    _alarms.AddRange(_parentRec.PQAlarms);
                }
                else if (node.DataNodeType == DataNodeType.VoltageEventsGroup)
                {
                    // Except skips events that are already collected, so selecting a voltage
                    // events group together with events from it adds each event only once.
                    _events.AddRange(_parentRec.PQEventGroups.Except(_events));
                }
                else if (node.DataNodeType == DataNodeType.VoltageEvent)
                {
                    PQEvent evnt = node.ActualData as PQEvent;
                    if (evnt != null && !_events.Contains(evnt))
                    {
                        _events.Add(evnt);
                    }
                }
                else // All other parameters and instantaneous
                {
                    PQChannel channel = node.ActualData as PQChannel;
                    if (channel != null && !_channels.Contains(channel))
                        _channels.Add(channel);

                    // Children are collected too, so deleting a group removes every channel
                    // beneath it; a channel listed both directly and as a child is added once.
                    foreach (DataNode child in node.GetAllChildren())
                    {
                        channel = child.ActualData as PQChannel;
                        if (channel != null && !_channels.Contains(channel))
                            _channels.Add(channel);
                    }
                }
            }
        }

        /// <summary>
        /// User defined name, displayed in e.g. toolstrip menu labels
        /// </summary>
        public string Name
        {
            get
            {
                if (_allNodes.Count == 1)
                {
                    return Localization.GetString("CommandDelete1Node");
                }
                return string.Format(Localization.GetString("CommandDeleteNNodes"), _allNodes.Count);
            }
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <returns>True if all went succesffully, false otherwise</returns>
        public bool Execute()
        {
            // Collection runs only on the first call. Redo calls Execute again with the lists from
            // that run.
            if (_parentRec == null)
            {
                FindActualDataToDelete();
            }

            if (_allNodes.Count == 0)
            {
                return false;
            }

            // This is built before the tree is rebuilt, while the parent of the first selected
            // node is still in place. The delegate is only called after the rebuild.
            Func<DataNode> onRecreateNodeToExpand = GetNodeExpandDelegate();

            // Record-data-changed events are held off while the collections change. They are
            // resumed before the view cache is invalidated and the child nodes are rebuilt
            // explicitly.
            _model.SuspendRecordDataChangedEvent(true);
            UncheckAllNodes();

            foreach (PQChannel channel in _channels)
            {
                _parentRec.PQChannels.Remove(channel);
            }

            if (_alarms.Count > 0)
            {
                // Alarms are only ever collected as a whole group, so any collected alarm means
                // the entire list is cleared.
                _parentRec.PQAlarms.Clear();
            }

            if (_events.Count > 0)
            {
                // Removes every event group found in the collected list, wherever it sits in the
                // record.
                _parentRec.PQEventGroups.RemoveAll(m => _events.Contains(m));
            }

            _model.SuspendRecordDataChangedEvent(false);

            _recNode.DataNodeView.InvalidateCacheFull();
            _model.RecreateAllRecordChildNodes( _recNode);

            if (onRecreateNodeToExpand != null)
            {
                DataNode expandNode = onRecreateNodeToExpand();
                if (expandNode != null )
                {
                    _recNode.Model.Expand(expandNode);
                }
            }

            return true;
        }

        /// <summary>
        /// Uncheck all nodes in record, this is to avoide problems when removing nodes from charts due to "old" check states
        /// </summary>
        private void UncheckAllNodes()
        {
            foreach ( DataNode node in _recNode.GetCheckedNodes())
            {
                node.CheckState = ChkState.Unchecked;
            }
        }

        /// <summary>
        /// Returns a delegate that picks the node to expand after the rebuild, based on the parent
        /// of the first selected node. It returns null when that parent is none of the handled
        /// kinds, and then nothing is expanded.
        /// </summary>
        private Func<DataNode> GetNodeExpandDelegate()
        {
            Func<DataNode> onRecreateNodeToExpand = null;

            {// Find node to expand after nodes are recreated
                DataNode parentNode = _allNodes[0].Parent;

                if (NodeType.IsNodeTypeRecord(parentNode.DataNodeType))
                {
                    onRecreateNodeToExpand = () => parentNode;
                }
                else if ( parentNode is GroupNode)
                {
                    // For a group parent, the rebuilt node is found by matching Text and runtime
                    // type anywhere under the record. When nothing matches, the record node is
                    // used.
                    Type actualNodeType = parentNode.GetType();

                    onRecreateNodeToExpand = delegate()
                                                {
                                                    DataNode n = _recNode.FindForAllChildren(
                                                                        node => node.Text == parentNode.Text &&
                                                                                node.GetType().Equals(actualNodeType));
                                                    if (n == null)
                                                    {
                                                        n = _recNode;
                                                    }

                                                    return n;
                                                };
                }
                else if ( parentNode.DataNodeType == DataNodeType.VoltageEventsGroup || parentNode.DataNodeType == DataNodeType.AlarmsGroup )
                {
                    // Alarm and voltage event group parents are found again by DataNodeType, again
                    // falling back to the record node.
                    onRecreateNodeToExpand = onRecreateNodeToExpand ?? (delegate()
                                                {
                                                    DataNode n = _recNode.FindChildNode( n2 => n2.DataNodeType == parentNode.DataNodeType);
                                                    if (n == null)
                                                    {
                                                        n = _recNode;
                                                    }

                                                    return n;
                                                });
                }
            }

            return onRecreateNodeToExpand;
        }

        /// <summary>
        /// Restore from deleted state.
        /// </summary>
        public void Undo()
        {
            _model.SuspendRecordDataChangedEvent(true);

            foreach (PQChannel channel in _channels)
            {
                // Channels are appended to the end of the channel list rather than put back at
                // their old positions.
                _parentRec.PQChannels.Add(channel);
            }
            // Events and alarms are merged back in order of StartTime.
            _parentRec.PQEventGroups.InsertSorted(_events, e=>e.StartTime);
            _parentRec.PQAlarms.InsertSorted( _alarms, a=>a.StartTime);

            // Expands the node of the first restored item, preferring channels, then events, then
            // alarms.
            object itemToExpand = null;
            if (_channels.Count > 0)
            {
                itemToExpand = _channels[0];
            }
            else if (_events.Count > 0)
            {
                itemToExpand = _events[0];
            }
            else if (_alarms.Count > 0)
            {
                itemToExpand = _alarms[0];
            }

            UncheckAllNodes();

            _model.SuspendRecordDataChangedEvent(false);

            _recNode.DataNodeView.InvalidateCacheFull();
            _model.RecreateAllRecordChildNodes( _recNode);

            if (itemToExpand != null)
            {
                // The node is looked up after RecreateAllRecordChildNodes, so it belongs to the
                // rebuilt tree.
                _model.Expand(_model.FindNodeByActualData(itemToExpand));
            }
        }

        /// <summary>
        /// Restore from 'Undo' state, where are all channels restored.
        /// Remove those channels from PQRecord object and remove them from presentation layer.
        /// </summary>
        public void Redo()
        {
            // Execute skips collection because _parentRec is already set, so the same objects
            // removed before are removed again.
            Execute();
        }

        /// <summary>
        /// Indicates whether this command can perform the Undo function.
        /// </summary>
        public bool CanUndo
        {
            get { return true; }
        }
    }
}
