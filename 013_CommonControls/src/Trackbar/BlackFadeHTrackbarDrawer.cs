/*
 * Paints a horizontal trackbar in dark tones: a rounded track, a round scroll box, optional tick
 * marks and a translucent mask when the control is disabled. Draw runs the steps in a fixed order
 * against the TrackbarPresentationInfo already stored in args. The track step saves the track
 * rectangle and the pixels-per-value scale there. The box and tick steps read those values, and
 * the box step writes back the box rectangle. If args carries no TrackbarPresentationInfo, each
 * step except the mask returns without drawing. The two virtual steps can be overridden by
 * subclasses.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace CommonControls.Trackbar
{
    /// <summary>
    /// 背景为亮黑色的横向滚动条。
    /// </summary>
    public class BlackFadeHTrackbarDrawer : IControlDrawer
    {
        private const int ScrollTrackEndRadius = 2;
        /// <summary>
        /// The track ends are half circles of radius 2. With a track height of 4 the end arcs are
        /// true circles.
        /// </summary>
        private const int ScrollTrackEndDiameter = 2 * ScrollTrackEndRadius;
        private const int ScrollTrackHeight = 4;
        private const int ScrollBoxDiameter = 10;
        private const int ScrollTrackLeftMargin = 6;
        private const int TickMarkLength = 3;
        private const int TickMarkTrackDistance = 4;
        private static readonly Color ScrollTrackBackgroundColor = Color.FromArgb(9, 9, 9);
        private static readonly Color ScrollTrackBorderColor = Color.FromArgb(65, 65, 65);
        private static readonly Color ScrollBoxBorderColor = Color.FromArgb(3, 3, 3);
        private static readonly Color InactiveScrollBoxColor = Color.FromArgb(168, 168, 168);
        private static readonly Color ActiveScrollBoxColor = Color.FromArgb(217, 217, 217);
        private static readonly Brush ScrollTrackBackgrounBrush = new SolidBrush(ScrollTrackBackgroundColor);
        private static readonly Pen ScrollTrackBroderPen = new Pen(ScrollTrackBorderColor, 2);
        private static readonly Brush InactiveScrollBoxBrush = new SolidBrush(InactiveScrollBoxColor);
        private static readonly Brush ActiveScrollBoxBrush = new SolidBrush(ActiveScrollBoxColor);
        private static readonly Pen ScrollBoxBorderPen = new Pen(ScrollBoxBorderColor);
        private static readonly Color TickMarkColor = Color.FromArgb(192, 193, 192);
        /// <summary>
        /// Alpha 179 of 255 makes this dark mask about 70% opaque. Everything drawn earlier still
        /// shows through dimly.
        /// </summary>
        private static readonly Color DisableMaskColor = Color.FromArgb(179, 26, 26, 26);
        private static readonly Brush DisableMaskBrush = new SolidBrush(DisableMaskColor);
        private static readonly Pen TickMarkPen = new Pen(TickMarkColor);

        #region 构造方法

        /// <summary>
        /// Set once, because the pen is static and shared by every instance. Inset places the
        /// 2-pixel track border on the inner side of the outline.
        /// </summary>
        static BlackFadeHTrackbarDrawer()
        {
            ScrollTrackBroderPen.Alignment = PenAlignment.Inset;
        }

        #endregion

        #region IControlDrawer 成员

        /// <summary>
        /// 绘制关联控件。
        /// </summary>
        /// <param name="control">要绘制的关联控件。</param>
        /// <param name="args">绘制参数。</param>
        public void Draw(IPresentationSeparated control, PresentationArgs args)
        {
            HTrackbar selfControl = control as HTrackbar;
            if (selfControl == null)
            {
                throw new ArgumentException("Is not a HTrackbar", "control");
            }

            if (args == null)
            {
                throw new ArgumentNullException("args");
            }

            // The order matters. DrawScrollTrack must run before DrawScrollBox and DrawTicks
            // because they use the rectangle and scale it stores. The mask comes last so it covers
            // everything.
            PrepareDrawing(args.Graphics);
            DrawScrollTrack(selfControl, args);
            DrawScrollBox(selfControl, args);
            DrawTicks(selfControl, args);
            DrawDisableMask(selfControl, args);
        }

        #endregion

        protected virtual void PrepareDrawing(Graphics graphics)
        {
            graphics.InterpolationMode = InterpolationMode.HighQualityBilinear;
            graphics.SmoothingMode = SmoothingMode.HighQuality;
        }

        /// <summary>
        /// 绘制按钮。
        /// </summary>
        protected virtual void DrawScrollBox(HTrackbar trackbar, PresentationArgs args)
        {
            var info = args.PresenatationInfo as TrackbarPresentationInfo;
            if (info == null)
            {
                return;
            }

            Graphics graphics = args.Graphics;
            // Despite its name, this is the box's top, centring the 10-pixel circle vertically.
            int height = (trackbar.Height - ScrollBoxDiameter) / 2;
            Rectangle scrollTrackRectangle = info.ScrollTrackRectangle;
            // The box centre sits ScrollTrackEndRadius in from the track's left end plus the value
            // offset, clamped to the track. Example: Width 100 gives a track from 6 to 94 and a
            // scale of 8.4 for a range of 0 to 10. Value 5 gives left = 3 + 42 = 45, so the centre
            // is at 50, the middle of the track.
            int valueLength = (int)Math.Round((trackbar.Value - trackbar.Minimum) * info.ValueDisplayUnit);
            int minLeft = scrollTrackRectangle.Left + ScrollTrackEndRadius - ScrollBoxDiameter / 2;
            int maxLeft = scrollTrackRectangle.Right - ScrollTrackEndRadius - ScrollBoxDiameter / 2;
            int left = minLeft + valueLength;
            left = Math.Max(left, minLeft);
            left = Math.Min(left, maxLeft);
            Rectangle scrollBoxRectangle = new Rectangle(left, height, ScrollBoxDiameter, ScrollBoxDiameter);
            var backgroundBrush = info.ScrollBoxActived ? ActiveScrollBoxBrush : InactiveScrollBoxBrush;
            graphics.FillEllipse(backgroundBrush, scrollBoxRectangle);
            graphics.DrawEllipse(ScrollBoxBorderPen, scrollBoxRectangle);
            info.ScrollBoxRectangle = scrollBoxRectangle;
        }

        /// <summary>
        /// 绘制滚动轨道。
        /// </summary>
        protected virtual void DrawScrollTrack(HTrackbar trackbar, PresentationArgs args)
        {
            var info = args.PresenatationInfo as TrackbarPresentationInfo;
            if (info == null)
            {
                return;
            }

            Graphics graphics = args.Graphics;
            // The track keeps a 6-pixel margin on each side. Its width is clamped at 0 when the
            // control is narrower than 12 pixels.
            int top = (trackbar.Height - ScrollTrackHeight) / 2;
            int width = trackbar.Width - 2 * ScrollTrackLeftMargin;
            width = Math.Max(width, 0);
            Rectangle rectangle = new Rectangle(ScrollTrackLeftMargin, top, width, ScrollTrackHeight);
            DrawHorizontalRoundEndRectangle(graphics, ScrollTrackBroderPen, ScrollTrackBackgrounBrush, rectangle);
            info.ScrollTrackRectangle = rectangle;

            // Positions are spread over the track width minus both end caps. An empty range
            // (Maximum == Minimum) gives a scale of 0, so the box rests at the left end.
            double displayAvailableWidth = rectangle.Width - ScrollTrackEndDiameter;
            int available = trackbar.Maximum - trackbar.Minimum;
            info.ValueDisplayUnit = (available != 0) ? displayAvailableWidth / available : 0;
        }

        private void DrawTicks(HTrackbar trackbar, PresentationArgs args)
        {
            if (trackbar.TickStyle == TickStyle.None)
            {
                return;
            }

            var info = args.PresenatationInfo as TrackbarPresentationInfo;
            if (info == null)
            {
                return;
            }

            Rectangle scrollTrackRectangle = info.ScrollTrackRectangle;
            // Offset 2 equals ScrollTrackEndRadius, so a tick lines up with the box centre for the
            // same value.
            int left = scrollTrackRectangle.Left + 2;
            // Ticks step down from the full range by TickFrequency. Slot 0 is then forced so the
            // minimum always has a tick, even when the range is not a multiple of the step. Range
            // 10 with step 3 gives ticks at 10, 7, 4, 1 and 0. The SortedList keys keep them left
            // to right.
            var positions = new SortedList<int, int>();
            int available = trackbar.Maximum - trackbar.Minimum;
            for (int i = available; i >= 0; i -= trackbar.TickFrequency)
            {
                int offset = (int)Math.Round(info.ValueDisplayUnit * i);
                positions[i] = left + offset;
            }

            positions[0] = left;
            Graphics graphics = args.Graphics;
            if (trackbar.TickStyle == TickStyle.Both || trackbar.TickStyle == TickStyle.TopLeft)
            {
                int fromY = scrollTrackRectangle.Top - TickMarkTrackDistance;
                int toY = fromY - TickMarkLength;
                foreach (int position in positions.Values)
                {
                    graphics.DrawLine(TickMarkPen, position, fromY, position, toY);
                }
            }

            if (trackbar.TickStyle == TickStyle.Both || trackbar.TickStyle == TickStyle.BottomRight)
            {
                int fromY = scrollTrackRectangle.Bottom + TickMarkTrackDistance;
                int toY = fromY + TickMarkLength;
                foreach (int position in positions.Values)
                {
                    graphics.DrawLine(TickMarkPen, position, fromY, position, toY);
                }
            }
        }

        /// <summary>
        /// 绘制两端为半圆的长方形。
        /// </summary>
        private static void DrawHorizontalRoundEndRectangle(Graphics graphics, Pen borderPen, Brush backgroundBrush, Rectangle rectangle)
        {
            // A track narrower than both end caps cannot hold two arcs, so an ellipse is drawn
            // instead.
            if (rectangle.Width < ScrollTrackEndDiameter)
            {
                graphics.FillEllipse(backgroundBrush, rectangle);
                graphics.DrawEllipse(borderPen, rectangle);
                return;
            }

            // The left arc sweeps 180 degrees from 90 through 270, covering the left half. The
            // right arc sweeps from -90 through 90. The two straight edges join their ends, and
            // filling closes the shape.
            GraphicsPath path = new GraphicsPath();
            path.AddArc(rectangle.Left, rectangle.Top,
                ScrollTrackEndDiameter, rectangle.Height, 90, 180);
            path.AddLine(rectangle.Left + ScrollTrackEndRadius, rectangle.Top,
                rectangle.Right - ScrollTrackEndRadius, rectangle.Top);
            path.AddArc(rectangle.Right - ScrollTrackEndDiameter, rectangle.Top,
                ScrollTrackEndDiameter, rectangle.Height, -90, 180);
            path.AddLine(rectangle.Right - ScrollTrackEndRadius, rectangle.Bottom,
                rectangle.Left + ScrollTrackEndRadius, rectangle.Bottom);

            graphics.FillPath(backgroundBrush, path);
            graphics.DrawPath(borderPen, path);
        }

        private void DrawDisableMask(HTrackbar trackbar, PresentationArgs args)
        {
            if (trackbar.Enabled)
            {
                return;
            }

            // Covers the whole client area in the control's own coordinates.
            Rectangle rectangle = new Rectangle(0, 0, trackbar.Width, trackbar.Height);
            args.Graphics.FillRectangle(DisableMaskBrush, rectangle);
        }
    }
}
