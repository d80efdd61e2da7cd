/*
 * Holds the data for one node of a TreeList: its name, text, tag, images, expansion state,
 * visibility and child nodes. Each property setter returns early when the value is unchanged;
 * otherwise it stores the value and, if the node has an owner, tells the owning TreeList through
 * OnNodeUpdated. Expansion is the exception: the owner is told both before and after the change.
 * The image index and image key exclude each other, so setting one resets the other. A node built
 * through the public constructor has no owner, and its changes reach no list until Owner is set
 * internally.
 */
using System;
using System.Collections.Generic;

namespace CommonControls.List
{
    public class TreeNode
    {
        private readonly string m_Name;
        private string m_Text;
        private object m_Tag;
        private bool m_Expandable;
        private bool m_Expanded;
        /// <summary>
        /// -1 marks "no image index"; ImageKey's setter restores this value when a key is chosen.
        /// </summary>
        private int m_ImageIndex = -1;
        private string m_ImageKey;
        private int m_SelectedImageIndex = -1;
        private string m_SelectedImageKey;
        private bool m_Visible = true;
        /// <summary>
        /// Null for nodes made with the public constructor, in which case every setter skips its
        /// owner notification.
        /// </summary>
        private TreeList m_Owner;
        private TreeNode m_Parent;
        private readonly TreeNodeCollection m_ChildNodes;
        private int m_Level;

        public TreeNode(string name, string text)
            : this(null, name, text)
        { }

        /// <summary>
        /// Owner is stored before Text is assigned, so with a non-null owner and non-null text the
        /// owner's OnNodeUpdated runs here, before ChildNodes has been created.
        /// </summary>
        internal TreeNode(TreeList owner, string name, string text)
        {
            this.m_Owner = owner;
            m_Name = name;
            this.Text = text;
            m_ChildNodes = new TreeNodeCollection(m_Owner, this);
        }

        public TreeList Owner
        {
            get { return m_Owner; }
            // Forwards the new owner to the child collection, which otherwise keeps the owner it
            // was given at construction.
            internal set
            {
                if (m_Owner == value) { return; }
                m_Owner = value;
                ChildNodes.Owner = value;
            }
        }
        public TreeNode Parent
        {
            get { return m_Parent; }
            internal set
            {
                if (m_Parent == value) { return; }
                m_Parent = value;
            }
        }
        public string Name { get { return m_Name; } }
        public string Text
        {
            get { return m_Text; }
            set
            {
                if (m_Text == value) { return; }
                m_Text = value;
                if(m_Owner != null) m_Owner.OnNodeUpdated(this);
            }
        }

        public object Tag
        {
            get { return m_Tag; }
            set { m_Tag = value; }
        }

        public TreeNodeCollection ChildNodes
        {
            get { return m_ChildNodes; }
        }

        public bool Expandable
        {
            get { return m_Expandable; }
            set
            {
                if (m_Expandable == value) { return; }
                m_Expandable = value;
                // Only a node without children notifies the owner; with children the new value is
                // stored silently.
                if (ChildNodes.Count == 0 && m_Owner != null) { m_Owner.OnNodeUpdated(this); }
            }
        }

        public bool Expanded
        {
            get { return m_Expanded; }
            set
            {
                if (m_Expanded == value) { return; }
                // OnNodeExpandedChanging runs while m_Expanded still holds the old value and
                // OnNodeExpandedChanged after the store, so going from false to true the owner
                // sees false, then true.
                if (m_Owner != null) { m_Owner.OnNodeExpandedChanging(this); }
                m_Expanded = value;
                if (m_Owner != null) { m_Owner.OnNodeExpandedChanged(this); }
            }
        }

        public int ImageIndex
        {
            get { return m_ImageIndex; }
            set
            {
                if (m_ImageIndex == value) { return; }
                m_ImageIndex = value;
                // Clearing the key keeps index and key from both being set at once.
                m_ImageKey = null;
                if (m_Owner != null) { m_Owner.OnNodeUpdated(this); }
            }
        }
        public string ImageKey
        {
            get { return m_ImageKey; }
            set
            {
                if (m_ImageKey == value) { return; }
                m_ImageKey = value;
                // Choosing a key resets the index to -1, mirroring ImageIndex.
                m_ImageIndex = -1;
                if (m_Owner != null) { m_Owner.OnNodeUpdated(this); }
            }
        }

        public int SelectedImageIndex
        {
            get { return m_SelectedImageIndex; }
            set
            {
                if (m_SelectedImageIndex == value) { return; }
                m_SelectedImageIndex = value;
                // Same exclusion as ImageIndex and ImageKey, applied to the selected-state image.
                m_SelectedImageKey = null;
                if (Owner != null) { Owner.OnNodeUpdated(this); }
            }
        }
        public string SelectedImageKey
        {
            get { return m_SelectedImageKey; }
            set
            {
                if (m_SelectedImageKey == value) { return; }
                m_SelectedImageKey = value;
                m_SelectedImageIndex = -1;
                if (m_Owner != null) { m_Owner.OnNodeUpdated(this); }
            }
        }
        public bool Visible
        {
            get { return m_Visible; }
            set
            {
                if (m_Visible == value) { return; }
                m_Visible = value;
                if (m_Owner != null) { m_Owner.OnNodeUpdated(this); }
            }
        }

        public int Level
        {
            get { return m_Level; }
            set { m_Level = value; }
        }

        public override string ToString()
        {
            // For name "n1" and text "Root" this yields "TreeNode Name: n1 Text: Root".
            return String.Format("TreeNode Name: {0} Text: {1}", Name, Text);
        }


    }
}
