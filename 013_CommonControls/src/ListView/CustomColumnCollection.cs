using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace CommonControls.ListView
{
    /// <summary>
    /// A column list that raises events after a column is added or removed. The collection itself
    /// does not check for null or duplicate columns.
    /// </summary>
    public class CustomColumnCollection : CollectionBase
    {
        /// <summary>
        /// Add Event
        /// </summary>
        public event EventHandler ColumnAdded;
        /// <summary>
        /// Remove Event
        /// </summary>
        public event EventHandler ColumnRemoved;
        /// <summary>
        /// Add Event
        /// </summary>
        public event EventHandler ColumnAllAdded;

        /// <summary>
        /// 添加列
        /// </summary>
        /// <param name="value">要添加的CustomColumn实例</param>
        /// <returns>被添加的CustomColumn实例</returns>
        public CustomColumn Add(CustomColumn value)
        {
            List.Add(value);
            if (ColumnAdded != null)
            {
                // The sender is the added column, not the collection.
                ColumnAdded(value, new EventArgs());
            }
            return value;
        }

        /// <summary>
        /// 批量添加列
        /// </summary>
        /// <param name="values">CustomColumn实例数组</param>
        public void AddRange(CustomColumn[] values)
        {
            // ColumnAdded fires once per column, then ColumnAllAdded fires once with a null
            // sender, even for an empty array.
            foreach (CustomColumn column in values)
            {
                Add(column);
            }
            if (this.ColumnAllAdded != null)
            {
                ColumnAllAdded(null, new EventArgs());
            }
        }

        /// <summary>
        /// 移除列
        /// </summary>
        /// <param name="value">要移除的CustomColumn实例</param>
        public void Remove(CustomColumn value)
        {
            // ColumnRemoved is raised even when the column was not in the list.
            List.Remove(value);
            if (ColumnRemoved != null)
            {
                ColumnRemoved(value, new EventArgs());
            }
        }

        /// <summary>
        ///插入列
        /// </summary>
        public void Insert(int index, CustomColumn value)
        {
            List.Insert(index, value);
            if (ColumnAdded != null)
            {
                // As in Add, the sender is the inserted column, not the collection.
                ColumnAdded(value, new EventArgs());
            }
        }

        /// <summary>
        /// 列集合中是否包含给定的实例
        /// </summary>
        public bool Contains(CustomColumn value)
        {
            return List.Contains(value);
        }

        /// <summary>
        /// 获取指定索引处的列
        /// </summary>
        /// <param name="index">指定索引</param>
        public CustomColumn this[Int32 index]
        {
            get
            {
                // Returns null when the stored item is not a CustomColumn; an index out of range
                // still throws.
                return List[index] as CustomColumn;
            }
        }

        /// <summary>
        /// 获取指定列的索引
        /// </summary>
        /// <param name="value">CustomColumn实例</param>
        /// <returns>索引位置值</returns>
        public Int32 IndexOf(CustomColumn value)
        {
            return List.IndexOf(value);
        }
    }
}
