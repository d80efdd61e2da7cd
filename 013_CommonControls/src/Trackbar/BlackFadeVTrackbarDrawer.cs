/*
 * Paints a vertical trackbar in a dark style onto the Graphics passed in PresentationArgs. Draw
 * checks that the control is a VTrackbar, sets smoothing, then paints the track, the scroll box,
 * the tick marks and, if the control is disabled, a dimming mask. The track step stores the track
 * rectangle and the pixels-per-value scale in the shared TrackbarPresentationInfo. The scroll box
 * and tick steps read those values, so the track must be drawn first. The scroll box step also
 * writes the box bounds back into that info.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace CommonControls.Trackbar
{
  public class BlackFadeVTrackbarDrawer : IControlDrawer
  {
    /// <summary>
    /// The value range maps onto the distance between the centres of the two rounded ends, so
    /// usable travel is the track height minus this diameter.
    /// </summary>
    private const int ScrollTrackEndRadius = 2;
    private const int ScrollTrackEndDiameter = ScrollTrackEndRadius * 2;

    private const int ScrollTrackWidth = 4;
    private const int ScrollBoxDiameter = 10;
    /// <summary>
    /// Applied above and below the track, so a control shorter than 12 pixels gets a zero-height
    /// track.
    /// </summary>
    private const int ScrollTrackTopMargin = 6;

    private const int TickMarkLength		= 3;
    private const int TickMarkTrackDistance = 4;

    #region Colors and Brushes 

    private static readonly Color ScrollTrackBackgroundColor = Color.FromArgb(9, 9, 9);
		private static readonly Color ScrollTrackBorderColor = Color.FromArgb(65, 65, 65);
		private static readonly Color ScrollBoxBorderColor = Color.FromArgb(3, 3, 3);
		private static readonly Color InactiveScrollBoxColor = Color.FromArgb(168, 168, 168);
		private static readonly Color ActiveScrollBoxColor = Color.FromArgb(217, 217, 217);

		private static readonly Brush ScrollTrackBackgrounBrush = new SolidBrush(ScrollTrackBackgroundColor);
		private static readonly Pen ScrollTrackBroderPen = new Pen(ScrollTrackBorderColor, 2.0f);
		private static readonly Brush InactiveScrollBoxBrush = new SolidBrush(InactiveScrollBoxColor);
		private static readonly Brush ActiveScrollBoxBrush = new SolidBrush(ActiveScrollBoxColor);

		private static readonly Color TickMarkColor = Color.FromArgb(192, 193, 192);
		private static readonly Pen TickMarkPen = new Pen(TickMarkColor);

		private static readonly Pen ScrollBoxBorderPen = new Pen(ScrollBoxBorderColor);

		/// <summary>
		/// An alpha of 179 out of 255 darkens the whole control when it is disabled, while leaving
		/// it partly visible.
		/// </summary>
		private static readonly Color DisableMaskColor = Color.FromArgb(179, 26, 26, 26);
		private static readonly Brush DisableMaskBrush = new SolidBrush(DisableMaskColor);

    #endregion

    static BlackFadeVTrackbarDrawer()
    {
      // Inset alignment keeps the 2-pixel border inside the track outline instead of centring it
      // on the outline.
      ScrollTrackBroderPen.Alignment = PenAlignment.Inset;
    }   

    #region IControlDrawer members

    public void Draw(IPresentationSeparated control, PresentationArgs args)
    {
      VTrackbar trackbar = control as VTrackbar;
      if( trackbar == null ) { throw new ArgumentException("Is not a VTrackbar", "control"); }
      if( args == null ) { throw new ArgumentNullException("args"); }

      this.PrepareDrawing(args.Graphics);

      // Must come first, because it sets ScrollTrackRectangle and ValueDisplayUnit, which the next
      // two calls read.
      this.DrawScrollTrack(trackbar, args);
      this.DrawScrollBox(trackbar, args);
      this.DrawTicks(trackbar, args);

      // Drawn last so the mask covers the track, box and ticks.
      this.DrawDisableMask(trackbar, args);
    }   

    #endregion
    
    #region Drawing Helper

    protected virtual void PrepareDrawing(Graphics graphics)
    {
      graphics.InterpolationMode = InterpolationMode.HighQualityBilinear;
      graphics.SmoothingMode = SmoothingMode.HighQuality;
    }

    protected virtual void DrawScrollBox(VTrackbar trackbar, PresentationArgs args)
    {
      TrackbarPresentationInfo info = args.PresenatationInfo as TrackbarPresentationInfo;
      if( info == null ) { return; }

      Graphics graphics = args.Graphics;

      // Centres the box horizontally, the same way the track is centred.
      int scrollBoxLeftX = (trackbar.Width - ScrollBoxDiameter) / 2;

      Rectangle scrollTrack = info.ScrollTrackRectangle;

      int valueFromMin = trackbar.Value - trackbar.Minimum;
      // Example: a 100-pixel control gives a track from y=6 to y=94 and 84 pixels of travel; with
      // range 0..10 the unit is 8.4, so Value 5 gives an offset of 42.
      int valueToTop = (int)Math.Round(valueFromMin * info.ValueDisplayUnit);
      
      int maxTopY = scrollTrack.Top + ScrollTrackEndRadius - ScrollBoxDiameter / 2;
      // At Minimum, the box centre sits on the centre of the bottom arc. Continuing the example,
      // this is 94-2-5=87, so Value 5 puts the box top at 45.
      int minTopY = scrollTrack.Bottom - ScrollTrackEndRadius - ScrollBoxDiameter / 2;

      int scrollBoxTopY = minTopY - valueToTop;

      // Clamps the box between the two end positions, so values outside Minimum..Maximum stop at
      // the track ends.
      scrollBoxTopY = Math.Max(scrollBoxTopY, maxTopY);
      scrollBoxTopY = Math.Min(scrollBoxTopY, minTopY);

      Rectangle scrollBox = new Rectangle(scrollBoxLeftX, scrollBoxTopY,
        ScrollBoxDiameter, ScrollBoxDiameter);

      Brush brush = info.ScrollBoxActived ? ActiveScrollBoxBrush : InactiveScrollBoxBrush;
      graphics.FillEllipse(brush, scrollBox);
      graphics.DrawEllipse(ScrollBoxBorderPen, scrollBox);

      info.ScrollBoxRectangle = scrollBox;
    }

    protected virtual void DrawScrollTrack(VTrackbar trackbar, PresentationArgs args)
    {
      TrackbarPresentationInfo info = args.PresenatationInfo as TrackbarPresentationInfo;
      if( info == null ) { return; }

      Graphics graphics = args.Graphics;

      int trackLeftX = (trackbar.Width - ScrollTrackWidth) / 2;
      int trackHeightY = trackbar.Height - ScrollTrackTopMargin * 2;
      trackHeightY = Math.Max(trackHeightY, 0);

      Rectangle scrollTrack = new Rectangle(trackLeftX, ScrollTrackTopMargin, 
        ScrollTrackWidth, trackHeightY);

      DrawVerticalRoundEndRectangle(graphics, ScrollTrackBroderPen, ScrollTrackBackgrounBrush,
        scrollTrack);

      info.ScrollTrackRectangle = scrollTrack;

      // 计算 Scroll Box 的刻度值
      double distance = scrollTrack.Height - ScrollTrackEndDiameter;
      int valueDistance = trackbar.Maximum - trackbar.Minimum;
      // When Maximum equals Minimum the scale is 0, which avoids a division by zero and keeps the
      // box at the bottom end.
      info.ValueDisplayUnit = valueDistance == 0 ? 0 : distance / valueDistance;
    }

    private void DrawTicks(VTrackbar trackbar, PresentationArgs args)
    {
      // 没有刻度
      if( trackbar.TickStyle == TickStyle.None ) { return; }

      TrackbarPresentationInfo info = args.PresenatationInfo as TrackbarPresentationInfo;
      if( info == null ) { return; }

      Rectangle scrollTrack = info.ScrollTrackRectangle;

      // Same reference as the box centre, so a tick lines up with the box at the value it marks.
      int minTopY = scrollTrack.Bottom - ScrollTrackEndRadius;

      SortedList<int, int> ticks = new SortedList<int, int>();
      int valueDistance = trackbar.Maximum - trackbar.Minimum;

      // Counts down from the full range so the Maximum end always gets a tick. Range 10 with
      // frequency 3 gives offsets 10, 7, 4 and 1.
      for( int i = valueDistance; i >= 0; i -= trackbar.TickFrequency )
      {
        int distanceToTop = (int)Math.Round(info.ValueDisplayUnit * i);
        ticks[i] = minTopY - distanceToTop;
      }

      // Forces a tick at the Minimum end even when the range is not a multiple of the frequency.
      // Being a SortedList key, it adds no duplicate.
      ticks[0] = minTopY;

      Graphics graphics = args.Graphics;

      if( trackbar.TickStyle == TickStyle.Both || trackbar.TickStyle == TickStyle.TopLeft )
      {
        int lineLx = scrollTrack.Left - TickMarkTrackDistance;
        // Left-side ticks extend further left, away from the track.
        int lineRx = lineLx - TickMarkLength;

        foreach( int ny in ticks.Values )
        {
          graphics.DrawLine(TickMarkPen, lineLx, ny, lineRx, ny);
        }
      }

      if( trackbar.TickStyle == TickStyle.Both || trackbar.TickStyle == TickStyle.BottomRight )
      {
        int lineLx = scrollTrack.Right + TickMarkTrackDistance;
        int lineRx = lineLx + TickMarkLength;

        foreach( int ny in ticks.Values )
        {
          graphics.DrawLine(TickMarkPen, lineLx, ny, lineRx, ny);
        }
      }
    }

    private void DrawVerticalRoundEndRectangle(Graphics graphics, Pen borderPen,
      Brush backgroundBrush, Rectangle rectangle)
    {
      // 比较特殊的情况，不足一个圆直径
      if( rectangle.Height < ScrollTrackEndDiameter )
      {
        // Too short for two end arcs, so the whole rectangle is drawn as an ellipse.
        graphics.FillEllipse(backgroundBrush, rectangle);
        graphics.DrawEllipse(borderPen, rectangle);
        return;
      }

      GraphicsPath path = new GraphicsPath();     

      // Upper half of a circle, sweeping from -180 through -90 (the top) to 0. With a 4-pixel
      // width it spans the track exactly.
      path.AddArc(rectangle.Left, rectangle.Top, rectangle.Width, ScrollTrackEndDiameter, -180, 180f);
      path.AddLine(rectangle.Right, rectangle.Top + ScrollTrackEndRadius, 
        rectangle.Right, rectangle.Bottom - ScrollTrackEndRadius);
      // Lower half from 0 to 180, closing the bottom end before the left side runs back up.
      path.AddArc(rectangle.Left, rectangle.Bottom - ScrollTrackEndDiameter, 
        rectangle.Width, ScrollTrackEndDiameter, 0, 180f);
      path.AddLine(rectangle.Left, rectangle.Bottom - ScrollTrackEndRadius, 
        rectangle.Left, rectangle.Top + ScrollTrackEndRadius);

      graphics.FillPath(backgroundBrush, path);
      graphics.DrawPath(borderPen, path);
    }

    private void DrawDisableMask(VTrackbar trackbar, PresentationArgs args)
    {
      if( trackbar.Enabled ) { return; }

      Rectangle maskRect = new Rectangle(0, 0, trackbar.Width, trackbar.Height);
      args.Graphics.FillRectangle(DisableMaskBrush, maskRect);
    }
    #endregion
  }
}
