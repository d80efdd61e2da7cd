/*
 * Holds the tree list's layout state between paints: the rectangles of each node, the extent of
 * the laid-out area and the current scroll offset.
 */
using System.Collections.Generic;
using System.Drawing;

namespace CommonControls.List
{
    internal class TreeListPresentationInfo : IControlPresentationInfo
    {
        private readonly Dictionary<TreeNode, TreeNodePresentationInfo> m_TreeNodeRegions = new Dictionary<TreeNode, TreeNodePresentationInfo>();

        public Dictionary<TreeNode, TreeNodePresentationInfo> TreeNodeRegions
        {
            get { return this.m_TreeNodeRegions; }
        }

        /// <summary>
        /// The area height excludes the margins minus TextUnderlineDistance; it bounds scrolling.
        /// </summary>
        public Rectangle TreeListArea;

        private Point m_ScrollPosition;

        public Point ScrollPosition
        {
            get { return this.m_ScrollPosition; }
            set { this.m_ScrollPosition = value; }
        }
    }
}
