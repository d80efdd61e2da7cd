/*
 * Lays out and paints a custom radio button: when it is checked, a red strip on the left and a
 * white background, then a marker bitmap, its text and an optional image. Draw first computes
 * rectangles in ArrangeDrawing and stores them in the RadioButtonPresentationInfo held by the
 * args. DrawStateBitmap and DrawContent then paint at those rectangles, so arranging must happen
 * before any painting. CalculatePreferredSize uses the same marker bitmap, image lookup, gap and
 * margin, so the size it reports fits the layout ArrangeDrawing produces.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace CommonControls.RadioButton
{
    public class RedFadeRadioButtonDrawer : IControlDrawer
    {
        /// <summary>
        /// Gap in pixels between the marker bitmap and the content area, both in layout and in the
        /// preferred size.
        /// </summary>
        private const int BitmapContentDistance = 5;
        /// <summary>
        /// Only the left side is non-zero. It equals LeftRedWidth, so every content area with X at
        /// InnerMargin.Left starts just right of the 30-pixel red strip.
        /// </summary>
        private static readonly Padding InnerMargin = new Padding(30, 0, 0, 0);
        /// <summary>
        /// Width of the red strip painted along the left edge when the button is checked.
        /// </summary>
        private const int LeftRedWidth = 30;

        /// <summary>
        /// Rejects any control that is not a CustomRadioButton with an ArgumentException. It then
        /// lays out and paints in a fixed order: layout, background and marker, then text and
        /// image.
        /// </summary>
        public void Draw(IPresentationSeparated control, PresentationArgs args)
        {
            CustomRadioButton radioButton = control as CustomRadioButton;
            if (radioButton == null)
            {
                throw new ArgumentException("Is not a CustomRadioButton", "control");
            }
            // A missing or foreign presentation info is replaced by a fresh one and stored back
            // into the args, so a later caller holding the same args sees the rectangles computed
            // here.
            RadioButtonPresentationInfo presentationInfo = args.PresenatationInfo as RadioButtonPresentationInfo;
            if (presentationInfo == null)
            {
                presentationInfo = new RadioButtonPresentationInfo();
                args.PresenatationInfo = presentationInfo;
            }
            Graphics graphics = args.Graphics;
            // Must run first, because the two drawing calls read only the rectangles it writes and
            // compute no positions of their own.
            ArrangeDrawing(radioButton, graphics, presentationInfo);
            DrawStateBitmap(radioButton, graphics, presentationInfo);
            DrawContent(radioButton, graphics, presentationInfo);
        }

        /// <summary>
        /// Returns the size the button needs for its marker, content, gap and inner margin. Text is
        /// measured on a single unbounded line, so wrapping is not taken into account here.
        /// </summary>
        public Size CalculatePreferredSize(CustomRadioButton radioButton, Graphics graphics)
        {
            Bitmap stateBitmap = GetStateBitmap(radioButton);
            Size size = stateBitmap.Size;
            Image image = GetImage(radioButton);
            Size imageSize = (image != null) ? image.Size : Size.Empty;
            Size textSize = !string.IsNullOrEmpty(radioButton.Text) ? TextRenderer.MeasureText(graphics, radioButton.Text, radioButton.Font) : Size.Empty;
            // Image and text share one content area and may overlap, so each dimension takes the
            // larger of the two rather than their sum.
            Size contentSize = new Size(Math.Max(imageSize.Width, textSize.Width), Math.Max(imageSize.Height, textSize.Height));
            Size preferredSize = Size.Empty;
            switch (radioButton.CheckAlign)
            {
                case ContentAlignment.TopCenter:
                case ContentAlignment.BottomCenter:
                    {
                        preferredSize.Width = Math.Max(size.Width, contentSize.Width);
                        // With top-centre or bottom-centre alignment the marker sits above or
                        // below the content, so the heights add.
                        preferredSize.Height = ((size.Height + contentSize.Height) + BitmapContentDistance);
                        break;
                    }
                // Side alignments place the marker beside the content. Example: a 16x16 marker and
                // 60x15 text give a width of 16+60+5=81 and a height of max(16,15)=16, which
                // becomes 111x16 after the margin.
                case ContentAlignment.TopLeft:
                case ContentAlignment.TopRight:
                case ContentAlignment.MiddleLeft:
                case ContentAlignment.MiddleRight:
                case ContentAlignment.BottomLeft:
                case ContentAlignment.BottomRight:
                    {
                        preferredSize.Width = ((size.Width + contentSize.Width) + BitmapContentDistance);
                        preferredSize.Height = Math.Max(size.Height, contentSize.Height);
                        break;
                    }
                // The marker is centred over the content, so neither dimension adds. No gap is
                // included.
                case ContentAlignment.MiddleCenter:
                    {
                        preferredSize.Width = Math.Max(size.Width, contentSize.Width);
                        preferredSize.Height = Math.Max(size.Height, contentSize.Height);
                        break;
                    }
            }
            // Applied after the switch, so an alignment outside the nine cases still yields just
            // the margin, 30x0.
            preferredSize.Width += InnerMargin.Horizontal;
            preferredSize.Height += InnerMargin.Vertical;
            return preferredSize;
        }

        /// <summary>
        /// Fills in StateBitmapRectangle, ImageRectangle and TextRectangle in client coordinates.
        /// CheckAlign decides where the marker goes and which area is left for content. ImageAlign
        /// and TextAlign then position the image and text inside that area.
        /// </summary>
        private static void ArrangeDrawing(CustomRadioButton radioButton, Graphics graphics, RadioButtonPresentationInfo presentationInfo)
        {
            Bitmap stateBitmap = GetStateBitmap(radioButton);
            // Only the size is set here; each alignment case sets the position.
            presentationInfo.StateBitmapRectangle.Size = stateBitmap.Size;
            // Starts at zero size at the origin and keeps that if CheckAlign matches no case
            // below.
            Rectangle contentArea = new Rectangle();
            Image image = GetImage(radioButton);
            switch (radioButton.CheckAlign)
            {
                // Left alignments put the content to the right of the marker. Example for
                // MiddleLeft on a 200x24 button with a 16x16 marker: marker at (30, (24-16)/2=4),
                // content X=30+16+5=51, width 200-51=149, height 24.
                case ContentAlignment.TopLeft:
                    presentationInfo.StateBitmapRectangle.X = InnerMargin.Left;
                    presentationInfo.StateBitmapRectangle.Y = InnerMargin.Top;
                    contentArea.X = presentationInfo.StateBitmapRectangle.Right + BitmapContentDistance;
                    contentArea.Y = InnerMargin.Top;
                    contentArea.Width = ((radioButton.Width - InnerMargin.Right) - contentArea.X);
                    contentArea.Height = radioButton.Height - InnerMargin.Vertical;
                    break;

                // Centred horizontally within the margins. The content area sits below the marker
                // plus the gap and spans the full inner width.
                case ContentAlignment.TopCenter:
                    presentationInfo.StateBitmapRectangle.X = InnerMargin.Left + ((radioButton.Width - InnerMargin.Horizontal - stateBitmap.Width) / 2);
                    presentationInfo.StateBitmapRectangle.Y = InnerMargin.Top;
                    contentArea.X = InnerMargin.Left;
                    contentArea.Y = presentationInfo.StateBitmapRectangle.Bottom + BitmapContentDistance;
                    contentArea.Width = radioButton.Width - InnerMargin.Horizontal;
                    contentArea.Height = (radioButton.Height - InnerMargin.Bottom) - contentArea.Y;
                    break;

                // Right alignments put the marker at the right edge. The content width ends
                // BitmapContentDistance pixels before the marker's left side.
                case ContentAlignment.TopRight:
                    presentationInfo.StateBitmapRectangle.X = (radioButton.Width - InnerMargin.Right) - stateBitmap.Width;
                    presentationInfo.StateBitmapRectangle.Y = InnerMargin.Top;
                    contentArea.X = InnerMargin.Left;
                    contentArea.Y = InnerMargin.Top;
                    contentArea.Width = (presentationInfo.StateBitmapRectangle.Left - BitmapContentDistance) - contentArea.X;
                    contentArea.Height = radioButton.Height - InnerMargin.Vertical;
                    break;

                case ContentAlignment.MiddleLeft:
                    presentationInfo.StateBitmapRectangle.X = InnerMargin.Left;
                    presentationInfo.StateBitmapRectangle.Y = InnerMargin.Top + ((radioButton.Height - InnerMargin.Vertical - stateBitmap.Height) / 2);
                    contentArea.X = presentationInfo.StateBitmapRectangle.Right + BitmapContentDistance;
                    contentArea.Y = InnerMargin.Top;
                    contentArea.Width = ((radioButton.Width - InnerMargin.Right) - contentArea.X);
                    contentArea.Height = radioButton.Height - InnerMargin.Vertical;
                    break;

                // The marker is centred and the content area covers the whole inner area, so
                // content can draw over the marker.
                case ContentAlignment.MiddleCenter:
                    presentationInfo.StateBitmapRectangle.X = InnerMargin.Left + ((radioButton.Width - InnerMargin.Horizontal - stateBitmap.Width) / 2);
                    presentationInfo.StateBitmapRectangle.Y = InnerMargin.Top + ((radioButton.Height - InnerMargin.Vertical - stateBitmap.Height) / 2);
                    contentArea.X = InnerMargin.Left;
                    contentArea.Y = InnerMargin.Top;
                    contentArea.Width = radioButton.Width - InnerMargin.Horizontal;
                    contentArea.Height = radioButton.Height - InnerMargin.Vertical;
                    break;

                case ContentAlignment.MiddleRight:
                    presentationInfo.StateBitmapRectangle.X = (radioButton.Width - InnerMargin.Right) - stateBitmap.Width;
                    presentationInfo.StateBitmapRectangle.Y = InnerMargin.Top + ((radioButton.Height - InnerMargin.Vertical - stateBitmap.Height) / 2);
                    contentArea.X = InnerMargin.Left;
                    contentArea.Y = InnerMargin.Top;
                    contentArea.Width = (presentationInfo.StateBitmapRectangle.Left - BitmapContentDistance) - contentArea.X;
                    contentArea.Height = radioButton.Height - InnerMargin.Vertical;
                    break;

                case ContentAlignment.BottomLeft:
                    presentationInfo.StateBitmapRectangle.X = InnerMargin.Left;
                    presentationInfo.StateBitmapRectangle.Y = (radioButton.Height - InnerMargin.Bottom) - stateBitmap.Height;
                    contentArea.X = presentationInfo.StateBitmapRectangle.Right + BitmapContentDistance;
                    contentArea.Y = InnerMargin.Top;
                    contentArea.Width = ((radioButton.Width - InnerMargin.Right) - contentArea.X);
                    contentArea.Height = radioButton.Height - InnerMargin.Vertical;
                    break;

                // The marker sits at the bottom, so the content height stops BitmapContentDistance
                // pixels above its top.
                case ContentAlignment.BottomCenter:
                    presentationInfo.StateBitmapRectangle.X = InnerMargin.Left + ((radioButton.Width - InnerMargin.Horizontal - stateBitmap.Width) / 2);
                    presentationInfo.StateBitmapRectangle.Y = (radioButton.Height - InnerMargin.Bottom) - stateBitmap.Height;
                    contentArea.X = InnerMargin.Left;
                    contentArea.Y = InnerMargin.Top;
                    contentArea.Width = radioButton.Width - InnerMargin.Horizontal;
                    contentArea.Height = (presentationInfo.StateBitmapRectangle.Top - BitmapContentDistance) - contentArea.Y;
                    break;

                case ContentAlignment.BottomRight:
                    presentationInfo.StateBitmapRectangle.X = (radioButton.Width - InnerMargin.Right) - stateBitmap.Width;
                    presentationInfo.StateBitmapRectangle.Y = (radioButton.Height - InnerMargin.Bottom) - stateBitmap.Height;
                    contentArea.X = InnerMargin.Left;
                    contentArea.Y = InnerMargin.Top;
                    contentArea.Width = (presentationInfo.StateBitmapRectangle.Left - BitmapContentDistance) - contentArea.X;
                    contentArea.Height = radioButton.Height - InnerMargin.Vertical;
                    break;

                // Any other value leaves the marker position as the presentation info already held
                // it, and the content area stays empty.
                default:
                    break;
            }
            // The image keeps its natural size and is only positioned. If it is larger than the
            // content area, centred offsets become negative.
            if (image != null)
            {
                presentationInfo.ImageRectangle.Size = image.Size;
                switch (radioButton.ImageAlign)
                {
                    case ContentAlignment.TopLeft:
                        presentationInfo.ImageRectangle.X = contentArea.X;
                        presentationInfo.ImageRectangle.Y = contentArea.Y;
                        break;

                    case ContentAlignment.TopCenter:
                        presentationInfo.ImageRectangle.X = contentArea.X + ((contentArea.Width - image.Width) / 2);
                        presentationInfo.ImageRectangle.Y = contentArea.Y;
                        break;

                    case ContentAlignment.TopRight:
                        presentationInfo.ImageRectangle.X = contentArea.Right - image.Width;
                        presentationInfo.ImageRectangle.Y = contentArea.Y;
                        break;

                    case ContentAlignment.MiddleLeft:
                        presentationInfo.ImageRectangle.X = contentArea.X;
                        presentationInfo.ImageRectangle.Y = contentArea.Y + ((contentArea.Height - image.Height) / 2);
                        break;

                    case ContentAlignment.MiddleCenter:
                        presentationInfo.ImageRectangle.X = contentArea.X + ((contentArea.Width - image.Width) / 2);
                        presentationInfo.ImageRectangle.Y = contentArea.Y + ((contentArea.Height - image.Height) / 2);
                        break;

                    case ContentAlignment.MiddleRight:
                        presentationInfo.ImageRectangle.X = contentArea.Right - image.Width;
                        presentationInfo.ImageRectangle.Y = contentArea.Y + ((contentArea.Height - image.Height) / 2);
                        break;

                    case ContentAlignment.BottomLeft:
                        presentationInfo.ImageRectangle.X = contentArea.X;
                        presentationInfo.ImageRectangle.Y = contentArea.Bottom - image.Height;
                        break;

                    case ContentAlignment.BottomCenter:
                        presentationInfo.ImageRectangle.X = contentArea.X + ((contentArea.Width - image.Width) / 2);
                        presentationInfo.ImageRectangle.Y = contentArea.Bottom - image.Height;
                        break;

                    case ContentAlignment.BottomRight:
                        presentationInfo.ImageRectangle.X = contentArea.Right - image.Width;
                        presentationInfo.ImageRectangle.Y = contentArea.Bottom - image.Height;
                        break;
                }
            }
            else
            {
                // Cleared so a previous layout's image rectangle does not persist after the image
                // is removed.
                presentationInfo.ImageRectangle = Rectangle.Empty;
            }
            // The text is measured within the content area with the same flags used for drawing,
            // so wrapping applied when drawing matches the measured rectangle.
            if (!string.IsNullOrEmpty(radioButton.Text))
            {
                TextFormatFlags textFormatFlags = GetTextFormatFlags(radioButton);
                Size size = TextRenderer.MeasureText(graphics, radioButton.Text, radioButton.Font, contentArea.Size, textFormatFlags);
                presentationInfo.TextRectangle.Size = size;
                // Each case returns directly, because text placement is the last step of the
                // layout.
                switch (radioButton.TextAlign)
                {
                    case ContentAlignment.TopLeft:
                        presentationInfo.TextRectangle.X = contentArea.X;
                        presentationInfo.TextRectangle.Y = contentArea.Y;
                        return;

                    case ContentAlignment.TopCenter:
                        presentationInfo.TextRectangle.X = contentArea.X + ((contentArea.Width - size.Width) / 2);
                        presentationInfo.TextRectangle.Y = contentArea.Y;
                        return;

                    case ContentAlignment.TopRight:
                        presentationInfo.TextRectangle.X = contentArea.Right - size.Width;
                        presentationInfo.TextRectangle.Y = contentArea.Y;
                        return;

                    case ContentAlignment.MiddleLeft:
                        presentationInfo.TextRectangle.X = contentArea.X;
                        presentationInfo.TextRectangle.Y = contentArea.Y + ((contentArea.Height - size.Height) / 2);
                        return;

                    case ContentAlignment.MiddleCenter:
                        presentationInfo.TextRectangle.X = contentArea.X + ((contentArea.Width - size.Width) / 2);
                        presentationInfo.TextRectangle.Y = contentArea.Y + ((contentArea.Height - size.Height) / 2);
                        return;

                    case ContentAlignment.MiddleRight:
                        presentationInfo.TextRectangle.X = contentArea.Right - size.Width;
                        presentationInfo.TextRectangle.Y = contentArea.Y + ((contentArea.Height - size.Height) / 2);
                        return;

                    case ContentAlignment.BottomLeft:
                        presentationInfo.TextRectangle.X = contentArea.X;
                        presentationInfo.TextRectangle.Y = contentArea.Bottom - size.Height;
                        return;

                    case ContentAlignment.BottomCenter:
                        presentationInfo.TextRectangle.X = contentArea.X + ((contentArea.Width - size.Width) / 2);
                        presentationInfo.TextRectangle.Y = contentArea.Bottom - size.Height;
                        return;

                    case ContentAlignment.BottomRight:
                        presentationInfo.TextRectangle.X = contentArea.Right - size.Width;
                        presentationInfo.TextRectangle.Y = contentArea.Bottom - size.Height;
                        return;
                }
            }
            else
            {
                // Cleared for the same reason as the image rectangle, when the text becomes null
                // or empty.
                presentationInfo.TextRectangle = Rectangle.Empty;
            }
        }

        /// <summary>
        /// Text is painted before the image, so where their rectangles overlap the image covers the
        /// text.
        /// </summary>
        private static void DrawContent(CustomRadioButton radioButton, Graphics graphics, RadioButtonPresentationInfo presentationInfo)
        {
            DrawText(radioButton, graphics, presentationInfo);
            DrawImage(radioButton, graphics, presentationInfo);
        }

        private static void DrawText(CustomRadioButton radioButton, Graphics graphics, RadioButtonPresentationInfo presentationInfo)
        {
            // The caller's clip is saved so it can be restored after clipping to the text
            // rectangle.
            Region clip = graphics.Clip;
            graphics.SetClip(presentationInfo.TextRectangle);
            Color textColor;
            switch (radioButton.State)
            {
                case Button.ButtonState.Normal:
                    // A checked button in the Normal state uses the hover colour, so the selected
                    // item keeps its highlight colour without the mouse over it.
                    textColor = radioButton.Checked ? radioButton.ForeColorHover : radioButton.ForeColor;
                    break;

                case Button.ButtonState.MouseDown:
                    textColor = radioButton.ForeColorDown;
                    break;

                case Button.ButtonState.MouseOver:
                    textColor = radioButton.ForeColorHover;
                    break;

                case Button.ButtonState.Disabled:
                    textColor = radioButton.ForeColorDisabled;
                    break;

                default:
                    textColor = radioButton.ForeColor;
                    break;
            }
            // Same flags as used when measuring in ArrangeDrawing, so the text wraps and aligns
            // the same way inside its rectangle.
            TextFormatFlags flags = GetTextFormatFlags(radioButton);
            TextRenderer.DrawText(graphics, radioButton.Text, radioButton.Font, presentationInfo.TextRectangle, textColor, flags);
            // Restores the caller's clip, so later drawing is not limited to the text rectangle.
            graphics.SetClip(clip, CombineMode.Replace);
        }
        /// <summary>
        /// Fetches the image again with the same lookup ArrangeDrawing used and draws it scaled to
        /// ImageRectangle, which has the image's own size.
        /// </summary>
        private static void DrawImage(CustomRadioButton radioButton, Graphics graphics, RadioButtonPresentationInfo presentationInfo)
        {
            Image imageToDraw = GetImage(radioButton);
            if (imageToDraw != null)
            {
                Region clip = graphics.Clip;
                graphics.SetClip(presentationInfo.ImageRectangle);
                graphics.DrawImage(imageToDraw, presentationInfo.ImageRectangle);
                graphics.SetClip(clip, CombineMode.Replace);
            }
        }
        /// <summary>
        /// Does nothing for an unchecked button, so neither the background nor the marker is
        /// painted in that state.
        /// </summary>
        private static void DrawStateBitmap(CustomRadioButton radioButton, Graphics graphics,
            RadioButtonPresentationInfo presentationInfo)
        {
            if (!radioButton.Checked)
            {
                return;
            }
            // The red strip starts at the client origin and spans the full height. Its width
            // matches the left inner margin.
            Rectangle redRect = new Rectangle(radioButton.ClientRectangle.Location, new Size(LeftRedWidth, radioButton.Height));
            // The white area starts where the red strip ends and covers the rest of the width.
            Rectangle whiteRect = new Rectangle(redRect.Right, redRect.Top, radioButton.Width - redRect.Width, radioButton.Height);
            graphics.DrawImage(Properties.Resources.RedRadioButtonL2R, redRect);
            graphics.DrawImage(Properties.Resources.DropDownMenu_SelectItemBackground, whiteRect);
            // The marker is painted after both backgrounds, so it appears on top of them.
            Bitmap stateBitmapToDraw = GetStateBitmap(radioButton);
            if (stateBitmapToDraw == null)
            {
                return;
            }
            graphics.DrawImage(stateBitmapToDraw, presentationInfo.StateBitmapRectangle);
        }

        /// <summary>
        /// Returns the same resource bitmap whatever the button's state, so the marker's size and
        /// look never change.
        /// </summary>
        private static Bitmap GetStateBitmap(CustomRadioButton radioButton)
        {
            return Properties.Resources.TreeNodeFoldedMark;
        }

        /// <summary>
        /// Converts TextAlign into TextRenderer flags. With AutoSize on, text stays on one line;
        /// otherwise WordBreak lets it wrap to the width it is measured and drawn in.
        /// </summary>
        private static TextFormatFlags GetTextFormatFlags(CustomRadioButton radioButton)
        {
            TextFormatFlags flags = radioButton.AutoSize ? TextFormatFlags.Default : TextFormatFlags.WordBreak;
            switch (radioButton.TextAlign)
            {
                case ContentAlignment.TopLeft:
                    return flags;

                case ContentAlignment.TopCenter:
                    return (flags | TextFormatFlags.HorizontalCenter);

                case ContentAlignment.TopRight:
                    return (flags | TextFormatFlags.Right);

                case ContentAlignment.MiddleLeft:
                    return (flags | TextFormatFlags.VerticalCenter);

                case ContentAlignment.MiddleCenter:
                    return (flags | (TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter));

                case ContentAlignment.MiddleRight:
                    return (flags | (TextFormatFlags.Right | TextFormatFlags.VerticalCenter));

                case ContentAlignment.BottomLeft:
                    return (flags | TextFormatFlags.Bottom);

                case ContentAlignment.BottomCenter:
                    return (flags | (TextFormatFlags.Bottom | TextFormatFlags.HorizontalCenter));

                case ContentAlignment.BottomRight:
                    return (flags | (TextFormatFlags.Bottom | TextFormatFlags.Right));
            }
            // Reached only for an alignment outside the nine cases, which leaves the text at the
            // top left.
            return flags;
        }

        /// <summary>
        /// Looks up the image in order of precedence: the Image property first, then the ImageList
        /// by key, then by index within range.
        /// </summary>
        private static Image GetImage(CustomRadioButton radioButton)
        {
            if (radioButton.Image != null)
            {
                return radioButton.Image;
            }
            if (radioButton.ImageList == null)
            {
                return null;
            }
            try
            {
                // A non-empty ImageKey is used even if it matches no entry. The index is then never
                // tried.
                if (!string.IsNullOrEmpty(radioButton.ImageKey))
                {
                    return radioButton.ImageList.Images[radioButton.ImageKey];
                }
                // The bounds check keeps an out-of-range index, including the negative default,
                // from reaching the indexer.
                if ((radioButton.ImageIndex >= 0) && (radioButton.ImageIndex < radioButton.ImageList.Images.Count))
                {
                    return radioButton.ImageList.Images[radioButton.ImageIndex];
                }
            }
            catch
            {
                // Any failure during the ImageList lookup counts as having no image, so layout and
                // drawing go on without one.
                return null;
            }
            return null;
        }
    }
}
