/*
 * Keeps workflow pages both in order and by name. A list gives position and enumeration order, and
 * a dictionary keyed by each page's Name answers lookups by name. Every change goes through both,
 * so they hold the same pages and names stay unique. While IsReadOnly is true, the mutating
 * members throw NotSupportedException.
 */
using System;
using System.Collections.Generic;

namespace Inkjet.Core.Workflow
{
    public class WorkflowPageCollection : IList<WorkflowPage>
    {
        /// <summary>
        /// Checked only by Add, Clear, Remove, Insert, RemoveAt and the index setter, and it can be
        /// switched on and off from outside.
        /// </summary>
        public bool IsReadOnly
        { get; set; }
        private readonly List<WorkflowPage> m_PageList = new List<WorkflowPage>();
        private readonly Dictionary<String, WorkflowPage> m_PageDictionary = new Dictionary<string, WorkflowPage>();

        #region IList<WorkflowPage> 成员

        public IEnumerator<WorkflowPage> GetEnumerator()
        {
            // Enumerates in list order, the order in which pages were added or inserted.
            return (IEnumerator<WorkflowPage>)m_PageList.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Add(WorkflowPage item)
        {
            if (IsReadOnly)
            {
                throw new NotSupportedException("The collection is readonly now.");
            }

            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            // Adding the same instance twice is ignored, but a different page with a name already
            // present throws.
            if (m_PageList.Contains(item))
            {
                return;
            }

            if (m_PageDictionary.ContainsKey(item.Name))
            {
                throw new ArgumentException("WorkflowPage with the specified name already exists.", "item");
            }

            m_PageList.Add(item);
            m_PageDictionary.Add(item.Name, item);
        }

        public void Clear()
        {
            if (IsReadOnly)
            {
                throw new NotSupportedException("The collection is readonly now.");
            }

            m_PageList.Clear();
            m_PageDictionary.Clear();
        }

        public bool Contains(WorkflowPage item)
        {
            return m_PageList.Contains(item);
        }

        public bool Contains(String name)
        {
            return m_PageDictionary.ContainsKey(name) && m_PageDictionary[name] != null;
        }

        public void CopyTo(WorkflowPage[] array, int arrayIndex)
        {
            m_PageList.CopyTo(array, arrayIndex);
        }

        public bool Remove(WorkflowPage item)
        {
            if (IsReadOnly)
            {
                throw new NotSupportedException("The collection is readonly now.");
            }

            if (item == null)
            {
                return false;
            }

            // Returns false for a page that is not in the list; otherwise the dictionary entry is
            // removed along with the list entry.
            bool ret = m_PageList.Remove(item);
            if (ret)
            {
                ret = m_PageDictionary.Remove(item.Name);
            }

            return ret;
        }

        public int Count
        {
            get { return m_PageList.Count; }
        }

        #endregion

        #region IList<WorkflowPage> 成员

        /// <summary>
        /// Unlike List, a null item throws instead of giving -1; an unknown page still gives -1.
        /// </summary>
        public int IndexOf(WorkflowPage item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            return m_PageList.IndexOf(item);
        }

        public void Insert(int index, WorkflowPage item)
        {
            if (IsReadOnly)
            {
                throw new NotSupportedException("The collection is readonly now.");
            }

            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            if (m_PageList.Contains(item))
            {
                return;
            }

            if (m_PageDictionary.ContainsKey(item.Name))
            {
                throw new ArgumentException("WorkflowPage with the specified name already exists.", "item");
            }

            // An out-of-range index throws from the list before the name is recorded.
            m_PageList.Insert(index, item);
            m_PageDictionary.Add(item.Name, item);
        }

        public void RemoveAt(int index)
        {
            if (IsReadOnly)
            {
                throw new NotSupportedException("The collection is readonly now.");
            }

            // The page is read first so that its name can be removed from the dictionary after the
            // list entry is gone.
            WorkflowPage item = m_PageList[index];
            m_PageList.RemoveAt(index);
            m_PageDictionary.Remove(item.Name);
        }

        public WorkflowPage this[int index]
        {
            get
            {
                return m_PageList[index];
            }
            set
            {
                if (IsReadOnly)
                {
                    throw new NotSupportedException("The collection is readonly now.");
                }

                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                // Placing a page where it already is does nothing, and placing it anywhere else it
                // already sits throws. For pages [A, B], setting [0] to B throws. A new page named
                // like A may replace A at 0, but a new page named like B may not.
                int itemIndex = m_PageList.IndexOf(value);
                if (itemIndex == index)
                {
                    return;
                }
                else if (itemIndex != -1)
                {
                    throw new ArgumentException("The value already exists in the other location of the collection.", "value");
                }

                WorkflowPage item;
                if (m_PageDictionary.TryGetValue(value.Name, out item))
                {
                    int indexWithSameName = m_PageList.IndexOf(item);
                    if (indexWithSameName != index)
                    {
                        throw new ArgumentException("The page with the specified name already exists in the other location of the collection.", "value");
                    }
                }

                // The old page's name is removed before the new one is added, so replacing A with
                // a page of the same name keeps one dictionary entry.
                m_PageDictionary.Remove(m_PageList[index].Name);
                m_PageList[index] = value;
                m_PageDictionary[value.Name] = value;
            }
        }

        public WorkflowPage this[String name]
        {
            get
            {
                WorkflowPage page = null;
                // An unknown name gives null instead of throwing; a null name throws
                // ArgumentNullException from the dictionary.
                m_PageDictionary.TryGetValue(name, out page);

                return page;
            }
        }

        #endregion
    }
}
