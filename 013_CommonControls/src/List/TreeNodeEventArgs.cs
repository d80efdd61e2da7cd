using System;

namespace CommonControls.List
{
    /// <summary>
    /// Data of the TreeList node events: the node concerned.
    /// </summary>
    public class TreeNodeEventArgs : EventArgs
    {
        private readonly TreeNode m_Node;

        public TreeNodeEventArgs(TreeNode node)
        {
            m_Node = node;
        }

        /// <summary>
        /// Gets the node the event is about.
        /// </summary>
        public TreeNode Node
        {
            get { return m_Node; }
        }
    }
}
