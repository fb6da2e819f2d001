/*
 * Builds and maintains the GUI tree of data nodes over a PQData document and keeps the tree in
 * step with that document. Setting PQData detaches handlers from the old document and attaches
 * them to the new one. It then makes a fresh root and PQDataManager and rebuilds the tree, with
 * records grouped under site (and subsite) nodes or under instrument nodes, as the record group
 * criteria select. After that, PQData events for added or removed records, sites, instruments and
 * view snapshots update single nodes, mark the file as needing saving and are re-raised as this
 * model's own events. A static clipboard shared by all models holds nodes for copy or move, and
 * paste, merge and copy-to-new-model run as commands through an ICommandManager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using System.ComponentModel;
using System.Diagnostics;
using Elsalix.PowerView;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.PQ;
using Elsalix.PowerView.Presentation;
using Elsalix.PowerView.Presentation.Commands;
using Elsalix.PowerView.Presentation.ModelCommands;
using Elsalix.PowerView.Presentation.Properties;

namespace Elsalix.PowerView.Presentation
{
	/// <summary>
	/// This is the main data that parser should produce for GUI
	/// Classes from Elsalix.PowerView.PQ assemlby should be used
	/// </summary>
	public class PresentationModel : TreeModel
	{
		public const int WarningIntervalSize = 20000;

		/// <summary>
		/// Options read while building record child nodes; they decide whether tabular-data and
		/// phase-diagram nodes are added. The instance is created with its defaults.
		/// </summary>
		ModelOptions modelOptions = new ModelOptions();

		public event EventHandler<DataNodeEventArgs> RecordPropertiesChanged;
		protected virtual void OnRecordPropertiesChanged(DataNodeEventArgs e) {
			if (RecordPropertiesChanged != null)
				RecordPropertiesChanged(this, e);
		}

		public event EventHandler<DataNodeEventArgs> RecordDataChanged;
		/// <summary>
		/// While the event is suspended, the change is recorded against the record node that owns
		/// the changed node instead of being raised. Several changes to one record therefore
		/// collapse to one dictionary entry. A node with no parent record node is dropped.
		/// </summary>
		protected virtual void OnRecordDataChanged(DataNodeEventArgs e) {
			if (_suspendRecordDataChangedEvent ) {
				var parentRecordNode = e.DataNode.GetParentRecordNode();
				if (parentRecordNode != null && _recordDataChangedEventPendingRecordNodes != null)
					_recordDataChangedEventPendingRecordNodes[parentRecordNode] = true;
				return;
			}

			if (RecordDataChanged != null)
				RecordDataChanged(this, e);
		}

		bool _suspendRecordDataChangedEvent;
		Dictionary<DataNode, bool> _recordDataChangedEventPendingRecordNodes;
		/// <summary>
		/// Passing true starts a batch; the pending dictionary is created only when not already
		/// suspended, so a second true keeps what was gathered. Passing false clears the flag first
		/// and then raises RecordDataChanged once per distinct record node gathered; for example,
		/// three channel changes spread over two records give two events. The flag must be cleared
		/// before the replay, or each replayed call would be stored again instead of raised.
		/// </summary>
		public void SuspendRecordDataChangedEvent(bool suspend)
		{
			if (suspend && !_suspendRecordDataChangedEvent )
				_recordDataChangedEventPendingRecordNodes = new Dictionary<DataNode, bool>();

			_suspendRecordDataChangedEvent  = suspend;
			if (!suspend) {
				foreach (var nodeWithChangedData in _recordDataChangedEventPendingRecordNodes.Keys)
					OnRecordDataChanged(new DataNodeEventArgs(nodeWithChangedData));
			}

		}

		public event EventHandler FileNameChanged;
		protected virtual void OnFileNameChanged(EventArgs e)
		{
			if (FileNameChanged != null)
				FileNameChanged(this, e);
		}

		[Description("Raised when ViewSnapshotAdded.")]
		public event EventHandler<PQDataSingleRecord.ViewSnapshotEventArgs> ViewSnapshotAdded;
		[DebuggerStepThrough]
		protected virtual void OnViewSnapshotAdded(PQDataSingleRecord.ViewSnapshotEventArgs e)
		{
			if (ViewSnapshotAdded != null)
				ViewSnapshotAdded(this, e);
		}

		[Description("Raised when ViewSnapshotRemoved.")]
		public event EventHandler<PQDataSingleRecord.ViewSnapshotEventArgs> ViewSnapshotRemoved;
		[DebuggerStepThrough]
		protected virtual void OnViewSnapshotRemoved(PQDataSingleRecord.ViewSnapshotEventArgs e)
		{
			if (ViewSnapshotRemoved != null)
				ViewSnapshotRemoved(this, e);
		}

		public event EventHandler FileContentsChanged ;
		protected virtual void OnFileContentsChanged()
		{
			if (FileContentsChanged != null)
				FileContentsChanged(this, EventArgs.Empty);
		}

		[Description("Raised when multiple intervals cache is being accessed.")]
		public event EventHandler<MultipleIntervalsEventArgs> MultipleIntervalsRequested;
		[DebuggerStepThrough]
		internal virtual void OnMultipleIntervalsRequested(MultipleIntervalsEventArgs e)
		{
			if (MultipleIntervalsRequested != null)
				MultipleIntervalsRequested(this, e);
		}

		void pqData_FileNameChanged(object sender, EventArgs e)
		{
			OnFileNameChanged(e);
		}

		/// <summary>
		/// A node counts as cut only when the last clipboard operation was a move and the node is
		/// on the shared clipboard. A move paste empties the clipboard, so afterwards no node is
		/// cut.
		/// </summary>
		public static bool IsNodeCut(DataNode dataNode)
		{
			return dataNodeCopyMode == CopyMode.Move && dataNodeClipboard.Contains(dataNode);
		}


		bool _fileContentsChanged = false;
		/// <summary>
		/// Dirty flag. Setting it back to false lets the next change raise FileContentsChanged
		/// again.
		/// </summary>
		public bool FileShouldBeSaved 
		{
			get { return _fileContentsChanged; }
			set { _fileContentsChanged = value;}
		}

		/// <summary>
		/// Raises FileContentsChanged only on the clean-to-dirty transition, so a burst of changes
		/// produces one event until FileShouldBeSaved is reset or PQData is replaced.
		/// </summary>
		void NotifyFileContentsChanged()
		{
			if (!_fileContentsChanged)
			{
				_fileContentsChanged = true;
				OnFileContentsChanged();
			}
		}

		/// <summary>
		/// Marks the file dirty even while the handler is suspended. Otherwise it looks up the node
		/// whose actual data changed, ignores the change if there is no such node, and re-raises it
		/// as RecordPropertiesChanged.
		/// </summary>
		void pqData_RecordPropertiesChanged(object sender, PQDataChangedEventArgs e)
		{
			NotifyFileContentsChanged( );

			// AddSiteNode sets this flag while it writes the placeholder text of an undefined site
			// node, so a property change caused by that write is not handled here.
			if (suspendRecordPropertiesHandler)
				return;

			Log.WriteLine(this, "pqData_RecordPropertiesChanged, actual data=" , e.ActualData.ToString() , ", e.DataNode=",e.PropertyName);
			DataNode _node = FindNodeByActualData(e.ActualData);
			if (_node == null)
				return;

			// When a record's site or subsite assignment changes, its node is reparented to the
			// top-level node of the new site, or to the root if that site has no node. If the
			// record also has a subsite with a matching child node under that site, the node goes
			// under the subsite instead.
			if ((e.PropertyName == "ActualSiteUsed" || e.PropertyName == "ActualSubSiteUsed")) 
			{
			    PQRecordProperties rp = ((PQDataSingleRecord) _node.ActualData).PQRecordProperties;
                DataNode _newParentNode = this.Get1stLevelNodeByContents(rp.ActualSiteUsed);
                if (rp.ActualSubSiteUsed != null)
                {
                    DataNode _newSubSiteNode = _newParentNode.GetChildNodeByContents(rp.ActualSubSiteUsed);
                    if (_newSubSiteNode != null)
                    {
                        _newParentNode = _newSubSiteNode;
                    }
                }
                _node.Parent = _newParentNode;
			}

			OnRecordPropertiesChanged(new DataNodeEventArgs(_node));
		}

        void pqData_RecordDataChanged(object sender, PQDataChangedEventArgs e)
        {
            NotifyFileContentsChanged();

            DataNode node = FindNodeByActualData(e.ActualData as PQDataSingleRecord);
            // A new time axis drops only the time-data cache of the node's view, and new channel
            // data drops the whole view cache; other property names invalidate nothing. The node
            // is then reported through OnRecordDataChanged, which may defer it.
            if (e.PropertyName == "PQTimeAxis")
            {
                node.DataNodeView.TimeData.InvalidateCache();
            }else if(e.PropertyName == "ChannelsData")
            {
                node.DataNodeView.InvalidateCache();
            }
            OnRecordDataChanged(new DataNodeEventArgs(node));
        }

        void pqData_DataAdded(object sender, PQDataChangedEventArgs e)
        {
            NotifyFileContentsChanged();

            // Dispatches on the runtime type of the added data. AddSiteNode and AddInstrumentNode
            // return null when the grouping does not match, so under instrument grouping a new
            // site adds no node. Data of any other type only marks the file dirty.
            if (e.ActualData is PQSite)
            {
                Log.WriteLine(this, "DataAdded, site");
                AddSiteNode((PQSite)e.ActualData);
            }else if (e.ActualData is PQSubSite){
                Log.WriteLine(this, "DataAdded, site");
                AddSubSiteNode((PQSubSite)e.ActualData);
            }else if (e.ActualData is PQInstrument)
            {
                Log.WriteLine(this, "DataAdded, instrument");
                AddInstrumentNode((PQInstrument)e.ActualData);
            }

        }

        void pqData_RecordAdded(object sender, PQDataListChangedEventArgs e)
		{
			Log.WriteLine(this,"RecordAdded");

			NotifyFileContentsChanged();

			// The record is localized before its node is built, and the new record node is then
			// regrouped so its children follow the current GroupCriteria.
			PQDataSingleRecord _data = (PQDataSingleRecord)e.ActualData;
			PQDataManager.LocalizeRecord(_data);

			DataNode singleRecordNode = AddSingleRecordToTree(_data);

            Group(singleRecordNode);
		}

        void pqData_RecordRemoved(object sender, PQDataListChangedEventArgs e)
        {
            NotifyFileContentsChanged();
            Log.WriteLine(this, "RecordRemoved");
            // Removes the node holding the record together with its subtree; a record without a
            // node is ignored.
            RemoveSingleItemFromTree(e.ActualData);
        }

		void pqData_DataRemoved(object sender, PQDataChangedEventArgs e)
		{
			NotifyFileContentsChanged();

			Log.WriteLine(this,"DataRemoved");
			RemoveSingleItemFromTree(e.ActualData);
		}

		/// <summary>
		/// Rebuilds the tree from the current document: it repairs, post-processes and localizes
		/// the data, creates the group nodes (sites or instruments, as the criteria select), and
		/// then adds records in document order. The order matters because AddSingleRecordToTree
		/// looks up each record's group node and the node of an earlier record in the same group,
		/// so those must already exist.
		/// </summary>
		void CreateDataModel()
		{
			if (Root.HasChildren)
				Root.ClearChildNodes();

			if (_pqData != null)
			{
				PQDataManager.RepairIfNeeded(_pqData);
				PQDataManager.PostProcess(_pqData);

				PQDataManager.LocalizePQData(_pqData);

				if (_recordGroupCriteria == RecordGroupCriteria.Site) {
					foreach (PQSite Site in PQDataManager.GetSites ())
						AddSiteNode (Site);
				} else {
					foreach (PQInstrument instrument in PQDataManager.GetInstruments ())
						AddInstrumentNode (instrument);
				}

				foreach (PQDataSingleRecord PQDS in PQDataManager.GetRecords())
					AddSingleRecordToTree(PQDS);
			}
		}

		/// <summary>
		/// Places a record right after the node of the nearest earlier record in the document that
		/// shares its site or subsite, or first under the group node when there is none, so sibling
		/// order follows document order. Example: with records A, B, C where A and C belong to site
		/// S, adding C finds A and inserts C's node right after A's node. Child nodes are built
		/// before the new node is returned.
		/// </summary>
		DataNode AddSingleRecordToTree(PQDataSingleRecord pqDataSingleRecord)
		{
			Log.DebugWriteLine(this, "AddSingleRecordToTree");
			
			PQRecordProperties Properties = pqDataSingleRecord.PQRecordProperties;
			
			DataNode NodeToGroupUnder = GetParentNodeByCriteria(pqDataSingleRecord, _recordGroupCriteria);
			
			// Find record that is to be placed directly before this record
			// Searching only within _DataNode ...
			PQDataSingleRecord ToBeNextRecord = FindPreviousRecordInList(pqDataSingleRecord, NodeToGroupUnder);
			DataNode ToBeNextNode = (ToBeNextRecord == null) ? null : FindNodeByActualData(ToBeNextRecord);
			DataNodeType _nodeType = Localization.GetDataNodeType(pqDataSingleRecord.PQRecordProperties);
			DataNode _parentNode = null;

			if( ToBeNextNode != null )
			{	// previous record found and added to the tree
				_parentNode = ToBeNextNode.InsertAfter(_nodeType, pqDataSingleRecord);
			}
			else
			{	// previous record not found and not added to the tree jet (or node doesn't have a previous record), add it as a first one
				_parentNode = new DataNode(_nodeType, pqDataSingleRecord);
				NodeToGroupUnder.DataNodes.Insert(0, _parentNode);
			}

			CreateRecordChildNodes(_parentNode);

            return _parentNode;
        }

        /// <summary>
        /// Discards every child of the record node, including view snapshot, event and alarm
        /// groups, builds them again from the record, and then regroups the node.
        /// </summary>
        public void RecreateAllRecordChildNodes(DataNode recNode)
        {
            recNode.DataNodes.Clear();
                    
            CreateRecordChildNodes(recNode);

            Group(recNode);
        }

        void CreateRecordChildNodes(DataNode singleRecordNode)
        {
            // Channel nodes are added only when the record has at least one channel and a positive
            // interval count. Tabular, phase-diagram and view snapshot nodes depend on that as
            // well, while the energy node depends only on energy data being present. Event and
            // alarm groups are added last, through ChangeSystemEventsVisibility with the
            // model-wide ShowSystemEvents value.
            PQDataSingleRecord pqDataSingleRecord = singleRecordNode.ActualData as PQDataSingleRecord;

            // Inrush records default to inrush data and other records to logging data. The
            // snapshot, fast waveform and transient checks below override this default per
            // channel.
            DataNodeType waveformType = DataNodeType.LoggingData;
            if (pqDataSingleRecord.PQRecordProperties.SubType == RecordSubType.Inrush)
                waveformType = DataNodeType.InrushData;

            if (pqDataSingleRecord.PQRecord.PQChannels.Count > 0 && 0 < pqDataSingleRecord.PQRecordProperties.NumberOfIntervals)
            {
                foreach (PQChannel PQChannel in pqDataSingleRecord.PQRecord.PQChannels)
                {
                    if (pqDataSingleRecord.IsRecordWaveformSnapshot)
                    {
                        // For a waveform snapshot, each channel's node type follows its quantity:
                        // harmonic quantities give harmonics nodes, interharmonic ones give
                        // interharmonic nodes, and anything else gives a plain waveform node.
                        switch (PQChannel.QuantityInfo.QuantityType)
                        {
                            case QuantityType.CurrentHarmonic:
                            case QuantityType.VoltageHarmonic:
                                waveformType = DataNodeType.HarmonicsData;
                                break;

                            case QuantityType.CurrentInterHarmonic:
                            case QuantityType.VoltageInterHarmonic:
                                waveformType = DataNodeType.InterHarmonicsData;
                                break;

                            default:
                                waveformType = DataNodeType.WaveformData;
                                break;
                        }
                    }
                    else if (pqDataSingleRecord.IsRecordFastWaveform)
                        waveformType = DataNodeType.LongWaveformData;
					else if (pqDataSingleRecord.IsRecordTransient)
						waveformType = DataNodeType.TransientData;
					
                    // The channel's quantity type, phase type and phase number are passed along
                    // with the DataNodeType group criterion when its node is added.
                    singleRecordNode.AddNode(waveformType, PQChannel, GroupCriteria.DataNodeType, PQChannel.QuantityInfo.QuantityType, PQChannel.QuantityInfo.PhaseType, PQChannel.QuantityInfo.PhaseNumber);

                }

				if (modelOptions.DisplayTabularDataNode)
					singleRecordNode.AddNode(DataNodeType.TabularData, pqDataSingleRecord);

                if (modelOptions.DisplayPhaseDiagramNode)
                    singleRecordNode.AddNode(DataNodeType.PhaseDiagram, pqDataSingleRecord);
                foreach (ViewSnapshot snapshot in pqDataSingleRecord.ViewSnaphots)
                    AddViewSnapshot(singleRecordNode, snapshot);
            }

            if (pqDataSingleRecord.PQRecord.PQRecordEnergy != null)
                singleRecordNode.AddNode(DataNodeType.EnergyData, pqDataSingleRecord);


            ChangeSystemEventsVisibility(singleRecordNode, ShowSystemEvents);
        }



        /// <summary>
        /// Walks backwards from the record's index in the document's record list and returns the
        /// first earlier entry that is null or that uses the same site (when the parent node holds
        /// a site) or the same subsite (when it holds a subsite). Under instrument grouping, or
        /// when the parent is the root, neither comparison applies, so only a null entry can match.
        /// If the record is not in the list, IndexOf gives -1 and the loop does not run.
        /// </summary>
        PQDataSingleRecord FindPreviousRecordInList(PQDataSingleRecord pqDataSingleRecord, DataNode parentNode)
        {
            PQData pqData = pqDataSingleRecord.ParentPQData;
            PQSite baseSite = parentNode.ActualData as PQSite;
            PQSubSite baseSubSite = parentNode.ActualData as PQSubSite;

            int indexOfNewRecord = pqData.PQDataRecords.IndexOf(pqDataSingleRecord);

            for (int i = indexOfNewRecord - 1; i >= 0; i--)
            {
                PQDataSingleRecord record = pqData.PQDataRecords[i];
                if (
                    record == null
                    || (baseSite != null && (baseSite == record.PQRecordProperties.ActualSiteUsed))
                    || (baseSubSite != null && (baseSubSite == record.PQRecordProperties.ActualSubSiteUsed))
                    )
                    return record;

            }
            return null;
        }

		/// <summary>
		/// Setting a different value rebuilds the event groups of every record node; setting the
		/// current value does nothing.
		/// </summary>
		private bool _showSystemEvents = true;
		public bool ShowSystemEvents 
		{
			set 
			{
				if (value != _showSystemEvents)
				{
					_showSystemEvents = value;
					foreach (DataNode Record in GetAllRecordNodes())
						ChangeSystemEventsVisibility(Record, value);
				}
			}
			get 
			{
				return _showSystemEvents;
			}
		}

		/// <summary>
		/// Setting a different value applies the visibility once per record node through the
		/// model-wide GroupOptions. When the tree holds no record nodes, only the flag changes.
		/// </summary>
		bool _showSystemChannels = true;
		public bool ShowSystemChannels 
		{
			set 
			{
				if (value != _showSystemChannels)
				{
					_showSystemChannels = value;
					foreach (DataNode Record in GetAllRecordNodes())
						ChangeSystemChannelsVisibility(Record, value);
				}
			}
			get 
			{
				return _showSystemChannels;
			}
		}

		/// <summary>
		/// Depth-first walk without recursion. It descends into the first child of each non-record
		/// node, yields record nodes without entering them, and after each such node climbs through
		/// parents until one has a next sibling. Climbing stops at the root's direct children, so
		/// the walk ends after the last top-level node. Example: root with site S1 (R1, R2) and
		/// site S2 (R3) yields R1, R2, R3. A root with no children yields nothing.
		/// </summary>
		public IEnumerable<DataNode> GetAllRecordNodes()
		{
			DataNode node = Root;

			if (node != null && !node.HasChildren)
				yield break;

			while (node != null)
			{
				// NodeType.IsNodeTypeRecord(x)
				if (NodeType.IsNodeTypeRecord(node.DataNodeType))
				{
					yield return node;

					// RecordNodes doesn't have children
					while (node.NextNode == null && node.Parent != Root)
						node = node.Parent;

					node = node.NextNode;

				}
				else
				{
					// Move one level down, if possible
					if (node.HasChildren)
					{
						node = node.DataNodes[0];
						continue;
					}


					while (node.NextNode == null && node.Parent != Root)
						node = node.Parent;

					node = node.NextNode;

				}
			}
		}


		void ChangeSystemChannelsVisibility(DataNode recordNode, bool visible)
		{
			this.GroupOptions = GetGroupOptionsFromVisibility(visible);
		}

		/// <summary>
		/// Visible maps to the default options and hidden maps to HideUnknownChannels.
		/// </summary>
		public static GroupOptions GetGroupOptionsFromVisibility(bool visible)
		{
			return visible ? default(GroupOptions) : GroupOptions.HideUnknownChannels;
		}

        /// <summary>
        /// Rebuilds the voltage event group. It collects the group's current children, appends one
        /// node per event (every event when visible, otherwise only non-system ones), and then
        /// removes the collected old children, so the group ends up holding only the new list. When
        /// the record node is itself an event table, events go directly under it. The alarms group
        /// is added only when the record has alarms and no such group exists yet.
        /// </summary>
        public void ChangeSystemEventsVisibility(DataNode recordNode, bool visible)
        {
            PQDataSingleRecord pqDataSingleRecord = recordNode.ActualData as PQDataSingleRecord;

            if (pqDataSingleRecord.PQRecord.PQEventGroups.Count > 0)
            {
                DataNode node = recordNode.GetChildNodeByContents(DataNodeType.VoltageEventsGroup);

                List<DataNode> tmp = new List<DataNode>();
                if (node == null)
                {
                    if (recordNode.DataNodeType != DataNodeType.RecordEventTable)
                        node = recordNode.AddNode(DataNodeType.VoltageEventsGroup, pqDataSingleRecord);
                    else
                        node = recordNode;
                }
                // Old children are collected only when the group node has a parent. Otherwise
                // another group node is added, or the record node itself is used for an event
                // table.
                if (node != null && node.Parent != null)
                    tmp = new List<DataNode>(node.GetAllChildren());
                else
                {
                    if (recordNode.DataNodeType != DataNodeType.RecordEventTable)
                        node = recordNode.AddNode(DataNodeType.VoltageEventsGroup, pqDataSingleRecord);
                    else
                        node = recordNode;
                }

                foreach (PQEvent pqEvent in pqDataSingleRecord.PQRecord.PQEventGroups)
                {                    
                    if (visible || pqEvent.IsEventTypeSystem == false)
                    {                        
                        node.AddNode(DataNodeType.VoltageEvent, pqEvent);
                    }
                }

                foreach (DataNode child in tmp)
                    node.DataNodes.Remove(child);
            }


            DataNode alarmsGroupNode = recordNode.GetChildNodeByContents(DataNodeType.AlarmsGroup);

            if (alarmsGroupNode == null
                && pqDataSingleRecord.PQRecord.PQAlarms.Count > 0)
            {
                recordNode.AddNode(DataNodeType.AlarmsGroup, pqDataSingleRecord);
            }
        }

        /// <summary>
        /// Static, so it is shared by every PresentationModel and nodes copied in one model can be
        /// pasted into another. Entries stay until the next copy or a move paste; disposing a model
        /// removes only nodes whose actual data is null.
        /// </summary>
        private static List<DataNode> dataNodeClipboard = new List<DataNode>();

        /// <summary>
        /// Picks the group node for a record. Under site grouping it is the top-level node of the
        /// record's site, narrowed to the matching subsite child if there is one. Under instrument
        /// grouping it is the instrument's top-level node. Otherwise, or when the record has no
        /// site or instrument, the root is used. A site or instrument without a node also falls
        /// back to the root through Get1stLevelNodeByContents.
        /// </summary>
        DataNode GetParentNodeByCriteria(PQDataSingleRecord record, RecordGroupCriteria _recordGroupCriteria)
		{
			PQRecordProperties Properties = record.PQRecordProperties;
			DataNode NodeToGroupUnder = null;

			switch (_recordGroupCriteria)
			{
				case RecordGroupCriteria.Site:
				
					PQSite site = Properties.ActualSiteUsed;
					if (site != null)
					{
						NodeToGroupUnder = this.Get1stLevelNodeByContents(site);
						if (Properties.ActualSubSiteUsed != null)
						{
							DataNode subSiteNode = NodeToGroupUnder.GetChildNodeByContents(Properties.ActualSubSiteUsed);
							if (subSiteNode != null)
							{
                                NodeToGroupUnder = subSiteNode;
							}
						}
					}
					else
					{
						NodeToGroupUnder =  Root;
					}
					break;


				case RecordGroupCriteria.Instrument:

					PQInstrument Instrument = Properties.ActualInstrumentUsed;
					if (Instrument != null)
						NodeToGroupUnder = this.Get1stLevelNodeByContents(Instrument);
					else
						NodeToGroupUnder = Root;
					break;

				default:
					NodeToGroupUnder = Root;
					break;
			}

			return NodeToGroupUnder;

		}



		/// <summary>
		/// Returns null without change under instrument grouping. The site node is inserted at the
		/// index the site has in the document's site list, so top-level order mirrors that list;
		/// earlier sites must already have nodes for the index to line up, as CreateDataModel
		/// ensures by adding sites in list order.
		/// </summary>
		DataNode AddSiteNode(PQSite actualSiteUsed)
		{

			if (_recordGroupCriteria != RecordGroupCriteria.Site)
				return null;

			int indexOfSite = actualSiteUsed.ParentPQData.PQSites.IndexOf(actualSiteUsed);
			DataNode siteNode = new DataNode(DataNodeType.Site, actualSiteUsed);
			DataNodes.Insert(indexOfSite, siteNode);
			if (actualSiteUsed.IsUndefinedYet)
			{
			    // The placeholder text is written with the properties handler suspended, so a
			    // resulting property change is not handled as a record change.
			    SuspendRecordPropertiesHandler();
                siteNode.Text = Resources.SiteUnknown;
                ResumeRecordPropertiesHandler();
			}

			// add subsite children (if any)
			foreach (var subsite in actualSiteUsed.PQSubSites)
				siteNode.AddNode(DataNodeType.SubSite, subsite );
			
			return siteNode;
		}

        DataNode AddSubSiteNode(PQSubSite actualSubsiteUsed)
		{
			// Throws ArgumentException for a subsite without a parent site. If the site has no
			// node, Get1stLevelNodeByContents gives the root and the subsite node is added there.
			if (actualSubsiteUsed.ParentSite == null)
				throw new ArgumentException("SubSite not assigned to a site, can not find a parent node");

			PQSite pqSite = actualSubsiteUsed.ParentSite;
			return AddSubSiteNode(actualSubsiteUsed, Get1stLevelNodeByContents(pqSite));
        }

        DataNode AddSubSiteNode(PQSubSite actualSubsiteUsed, DataNode siteNode)
		{
		    // add subsite to the site node
		    DataNode subSiteNode = siteNode.AddNode(DataNodeType.SubSite, actualSubsiteUsed);
		
			return subSiteNode;
		}


		bool suspendRecordPropertiesHandler = false;
		
        void ResumeRecordPropertiesHandler() {
			suspendRecordPropertiesHandler = false;
		}
		
        void SuspendRecordPropertiesHandler()
		{
			suspendRecordPropertiesHandler = true;
		}

		/// <summary>
		/// Returns null without change under site grouping. Unlike sites, instrument nodes are
		/// added through the model's AddNode rather than at a list index.
		/// </summary>
		DataNode AddInstrumentNode(PQInstrument actualInstUsed)
		{
			if (_recordGroupCriteria != RecordGroupCriteria.Instrument)
				return null;

			DataNode instrumentNode = AddNode(DataNodeType.Instrument, actualInstUsed);
			if (actualInstUsed.IsUndefinedYet)
				instrumentNode.Text = Resources.InstrumentUnknown;

			return instrumentNode;
		}
	

        /// <summary>
        /// Falls back to the root when no top-level node holds the contents, so callers always
        /// receive a node.
        /// </summary>
        DataNode Get1stLevelNodeByContents(object nodeContents)
		{
			DataNode _node = Find1stLevelNode(nodeContents);
			if (_node == null)
				_node = Root;

			return _node;
		}

		
		void RemoveSingleItemFromTree(object data)
		{
			// Data without a node is ignored; a found node is detached from its parent's child
			// list along with its subtree.
			DataNode _node = FindNodeByActualData(data);
			if (_node != null)
				_node.Parent.DataNodes.Remove(_node);
		}

		/// <summary>
		/// Moves dragged sites from another model's document into this one. Each site is removed
		/// from the source document and added here, and then the records of the record nodes under
		/// it, taken directly or from its subsite nodes, are added to this document. When the
		/// dragged nodes' document is this model's own, nothing happens.
		/// </summary>
		void MoveSiteNodes(DataNode dropNode, DataNode[] draggedNodes)
		{
			Log.WriteLine(this, "MoveSiteNodes start");
			// The source model is taken from the first dragged node, so all dragged nodes are
			// treated as coming from one model.
			PresentationModel pm = (PresentationModel)draggedNodes[0].Model;
			PQData pqData = pm.PQData;

			if (pqData != _pqData)
			{
				PQDataManager pqdm = new PQDataManager(pqData);
				// foreach Site
				foreach (var draggedNode in draggedNodes)
				{
					var site = draggedNode.ActualData as PQSite;
					pqdm.RemoveSite(site);
					this.PQDataManager.AddSite(site);

					FindNodeByActualData(site);

					// put records on the correct place in tree
					var recordsNode = new Collection<DataNode>();
					if (draggedNode.HasSubSiteChildren )
					{
						foreach (var subSiteNode in draggedNode.DataNodes )
						{
							foreach (var recordNode in subSiteNode.DataNodes )
								recordsNode.Add(recordNode);
						}
					}else if (draggedNode.HasRecordChildren)
					{
						foreach (var recordNode in draggedNode.DataNodes )
							recordsNode.Add(recordNode);
					}

					foreach (var recordNode in recordsNode )
						this.PQDataManager.AddRecord(recordNode.ActualData as PQDataSingleRecord);
	            }
			}
			Log.WriteLine(this, "MoveSiteNodes end");
		}

		/// <summary>
		/// Each dragged site is deep-copied and added to this document, and its subsites and
		/// records are copied and pointed at the copies. Records under a subsite get the subsite
		/// copy, and records directly under the site get the site copy. The nodes found for the
		/// site copies are then passed to MoveSiteNodes.
		/// </summary>
		void CopySiteNodes(DataNode dropNode, DataNode[] draggedNodes)
		{
            DataNode[] newSiteNodes = new DataNode[draggedNodes.Length];

            for (int i = 0; i < draggedNodes.Length; i++)
            {
                DataNode draggedNode = draggedNodes[i];

                var site = draggedNode.ActualData as PQSite;
                PQSite copy = site.GetUniqueDeepCopy();
                // Subsites are cleared from the site copy because each one is deep-copied again
                // below and attached through AddSubSiteToSite.
                copy.PQSubSites.Clear();
                PQDataManager.AddSite(copy);
                if (draggedNode.HasSubSiteChildren)
                {
                    // put records on the correct place in tree
                    foreach (var subNode in draggedNode.DataNodes)
                    {
                        var sub = subNode.ActualData as PQSubSite;
                        if (sub != null)
                        {
                            // Move or copy subsite
                            var subCopy = sub.GetUniqueDeepCopy();
                            // Copy its records
                            PQDataManager.AddSubSiteToSite(copy, subCopy);
                            foreach (var recordNode in subNode.DataNodes)
                            {
                                var record = recordNode.ActualData as PQDataSingleRecord;
                                if (record != null)
                                {
                                    // The record copy is re-pointed at the subsite copy before it
                                    // is added, so it is grouped under the copied subsite rather
                                    // than the original.
                                    record = record.GetUniqueDeepCopy();
                                    record.PQRecordProperties.ActualSubSiteUsed = subCopy;
                                    PQDataManager.AddRecord(record);

                                }

                            }

                        }
                    }
                }else if (draggedNode.HasChildren)
                {
                    foreach (DataNode recNode in draggedNode.DataNodes)
                    {
                        var rec = recNode.ActualData as PQDataSingleRecord;
                        if (rec != null)
                        {
                            rec = rec.GetUniqueDeepCopy();
                            rec.PQRecordProperties.ActualSiteUsed = copy;
                            PQDataManager.AddRecord(rec);
                        }
                    }
                }
                newSiteNodes[i] = FindNodeByActualData(copy);
            }
            // Regroup every other site
            MoveSiteNodes(dropNode, newSiteNodes);
		}
		
		/// <summary>
		/// Null when there is no document or the document has no file name.
		/// </summary>
		public string FileName
		{
			get	
			{ 
				if (_pqData != null && _pqData.FileName  != null)
					return _pqData.FileName;

				return null;
			}
		}

		public PQDataManager PQDataManager
		{
			get
			{
				return _pqDataManager;
			}
		}

		/// <summary>
		/// Replacing the document detaches handlers from the old one before the field changes,
		/// because detaching works on the current field. A new root and PQDataManager are then
		/// created for the new document, the dirty flag is cleared and the tree is built.
		/// StructureChanged and regrouping happen only when a document was already set, so the
		/// first assignment from the constructor skips them.
		/// </summary>
		public PQData PQData
		{
			get { return _pqData; }
			set
			{
				// fromScratch is true when a previous document was set; this includes
				// ActualRecordGroupCriteria reassigning the same document.
				bool fromScratch = _pqData != null;

				DetachPQDataHandlers();
				
				_pqData = value;

				AttachPQDataHandlers();

				// old root must be garbage collected
				_root = new DataNode( DataNodeType.Root, _pqData);
				_root.Model = this;
				
				_pqDataManager = new PQDataManager(_pqData);

				_fileContentsChanged = false;
				
				// ereate data model
				CreateDataModel();

				if (fromScratch) { //--- changes on online reset -> fromScratch == true 
					OnStructureChanged(new TreePathEventArgs(new TreePath(_root)));
					Group( GroupCriteria );
				} 
			}
		}

		void AttachPQDataHandlers()
		{
			Log.DebugWriteLine(this, "AttachHandlers");
			if (_pqData != null)
			{
				_pqData.RecordAdded += new EventHandler<PQDataListChangedEventArgs>(pqData_RecordAdded);
				_pqData.RecordRemoved += new EventHandler<PQDataListChangedEventArgs>(pqData_RecordRemoved);
				_pqData.DataAdded += new EventHandler<PQDataChangedEventArgs>(pqData_DataAdded);
				_pqData.DataRemoved += new EventHandler<PQDataChangedEventArgs>(pqData_DataRemoved);
                _pqData.RecordDataChanged += new EventHandler<PQDataChangedEventArgs>(pqData_RecordDataChanged);
                _pqData.PropertiesChanged += new EventHandler<PQDataChangedEventArgs>(pqData_RecordPropertiesChanged);
                _pqData.FileNameChanged += new EventHandler(pqData_FileNameChanged);
				_pqData.ViewSnapshotInserted += new EventHandler<PQDataSingleRecord.ViewSnapshotEventArgs>(pqData_ViewSnapshotInserted);
				_pqData.ViewSnapshotRemoved += new EventHandler<PQDataSingleRecord.ViewSnapshotEventArgs>(pqData_ViewSnapshotRemoved);
				

			}
		}

		/// <summary>
		/// Removal with newly created delegates works because delegates to the same method on the
		/// same instance compare equal.
		/// </summary>
		void DetachPQDataHandlers()
		{
			Log.DebugWriteLine(this, "DetachHandlers");
			if (_pqData != null)
			{
				_pqData.RecordAdded -= new EventHandler<PQDataListChangedEventArgs>(pqData_RecordAdded);
				_pqData.RecordRemoved -= new EventHandler<PQDataListChangedEventArgs>(pqData_RecordRemoved);
				_pqData.DataAdded -= new EventHandler<PQDataChangedEventArgs>(pqData_DataAdded);
				_pqData.DataRemoved -= new EventHandler<PQDataChangedEventArgs>(pqData_DataRemoved);
                _pqData.RecordDataChanged -= new EventHandler<PQDataChangedEventArgs>(pqData_RecordDataChanged);
                _pqData.PropertiesChanged -= new EventHandler<PQDataChangedEventArgs>(pqData_RecordPropertiesChanged);
                _pqData.FileNameChanged -= new EventHandler(pqData_FileNameChanged);
				_pqData.ViewSnapshotInserted -= new EventHandler<PQDataSingleRecord.ViewSnapshotEventArgs>(pqData_ViewSnapshotInserted);
				_pqData.ViewSnapshotRemoved -= new EventHandler<PQDataSingleRecord.ViewSnapshotEventArgs>(pqData_ViewSnapshotRemoved);
			}
		}

		/// <summary>
		/// Reflects the clipboard shared by all models, not only this one.
		/// </summary>
		public bool ClipboardContainsData 
		{
			get { return dataNodeClipboard.Count > 0; }
		}

		PQDataManager _pqDataManager;
		PQData _pqData = null;

		bool _onlineMode = false;
        

		public PresentationModel():this((PQData)null)
		{}

		public PresentationModel(PQData pqData):this(pqData, RecordGroupCriteria.Site)
		{}

		/// <summary>
		/// _recordGroupCriteria is set before PQData because building the tree reads it. A null
		/// document is replaced by an empty PQData, so after construction the model always has a
		/// document, a root and a manager.
		/// </summary>
		public PresentationModel(PQData pqData, RecordGroupCriteria recGroupCriteria) : base(DataNodeType.Root, pqData)
		{
			_recordGroupCriteria = recGroupCriteria;

            if( pqData != null)
                this.PQData = pqData;
            else
                this.PQData = new PQData();
        }

        /// <summary>
        /// Removes only the snapshot's node; the snapshots group node stays even if it becomes
        /// empty.
        /// </summary>
        void pqData_ViewSnapshotRemoved(object sender, PQDataSingleRecord.ViewSnapshotEventArgs e)
		{
			NotifyFileContentsChanged();

			DataNode node = FindNodeByActualData(e.ViewSnapshot);
		    node.Parent.DataNodes.Remove(node);
			OnViewSnapshotRemoved(e);
		}

		/// <summary>
		/// The snapshot node is added under the node of its parent record before ViewSnapshotAdded
		/// is raised, so listeners can find it in the tree.
		/// </summary>
		void pqData_ViewSnapshotInserted(object sender, PQDataSingleRecord.ViewSnapshotEventArgs e)
		{
			NotifyFileContentsChanged();
			DataNode recNode = FindNodeByActualData(e.ParentRecord);
			AddViewSnapshot(recNode, e.ViewSnapshot);
			OnViewSnapshotAdded(e);
		}

		/// <summary>
		/// The snapshots group is created the first time it is needed and is inserted as the
		/// record's first child. Each snapshot node goes in at the snapshot's index in the record's
		/// list, so the group mirrors that order as long as earlier snapshots already have nodes.
		/// Example: for snapshots [V0, V1, V2], adding V1 inserts its node at position 1.
		/// </summary>
		void AddViewSnapshot(DataNode recNode, ViewSnapshot snapshot) 
		{
			DataNode grNode = recNode.FindChildNode(node => node is ViewSnapshotsGroup);
			if (grNode == null) 
			{
				grNode = new ViewSnapshotsGroup();
				recNode.DataNodes.Insert(0, grNode);
			}
			var record = recNode.ActualData as PQDataSingleRecord;
			var viewNode = new DataNode(DataNodeType.ViewSnapshot, snapshot);
			grNode.DataNodes.Insert(record.ViewSnaphots.IndexOf(snapshot), viewNode);
		}

		/// <summary>
		/// Calls Dispose(false), which releases nothing, because cleanup runs only on an explicit
		/// Dispose.
		/// </summary>
		~PresentationModel()
		{
			Log.DestructorStarted(this);
			Dispose(false);
		}
		public void Dispose()
		{
			Dispose(true);
		}
		/// <summary>
		/// Releases resources only when disposing with a document set. Handlers are detached before
		/// the document is disposed, so no later event from it reaches this model. The document is
		/// then dropped and actual data cleared from all nodes. A second call finds _pqData null
		/// and does nothing.
		/// </summary>
		protected void Dispose(bool disposing)
		{
			if (disposing && _pqData  != null)
			{
				DetachPQDataHandlers();

				_pqData.Dispose();
				_pqData = null;

				_root.ClearAllChildActualData();
				// The shared clipboard lets go of this model's nodes, whose data is gone.
				dataNodeClipboard.RemoveAll(node => node.ActualData == null);
			}
		}

		/// <summary>
		/// Non-record nodes in the selection are skipped; the size is computed by PQRecordMerge
		/// over the remaining records in selection order.
		/// </summary>
		public int GetMergedNodeTotalSize(List<DataNode> selectedDataNodes)
		{
			List<PQDataSingleRecord> records = new List<PQDataSingleRecord>();
			foreach (DataNode node in selectedDataNodes)
			{
				if (node.ActualData is PQDataSingleRecord)
					records.Add((PQDataSingleRecord)node.ActualData);
			}
			return PQRecordMerge.GetMergedRecordsTotalSize(records.ToArray());
		}
		/// <summary>
		/// The merged record goes into a new node of the first selected node's type, and a move of
		/// that node under the first selected node's parent runs through the command manager as a
		/// named command. The selection must be non-empty, and the original nodes are not removed
		/// here.
		/// </summary>
		public void MergeNodes(ICommandManager commandManager, List<DataNode> selectedDataNodes)
		{
			List<PQDataSingleRecord> records = new List<PQDataSingleRecord>();
			foreach (DataNode node in selectedDataNodes)
			{
				if (node.ActualData is PQDataSingleRecord)
					records.Add((PQDataSingleRecord)node.ActualData);
			}
			PQDataSingleRecord result = PQRecordMerge.MergeIpRecords(records.ToArray());
			DataNode newNode = new DataNode(selectedDataNodes[0].DataNodeType, result);
			ICommand moveCommand = new NodeMoveCommand(this, selectedDataNodes[0].Parent, new DataNode[] { newNode });
			commandManager.Execute(new NamedWrapperCommand(Localization.GetString("CommandMergeRecords"), moveCommand));
		}

		#region Export
		/// <summary>
		/// Exports the whole record containing the node, not just the node, and returns false when
		/// the node has no record ancestor. The target type picks the writer (Excel XML,
		/// comma-separated or tab-delimited), which receives the builder's table data and the
		/// target name.
		/// </summary>
		static public bool Export(DataNode dataNode, ExportTarget target)
		{
			DataNode recordDataNode = dataNode.GetParentRecordNode();
			if (recordDataNode == null)
				return false;

			IList<IExportTable> spreadsheetBuildTable = new List<IExportTable>();

			NodeExportBuilder exportCreator = new NodeExportBuilder(recordDataNode);
			IExport exportTransformer = null;
			switch (target.Type)
			{
				case ExportType.ExcelXml:
					exportTransformer = new ExcelExport();
					break;
					
				case ExportType.Csv:
					exportTransformer = new CommaSeparatedExport();
					break;

				case ExportType.TabDelimited:
					exportTransformer = new TabDelimitedExport();
					break;
			}

			exportTransformer.Transform(exportCreator.GetExportData(), target.Name);

			return true;
		}

		static public bool CanExport(DataNode dataNode)
		{
		    return false;
		}

		#endregion // Export


		#region ToString()
		public override string ToString()
		{
			if (_pqData != null)
				return "PresentationModel, " + _pqData.ToString();
			return "PresentationModel, PQData = null";
		}
		#endregion


		#region Clipboard Operations
		
        /// <summary>
        /// Static like the clipboard, and set together with it in ClipboardCopy.
        /// </summary>
        static CopyMode dataNodeCopyMode;
		/// <summary>
		/// Replaces the shared clipboard's contents; the items are copied into the shared list, so
		/// later changes to the passed list do not affect it.
		/// </summary>
		public void ClipboardCopy(List<DataNode> list, CopyMode copyMode)
		{
			dataNodeCopyMode = copyMode;
			dataNodeClipboard.Clear();
			foreach (var sel in list)
				dataNodeClipboard.Add(sel);
		}

		/// <summary>
		/// Builds a copy or move command over the shared clipboard list itself, not a copy, and
		/// executes it. After a move the clipboard is emptied, so the same nodes cannot be moved
		/// twice, while after a copy it stays for further pastes. A mode other than Copy or Move
		/// throws NotImplementedException.
		/// </summary>
		public void ClipboardPaste(ICommandManager commandManager, DataNode targetNode)
		{
			ICommand command;
			switch (dataNodeCopyMode)
			{
				case CopyMode.Copy:
					command = new NodeCopyCommand(this, targetNode, dataNodeClipboard);
					break;

				case CopyMode.Move:
					command = new NodeMoveCommand(this, targetNode, dataNodeClipboard);
					break;

				default:
					throw new NotImplementedException();
			}

			commandManager.Execute(command);

			if (dataNodeCopyMode == CopyMode.Move)
				dataNodeClipboard.Clear();
		}
		
		
        #endregion

        public bool OnlineMode
		{
			get { return _onlineMode; }
			set { _onlineMode = value; }
		}

		/// <summary>
		/// Each access builds a new model over an empty document, grouped by instrument and in
		/// online mode; the model is not cached.
		/// </summary>
		public static PresentationModel OnlineModel
		{
			get
			{
				PQData pqd = new PQData();
				var m = new PresentationModel(pqd, RecordGroupCriteria.Instrument) { _onlineMode = true };
				return  m;
			}
		}

        // Insert record from instrument into online presentation model (site or instrument).
        public void AddOnlineRecordToInstrument(PQDataSingleRecord pQDataSingleRecord)
		{
			// The record's parent document is read first and disposed after the add. In online
			// mode the record is tied to the first instrument of this model's document, so that
			// document must hold at least one instrument.
			var pd = pQDataSingleRecord.ParentPQData;

			// localize properties for one record only
			PQDataManager.LocalizeRecord(pQDataSingleRecord);

			if (_onlineMode)
				pQDataSingleRecord.PQRecordProperties.ActualInstrumentUsed = PQData.PQInstruments[0]; // Assign the only instrument. 

			_pqDataManager.AddRecord(pQDataSingleRecord);
			pd.Dispose();
		}

		/// <summary>
		/// With Undefined, GetParentNodeByCriteria falls back to the root and neither site nor
		/// instrument nodes are created, so every record sits directly under the root.
		/// </summary>
		public enum RecordGroupCriteria
		{
			Undefined=0,
			Site=1,
			Instrument=2,
		}

		/// <summary>
		/// A change reassigns the same document to PQData, which rebuilds the whole tree under the
		/// new grouping and raises StructureChanged; setting the current value does nothing.
		/// </summary>
		public RecordGroupCriteria ActualRecordGroupCriteria 
		{ 
			get { return _recordGroupCriteria; }
			set
			{
				if (value != _recordGroupCriteria) {
					_recordGroupCriteria = value;
					PQData = _pqData;
				}
			}
		}

		/// <summary>
		/// Copies check states pairwise by position in GetAllChildren order, so both trees must
		/// have the same shape for states to land on matching nodes. Destination nodes left over
		/// once the source runs out keep their state. Example: a source with states [Checked,
		/// Unchecked] and a destination with three children set the first two and leave the third
		/// unchanged.
		/// </summary>
		public void TransferCheckedStates(DataNode sourceNode, DataNode destNode)
		{
			IEnumerator<DataNode> enumerator = sourceNode.GetAllChildren().GetEnumerator();
			foreach (var destChild in destNode.GetAllChildren())
			{
				if (enumerator.MoveNext())
					destChild.CheckState = enumerator.Current.CheckState;
			}
		}

		/// <summary>
		/// Looks only at the model's top-level nodes, so subsites are not returned.
		/// </summary>
		public IEnumerable<DataNode> GetSiteNodes() 
		{
			if (HasChildren)
			{
				foreach (var node in DataNodes) 
				{
					if (node.DataNodeType.IsNodeTypeSite())
						yield return node;
				}
			}
		}

		/// <summary>
		/// When the tree is empty, a site is first added to the document. The method returns the
		/// first top-level site node, or null if none is present after that.
		/// </summary>
		public DataNode GetAnySiteNode()
		{
			if (!HasChildren)
				this.PQDataManager.AddSite();

			foreach (var node in DataNodes)
			{
				if (node.DataNodeType.IsNodeTypeSite())
					return node;
			}
			return null;
		}

		/// <summary>
		/// A site may be dropped on empty space (null drop node) or between two top-level nodes. A
		/// record may be dropped onto a site without subsites or onto a subsite, or between two
		/// records. Any other dragged node type is refused.
		/// </summary>
		public bool IsDragDropDestinationValid(DataNode singleDraggedNode, DataNode dropNode, bool dropDestinationBetweenTwoNodes)
		{
			if (singleDraggedNode.DataNodeType.IsNodeTypeSite())
			{
				if (dropNode == null) 
					return true;
				if (dropDestinationBetweenTwoNodes)
				{
					dropNode = dropNode.Parent;
					if (dropNode == Root) 
						return true;

				}
				return false;
			}else if(singleDraggedNode.DataNodeType.IsNodeTypeRecord())
			{
				return dropNode != null
						&& (!dropDestinationBetweenTwoNodes && (dropNode.DataNodeType.IsNodeTypeSite() && !dropNode.HasSubSiteChildren || dropNode.DataNodeType.IsNodeTypeSubSite())
						        || dropDestinationBetweenTwoNodes && dropNode.DataNodeType.IsNodeTypeRecord());
            }

			return false;
	    }

		/// <summary>
		/// Rebuilds the tree over the same document and root and then regroups; unlike the PQData
		/// setter, it raises no StructureChanged here.
		/// </summary>
		public void ReloadData()
		{
			CreateDataModel();
			Group( this.GroupCriteria );
		}

		/// <summary>
		/// Puts the nodes on the shared clipboard in copy mode and copies them into a fresh model
		/// through RecordsCopyCommand. If the first node is a record, a site node of the new model
		/// (created if needed) is the target; otherwise the parent is null. Only the first node's
		/// type decides this.
		/// </summary>
		public PresentationModel CopyNodesToANewModel(ICommandManager commandManager, List<DataNode> dataNodes)
		{
			ClipboardCopy(dataNodes, CopyMode.Copy);
			PresentationModel pm = new PresentationModel();
			DataNode parent = null;
		    if (dataNodes[0].DataNodeType.IsNodeTypeRecord())
		        parent = pm.GetAnySiteNode();
	        else
	            parent = null;

		    commandManager.Execute(new RecordsCopyCommand(pm, parent, dataNodes));
			return pm;
		}
		
		public ProcessingOptions ProcessingOptions
		{
			get { return _processingOptions; }
			set
			{
				_processingOptions = value;
			}
		}

	    /// <summary>
	    /// Clears the current root's children and then assigns an empty document, whose setter
	    /// builds a new root in any case.
	    /// </summary>
	    public void ClearData()
	    {
	        this.Root.ClearChildNodes();
            this.PQData = new PQData();
	    }

	    /// <summary>
	    /// Searches record nodes only, in tree order, and returns the first match or null.
	    /// </summary>
	    public DataNode FindNodeByID(string id)
	    {
	        foreach (DataNode dn in GetAllRecordNodes())
	        {
	            if (dn.ID == id)
	            {
	                return dn;
	            }
	        }
	        return null;
	    }

	    /// <summary>
	    /// Read by tree building, grouping and the add-site or add-instrument paths; change it only
	    /// through ActualRecordGroupCriteria so the tree is rebuilt.
	    /// </summary>
	    RecordGroupCriteria _recordGroupCriteria;

		ProcessingOptions _processingOptions = null;
	}
}
