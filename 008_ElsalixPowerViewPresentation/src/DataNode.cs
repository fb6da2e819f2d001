/*
 * Builds and maintains a tree of display nodes, each wrapping one domain object and carrying a
 * node type, check state, color and grouping attributes (quantity, phase, phase number). Children
 * live in a private NodeCollection that keeps every child's parent link and index in step and
 * reports each insert and removal to the tree's TreeModel, so all structural changes (Parent
 * setter, AddNode, Hide/ShowChildNode, InsertAfter) go through that collection. Text, check-state
 * and color changes also reach the TreeModel, through NotifyModel or the checked-list events. The
 * grouping members let callers test and build group nodes with GetGroup, and depth-first walkers
 * (GetAllChildren, GetCheckedNodes) serve searches over the subtree.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.PQ;
using Elsalix.PowerView.Presentation.Properties;
using System.Diagnostics;
using System.Drawing;
namespace Elsalix.PowerView.Presentation
{
    /// <summary>
    /// This class represents a DataModel Node in the system. It's a tree of nodes with references to the actual data (See ActualData).
    /// </summary>
    public class DataNode : IGroupable, ISimpleQuantity
    {
        #region Internals
        /// <summary>
        /// Children taken out by HideChildNode stay referenced here while detached (Parent null,
        /// Index -1) until ShowChildNode puts them back.
        /// </summary>
        List<DataNode> _hiddenNodes = new List<DataNode>();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]        
        private TreeModel _model;
        /// <summary>
        /// Created once in the constructor and never replaced, so DataNodes is never null for a
        /// constructed node.
        /// </summary>
        private NodeCollection _dataNodes;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]        
        private DataNode _parent;
        private object _actualData;
        private bool _showCheckbox;
        private DataNodeType _dataNodeType;
        private string _text;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]        
        private int _index = -1;
        private ChkState _checkState;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]        
        private Color? customColor = null;
        private object _tag;
        #endregion

        #region Model stuff
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]        
        public TreeModel Model
        {
            get
            {
                // A node without its own model takes its parent's model and caches it in _model,
                // so a root needs Model set explicitly, and a node keeps the cached model even
                // after it is moved to another parent.
                if (_model == null && Parent != null)
                    _model = Parent.Model;
                return _model;
            }
            set { _model = value; }
        }

        public Collection<DataNode> DataNodes
        {
            get { return _dataNodes; }
        }

        public List<DataNode> HiddenNodes
        {
            get { return _hiddenNodes; }
        }

        public void HideChildNode(DataNode dataNode)
        {
            // Removal runs NodeCollection.RemoveItem, which clears the child's parent and index
            // and raises OnNodeRemoved before the node is parked in the hidden list.
            DataNodes.Remove(dataNode);
            _hiddenNodes.Add(dataNode);
        }
        public void ShowChildNode(DataNode dataNode)
        {
            // The node is appended at the end of DataNodes, not at the position it held before
            // hiding.
            DataNodes.Add(dataNode);
            _hiddenNodes.Remove(dataNode);
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]        
        public DataNode Parent
        {
            get { return _parent; }
            set
            {
                // The setter never writes _parent itself: removing from the old parent's
                // collection clears it and adding to the new one sets it, so assigning null
                // detaches the node and assigning the current parent does nothing.
                if (value != _parent)
                {
                    if (_parent != null)
                        _parent.DataNodes.Remove(this);
                    if (value != null)
                        value.DataNodes.Add(this);
                }
            }
        }

        #endregion Model stuff

        #region Properties
        public object ActualData
        {
            get { return _actualData; }
        }

        public bool ShowCheckbox
        {
            get { return _showCheckbox; }
            set { _showCheckbox = value; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool EnableEdit
        {
            get
            {
                // Only record, site, sub-site and view-snapshot nodes allow editing.
                return NodeType.IsNodeTypeRecord(this.DataNodeType)
                    || NodeType.IsNodeTypeSite(this.DataNodeType)
                    || NodeType.IsNodeTypeSubSite(this.DataNodeType)
                    || this.DataNodeType == DataNodeType.ViewSnapshot;
            }
        }

        public DataNodeType DataNodeType
        {
            get
            {
                return _dataNodeType;
            }
            set
            {
                _dataNodeType = value;
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]        
        public int Index
        {
            get { return _index; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]        
        public DataNode PreviousNode
        {
            get
            {
                int index = Index;
                // Index 0 (first child) and -1 (detached) both give null, so _parent is only read
                // for an attached node with an earlier sibling.
                if (index > 0)
                    return _parent.DataNodes[index - 1];
                return null;
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]        
        public DataNode NextNode
        {
            get
            {
                int index = Index;
                // Checking index >= 0 first keeps a detached node from touching a null _parent;
                // the last child (index Count-1) gets null.
                if ((index >= 0) && (index < (_parent.DataNodes.Count - 1)))
                    return _parent.DataNodes[index + 1];
                return null;

            }
        }

        public virtual string Text
        {
            get
            {
                // Fixed-title types keep the text stored at construction; a voltage event rebuilds
                // its description from the event on every read, and any other node whose data has
                // a Name takes that Name, overwriting the cached _text.
                switch (this.DataNodeType)
                {
                    case DataNodeType.EnergyData:
                    case DataNodeType.VoltageEventsGroup:
                    case DataNodeType.AlarmsGroup:
                    case DataNodeType.VoltageEventsGroupNative:
                    case DataNodeType.TabularData:
                    case DataNodeType.PhaseDiagram:
                    case DataNodeType.Group:
                        break;
                    case DataNodeType.VoltageEvent:
                        _text = Localization.GetEventGroupDescription(ActualData as PQEvent);
                        break;
                    default:
                        if (ActualData is IPQSimpleProperties)
                            _text = ((IPQSimpleProperties)ActualData).Name;
                        break;
                }

                return _text;
            }
            set
            {
                Log.DebugWriteLine(this, "Text changed to: ", value);
                // Assigning the same text is a no-op; otherwise the new name is written through to
                // the underlying data object before the model is notified.
                if (_text != value)
                {
                    if (ActualData is IPQSimpleProperties)
                        ((IPQSimpleProperties)ActualData).Name = value;
                    _text = value;
                    NotifyModel();
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]        
        public string TextTreeViewFormatted
        {
            get
            {
                // Channel nodes show the phase symbol of their quantity formatted for the tree
                // view instead of the plain Text.
                if(this.ActualData is PQChannel)
                    return Localization.GetSymbolPhase(((PQChannel)ActualData).QuantityInfo, DisplayFormatting.TreeViewNodeText);
                return Text;
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public string ID
        {
            get
            {
                // Nodes without data that exposes an ID report the string form of Guid.Empty.
                if (ActualData != null && ActualData is IPQSimpleProperties)
                    return ((IPQSimpleProperties)ActualData).ID;
                return Guid.Empty.ToString();
            }
        }
        
        public virtual ChkState CheckState
        {
            get { return _checkState; }
            set
            {
                if (_checkState != value)
                {
                    _checkState = value;
                    // Only a real change raises an event: Checked raises the added-to-checked-list
                    // event, and any other state raises the removed event; both use Model without
                    // a null check, so the node must belong to a tree with a model.
                    if (value == ChkState.Checked)
                        Model.OnNodeAddedToCheckedList(new DataNodeEventArgs(this));
                    else
                    {
                        Model.OnNodeRemovedFromCheckedList(new DataNodeEventArgs(this));
                        // Dropping the cached color means the node gets a fresh scheme color the
                        // next time it is checked and read.
                        customColor = null;
                    }
                }
            }
        }
        
        public object Tag
        {
            get { return _tag; }
            set { _tag = value; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]        
        public bool IsChecked
        {
            get
            {
                // Any state other than Unchecked counts as checked here, while the setter only
                // ever writes Checked or Unchecked.
                return !(CheckState == ChkState.Unchecked);
            }
            set
            {
                if (value)
                    CheckState = ChkState.Checked;
                else
                    CheckState = ChkState.Unchecked;
            }
        }

        public bool IsLeaf
        {
            get { return _dataNodes.Count == 0; }
        }

        public bool HasChildren
        {
            get { return !(IsLeaf); }
        }

        public bool HasSubSiteChildren
        {
            get
            {
                if (IsLeaf) return false;
                // Only the first child is inspected, so the answer relies on all children of a
                // node sharing the first child's kind.
                return NodeType.IsNodeTypeSubSite(_dataNodes[0].DataNodeType);
            }
        }

        public bool HasRecordChildren
        {
            get
            {
                if (IsLeaf) return false;
                return NodeType.IsNodeTypeRecord(_dataNodes[0].DataNodeType);
            }
        }

        public bool ContainsMeasurements
        {
            get
            {
                // Looks up the nearest record node at or above this node and requires its record
                // to have a time axis, a record and at least one channel.
                DataNode recordNode = GetParentRecordNode();
                if (recordNode == null) return false;
                PQDataSingleRecord record = recordNode.ActualData as PQDataSingleRecord;
                if (record.PQTimeAxis == null || record.PQRecord == null || record.PQRecord.PQChannels.Count == 0)
                    return false;
                return true;
            }
        }
        #endregion Properties

        #region IGroupable
        public bool SupportsGrouping(GroupCriteria groupBy)
        {
            // GroupCriteria is treated as bit flags: a node built with Quantity supports a request
            // of Phase|Quantity because the AND leaves Quantity set; nodes built with the
            // two-argument constructor have no criteria and support nothing.
            return (groupBy & supportedGroupCriteria) > 0;
        }

        public bool MustGroupSeparately
        {
            get
            {
                return (this.DataNodeType == DataNodeType.VoltageEventsGroup
                    || this.DataNodeType == DataNodeType.VoltageEvent
                    || this.DataNodeType == DataNodeType.AlarmsGroup
                    || this.DataNodeType == DataNodeType.Alarm);
            }
        }

        public bool ShouldBePlacedLast
        {
            get
            {
                return (this.DataNodeType == DataNodeType.VoltageEventsGroup
                    || this.DataNodeType == DataNodeType.AlarmsGroup);
            }
        }
        
        public bool MatchesGroupCriteriaStrict(IGroupable iGroupable, GroupCriteria groupBy)
        {
            // The switch matches a single criterion exactly, so a combined flag value falls into
            // the default branch and throws.
            switch (groupBy)
            {
                case GroupCriteria.Phase:
                    // A node with an undefined phase type matches any other node; otherwise both
                    // must have defined phase types and equal phase numbers.
                    return (((this.PhaseType != PhaseType.Undefined) && (iGroupable.PhaseType != PhaseType.Undefined)) && (this.phaseNo == iGroupable.PhaseNo)) || 
                    (this.PhaseType == PhaseType.Undefined);
                case GroupCriteria.Quantity:
                    // Quantities match when their base types (qualifier and sign stripped) agree
                    // and their signs agree, so two quantities differing only in qualifier match.
                    return (PQConversion.GetQuantityTypeWithoutQualifierAndSign(this.quantityType) == PQConversion.GetQuantityTypeWithoutQualifierAndSign(iGroupable.QuantityType)) &&
                        (PQConversion.GetQuantitySign(this.quantityType) == PQConversion.GetQuantitySign(iGroupable.QuantityType));
                case GroupCriteria.GroupByIsRegisterOrDemand:
                    return (PQConversion.GetEnergyDirection(this.quantityType) == PQConversion.GetEnergyDirection(iGroupable.QuantityType));

                default:
                    throw new NotImplementedException("Unknown GroupCriteria");
            }
        }
        public bool MatchesGroupCriteriaLoose(IGroupable iGroupable, GroupCriteria groupBy)
        {
            switch (groupBy)
            {
                case GroupCriteria.Phase:
                    return (((this.PhaseType != PhaseType.Undefined) && (iGroupable.PhaseType != PhaseType.Undefined)) && (this.phaseNo == iGroupable.PhaseNo))
                        || (this.PhaseType == PhaseType.Undefined);
                case GroupCriteria.Quantity:
                        // Unlike the strict check, the whole quantity type must be equal here,
                        // qualifier included.
                        return this.quantityType == iGroupable.QuantityType;
                default:
                    throw new NotImplementedException("Unknown GroupCriteria");
            }
        }

        bool MatchesPowerGroupCriteria(IGroupable iGroupable)
        {
            // Compares only the energy direction of the two quantity types, the same test as the
            // GroupByIsRegisterOrDemand case.
            return PQConversion.GetEnergyDirection(this.quantityType) == PQConversion.GetEnergyDirection(iGroupable.QuantityType);
        }


        public QuantityType QuantityType
        {
            get { return quantityType; }
            set { quantityType = value; }
        }


        public QuantityCategory QuantityCategory
        {
            get
            {
                // Derived from the quantity type on every read rather than stored.
                return PQConversion.GetQuantityCategory(quantityType);
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]        
        public int PhaseNo
        {
            get { return phaseNo; }
            set { phaseNo = value; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]        
        public PhaseType PhaseType
        {
            get { return phaseType; }
            set { phaseType = value; }
        }


        [DebuggerBrowsable(DebuggerBrowsableState.Never)]        
        public int HarmonicNumber
        {
            get
            {
                // Data exposing QuantityInfo is checked first; data that is itself quantity info
                // comes second; anything else reports harmonic 0.
                if (ActualData is ISupportQuantityInfo)
                {
                    ISupportQuantityInfo sqi = (ISupportQuantityInfo)ActualData;
                    if (sqi != null)
                        return sqi.QuantityInfo.HarmonicNumber;
                }
                else if (ActualData is IQuantityInfo)
                {
                    IQuantityInfo sqi = (IQuantityInfo)ActualData;
                    if (sqi != null)
                        return sqi.HarmonicNumber;
                }
                return 0;
            }
        }        

        #endregion IGroupable

        #region AddNode
        /// <summary>
        /// Creates a node that carries grouping information.
        /// </summary>
        public DataNode(DataNodeType dataNodeType, DataNodeType parentNodeType, object actualData, GroupCriteria groupBy, QuantityType quantityType, PhaseType phaseType, int phaseNo)
            : this(dataNodeType, actualData)
        {
            // These are the only places besides the property setters that fill the grouping
            // fields, which stay at their defaults for nodes built with the two-argument
            // constructor.
            this.supportedGroupCriteria = groupBy;
            this.quantityType = quantityType;
            this.phaseType = phaseType;
            this.phaseNo = phaseNo;

            // The title is applied only when the node type value has a bit in this mask; it goes
            // through the Text setter, but NotifyModel does nothing yet because a new node has no
            // parent.
            if (((long)dataNodeType & 0x70000000000L) > 0)
            {
                this.Text = Localization.GetGroupName(groupBy, parentNodeType, quantityType, phaseType, phaseNo);
            }
        }

        public DataNode AddNode(DataNodeType dataNodeType, object actualData, GroupCriteria groupBy, QuantityType quantityType, PhaseType phaseType, int phaseNo)
        {
            // The current node's own type is passed as the parent type, which the group title is
            // built from.
            DataNode newNode = new DataNode(dataNodeType, this.DataNodeType, actualData, groupBy, quantityType, phaseType, phaseNo);
            DataNodes.Add(newNode);
            return newNode;
        }
        #endregion AddNode

        #region ctor
        public DataNode(DataNodeType dataNodeType, object actualData)
        {
            _actualData = actualData;
            // The default title is the data's ToString; the switch below replaces it for
            // fixed-title types and the name constructor replaces it afterwards.
            if (actualData != null)
                _text = actualData.ToString();
            _dataNodeType = dataNodeType;

            // The collection needs its owner so inserted children get this node as parent.
            _dataNodes = new NodeCollection(this);

            // The checkbox is shown when the node type value shares any bit with this mask.
            _showCheckbox = ((long)dataNodeType & 0x0FFF0000L) > 0;

            // Types not listed keep the ToString title, or null when actualData is null.
            switch (dataNodeType)
            {
                case DataNodeType.EnergyData:
                    _text = Properties.Resources.EnergyData;
                    break;
                case DataNodeType.VoltageEventsGroup:
                    _text = Properties.Resources.VoltageEvents;
                    break;
                case DataNodeType.VoltageEventsGroupNative:
                    _text = "VOLTAGE EVENTS (Native)";
                    break;
                case DataNodeType.AlarmsGroup:
                    _text = Properties.Resources.Alarms;
                    break;
                case DataNodeType.TabularData:
                    _text = Properties.Resources.TabularData;
                    break;
                case DataNodeType.PhaseDiagram:
                    _text = Properties.Resources.PhaseDiagram;
                    break;
            }
        }

        public DataNode(DataNodeType dataNodeType, string name, object actualData) : this(dataNodeType, actualData)
        {
            // Runs after the delegated constructor, so an explicit name wins over both the
            // ToString and the resource title.
            _text = name;
        }
        #endregion ctor

        #region public API
        public DataNode AddNode(DataNode node)
        {
            // Adding through the collection detaches the node from any previous parent first; a
            // node that already belongs to this parent is left untouched.
            DataNodes.Add(node);
            return node;
        }

        public DataNode AddNode(DataNodeType dataNodeType, object actualData)
        {
            DataNode newNode = new DataNode(dataNodeType, actualData);
            DataNodes.Add(newNode);
            return newNode;
        }

        public DataNode AddNode(DataNodeType dataNodeType, string nodeName, object actualData)
        {
            DataNode newNode = new DataNode(dataNodeType, nodeName, actualData);
            DataNodes.Add(newNode);
            return newNode;
        }

        public override string ToString()
        {
            // Reads Text, so for data-backed nodes this can refresh the cached _text as a side
            // effect.
            return DataNodeType.ToString()+": "+Text;
        }

        #endregion public API

        #region helpers
        /// <summary>
        /// Notify the model that our text has changed.
        /// </summary>
        protected void NotifyModel()
        {
            TreeModel m = Model;
            // A change is reported only for attached nodes in a tree with a model whose parent
            // path resolves, passing this node's index and the node itself.
            if (m != null && Parent != null)
            {
                TreePath path = m.GetPath(Parent);
                if (path != null)
                {
                    TreeModelEventArgs args = new TreeModelEventArgs(path, new int[] { Index }, new DataNode[] { this });
                    m.OnNodesChanged(args);
                }
            }
        }

        /// <summary>
        /// Get all Children, including child nodes of child nodes.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<DataNode> GetAllChildren()
        {
            // Lazy depth-first pre-order over descendants, excluding this node: for children B
            // (with child C) and D it yields B, C, D; changing a DataNodes collection during the
            // enumeration invalidates the running enumerator.
            if (HasChildren)
            {
                foreach (DataNode childNode in this.DataNodes)
                {
                    yield return childNode;
                    if (childNode.HasChildren)
                    {
                        foreach (DataNode node in childNode.GetAllChildren())
                            yield return node;
                    }
                }
            }
        }
        /// <summary>
        /// Get all Children including child nodes of child nodes, that satisfy a certain criteria.
        /// </summary>
        /// <param name="match"></param>
        /// <returns>List with DataNodes that satisfy match.</returns>
        public IEnumerable<DataNode> GetAllChildren(Predicate<DataNode> match)
        {
            // Same pre-order walk, yielding only nodes the predicate accepts.
            foreach (DataNode node in GetAllChildren())
            {
                if (match(node))
                    yield return node;
            }

        }

        public DataNode FindChildNode(Predicate<DataNode> predicate)
        {
            // Searches direct children only and returns the first match.
            foreach (DataNode node in DataNodes)
            {
                if (predicate(node))
                    return node;
            }
            return null;

        }

        public DataNode FindForAllChildren(Predicate<DataNode> match)
        {
            // This node itself is tested before its descendants, which follow in pre-order.
            if (match(this))
                return this;
            foreach (DataNode node in GetAllChildren())
            {
                if (match(node))
                    return node;
            }
            return null;
        }

        public DataNode GetChildNodeByContents(PQSubSite data)
        {
            foreach (DataNode node in DataNodes)
            {
                // ActualData is typed object, so this compares references: only the same sub-site
                // instance matches.
                if (node.ActualData == data)
                    return node;
            }
            return null;
        }

        public DataNode GetChildNodeByContents(DataNodeType dataNodeType)
        {
            foreach (DataNode node in DataNodes)
            {
                if (node.DataNodeType == dataNodeType)
                    return node;
            }
            return null;
        }

        /// <summary>
        /// Determines whether any of the child nodes of this node are checked
        /// </summary>
        public bool HasCheckedChildren
        {
            get
            {
                // Only descendants count; this node's own check state is ignored, and the walk
                // stops at the first checked descendant.
                foreach (DataNode node in GetAllChildren())
                    if (node.IsChecked) return true;
                return false;
            }
        }
        #region ICommonNode for ObjectListView

        public virtual bool ShowIcon
        {
            // Nodes whose type carries the DataFilter flag show no icon.
            get { return (this.DataNodeType & DataNodeType.DataFilter) == 0; }
        }

        public virtual Bitmap IconSmall
        {
            get { return Localization.GetSmallNodeIcon(this); }
        }

        public bool IsCut
        {
            get { return PresentationModel.IsNodeCut(this); }
        }

        public DataNode GetGroup(DataNodeType parentDataNodeType, GroupCriteria groupBy)
        {
            // The new group node copies this node's quantity and phase values and carries no data;
            // a power-register request yields a PowerGroup node instead of a Group.
            if (groupBy == GroupCriteria.GroupByPowerRegister)
                return new DataNode(DataNodeType.PowerGroup, parentDataNodeType, null, groupBy, quantityType, phaseType, phaseNo);

            EnergyDirection meter = PQConversion.GetEnergyDirection(quantityType);
            // For a quantity with an energy direction the power-register flag is added to the
            // criteria, so the resulting group also supports grouping by power register.
            if (meter != EnergyDirection.None)
                groupBy = groupBy | GroupCriteria.GroupByPowerRegister;

            return new DataNode(DataNodeType.Group, parentDataNodeType, null, groupBy, quantityType, phaseType, phaseNo);
        }
        #endregion ICommonNode for ObjectListView



        public class NodeTable : Collection<NodeRow>
        {

        }
        public class NodeRow
        {
            public float[] data;
        }

        internal void ClearAllChildActualData()
        {
            // Post-order: all descendants' data is dropped before this node's own; cached _text
            // stays, so titles remain readable afterwards.
            if (DataNodes != null)
                foreach (DataNode node in DataNodes)
                {
                    node.ClearAllChildActualData();
                }
            _actualData = null;
                
        }

        internal void ClearChildNodes()
        {
            if (DataNodes != null && DataNodes.Count > 0)
            {
                // Children are copied first because removing from DataNodes while enumerating it
                // would invalidate the enumerator; each removal clears the child's parent and
                // raises OnNodeRemoved.
                List<DataNode> nodesToDelete = new List<DataNode>();
                foreach (DataNode node in DataNodes)
                {
                    nodesToDelete.Add(node);
                }
                foreach (DataNode node in nodesToDelete)
                {
                    this.DataNodes.Remove(node);
                }
            }
        }

        public DataNodeView DataNodeView
        {
            get
            {
                // Created on first access and reused for the life of the node.
                if (_dataNodeView == null)
                    _dataNodeView = new DataNodeView(this);
                return _dataNodeView;
            }
        }

        #endregion helpers



        #region token fields
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]        
        GroupCriteria supportedGroupCriteria;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]        
        private QuantityType quantityType;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]        
        private int phaseNo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]        
        private PhaseType phaseType;
        private DataNodeView _dataNodeView;

        public DataNode GetParentRecordNode()
        {
            DataNode node = this;
            // The search includes this node itself and returns null when no record-type node is
            // found up to the root.
            while (node != null && !NodeType.IsNodeTypeRecord(node.DataNodeType))
                node = node.Parent;
            if (node == null)
                return null;
            return node;
        }

        public IEnumerable<DataNode> GetCheckedNodes()
        {
            DataNode node = this;
            // A node without children yields nothing, not even itself; otherwise this node is the
            // first candidate and is yielded when checked.
            if (!node.HasChildren)
                yield break;
            while (node != null)
            {

                if (node.IsChecked)
                    yield return node;

                if (node.HasChildren)
                {
                    // Iterative pre-order walk: descend into the first child before visiting
                    // siblings.
                    node = node.DataNodes[0];
                    continue;
                }

                // After a leaf, climb until a node with a next sibling is found, stopping at a
                // direct child of this node so the walk never leaves the subtree.
                while (node.NextNode == null && node.Parent != null && node.Parent != this)
                    node = node.Parent;

                // With children A (child A1) and B: visits this, A, A1, climbs to A, moves to B; B
                // has no next sibling and its parent is this node, so the walk ends.
                node = node.NextNode;
            }

        }

        public IEnumerable<DataNode> GetCheckedNodes(Predicate<DataNode> match)
        {
            foreach (DataNode node in GetCheckedNodes())
            {
                if (match(node))
                    yield return node;
            }

        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public Color DisplayColor
        {
            get
            {
                // A single-harmonic quantity is colored by phase number and harmonic number,
                // anything else by quantity, phase type and phase number; the result is cached
                // until unchecking or a setter resets it.
                if (!customColor.HasValue)
                {
                    if (!PQConversion.IsSingleHarmonic(this.quantityType))
                        customColor = Model.ColorScheme.GetColor(this.QuantityType, this.PhaseType, this.PhaseNo);
                    else
                        customColor = Model.ColorScheme.GetColor(this.PhaseNo, this.HarmonicNumber);

                }
                return customColor.Value;

            }
            set
            {
                // A checked node raises the added-to-checked-list event again after a new color is
                // assigned.
                customColor = value;
                if (IsChecked)
                    Model.OnNodeAddedToCheckedList(new DataNodeEventArgs(this));
            }
        }
        public bool IsDisplayColorCustom 
        {
            get
            {
                // Also becomes true after any DisplayColor read, because the getter stores the
                // scheme color in the same field.
                return (customColor != null);
            }
        }

        public List<DataNode> GetDataNodes()
        {
            // Returns a separate list, so callers may change DataNodes while looping over the
            // result.
            List<DataNode> result = new List<DataNode>();
            foreach (DataNode node in this._dataNodes)
            {
                result.Add(node);
            }
            return result;
        }

        public List<DataNode> GetDataNodes(DataNodeType dataNodeType)
        {
            List<DataNode> result = new List<DataNode>();
            foreach (DataNode node in this._dataNodes)
            {
                // A child matches when its type shares any bit with the requested type, so a
                // combined flag value selects several types at once.
                if ((node.DataNodeType & dataNodeType) > 0)
                    result.Add(node);
            }
            return result;
        }
        public void AddNodes(IEnumerable<DataNode> dataNodes)
        {
            foreach (DataNode node in dataNodes)
            {
                // Each node goes through AddNode and is detached from its previous parent first.
                AddNode(node);
            }
        }
        internal DataNode GetParentNode(DataNodeType dataNodeType)
        {
            DataNode parent = this;
            while (parent != null)
            {

                // The walk starts at this node itself and returns the first node up the chain
                // whose type shares a bit with the requested type, or null.
                if ((parent.DataNodeType & dataNodeType) > 0)
                    return parent;
                parent = parent.Parent;
            }
            return null;
        }
        #endregion token fields

        /// <summary>
        /// Every structural change to a node's children passes through these overrides, which keep
        /// each child's _parent and _index consistent and inform the owner's model.
        /// </summary>
        private class NodeCollection : Collection<DataNode>
        {
            private DataNode _owner;

            public NodeCollection(DataNode owner)
            {
                _owner = owner;
            }

            protected override void ClearItems()
            {
                // Removing from the end means no later siblings need renumbering, and each removal
                // still raises OnNodeRemoved.
                while (Count != 0)
                    RemoveAt(Count - 1);
            }

            protected override void InsertItem(int index, DataNode item)
            {
                if (item == null)
                    throw new ArgumentNullException("item");
                // Inserting a node that already belongs to this owner is silently ignored; a node
                // from another parent is removed from there first.
                if (item.Parent != _owner)
                {
                    if (item.Parent != null)
                        item.Parent.DataNodes.Remove(item);

                    item._parent = _owner;
                    item._index = index;
                    // Siblings at and after the insert point shift up: inserting at 1 into A(0),
                    // B(1), C(2) makes B 2 and C 3 before the new node takes 1.
                    for (int i = index; i < Count; i++)
                        this[i]._index++;

                    base.InsertItem(index, item);
                    // The model is told after the item is in place, with the owner and the insert
                    // index.
                    TreeModel m = _owner.Model;
                    if (m != null)
                        m.OnNodeInserted(_owner, index, item);
                }
            }

            protected override void RemoveItem(int index)
            {
                // The removed node is detached and every later sibling's index drops by one before
                // the model is informed.
                DataNode item = this[index];
                item._parent = null;
                item._index = -1;
                for (int i = index + 1; i < Count; i++)
                    this[i]._index--;
                base.RemoveItem(index);
                TreeModel m = _owner.Model;
                if (m != null)
                    m.OnNodeRemoved(_owner, index, item);
            }

            protected override void SetItem(int index, DataNode item)
            {
                if (item == null)
                    throw new ArgumentNullException("item");
                // Replacement is a removal followed by an insertion, so the model sees two events
                // instead of a single change.
                RemoveAt(index);
                InsertItem(index, item);
            }
        }

        internal DataNode InsertAfter(DataNodeType nodeType, object actualData)
        {
            DataNode node = new DataNode(nodeType, actualData);
            // Inserts a new sibling directly after this node; needs an attached node, since Parent
            // is used without a check.
            Parent.DataNodes.Insert(Index+1, node);
            return node;

        }
    }
}
