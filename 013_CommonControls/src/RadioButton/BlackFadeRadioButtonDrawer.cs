/*
 * Lays out and paints a custom radio button from a state bitmap showing checked or unchecked and
 * enabled or disabled, plus an optional image and optional text. Draw first runs ArrangeDrawing,
 * which stores the state bitmap, image and text rectangles in a RadioButtonPresentationInfo on the
 * args. Every later paint step reads those rectangles instead of recomputing them, so the arrange
 * step must come first. CalculatePreferredSize applies the same spacing rules to sizes only.
 * GetStateBitmap, GetImage and GetTextFormatFlags are shared by layout and painting so both work
 * from the same inputs.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using CommonControls.Properties;
using CommonControls.Utility;

namespace CommonControls.RadioButton
{
    public class BlackFadeRadioButtonDrawer : IControlDrawer
    {
        #region Constants

        /// <summary>
        /// Gap in pixels between the state bitmap and the content area, on whichever side the
        /// bitmap is aligned to. It is not applied for MiddleCenter, where bitmap and content
        /// overlap.
        /// </summary>
        private const int BitmapContentDistance = 5;

        #endregion

        #region Fields

        /// <summary>
        /// Zero padding around the whole layout. Every position and size formula still subtracts or
        /// adds it, so giving it real values moves all parts inward and enlarges the preferred size
        /// by the same amounts.
        /// </summary>
        private readonly static Padding InnerMargin = new Padding(0);

        #endregion

        #region IControlDrawer members

        public void Draw(IPresentationSeparated control, PresentationArgs args)
        {
            CustomRadioButton button = control as CustomRadioButton;
            if (button == null)
            {
                throw new ArgumentException("Is not a CustomRadioButton", "control");
            }

            // Info left on the args by an earlier pass is reused and overwritten in place. A
            // missing one, or one of another type, is replaced by a new one, which stays on the
            // args afterwards.
            RadioButtonPresentationInfo presentationInfo = args.PresenatationInfo as RadioButtonPresentationInfo;
            if (presentationInfo == null)
            {
                presentationInfo = new RadioButtonPresentationInfo();
                args.PresenatationInfo = presentationInfo;
            }

            Graphics graphics = args.Graphics;

            // ArrangeDrawing has to run first because the three paint steps only read the
            // rectangles it writes. The focus rectangle comes last so it is drawn over the text.
            ArrangeDrawing(button, graphics, presentationInfo);
            DrawStateBitmap(button, graphics, presentationInfo);
            DrawContent(button, graphics, presentationInfo);
            DrawFocusRectangle(button, graphics, presentationInfo);
        }

        /// <summary>
        /// Builds the size from the state bitmap, the larger of image and text in each direction,
        /// the gap and the margins, without laying anything out. With a 13×13 bitmap and 40×15
        /// text, MiddleLeft gives 13 + 5 + 40 = 58 by max(13, 15) = 15, TopCenter gives 40 by 13 +
        /// 5 + 15 = 33, and MiddleCenter gives 40 by 15.
        /// </summary>
        public Size CalculatePreferredSize(CustomRadioButton radioButton, Graphics graphics)
        {
            Bitmap stateBitmap = GetStateBitmap(radioButton);
            Size stateBitmapSize = stateBitmap.Size;

            Image image = GetImage(radioButton);
            Size imageSize = (image != null ? image.Size : Size.Empty);

            // Text is measured with no width limit, so it does not wrap here; null or empty text
            // counts as zero size.
            Size textSize = (!string.IsNullOrEmpty(radioButton.Text)
                                 ? TextRenderer.MeasureText(graphics, radioButton.Text, radioButton.Font)
                                 : Size.Empty);

            // Image and text share one content area and are aligned in it independently, so the
            // content needs only the larger of each dimension, not their sum.
            Size contentSize = new Size(Math.Max(imageSize.Width, textSize.Width),
                                        Math.Max(imageSize.Height, textSize.Height));

            Size prefSize = Size.Empty;

            switch (radioButton.CheckAlign)
            {
                // Bitmap above or below the content: widths overlap, and heights stack with the
                // gap between them.
                case ContentAlignment.TopCenter:
                case ContentAlignment.BottomCenter:
                    prefSize.Width = Math.Max(stateBitmapSize.Width, contentSize.Width);
                    prefSize.Height = stateBitmapSize.Height + contentSize.Height + BitmapContentDistance;
                    break;

                // Bitmap beside the content: widths stack with the gap between them, and heights
                // overlap.
                case ContentAlignment.TopLeft:
                case ContentAlignment.TopRight:
                case ContentAlignment.MiddleLeft:
                case ContentAlignment.MiddleRight:
                case ContentAlignment.BottomLeft:
                case ContentAlignment.BottomRight:
                    prefSize.Width = stateBitmapSize.Width + contentSize.Width + BitmapContentDistance;
                    prefSize.Height = Math.Max(stateBitmapSize.Height, contentSize.Height);
                    break;

                // Bitmap and content are centred over each other, so only the larger size counts
                // and no gap is added.
                case ContentAlignment.MiddleCenter:
                    prefSize.Width = Math.Max(stateBitmapSize.Width, contentSize.Width);
                    prefSize.Height = Math.Max(stateBitmapSize.Height, contentSize.Height);
                    break;
            }

            // Margins are added after the switch, so they apply to every alignment. A CheckAlign
            // value outside the nine cases leaves the size at zero before this point.
            prefSize.Width = prefSize.Width + InnerMargin.Horizontal;
            prefSize.Height = prefSize.Height + InnerMargin.Vertical;

            return prefSize;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Places the state bitmap by CheckAlign and derives the content rectangle as the space
        /// left beside, above or below it. It then places the image and the text inside that
        /// rectangle by their own alignments. All results go into presentationInfo; the content
        /// rectangle itself stays local and is not stored.
        /// </summary>
        private static void ArrangeDrawing(CustomRadioButton radioButton, Graphics graphics,
                                           RadioButtonPresentationInfo presentationInfo)
        {
            Bitmap stateBitmap = GetStateBitmap(radioButton);
            // The bitmap is placed at its natural size, so only its position varies by case.
            presentationInfo.StateBitmapRectangle.Size = stateBitmap.Size;
            Rectangle contentRectangle = new Rectangle();

            // Left alignments put the content to the right of the bitmap and right alignments put
            // it to the left. TopCenter puts the content below the bitmap, BottomCenter puts it
            // above, and MiddleCenter gives the content the whole client area on top of the
            // bitmap. Centring uses integer division, so an odd leftover pixel goes to the right
            // or bottom.
            switch (radioButton.CheckAlign)
            {
                case ContentAlignment.TopLeft:
                    presentationInfo.StateBitmapRectangle.X = InnerMargin.Left;
                    presentationInfo.StateBitmapRectangle.Y = InnerMargin.Top;

                    // For a 100×20 button with a 13×13 bitmap, the bitmap sits at X 0 and the
                    // content starts at 13 + 5 = 18, leaving 82 pixels of width.
                    contentRectangle.X = presentationInfo.StateBitmapRectangle.Right + BitmapContentDistance;
                    contentRectangle.Y = InnerMargin.Top;
                    contentRectangle.Width = radioButton.Width - InnerMargin.Right - contentRectangle.X;
                    contentRectangle.Height = radioButton.Height - InnerMargin.Vertical;
                    break;
                case ContentAlignment.TopCenter:
                    // For a 100-wide button and a 13-wide bitmap, X is (100 − 13) / 2 = 43. The
                    // content starts 5 pixels under the bitmap and takes the rest of the height.
                    presentationInfo.StateBitmapRectangle.X = InnerMargin.Left +
                                                              (radioButton.Width - InnerMargin.Horizontal -
                                                               stateBitmap.Width)/2;
                    presentationInfo.StateBitmapRectangle.Y = InnerMargin.Top;

                    contentRectangle.X = InnerMargin.Left;
                    contentRectangle.Y = presentationInfo.StateBitmapRectangle.Bottom + BitmapContentDistance;
                    contentRectangle.Width = radioButton.Width - InnerMargin.Horizontal;
                    contentRectangle.Height = radioButton.Height - InnerMargin.Bottom - contentRectangle.Y;
                    break;
                case ContentAlignment.TopRight:
                    // Right-aligned bitmap: X is 100 − 13 = 87, and the content width is 87 − 5 =
                    // 82, ending just before the gap.
                    presentationInfo.StateBitmapRectangle.X = radioButton.Width - InnerMargin.Right - stateBitmap.Width;
                    presentationInfo.StateBitmapRectangle.Y = InnerMargin.Top;

                    contentRectangle.X = InnerMargin.Left;
                    contentRectangle.Y = InnerMargin.Top;
                    contentRectangle.Width = presentationInfo.StateBitmapRectangle.Left - BitmapContentDistance -
                                             contentRectangle.X;
                    contentRectangle.Height = radioButton.Height - InnerMargin.Vertical;
                    break;
                case ContentAlignment.MiddleLeft:
                    presentationInfo.StateBitmapRectangle.X = InnerMargin.Left;
                    // Vertical centring: for a height of 20 and a 13-high bitmap, Y is (20 − 13) /
                    // 2 = 3.
                    presentationInfo.StateBitmapRectangle.Y = InnerMargin.Top +
                                                              (radioButton.Height - InnerMargin.Vertical -
                                                               stateBitmap.Height)/2;

                    contentRectangle.X = presentationInfo.StateBitmapRectangle.Right + BitmapContentDistance;
                    contentRectangle.Y = InnerMargin.Top;
                    contentRectangle.Width = radioButton.Width - InnerMargin.Right - contentRectangle.X;
                    contentRectangle.Height = radioButton.Height - InnerMargin.Vertical;
                    break;
                case ContentAlignment.MiddleCenter:
                    presentationInfo.StateBitmapRectangle.X = InnerMargin.Left +
                                                              (radioButton.Width - InnerMargin.Horizontal -
                                                               stateBitmap.Width)/2;
                    presentationInfo.StateBitmapRectangle.Y = InnerMargin.Top +
                                                              (radioButton.Height - InnerMargin.Vertical -
                                                               stateBitmap.Height)/2;

                    // The content covers the full client area minus margins and overlaps the
                    // centred bitmap.
                    contentRectangle.X = InnerMargin.Left;
                    contentRectangle.Y = InnerMargin.Top;
                    contentRectangle.Width = radioButton.Width - InnerMargin.Horizontal;
                    contentRectangle.Height = radioButton.Height - InnerMargin.Vertical;
                    break;
                case ContentAlignment.MiddleRight:
                    presentationInfo.StateBitmapRectangle.X = radioButton.Width - InnerMargin.Right - stateBitmap.Width;
                    presentationInfo.StateBitmapRectangle.Y = InnerMargin.Top +
                                                              (radioButton.Height - InnerMargin.Vertical -
                                                               stateBitmap.Height)/2;

                    contentRectangle.X = InnerMargin.Left;
                    contentRectangle.Y = InnerMargin.Top;
                    contentRectangle.Width = presentationInfo.StateBitmapRectangle.Left - BitmapContentDistance -
                                             contentRectangle.X;
                    contentRectangle.Height = radioButton.Height - InnerMargin.Vertical;
                    break;
                case ContentAlignment.BottomLeft:
                    presentationInfo.StateBitmapRectangle.X = InnerMargin.Left;
                    // The bitmap sits on the bottom edge, and the content still spans the full
                    // height to its right.
                    presentationInfo.StateBitmapRectangle.Y = radioButton.Height - InnerMargin.Bottom -
                                                              stateBitmap.Height;

                    contentRectangle.X = presentationInfo.StateBitmapRectangle.Right + BitmapContentDistance;
                    contentRectangle.Y = InnerMargin.Top;
                    contentRectangle.Width = radioButton.Width - InnerMargin.Right - contentRectangle.X;
                    contentRectangle.Height = radioButton.Height - InnerMargin.Vertical;
                    break;
                case ContentAlignment.BottomCenter:
                    presentationInfo.StateBitmapRectangle.X = InnerMargin.Left +
                                                              (radioButton.Width - InnerMargin.Horizontal -
                                                               stateBitmap.Width)/2;
                    presentationInfo.StateBitmapRectangle.Y = radioButton.Height - InnerMargin.Bottom -
                                                              stateBitmap.Height;

                    contentRectangle.X = InnerMargin.Left;
                    contentRectangle.Y = InnerMargin.Top;
                    contentRectangle.Width = radioButton.Width - InnerMargin.Horizontal;
                    // The content ends 5 pixels above the bottom-aligned bitmap, so for a 20-high
                    // button with a 13-high bitmap the bitmap Y is 7 and the content height is 7 −
                    // 5 = 2.
                    contentRectangle.Height = presentationInfo.StateBitmapRectangle.Top - BitmapContentDistance -
                                              contentRectangle.Y;
                    break;
                case ContentAlignment.BottomRight:
                    presentationInfo.StateBitmapRectangle.X = radioButton.Width - InnerMargin.Right - stateBitmap.Width;
                    presentationInfo.StateBitmapRectangle.Y = radioButton.Height - InnerMargin.Bottom -
                                                              stateBitmap.Height;

                    contentRectangle.X = InnerMargin.Left;
                    contentRectangle.Y = InnerMargin.Top;
                    contentRectangle.Width = presentationInfo.StateBitmapRectangle.Left - BitmapContentDistance -
                                             contentRectangle.X;
                    contentRectangle.Height = radioButton.Height - InnerMargin.Vertical;
                    break;
            }

            Image radioButtonImage = GetImage(radioButton);
            if (radioButtonImage != null)
            {
                // The image keeps its own size and is only positioned within the content
                // rectangle, not scaled to fit. An image larger than the area extends past it, and
                // centring then gives a negative offset.
                presentationInfo.ImageRectangle.Size = radioButtonImage.Size;
                switch (radioButton.ImageAlign)
                {
                    case ContentAlignment.TopLeft:
                        presentationInfo.ImageRectangle.X = contentRectangle.X;
                        presentationInfo.ImageRectangle.Y = contentRectangle.Y;
                        break;
                    case ContentAlignment.TopCenter:
                        // Centring uses integer division here too; a 16-wide image in an 82-wide
                        // area starting at 18 gets X 18 + (82 − 16) / 2 = 51.
                        presentationInfo.ImageRectangle.X = contentRectangle.X +
                                                            (contentRectangle.Width - radioButtonImage.Width)/2;
                        presentationInfo.ImageRectangle.Y = contentRectangle.Y;
                        break;
                    case ContentAlignment.TopRight:
                        presentationInfo.ImageRectangle.X = contentRectangle.Right - radioButtonImage.Width;
                        presentationInfo.ImageRectangle.Y = contentRectangle.Y;
                        break;
                    case ContentAlignment.MiddleLeft:
                        presentationInfo.ImageRectangle.X = contentRectangle.X;
                        presentationInfo.ImageRectangle.Y = contentRectangle.Y +
                                                            (contentRectangle.Height - radioButtonImage.Height)/2;
                        break;
                    case ContentAlignment.MiddleCenter:
                        presentationInfo.ImageRectangle.X = contentRectangle.X +
                                                            (contentRectangle.Width - radioButtonImage.Width)/2;
                        presentationInfo.ImageRectangle.Y = contentRectangle.Y +
                                                            (contentRectangle.Height - radioButtonImage.Height)/2;
                        break;
                    case ContentAlignment.MiddleRight:
                        presentationInfo.ImageRectangle.X = contentRectangle.Right - radioButtonImage.Width;
                        presentationInfo.ImageRectangle.Y = contentRectangle.Y +
                                                            (contentRectangle.Height - radioButtonImage.Height)/2;
                        break;
                    case ContentAlignment.BottomLeft:
                        presentationInfo.ImageRectangle.X = contentRectangle.X;
                        presentationInfo.ImageRectangle.Y = contentRectangle.Bottom - radioButtonImage.Height;
                        break;
                    case ContentAlignment.BottomCenter:
                        presentationInfo.ImageRectangle.X = contentRectangle.X +
                                                            (contentRectangle.Width - radioButtonImage.Width)/2;
                        presentationInfo.ImageRectangle.Y = contentRectangle.Bottom - radioButtonImage.Height;
                        break;
                    case ContentAlignment.BottomRight:
                        presentationInfo.ImageRectangle.X = contentRectangle.Right - radioButtonImage.Width;
                        presentationInfo.ImageRectangle.Y = contentRectangle.Bottom - radioButtonImage.Height;
                        break;
                }
            }
            else
            {
                // Cleared rather than left alone because the info object may be reused from an
                // earlier pass, which would otherwise keep an old image position.
                presentationInfo.ImageRectangle = Rectangle.Empty;
            }

            if (!string.IsNullOrEmpty(radioButton.Text))
            {
                // Measured with the same flags DrawText uses and within the content size, so
                // wrapping when AutoSize is off matches what is painted.
                TextFormatFlags textFormatFlags = GetTextFormatFlags(radioButton);
                Size textSize = TextRenderer.MeasureText(graphics, radioButton.Text, radioButton.Font,
                                                         contentRectangle.Size, textFormatFlags);
                // The text rectangle is exactly the measured size, and DrawText clips to it, so
                // this measurement decides how much of the text is visible.
                presentationInfo.TextRectangle.Size = textSize;

                switch (radioButton.TextAlign)
                {
                    case ContentAlignment.TopLeft:
                        presentationInfo.TextRectangle.X = contentRectangle.X;
                        presentationInfo.TextRectangle.Y = contentRectangle.Y;
                        break;
                    case ContentAlignment.TopCenter:
                        // Text is placed by TextAlign with the same formulas as the image but
                        // independently of where the image went, so text and image may overlap.
                        presentationInfo.TextRectangle.X = contentRectangle.X +
                                                           (contentRectangle.Width - textSize.Width)/2;
                        presentationInfo.TextRectangle.Y = contentRectangle.Y;
                        break;
                    case ContentAlignment.TopRight:
                        presentationInfo.TextRectangle.X = contentRectangle.Right - textSize.Width;
                        presentationInfo.TextRectangle.Y = contentRectangle.Y;
                        break;
                    case ContentAlignment.MiddleLeft:
                        presentationInfo.TextRectangle.X = contentRectangle.X;
                        presentationInfo.TextRectangle.Y = contentRectangle.Y +
                                                           (contentRectangle.Height - textSize.Height)/2;
                        break;
                    case ContentAlignment.MiddleCenter:
                        presentationInfo.TextRectangle.X = contentRectangle.X +
                                                           (contentRectangle.Width - textSize.Width)/2;
                        presentationInfo.TextRectangle.Y = contentRectangle.Y +
                                                           (contentRectangle.Height - textSize.Height)/2;
                        break;
                    case ContentAlignment.MiddleRight:
                        presentationInfo.TextRectangle.X = contentRectangle.Right - textSize.Width;
                        presentationInfo.TextRectangle.Y = contentRectangle.Y +
                                                           (contentRectangle.Height - textSize.Height)/2;
                        break;
                    case ContentAlignment.BottomLeft:
                        presentationInfo.TextRectangle.X = contentRectangle.X;
                        presentationInfo.TextRectangle.Y = contentRectangle.Bottom - textSize.Height;
                        break;
                    case ContentAlignment.BottomCenter:
                        presentationInfo.TextRectangle.X = contentRectangle.X +
                                                           (contentRectangle.Width - textSize.Width)/2;
                        presentationInfo.TextRectangle.Y = contentRectangle.Bottom - textSize.Height;
                        break;
                    case ContentAlignment.BottomRight:
                        presentationInfo.TextRectangle.X = contentRectangle.Right - textSize.Width;
                        presentationInfo.TextRectangle.Y = contentRectangle.Bottom - textSize.Height;
                        break;
                }
            }
            else
            {
                // An empty text rectangle also makes DrawFocusRectangle skip the focus cue, and it
                // replaces any old value from a reused info object.
                presentationInfo.TextRectangle = Rectangle.Empty;
            }
        }

        /// <summary>
        /// Text is painted before the image, so where the two rectangles overlap the image covers
        /// the text.
        /// </summary>
        private static void DrawContent(CustomRadioButton radioButton, Graphics graphics,
                                        RadioButtonPresentationInfo presentationInfo)
        {
            DrawText(radioButton, graphics, presentationInfo);
            DrawImage(radioButton, graphics, presentationInfo);
        }

        private static void DrawText(CustomRadioButton radioButton, Graphics graphics,
                                     RadioButtonPresentationInfo presentationInfo)
        {
            // The clip is narrowed to the measured text rectangle for the call. The saved clip is
            // then restored with Replace, so later steps and the caller see the original clipping.
            Region oldClip = graphics.Clip;
            graphics.SetClip(presentationInfo.TextRectangle);

            TextFormatFlags textFormat = GetTextFormatFlags(radioButton);
            TextRenderer.DrawText(graphics, radioButton.Text, radioButton.Font,
                                  presentationInfo.TextRectangle, radioButton.ForeColor, textFormat);

            graphics.SetClip(oldClip, CombineMode.Replace);
        }

        /// <summary>
        /// GetImage is queried again rather than stored, so it yields the image ArrangeDrawing used
        /// only while the button's image properties stay unchanged between the two calls.
        /// </summary>
        private static void DrawImage(CustomRadioButton radioButton, Graphics graphics,
                                      RadioButtonPresentationInfo presentationInfo)
        {
            Image image = GetImage(radioButton);
            if (image == null)
            {
                return;
            }

            Region oldClip = graphics.Clip;
            graphics.SetClip(presentationInfo.ImageRectangle);
            // ImageRectangle has the image's own size, so the image is drawn unscaled, and the
            // clip keeps it inside that rectangle.
            graphics.DrawImage(image, presentationInfo.ImageRectangle);
            graphics.SetClip(oldClip, CombineMode.Replace);
        }

        private static void DrawStateBitmap(CustomRadioButton radioButton, Graphics graphics,
                                            RadioButtonPresentationInfo presentationInfo)
        {
            Bitmap stateBitmap = GetStateBitmap(radioButton);
            if (stateBitmap == null)
            {
                return;
            }

            // Drawn into a rectangle of the bitmap's own size, so no scaling takes place.
            graphics.DrawImage(stateBitmap, presentationInfo.StateBitmapRectangle);
        }

        private static void DrawFocusRectangle(CustomRadioButton radioButton, Graphics graphics,
                                               RadioButtonPresentationInfo presentationInfo)
        {
            // A focus cue is shown only while the button is focused and has text, and it is drawn
            // around the text rectangle rather than the whole control.
            if (!radioButton.Focused)
            {
                return;
            }

            if (presentationInfo.TextRectangle.IsEmpty)
            {
                return;
            }

            Color backColor = radioButton.ForeColor;
            Color foreColor = radioButton.GetConcrateBackColor();

            // The local named backColor fills ControlPaint's foreground argument and foreColor
            // fills its background argument, so the button's ForeColor is passed as the foreground
            // colour.
            ControlPaint.DrawFocusRectangle(graphics, presentationInfo.TextRectangle, backColor, foreColor);
        }

        /// <summary>
        /// Picks one of four bitmap resources from State and Checked. Disabled selects the disabled
        /// pair, while Normal, MouseOver and MouseDown share the enabled pair, so there are no
        /// separate hover or pressed images. Any other State value keeps the unchecked enabled
        /// bitmap whatever Checked is.
        /// </summary>
        private static Bitmap GetStateBitmap(CustomRadioButton radioButton)
        {
            Bitmap btm = Resources.RadioButton_Uncheck;
            switch (radioButton.State)
            {
                case Button.ButtonState.Disabled:
                    btm = (radioButton.Checked ? Resources.RadiobuttonDis_Check : Resources.RadiobuttonDis_UnCheck);
                    break;
                case Button.ButtonState.MouseOver:
                case Button.ButtonState.MouseDown:
                case Button.ButtonState.Normal:
                    btm = (radioButton.Checked ? Resources.RadioButton_Check : Resources.RadioButton_Uncheck);
                    break;
            }

            return btm;
        }

        private static TextFormatFlags GetTextFormatFlags(CustomRadioButton radioButton)
        {
            // AutoSize text gets no word wrapping, while a fixed-size button wraps words within
            // the width it is given.
            TextFormatFlags textFormat = (radioButton.AutoSize ? TextFormatFlags.Default : TextFormatFlags.WordBreak);

            // TextFormatFlags.Left and Top are zero, so the MiddleLeft and BottomLeft cases add
            // only their vertical flag and still align left. Values outside the nine alignments
            // fall back to top-left.
            switch (radioButton.TextAlign)
            {
                case ContentAlignment.TopLeft:
                    textFormat |= TextFormatFlags.Top | TextFormatFlags.Left;
                    break;
                case ContentAlignment.TopCenter:
                    textFormat |= TextFormatFlags.Top | TextFormatFlags.HorizontalCenter;
                    break;
                case ContentAlignment.TopRight:
                    textFormat |= TextFormatFlags.Top | TextFormatFlags.Right;
                    break;
                case ContentAlignment.MiddleLeft:
                    textFormat |= TextFormatFlags.VerticalCenter;
                    break;
                case ContentAlignment.MiddleCenter:
                    textFormat |= TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter;
                    break;
                case ContentAlignment.MiddleRight:
                    textFormat |= TextFormatFlags.Right | TextFormatFlags.VerticalCenter;
                    break;
                case ContentAlignment.BottomLeft:
                    textFormat |= TextFormatFlags.Bottom;
                    break;
                case ContentAlignment.BottomCenter:
                    textFormat |= TextFormatFlags.Bottom | TextFormatFlags.HorizontalCenter;
                    break;
                case ContentAlignment.BottomRight:
                    textFormat |= TextFormatFlags.Bottom | TextFormatFlags.Right;
                    break;
                default:
                    textFormat |= TextFormatFlags.Top | TextFormatFlags.Left;
                    break;
            }

            return textFormat;
        }

        private static Image GetImage(CustomRadioButton radioButton)
        {
            // An explicit Image wins over the ImageList. A non-empty ImageKey wins over ImageIndex,
            // even when that key finds nothing.
            if (radioButton.Image != null)
            {
                return radioButton.Image;
            }

            if (radioButton.ImageList == null)
            {
                return null;
            }

            // Any exception from the image list lookup becomes null, which callers treat as having
            // no image.
            try
            {
                if (!string.IsNullOrEmpty(radioButton.ImageKey))
                {
                    return radioButton.ImageList.Images[radioButton.ImageKey];
                }

                // A negative index or one past the end of the list yields null rather than an
                // exception.
                if (radioButton.ImageIndex >= 0 && radioButton.ImageIndex < radioButton.ImageList.Images.Count)
                {
                    return radioButton.ImageList.Images[radioButton.ImageIndex];
                }
            }
            catch (Exception)
            {
                return null;
            }

            return null;
        }
        #endregion
    }
}
