/*
 * Tree node model for a media folder. The node's display name is taken from the folder's Name.
 * Selecting the node asks the shared static browser to browse that folder. The first expansion
 * reaches LoadChildren through the base class, and LoadChildren adds one child node for each
 * subfolder when RefreshSubFolders returns true.
 */
namespace Inkjet.Browse
{
    using System;
    using Inkjet.Core.Media;

    internal class FolderTreeViewItemModel : TreeViewItemModel
    {
        readonly MediaFolder m_MediaFolder;
        /// <summary>
        /// This field is static, so every folder node shares it. While it is null, a selection
        /// change only raises the base IsSelected notification.
        /// </summary>
        internal static IBrowseService InternalBrowser = null;

        private void InitializeIcon()
        {
            
        }

        internal FolderTreeViewItemModel(MediaFolder folder, FolderTreeViewItemModel parent)
            : base((TreeViewItemModel)parent)
        {
            if (folder == null)
            {
                throw new ArgumentNullException();
            }

            m_MediaFolder = folder;
            this.DisplayName = m_MediaFolder.Name;

            this.InitializeIcon();
        }

        internal MediaFolder MediaFolder { get { return m_MediaFolder; } }
        
        protected override void OnIsSelectedChanged()
        {
            base.OnIsSelectedChanged();
            // Browsing happens only when a node becomes selected, not when it is deselected. The
            // base call comes first, so the notification is raised before browsing.
            if (this.IsSelected && InternalBrowser != null)
            {
                InternalBrowser.BrowseFolder(this.MediaFolder);
            }
        }

        protected override void LoadChildren()
        {
            // The base class clears the children before calling this. If RefreshSubFolders returns
            // false, the node is left with no children and still counts as loaded.
            if (m_MediaFolder.RefreshSubFolders())
            {
                foreach (MediaFolder subFolder in m_MediaFolder.SubFolders)
                {
                    this.AddChild(new FolderTreeViewItemModel(subFolder, this));
                }
            }
        }
    }
}
