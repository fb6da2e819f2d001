/*
 * Holds a tree of DataNode objects under one root node that points back to this model, and
 * provides path building and lookup, traversal of checked nodes, change notifications and
 * regrouping. Top-level nodes are the root's children. Paths are built by walking Parent links
 * upward and resolved by checking that a node's ancestor chain reaches the root. Insert and remove
 * notifications turn the parent node into a TreePath, and checked-list notifications can be muted
 * by a shared flag. Grouping stores the chosen criteria and options on the model and hands the
 * work to NodeGrouping.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.PQ;


namespace Elsalix.PowerView.Presentation
{
  /// <summary>
  /// Default implementation of ITreeModel.
  /// Manipulate structured data represented as a tree.
  /// </summary>
  public class TreeModel : ITreeModel
  {
    protected DataNode _root;
    private ColorScheme colorScheme;

    public DataNode Root
    {
      get { return _root; }
    }

    public Collection<DataNode> DataNodes
    {
      get { return _root.DataNodes; }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TreeModel"/> class.
    /// </summary>
    public TreeModel()
    {
      // The root has no data and is linked back to this model.
      _root = new DataNode(DataNodeType.Root, null);
      _root.Model = this;
    }
    
    public TreeModel(DataNodeType dataNodeType, Object actualData)
    {
      _root = new DataNode(dataNodeType, actualData);
      _root.Model = this;
    }

    /// <summary>
    /// Add this node to the root node's children.
    /// </summary>
    /// <param name="node"></param>
    public DataNode AddNode(DataNode node)
    {
      DataNodes.Add(node);
      return node;
    }
    /// <summary>
    /// Adds a new node built from dataNodeType and actualData to the root node's children.
    /// </summary>
    /// <param name="dataNodeType"></param>
    /// <param name="actualData"></param>
    public DataNode AddNode(DataNodeType dataNodeType, Object actualData)
    {
      DataNode dataNode = new DataNode(dataNodeType, actualData);
      DataNodes.Add(dataNode);
      return dataNode;
    }

    /// <summary>
    /// Walks Parent links from node up to the root, pushing each node; Stack.ToArray returns the
    /// last pushed item first, so for root→A→B the path for B is [A, B], with the topmost ancestor
    /// first. The root itself gives TreePath.Empty, and a node not under this root yields its whole
    /// ancestor chain because the loop also stops at a null parent.
    /// </summary>
    public TreePath GetPath(DataNode node)
    {
      if (node == _root) 
        return TreePath.Empty;

      Stack<DataNode> stack = new Stack<DataNode>();
      while(node != _root && node != null)
      {
        stack.Push(node);
        node = node.Parent;
      }

      return new TreePath(stack.ToArray());
    }

    public DataNode FindNode(TreePath path)
    {
      if (path.IsEmpty())
        return _root;
      else
        return FindNode(_root, path, 0);
    }

    /// <summary>
    /// Tests each top-level node and then every node its GetAllChildren returns, stopping at the
    /// first match; returns null if nothing matches.
    /// </summary>
    public DataNode FindNode(Predicate<DataNode> match)
    {
      foreach (DataNode dn in this.DataNodes)
      {
        if (match(dn))
          return dn;

        foreach (DataNode node in dn.GetAllChildren())
        {
          if (match(node))
            return node;
        }
      }
      return null;
    }

    /// <summary>
    /// Uses only the path's last node and confirms it by following Parent links up to root. It
    /// returns that node if root is reached and null if the chain ends first; the intermediate path
    /// entries are not matched against children.
    /// </summary>
    private DataNode FindNode(DataNode root, TreePath path, int level)
    {
      level = path.FullPath.Length - 1;
      DataNode resultNode = path.LastNode;
      if (resultNode == null)
        return null;

      DataNode node = resultNode;
      while (node != root)
      {
        node = node.Parent;
        if (node == null)
          return null;
      }
      return resultNode;
      
      
    }

    /// <summary>
    /// Iterative depth-first search, parent before children, comparing ActualData by reference (==)
    /// and starting at the first top-level node. The stack holds ancestors whose children are being
    /// visited: descending pushes the node, a leaf moves to its next sibling, and a last child pops
    /// its parent and continues with the parent's next sibling. Any exception is logged and gives
    /// null, the same result as not found.
    /// </summary>
    public DataNode FindNodeByActualData(Object actualData)
    {
      try
      {
      Stack<DataNode> stack = new Stack<DataNode>();
      if (this.HasChildren)
      {
        DataNode currentNode = this.DataNodes[0];
        while (currentNode != null || stack.Count > 0)
        {
          if (currentNode != null)
          {
            if (currentNode.ActualData == actualData)
            {
              return currentNode;
            }
            else
            {
              if (currentNode.HasChildren)
              {
                stack.Push(currentNode);
                currentNode = currentNode.DataNodes[0];
              }
              else if (currentNode.NextNode != null)
              {
                currentNode = currentNode.NextNode;
              }
              else if (stack.Count > 0)
              {
                currentNode = (DataNode)stack.Pop();
                currentNode = currentNode.NextNode;
              }
              else
              {
                currentNode = null;
              }
            }
          }
          else
          {
            // Reached when a popped parent had no next sibling, so popping again climbs one more
            // level; the loop condition guarantees the stack is non-empty here.
            currentNode = (DataNode)stack.Pop();
            currentNode = currentNode.NextNode;
          }
        }
      }
      }
      catch (Exception ex)
      {
        Log.WriteException(this, "FindNode", ex);
      }
      return null;
    }


    internal bool HasChildren
    {
      get { return this.DataNodes.Count > 0; }
    }
    
    /// <summary>
    /// Checks only the root's direct children and uses Equals rather than reference equality; nodes
    /// with null ActualData are skipped.
    /// </summary>
    internal DataNode Find1stLevelNode(Object actualData)
    {
      if (this.HasChildren)
      {
        foreach (DataNode dn in this.DataNodes)
        {
          if ((dn.ActualData != null) && (dn.ActualData.Equals(actualData)))
          {
            return dn;
          }
        }
      }
      return null;
    }

    public ColorScheme ColorScheme
    {
      get
      {
        return this.colorScheme;
      }
      set
      {
        this.colorScheme = value;
      }
    }

    #region ITreeModel Members


    /// <summary>
    /// As an iterator, this runs the lookup only when the result is enumerated. A resolved node
    /// that differs from the path's last node is logged, but its children are still yielded; an
    /// unresolved path yields nothing.
    /// </summary>
    public System.Collections.IEnumerable GetChildren(TreePath treePath)
    {
        DataNode treeNode = this.FindNode(treePath);
        if (treeNode != null && treePath.LastNode != null && treeNode != treePath.LastNode)
        {
           Log.WriteException(this, "FindNode je vratio node != treePath.LastNode", new Exception("stvarno ima tu nesto"));
        }
        if (treeNode != null)
        {
           foreach (DataNode node in treeNode.DataNodes)
           {
               yield return node;
           }
        }
    }

    /// <summary>
    /// Unlike GetChildren, a path that resolves to no node throws ArgumentException instead of
    /// giving an empty answer.
    /// </summary>
    public bool IsLeaf(TreePath treePath)
    {
        DataNode treeNode = this.FindNode(treePath);
        if (treeNode != null)
        {
            return treeNode.IsLeaf;
        }
        else
        {  
          throw new ArgumentException("treePath");
        }
    }


    public event EventHandler<TreeModelEventArgs> NodesChanged;
    internal void OnNodesChanged(TreeModelEventArgs args)
    {
        if (this.NodesChanged != null)
        {           
            this.NodesChanged(this, args);            
        }
    }

    public event EventHandler<TreePathEventArgs> StructureChanged;
    public void OnStructureChanged(TreePathEventArgs args)
    {
        if (this.StructureChanged != null)
        {
            this.StructureChanged(this, args);            
        }
    }

    public event EventHandler<TreeModelEventArgs> NodesInserted;
    /// <summary>
    /// Builds event args only when there is a subscriber, converting parent to a TreePath with
    /// GetPath and wrapping index and node in one-element arrays.
    /// </summary>
    internal void OnNodeInserted(DataNode parent, Int32 index, DataNode node)
    {
        if (NodesInserted != null)
        {            
            TreePath tp = this.GetPath(parent);    
            int[] indexA = new int[] { index };
            TreeModelEventArgs args = new TreeModelEventArgs(tp, indexA, new DataNode[]{ node});
            NodesInserted(this, args);
        }
    }

    public event EventHandler<TreeModelEventArgs> NodesRemoved;
    internal void OnNodeRemoved(DataNode parent, Int32 index, DataNode node)
    {
        if (this.NodesRemoved != null)
        {
            TreePath tp = this.GetPath(parent);
            int[] indexA = new int[] { index };
            TreeModelEventArgs args = new TreeModelEventArgs(tp, indexA, new DataNode[] { node });
            NodesRemoved(this, args);
        }
    }

    public event EventHandler<DataNodeEventArgs> NodeExpandRequested;
    protected void OnNodeExpandRequested(DataNode node)
    {
        // Copying the delegate to a local keeps the null check and the call on the same handler
        // list even if a subscriber detaches in between.
        EventHandler<DataNodeEventArgs> handler = NodeExpandRequested;
        if (handler != null)
        {
            handler(this, new DataNodeEventArgs(node));
        }
    }


    /// <summary>
    /// While true, both checked-list events are dropped rather than queued;
    /// ResumeNodeCheckboxEvents does not replay them.
    /// </summary>
    protected bool suspendNodeCheckboxEvents = false;

    public void SuspendNodeCheckboxEvents()
    {
      this.suspendNodeCheckboxEvents = true;
    }

    public void ResumeNodeCheckboxEvents()
    {
      this.suspendNodeCheckboxEvents = false;
    }

    public event EventHandler<DataNodeEventArgs> NodeAddedToCheckedList;
    public void OnNodeAddedToCheckedList(DataNodeEventArgs e)
    {
      if ((!suspendNodeCheckboxEvents) && NodeAddedToCheckedList != null)
        NodeAddedToCheckedList(this, e);
    }

    public event EventHandler<DataNodeEventArgs> NodeRemovedFromCheckedList;
    public void OnNodeRemovedFromCheckedList(DataNodeEventArgs e)
    {
      if ((!suspendNodeCheckboxEvents) && NodeRemovedFromCheckedList != null)
        NodeRemovedFromCheckedList(this, e);
    }

    /// <summary>
    /// Walks the tree lazily, parent before children, and tests Root itself too; it yields nothing
    /// when Root has no children. For root→[A→[A1], B], after A1 it climbs to A, whose NextNode B
    /// is visited next; B has no sibling and its parent is Root, so the walk ends.
    /// </summary>
    public IEnumerable<DataNode> GetCheckedNodes()
    {
      DataNode node = Root;
      if (node == null || !node.HasChildren) yield break;

      while (true)
      {
        if (node.IsChecked)
          yield return node;

        if (node.HasChildren)
        {
          node = node.DataNodes[0];
        }
        else
        {
          while (node.NextNode == null && (node.Parent != Root))
            node = node.Parent;

          node = node.NextNode;
        }

        if (node == null) yield break;
      }
    }

    #endregion

    /// <summary>
    /// The defaults are Quantity with no options, and they cause no grouping until a setter or
    /// Group is called.
    /// </summary>
    private GroupCriteria groupCriteria = GroupCriteria.Quantity;

    public GroupCriteria GroupCriteria
    {
      get { return groupCriteria; }
      // Regroups only on a real change, and does so through Group(GroupCriteria), which also
      // resets GroupOptions to None.
      set 
      {
        if (groupCriteria != value)
        {
          groupCriteria = value;
          this.Group(groupCriteria);          
        }
      }
    }

    private GroupOptions groupOptions = GroupOptions.None;

    public GroupOptions GroupOptions
    {
      get { return groupOptions; }
      // When the value changes, regroups with the current criteria and the new options.
      set
      {
        if (groupOptions != value)
        {
          groupOptions = value;
          this.Group(groupCriteria, groupOptions);
        }     
      }
    }
    
    /// <summary>
    /// Stores both settings before grouping, so later calls to Group(DataNode) use the same
    /// criteria and options.
    /// </summary>
    public void Group(GroupCriteria groupBy, GroupOptions options)
    {
      Log.WriteLine(this, "TreeModel.Group");

      this.groupCriteria = groupBy;
      this.groupOptions = options;

      NodeGrouping ng = new NodeGrouping(groupCriteria, options);
      ng.GroupModel(this);
    }

    public void Group(GroupCriteria groupBy)
    {
      Group(groupBy, GroupOptions.None);
    }

    /// <summary>
    /// Regroups a single record node with the stored criteria and options instead of the whole
    /// model.
    /// </summary>
    public void Group(DataNode singleRecordNode)
    {
      NodeGrouping ng = new NodeGrouping(groupCriteria, groupOptions);
      ng.GroupSingleRecordNode(singleRecordNode);
    }

    /// <summary>
    /// Only raises NodeExpandRequested; the model itself changes nothing here.
    /// </summary>
    public void Expand(DataNode dataNode)
    {
      this.OnNodeExpandRequested(dataNode);
    }
  }
}
