using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace CommonControls.Scroll
{
  /// <summary>
  /// Paints a horizontal scroll bar as rounded dark capsules, the horizontal twin of
  /// <see cref="BlackFadeVScrollBarDrawer"/>. It writes the box rectangle and the pixels-per-value
  /// scale back into the presentation info for hit testing and dragging.
  /// </summary>
  public class BlackFadeHScrollBarDrawer : IControlDrawer
  {
    #region 颜色 (3)

    /// <summary>
    /// Fixed colours for the dark theme. The track is darkest, and the box turns lighter while
    /// ScrollBoxActived is set in the presentation info.
    /// </summary>
    private static readonly Brush ScrollBackgroundBrush = new SolidBrush(Color.FromArgb(48, 48, 48));
    private static readonly Brush InactiveScrollBoxBrush = new SolidBrush(Color.FromArgb(153, 153, 153));
    private static readonly Brush ActiveScrollBoxBrush = new SolidBrush(Color.FromArgb(218, 218, 218));
    /// <summary>
    /// Each end is a half ellipse 10 px wide and as tall as the rectangle, so its vertical radius
    /// follows the bar height.
    /// </summary>
    private const int ScrollBarEndRadius = 5;
    private const int ScrollBarEndDiameter = ScrollBarEndRadius * 2;

    #endregion

    #region IControlDrawer Members

    /// <summary>
    /// Draws the specified control.
    /// </summary>
    public void Draw(IPresentationSeparated control, PresentationArgs args)
    {
      ScrollBar scrollBar = control as ScrollBar;
      if (scrollBar == null)
        throw new ArgumentException("Is not a ScrollBar", "control");

      if (args == null)
        throw new ArgumentNullException("args");

      args.Graphics.InterpolationMode = InterpolationMode.HighQualityBilinear;
      args.Graphics.SmoothingMode = SmoothingMode.HighQuality;

      Rectangle background = new Rectangle(Point.Empty, scrollBar.Size);
      // The path's bottom edge is drawn at rectangle.Bottom, one pixel past the last row. One
      // pixel less keeps that edge inside the control.
      background.Height -= 1;
      this.FillHorizontalRoundEndRectangle(args.Graphics, ScrollBackgroundBrush, background);
      this.DrawScrollBox(scrollBar, args);
    }

    #endregion

    #region Methods

    private void DrawScrollBox(ScrollBar scrollBar, PresentationArgs args)
    {
      // Pixels per value unit; when the range is 0 the whole width counts as one unit.
      int range = scrollBar.Maximum - scrollBar.Minimum;
      double plotScale;
      if (range == 0)
      {
        plotScale = scrollBar.Width;
      }
      else
      {
        // Example: Width 200, Minimum 0 and Maximum 100 give 2 px per unit. LargeChange 10 then
        // makes a 20 px box, and Value 95 maps to x 190, which is pulled back to 180 so the box
        // ends at the right edge.
        plotScale = scrollBar.Width == 0 ? 0 : (double)scrollBar.Width / range;
      }

      Rectangle scrollBoxRect = Rectangle.Empty;
      scrollBoxRect.Height = scrollBar.Height - 1;

      int largeWidth = (int)Math.Round(scrollBar.LargeChange * plotScale);
      largeWidth = Math.Min(largeWidth, scrollBar.Width);
      // The box is never narrower than its two ends together, so the round ends always fit.
      scrollBoxRect.Width = Math.Max(ScrollBarEndDiameter, largeWidth);

      int valueX = (int)Math.Round((scrollBar.Value - scrollBar.Minimum) * plotScale);
      valueX = Math.Max(valueX, 0);
      scrollBoxRect.X = Math.Min(valueX, scrollBar.Width - scrollBoxRect.Width);

      ScrollBarPresentationInfo info = args.PresenatationInfo as ScrollBarPresentationInfo;
      Brush scrollboxBrush = info != null && info.ScrollBoxActived ? ActiveScrollBoxBrush : InactiveScrollBoxBrush;
      this.FillHorizontalRoundEndRectangle(args.Graphics, scrollboxBrush, scrollBoxRect);

      if (info != null)
      {
        // Written after painting so hit testing and dragging use the box exactly as drawn.
        // ValueDisplayUnit is the same pixels-per-unit scale.
        info.ScrollBoxRectangle = scrollBoxRect;
        info.ValueDisplayUnit = plotScale;
      }
    }

    private void FillHorizontalRoundEndRectangle(Graphics graphics, Brush brush, Rectangle rectangle)
    {
      // A rectangle too narrow for two ends is filled with an ellipse instead.
      if (rectangle.Width < ScrollBarEndDiameter)
      {
        graphics.FillEllipse(brush, rectangle);
        return;
      }

      using (GraphicsPath path = new GraphicsPath())
      {
        // The left end runs from the bottom (90°) round to the top, and the right end from the top
        // (270°) round to the bottom. The two lines close the outline, and at exactly 10 px wide
        // they have zero length.
        path.AddArc(rectangle.Left, rectangle.Top, ScrollBarEndDiameter, rectangle.Height, 90f, 180f);
        path.AddLine(rectangle.Left + ScrollBarEndRadius, rectangle.Top, rectangle.Right - ScrollBarEndRadius, rectangle.Top);
        path.AddArc(rectangle.Right - ScrollBarEndDiameter, rectangle.Top, ScrollBarEndDiameter, rectangle.Height, 270f, 180f);
        path.AddLine(rectangle.Right - ScrollBarEndRadius, rectangle.Bottom, rectangle.Left + ScrollBarEndRadius, rectangle.Bottom);
        graphics.FillPath(brush, path);
      }
    }

    #endregion
  }
}
