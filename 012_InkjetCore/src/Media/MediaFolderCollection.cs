/*
 * Holds the child folders of one MediaFolder in an ordered list. Each folder that enters through
 * Add, AddRange, InsertAfter or InsertAt gets that owner as its Parent. Reads, enumeration and
 * removal pass straight to the list, and Remove and Clear leave a removed folder's Parent as it
 * was.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Inkjet.Core.Media
{
    public sealed class MediaFolderCollection : System.Collections.Generic.ICollection<MediaFolder>
    {
        private readonly System.Collections.Generic.List<MediaFolder> m_SubFolders = new List<MediaFolder>(20);


        #region ctor
 
        public MediaFolderCollection(MediaFolder parentFolder)
        {
            ParentFolder = parentFolder;
        }

        #endregion

        #region 公共属性

        public MediaFolder ParentFolder { get; private set; }

        #endregion

        #region ICollection<MediaFolder>成员

        public IEnumerator<MediaFolder> GetEnumerator()
        {
            return m_SubFolders.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return m_SubFolders.GetEnumerator();
        }

        public void Add(MediaFolder item)
        {
            item.Parent = ParentFolder;
            m_SubFolders.Add(item);
        }

        public void Clear()
        {
            m_SubFolders.Clear();
        }

        public bool Contains(MediaFolder item)
        {
            return m_SubFolders.Contains(item);
        }

        public void CopyTo(MediaFolder[] array, int arrayIndex)
        {
            m_SubFolders.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return m_SubFolders.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool Remove(MediaFolder item)
        {
            return m_SubFolders.Remove(item);
        }

        #endregion

        /// <summary>
        /// Every folder gets its Parent before the sequence is appended, in enumeration order.
        /// </summary>
        public void AddRange(IEnumerable<MediaFolder> sourceFolders)
        {
            foreach (var mediaFolder in sourceFolders)
            {
                mediaFolder.Parent = this.ParentFolder;
            }
            m_SubFolders.AddRange(sourceFolders);
        }

        public void InsertAfter(MediaFolder afterFolder, MediaFolder folder)
        {
            folder.Parent = ParentFolder;
            // If afterFolder is not in the list, IndexOf returns -1, so index becomes 0 and the
            // folder goes to the front. For [A, B] with afterFolder A, index becomes 1, which
            // gives [A, folder, B].
            int index = m_SubFolders.IndexOf(afterFolder);
            ++index;
            m_SubFolders.Insert(index, folder);
        }

        /// <summary>
        /// index must lie from 0 to Count, or List.Insert throws ArgumentOutOfRangeException after
        /// Parent has already been set.
        /// </summary>
        public void InsertAt(int index, MediaFolder folder)
        {
            folder.Parent = ParentFolder;
            m_SubFolders.Insert(index, folder);
        }

        public MediaFolder this[int index]
        {
            get { return m_SubFolders[index]; }
        }
    }
}
