/*
 * Keeps an ordered list of ThumbnailItem objects behind one lock object and implements IList so
 * callers can use it as an ordinary collection. Adding a new item or removing one first raises a
 * cancellable ItemsAdding or ItemsRemoving event, then changes the inner list, sets or clears each
 * item's Owner when the list has an owner, and finally raises ItemsAdded or ItemsRemoved. Assign
 * replaces the contents in one step and raises both kinds of event for the difference, while Move
 * reorders items and reports them through ItemsMoved. The indexer setter and Sort change the list
 * without any event or Owner update.
 */
using Debug = System.Diagnostics.Debug;
using System.Runtime.CompilerServices;
using System.Collections.Generic;

using System;


namespace CommonControls.ThumbnailViewer
{
    /// <summary>
    /// 缩略图列表对象
    /// </summary>
    /// <remarks>
    /// 具有数据安全性
    /// </remarks>
    public class ThumbnailItemList :
        System.Collections.Generic.IList<ThumbnailItem>
    {
        #region Fields 

        #region Event Fields

        /// <summary>
        /// Backing delegates for the public events; the public event properties only forward add
        /// and remove to these, and the Fire methods read them.
        /// </summary>
        private event EventHandler<ItemsEventArgs> m_ItemsAdded;
        private event EventHandler<ItemListChangingEventArgs> m_ItemsAdding;
        private event EventHandler<ItemListChangingEventArgs> m_ItemsRemoving;
        private event EventHandler<ItemsEventArgs> m_ItemsRemoved;
        private event EventHandler<ItemsEventArgs> m_ItemsMoved;

        #endregion

        /// <summary>
        /// View written into each added item's Owner; null when built with the parameterless
        /// constructor, and then Owner is never set or cleared.
        /// </summary>
        private ThumbnailViewBase m_Owner;
        /// <summary>
        /// The actual storage, guarded by SyncRoot in the methods below.
        /// </summary>
        private readonly System.Collections.Generic.List<ThumbnailItem> m_InnerList = new System.Collections.Generic.List<ThumbnailItem>();
        /// <summary>
        /// Exposed through SyncRoot so outside code can lock the same object around several calls
        /// on this list.
        /// </summary>
        private readonly Object m_SyncRoot = new object();

        #endregion

        #region Constructors 

        /// <summary>
        /// 初始化<see cref="ThumbnailItemList"/>
        /// </summary>
        public ThumbnailItemList() : this((ThumbnailViewBase)null) { }

        /// <summary>
        /// 初始化<see cref="ThumbnailItemList"/>
        /// </summary>
        /// <param name="owner"></param>
        public ThumbnailItemList(ThumbnailViewBase owner)
        {
            // A null owner is allowed; all later Owner updates are skipped for it.
            m_Owner = owner;
        }

        #endregion

        #region Properties 

        /// <summary>
        /// 获取或设置特定索引处的元素
        /// </summary>
        public ThumbnailItem this[int index]
        {
            get
            {
                ThumbnailItem t;

                lock (this.SyncRoot)
                {
                    t = this.m_InnerList[index];
                }

                return t;
            }
            set
            {
                // Replaces the element directly: no Adding or Added event is raised, neither
                // item's Owner changes, and an index outside 0..Count-1 throws from List.
                lock (this.SyncRoot)
                {
                    this.m_InnerList[index] = value;
                }
            }
        }

        #region Event Properties

        /// <summary>
        /// 将项添加到集合时发生
        /// </summary>
        public event EventHandler<ItemsEventArgs> ItemsAdded
        {
            add
            {
                m_ItemsAdded += value;
            }
            remove
            {
                m_ItemsAdded -= value;
            }
        }

        /// <summary>
        /// 从集合中移除项时发生
        /// </summary>
        public event EventHandler<ItemsEventArgs> ItemsRemoved
        {
            add
            {
                m_ItemsRemoved += value;
            }
            remove
            {
                m_ItemsRemoved -= value;
            }
        }

        /// <summary>
        /// 在从集合中移除项之前发生，可取消
        /// </summary>
        public event System.EventHandler<ItemListChangingEventArgs> ItemsRemoving
        {
            add
            {
                m_ItemsRemoving += value;
            }
            remove
            {
                m_ItemsRemoving -= value;
            }
        }

        /// <summary>
        /// 在将项添加到集合之前发生，可取消
        /// </summary>
        public event System.EventHandler<ItemListChangingEventArgs> ItemsAdding
        {
            add
            {
                m_ItemsAdding += value;
            }
            remove
            {
                m_ItemsAdding -= value;
            }
        }

        /// <summary>
        /// 当集合中的项目发生移动时发生。在交换项目后，交换的项目将按照付给的参数引发事件
        /// </summary>
        public event EventHandler<ItemsEventArgs> ItemsMoved
        {
            add
            {
                m_ItemsMoved += value;
            }
            remove
            {
                m_ItemsMoved -= value;
            }
        }
        #endregion

        #endregion

        #region Methods 
        /// <summary>
        /// 返回循环访问集合的枚举器
        /// </summary>
        public System.Collections.Generic.IEnumerator<ThumbnailItem> GetEnumerator()
        {
            System.Collections.Generic.IEnumerator<ThumbnailItem> e;

            lock (this.SyncRoot)
            {
                // Returns the inner List's enumerator; the lock covers only its creation, not the
                // later iteration.
                e = this.m_InnerList.GetEnumerator();
            }

            return e;
        }

        /// <summary>
        /// 返回循环访问集合的枚举器
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        /// <summary>
        /// 将某项添加到集合中
        /// </summary>
        public void Add(ThumbnailItem item)
        {
            // Null is rejected here, before the lock is taken.
            if (item == null)
            {
                throw new System.ArgumentNullException("item");
            }

            bool fireCancelled;

            lock (this.SyncRoot)
            {
                // An item already in the list is ignored without any event, so Add never stores it
                // twice.
                if (this.m_InnerList.Contains(item))
                {
                    return;
                }

                // ItemsAdding handlers run inside the lock and can cancel by setting Cancelled; a
                // cancelled add leaves both the list and the item's Owner unchanged.
                fireCancelled = this.FireItemsAddingEvent(item);
                if (fireCancelled)
                {
                    return;
                }

                //add
                this.m_InnerList.Add(item);

                if (this.m_Owner != null)
                {
                    item.Owner = this.m_Owner;
                }
            }

            // ItemsAdded is raised only after the lock has been released.
            this.FireItemsAddedEvent(item);
        }

        /// <summary>
        /// 将指定集合的元素添加到集合的末尾
        /// </summary>
        /// <param name="items"></param>
        public void AddRange(System.Collections.Generic.IEnumerable<ThumbnailItem> items)
        {
            if (items == null)
            {
                throw new System.ArgumentNullException("items");
            }

            // Collects each new item once, skipping those already in the list and repeats within
            // items; e.g. list [A] with items [A,B,B,C] gives [B,C].
            System.Collections.Generic.List<ThumbnailItem> cloneItems = new System.Collections.Generic.List<ThumbnailItem>();
            bool fireCancelled;

            lock (this.SyncRoot)
            {
                foreach (var item in items)
                {
                    if (!this.m_InnerList.Contains(item) && !cloneItems.Contains(item))
                    {
                        cloneItems.Add(item);
                    }
                }
            }

            lock (this.SyncRoot)
            {
                // Filters again in the second locked section, dropping anything that reached the
                // inner list between the two sections.
                cloneItems.RemoveAll(this.m_InnerList.Contains);
                // One ItemsAdding event covers the whole batch and cancelling it adds none of the
                // items. An empty batch raises nothing and ends the call without change.
                fireCancelled = this.FireItemsAddingEvent(cloneItems);
                if (fireCancelled)
                {
                    return;
                }

                //add
                if (cloneItems.Count != 0)
                {
                    //设置成员项
                    if (this.m_Owner != null)
                    {
                        // Owner is set before the items enter the inner list, whereas Add sets it
                        // after.
                        foreach (var item in cloneItems)
                        {
                            item.Owner = this.m_Owner;
                        }
                    }

                    //添加新项
                    this.m_InnerList.AddRange(cloneItems);
                }
            }

            //指示新项目被添加到集合中
            this.FireItemsAddedEvent(cloneItems);
        }

        /// <summary>
        /// 从<see cref="ThumbnailItemList"/>类中移除所有项
        /// </summary>
        public void Clear()
        {
            // An empty list returns at once without raising ItemsRemoving or ItemsRemoved.
            if (this.m_InnerList.Count == 0)
            {
                return;
            }

            System.Collections.Generic.List<ThumbnailItem> cloneItems;

            lock (this.SyncRoot)
            {
                // Snapshot of the current items so the event arguments and the Owner reset still
                // have them after the inner list is cleared.
                cloneItems = new System.Collections.Generic.List<ThumbnailItem>(this.m_InnerList);

                // Cancelling ItemsRemoving keeps every item; there is no partial clear.
                bool fireCancelled = this.FireItemsRemovingEvent(cloneItems);
                if (fireCancelled)
                {
                    return;
                }

                //设置成员项
                if (this.m_Owner != null)
                {
                    foreach (var item in cloneItems)
                    {
                        item.Owner = null;
                    }
                }

                this.m_InnerList.Clear();
            }

            //指示项目已从集合中移除
            this.FireItemsRemovedEvent(cloneItems);
        }

        /// <summary>
        /// 确定某元素是否在集合中
        /// </summary>
        public bool Contains(ThumbnailItem item)
        {
            bool re;

            lock (this.SyncRoot)
            {
                re = this.m_InnerList.Contains(item);
            }

            return re;
        }

        /// <summary>
        /// 从目标数组的指定索引处开始，将集合的元素复制到数组中
        /// </summary>
        public void CopyTo(ThumbnailItem[] array, int arrayIndex)
        {
            lock (this.SyncRoot)
            {
                // Throws as List.CopyTo does when array is null or lacks room from arrayIndex
                // onward.
                this.m_InnerList.CopyTo(array, arrayIndex);
            }
        }

        /// <summary>
        /// 从集合中移除特定对象的第一个匹配项
        /// </summary>
        public bool Remove(ThumbnailItem item)
        {
            if (item == null)
            {
                throw new System.ArgumentNullException("item");
            }
            // An absent item returns false with no event; this check and the ItemsRemoving event
            // run before the lock is taken.
            if (!this.m_InnerList.Contains(item))
            {
                return false;
            }

            bool fireCancelled = this.FireItemsRemovingEvent(item);
            if (fireCancelled)
            {
                return false;
            }

            bool success;

            lock (this.SyncRoot)
            {
                // Owner is cleared and ItemsRemoved raised, inside the lock, only when List.Remove
                // reports a removal, and that result is returned.
                success = this.m_InnerList.Remove(item);

                if (success)
                {
                    //设置成员项
                    if (this.m_Owner != null)
                    {
                        item.Owner = null;
                    }

                    this.FireItemsRemovedEvent(item);
                }
            }

            return success;
        }
        /// <summary>
        /// 从 <see cref="ThumbnailItemList"/> 中移除指定范围的成员
        /// </summary>
        public bool RemoveRange(System.Collections.Generic.IEnumerable<ThumbnailItem> items)
        {
            if (items == null)
            {
                throw new System.ArgumentNullException("items");
            }

            System.Collections.Generic.List<ThumbnailItem> clone;
            bool fireCancelled;

            lock (this.SyncRoot)
            {
                // Keeps only the requested items that are in the list, so absent ones are ignored;
                // if none remain the method returns false with no event.
                clone = new System.Collections.Generic.List<ThumbnailItem>();
                foreach (var item in items)
                {
                    if (this.m_InnerList.Contains(item))
                    {
                        clone.Add(item);
                    }
                }

                if (clone.Count == 0)
                {
                    return false;
                }

                // A cancel rejects the whole set and returns false; otherwise every kept item
                // loses its Owner, is removed, and all are reported in one ItemsRemoved event
                // before true is returned.
                fireCancelled = this.FireItemsRemovingEvent(clone);
                if (fireCancelled)
                {
                    return false;
                }

                //设置成员项
                if (this.m_Owner != null)
                {
                    foreach (var item in clone)
                    {
                        item.Owner = null;
                    }
                }

                foreach (var item in clone)
                {
                    this.m_InnerList.Remove(item);
                }

                //指示项目已从集合中移除
                this.FireItemsRemovedEvent(clone);
            }

            return true;
        }

        /// <summary>
        /// 获取 <see cref="ThumbnailItemList"/> 中实际包含的元素数。
        /// </summary>
        public int Count
        {
            get
            {
                int re;

                lock (this.SyncRoot)
                {
                    re = this.m_InnerList.Count;
                }

                return re;
            }
        }

        /// <summary>
        /// 获取一个值，该值指示 <see cref="ThumbnailItemList"/> 是否为只读
        /// </summary>

        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// 获取用于同步访问集合的对象
        /// </summary>
        public object SyncRoot
        {
            get
            {
                return m_SyncRoot;
            }
        }

        /// <summary>
        /// 用指定的项数组的项赋值
        /// </summary>
        public void Assign(System.Collections.Generic.IList<ThumbnailItem> items)
        {
            if (items == null)
            {
                throw new System.ArgumentNullException("items");
            }

            System.Collections.Generic.List<ThumbnailItem> alikeItems, removedItems;
            bool fireCancelled_Added, fireCancelled_Removed;

            lock (this.SyncRoot)
            {
                //二值化
                alikeItems = new System.Collections.Generic.List<ThumbnailItem>();
                // removedItems starts as a copy of the current contents and loses each item that
                // also appears in items, while alikeItems gets the items not already present. E.g.
                // current [A,B,C] with items [B,D] gives removedItems [A,C] and alikeItems [D].
                removedItems = new System.Collections.Generic.List<ThumbnailItem>(this.m_InnerList);

                foreach (var item in items)
                {
                    if (removedItems.Contains(item))
                    {
                        removedItems.Remove(item);
                    }
                    else
                    {
                        alikeItems.Add(item);
                    }
                }

                // Both events are raised before either result is checked, so handlers of both see
                // the change even when one cancels it; a cancel from either leaves the list as it
                // was.
                fireCancelled_Added = this.FireItemsAddingEvent(alikeItems);
                fireCancelled_Removed = this.FireItemsRemovingEvent(removedItems);
                if (fireCancelled_Added || fireCancelled_Removed)
                {
                    return;
                }

                if (this.m_Owner != null)
                {
                    foreach (var item in removedItems)
                    {
                        item.Owner = null;
                    }
                }

                // Contents and order afterwards follow items exactly, including items kept from
                // before; in the example the list becomes [B,D].
                this.m_InnerList.Clear();
                this.m_InnerList.AddRange(items);

                // Only newly added items get Owner set; kept items are left as they are.
                if (this.m_Owner != null)
                {
                    foreach (var item in alikeItems)
                    {
                        item.Owner = this.m_Owner;
                    }
                }

                //指示项目被添加到集合中和从集合中移除
                this.FireItemsAddedEvent(alikeItems);
                // ItemsAdded is raised before ItemsRemoved, both inside the lock; an empty list
                // skips its own event.
                this.FireItemsRemovedEvent(removedItems);
            }
        }

        /// <summary>
        /// 确定某项在集合中的索引：如果未找到该项，则为 -1
        /// </summary>
        public int IndexOf(ThumbnailItem item)
        {
            int re;

            lock (this.SyncRoot)
            {
                re = this.m_InnerList.IndexOf(item);
            }

            return re;
        }

        /// <summary>
        /// 在集合的指定索引处插入项或将项移动到某位置
        /// </summary>
        public void Insert(int index, ThumbnailItem item)
        {
            bool fireCancelled;

            lock (this.SyncRoot)
            {
                // An item already present is moved instead: removed and reinserted at index with
                // no event and no Owner change, so index counts positions in the list after the
                // removal.
                if (this.m_InnerList.Contains(item))
                {
                    this.m_InnerList.Remove(item);
                    this.m_InnerList.Insert(index, item);

                    return;
                }

                // A new item follows the Add flow: cancellable ItemsAdding, insert, Owner, then
                // ItemsAdded, here raised inside the lock. List.Insert throws when index is
                // outside 0..Count.
                fireCancelled = this.FireItemsAddingEvent(item);
                if (fireCancelled)
                {
                    return;
                }

                this.m_InnerList.Insert(index, item);
                if (this.m_Owner != null)
                {
                    item.Owner = this.m_Owner;
                }

                this.FireItemsAddedEvent(item);
            }
        }

        /// <summary>
        /// 移除指定索引处的项
        /// </summary>
        public void RemoveAt(int index)
        {
            // An out-of-range index returns silently, unlike the indexer, which throws.
            if (index < 0 || index >= this.m_InnerList.Count)
            {
                return;
            }

            ThumbnailItem removedItem;

            bool fireCanceled;

            lock (this.SyncRoot)
            {
                removedItem = this.m_InnerList[index];

                // Cancelling keeps the item in place; otherwise it is removed by position, loses
                // its Owner and is reported through ItemsRemoved.
                fireCanceled = this.FireItemsRemovingEvent(removedItem);
                if (fireCanceled)
                {
                    return;
                }

                this.m_InnerList.RemoveAt(index);

                if (this.m_Owner != null)
                {
                    removedItem.Owner = null;
                }

                FireItemsRemovedEvent(removedItem);
            }
        }

        /// <summary>
        /// 将某些项移动到指定的索引处，通过引发事件发送交换的项
        /// </summary>
        public void Move(int index, System.Collections.Generic.IList<ThumbnailItem> items)
        {
            // Null or empty items, or an index outside 0..Count, end the call with no change and
            // no event; index equal to Count means append at the end.
            if (items == null || items.Count == 0)
            {
                return;
            }

            if (index < 0 || index > this.m_InnerList.Count)
            {
                return;
            }

            // Decided before any removal, because removals shrink Count and index could no longer
            // be compared with it afterwards.
            bool toEnd = index == m_InnerList.Count;

            lock (this.SyncRoot)
            {
                for (int i = 0; i < items.Count; i++)
                {
                    var item = items[i];

                    // Each removed item that sat before the target shifts the target down by one.
                    // E.g. [A,B,C,D,E], index 3, items [A,C]: A at 0 makes index 2, C then at 1
                    // makes index 1, leaving [B,D,E]; inserting at 1 gives [B,A,C,D,E], so the
                    // items land before D in their given order.
                    int oldIndex = this.m_InnerList.IndexOf(item);
                    if (oldIndex >= 0 && oldIndex < index)
                    {
                        index--;
                    }

                    //remove

                    var success = this.m_InnerList.Remove(item);
                    // An item not in this list is deleted from the caller's items list and i steps
                    // back so the next element is not skipped; the caller's list is therefore
                    // changed and is what gets inserted and reported.
                    if (!success) //cancel
                    {
                        items.RemoveAt(i);

                        i--;
                    }
                }

                //insert

                if (!toEnd)
                {
                    this.m_InnerList.InsertRange(index, items);
                }
                else
                {
                    this.m_InnerList.AddRange(items);
                }
            }

            // Raised after the lock is released; there is no Moving event, so a move cannot be
            // cancelled, and Owner is left untouched.
            var handler = m_ItemsMoved;
            if (handler != null)
            {
                handler(this, new ItemsEventArgs(items));
            }
        }

        /// <summary>
        /// 从当前 <see cref="ThumbnailItemList"/> 的所有成员中返回匹配的第一个实例
        /// </summary>
        /// <param name="innerData"></param>
        /// <returns></returns>
        public ThumbnailItem GetItem(object innerData)
        {
            ThumbnailItem re;

            lock (this.SyncRoot)
            {
                re = null;

                foreach (var item in this.m_InnerList)
                {
                    // Returns the first item whose ItemEquals accepts innerData, or null when none
                    // does.
                    if (item.ItemEquals(innerData))
                    {
                        re = item;
                        break;
                    }
                }
            }

            return re;
        }

        /// <summary>
        /// 返回匹配的全部成员实例
        /// </summary>
        public System.Collections.Generic.IList<ThumbnailItem> GetItems(object innerData)
        {
            var items = new System.Collections.Generic.List<ThumbnailItem>();

            lock (this.SyncRoot)
            {
                foreach (var item in this.m_InnerList)
                {
                    // Compares through object ==, which is reference equality here, not through
                    // ItemEquals as GetItem does; the result is a new list, empty when nothing
                    // matches.
                    if (item.Item == innerData)
                    {
                        items.Add(item);
                    }
                }
            }

            return items;
        }

        /// <summary>
        /// Reorders in place under the lock and raises no event; ordering follows List.Sort, which
        /// is not stable for equal items.
        /// </summary>
        protected internal virtual void Sort(System.Collections.Generic.IComparer<ThumbnailItem> comparer)
        {
            lock (this.SyncRoot)
            {
                this.m_InnerList.Sort(comparer);
            }
        }

        protected internal virtual void Sort(Comparison<ThumbnailItem> comparison)
        {
            lock (this.SyncRoot)
            {
                this.m_InnerList.Sort(comparison);
            }
        }

        /// <summary>
        /// 引发 <see cref="ItemsAdded"/> 事件
        /// </summary>
        private void FireItemsAddedEvent(ThumbnailItem item)
        {
            // A null item raises nothing; the delegate is copied to a local so an unsubscribe
            // between the check and the call cannot leave it null.
            if (item == null)
            {
                return;
            }

            var handler = this.m_ItemsAdded;
            if (handler != null)
            {
                handler(this, new ItemsEventArgs(item));
            }
        }

        /// <summary>
        /// 引发 <see cref="ItemsAdded"/> 事件
        /// </summary>
        private void FireItemsAddedEvent(System.Collections.Generic.IList<ThumbnailItem> items)
        {
            // Null or empty lists raise nothing, so batch methods can call this without first
            // checking for an empty batch.
            if (items == null || items.Count == 0)
            {
                return;
            }

            var handler = this.m_ItemsAdded;
            if (handler != null)
            {
                handler(this, new ItemsEventArgs(items));
            }
        }

        /// <summary>
        /// 引发 <see cref="ItemsRemoved"/> 事件
        /// </summary>
        /// <param name="item"></param>
        private void FireItemsRemovedEvent(ThumbnailItem item)
        {
            if (item == null)
            {
                return;
            }

            var invoker = this.m_ItemsRemoved;
            if (invoker != null)
            {
                invoker(this, new ItemsEventArgs(item));
            }
        }
        /// <summary>
        /// 引发 <see cref="ItemsRemoved"/> 事件
        /// </summary>
        private void FireItemsRemovedEvent(System.Collections.Generic.IList<ThumbnailItem> items)
        {
            if (items == null || items.Count == 0)
            {
                return;
            }

            var invoker = this.m_ItemsRemoved;
            if (invoker != null)
            {
                invoker(this, new ItemsEventArgs(items));
            }
        }

        /// <summary>
        /// 引发 <see cref="ItemsRemoving"/> 事件
        /// </summary>
        private bool FireItemsRemovingEvent(ThumbnailItem item)
        {
            // Null means nothing to remove, so false (not cancelled) is returned without raising
            // the event.
            if (item == null)
            {
                return false;
            }

            var invoker = this.m_ItemsRemoving;
            // The arguments are created even without subscribers, so the result is then whatever
            // Cancelled starts as.
            ItemListChangingEventArgs e = new ItemListChangingEventArgs(item);
            if (invoker != null)
            {
                invoker(this, e);
            }

            // All handlers share one argument object, so with several handlers the Cancelled value
            // left by the last one decides.
            return e.Cancelled;
        }

        /// <summary>
        /// 引发 <see cref="ItemsRemoving"/> 事件
        /// </summary>
        private bool FireItemsRemovingEvent(System.Collections.Generic.IList<ThumbnailItem> items)
        {
            // An empty batch counts as not cancelled and raises nothing.
            if (items == null || items.Count == 0)
            {
                return false;
            }

            var invoker = this.m_ItemsRemoving;
            ItemListChangingEventArgs e = new ItemListChangingEventArgs(items);

            if (invoker != null)
            {
                invoker(this, e);
            }

            return e.Cancelled;
        }

        /// <summary>
        /// 引发 <see cref="ItemsAdding"/> 事件
        /// </summary>
        private bool FireItemsAddingEvent(ThumbnailItem item)
        {
            if (item == null)
            {
                return false;
            }

            var invoker = this.m_ItemsAdding;
            ItemListChangingEventArgs e = new ItemListChangingEventArgs(item);

            if (invoker != null)
            {
                invoker(this, e);
            }

            return e.Cancelled;
        }
        /// <summary>
        /// 引发 <see cref="ItemsAdding"/> 事件
        /// </summary>
        private bool FireItemsAddingEvent(System.Collections.Generic.IList<ThumbnailItem> items)
        {
            // Same rule as the single-item overload: null or empty is never cancelled and raises
            // nothing.
            if (items == null || items.Count == 0)
            {
                return false;
            }

            var invoker = this.m_ItemsAdding;
            // One argument object carries the whole list, so a handler can only accept or cancel
            // the batch as a whole.
            ItemListChangingEventArgs e = new ItemListChangingEventArgs(items);

            if (invoker != null)
            {
                invoker(this, e);
            }

            return e.Cancelled;
        }

        #endregion
    }
}
