using System;
using System.Collections.Generic;
using System.Drawing;

namespace CommonControls.List
{
  internal class TreeNodePresentationInfo
  {
    #region Fields (5)

    /// <summary>
    /// The root is level 0.
    /// </summary>
    public int Level; //层级,从0开始计算。
    public Rectangle NodeRectangle;
    public Rectangle ImageRectangle;
    public Rectangle TextRectangle;
    public Rectangle ExpandedMarkRectangle;

    #endregion Fields
  }

  /// <summary>
  /// The node collection of a <see cref="TreeNode"/> instance.
  /// </summary>
  public class TreeNodeCollection :
    IList<TreeNode>
  {
    #region Fields (3)

    private TreeList m_Owner;
    private TreeNode m_Parent;
    private readonly List<TreeNode> m_InnerList = new List<TreeNode>();
    private readonly object m_SyncRoot = new object();

    #endregion Fields

    #region Constructors (2)

    /// <summary>
    /// Initializes a new instance of the <see cref="TreeNodeCollection"/> class.
    /// </summary>
    public TreeNodeCollection()
      : this(null, null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TreeNodeCollection"/> class.
    /// </summary>
    /// <param name="owner">The owner.</param>
    /// <param name="parent">The parent.</param>
    public TreeNodeCollection(TreeList owner, TreeNode parent)
    {
      this.Owner = owner;
      this.Parent = parent;
    }

    #endregion Constructors

    #region IList<TreeNode> Members

    /// <summary>
    /// Returns an enumerator that iterates through the collection.
    /// </summary>
    public IEnumerator<TreeNode> GetEnumerator()
    {
      return m_InnerList.GetEnumerator();
    }

    #endregion IList<TreeNode> Members

    #region ICollection<TreeNode> Members

    /// <summary>
    /// Returns an enumerator that iterates through a collection.
    /// </summary>
    /// <returns>
    /// An <see cref="T:System.Collections.IEnumerator"/> object that can be used to iterate through the collection.
    /// </returns>
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return this.GetEnumerator();
    }

    /// <summary>
    /// Adds the specified item.
    /// </summary>
    /// <param name="item"></param>
    public void Add(TreeNode item)
    {
      if (item == null)
      {
        return;
      }

      // Adding a node that is already present does nothing. A node that belongs to another parent
      // is moved out of that parent's collection first, so a node lives in only one collection.
      lock (m_SyncRoot)
      {
        if (m_InnerList.Contains(item))
        {
          return;
        }

        if (item.Parent != null)
        {
          item.Parent.ChildNodes.Remove(item);
        }

        m_InnerList.Add(item);
        item.Owner = this.Owner;
        item.Parent = this.Parent;
        item.Level = this.Parent == null ? 0 : this.Parent.Level + 1;

        // The new node's children are sorted as well, because they may have been attached while no
        // sorter owner was set.
        this.SortNodes();
        item.ChildNodes.SortNodes();

        if (this.Owner != null)
        {
          this.Owner.OnNodeAdded(item);
        }
      }
    }

    /// <summary>
    /// Removes all items from collection.
    /// </summary>
    public void Clear()
    {
      List<TreeNode> nodes;

      lock (m_SyncRoot)
      {
        if (m_InnerList.Count == 0)
        {
          return;
        }

        // The list is copied before being cleared, so the owner is told about the exact nodes that
        // were removed.
        nodes = new List<TreeNode>(m_InnerList);
        m_InnerList.Clear();

        foreach (TreeNode node in nodes)
        {
          node.Owner = null;
          node.Parent = null;
        }

        if (this.Owner != null)
        {
          this.Owner.OnNodesRemoved(nodes);
        }
      }
    }

    /// <summary>
    /// Determines whether the collection contains a specific value.
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
    public bool Contains(TreeNode item)
    {
      if (item == null)
      {
        return false;
      }

      bool result;
      lock (m_SyncRoot)
      {
        result = m_InnerList.Contains(item);
      }
      return result;
    }

    /// <summary>
    /// Copies to array region.
    /// </summary>
    /// <param name="array"></param>
    /// <param name="arrayIndex"></param>
    public void CopyTo(TreeNode[] array, int arrayIndex)
    {
      lock (m_SyncRoot)
      {
        m_InnerList.CopyTo(array, arrayIndex);
      }
    }

    /// <summary>
    /// Removes the first occurrence of a specific object from the collection.
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
    public bool Remove(TreeNode item)
    {
      if (item == null)
      {
        return false;
      }

      bool result;
      lock (m_SyncRoot)
      {
        result = m_InnerList.Remove(item);
        if (result)
        {
          item.Owner = null;
          item.Parent = null;

          if (this.Owner != null)
          {
            this.Owner.OnNodeRemoved(item);
          }
        }
      }

      return result;
    }

    /// <summary>
    /// Gets the count of the items in this collection.
    /// </summary>
    public int Count
    {
      get
      {
        int c;
        lock (m_SyncRoot)
        {
          c = m_InnerList.Count;
        }
        return c;
      }
    }

    /// <summary>
    /// Gets a value indicating whether this collection is read-only.
    /// </summary>
    public bool IsReadOnly
    {
      get { return false; }
    }

    #endregion ICollection<TreeNode> Members

    #region Properties (3)

    /// <summary>
    /// Gets the parent node that ownes this collection.
    /// </summary>
    internal TreeNode Parent
    {
      get { return m_Parent; }
      set
      {
        // This equality check happens outside the lock. The change is pushed down to every child
        // node.
        if (m_Parent == value)
        {
          return;
        }

        lock (m_SyncRoot)
        {
          this.m_Parent = value;

          foreach (TreeNode node in m_InnerList)
          {
            node.Parent = value;
          }
        }
      }
    }

    /// <summary>
    /// Gets the <see cref="TreeList"/> instance that owns this collection.
    /// </summary>
    public TreeList Owner
    {
      get { return m_Owner; }
      set
      {
        if (m_Owner == value)
        {
          return;
        }

        lock (m_SyncRoot)
        {
          m_Owner = value;

          foreach (TreeNode node in m_InnerList)
          {
            node.Owner = value;
          }
        }
      }
    }

    #endregion Properties

    #region IList<TreeNode> Members

    /// <summary>
    /// Determines the index of a specific item in the collection.
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
    public int IndexOf(TreeNode item)
    {
      if (item == null)
      {
        return -1;
      }

      int index;
      lock (m_SyncRoot)
      {
        index = m_InnerList.IndexOf(item);
      }

      return index;
    }

    /// <summary>
    /// Inserts an item to the collection at the specified index.
    /// </summary>
    /// <param name="index"></param>
    /// <param name="item"></param>
    public void Insert(int index, TreeNode item)
    {
      if (item == null)
      {
        return;
      }

      lock (m_SyncRoot)
      {
        // Like Add, Insert ignores a node that is already present, detaches the node from its old
        // parent, sets Level and sorts.
        if (m_InnerList.Contains(item))
        {
          return;
        }

        if (item.Parent != null)
        {
          item.Parent.ChildNodes.Remove(item);
        }

        m_InnerList.Insert(index, item);
        item.Owner = this.Owner;
        item.Parent = this.Parent;
        item.Level = this.Parent == null ? 0 : this.Parent.Level + 1;

        this.SortNodes();
        item.ChildNodes.SortNodes();

        if (this.Owner != null)
        {
          this.Owner.OnNodeAdded(item);
        }
      }
    }

    /// <summary>
    /// Removes the item at the specified index.
    /// </summary>
    /// <param name="index"></param>
    public void RemoveAt(int index)
    {
      TreeNode node;
      lock (m_SyncRoot)
      {
        if (index < 0 || index >= m_InnerList.Count)
        {
          throw new ArgumentOutOfRangeException("index");
        }

        node = m_InnerList[index];
        m_InnerList.RemoveAt(index);
        node.Owner = null;
        node.Parent = null;

        if (this.Owner != null)
        {
          this.Owner.OnNodeRemoved(node);
        }
      }
    }

    /// <summary>
    /// Gets or sets the item at the specified index.
    /// </summary>
    /// <value></value>
    public TreeNode this[int index]
    {
      get
      {
        TreeNode node;
        lock (m_SyncRoot)
        {
          node = m_InnerList[index];
        }
        return node;
      }
      set
      {
        if (value == null)
        {
          return;
        }

        lock (m_SyncRoot)
        {
          TreeNode node = m_InnerList[index];
          if (node == value)
          {
            return;
          }

          // The node being replaced is detached, and the new value takes its slot and its owner
          // and parent. The value is first removed from its old parent's collection.
          if (value.Parent != null && value.Parent.ChildNodes != this)
          {
            value.Parent.ChildNodes.Remove(value);
          }

          m_InnerList[index] = value;
          node.Owner = null;
          node.Parent = null;

          value.Owner = this.Owner;
          value.Parent = this.Parent;
          value.Level = this.Parent == null ? 0 : this.Parent.Level + 1;

          if (this.Owner != null)
          {
            this.Owner.OnNodeUpdated(value);
          }
        }
      }
    }

    #endregion IList<TreeNode> Members

    #region Methods (5)

    // Public Methods (3) 

    /// <summary>
    /// Adds items to the collection.
    /// </summary>
    /// <param name="nodes">The nodes to add.</param>
    public void AddRange(IEnumerable<TreeNode> nodes)
    {
      if (nodes == null)
      {
        throw new ArgumentNullException("nodes");
      }

      // Despite the name, this list holds nodes that are not yet in the collection, with
      // duplicates in the input removed.
      List<TreeNode> exsitingNodes = new List<TreeNode>();
      lock (m_SyncRoot)
      {
        foreach (TreeNode node in nodes)
        {
          if (!m_InnerList.Contains(node) && !exsitingNodes.Contains(node))
          {
            exsitingNodes.Add(node);
          }
        }

        if (exsitingNodes.Count == 0)
        {
          return;
        }

        // Nodes are moved out of their old parent and their Level is set.
        foreach (TreeNode node in exsitingNodes)
        {
          if (node.Parent != null)
          {
            node.Parent.ChildNodes.Remove(node);
          }
          node.Owner = this.Owner;
          node.Parent = this.Parent;

          node.Level = this.Parent == null ? 0 : this.Parent.Level + 1;
        }

        // This step and the sort after it run while the lock is held.
        m_InnerList.AddRange(exsitingNodes);
        this.SortNodes();

        foreach (TreeNode node in exsitingNodes)
        {
          node.ChildNodes.SortNodes();
        }

        if (this.Owner != null)
        {
          this.Owner.OnNodesAdded(exsitingNodes);
        }
      }
    }

    /// <summary>
    /// Removes the items from the collection.
    /// </summary>
    /// <param name="nodes">The nodes to remove.</param>
    public void RemoveRange(IEnumerable<TreeNode> nodes)
    {
      if (nodes == null)
      {
        throw new ArgumentNullException("nodes");
      }

      List<TreeNode> existingNodes = new List<TreeNode>();
      lock (m_SyncRoot)
      {
        foreach (TreeNode node in nodes)
        {
          if (m_InnerList.Contains(node) && !existingNodes.Contains(node))
          {
            existingNodes.Add(node);
          }
        }

        if (existingNodes.Count == 0)
        {
          return;
        }

        // These removals run under the lock that was used to collect the nodes.
        foreach (TreeNode node in existingNodes)
        {
          m_InnerList.Remove(node);
          node.Owner = null;
          node.Parent = null;
        }

        if (this.Owner != null)
        {
          this.Owner.OnNodesRemoved(existingNodes);
        }
      }
    }

    /// <summary>
    /// Performs the sorting by specifying a <see cref="IComparer{T}"/>.
    /// </summary>
    /// <param name="comparer">The <see cref="IComparer{T}"/> used to compare the nodes.</param>
    internal void Sort(IComparer<TreeNode> comparer)
    {
      if (comparer == null)
      {
        throw new ArgumentNullException("comparer");
      }

      lock (m_SyncRoot)
      {
        m_InnerList.Sort(comparer);
      }
    }

    /// <summary>
    /// Performs the sorting by specifying a <see cref="Comparison{T}"/>.
    /// </summary>
    /// <param name="comparison">The delegate method used to indicate which node should be at the first.</param>
    internal void Sort(Comparison<TreeNode> comparison)
    {
      if (comparison == null)
      {
        throw new ArgumentNullException("comparison");
      }

      lock (m_SyncRoot)
      {
        // Sorting with a Comparison recurses through all descendants. The IComparer overload sorts
        // only this level.
        m_InnerList.Sort(comparison);

        foreach (TreeNode node in m_InnerList)
        {
          node.ChildNodes.Sort(comparison);
        }
      }
    }

    // Private Methods (1) 

    /// <summary>
    /// Sorts the nodes.
    /// </summary>
    private void SortNodes()
    {
      // Sorting happens only when an owner supplies a sorter. Otherwise insertion order is kept.
      if (m_Owner == null || m_Owner.TreeListNodeSorter == null)
      {
        return;
      }

      this.Sort(m_Owner.TreeListNodeSorter);
    }

    #endregion Methods
  }
}
