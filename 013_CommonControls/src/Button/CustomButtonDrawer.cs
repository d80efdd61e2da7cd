/*
 * Paints a CustomButton in layers through Draw. Draw first clips the button to a rounded region.
 * It then draws nine background image slices chosen by state and style, then the text, then a
 * see-through overlay for disabled Black buttons, and last a yellow focus outline. Each later
 * layer covers the earlier ones. The border width, 4 for Black and 6 for any other style, drives
 * the slicing, the region and the outline. All brushes and the pen are static, so every drawer
 * instance shares them.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using CommonControls.Properties;

namespace CommonControls.Button {
  #region using

  using System;
  using System.Drawing;
  using System.Drawing.Drawing2D;
  using System.Drawing.Text;
  using System.Windows.Forms;

  #endregion

  public class CustomButtonDrawer : IControlDrawer {

    #region Static Fields

    /// <summary>
    /// Text brushes for each style. GrayFadeDisableForeBrush is used only for disabled Gray
    /// buttons, while the Black colour also serves as the default for any other style.
    /// </summary>
    private static readonly Color BlackFadeForeColor = Color.FromArgb(189, 188, 188);
    private static readonly Brush BlackFadeForeBrush = new SolidBrush(BlackFadeForeColor);
    private static readonly Color GrayFadeForeColor = Color.FromArgb(48, 48, 48);
    private static readonly Brush GrayFadeForeBrush = new SolidBrush(GrayFadeForeColor);
    private static readonly Color GrayFadeDisableForeColor = Color.FromArgb(112, 112, 112);
    private static readonly Brush GrayFadeDisableForeBrush = new SolidBrush(GrayFadeDisableForeColor);
    /// <summary>
    /// Alpha 177 of 255 makes this a partly see-through fill, which DrawOpacity lays over a
    /// disabled Black button, text included.
    /// </summary>
    protected static readonly Color BlackFadeOpacityColor = Color.FromArgb(177, 28, 27, 27);
    protected static readonly Brush BlackFadeOpacityBrush = new SolidBrush(BlackFadeOpacityColor);
    private static readonly Color YellowSelectedBorder = Color.FromArgb(249, 173, 11);
    /// <summary>
    /// Pen for the focus outline drawn last by DrawFocusEffect.
    /// </summary>
    protected static readonly Pen YellowSelectedBorderPen = new Pen(YellowSelectedBorder);

    #endregion

    #region Constants

    /// <summary>
    /// Thickness of the edge and corner slices and the corner arc size: Black uses 4, and every
    /// other style uses GrayBorderWidth.
    /// </summary>
    protected const int BlackBorderWidth = 4;
    protected const int GrayBorderWidth = 6;
    /// <summary>
    /// Works out to a radius of 2 and a diameter of 4, matching BlackBorderWidth.
    /// </summary>
    protected const int ButtonEndRadius = BlackBorderWidth / 2;
    protected const int ButtonEndDiameter = ButtonEndRadius * 2;

    #endregion

    #region Methods

    /// <summary>
    /// Throws ArgumentException when control is not a CustomButton. The order of steps sets the
    /// stacking. The text must follow the background or it would be covered. The overlay follows
    /// the text so it dims the text too. The focus outline comes last so the overlay never hides
    /// it.
    /// </summary>
    public virtual void Draw(IPresentationSeparated control, PresentationArgs args) {
      var button = control as CustomButton;
      if (button == null) {
        throw new ArgumentException("Is not a CustomButton", "control");
      }
      Graphics graphics = args.Graphics;
      // The hint is set on the Graphics passed in args, so it stays in effect for anything drawn
      // later on that same Graphics.
      graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
      // Replaces button.Region with a new Region on every paint, so the clipping shape follows the
      // current size and style.
      SetButtonRegion(button);
      DrawBackground(button, graphics);
      DrawText(button, graphics);
      DrawOpacity(button, graphics);
      DrawFocusEffect(graphics, button);
    }

    /// <summary>
    /// Picks one of four image sets by State. None and Normal share the normal images. A State
    /// value outside the listed cases draws no background.
    /// </summary>
    protected virtual void DrawBackground(CustomButton button, Graphics graphics) {
      Rectangle rectangle = button.ClientRectangle;
      IList<Rectangle> rectangles = this.InitializeBackgroundRectangles(rectangle, button.ButtonStyle);
      switch (button.State) {
        case ButtonState.None:
        case ButtonState.Normal:
          this.DrawNomalBackground(graphics, rectangles, button.ButtonStyle);
          break;
        case ButtonState.MouseOver:
          this.DrawMouseOverBackground(graphics, rectangles, button.ButtonStyle);
          break;
        case ButtonState.MouseDown:
          this.DrawMouseDownBackground(graphics, rectangles, button.ButtonStyle);
          break;
        case ButtonState.Disabled:
          this.DrawDisableBackground(graphics, rectangles, button.ButtonStyle);
          break;
      }
    }

    /// <summary>
    /// The whole ClientRectangle is the layout box, so alignment is measured against the full
    /// button, borders included, not just the middle slice.
    /// </summary>
    protected virtual void DrawText(CustomButton button, Graphics graphics) {
      Brush textBrush = this.GetTextBrush(button);
      var stringFormat = new StringFormat {
                                            Alignment = this.GetHorizontalTextAlignment(button),
                                            LineAlignment = this.GetVerticalTextAlignment(button),
                                          };
      Rectangle rectangle = button.ClientRectangle;
      graphics.DrawString(button.Text, button.Font, textBrush, rectangle, stringFormat);
    }

    /// <summary>
    /// Only disabled Black buttons get the overlay. Disabled Gray buttons instead get their own
    /// images and text brush.
    /// </summary>
    protected virtual void DrawOpacity(CustomButton button, Graphics graphics) {
      if (!button.Enabled && button.ButtonStyle.Equals(ButtonStyle.Black)) {
        Rectangle rectangle = button.ClientRectangle;
        graphics.FillRectangle(BlackFadeOpacityBrush, rectangle);
      }
    }

    /// <summary>
    /// Builds a nine-slice grid in row order: indexes 0 to 2 are the top row, 3 to 5 the middle row
    /// and 6 to 8 the bottom row. The corners are square and border-sized, and the middle
    /// stretches. Example for a 100x30 Black button: the border is 4, middleWidth is 92 and
    /// middleHeight is 22. So index 4 is (4,4,92,22) and index 8 is (96,26,4,4). Every
    /// Draw...Background method depends on this index order.
    /// </summary>
    private IList<Rectangle> InitializeBackgroundRectangles(Rectangle rectangle, ButtonStyle style) {
      Rectangle inputRect = rectangle;
      var borderWidth = style.Equals(ButtonStyle.Black) ? BlackBorderWidth : GrayBorderWidth;
      int left = inputRect.X;
      int top = inputRect.Y;
      int middleWidth = inputRect.Width - (2 * borderWidth);
      int middleHeight = inputRect.Height - (2 * borderWidth);
      //corners, borders

      var rectangles = new List<Rectangle> {
                                              new Rectangle(left, top, borderWidth, borderWidth),
                                              new Rectangle(left + borderWidth, top, middleWidth, borderWidth),
                                              new Rectangle(left + borderWidth + middleWidth, top, borderWidth, borderWidth),
                                              new Rectangle(left, top + borderWidth, borderWidth, middleHeight),
                                              new Rectangle(left + borderWidth, top + borderWidth, middleWidth, middleHeight),
                                              new Rectangle(left + borderWidth + middleWidth, top + borderWidth, borderWidth, middleHeight),
                                              new Rectangle(left, top + borderWidth + middleHeight, borderWidth, borderWidth),
                                              new Rectangle(left + borderWidth, top + borderWidth + middleHeight, middleWidth, borderWidth),
                                              new Rectangle(left + borderWidth + middleWidth, top + borderWidth + middleHeight, borderWidth, borderWidth)
                                            };
      return rectangles;
    }

    /// <summary>
    /// For Black this draws the same images as the normal state, so only DrawOpacity's overlay
    /// makes a disabled Black button look different. The return stops the Gray check, and a style
    /// that is neither Black nor Gray draws nothing.
    /// </summary>
    private void DrawDisableBackground(Graphics graphics, IList<Rectangle> rectangles, ButtonStyle buttonStyle) {
      if (buttonStyle.Equals(ButtonStyle.Black)) {
        graphics.DrawImage(Resources.Blackbutton_TopLeft, rectangles[0]);
        graphics.DrawImage(Resources.Blackbutton_TopCenter, rectangles[1]);
        graphics.DrawImage(Resources.Blackbutton_TopRight, rectangles[2]);
        graphics.DrawImage(Resources.Blackbutton_MiddleLeft, rectangles[3]);
        graphics.DrawImage(Resources.Blackbutton_MiddleCenter, rectangles[4]);
        graphics.DrawImage(Resources.Blackbutton_MiddleRight, rectangles[5]);
        graphics.DrawImage(Resources.Blackbutton_BottomLeft, rectangles[6]);
        graphics.DrawImage(Resources.Blackbutton_BottomCenter, rectangles[7]);
        graphics.DrawImage(Resources.Blackbutton_BottomRight, rectangles[8]);
        return;
      }
      if (buttonStyle.Equals(ButtonStyle.Gray)) {
        graphics.DrawImage(Resources.GraybuttonDl_TopLeft, rectangles[0]);
        graphics.DrawImage(Resources.GraybuttonDl_TopCenter, rectangles[1]);
        graphics.DrawImage(Resources.GraybuttonDl_TopRight, rectangles[2]);
        graphics.DrawImage(Resources.GraybuttonDl_MiddleLeft, rectangles[3]);
        graphics.DrawImage(Resources.GraybuttonDl_MiddleCenter, rectangles[4]);
        graphics.DrawImage(Resources.GraybuttonDl_MiddleRight, rectangles[5]);
        graphics.DrawImage(Resources.GraybuttonDl_BottomLeft, rectangles[6]);
        graphics.DrawImage(Resources.GraybuttonDl_BottomCenter, rectangles[7]);
        graphics.DrawImage(Resources.GraybuttonDl_BottomRight, rectangles[8]);
      }
    }

    /// <summary>
    /// Normal and None state images, placed slice by slice in the grid's index order.
    /// </summary>
    private void DrawNomalBackground(Graphics graphics, IList<Rectangle> rectangles, ButtonStyle buttonStyle) {
      if (buttonStyle.Equals(ButtonStyle.Black)) {
        graphics.DrawImage(Resources.Blackbutton_TopLeft, rectangles[0]);
        graphics.DrawImage(Resources.Blackbutton_TopCenter, rectangles[1]);
        graphics.DrawImage(Resources.Blackbutton_TopRight, rectangles[2]);
        graphics.DrawImage(Resources.Blackbutton_MiddleLeft, rectangles[3]);
        graphics.DrawImage(Resources.Blackbutton_MiddleCenter, rectangles[4]);
        graphics.DrawImage(Resources.Blackbutton_MiddleRight, rectangles[5]);
        graphics.DrawImage(Resources.Blackbutton_BottomLeft, rectangles[6]);
        graphics.DrawImage(Resources.Blackbutton_BottomCenter, rectangles[7]);
        graphics.DrawImage(Resources.Blackbutton_BottomRight, rectangles[8]);
        return;
      }
      if (buttonStyle.Equals(ButtonStyle.Gray)) {
        graphics.DrawImage(Resources.Graybutton_TopLeft, rectangles[0]);
        graphics.DrawImage(Resources.Graybutton_TopCenter, rectangles[1]);
        graphics.DrawImage(Resources.Graybutton_TopRight, rectangles[2]);
        graphics.DrawImage(Resources.Graybutton_MiddleLeft, rectangles[3]);
        graphics.DrawImage(Resources.Graybutton_MiddleCenter, rectangles[4]);
        graphics.DrawImage(Resources.Graybutton_MiddleRight, rectangles[5]);
        graphics.DrawImage(Resources.Graybutton_BottomLeft, rectangles[6]);
        graphics.DrawImage(Resources.Graybutton_BottomCenter, rectangles[7]);
        graphics.DrawImage(Resources.Graybutton_BottomRight, rectangles[8]);
      }
    }

    /// <summary>
    /// For Black the pressed state reuses the mouse-over images, so a hovered and a pressed Black
    /// button look the same. Only Gray has its own pressed set.
    /// </summary>
    private void DrawMouseDownBackground(Graphics graphics, IList<Rectangle> rectangles, ButtonStyle buttonStyle) {
      if (buttonStyle.Equals(ButtonStyle.Black)) {
        graphics.DrawImage(Resources.BlackbuttonMO_TopLeft, rectangles[0]);
        graphics.DrawImage(Resources.BlackbuttonMO_TopCenter, rectangles[1]);
        graphics.DrawImage(Resources.BlackbuttonMO_TopRight, rectangles[2]);
        graphics.DrawImage(Resources.BlackbuttonMO_MiddleLeft, rectangles[3]);
        graphics.DrawImage(Resources.BlackbuttonMO_MiddleCenter, rectangles[4]);
        graphics.DrawImage(Resources.BlackbuttonMO_MiddleRight, rectangles[5]);
        graphics.DrawImage(Resources.BlackbuttonMO_BottomLeft, rectangles[6]);
        graphics.DrawImage(Resources.BlackbuttonMO_BottomCenter, rectangles[7]);
        graphics.DrawImage(Resources.BlackbuttonMO_BottomRight, rectangles[8]);
        return;
      }
      if (buttonStyle.Equals(ButtonStyle.Gray)) {
        graphics.DrawImage(Resources.GrayButtonMD_TL, rectangles[0]);
        graphics.DrawImage(Resources.GrayButtonMD_TC, rectangles[1]);
        graphics.DrawImage(Resources.GrayButtonMD_TR, rectangles[2]);
        graphics.DrawImage(Resources.GrayButtonMD_ML, rectangles[3]);
        graphics.DrawImage(Resources.GrayButtonMD_MC, rectangles[4]);
        graphics.DrawImage(Resources.GrayButtonMD_MR, rectangles[5]);
        graphics.DrawImage(Resources.GrayButtonMD_BL, rectangles[6]);
        graphics.DrawImage(Resources.GrayButtonMD_BC, rectangles[7]);
        graphics.DrawImage(Resources.GrayButtonMD_BR, rectangles[8]);
      }
    }

    /// <summary>
    /// Same mapping as the other state methods but written as a switch. Styles without a case draw
    /// nothing.
    /// </summary>
    private void DrawMouseOverBackground(Graphics graphics, IList<Rectangle> rectangles, ButtonStyle buttonStyle) {
      switch (buttonStyle) {
        case ButtonStyle.Black:
          graphics.DrawImage(Resources.BlackbuttonMO_TopLeft, rectangles[0]);
          graphics.DrawImage(Resources.BlackbuttonMO_TopCenter, rectangles[1]);
          graphics.DrawImage(Resources.BlackbuttonMO_TopRight, rectangles[2]);
          graphics.DrawImage(Resources.BlackbuttonMO_MiddleLeft, rectangles[3]);
          graphics.DrawImage(Resources.BlackbuttonMO_MiddleCenter, rectangles[4]);
          graphics.DrawImage(Resources.BlackbuttonMO_MiddleRight, rectangles[5]);
          graphics.DrawImage(Resources.BlackbuttonMO_BottomLeft, rectangles[6]);
          graphics.DrawImage(Resources.BlackbuttonMO_BottomCenter, rectangles[7]);
          graphics.DrawImage(Resources.BlackbuttonMO_BottomRight, rectangles[8]);
          break;
        case ButtonStyle.Gray:
            graphics.DrawImage(Resources.GraybuttonMO_TopLeft, rectangles[0]);
            graphics.DrawImage(Resources.GraybuttonMO_TopCenter, rectangles[1]);
            graphics.DrawImage(Resources.GraybuttonMO_TopRight, rectangles[2]);
            graphics.DrawImage(Resources.GraybuttonMO_MiddleLeft, rectangles[3]);
            graphics.DrawImage(Resources.GraybuttonMO_MiddleCenter, rectangles[4]);
            graphics.DrawImage(Resources.GraybuttonMO_MiddleRight, rectangles[5]);
            graphics.DrawImage(Resources.GraybuttonMO_BottomLeft, rectangles[6]);
            graphics.DrawImage(Resources.GraybuttonMO_BottomCenter, rectangles[7]);
            graphics.DrawImage(Resources.GraybuttonMO_BottomRight, rectangles[8]);
          break;
      }
    }

    /// <summary>
    /// Traces a rounded rectangle over Width and Height. Each corner is a quarter arc of diameter
    /// ends, 4 for Black and 6 otherwise, joined by straight edges that start and stop at ends / 2.
    /// Example: at Width 100, Black, the top edge runs from x 2 to x 98. Pixels outside the region
    /// are clipped, which hides the square corners of the corner slices.
    /// </summary>
    protected static void SetButtonRegion(CustomButton button) {
      var ends = button.ButtonStyle == ButtonStyle.Black ? BlackBorderWidth : GrayBorderWidth;
      var gpth = new GraphicsPath();
      gpth.AddArc(0, 0, ends, ends, 180, 90);
      gpth.AddLine(ends / 2, 0, button.Width - ends / 2, 0);
      gpth.AddArc(button.Width - ends, 0, ends, ends, -90, 90);
      gpth.AddLine(button.Width, ends / 2, button.Width, button.Height - ends / 2);
      gpth.AddArc(button.Width - ends, button.Height - ends, ends, ends, 0, 90);
      gpth.AddLine(button.Width - ends / 2, button.Height, ends / 2, button.Height);
      gpth.AddArc(0, button.Height - ends, ends, ends, 90, 90);
      gpth.CloseFigure();
      button.Region = new Region(gpth);
    }

    /// <summary>
    /// Draws only while the button has focus. Its arcs use the border width plus 2, so 6 for Black
    /// and 8 otherwise. Width and height are cut by 1 so the right and bottom strokes of the
    /// 1-pixel pen fall inside the bounds. GraphicsPath joins each arc to the next with a straight
    /// line, so the four arcs alone make the full outline.
    /// </summary>
    protected static void DrawFocusEffect(Graphics graphics, CustomButton button) {
      if (button.Focused) {
        var path = new GraphicsPath();
        var borderWidth = button.ButtonStyle == ButtonStyle.Black ? BlackBorderWidth : GrayBorderWidth;
        borderWidth += 2;
        int width = button.Width - 1;
        int height = button.Height - 1;

        path.AddArc(0, 0, borderWidth, borderWidth, 180, 90);
        path.AddArc(width - borderWidth, 0, borderWidth, borderWidth, -90, 90);
        path.AddArc(width - borderWidth, height - borderWidth, borderWidth, borderWidth, 0, 90);
        path.AddArc(0, height - borderWidth, borderWidth, borderWidth, 90, 90);
        path.CloseFigure();
        graphics.DrawPath(YellowSelectedBorderPen, path);
      }
    }

    /// <summary>
    /// Starts from BlackFadeForeBrush, so any style other than Black or Gray gets it. Black gets it
    /// in every state. Gray gets GrayFadeForeBrush except when Disabled, where it gets
    /// GrayFadeDisableForeBrush. The result is a shared static brush, so disposing it would break
    /// later paints.
    /// </summary>
    protected virtual Brush GetTextBrush(CustomButton button) {
      var textbrush = BlackFadeForeBrush;
      switch (button.State) {
        case ButtonState.MouseOver:
          if(button.ButtonStyle.Equals(ButtonStyle.Black)) {
            textbrush = BlackFadeForeBrush;
          }
          else if (button.ButtonStyle.Equals(ButtonStyle.Gray)) {
            textbrush = GrayFadeForeBrush;
          }
          break;
        case ButtonState.MouseDown:
          if (button.ButtonStyle.Equals(ButtonStyle.Black)) {
            textbrush = BlackFadeForeBrush;
          }
          else if (button.ButtonStyle.Equals(ButtonStyle.Gray)) {
            textbrush = GrayFadeForeBrush;
          }
          break;
          case ButtonState.Disabled:
          if (button.ButtonStyle.Equals(ButtonStyle.Black)) {
            textbrush = BlackFadeForeBrush;
          }
          else if (button.ButtonStyle.Equals(ButtonStyle.Gray)) {
            textbrush = GrayFadeDisableForeBrush;
          }
          break;
        default:
          if (button.ButtonStyle.Equals(ButtonStyle.Black)) {
            textbrush = BlackFadeForeBrush;
          }
          else if(button.ButtonStyle.Equals(ButtonStyle.Gray)) {
            textbrush = GrayFadeForeBrush;
          }
          break;
      }
      return textbrush;
    }

    /// <summary>
    /// Maps the row of TextAlign to Top Near, Middle Center and Bottom Far. Any other value falls
    /// back to Center.
    /// </summary>
    protected virtual StringAlignment GetVerticalTextAlignment(ButtonBase button) {
      ContentAlignment textAlign = button.TextAlign;
      switch (textAlign) {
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
    /// The left column maps to Near and the right column to Far. Both are swapped when RightToLeft
    /// is Yes. Example: MiddleLeft with RightToLeft Yes returns Far, pushing the text to the right
    /// edge. Inherit counts as not Yes, so it keeps the left-to-right mapping.
    /// </summary>
    protected virtual StringAlignment GetHorizontalTextAlignment(ButtonBase button) {
      switch (button.TextAlign) {
        case ContentAlignment.TopLeft:
        case ContentAlignment.MiddleLeft:
        case ContentAlignment.BottomLeft:
          return button.RightToLeft == RightToLeft.Yes ? StringAlignment.Far : StringAlignment.Near;
        case ContentAlignment.TopCenter:
        case ContentAlignment.MiddleCenter:
        case ContentAlignment.BottomCenter:
          return StringAlignment.Center;
        case ContentAlignment.TopRight:
        case ContentAlignment.MiddleRight:
        case ContentAlignment.BottomRight:
          return button.RightToLeft == RightToLeft.Yes ? StringAlignment.Near : StringAlignment.Far;
        default:
          return StringAlignment.Center;
      }
    }

    #endregion
  }
}
