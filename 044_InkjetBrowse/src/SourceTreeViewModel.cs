/*
 * Builds a folder tree over a MediaCenter. A private dummy root holds the media center's source
 * folders as its children, and FirstGeneration exposes those children. Changing
 * BrowseMediaTypeSource writes the new value to the media center and then replaces the dummy root,
 * so the first generation is reloaded. LoadFolder walks down from a given item along a path's
 * folder hierarchy. It expands each matching item and makes the deepest match the SelectedItem,
 * which raises a property change.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using Inkjet.Core.Media;
using Inkjet.Core;

namespace Inkjet.Browse
{
    /// <summary>
    /// For connect tree view and the media center.
    /// </summary>
    internal class SourceTreeViewModel : ObservableObject
    {
        /// <summary>
        /// Shared with the dummy root; the BrowseMediaTypeSource setter also writes its
        /// SourceMedia.
        /// </summary>
        private readonly MediaCenter m_MediaCenter;
        // This is the all root MediaFolderTreeItemModel.
        private FolderTreeViewItemModel m_DummyRoot;
        
        private SourceMediaType m_BrowseMediaTypeSource;
        private FolderTreeViewItemModel m_SelectedItem;

        internal SourceTreeViewModel(MediaCenter mediaCenter)
        {
            m_MediaCenter = mediaCenter;
            m_DummyRoot = new DummyFolderTreeViewModel(mediaCenter);
        }

        /// <summary>
        /// the root node of the tree.
        /// </summary>
        internal FolderTreeViewItemModel Root
        {
            get { return m_DummyRoot; }
        }

        public ObservableCollection<TreeViewItemModel> FirstGeneration
        {
            get
            {
                return m_DummyRoot.Children;
            }
        }

        public SourceMediaType BrowseMediaTypeSource
        {
            get
            {
                return m_BrowseMediaTypeSource;
            }
            set
            {
                if (m_BrowseMediaTypeSource != value)
                {
                    m_BrowseMediaTypeSource = value;
                    m_MediaCenter.SourceMedia = value;
                    //reload the media types and sources.
                    m_DummyRoot = new DummyFolderTreeViewModel(m_MediaCenter);
                    m_DummyRoot.Refresh();
                }
            }
        }

        public FolderTreeViewItemModel SelectedItem
        {
            get { return m_SelectedItem; }
            set
            {
                // Assigning the item that is already selected raises no PropertyChanged
                // notification.
                if (m_SelectedItem != value)
                {
                    m_SelectedItem = value;
                    RaisePropertyChanged("SelectedItem");
                }
            }
        }
        /// <summary>
        /// Example: a path resolving to [A, A/B] expands the start item, finds A among its children
        /// and expands it, then finds A/B among A's children and selects it.
        /// </summary>
        internal void LoadFolder(string path, FolderTreeViewItemModel folderTreeViewItemModel)
        {
            MediaFolder mCurFolder = folderTreeViewItemModel.MediaFolder;
            List<MediaFolder> mlistHierarchyFolder = mCurFolder.CreateMediaFolderHierarchyByPath(path);
            // If the hierarchy is null, nothing is expanded and the selection stays as it was.
            if (mlistHierarchyFolder != null)
            {
                //expand itself.
                folderTreeViewItemModel.IsExpanded = true;
                for (int i = 0; i < mlistHierarchyFolder.Count; ++i)
                {
                    // If no child matches at some level, the cursor stays put, and the next
                    // hierarchy folder is searched among the same children.
                    foreach (TreeViewItemModel treeViewItem in folderTreeViewItemModel.Children)
                    {
                        if (treeViewItem is FolderTreeViewItemModel)
                        {
                            FolderTreeViewItemModel ftreeViewItemModel = treeViewItem as FolderTreeViewItemModel;
                            if (ftreeViewItemModel.MediaFolder.Equals(mlistHierarchyFolder[i]))
                            {
                                folderTreeViewItemModel = ftreeViewItemModel;
                                folderTreeViewItemModel.IsExpanded = true;
                                // The cursor now points to the matched child, so stop scanning the
                                // previous item's children.
                                break;
                            }
                        }
                    }
                }
                // This is the deepest matched item, or the starting item if nothing matched.
                SelectedItem = folderTreeViewItemModel;
            }
        }

        /// <summary>
        /// This is the all root MediaFolderTreeItemModel.
        /// </summary>
        private class DummyFolderTreeViewModel : FolderTreeViewItemModel
        {
            private readonly MediaCenter m_MediaCenter;
            /// <summary>
            /// MediaFolder.Dummy and a null parent make this node the top of the tree, above every
            /// source.
            /// </summary>
            internal DummyFolderTreeViewModel(MediaCenter center)
                : base(MediaFolder.Dummy, null)
            {
                m_MediaCenter = center;
                //expand itself, then expand all sources.
                RefreshChildren();
            }

            protected override void LoadChildren()
            {
                IList<MediaFolder> sources = null;
                // Each source folder becomes a direct child with this dummy as its parent, and
                // these children are what FirstGeneration returns.
                sources = m_MediaCenter.GetSources(true);
                foreach (MediaFolder root in sources)
                {
                    AddChild(new FolderTreeViewItemModel(root, this));
                }
            }
        }
    }
    
}
