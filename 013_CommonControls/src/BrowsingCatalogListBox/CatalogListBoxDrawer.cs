/*
 * Lays out and paints a two-level list made of catalog headers and their entry rows. Draw first
 * makes sure the args carry a CatalogListBoxPresentationInfo. ArrangeItems then walks every
 * visible catalog and, for expanded ones, every visible entry, stacking rectangles from top to
 * bottom. It stores them in the info's region dictionaries, along with the total view height and a
 * clamped scroll position. DrawItems walks the same items in the same order, shifts the canvas by
 * the scroll position and paints only items whose stored rectangle meets the clip area. The two
 * passes share state only through the presentation info, so arranging must come before drawing on
 * each call.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CommonControls.Utility;

namespace CommonControls.BrowsingCatalogListBox
{
    class CatalogListBoxDrawer : CommonControls.IControlDrawer
    {
        #region IControlDrawer Members

        /// <summary>
        /// Throws ArgumentException when the control is not a CatalogListBox; otherwise the whole
        /// layout is recomputed from scratch on every call before anything is painted.
        /// </summary>
        public void Draw(CommonControls.IPresentationSeparated control, CommonControls.PresentationArgs args)
        {
            CatalogListBox catalogListBox = control as CatalogListBox;
            if (catalogListBox == null)
            {
                throw new ArgumentException("Is not a CatalogListBox", "control");
            }

            CatalogListBoxPresentationInfo catalogListBoxPresentationInfo = args.PresenatationInfo as CatalogListBoxPresentationInfo;
            if (catalogListBoxPresentationInfo == null)
            {
                // A missing or foreign info object is replaced on args itself. ArrangeItems and
                // DrawItems read the info from args, not from the local variable, which stays null
                // here.
                args.PresenatationInfo = new CatalogListBoxPresentationInfo();
            }

            //计算出每一个Item的范围
            ArrangeItems(catalogListBox, args);

            //绘制列表中所有未被折叠的CatalogItem和EntryItem
            //绘制CatalogItem中心的图片和文字
            DrawItems(catalogListBox, args);

            return;
        }

        /// <summary>
        /// 确定catalogListBox中全部的可见的CatalogItem和EntryItem的范围，同时
        /// 计算出整个catalogListBox上面全部Item的总空间的大小:Height、Width
        /// 将计算后的数据保存回CatalogListBoxPresentationInfo
        /// </summary>
        /// <param name="catalogListBox"></param>
        /// <param name="args"></param>
        private void ArrangeItems(CatalogListBox catalogListBox, PresentationArgs args)
        {
            // Relies on Draw having placed a CatalogListBoxPresentationInfo in args. Regions from
            // the previous paint are cleared so items that became hidden or collapsed leave no
            // stale rectangles.
            CatalogListBoxPresentationInfo catalogListBoxPresentationInfo = args.PresenatationInfo as CatalogListBoxPresentationInfo;

            //1.1 必要的清空
            catalogListBoxPresentationInfo.CatalogItemRegions.Clear();
            catalogListBoxPresentationInfo.EntryItemRegions.Clear();

            //1.2 预先取值
            int catalogItemHeightHasImage = GetCatalogItemHeight(args.Graphics, catalogListBox, true);
            int catalogItemHeightHasNotImage = GetCatalogItemHeight(args.Graphics, catalogListBox, false);

            int entryItemHeightHasImage = GetEntryItemHeight(args.Graphics, catalogListBox, true);
            int entryItemHeightHasNotImage = GetEntryItemHeight(args.Graphics, catalogListBox, false);

            Image selectionMark = catalogListBox.EntryItemSelectionMark;
            // Size.Empty is used when no mark is set; entry layout only reads this size when the
            // mark exists.
            Size selectionMarkSize = selectionMark != null ? selectionMark.Size : Size.Empty;

            //1.3 定义常用变量
            int startLeft;
            int currentClientY;

            //2.1 开始定位: Y轴方式定位
            startLeft = 0;
            // Worked example: TopMargin 5, one visible expanded catalog of height 20,
            // catalog-to-entry gap 4, two entries of height 16 with gap 2, catalog gap 6 and
            // BottomMargin 5. The catalog sits at 5, the entries at 29 and 47, and Y ends at 65.
            // Minus 2 gives 63, plus 6 gives 69, and the final minus 6 and plus 5 give a view
            // height of 68.
            currentClientY = catalogListBox.TopMargin;

            foreach (CatalogItem catalogItem in catalogListBox.Catalogs)
            {
                //1.ok 绘制当前CatalogItem
                if (catalogItem.Visible == true)
                {
                    #region Catalog Item

                    CatalogItemRegion catalogItemRegion = new CatalogItemRegion();
                    catalogItemRegion.ItemRectangle.X = startLeft;
                    catalogItemRegion.ItemRectangle.Y = currentClientY;
                    // Every row starts at X 0 and spans the full client width; contents are placed
                    // horizontally by indents in the component methods.
                    catalogItemRegion.ItemRectangle.Width = catalogListBox.ClientSize.Width;
                    //绘制该Catalog使用的高度依赖与是否有图片
                    if (catalogItem.ImageIndex != -1 || catalogItem.ImageKey != null)
                    {
                        catalogItemRegion.ItemRectangle.Height = catalogItemHeightHasImage;
                    }
                    else
                    {
                        catalogItemRegion.ItemRectangle.Height = catalogItemHeightHasNotImage;
                    }
                    // Keyed by the item object itself. DrawItems looks the region up with the same
                    // item, so every visible catalog must get an entry here.
                    catalogListBoxPresentationInfo.CatalogItemRegions[catalogItem] = catalogItemRegion;

                    // Must run after ItemRectangle is complete, because the image, text and mark
                    // rectangles are derived from it.
                    this.ArrangeCatalogItemComponents(catalogListBox, catalogItem, catalogItemRegion);

                    currentClientY += catalogItemRegion.ItemRectangle.Height;

                    #endregion

                    //1.ok, CatalogItem has been drawed
                    if (catalogItem.Expanded == true && catalogItem.Entries.Count > 0)
                    {
                        //增加CatalogItem向它下面`Entry`排放的间距
                        currentClientY += catalogListBox.DistanceBetweenCatalogAndEntryItems;

                        #region 绘制它的Entries

                        bool anyEntryDrawed = false;
                        foreach (EntryItem entryItem in catalogItem.Entries)
                        {
                            //如果当前Entry是没有被折叠的，就开始绘制它
                            if (entryItem.Visible == true)
                            {
                                anyEntryDrawed = true;

                                EntryItemRegion entryItemRegion = new EntryItemRegion();
                                entryItemRegion.ItemRectangle.X = startLeft;
                                entryItemRegion.ItemRectangle.Y = currentClientY;
                                entryItemRegion.ItemRectangle.Width = catalogListBox.ClientSize.Width;
                                //如果该Entry含有image
                                if (entryItem.ImageIndex != -1 || entryItem.ImageKey != null)
                                {
                                    entryItemRegion.ItemRectangle.Height = entryItemHeightHasImage;
                                }
                                else
                                {
                                    entryItemRegion.ItemRectangle.Height = entryItemHeightHasNotImage;
                                }
                                catalogListBoxPresentationInfo.EntryItemRegions[entryItem] = entryItemRegion;

                                this.ArrangeEntryItemComponents(catalogListBox, entryItem, entryItemRegion, selectionMarkSize);

                                // Each entry adds its height plus the gap between entries; the
                                // trailing gap after the last visible entry is removed below.
                                currentClientY += entryItemRegion.ItemRectangle.Height + catalogListBox.DistanceBetweenEntryItems;
                            }
                        }

                        //如果CatalogItem下面根本没有Entry绘制，它下面需要减去
                        //添加给它的预留。
                        //如果绘制了Entry，Entry的数量多于1应该去除Entry之间
                        //的预留间距。
                        if (anyEntryDrawed == false)
                        {
                            // When every entry was hidden, the catalog-to-entry gap added above is
                            // taken back, so the catalog occupies the same height as a collapsed
                            // one.
                            currentClientY -= catalogListBox.DistanceBetweenCatalogAndEntryItems;
                        }
                        else
                        {
                            // This subtraction runs only when an entry was visible. It removes the
                            // gap added after the last entry.
                            currentClientY -= catalogListBox.DistanceBetweenEntryItems;
                        }
                        #endregion
                    }

                    // The catalog gap is added after every visible catalog, and the last one is
                    // removed after the loop. With no visible catalogs the height becomes
                    // TopMargin minus this gap plus BottomMargin.
                    currentClientY += catalogListBox.DistanceBetweenCatalogs;
                }//end if
            }//end for each

            //2.2 去除最后留下的空间，没有意义
            currentClientY -= catalogListBox.DistanceBetweenCatalogs;

            //2.3 加上底部的空白空间
            currentClientY = currentClientY + catalogListBox.BottomMargin;

            //2.4z最终计算出整个catalogListBox画面的区域
            catalogListBoxPresentationInfo.ViewAreaSize = new Size(0, currentClientY);

            // Clamps the scroll offset to the range from 0 to the view height minus the control's
            // Height. For example, a view of 68 and Height 50 allow at most 18, so a stored 30
            // becomes 18; a view shorter than the control forces 0. Only the vertical offset is
            // kept, and the width is recorded as 0.
            int maxScrollPos = Math.Max(catalogListBoxPresentationInfo.ViewAreaSize.Height - catalogListBox.Height, 0);
            int newScrollPos = Math.Min(maxScrollPos, catalogListBoxPresentationInfo.ScrollPosition.Y);
            catalogListBoxPresentationInfo.ScrollPosition = new Point(0, newScrollPos);
        }

        /// <summary>
        /// Derives the image, text and mark rectangles from the row rectangle; all X values are
        /// absolute, counted from the row's left edge at 0.
        /// </summary>
        private void ArrangeCatalogItemComponents(CatalogListBox catalogListBox, CatalogItem catalogItem, CatalogItemRegion catalogItemRegion)
        {
            Size catalogItemImageSize = catalogListBox.CatalogItemImageSize;
            Rectangle catalogItemRectangle = catalogItemRegion.ItemRectangle;
            Int32 indentWithImage = catalogListBox.CatalogItemIndent;

            // The image is centred vertically in the row: a row 24 high with an image 16 high
            // gives a top offset of 4. The text then starts after the image plus
            // DistanceBetweenItemAndImage.
            if (catalogItem.ImageIndex != -1 || catalogItem.ImageKey != null)
            {
                //计算image在catalogItem中的范围
                Int32 imageStartTop = catalogItemRectangle.Top + ((catalogItemRectangle.Height - catalogItemImageSize.Height) / 2);
                catalogItemRegion.ImageRectangle = new Rectangle(indentWithImage, imageStartTop, catalogItemImageSize.Width, catalogItemImageSize.Height);

                //计算text在catalogItem中的范围
                indentWithImage += catalogItemImageSize.Width + catalogListBox.DistanceBetweenItemAndImage;
            }
            else
            {
                // Without an image the text starts directly at CatalogItemIndent.
                catalogItemRegion.ImageRectangle = Rectangle.Empty;
            }

            // The text runs from the indent to the row's right edge unless a mark trims it below.
            catalogItemRegion.TextRectangle = new Rectangle(indentWithImage, catalogItemRectangle.Top, catalogItemRectangle.Right - indentWithImage, catalogItemRectangle.Height);

            //anyParticular region of catalogItem
            if (catalogListBox.ShowExpandedFoldedMark == true)
            {
                //处理FoldedMark、ExpandedMark的显示范围
                Point rightTopPoint = new Point(catalogItemRectangle.Right, catalogItemRectangle.Top);

                if (catalogListBox.CatalogItemFoldedMark != null)
                {
                    Point foldMarkOntop = rightTopPoint;
                    // The folded mark's top-left corner is the row's top-right corner shifted by
                    // CatalogItemFoldedMarkOffset, and its size is the mark image's own size.
                    foldMarkOntop.Offset(catalogListBox.CatalogItemFoldedMarkOffset);

                    catalogItemRegion.FoldedMarkRectangle = new Rectangle(foldMarkOntop, catalogListBox.CatalogItemFoldedMark.Size);

                    //当这个item folded时，
                    //如果文本跑到了foldedMark上面，需要将文本移到它的右边
                    if (catalogItem.Expanded == false)
                    {
                        // Only the mark for the current state trims the text. A text start that
                        // falls inside the mark's span is moved one pixel past the mark's right
                        // edge, keeping its width.
                        if (catalogItemRegion.TextRectangle.Left > catalogItemRegion.FoldedMarkRectangle.Left && catalogItemRegion.TextRectangle.Left < catalogItemRegion.FoldedMarkRectangle.Right)
                        {
                            catalogItemRegion.TextRectangle.X = catalogItemRegion.FoldedMarkRectangle.Right + 1;
                        }
                        // Text that starts left of the mark but reaches into it is shortened to
                        // end one pixel before the mark; text at 40 with the mark at 200 gives
                        // width 159.
                        if (catalogItemRegion.TextRectangle.Right > catalogItemRegion.FoldedMarkRectangle.Left && catalogItemRegion.TextRectangle.Left < catalogItemRegion.FoldedMarkRectangle.Left)
                        {
                            catalogItemRegion.TextRectangle.Width = catalogItemRegion.FoldedMarkRectangle.Left - catalogItemRegion.TextRectangle.Left - 1;
                        }
                    }
                }
                if (catalogListBox.CatalogItemExpandedMark != null)
                {
                    Point expandMarkOntop = rightTopPoint;
                    // The expanded mark is placed with the same CatalogItemFoldedMarkOffset, so
                    // both marks share one anchor and differ only in image size.
                    expandMarkOntop.Offset(catalogListBox.CatalogItemFoldedMarkOffset);
                    catalogItemRegion.ExpandedMarkRectangle = new Rectangle(expandMarkOntop, catalogListBox.CatalogItemExpandedMark.Size);
                    //当这个item expanded时，
                    //如果文本跑到了expandedMark上面，需要将文本移到它的右边
                    if (catalogItem.Expanded == true)
                    {
                        if (catalogItemRegion.TextRectangle.Left > catalogItemRegion.ExpandedMarkRectangle.Left && catalogItemRegion.TextRectangle.Left < catalogItemRegion.ExpandedMarkRectangle.Right)
                        {
                            catalogItemRegion.TextRectangle.X = catalogItemRegion.ExpandedMarkRectangle.Right + 1;
                        }
                        if (catalogItemRegion.TextRectangle.Right > catalogItemRegion.ExpandedMarkRectangle.Left && catalogItemRegion.TextRectangle.Left < catalogItemRegion.ExpandedMarkRectangle.Left)
                        {
                            catalogItemRegion.TextRectangle.Width = catalogItemRegion.ExpandedMarkRectangle.Left - catalogItemRegion.TextRectangle.Left - 1;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Entry rows are indented by the catalog indent plus the entry indent; the selection mark
        /// sits in the space left of that indent.
        /// </summary>
        private void ArrangeEntryItemComponents(CatalogListBox catalogListBox, EntryItem entryItem, EntryItemRegion entryItemRegion, Size selectionMarkSize)
        {
            Size entryItemImageSize = catalogListBox.EntryItemImageSize;
            Rectangle entryItemRectangle = entryItemRegion.ItemRectangle;
            Int32 indentWithImage = catalogListBox.CatalogItemIndent + catalogListBox.EntryItemIndent;

            if (entryItem.Selected == true && catalogListBox.ShowSelectionMark == true && catalogListBox.EntryItemSelectionMark != null)
            {
                // The mark ends DistanceBetweenSelectionMarkAndItem pixels before the indent:
                // indent 30, mark width 8 and gap 4 give a left of 18. The >> 1 halves the spare
                // height to centre the mark vertically. The area is set only for selected entries,
                // the same condition under which DrawEntryItem paints it.
                Int32 selectionMarkStartLeft = indentWithImage - selectionMarkSize.Width - catalogListBox.DistanceBetweenSelectionMarkAndItem;
                Int32 selectionMarkStartTop = entryItemRectangle.Top + ((entryItemRectangle.Height - selectionMarkSize.Height) >> 1);

                entryItemRegion.SelectionMarkArea = new Rectangle(selectionMarkStartLeft,
                                                                        selectionMarkStartTop,
                                                                        selectionMarkSize.Width,
                                                                        selectionMarkSize.Height);

            }

            // Same image and text placement as for catalog rows, using the entry image size and
            // the combined indent.
            if (entryItem.ImageIndex != -1 || entryItem.ImageKey != null)
            {
                //计算image在catalogItem中的范围
                Int32 imageStartTop = entryItemRectangle.Top + ((entryItemRectangle.Height - entryItemImageSize.Height) >> 1);

                entryItemRegion.ImageRectangle = new Rectangle(indentWithImage, imageStartTop, entryItemImageSize.Width, entryItemImageSize.Height);

                //计算text在catalogItem中的范围
                indentWithImage += entryItemImageSize.Width + catalogListBox.DistanceBetweenItemAndImage;
            }
            else
            {
                entryItemRegion.ImageRectangle = Rectangle.Empty;
            }

            //计算文字的范围
            entryItemRegion.TextRectangle = new Rectangle(indentWithImage, entryItemRectangle.Top, entryItemRectangle.Right - indentWithImage, entryItemRectangle.Height);
        }

        /// <summary>
        /// Paints the items using the regions ArrangeItems just stored. It must follow ArrangeItems
        /// in the same paint so those regions exist and match the current item states.
        /// </summary>
        private void DrawItems(CatalogListBox catalogListBox, PresentationArgs args)
        {
            CatalogListBoxPresentationInfo catalogListBoxPresentationInfo = args.PresenatationInfo as CatalogListBoxPresentationInfo;

            #region 设置画布的生成，并转换以与catalogListBox的滚动高度相适应

            Graphics graphics = args.Graphics;

            // Shifting the canvas by the negative scroll offset lets items be drawn at their
            // layout coordinates; with scroll Y 40, an item at layout Y 40 appears at the
            // control's top.
            graphics.TranslateTransform(-catalogListBoxPresentationInfo.ScrollPosition.X, -catalogListBoxPresentationInfo.ScrollPosition.Y);
            //限制绘制范围并移动画布以与catalogListBox滚动条的高度相适应
            Rectangle args_validRegion = args.ClipRectangle;
            // The clip rectangle arrives in control coordinates. Adding the scroll offset moves it
            // into layout coordinates before it is compared with item rectangles; with scroll Y
            // 40, a clip from 0 to 100 covers layout 40 to 140.
            args_validRegion.X = args_validRegion.X + catalogListBoxPresentationInfo.ScrollPosition.X;
            args_validRegion.Y = args_validRegion.Y + catalogListBoxPresentationInfo.ScrollPosition.Y;

            #endregion

            #region 绘画时使用的文字的图形属性

            Font catalogItemFont = catalogListBox.CatalogItemFont;
            Brush catalogItemBrush = new SolidBrush(catalogListBox.CatalogItemColor);

            Font entryItemFont = catalogListBox.EntryItemFont;
            Brush entryItemBrush = new SolidBrush(catalogListBox.EntryItemColor);

            Brush disabledEntryItemBrush = new SolidBrush(catalogListBox.DisabledEntryItemColor);

            #region StringFormat

            // One format serves all rows: a single line, trimmed with an ellipsis, left-aligned
            // and vertically centred in the text rectangle.
            StringFormat stringFormat = new StringFormat();
            stringFormat.FormatFlags |= StringFormatFlags.NoWrap;
            stringFormat.Trimming = StringTrimming.EllipsisCharacter;
            stringFormat.Alignment = StringAlignment.Near;
            stringFormat.LineAlignment = StringAlignment.Center;

            #endregion

            #endregion

            CatalogItemRegion catalogItemRegion;
            EntryItemRegion entryItemRegion;

            // Walks the items in the same order and with the same visibility and expansion tests
            // as ArrangeItems, so each lookup below finds a region.
            foreach (CatalogItem catalogItem in catalogListBox.Catalogs)
            {
                //1. 绘制CatalogItem
                if (catalogItem.Visible == true)
                {
                    #region 绘制CatalogItem

                    catalogItemRegion = catalogListBoxPresentationInfo.CatalogItemRegions[catalogItem];
                    //如果是需要HCatalogItem需要重绘的,绘制到graphics上
                    if (catalogItemRegion.ItemRectangle.IntersectsWith(args_validRegion))
                    {
                        this.DrawCatalogItem(graphics, catalogItem, catalogItemRegion, catalogListBox, stringFormat, catalogItemBrush, catalogItemFont);
                    }
                    #endregion

                    //2. CatalogItem绘制完毕，接着绘制它的Entry
                    if (catalogItem.Expanded == true)
                    {
                        // I am expanded

                        foreach (EntryItem entryItem in catalogItem.Entries)
                        {
                            if (entryItem.Visible == true)
                            {
                                #region 绘制这个非被折叠的EntryItem

                                entryItemRegion = catalogListBoxPresentationInfo.EntryItemRegions[entryItem];

                                //如果是需要HCatalogItem需要重绘的,绘制到graphics上
                                if (entryItemRegion.ItemRectangle.IntersectsWith(args_validRegion))
                                {
                                    this.DrawEntryItem(graphics, entryItem, entryItemRegion, catalogListBox, stringFormat, entryItemBrush, disabledEntryItemBrush, entryItemFont);
                                }

                                #endregion
                            }
                        }
                    }
                }//end if, catalogItem是否可见
            }//end foreach
        }

        /// <summary>
        /// Paints in layers: background first, then image, then text, then the state mark on top.
        /// </summary>
        private void DrawCatalogItem(Graphics graphics, CatalogItem catalogItem, CatalogItemRegion catalogItemRegion, CatalogListBox catalogListBox, StringFormat stringFormat, Brush textBrush, Font textFont)
        {
            #region 绘制已经折叠的或者是已经被打开而下面还有Entry的CatalogItem

            #region 绘制背景图片
            //绘制背景
            if (catalogListBox.ShowCatalogItemBackground == true)
            {
                //绘制背景
                if (catalogItem.Expanded == true)
                {
                    //expanded
                    if (catalogListBox.CatalogItemExpandedBackgroundImage != null)
                    {
                        // The background image is stretched over the whole row. Which image is
                        // used depends on Expanded, and nothing is drawn if that state's image is
                        // unset.
                        graphics.DrawImage(catalogListBox.CatalogItemExpandedBackgroundImage, catalogItemRegion.ItemRectangle);
                    }
                }
                else
                {
                    //foloded
                    if (catalogListBox.CatalogItemFoldedBackgroundImage != null)
                    {
                        graphics.DrawImage(catalogListBox.CatalogItemFoldedBackgroundImage, catalogItemRegion.ItemRectangle);
                    }
                }
            }
            #endregion

            #region 绘制该CatalogItem的Image
            Image image = null;
            ImageList imageList = catalogListBox.CatalogItemImageList;
            //绘制图片
            if (imageList != null)
            {
                // Any exception from the image lookup is swallowed, leaving image null so the row
                // is drawn without an image.
                try
                {
                    // An index other than -1 takes precedence over the key; the key is used only
                    // when it is non-empty.
                    if (catalogItem.ImageIndex != -1)
                    {
                        image = imageList.Images[catalogItem.ImageIndex];
                    }
                    else if (string.IsNullOrEmpty(catalogItem.ImageKey) == false)
                    {
                        image = imageList.Images[catalogItem.ImageKey];
                    }
                }
                catch (Exception)
                {
                    //failed
                }
            }
            if (image != null)
            {
                graphics.DrawImage(image, catalogItemRegion.ImageRectangle);
            }
            #endregion

            #region 绘制该CatalogItem的文字
            //绘制文字
            graphics.DrawString(catalogItem.Text, textFont, textBrush, catalogItemRegion.TextRectangle, stringFormat);

            #endregion

            #region 绘制折叠打开标志
            // Only the mark matching the current state is drawn, into the rectangle
            // ArrangeCatalogItemComponents computed for it.
            if (catalogListBox.ShowExpandedFoldedMark == true)
            {
                if (catalogItem.Expanded == true)
                {
                    //expanded
                    if (catalogListBox.CatalogItemExpandedMark != null)
                    {
                        graphics.DrawImage(catalogListBox.CatalogItemExpandedMark, catalogItemRegion.ExpandedMarkRectangle);
                    }
                }
                else
                {
                    //foloded
                    if (catalogListBox.CatalogItemFoldedMark != null)
                    {
                        graphics.DrawImage(catalogListBox.CatalogItemFoldedMark, catalogItemRegion.FoldedMarkRectangle);
                    }
                }
            }
            #endregion

            #endregion
        }

        private void DrawEntryItem(Graphics graphics, EntryItem entryItem, EntryItemRegion entryItemRegion, CatalogListBox catalogListBox, StringFormat stringFormat, Brush normalTextBrush, Brush disabledTextBrush, Font textFont)
        {
            #region 绘制该被选择的EntryItem

            // Selection decorations are drawn first so that the image and text paint over the
            // fill.
            if (entryItem.Selected == true)
            {
                if (catalogListBox.ShowSelectionItemBackground == true)
                {
                    Brush selectionItemBackColorBrush = new SolidBrush(catalogListBox.SelectedItemBackColor);
                    graphics.FillRectangle(selectionItemBackColorBrush, entryItemRegion.ItemRectangle);
                }
                if (catalogListBox.ShowSelectionItemBorder == true)
                {
                    Pen selectionItemPen = new Pen(catalogListBox.SelectedItemBorderColor);
                    // Width minus 1 keeps the right border line inside the row, since
                    // DrawRectangle covers one pixel beyond the given width.
                    graphics.DrawRectangle(selectionItemPen, entryItemRegion.ItemRectangle.X, entryItemRegion.ItemRectangle.Y, entryItemRegion.ItemRectangle.Width - 1, entryItemRegion.ItemRectangle.Height);
                }

                if (catalogListBox.ShowSelectionMark == true && catalogListBox.EntryItemSelectionMark != null)
                {
                    graphics.DrawImage(catalogListBox.EntryItemSelectionMark, entryItemRegion.SelectionMarkArea);
                }
            }
            #endregion

            #region 绘制该EntryItem的Image

            Image image = null;
            ImageList imageList = catalogListBox.EntryItemImageList;
            //绘制图片
            if (imageList != null)
            {
                // Lookup order and exception handling match those for catalog images: index first,
                // then a non-empty key, and any failure leaves no image.
                try
                {
                    if (entryItem.ImageIndex != -1)
                    {
                        image = imageList.Images[entryItem.ImageIndex];
                    }
                    else if (string.IsNullOrEmpty(entryItem.ImageKey) == false)
                    {
                        image = imageList.Images[entryItem.ImageKey];
                    }
                }
                catch (Exception)
                {
                    //failed
                }
            }
            if (image != null)
            {
                graphics.DrawImage(image, entryItemRegion.ImageRectangle);
            }
            #endregion

            #region 绘制该EntryItem的文字
            //绘制文字
            Brush textBrush = entryItem.Enabled == true ? normalTextBrush : disabledTextBrush;
            // Disabled entries are still drawn, only with the disabled-colour brush chosen above.
            graphics.DrawString(entryItem.Text, textFont, textBrush, entryItemRegion.TextRectangle, stringFormat);
            #endregion
        }

        #region 被上面调用的工具方法

        //绘制该CatalogItem使用的高度依赖与是否有图片
        private int GetCatalogItemHeight(Graphics graphics, CatalogListBox catalogListBox, Boolean hasImage)
        {
            // The rounded height of a measured "A" in the catalog font stands for the text line
            // height.
            int textHeight = (int)Math.Round(graphics.MeasureString("A", catalogListBox.CatalogItemFont).Height);
            int imageHeight = catalogListBox.CatalogItemImageSize.Height;
            int backgroundImageHeight = 0;
            // Only the expanded background image's height is considered, for expanded and folded
            // rows alike.
            if (catalogListBox.ShowCatalogItemBackground == true && catalogListBox.CatalogItemExpandedBackgroundImage != null)
            {
                backgroundImageHeight = catalogListBox.CatalogItemExpandedBackgroundImage.Height;
            }

            Int32 catalogItemHeight = textHeight;
            if (hasImage == true)
            {
                catalogItemHeight = Math.Max(catalogItemHeight, imageHeight);
            }
            // The row is as tall as the tallest of the text, the image (when present) and the
            // background. Text 15, image 24 and no background give 24 with an image and 15
            // without.
            catalogItemHeight = Math.Max(catalogItemHeight, backgroundImageHeight);

            return catalogItemHeight;
        }

        //如果该EntryItem含有image，它使用的有image的height
        private int GetEntryItemHeight(Graphics graphics, CatalogListBox catalogListBox, Boolean hasImage)
        {
            int textHeight = (int)Math.Round(graphics.MeasureString("A", catalogListBox.EntryItemFont).Height);
            int imageHeight = catalogListBox.EntryItemImageSize.Height;
            int selectionMarkHeight = 0;
            // The selection mark height counts for every entry when marks are shown, not only for
            // selected ones, so selecting an entry never changes row heights or shifts the layout.
            if (catalogListBox.ShowSelectionMark == true && catalogListBox.EntryItemSelectionMark != null)
            {
                selectionMarkHeight = catalogListBox.EntryItemSelectionMark.Height;
            }

            Int32 entryItemHeight = textHeight;
            if (hasImage == true)
            {
                entryItemHeight = Math.Max(entryItemHeight, imageHeight);
            }
            entryItemHeight = Math.Max(entryItemHeight, selectionMarkHeight);

            return entryItemHeight;
        }

        #endregion

        #endregion
    }
}
