/*
 * Base painter for thumbnail views. Draw checks the control and the arguments, makes sure args
 * carries a ThumbnailViewPresentationInfo, and asks the subclass to lay out the items into that
 * info. It then paints the layers in a fixed order: hover background, thumbnails, rubber-band
 * area, focus rectangle, drop marker and disabled mask. The layout step fills the per-item
 * rectangle dictionary, the item matrix and the scroll position, and every later step reads these.
 * After PrepareDrawing, all drawing uses content coordinates shifted by the scroll position, so
 * each step moves the clip rectangle into those coordinates before skipping off-screen items.
 */
using CommonControls.Utility;
using Inkjet.Diagnostics.Logging;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Text;
using System.Drawing.Drawing2D;
using System;

namespace CommonControls.ThumbnailViewer {
    /// <summary>
    /// Subclasses must supply ArrangeThumbnailItems. Every painting step is virtual, so a subclass
    /// can replace one layer without touching the others.
    /// </summary>
    public abstract class ThumbnailViewDrawerBase : IControlDrawer {
        #region Fields (16)

        /// <summary>
        /// Colours with alpha below 255 blend over what is already drawn. For example, the
        /// dragging-area fill is the highlight border colour at alpha 125, roughly half opacity.
        /// </summary>
        protected readonly Color m_DraggingAreaColor = Color.FromArgb(125, ColorUtility.HighLightBorderColor);
        protected readonly Color m_DraggingBorderColor = ColorUtility.HighLightBorderColor;
        protected readonly Color m_DraggingMaskColor = Color.FromArgb(127, Color.White);
        /// <summary>
        /// The hover fill and the hover border share one RGB value; the fill is translucent and the
        /// border opaque.
        /// </summary>
        protected readonly Color m_HoverMaskColor = Color.FromArgb(125, 210, 229, 252);
        protected readonly Color m_HoverMaskBorderColor = Color.FromArgb(255, 210, 229, 252);
        protected readonly Color m_SelectionRectangleColor = ColorUtility.HighLightBorderColor;
        /// <summary>
        /// These pixel sizes are read by layout as well as painting. The PictureBin layout shrinks
        /// each wrapper by ThumbnailSelectionDistance plus SelectionRectangleBorderWeight, and by
        /// SelectionFocusDistance, so changing them moves items, not just their outlines.
        /// </summary>
        protected const int DraggingBorderWeight = 1;
        protected const int SelectionFocusDistance = 1;
        protected const int SelectionRectangleBorderWeight = 3;
        protected const int ThumbnailNameDistance = 5;
        protected const int ThumbnailSelectionDistance = 2;
        protected readonly Color m_DropMarkColor = ColorUtility.DropMarkColor;
        /// <summary>
        /// Width in pixels of the vertical bar drawn in the gap where a dragged item would be
        /// dropped.
        /// </summary>
        protected const int DropMarkWidth = 3;

        #endregion Fields

        #region Methods (11)

        // Protected Methods (10) 

        protected abstract void ArrangeThumbnailItems(ThumbnailViewBase thumbnailView, PresentationArgs args);

        #endregion Methods

        #region Implementation of IControlDrawer

        /// <summary>
        /// The order below matters. Layout must run before any paint step because those steps read
        /// the rectangles it stores. The disable mask is painted last so it covers everything else.
        /// </summary>
        public void Draw(IPresentationSeparated control, PresentationArgs args) {
            ThumbnailViewBase thumbnailView = control as ThumbnailViewBase;
            if (thumbnailView == null) {
                const string message = "Is not a ThumbnailViewBase";
                throw new ArgumentException(message, "control");
            }
            if (args == null) {
                throw new ArgumentNullException("args");
            }

            ThumbnailViewPresentationInfo presentationInfo = args.PresenatationInfo as ThumbnailViewPresentationInfo;
            if (presentationInfo == null) {
                // A freshly created info is stored back into args, so the layout and every drawing
                // step below work on the same object.
                presentationInfo = new ThumbnailViewPresentationInfo();
                args.PresenatationInfo = presentationInfo;
            }

            this.ArrangeThumbnailItems(thumbnailView, args);
            // PrepareDrawing translates the Graphics, so every call from here on draws in content
            // coordinates rather than control coordinates.
            this.PrepareDrawing(args.Graphics, presentationInfo);
            this.DrawHoveredBackground(thumbnailView, args);
            this.DrawThumbnailItems(thumbnailView, args);
            this.DrawDraggingArea(args.Graphics, presentationInfo);
            this.DrawFocusedRectangle(thumbnailView, args);
            this.DrawDropLocationSign(thumbnailView, args);
            this.DrawDisableMask(thumbnailView, args);
        }

        #endregion

        /// <summary>
        /// Turns on high-quality image scaling, anti-aliasing and ClearType text, then shifts the
        /// origin by the negative scroll position. For example, with ScrollPosition.X at 200, an
        /// item at content x 250 appears at control x 50.
        /// </summary>
        protected virtual void PrepareDrawing(Graphics graphics, ThumbnailViewPresentationInfo presentationInfo) {
            graphics.InterpolationMode = InterpolationMode.HighQualityBilinear;
            graphics.SmoothingMode = SmoothingMode.HighQuality;
            graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
            graphics.TranslateTransform(-presentationInfo.ScrollPosition.X, -presentationInfo.ScrollPosition.Y);
        }

        /// <summary>
        /// Paints the rubber-band rectangle only while a region selection is in progress: a
        /// translucent fill first, then an inset one-pixel border.
        /// </summary>
        protected virtual void DrawDraggingArea(Graphics graphics, ThumbnailViewPresentationInfo presentationInfo) {
            if (!presentationInfo.IsRegionSelecting) {
                return;
            }

            Rectangle r = presentationInfo.SelectionRectangle;
            Brush brush = new Pen(this.m_DraggingAreaColor).Brush;
            graphics.FillRectangle(brush, r);
            brush.Dispose();

            Pen pen = new Pen(this.m_DraggingBorderColor, DraggingBorderWeight);
            pen.Alignment = PenAlignment.Inset;
            // Shrinking by the border weight keeps the outline inside the filled area, because
            // DrawRectangle covers one pixel more than the rectangle's width and height.
            r.Width -= DraggingBorderWeight;
            r.Height -= DraggingBorderWeight;
            graphics.DrawRectangle(pen, r);
            pen.Dispose();
        }

        /// <summary>
        /// Draws the system focus rectangle around the focused item's cell only when all of these
        /// hold: the view has focus, a focused item exists, ShowFocusedRectangle is on, the item
        /// was laid out, and its cell meets the clip area.
        /// </summary>
        protected virtual void DrawFocusedRectangle(ThumbnailViewBase thumbnailView, PresentationArgs args) {
            if (!thumbnailView.Focused) {
                return;
            }

            if (thumbnailView.FocusedItem == null) {
                return;
            }

            if (!thumbnailView.ShowFocusedRectangle) { 
                return;
            }

            ThumbnailViewPresentationInfo presentationInfo = args.PresenatationInfo as ThumbnailViewPresentationInfo;
            if (presentationInfo == null) {
                return;
            }

            if (!presentationInfo.ThumbnailItemPresentationInfos.ContainsKey(thumbnailView.FocusedItem)) {
                return;
            }

            Rectangle thumbnailBounds = presentationInfo.ThumbnailItemPresentationInfos[thumbnailView.FocusedItem].ThumbnailItemRectangle;
            // The clip rectangle is in control coordinates. Adding the scroll position moves it
            // into the content coordinates of the item rectangles, so the intersection test
            // compares like with like.
            Rectangle displayRectangle = args.ClipRectangle;
            displayRectangle.X += presentationInfo.ScrollPosition.X;
            displayRectangle.Y += presentationInfo.ScrollPosition.Y;
            if (!displayRectangle.IntersectsWith(thumbnailBounds)) {
                return;
            }

            ControlPaint.DrawFocusRectangle(args.Graphics, thumbnailBounds);
        }

        /// <summary>
        /// Highlights the item under the mouse with a translucent fill and an opaque one-pixel
        /// border. This happens only when ShowHoverEffect is on, the item was laid out and its cell
        /// meets the clip area.
        /// </summary>
        protected virtual void DrawHoveredBackground(ThumbnailViewBase thumbnailView, PresentationArgs args) {
            if (!thumbnailView.ShowHoverEffect || thumbnailView.MouseHoveredItem == null) {
                return;
            }

            ThumbnailViewPresentationInfo presentationInfo = args.PresenatationInfo as ThumbnailViewPresentationInfo;
            if (presentationInfo == null) {
                return;
            }

            if (!presentationInfo.ThumbnailItemPresentationInfos.ContainsKey(thumbnailView.MouseHoveredItem)) {
                return;
            }

            Rectangle thumbnailBounds = presentationInfo.ThumbnailItemPresentationInfos[thumbnailView.MouseHoveredItem].ThumbnailItemRectangle;
            Rectangle displayRectangle = args.ClipRectangle;
            displayRectangle.X += presentationInfo.ScrollPosition.X;
            displayRectangle.Y += presentationInfo.ScrollPosition.Y;
            if (!displayRectangle.IntersectsWith(thumbnailBounds)) {
                return;
            }


            Graphics graphics = args.Graphics;
            Brush brush = new SolidBrush(this.m_HoverMaskColor);
            graphics.FillRectangle(brush, thumbnailBounds);
            brush.Dispose();

            Pen borderPen = new Pen(this.m_HoverMaskBorderColor, 1);
            // Taking one off the width and height puts the border on the cell's last pixel column
            // and row, since DrawRectangle covers one extra pixel.
            Rectangle borderRect = new Rectangle(
				thumbnailBounds.X,
				thumbnailBounds.Y,
				thumbnailBounds.Width - 1,
				thumbnailBounds.Height - 1
			);
            graphics.DrawRectangle(borderPen, borderRect);
            borderPen.Dispose();
        }

        /// <summary>
        /// Paints each laid-out item whose cell meets the clip area. For each item it fits the
        /// thumbnail into the wrapper rectangle and aligns it. It then draws shadow, image, border,
        /// selection outline, reflection, check mark and caption, in that order, each later part
        /// drawn over the earlier ones.
        /// </summary>
        protected virtual void DrawThumbnailItems(ThumbnailViewBase thumbnailView, PresentationArgs args) {
            ThumbnailViewPresentationInfo presentationInfo = args.PresenatationInfo as ThumbnailViewPresentationInfo;
            if (presentationInfo == null) {
                return;
            }

            Graphics graphics = args.Graphics;
            Rectangle displayRect = args.ClipRectangle;
            displayRect.X += presentationInfo.ScrollPosition.X;
            displayRect.Y += presentationInfo.ScrollPosition.Y;

            StringFormat nameFormat = new StringFormat();
            nameFormat.Trimming = StringTrimming.EllipsisCharacter;
            nameFormat.Alignment = thumbnailView.TextAlignment;

            StringFormat indexFormat = new StringFormat();
            indexFormat.Alignment = thumbnailView.TextAlignment;

            Brush textBrush = new Pen(thumbnailView.ForeColor).Brush;
            Pen selectionPen = new Pen(m_SelectionRectangleColor, SelectionRectangleBorderWeight);
            selectionPen.Alignment = PenAlignment.Inset;

            Pen thumbnailBorderPen = new Pen(thumbnailView.ThumbnailBorderColor, thumbnailView.ThumbnailBorderWidth);
            thumbnailBorderPen.Alignment = PenAlignment.Inset;

            // The reflection gradient fades into this background colour.
            Color backColor = ColorUtility.GetConcrateBackColor(thumbnailView);

			Brush itemMaskBrush = new SolidBrush(this.m_DraggingMaskColor);

            // A CheckMarkSize of (-1, -1) means the check mark image's own size is used. The Max
            // calls keep that size from going negative.
            Size checkMarkSize = thumbnailView.CheckMarkSize;
            if (checkMarkSize.Width == -1 && checkMarkSize.Height == -1 && thumbnailView.CheckMarkImage != null) {
                checkMarkSize = thumbnailView.CheckMarkImage.Size;

                checkMarkSize.Width = Math.Max(checkMarkSize.Width, 0);
                checkMarkSize.Height = Math.Max(checkMarkSize.Height, 0);
            }

            // Gap between the wrapper and an AroundItemCell selection outline. It is the selection
            // distance plus the pen weight, plus the thumbnail border width when borders are
            // shown; for example, 2 + 3 + 1 = 6 with a one-pixel border.
            int selectionDistance = ThumbnailSelectionDistance + SelectionRectangleBorderWeight;
            if (thumbnailView.ShowThumbnailBorder) {
                selectionDistance += thumbnailView.ThumbnailBorderWidth;
            }

            // i counts dictionary entries in enumeration order, including items skipped by
            // culling, and is the number drawn when ShowIndex is used. The finally block advances
            // it even when an item is skipped or throws.
            int i = 0;
            foreach (KeyValuePair<ThumbnailItem, ThumbnailItemPresentationInfo> pair in presentationInfo.ThumbnailItemPresentationInfos) {
                // An exception while drawing one item is logged and the loop moves on, so a single
                // bad thumbnail does not stop the rest from painting.
                try {
                    ThumbnailItem thumbnailItem = pair.Key;
                    ThumbnailItemPresentationInfo itemPresentationInfo = pair.Value;

                    if (!itemPresentationInfo.ThumbnailItemRectangle.IntersectsWith(displayRect)) {
                        continue;
                    }

                    Rectangle thumbnailWrapperRect = itemPresentationInfo.ThumbnailWrapperRectangle;

                    Image thumbnail = thumbnailItem.GetThumbnail(thumbnailWrapperRect.Size);
                    // With no image, the whole wrapper stands in as the thumbnail rectangle, so
                    // the border, selection and check mark still have a place to go.
                    Rectangle thumbnailRect = thumbnail != null
                                              ? RectangleUtilities.CenterPlaceRectangle(thumbnailWrapperRect, thumbnail.Size, true)
                                              : thumbnailWrapperRect;

                    // Top and Bottom alignment replace the fitted rectangle's Y so it sits against
                    // the wrapper's top or bottom edge. Any other value keeps the Y that
                    // CenterPlaceRectangle returned.
                    switch (thumbnailView.ThumbnailAlignment) {
                        case ThumbnailAlignment.Top: {
                            thumbnailRect.Y = thumbnailWrapperRect.Y;
                            break;
                        }
                        case ThumbnailAlignment.Bottom: {
                            thumbnailRect.Y = thumbnailWrapperRect.Bottom - thumbnailRect.Height;
                            break;
                        }
                    }

                    // The fitted rectangle overwrites the one set during layout, so later readers
                    // of ThumbnailRectangle see where the image was actually drawn.
                    itemPresentationInfo.ThumbnailRectangle = thumbnailRect;

                    // The shadow is four one-pixel lines along the right and bottom edges. Each
                    // line is one pixel further out and lighter than the last, giving a fading
                    // edge.
                    if (thumbnailView.ShowThumbnailShadow) {
                        this.DrawVerticalShadowLines(graphics, thumbnailRect);
                        this.DrawHorizontalShadowLines(graphics, thumbnailRect);
                    }

                    if (thumbnail != null) {
                        graphics.DrawImage(thumbnail, thumbnailRect);
                    }

                    if (thumbnailView.ShowThumbnailBorder) {
                        //Since Microsoft's DrawRectangle() has a weird behavior that the width of the rectangle is actually 1 pixel
                        //greater than what we want, I have to resize the thumbnailRect and then dram the border.
                        Rectangle borderRectForDrawing = RectangleUtilities.ResizeRectangle(thumbnailRect, thumbnailView.ThumbnailBorderWidth);
                        graphics.DrawRectangle(
                            thumbnailBorderPen, 
                            borderRectForDrawing.X,
                            borderRectForDrawing.Y,
                            borderRectForDrawing.Width - 1,
                            borderRectForDrawing.Height - 1
                        );
                    }

                    if (thumbnailItem.Selected) {
                        // If the style is neither AroundItemCell nor AroundThumbnail, r stays
                        // empty.
                        Rectangle r = Rectangle.Empty;

                        //Calculate the DrawingRectangle for drawing the selection rectangle.
                        if (thumbnailView.SelectionRectangleStyle == ThumbnailSelectionRectangleStyle.AroundItemCell) {
                            r = RectangleUtilities.ResizeRectangle(thumbnailWrapperRect, selectionDistance);
                        } else if (thumbnailView.SelectionRectangleStyle == ThumbnailSelectionRectangleStyle.AroundThumbnail) {
                            r = thumbnailRect;
                        }

                        // The selection outline is drawn with default smoothing. The earlier mode
                        // is then restored, so the items that follow keep high-quality smoothing.
                        SmoothingMode oldMode = graphics.SmoothingMode;
                        graphics.SmoothingMode = SmoothingMode.Default;
                        graphics.DrawRectangle(selectionPen, r);
                        graphics.SmoothingMode = oldMode;
                    }

                    // A reflection is drawn only when it is enabled, its height is non-zero and an
                    // image exists. Only X, Width and Height of the reflection rectangle are set
                    // here; its Y comes from whatever the layout stored.
                    if (thumbnailView.ShowThumbnailReflection && thumbnailView.ReflectionHeight != 0 && thumbnail != null) {
                        Image reflectionImage = this.GetReflectionImage(
                            thumbnail,
                            thumbnailView.ReflectionHeight,
                            backColor
                        );
                        if (reflectionImage != null) {
                            itemPresentationInfo.ThumbnailReflectionRectangle.X = thumbnailRect.X;
                            itemPresentationInfo.ThumbnailReflectionRectangle.Width = thumbnailRect.Width;
                            itemPresentationInfo.ThumbnailReflectionRectangle.Height = reflectionImage.Height;
                            graphics.DrawImage(reflectionImage, itemPresentationInfo.ThumbnailReflectionRectangle);
                            // The reflection bitmap is built on every paint and disposed right
                            // after it is drawn.
                            reflectionImage.Dispose();
                        }
                    }
                    if (thumbnailView.ShowCheckMark && thumbnailView.CheckMarkImage != null && thumbnailItem.Checked) {
                        // Places the check mark in the thumbnail's bottom-right corner. For
                        // example, a 100x80 rectangle at (10,20) with a 16x16 mark puts the mark
                        // at (94,84).
                        Rectangle checkMarkRectangle = new Rectangle(
                            thumbnailRect.Right - checkMarkSize.Width, 
                            thumbnailRect.Bottom - checkMarkSize.Height, 
                            checkMarkSize.Width, 
                            checkMarkSize.Height
                        );
                        graphics.DrawImage(thumbnailView.CheckMarkImage, checkMarkRectangle);
                    }

                    // The caption keeps the layout's Y and Height but takes X and Width from the
                    // fitted thumbnail, so the text lines up with the image. ShowName takes
                    // precedence over ShowIndex.
                    Rectangle nameRect = itemPresentationInfo.NameRectangle;
                    nameRect.X = thumbnailRect.X;
                    nameRect.Width = thumbnailRect.Width;
                    if (thumbnailView.ShowName) {
                        graphics.DrawString(thumbnailItem.Name, thumbnailView.Font, textBrush, nameRect, nameFormat);
                    } else if (thumbnailView.ShowIndex) {
                        string indexStr = i.ToString();
                        graphics.DrawString(indexStr, thumbnailView.Font, textBrush, nameRect, indexFormat);
                    }
                } catch (Exception ex) {
					LoggerManager.Write(ex, LogLevel.Error, this);
                } finally {
					++i;
                }
            }

            //Dispose the brushes used for drawing
            textBrush.Dispose();
			itemMaskBrush.Dispose();
        }

        /// <summary>
        /// When the view is disabled and ShowDisableMask is on, washes the view rectangle with its
        /// back colour at alpha 200, so the content shows only faintly.
        /// </summary>
        protected virtual void DrawDisableMask(ThumbnailViewBase thumbnailView, PresentationArgs args) {
            if (thumbnailView.Enabled || !thumbnailView.ShowDisableMask) {
                return;
            }

            Graphics graphics = args.Graphics;

            Brush brush = new SolidBrush(Color.FromArgb(200, thumbnailView.BackColor));
            graphics.FillRectangle(brush, thumbnailView.ThumbnailViewRectangle);
            brush.Dispose();
        }

        /// <summary>
        /// Draws a vertical bar where a dragged item would land. The absolute value of
        /// DragDropLocation is the target item's index and its sign is the side: zero or negative
        /// means before the item, positive means after it, and int.MinValue means there is no
        /// target.
        /// </summary>
        protected virtual void DrawDropLocationSign(ThumbnailViewBase thumbnailView, PresentationArgs args) {
            ThumbnailViewPresentationInfo presentationInfo = args.PresenatationInfo as ThumbnailViewPresentationInfo;
            if (presentationInfo == null) {
                return;
            }

            if (!presentationInfo.IsDraggingOver) {
                return;
            }

            if (thumbnailView.DragDropLocation == int.MinValue) {
                return;
            }

            // An index past the end of the item list draws nothing.
            int itemIndex = Math.Abs(thumbnailView.DragDropLocation);
            if (itemIndex >= thumbnailView.Items.Count) {
                return;
            }

            ThumbnailItem thumbnailItem = thumbnailView.Items[itemIndex];

            Point percentagePoint = new Point();

            ThumbnailItem[][] matrix = presentationInfo.ThumbnailItemMatrix;
            bool isFound = false;
            bool isItemFirstPerRow = false;
            bool isItemLastPerRow = false;
            // Searches the matrix row by row for the target item, to learn whether it starts or
            // ends its row. That decides which gap the marker is centred in.
            for (int i = 0; i < matrix.Length && !isFound; i++) {
                for (int j = 0; j < matrix[i].Length; j++) {
                    if (matrix[i][j] != thumbnailItem) {
                        continue;
                    }
                    
                    percentagePoint.X = j;
                    percentagePoint.Y = i;
                    isItemFirstPerRow = (j == 0);
                    isItemLastPerRow = (j == matrix[i].Length - 1);
                    isFound = true;
                    break;
                }
            }
            if (!isFound) {
                return;
            }

            // Zero has no sign, so a location of 0 always marks the left side of item 0.
            bool isLeft = Math.Sign(thumbnailView.DragDropLocation) <= 0;

            Rectangle thumbnailRect = presentationInfo.ThumbnailItemPresentationInfos[thumbnailItem].ThumbnailItemRectangle;
            Rectangle markBounds = new Rectangle(0, thumbnailRect.Top, DropMarkWidth, thumbnailRect.Height);
            // First item in its row, left side: the marker is centred in the left margin. For
            // example, Left 10 with margin 10 gives X = 10 - (10 + 3) / 2 = 4.
            if (isItemFirstPerRow && isLeft == true) {
                markBounds.X = thumbnailRect.Left - (thumbnailView.InnerDisplayMargin.Left + markBounds.Width) / 2;
            } else if (isItemLastPerRow && !isLeft) {
                // Last item in its row, right side: the marker is centred in the right margin when
                // the room left before the view's right edge is less than the item distance.
                // Otherwise, like the remaining cases, it is centred in an item gap; for example,
                // Left 120 with distance 10 gives X = 120 - 13 / 2 = 114.
                if (thumbnailView.ThumbnailViewRectangle.Width - thumbnailRect.Right < thumbnailView.ThumbnailItemDistance.Width ) {
                    markBounds.X = thumbnailRect.Right + (thumbnailView.InnerDisplayMargin.Right - markBounds.Width) / 2;
                } else {
                    markBounds.X = thumbnailRect.Right + (thumbnailView.ThumbnailItemDistance.Width - markBounds.Width) / 2;
                }
            } else if (isLeft) {
                markBounds.X = thumbnailRect.Left - (thumbnailView.ThumbnailItemDistance.Width + markBounds.Width) / 2;
            } else {
                markBounds.X = thumbnailRect.Right + (thumbnailView.ThumbnailItemDistance.Width - markBounds.Width) / 2;
            }

            Rectangle displayRect = args.ClipRectangle;
            displayRect.X += presentationInfo.ScrollPosition.X;
            displayRect.Y += presentationInfo.ScrollPosition.Y;
            // The marker is skipped when it lies outside the clip area, using the same
            // scroll-adjusted clip rectangle as the other steps.
            if (!markBounds.IntersectsWith(displayRect)) {
                return;
            }

            Graphics graphics = args.Graphics;
            Brush brush = new SolidBrush(this.m_DropMarkColor);
            graphics.FillRectangle(brush, markBounds);
        }

        /// <summary>
        /// Each vertical line starts and ends one pixel lower than the previous one, so the
        /// shadow's ends step diagonally.
        /// </summary>
        protected virtual void DrawVerticalShadowLines(Graphics graphics, Rectangle shadowedRect) {
            graphics.DrawLine(new Pen(Color.FromArgb(155, 155, 155), 1), new Point(shadowedRect.Right, shadowedRect.Y), new Point(shadowedRect.Right, shadowedRect.Bottom));
            graphics.DrawLine(new Pen(Color.FromArgb(172, 172, 172), 1), new Point(shadowedRect.Right + 1, shadowedRect.Y + 1), new Point(shadowedRect.Right + 1, shadowedRect.Bottom + 1));
            graphics.DrawLine(new Pen(Color.FromArgb(194, 194, 194), 1), new Point(shadowedRect.Right + 2, shadowedRect.Y + 2), new Point(shadowedRect.Right + 2, shadowedRect.Bottom + 2));
            graphics.DrawLine(new Pen(Color.FromArgb(218, 218, 218), 1), new Point(shadowedRect.Right + 3, shadowedRect.Y + 3), new Point(shadowedRect.Right + 3, shadowedRect.Bottom + 3));
        }

        protected virtual void DrawHorizontalShadowLines(Graphics graphics, Rectangle shadowedRect) {
            graphics.DrawLine(new Pen(Color.FromArgb(155, 155, 155), 1), new Point(shadowedRect.X, shadowedRect.Bottom), new Point(shadowedRect.Right, shadowedRect.Bottom));
            graphics.DrawLine(new Pen(Color.FromArgb(172, 172, 172), 1), new Point(shadowedRect.X + 1, shadowedRect.Bottom + 1), new Point(shadowedRect.Right + 1, shadowedRect.Bottom + 1));
            graphics.DrawLine(new Pen(Color.FromArgb(194, 194, 194), 1), new Point(shadowedRect.X + 2, shadowedRect.Bottom + 2), new Point(shadowedRect.Right + 2, shadowedRect.Bottom + 2));
            graphics.DrawLine(new Pen(Color.FromArgb(218, 218, 218), 1), new Point(shadowedRect.X + 3, shadowedRect.Bottom + 3), new Point(shadowedRect.Right + 3, shadowedRect.Bottom + 3));
        }

        /// <summary>
        /// Builds a reflection bitmap. It flips a copy of the image upside down and caps the height
        /// at the image's height. It then lays a vertical gradient over it, running from the
        /// background colour at alpha 150 down to the opaque background colour, so the reflection
        /// fades out downward. Returns null for a zero height; the caller disposes the result.
        /// </summary>
        protected virtual Image GetReflectionImage(Image image, int reflectionHeight, Color backColor) {
            if (reflectionHeight == 0) {
                return null;
            }

            // Cloning keeps RotateFlip from changing the caller's thumbnail, which the caller is
            // still drawing.
            Image reflectionSrc = (Image)image.Clone();
            reflectionSrc.RotateFlip(RotateFlipType.Rotate180FlipX);
            reflectionHeight = Math.Min(reflectionHeight, reflectionSrc.Height);

            Bitmap reflection = new Bitmap(reflectionSrc.Width, reflectionHeight);
            Graphics graphics = Graphics.FromImage(reflection);

            Color topColor = Color.FromArgb(150, backColor);
            Color bottomColor = backColor;

            if (reflectionHeight != 0) {
                Rectangle gradientRectangle = new Rectangle(0, 0, reflection.Width, reflectionHeight);
                graphics.DrawImage(reflectionSrc, 0, 0, reflection.Width, reflection.Width);

                LinearGradientBrush brush = new LinearGradientBrush(
                    gradientRectangle,
                    topColor,
                    bottomColor,
                    LinearGradientMode.Vertical
                );
                graphics.FillRectangle(brush, gradientRectangle);
                brush.Dispose();
            }

            graphics.Save();
            graphics.Dispose();
            reflectionSrc.Dispose();

            return reflection;
        }
    }
}
