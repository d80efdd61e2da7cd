/*
 * Base model for tree nodes that load their children lazily. DisplayName, IsExpanded, Expandable,
 * IsSelected and Visible raise change notifications. Each new node starts with one shared
 * placeholder child, so a view can show it as expandable before any real children exist. Expanding
 * a node whose only child is still the placeholder clears the list and calls the overridable
 * LoadChildren. Setting IsExpanded to true also expands every ancestor. The On...Changed hooks
 * raise the notification, so an override that skips the base call stops it.
 */
namespace Inkjet.Browse
{
    using System;
    using System.Collections.ObjectModel;
    using Inkjet.Core;
    using Inkjet.Diagnostics;

    internal class TreeViewItemModel : ObservableObject
    {
        private readonly TreeViewItemModel m_Parent;
        private readonly ObservableCollection<TreeViewItemModel> m_Children;
        
        protected string m_DisplayName;
        private bool m_Expanded;
        private bool m_Expandable;
        private bool m_Selected;
        private bool m_Visible = true;

        /// <summary>
        /// A single static placeholder shared by every node and recognized by reference in
        /// IsChildrenLoaded. It is built with the private constructor, so it has no parent and no
        /// children list.
        /// </summary>
        private static readonly TreeViewItemModel Dummy = new TreeViewItemModel();

        protected TreeViewItemModel(TreeViewItemModel parent)
        {
            m_Parent = parent;

            m_Children = new ObservableCollection<TreeViewItemModel>();
            // Seeding with the placeholder makes the node look expandable until its children are
            // loaded.
            m_Children.Add(Dummy);
        }

        private TreeViewItemModel() { }

        public string DisplayName
        {
            get { return m_DisplayName; }
            set
            {
                if (m_DisplayName != value)
                {
                    m_DisplayName = value;
                    this.RaisePropertyChanged("DisplayName");
                }
            }
        }

        internal TreeViewItemModel Parent { get { return m_Parent; } }

        internal ObservableCollection<TreeViewItemModel> Children { get { return m_Children; } }

        internal void AddChild(TreeViewItemModel child)
        {
            // A child that is already present is not added again.
            if (!m_Children.Contains(child))
            {
                m_Children.Add(child);
            }
        }

        internal bool IsChildrenLoaded
        {
            // True unless the list is exactly the single placeholder. An empty list after loading,
            // such as a folder with no subfolders, counts as loaded and is not reloaded on the
            // next expansion.
            get { return (m_Children.Count != 1 || m_Children[0] != Dummy); }
        }

        public bool IsExpanded
        {
            get { return m_Expanded; }
            set
            {
                if (value != m_Expanded)
                {
                    m_Expanded = value;
                    this.OnIsExpandedChanged();
                }

                // Expand all the way up to the root.
                if (m_Expanded && m_Parent != null)
                {
                    m_Parent.IsExpanded = true;
                }

                // Lazy load the child items, if necessary.
                if (m_Expanded && !this.IsChildrenLoaded)
                {
                    this.RefreshChildren();
                }
            }
        }

        protected virtual void OnIsExpandedChanged()
        {
            this.RaisePropertyChanged("IsExpanded");
        }

        public bool Expandable
        {
            get { return m_Expandable; }
            set
            {
                if (value != m_Expandable)
                {
                    m_Expandable = value;
                    this.OnExpandableChanged();
                }
            }
        }

        protected virtual void OnExpandableChanged()
        {
            this.RaisePropertyChanged("Expandable");
        }

        public bool IsSelected
        {
            get { return m_Selected; }
            set
            {
                if (value != m_Selected)
                {
                    m_Selected = value;
                    this.OnIsSelectedChanged();
                }
            }
        }

        protected virtual void OnIsSelectedChanged()
        {
            this.RaisePropertyChanged("IsSelected");
        }

        public bool Visible
        {
            get { return m_Visible; }
            set
            {
                if (value != m_Visible)
                {
                    m_Visible = value;

                    this.OnVisibleChanged();
                }
            }
        }

        protected virtual void OnVisibleChanged()
        {
            this.RaisePropertyChanged("Visible");
        }

        /// <summary>
        /// Clearing first removes the placeholder and any earlier nodes, so LoadChildren always
        /// starts from an empty list.
        /// </summary>
        protected void RefreshChildren()
        {
            this.OnLoadChildren();
            this.LoadChildren();
        }

        private void OnLoadChildren()
        {
            m_Children.Clear();
        }

        protected virtual void LoadChildren()
        {
        }

        /// <summary>
        /// Reloads the children even when the node is collapsed or has never been expanded.
        /// </summary>
        public void Refresh()
        {
            this.RefreshChildren();
        }
    }
}
