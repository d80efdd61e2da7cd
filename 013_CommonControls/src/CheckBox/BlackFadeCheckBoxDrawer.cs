/*
 * Lays out and paints a custom check box made of a state bitmap, an optional image, optional text
 * and a focus cue. Draw checks its arguments, then ArrangeDrawing works out the bitmap, image and
 * text rectangles and stores them in a CheckBoxPresentationInfo carried on the PresentationArgs.
 * The Draw helpers then read those rectangles and paint the bitmap, the text, the image and the
 * focus rectangle, in that order. CalculatePreferredSize uses the same bitmap, image, text size
 * and gap to report a size that fits the content. The helpers choose the bitmap and text color
 * from the control's State and Checked values, the image from Image or ImageList, and TextRenderer
 * flags from TextAlign and AutoSize.
 */
using System.Drawing;
using System.Windows.Forms;
using CommonControls.Button;
using CommonControls.Utility;
using ButtonState = CommonControls.Button.ButtonState;

namespace CommonControls.CheckBox
{
  /// <summary>
  /// Holds no per-control state: every call reads the control and writes its layout into the
  /// presentation info passed in, so one instance could serve several check boxes.
  /// </summary>
  internal class BlackFadeCheckBoxDrawer : IControlDrawer
  {
    #region Constants

    /// <summary>
    /// Pixel gap between the state bitmap and the content area; ArrangeDrawing and
    /// CalculatePreferredSize both add it, so changing it here keeps the measured and painted
    /// layouts in step.
    /// </summary>
    private const int BitmapContentDistance = 5;

    #endregion

    #region Constructor

    /// <summary>
    /// No setup is needed, because the drawer keeps only static read-only values.
    /// </summary>
    public BlackFadeCheckBoxDrawer()
    {

    }

    #endregion

    #region Fields

    /// <summary>
    /// Padding between the control's edges and everything drawn; at zero every InnerMargin term in
    /// layout and preferred size adds nothing, but the formulas already account for each side if it
    /// is changed.
    /// </summary>
    private static readonly Padding InnerMargin = new Padding(0);

    #endregion
    #region Methods

    public void Draw(IPresentationSeparated control, PresentationArgs args)
    {
      // Only CustomCheckBox is supported because layout reads its CheckAlign, ImageAlign, State
      // and related members; any other control throws ArgumentException naming the control
      // parameter.
      var checkBox = control as CustomCheckBox;
      if (checkBox == null)
      {
        throw new System.ArgumentException("Is not a CustomCheckBox", "control");
      }           

      // When the args carry no presentation info, or info of another type, a fresh one is created
      // and stored back on the args so the computed rectangles stay reachable after this call.
      var presentationInfo = args.PresenatationInfo as CheckBoxPresentationInfo;
      if (presentationInfo == null)
      {
        presentationInfo = new CheckBoxPresentationInfo();
        args.PresenatationInfo = presentationInfo;
      }

      var graphics = args.Graphics;

      graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
      // Layout must run first: every draw step below reads the rectangles ArrangeDrawing writes,
      // and without it they would paint with whatever the presentation info held before.
      ArrangeDrawing(checkBox, graphics, presentationInfo);

      // The order sets the stacking: the bitmap goes down first, then text and image, and the
      // focus rectangle comes last so nothing covers it.
      DrawStateBitmap(checkBox, graphics, presentationInfo);
      DrawContent(checkBox, graphics, presentationInfo);      
      DrawFocusRectangle(checkBox, graphics, presentationInfo);      
    }

    /// <summary>
    /// Returns the smallest size that fits the state bitmap plus the larger of image and text,
    /// stacked on the side given by CheckAlign. Example with a 20x20 bitmap and 60x15 text:
    /// MiddleLeft gives 20+60+5 = 85 wide and max(20,15) = 20 high; TopCenter gives max(20,60) = 60
    /// wide and 20+15+5 = 40 high.
    /// </summary>
    public Size CalculatePreferredSize(CustomCheckBox checkBox, Graphics graphics)
    {
      var bitmap = GetStateBitmap(checkBox);
      var bitmapSize = bitmap.Size;

      var image = GetImage(checkBox);
      var iconSize = image != null ? image.Size : Size.Empty;

      // Measured without a width limit or wrap flags, so the preferred width is that of the
      // unwrapped text; empty or null text contributes nothing.
      var textSize = !string.IsNullOrEmpty(checkBox.Text)
                       ? TextRenderer.MeasureText(graphics, checkBox.Text, checkBox.Font)
                       : Size.Empty;
      // Image and text share one content area and overlap rather than sitting side by side, so the
      // content needs only the larger value in each dimension.
      var contentSize = new Size(System.Math.Max(iconSize.Width, textSize.Width),
                                 System.Math.Max(iconSize.Height, textSize.Height));

      var preferredSize = Size.Empty;
      switch (checkBox.CheckAlign)
      {
        // In TopCenter and BottomCenter placements the bitmap and content are treated as stacked
        // vertically, with the gap added once to the height.
        case ContentAlignment.BottomCenter:
        case ContentAlignment.TopCenter:
        {
          preferredSize.Width = System.Math.Max(bitmapSize.Width, contentSize.Width);
          preferredSize.Height = bitmapSize.Height + contentSize.Height + BitmapContentDistance;
        }
          break;
        // MiddleCenter puts the bitmap on top of the content area, so neither the two sizes nor
        // the gap are added together.
        case ContentAlignment.MiddleCenter:
        {
          preferredSize.Width = System.Math.Max(bitmapSize.Width, contentSize.Width);
          preferredSize.Height = System.Math.Max(bitmapSize.Height, contentSize.Height);
        }
          break;
        case ContentAlignment.MiddleLeft:
        case ContentAlignment.MiddleRight:
        case ContentAlignment.BottomLeft:
        case ContentAlignment.BottomRight:
        case ContentAlignment.TopLeft:
        case ContentAlignment.TopRight:
        {
          preferredSize.Width = bitmapSize.Width + contentSize.Width + BitmapContentDistance;
          preferredSize.Height = System.Math.Max(bitmapSize.Height, contentSize.Height);
        }
          break;
      }

      // With InnerMargin at zero these add nothing; Horizontal and Vertical are the sums of the
      // opposite sides.
      preferredSize.Width += InnerMargin.Horizontal;
      preferredSize.Height += InnerMargin.Vertical;

      return preferredSize;
    }

    #region Draw

    /// <summary>
    /// Fills StateBitmapRectangle, ImageRectangle and TextRectangle in control coordinates.
    /// CheckAlign first places the bitmap and yields a content rectangle for the remaining space;
    /// image and text are then each aligned inside that rectangle independently, so they can
    /// overlap.
    /// </summary>
    private static void ArrangeDrawing(CustomCheckBox checkBox,
                                       Graphics graphics,
                                       CheckBoxPresentationInfo presentationInfo)
    {
      var bitmap = GetStateBitmap(checkBox);
      // Only the size is set here; the switch below sets the position from CheckAlign.
      presentationInfo.StateBitmapRectangle.Size = bitmap.Size;

      // Content area left over after the bitmap is placed; it stays zero-sized if CheckAlign
      // matches none of the cases.
      var contentRectangle = new Rectangle();

      //Arrange Check Icon
      switch (checkBox.CheckAlign)
      {
        // The bitmap sits in the top-left corner and the content takes the full inner height to
        // its right, starting one gap past the bitmap's right edge.
        case ContentAlignment.TopLeft:
        {
          presentationInfo.StateBitmapRectangle.X = InnerMargin.Left;
          presentationInfo.StateBitmapRectangle.Y = InnerMargin.Top;

          contentRectangle.X = presentationInfo.StateBitmapRectangle.Right + BitmapContentDistance;
          contentRectangle.Y = InnerMargin.Top;
          contentRectangle.Width = checkBox.Width - InnerMargin.Right - contentRectangle.X;
          contentRectangle.Height = checkBox.Height - InnerMargin.Vertical;
        }
          break;
        // Centered horizontally with content below: in an 80x50 control with a 20x20 bitmap, the
        // bitmap lands at (30,0) and the content runs from Y 25 to the bottom, a height of 25.
        case ContentAlignment.TopCenter:
        {
          presentationInfo.StateBitmapRectangle.X = InnerMargin.Left + (checkBox.Width - InnerMargin.Horizontal - bitmap.Width) / 2;
          presentationInfo.StateBitmapRectangle.Y = InnerMargin.Top;

          contentRectangle.X = InnerMargin.Left;
          contentRectangle.Y = presentationInfo.StateBitmapRectangle.Bottom + BitmapContentDistance;
          contentRectangle.Width = checkBox.Width - InnerMargin.Horizontal;
          contentRectangle.Height = checkBox.Height - InnerMargin.Bottom - contentRectangle.Y;
        }
          break;
        // In the right-aligned cases the content starts at the left margin and ends one gap before
        // the bitmap's left edge.
        case ContentAlignment.TopRight:
        {
          presentationInfo.StateBitmapRectangle.X = checkBox.Width - InnerMargin.Right - bitmap.Width;
          presentationInfo.StateBitmapRectangle.Y = InnerMargin.Top;

          contentRectangle.X = InnerMargin.Left;
          contentRectangle.Y = InnerMargin.Top;
          contentRectangle.Width = presentationInfo.StateBitmapRectangle.Left - BitmapContentDistance - contentRectangle.X;
          contentRectangle.Height = checkBox.Height - InnerMargin.Vertical;
        }
          break;
        // Vertical centering uses integer division: a 30-high control and a 20-high bitmap give Y
        // = (30-20)/2 = 5, and in a 100-wide control the content starts at X 20+5 = 25 and is 75
        // wide.
        case ContentAlignment.MiddleLeft:
        {
          presentationInfo.StateBitmapRectangle.X = InnerMargin.Left;
          presentationInfo.StateBitmapRectangle.Y = InnerMargin.Top + (checkBox.Height - InnerMargin.Vertical - bitmap.Height)/2;

          contentRectangle.X = presentationInfo.StateBitmapRectangle.Right + BitmapContentDistance;
          contentRectangle.Y = InnerMargin.Top;
          contentRectangle.Width = checkBox.Width - InnerMargin.Right - contentRectangle.X;
          contentRectangle.Height = checkBox.Height - InnerMargin.Vertical;
        }
          break;
        // The bitmap is centered both ways and the content is the whole inner area, so the bitmap
        // sits beneath any image and text.
        case ContentAlignment.MiddleCenter:
        {
          presentationInfo.StateBitmapRectangle.X = InnerMargin.Left + (checkBox.Width - InnerMargin.Horizontal - bitmap.Width) / 2;
          presentationInfo.StateBitmapRectangle.Y = InnerMargin.Top + (checkBox.Height - InnerMargin.Vertical - bitmap.Height)/2;

          contentRectangle.X = InnerMargin.Left;
          contentRectangle.Y = InnerMargin.Top;
          contentRectangle.Width = checkBox.Width - InnerMargin.Horizontal;
          contentRectangle.Height = checkBox.Height - InnerMargin.Vertical;
        }
          break;
        case ContentAlignment.MiddleRight:
        {
          presentationInfo.StateBitmapRectangle.X = checkBox.Width - InnerMargin.Right - bitmap.Width;
          presentationInfo.StateBitmapRectangle.Y = InnerMargin.Top + (checkBox.Height - InnerMargin.Vertical - bitmap.Height)/2;

          contentRectangle.X = InnerMargin.Left;
          contentRectangle.Y = InnerMargin.Top;
          contentRectangle.Width = presentationInfo.StateBitmapRectangle.Left - BitmapContentDistance - contentRectangle.X;
          contentRectangle.Height = checkBox.Height - InnerMargin.Vertical;
        }
          break;
        // The bitmap goes in the bottom-left corner, but the content still covers the full height
        // to its right, not just the area above the bitmap.
        case ContentAlignment.BottomLeft:
        {
          presentationInfo.StateBitmapRectangle.X = InnerMargin.Left;
          presentationInfo.StateBitmapRectangle.Y = checkBox.Height - InnerMargin.Bottom - bitmap.Height;

          contentRectangle.X = presentationInfo.StateBitmapRectangle.Right + BitmapContentDistance;
          contentRectangle.Y = InnerMargin.Top;
          contentRectangle.Width = checkBox.Width - InnerMargin.Right - contentRectangle.X;
          contentRectangle.Height = checkBox.Height - InnerMargin.Vertical;
        }
          break;
        // This is the only case with content above the bitmap: its height runs from the top margin
        // to the bitmap's top minus the gap.
        case ContentAlignment.BottomCenter:
        {
          presentationInfo.StateBitmapRectangle.X = InnerMargin.Left + (checkBox.Width - InnerMargin.Horizontal - bitmap.Width) / 2;
          presentationInfo.StateBitmapRectangle.Y = checkBox.Height - InnerMargin.Bottom - bitmap.Height;

          contentRectangle.X = InnerMargin.Left;
          contentRectangle.Y = InnerMargin.Top;
          contentRectangle.Width = checkBox.Width - InnerMargin.Horizontal;
          contentRectangle.Height = presentationInfo.StateBitmapRectangle.Top - BitmapContentDistance - contentRectangle.Y;
        }
          break;
        // The bitmap goes in the bottom-right corner and the content fills the full inner height
        // to its left.
        case ContentAlignment.BottomRight:
        {
          presentationInfo.StateBitmapRectangle.X = checkBox.Width - InnerMargin.Right - bitmap.Width;
          presentationInfo.StateBitmapRectangle.Y = checkBox.Height - InnerMargin.Bottom - bitmap.Height;

          contentRectangle.X = InnerMargin.Left;
          contentRectangle.Y = InnerMargin.Top;
          contentRectangle.Width = presentationInfo.StateBitmapRectangle.Left - BitmapContentDistance - contentRectangle.X;
          contentRectangle.Height = checkBox.Height - InnerMargin.Vertical;
        }
          break;
      }

      //Arrange Image and Text
      var image = GetImage(checkBox);
      // Without an image the rectangle is reset to empty, so a position from an earlier layout is
      // not kept.
      if (image != null)
      {
        presentationInfo.ImageRectangle.Size = image.Size;

        // Each ImageAlign case places the image at its own size within the content rectangle;
        // centering offsets use integer division and go negative when the image is larger than the
        // content area, pushing it past the content edges.
        switch (checkBox.ImageAlign)
        {
          case ContentAlignment.TopLeft:
          {
            presentationInfo.ImageRectangle.X = contentRectangle.X;
            presentationInfo.ImageRectangle.Y = contentRectangle.Y;
          }
            break;
          case ContentAlignment.TopCenter:
          {
            presentationInfo.ImageRectangle.X = contentRectangle.X + (contentRectangle.Width - image.Width)/2;
            presentationInfo.ImageRectangle.Y = contentRectangle.Y;
          }
            break;
          case ContentAlignment.TopRight:
          {
            presentationInfo.ImageRectangle.X = contentRectangle.Right - image.Width;
            presentationInfo.ImageRectangle.Y = contentRectangle.Y;
          }
            break;
          case ContentAlignment.MiddleLeft:
          {
            presentationInfo.ImageRectangle.X = contentRectangle.X;
            presentationInfo.ImageRectangle.Y = contentRectangle.Y + (contentRectangle.Height - image.Height)/2;
          }
            break;
          case ContentAlignment.MiddleCenter:
          {
            presentationInfo.ImageRectangle.X = contentRectangle.X + (contentRectangle.Width - image.Width) / 2;
            presentationInfo.ImageRectangle.Y = contentRectangle.Y + (contentRectangle.Height - image.Height) / 2;
          }
            break;
          case ContentAlignment.MiddleRight:
          {
            presentationInfo.ImageRectangle.X = contentRectangle.Right - image.Width;
            presentationInfo.ImageRectangle.Y = contentRectangle.Y + (contentRectangle.Height - image.Height) / 2;
          }
            break;
          case ContentAlignment.BottomLeft:
          {
            presentationInfo.ImageRectangle.X = contentRectangle.X;
            presentationInfo.ImageRectangle.Y = contentRectangle.Bottom - image.Height;
          }
            break;
          case ContentAlignment.BottomCenter:
          {
            presentationInfo.ImageRectangle.X = contentRectangle.X + (contentRectangle.Width - image.Width) / 2;
            presentationInfo.ImageRectangle.Y = contentRectangle.Bottom - image.Height;
          }
            break;
          case ContentAlignment.BottomRight:
          {
            presentationInfo.ImageRectangle.X = contentRectangle.Right - image.Width;
            presentationInfo.ImageRectangle.Y = contentRectangle.Bottom - image.Height;
          }
            break;
        }
      }
      else
      {
        presentationInfo.ImageRectangle = Rectangle.Empty;
      }

      if (!string.IsNullOrEmpty(checkBox.Text))
      {
        var textFormatFlags = GetTextFormatFlags(checkBox);
        // Measuring against the content size, with the same flags used for drawing, lets WordBreak
        // wrap text to the content width when AutoSize is off, so the measured height covers every
        // wrapped line.
        var textSize = TextRenderer.MeasureText(graphics, checkBox.Text, checkBox.Font, contentRectangle.Size, textFormatFlags);
        presentationInfo.TextRectangle.Size = textSize;

        // TextAlign places the measured block the way ImageAlign places the image; for example
        // MiddleCenter with a 75x30 content area and 40x14 text gives an offset of ((75-40)/2,
        // (30-14)/2) = (17, 8) from the content origin.
        switch (checkBox.TextAlign)
        {
          case ContentAlignment.TopLeft:
          {
            presentationInfo.TextRectangle.X = contentRectangle.X;
            presentationInfo.TextRectangle.Y = contentRectangle.Y;
          }
            break;
          case ContentAlignment.TopCenter:
          {
            presentationInfo.TextRectangle.X = contentRectangle.X + (contentRectangle.Width - textSize.Width) / 2;
            presentationInfo.TextRectangle.Y = contentRectangle.Y;
          }
            break;
          case ContentAlignment.TopRight:
          {
            presentationInfo.TextRectangle.X = contentRectangle.Right - textSize.Width;
            presentationInfo.TextRectangle.Y = contentRectangle.Y;
          }
            break;
          case ContentAlignment.MiddleLeft:
          {
            presentationInfo.TextRectangle.X = contentRectangle.X;
            presentationInfo.TextRectangle.Y = contentRectangle.Y + (contentRectangle.Height - textSize.Height) / 2;
          }
            break;
          case ContentAlignment.MiddleCenter:
          {
            presentationInfo.TextRectangle.X = contentRectangle.X + (contentRectangle.Width - textSize.Width) / 2;
            presentationInfo.TextRectangle.Y = contentRectangle.Y + (contentRectangle.Height - textSize.Height) / 2;
          }
            break;
          case ContentAlignment.MiddleRight:
          {
            presentationInfo.TextRectangle.X = contentRectangle.Right - textSize.Width;
            presentationInfo.TextRectangle.Y = contentRectangle.Y + (contentRectangle.Height - textSize.Height) / 2;
          }
            break;
          case ContentAlignment.BottomLeft:
          {
            presentationInfo.TextRectangle.X = contentRectangle.X;
            presentationInfo.TextRectangle.Y = contentRectangle.Bottom - textSize.Height;
          }
            break;
          case ContentAlignment.BottomCenter:
          {
            presentationInfo.TextRectangle.X = contentRectangle.X + (contentRectangle.Width - textSize.Width) / 2;
            presentationInfo.TextRectangle.Y = contentRectangle.Bottom - textSize.Height;
          }
            break;
          case ContentAlignment.BottomRight:
          {
            presentationInfo.TextRectangle.X = contentRectangle.Right - textSize.Width;
            presentationInfo.TextRectangle.Y = contentRectangle.Bottom - textSize.Height;
          }
            break;
        }
      }
      else
      {
        // An empty TextRectangle also makes DrawFocusRectangle skip the focus cue and gives
        // DrawText a zero-area clip.
        presentationInfo.TextRectangle = Rectangle.Empty;
      }
    }

    private static void DrawContent(CustomCheckBox checkBox, Graphics graphics, CheckBoxPresentationInfo presentationInfo)
    {
      // Text is painted before the image, so where the two overlap the image covers the text.
      DrawText(checkBox, graphics, presentationInfo);
      DrawImage(checkBox, graphics, presentationInfo);
    }

    private static void DrawText(CustomCheckBox checkBox, Graphics graphics, CheckBoxPresentationInfo presentationInfo)
    {
      var textColor = GetTextColor(checkBox);

      // The clip is saved here and restored with Replace afterwards, so later painting on the same
      // Graphics is not limited to the text rectangle.
      var previousClip = graphics.Clip;
      // Clipping to the measured rectangle keeps glyphs from spilling outside the area computed in
      // ArrangeDrawing.
      graphics.SetClip(presentationInfo.TextRectangle);

      var textFormatFlags = GetTextFormatFlags(checkBox);
      // Uses the same flags as the measurement in ArrangeDrawing, so wrapping at draw time matches
      // the measured rectangle.
      TextRenderer.DrawText(graphics, checkBox.Text, checkBox.Font, presentationInfo.TextRectangle, textColor, textFormatFlags);

      graphics.SetClip(previousClip, System.Drawing.Drawing2D.CombineMode.Replace);
    }

    private static void DrawImage(CustomCheckBox checkBox, Graphics graphics, CheckBoxPresentationInfo presentationInfo)
    {
      var image = GetImage(checkBox);
      if (image == null)
      {
        return;
      }

      var previousClip = graphics.Clip;
      graphics.SetClip(presentationInfo.ImageRectangle);
      // The rectangle has the image's own size, so the image is drawn unscaled, and the clip trims
      // anything outside that rectangle.
      graphics.DrawImage(image, presentationInfo.ImageRectangle);
      graphics.SetClip(previousClip, System.Drawing.Drawing2D.CombineMode.Replace);
    }

    private static void DrawStateBitmap(CustomCheckBox checkBox, Graphics graphics,
                                        CheckBoxPresentationInfo presentationInfo)
    {
      var image = GetStateBitmap(checkBox);
      if (image == null)
      {
        return;
      }

      // Drawn into the rectangle that ArrangeDrawing sized to this same bitmap, so it keeps its
      // natural size.
      graphics.DrawImage(image, presentationInfo.StateBitmapRectangle);
    }

    private static void DrawFocusRectangle(CustomCheckBox checkBox, Graphics graphics,
                                           CheckBoxPresentationInfo presentationInfo)
    {
      // The focus cue appears only when the control has focus and has text, and it outlines the
      // text rectangle rather than the whole control.
      if (!checkBox.Focused)
      {
        return;
      }

      if (presentationInfo.TextRectangle.IsEmpty)
      {
        return;
      }
      var color = checkBox.ForeColor;
      // The back color comes from ColorUtility rather than straight from BackColor, and is passed
      // with ForeColor to ControlPaint to draw the focus outline.
      var backColor = ColorUtility.GetConcrateBackColor(checkBox);
      var rectangle = presentationInfo.TextRectangle;
      ControlPaint.DrawFocusRectangle(graphics, rectangle, color, backColor);
    }

    /// <summary>
    /// When the control is disabled, covers its whole area with BackColor at alpha 150 of 255,
    /// partly washing out whatever was painted before it.
    /// </summary>
    private static void DrawDisableRectangle(CustomCheckBox checkBox, System.Drawing.Graphics graphics, CheckBoxPresentationInfo presentationInfo)
    {
      if (checkBox.Enabled)
      {
        return;
      }
      var rectangle = new Rectangle(0, 0, checkBox.Size.Width, checkBox.Size.Height);
      var brush = new SolidBrush(System.Drawing.Color.FromArgb(150, checkBox.BackColor));
      graphics.FillRectangle(brush, rectangle);
    }

    #endregion

    #region Helper

    /// <summary>
    /// Chooses one of four resource bitmaps from State and Checked. MouseOver and MouseDown share
    /// the Normal images, so hover and press change only the text color; a state outside the listed
    /// cases keeps the unchecked normal bitmap set first.
    /// </summary>
    private static Bitmap GetStateBitmap(CustomCheckBox checkBox)
    {
      var bitmap = Properties.Resources.CheckBoxNormal;

      switch (checkBox.State)
      {
        // Disabled has its own pair of images, one for checked and one for unchecked.
        case ButtonState.Disabled:
          {
            bitmap = checkBox.Checked
                         ? Properties.Resources.CheckBoxCheckedDisabled
                         : Properties.Resources.CheckBoxNormalDisabled;
          }
          break;
        case ButtonState.MouseOver:
        case ButtonState.MouseDown:
        case ButtonState.Normal:
          {
            bitmap = checkBox.Checked
                        ? Properties.Resources.CheckBoxChecked
                        : Properties.Resources.CheckBoxNormal;
          }
          break;
      }

      return bitmap;
    }

    /// <summary>
    /// Brush version of GetTextColor with the same mapping from state to color; each call returns a
    /// new SolidBrush.
    /// </summary>
    private static Brush GetTextBrush(CustomCheckBox checkBox)
    {
      Brush brush;
      switch (checkBox.State)
      {
        case ButtonState.MouseOver:
          brush = new SolidBrush(checkBox.ForeColorHover);
          break;
        case ButtonState.MouseDown:
          brush = new SolidBrush(checkBox.ForeColorDown);
          break;
        case ButtonState.Disabled:
          brush = new SolidBrush(checkBox.ForeColorDisabled);
          break;
        case ButtonState.Normal:
          brush = checkBox.Checked ? new SolidBrush(checkBox.ForeColorDown) : new SolidBrush(checkBox.ForeColor);
          break;
        default:
          brush = new SolidBrush(checkBox.ForeColor);
          break;
      }
      return brush;
    }

    /// <summary>
    /// Hover and press take priority over Checked; only in the Normal state does a checked box use
    /// ForeColorDown, so checked text and pressed text look the same. Disabled uses
    /// ForeColorDisabled whatever Checked is.
    /// </summary>
    private static Color GetTextColor(CustomCheckBox checkBox)
    {
      Color color;
      switch (checkBox.State)
      {
        case ButtonState.MouseOver:
          color = checkBox.ForeColorHover;
          break;
        case ButtonState.MouseDown:
          color = checkBox.ForeColorDown;
          break;
        case ButtonState.Disabled:
          color = checkBox.ForeColorDisabled;
          break;
        case ButtonState.Normal:
          color = checkBox.Checked ? checkBox.ForeColorDown : checkBox.ForeColor;
          break;
        default:
          color = checkBox.ForeColor;
          break;
      }

      return color;
    }

    private static TextFormatFlags GetTextFormatFlags(CustomCheckBox checkBox)
    {
      // With AutoSize on, WordBreak is left out so the text stays on one line, matching
      // CalculatePreferredSize, which measures it unwrapped; a fixed-size box wraps text to the
      // content width.
      var textFormatFlags = (TextFormatFlags) (checkBox.AutoSize
                                                 ? 0
                                                 : System.Windows.Forms.TextFormatFlags.WordBreak);

      // Left and Top are the zero values of TextFormatFlags, so the left and top alignments add
      // nothing; for example BottomRight with AutoSize off gives WordBreak | Bottom | Right.
      switch (checkBox.TextAlign)
      {
        case ContentAlignment.TopLeft:
          {
            textFormatFlags |= 0;
          }
          break;
        case ContentAlignment.TopCenter:
          {
            textFormatFlags |= TextFormatFlags.HorizontalCenter;
          }
          break;
        case ContentAlignment.TopRight:
          {
            textFormatFlags |= TextFormatFlags.Right;
          }
          break;
        case ContentAlignment.MiddleLeft:
          {
            textFormatFlags |= TextFormatFlags.VerticalCenter;
          }
          break;
        case ContentAlignment.MiddleCenter:
          {
            textFormatFlags |= (TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
          }
          break;
        case ContentAlignment.MiddleRight:
          {
            textFormatFlags |= (TextFormatFlags.Right | TextFormatFlags.VerticalCenter);
          }
          break;
        case ContentAlignment.BottomLeft:
          {
            textFormatFlags |= TextFormatFlags.Bottom;
          }
          break;
        case ContentAlignment.BottomCenter:
          {
            textFormatFlags |= (TextFormatFlags.Bottom | TextFormatFlags.HorizontalCenter);
          }
          break;
        case ContentAlignment.BottomRight:
          {
            textFormatFlags |= (TextFormatFlags.Bottom | TextFormatFlags.Right);
          }
          break;
        default:
          {
            textFormatFlags |= 0;
          }
          break;
      }

      return textFormatFlags;
    }

    /// <summary>
    /// Maps the vertical part of TextAlign to StringAlignment: top gives Near, middle gives Center,
    /// bottom gives Far, and any other value gives Center.
    /// </summary>
    private static StringAlignment GetVerticalTextAlignment(CustomCheckBox checkBox)
    {
      switch (checkBox.TextAlign)
      {
        case ContentAlignment.TopLeft:
        case ContentAlignment.TopCenter:
        case ContentAlignment.TopRight:
          return StringAlignment.Near;
        case ContentAlignment.MiddleLeft:
        case ContentAlignment.MiddleCenter:
        case ContentAlignment.MiddleRight:
          return StringAlignment.Center;
        case ContentAlignment.BottomLeft:
        case ContentAlignment.BottomCenter:
        case ContentAlignment.BottomRight:
          return StringAlignment.Far;
        default:
          return StringAlignment.Center;
      }
    }

    /// <summary>
    /// Maps the horizontal part of TextAlign, mirrored when RightToLeft is Yes: there left gives
    /// Far and right gives Near, while center always gives Center.
    /// </summary>
    private static StringAlignment GetHorizontalTextAlignment(CustomCheckBox checkBox)
    {
      switch (checkBox.TextAlign)
      {
        case ContentAlignment.TopLeft:
        case ContentAlignment.MiddleLeft:
        case ContentAlignment.BottomLeft:
          if (checkBox.RightToLeft == RightToLeft.Yes)
          {
            return StringAlignment.Far;
          }
          else
          {
            return StringAlignment.Near;
          }
        case ContentAlignment.TopCenter:
        case ContentAlignment.MiddleCenter:
        case ContentAlignment.BottomCenter:
          return StringAlignment.Center;
        case ContentAlignment.TopRight:
        case ContentAlignment.MiddleRight:
        case ContentAlignment.BottomRight:
          if (checkBox.RightToLeft == RightToLeft.Yes)
          {
            return StringAlignment.Near;
          }
          else
          {
            return StringAlignment.Far;
          }
        default:
          return StringAlignment.Center;
      }
    }

    /// <summary>
    /// Finds the image in priority order: Image first, then ImageList by ImageKey, then ImageList
    /// by ImageIndex. A non-empty ImageKey is used even when no entry matches it, so ImageIndex is
    /// not tried in that case.
    /// </summary>
    private static Image GetImage(CustomCheckBox checkBox)
    {
      if (checkBox.Image != null)
      {
        return checkBox.Image;
      }

      if (checkBox.ImageList == null)
      {
        return null;
      }

      try
      {
        if (!string.IsNullOrEmpty(checkBox.ImageKey))
        {
          return checkBox.ImageList.Images[checkBox.ImageKey];
        }

        // The range check keeps a negative or out-of-range index from reaching the indexer.
        if (checkBox.ImageIndex >= 0 && checkBox.ImageIndex < checkBox.ImageList.Images.Count)
        {
          return checkBox.ImageList.Images[checkBox.ImageIndex];
        }
      }
      catch (System.Exception)
      {
        // Any failure during the lookup counts as no image, so layout and painting go on without
        // one.
        return null;
      }

      return null;
    }
    #endregion
    #endregion
  }
}
