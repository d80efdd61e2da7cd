/*
 * Lays out and paints a tree list in a dark style. On each paint it first walks the node tree
 * recursively and computes the node, image, text and expand-mark rectangles for every node. It
 * stores them in a TreeListPresentationInfo kept on the paint arguments, clamps the scroll offset
 * to the laid-out area, and then paints the control's flattened node list in content coordinates.
 * Layout and painting use the same per-level font and the same visibility test, so a node is
 * measured and drawn with one font, and both passes skip it when it or an ancestor is hidden or
 * collapsed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Drawing.Text;
using CommonControls.Properties;
using CommonControls.Utility;

namespace CommonControls.List
{
    internal class BlackFadeTreeListDrawer : IControlDrawer
    {
        private const int UnderlineWidth = 1;
        /// <summary>
        /// Used only to trim the height of the scrollable area in ArrangeNodes; the underline
        /// itself is placed by UnderlineWidth alone.
        /// </summary>
        private const int TextUnderlineDistance = 3;
        /// <summary>
        /// Added below every laid-out node, including the last one of each level, both to the
        /// running y and to the returned height.
        /// </summary>
        private const int NodeVerticalDistance = 3;
        private const int NodeContentLeftIndentation = 2;
        /// <summary>
        /// These combine as level * 17 + 15 when node icons are shown and level * 17 + 8 when they
        /// are not, so a level-2 node starts at x = 49 or at x = 42.
        /// </summary>
        private const int NodesLevelIndentation = 17;
        private const int ExpandedMarkIndentation = 15;
        private const int NoMarkIndentation = 8;
        private const int ImageTextDistance = 8;
        private const int ExpandedMarkNodeDistance = 5;

        /// <summary>
        /// Shared by all drawers; ArrangeNode sizes the mark rectangle from these images and
        /// DrawNodes paints the same images into it.
        /// </summary>
        private static readonly Image NodeExpandedMark = Resources.TreeNodeExpandedMark;
        private static readonly Image NodeFoldedMark = Resources.TreeNodeFoldedMark;
        /// <summary>
        /// The same theme color at full and at zero alpha, so the horizontal selection gradient
        /// fades from opaque on the left to transparent on the right.
        /// </summary>
        private static readonly Color SelectionStartColor = Color.FromArgb(255, ColorUtility.ThemeColor);
        private static readonly Color SelectionEndColor = Color.FromArgb(0, ColorUtility.ThemeColor);
        private static readonly Color UnderlineColor = Color.FromArgb(92, 92, 92);
        private static readonly Brush UnderlineBrush = new SolidBrush(UnderlineColor);

        /// <summary>
        /// Throws ArgumentException unless the control is a TreeList. When the arguments carry no
        /// TreeListPresentationInfo yet, a new one is created and stored back, so later paints keep
        /// the same scroll position.
        /// </summary>
        public virtual void Draw(IPresentationSeparated control, PresentationArgs args)
        {
            TreeList treeList = control as TreeList;
            if (treeList == null) throw new ArgumentException("Is not a TreeList", "control");

            TreeListPresentationInfo presentationInfo = args.PresenatationInfo as TreeListPresentationInfo;
            if (presentationInfo == null)
            {
                presentationInfo = new TreeListPresentationInfo();
                args.PresenatationInfo = presentationInfo;
            }

            Graphics graphics = args.Graphics;

            // The order matters: PrepareDrawing translates by the scroll position that
            // ArrangeNodes has just clamped, and DrawNodes reads the node regions that
            // ArrangeNodes has just rebuilt.
            ArrangeNodes(treeList, graphics, presentationInfo);
            PrepareDrawing(treeList, graphics, presentationInfo);
            DrawNodes(treeList, graphics, presentationInfo);
        }

        private static void PrepareDrawing(TreeList treeList, Graphics graphics, TreeListPresentationInfo presentationInfo)
        {
            // The clip is set before the translation, so it stays in control coordinates while
            // everything drawn afterwards is shifted by the scroll offset.
            graphics.SetClip(treeList.ClientRectangle);
            graphics.TranslateTransform(-presentationInfo.ScrollPosition.X,
                                        -presentationInfo.ScrollPosition.Y);
            graphics.InterpolationMode = InterpolationMode.HighQualityBilinear;
            graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
        }

        //从最外层节点遍历所有节点，计算节点布局
        private static void ArrangeNodes(TreeList treeList, Graphics graphics, TreeListPresentationInfo presentationInfo)
        {
            // Regions are rebuilt from scratch on every paint, so nodes that have been removed
            // leave no stale entries.
            presentationInfo.TreeNodeRegions.Clear();
            Size size = ArrangeNodes(treeList, treeList.Nodes, 0, treeList.TopMargin, graphics, presentationInfo);
            // The recursive pass starts at y = TopMargin but returns only the height of the nodes,
            // so both margins are added here.
            size.Height += treeList.TopMargin + treeList.BottomMargin;

            // Each node rectangle is stretched to the right edge of the content or of the client
            // area, whichever is wider. For example, with content 180 wide, a client area 250 wide
            // and a node at x = 49, the node's width becomes 201.
            int layoutWidth = Math.Max(size.Width, treeList.ClientRectangle.Width);

            foreach (var info in presentationInfo.TreeNodeRegions.Values)
            {
                info.NodeRectangle.Width = layoutWidth - info.NodeRectangle.Left;
            }

            var areaRectangle = new Rectangle(0, 0, size.Width, size.Height - TextUnderlineDistance);
            presentationInfo.TreeListArea = areaRectangle;

            var newScrollPos = presentationInfo.ScrollPosition;
            //检查滚动坐标是否有效
            newScrollPos.X = Math.Min(areaRectangle.Width - treeList.ClientRectangle.Width, newScrollPos.X);
            // Max runs after Min, so content smaller than the client area, where Min gives a
            // negative bound, ends at offset 0. For example, an area height of 500, a client
            // height of 300 and a scroll Y of 350 give min(200, 350) = 200.
            newScrollPos.X = Math.Max(0, newScrollPos.X);
            newScrollPos.Y = Math.Min(areaRectangle.Height - treeList.ClientRectangle.Height, newScrollPos.Y);
            newScrollPos.Y = Math.Max(0, newScrollPos.Y);
            presentationInfo.ScrollPosition = newScrollPos;
        }

        /// <summary>
        /// Lays out one sibling level starting at currentY. It returns the rightmost edge,
        /// including indentation, and the total height of the level with all its visible
        /// descendants, so the caller can move its own y past the whole subtree.
        /// </summary>
        private static Size ArrangeNodes(TreeList treeList, IEnumerable<TreeNode> nodes, int level, int currentY,
                                         Graphics graphics, TreeListPresentationInfo presentationInfo)
        {
            int expandedMarkIndentation = level * NodesLevelIndentation + ExpandedMarkIndentation;
            if (!treeList.ShowNodeIcon)
            {
                expandedMarkIndentation = level * NodesLevelIndentation + NoMarkIndentation;
            }
            int maxNodeX = 0;
            int totalNodesHeight = 0;

            Font nodeFont;
            // Must pick the same font as GetNodeTextFont, or drawn text would not match its
            // measured rectangle.
            bool levelFontExists = treeList.LevelTextFont.TryGetValue(level, out nodeFont);
            if (!levelFontExists)
            {
                nodeFont = treeList.Font;
            }

            foreach (var node in nodes)
            {
                var nodeInfo = new TreeNodePresentationInfo();
                nodeInfo.Level = level;

                // Every node in the list gets an entry before the visibility test, hidden ones
                // included; the children of a hidden node are not visited, though.
                presentationInfo.TreeNodeRegions[node] = nodeInfo;

                if (!IsNodeVisible(node)) continue;

                var leftTopPoint = new Point(expandedMarkIndentation, currentY);
                Size nodeSize = ArrangeNode(treeList, node, leftTopPoint, graphics, nodeFont, nodeInfo);

                maxNodeX = Math.Max(maxNodeX, expandedMarkIndentation + nodeSize.Width);
                totalNodesHeight += nodeSize.Height + NodeVerticalDistance;
                currentY += nodeSize.Height + NodeVerticalDistance;

                if (node.ChildNodes.Count == 0) continue;

                // Children are arranged even when this node is collapsed. IsNodeVisible then skips
                // each of them, so a collapsed subtree adds only entries and zero height.
                var childrenSize = ArrangeNodes(treeList, node.ChildNodes, level + 1, currentY, graphics,
                                                presentationInfo);
                totalNodesHeight += childrenSize.Height;
                currentY += childrenSize.Height;

                // The children's width already includes their deeper indentation, so it is
                // compared directly.
                maxNodeX = Math.Max(maxNodeX, childrenSize.Width);
            }

            return new Size(maxNodeX, totalNodesHeight);
        }

        private static Size ArrangeNode(TreeList treeList, TreeNode node, Point leftTopPoint, Graphics graphics,
                                        Font nodeFont, TreeNodePresentationInfo presentationInfo)
        {
            // An empty or null text is measured as "A", so such nodes still get the height of one
            // line.
            string text = string.IsNullOrEmpty(node.Text) ? "A" : node.Text;
            SizeF textSizeInFloat = graphics.MeasureString(text, nodeFont);
            // Adding 0.5 before rounding pushes most fractional sizes up; a width of 40.3 becomes
            // 41.
            Size textSize = new Size((int)Math.Round(textSizeInFloat.Width + 0.5),
                                     (int)Math.Round(textSizeInFloat.Height + 0.5));
            presentationInfo.TextRectangle.Size = textSize;

            //判断是否选中此节点,使用图片
            Image image = treeList.SelectedNode == node ? GetSelectedImage(treeList, node) : GetImage(treeList, node);
            Size imageSize = image != null ? image.Size : Size.Empty;
            presentationInfo.ImageRectangle.Size = imageSize;
            int nodeHeight = Math.Max(imageSize.Height, textSize.Height);
            int nodeWidth = textSize.Width + NodeContentLeftIndentation;
            if (image != null)
            {
                if (treeList.ShowNodeIcon)
                {
                    // The image width counts toward the node width only when icons are shown, yet
                    // the text below is still placed after the image rectangle.
                    nodeWidth += imageSize.Width + ImageTextDistance;
                }
                // Both the image and the text are offset by the image's centering margin. For
                // example, with a 16 px image and 20 px text, nodeHeight is 20 and vMargin is 2.
                int vMargin = (nodeHeight - imageSize.Height) / 2;
                presentationInfo.ImageRectangle.X = leftTopPoint.X + NodeContentLeftIndentation;
                presentationInfo.ImageRectangle.Y = leftTopPoint.Y + vMargin;

                presentationInfo.TextRectangle.X = presentationInfo.ImageRectangle.Right + ImageTextDistance;
                presentationInfo.TextRectangle.Y = leftTopPoint.Y + vMargin;
            }
            else
            {
                presentationInfo.ImageRectangle.Location = Point.Empty;

                presentationInfo.TextRectangle.X = leftTopPoint.X + NodeContentLeftIndentation;
                presentationInfo.TextRectangle.Y = leftTopPoint.Y;
            }

            // The extra 4 px go only into the node rectangle and the returned size, after the
            // image and text have been placed, so a 20 px content row yields a 24 px node.
            nodeHeight += 4;

            presentationInfo.NodeRectangle.Location = leftTopPoint;
            presentationInfo.NodeRectangle.Width = nodeWidth;
            presentationInfo.NodeRectangle.Height = nodeHeight;

            //计算节点Expanded区域
            if ((node.ChildNodes.Count != 0 || node.Expandable) && treeList.ShowExpandIcon)
            {
                Image expandedMarkImage = node.Expanded ? NodeExpandedMark : NodeFoldedMark;
                if (expandedMarkImage != null)
                {
                    presentationInfo.ExpandedMarkRectangle.Size = expandedMarkImage.Size;
                    if (treeList.ShowExpandIcon)
                    {
                        // The mark sits to the left of the node's origin. With the node at x = 49
                        // and a mark 9 px wide, the mark starts at 49 - 5 - 9 = 35.
                        presentationInfo.ExpandedMarkRectangle.X = leftTopPoint.X - ExpandedMarkNodeDistance - expandedMarkImage.Width;
                    }
                    else
                    {
                      presentationInfo.ExpandedMarkRectangle.X = leftTopPoint.X;
                    }
                    // The mark is centered in the node height, including the extra 4 px.
                    presentationInfo.ExpandedMarkRectangle.Y = leftTopPoint.Y +
                                                               (nodeHeight - expandedMarkImage.Height) / 2;
                }
            }
            else
            {
                presentationInfo.ExpandedMarkRectangle = Rectangle.Empty;
            }
            return new Size(nodeWidth, nodeHeight);
        }

        //绘制节点
        private void DrawNodes(TreeList treeList, Graphics graphics, TreeListPresentationInfo presentationInfo)
        {
            IList<TreeNode> flatNodeList = treeList.FlatNodeList;
            Rectangle clientRectangle = treeList.ClientRectangle;
            // Shifting the client rectangle by the scroll offset puts it in the same content
            // coordinates as the node rectangles.
            clientRectangle.X += presentationInfo.ScrollPosition.X;
            clientRectangle.Y += presentationInfo.ScrollPosition.Y;
            int areaWidth = Math.Max(presentationInfo.TreeListArea.Width, clientRectangle.Width);
            Brush foreBrush = new SolidBrush(treeList.ForeColor);
            Brush selectedBrush = new SolidBrush(treeList.SelectedTextColor);

            for (int index = 0; index < flatNodeList.Count; index++ )
            {
                var node = flatNodeList[index];
                if (!IsNodeVisible(node)) continue;
                TreeNodePresentationInfo info = presentationInfo.TreeNodeRegions[node];
                // A node is skipped only when it lies wholly above or wholly below the visible
                // band; nodes that are partly visible are still drawn.
                bool isAbove = info.NodeRectangle.Top < clientRectangle.Top &&
                               info.NodeRectangle.Bottom < clientRectangle.Top;
                bool isBelow = info.NodeRectangle.Top > clientRectangle.Bottom &&
                               info.NodeRectangle.Bottom > clientRectangle.Bottom;
                if (isAbove || isBelow) continue;

                bool selected = node == treeList.SelectedNode;

                if (selected)
                {
                    // The gradient spans the node rectangle, or the full client width from x = 0
                    // in full-row mode, so the fade ends at that rectangle's right edge.
                    Rectangle gradientRectangle = new Rectangle(info.NodeRectangle.X, info.NodeRectangle.Y, info.NodeRectangle.Width + 1, info.NodeRectangle.Height);
                    if (treeList.ShowFullRowBackground)
                    {
                        gradientRectangle = new Rectangle(0, info.NodeRectangle.Y,treeList.ClientRectangle.Width, info.NodeRectangle.Height);
                    }
                    Brush selectionBrush = new LinearGradientBrush(gradientRectangle,
                                                                   SelectionStartColor, SelectionEndColor,
                                                                   LinearGradientMode.Horizontal);
                    Rectangle selectionRect = info.NodeRectangle;
                    if (treeList.ShowFullRowBackground)
                    {
                        selectionRect.X = 0;
                        selectionRect.Width = treeList.ClientRectangle.Width;
                    }
                    // The fill starts 2 px above the node and is 2 px taller, so its bottom stays
                    // on the node's bottom edge.
                    selectionRect.Y -= 2;
                    selectionRect.Height += 2;
                    graphics.FillRectangle(selectionBrush, selectionRect);
                }

                // Text
                Font font = GetNodeTextFont(treeList, info.Level);
                Brush brush = selected ? selectedBrush : foreBrush;
                graphics.DrawString(node.Text, font, brush, info.TextRectangle);

                // Icon
                Image image = selected ? GetSelectedImage(treeList, node) : GetImage(treeList, node);
                // The image rectangle is laid out whatever ShowNodeIcon is set to, but the icon is
                // painted only when it is true.
                if (image != null && treeList.ShowNodeIcon)
                {
                    graphics.DrawImage(image, info.ImageRectangle);
                }

                // ExpandMark
                if ((node.ChildNodes.Count != 0 || node.Expandable) && treeList.ShowExpandIcon)
                {
                    Image expandedImage = node.Expanded ? NodeExpandedMark : NodeFoldedMark;

                    if (expandedImage != null) graphics.DrawImage(expandedImage, info.ExpandedMarkRectangle);
                }

                // Underline

                int left = info.NodeRectangle.Left;
                // The separator starts at the smaller left edge of this node and the next visible
                // node in flat order. For example, a level-2 node at x = 49 followed by a root
                // node at x = 15 gets a line from x = 15.
                TreeNode otherNode = null;
                for (int i = index + 1; i < flatNodeList.Count; i++)
                {
                    if (IsNodeVisible(flatNodeList[i]))
                    {
                        otherNode = flatNodeList[i];
                        break;
                    }
                }
                if (otherNode != null)
                {
                    TreeNodePresentationInfo otherInfo = presentationInfo.TreeNodeRegions[otherNode];
                    left = Math.Min(left,otherInfo.NodeRectangle.Left);
                }
                if (treeList.ShowSeparatLine)
                {
                    // The line lies on the bottom 1 px row of the node and runs to the wider of
                    // the content width and the client width.
                    Rectangle underlineRectangle = new Rectangle(left,
                                            info.NodeRectangle.Bottom - UnderlineWidth,
                                            areaWidth - left,
                                            UnderlineWidth);
                    graphics.FillRectangle(UnderlineBrush, underlineRectangle);
                }
            }
        }

        /// <summary>
        /// Builds a depth-first, pre-order list with an explicit stack. For roots A and B, where A
        /// has children A1 and A2, the result is A, A1, A2, B.
        /// </summary>
        private static List<TreeNode> GetFlatNodeList(IList<TreeNode> nodeCollection)
        {
            var list = new List<TreeNode>(nodeCollection.Count);
            var stack = new Stack<TreeNode>();
            // Pushing in reverse order makes the stack pop the siblings in their original order.
            for (int i = nodeCollection.Count - 1; i >= 0; i--)
            {
                stack.Push(nodeCollection[i]);
            }

            while (stack.Count != 0)
            {
                var node = stack.Pop();
                list.Add(node);

                IList<TreeNode> childCollection = node.ChildNodes;
                for (int i = childCollection.Count - 1; i >= 0; i--)
                {
                    stack.Push(childCollection[i]);
                }
            }

            return list;
        }

        //初始时由于没有计算好布局而不能判断节点失是否已经隐藏
        private static bool IsNodeVisible(TreeNode node)
        {
            // A node counts as visible only if it is itself visible and every ancestor is both
            // visible and expanded.
            if (!node.Visible) return false;
            while(node.Parent != null)
            {
                if (!node.Parent.Visible || !node.Parent.Expanded) return false;
                node = node.Parent;
            }
            return true;
        }

        private static Font GetNodeTextFont(TreeList treeList, int nodeLevel)
        {
            if (!treeList.LevelTextFont.ContainsKey(nodeLevel)) return treeList.Font;
            return treeList.LevelTextFont[nodeLevel];
        }


        /// <summary>
        /// A valid ImageIndex takes precedence over ImageKey; an index that is out of range falls
        /// through to the key lookup, and a null key gives no image.
        /// </summary>
        private static Image GetImage(TreeList treeList, TreeNode node)
        {
            if (treeList.ImageList == null) return null;
            int index = node.ImageIndex;
            string key = node.ImageKey;
            ImageList.ImageCollection coll = treeList.ImageList.Images;
            if (index >= 0 && index < coll.Count) return coll[index];
            if (key == null) return null;
            return coll[key];
        }

        private static Image GetSelectedImage(TreeList treeList, TreeNode node)
        {
            if (treeList.SelectedImageList == null) return null;
            int index = node.SelectedImageIndex;
            string key = node.SelectedImageKey;
            ImageList.ImageCollection coll = treeList.SelectedImageList.Images;
            if (index >= 0 && index < coll.Count) return coll[index];
            // With no selected key, the selected image falls back to the normal image. There is no
            // such fallback when SelectedImageList itself is null.
            if (key == null) return GetImage(treeList, node);
            return coll[key];
        }

    }
}
