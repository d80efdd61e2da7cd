/*
 * Paints a ScrollBar vertically as a dark track with rounded ends and a lighter, rounded scroll
 * box drawn over it. Draw checks its arguments, switches the Graphics to high-quality smoothing,
 * fills the background and then the scroll box. The scroll box's size and position come from
 * scaling LargeChange and Value by the bar's height over its value range. The resulting rectangle
 * and pixels-per-unit scale are written back to the ScrollBarPresentationInfo. Horizontal mouse
 * handling, as in HScrollBar, reads those values back to hit-test the box and turn mouse movement
 * into values. The brushes are static, shared by every drawer instance.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace CommonControls.Scroll
{
  public class BlackFadeVScrollBarDrawer : IControlDrawer
  {
    #region 背景颜色 (1)

    private static readonly Color ScrollBackgroundColor = Color.FromArgb(48, 48, 48);

    #endregion 背景颜色

    #region 滚动框颜色 (2)

    private static readonly Color InactiveScrollBoxColor = Color.FromArgb(153, 153, 153);
    /// <summary>
    /// Which of the two scroll box colours is used depends on the presentation info's
    /// ScrollBoxActived flag.
    /// </summary>
    private static readonly Color ActiveScrollBoxColor = Color.FromArgb(218, 218, 218);

    #endregion 滚动框颜色

    #region Brushes (3)

    /// <summary>
    /// Created once per process and shared by all instances, so they are never disposed here.
    /// </summary>
    private static readonly Brush ScrollBackgroundBrush = new SolidBrush(ScrollBackgroundColor);
    private static readonly Brush InactiveScrollBoxBrush = new SolidBrush(InactiveScrollBoxColor);
    private static readonly Brush ActiveScrollBoxBrush = new SolidBrush(ActiveScrollBoxColor);
    /// <summary>
    /// Ends are half-ellipses 10 px tall; 10 px is also the minimum scroll box height.
    /// </summary>
    private const int ScrollBarEndRadius = 5;
    private const int ScrollBarEndDiameter = ScrollBarEndRadius * 2;

    #endregion Brushes

    #region IControlDrawer Members

    /// <summary>
    /// Draws the specified control.
    /// </summary>
    /// <param name="control">The control.</param>
    /// <param name="args">The args.</param>
    public void Draw(IPresentationSeparated control, PresentationArgs args)
    {
      // The control type is checked before args, so a wrong control raises ArgumentException even
      // when args is null.
      ScrollBar scrollBar = control as ScrollBar;
      if (scrollBar == null)
        throw new ArgumentException("Is not a ScrollBar", "control");

      if (args == null)
        throw new ArgumentNullException("args");

      // The background is filled before the scroll box so the box is painted on top.
      this.PrepareDrawing(args.Graphics);
      this.DrawBackground(scrollBar, args);
      this.DrawScrollBox(scrollBar, args);
    }

    #endregion

    #region Methods (4)

    // Protected Methods (1) 

    /// <summary>
    /// Prepares the drawing.
    /// </summary>
    protected virtual void PrepareDrawing(Graphics graphics)
    {
      graphics.InterpolationMode = InterpolationMode.HighQualityBilinear;
      graphics.SmoothingMode = SmoothingMode.HighQuality;
    }

    // Private Methods (3) 

    /// <summary>
    /// Draws the background.
    /// </summary>
    /// <param name="scrollBar">The scroll bar.</param>
    /// <param name="args">The <see cref="CommonControls.Scroll.IControlDrawer.PresentationArgs"/> instance containing the event data.</param>
    private void DrawBackground(ScrollBar scrollBar, PresentationArgs args)
    {
      Rectangle rectangle = new Rectangle(Point.Empty, scrollBar.Size);
      // The track fills one pixel less than the control's width, and the scroll box uses the same
      // reduced width.
      rectangle.Width -= 1;

      this.FillVerticalRoundEndRectangle(args.Graphics, ScrollBackgroundBrush, rectangle);
    }

    /// <summary>
    /// Draws the scroll box.
    /// </summary>
    /// <param name="scrollBar">The scroll bar.</param>
    /// <param name="args">The <see cref="CommonControls.Scroll.IControlDrawer.PresentationArgs"/> instance containing the event data.</param>
    private void DrawScrollBox(ScrollBar scrollBar, PresentationArgs args)
    {
      // plotScale is pixels per value unit: Height 100 with Minimum 0 and Maximum 200 gives 0.5;
      // an empty range falls back to the full height per unit.
      int range = scrollBar.Maximum - scrollBar.Minimum;
      double plotScale;
      if (range == 0)
      {
        plotScale = scrollBar.Height;
      }
      else
      {
        plotScale = scrollBar.Height == 0 ? 0 : (double)scrollBar.Height / range;
      }

      Rectangle scrollBoxRect = Rectangle.Empty;
      scrollBoxRect.Width = scrollBar.Width - 1;

      // LargeChange 50 at scale 0.5 gives a 25 px box; the result is capped at the bar height and
      // raised to at least 10 px.
      int largeHeight = (int)Math.Round(scrollBar.LargeChange * plotScale);
      largeHeight = Math.Min(largeHeight, scrollBar.Height);

      scrollBoxRect.Height = Math.Max(ScrollBarEndDiameter, largeHeight);

      // Value 180 at scale 0.5 maps to 90 px, then is clamped to Height minus box height (100 - 25
      // = 75) so the box stays inside the track.
      int valueY = (int)Math.Round((scrollBar.Value - scrollBar.Minimum) * plotScale);
      valueY = Math.Max(valueY, 0);
      scrollBoxRect.Y = Math.Min(valueY, scrollBar.Height - scrollBoxRect.Height);

      // If the info is null or of another type, the inactive brush is used and nothing is written
      // back.
      ScrollBarPresentationInfo info = args.PresenatationInfo as ScrollBarPresentationInfo;
      Brush scrollboxBrush = info != null && info.ScrollBoxActived ? ActiveScrollBoxBrush : InactiveScrollBoxBrush;
      this.FillVerticalRoundEndRectangle(args.Graphics, scrollboxBrush, scrollBoxRect);

      if (info != null)
      {
        // These are read back by the scroll bar's mouse code, for example HScrollBar's hit tests
        // and its division of the mouse offset by ValueDisplayUnit.
        info.ScrollBoxRectangle = scrollBoxRect;
        info.ValueDisplayUnit = plotScale;
      }
    }

    /// <summary>
    /// Fills a vertical round-end rectangle.
    /// </summary>
    /// <param name="graphics">The graphics instance used to fill a rectangle.</param>
    /// <param name="brush">The brush to fill the rectangle.</param>
    /// <param name="rectangle">The rectangle.</param>
    private void FillVerticalRoundEndRectangle(Graphics graphics, Brush brush, Rectangle rectangle)
    {
      // Shorter than the two end caps together, the shape degrades to an ellipse filling the
      // rectangle.
      if (rectangle.Height < ScrollBarEndDiameter)
      {
        graphics.FillEllipse(brush, rectangle);
        return;
      }

      // The path runs through the top cap (arc from -180° sweeping to the right point), down the
      // right edge, the bottom cap (0° sweeping 180°), and up the left edge; FillPath closes it.
      GraphicsPath path = new GraphicsPath();
      path.AddArc(rectangle.Left, rectangle.Top,
         rectangle.Width, ScrollBarEndDiameter, -180f, 180f);
      path.AddLine(rectangle.Right, rectangle.Top + ScrollBarEndRadius, rectangle.Right, rectangle.Bottom - ScrollBarEndRadius);
      path.AddArc(rectangle.Left, rectangle.Bottom - ScrollBarEndDiameter,
         rectangle.Width, ScrollBarEndDiameter, 0f, 180f);
      path.AddLine(rectangle.Left, rectangle.Bottom - ScrollBarEndRadius, rectangle.Left, rectangle.Top + ScrollBarEndRadius);

      graphics.FillPath(brush, path);
    }

    #endregion Methods
  }
}
