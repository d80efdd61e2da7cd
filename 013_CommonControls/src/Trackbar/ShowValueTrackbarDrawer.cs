/*
 * Paints a trackbar that shows its value: a rounded track, a round scroll box, optional tick
 * marks, a pointed balloon above the box holding the control's Text, and a see-through mask when
 * the control is disabled. Draw checks its inputs, then runs the drawing steps in a fixed order on
 * the Graphics carried in PresentationArgs. The steps share state through the
 * TrackbarPresentationInfo in those args. DrawScrollTrack writes the track rectangle and the
 * pixels-per-value unit, DrawScrollBox and DrawTicks read them, and DrawScrollBox also stores the
 * box rectangle it drew. Most pens and brushes are static, so all instances share them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;


namespace CommonControls.Trackbar
{
    /// <summary>
    /// the drawer of ShowValueTracbar.
    /// </summary>
    public class ShowValueTrackBarDrawer : IControlDrawer
    {
        #region Constant
        /// <summary>
        /// the radius of the track's ends.
        /// </summary>
        private const int ScrollTrackEndRadius = 2;

        /// <summary>
        /// the diameter of the track's ends.
        /// </summary>
        private const int ScrollTrackEndDiameter = ScrollTrackEndRadius * 2;

        /// <summary>
        /// the height of the track.
        /// </summary>
        private const int ScrollTrackHeight = 4;

        /// <summary>
        /// the diameter of the scrollbox.
        /// </summary>
        private const int ScrollBoxDiameter = 10;
        private const int ScrollTrackLeftMargin = 6;

        /// <summary>
        /// the length of the tick.
        /// </summary>
        private const int TickMarkLength = 3;

        /// <summary>
        /// the distance between track and tick.
        /// </summary>
        private const int TickMarkTrackDistance = 4;
        #endregion

        #region Color
        private static readonly Color ScrollTrackBackgroundColor = Color.FromArgb(9, 9, 9);
        private static readonly Color ScrollTrackBorderColor = Color.FromArgb(65, 65, 65);
        private static readonly Color ScrollBoxBorderColor = Color.FromArgb(3, 3, 3);
        private static readonly Color InactiveScrollBoxColor = Color.FromArgb(168, 168, 168);
        private static readonly Color ActiveScrollBoxColor = Color.FromArgb(217, 217, 217);
        #endregion

        #region Brush and Pens
        private static readonly Brush ScrollTrackBackgrounBrush = new SolidBrush(ScrollTrackBackgroundColor);
        /// <summary>
        /// Outlines the track with a 2-pixel line. The static constructor gives it inset alignment.
        /// </summary>
        private static readonly Pen ScrollTrackBroderPen = new Pen(ScrollTrackBorderColor, 2f);
        private static readonly Brush InactiveScrollBoxBrush = new SolidBrush(InactiveScrollBoxColor);
        private static readonly Brush ActiveScrollBoxBrush = new SolidBrush(ActiveScrollBoxColor);
        private static readonly Pen ScrollBoxBorderPen = new Pen(ScrollBoxBorderColor);
        #endregion
        #region for Mask
        private static readonly Color TickMarkColor = Color.FromArgb(192, 193, 192);
        /// <summary>
        /// The first FromArgb argument is alpha, so this mask color is only partly opaque (179 of
        /// 255) and the disabled control still shows through it.
        /// </summary>
        private static readonly Color DisableMaskColor = Color.FromArgb(179, 26, 26, 26);
        private static readonly Brush DisableMaskBrush = new SolidBrush(DisableMaskColor);
        private static readonly Pen TickMarkPen = new Pen(TickMarkColor);
        #endregion

        /// <summary>
        /// Fills the value balloon. Unlike its neighbours it is an instance field, so each drawer
        /// has its own brush.
        /// </summary>
        private readonly Brush SpeedBackgroundBrush = new SolidBrush(Color.FromArgb(77, 77, 77));

        private static readonly Color SpeedColor = Color.FromArgb(210, 210, 210);
        private static readonly Color SpeedBorderColor = Color.FromArgb(77, 77, 77);


        /// <summary>
        /// Despite its name this is a Pen, and it outlines the value balloon.
        /// </summary>
        private static readonly Pen SpeedBorderBrush = new Pen(SpeedBorderColor);

        #region Constructor
        static ShowValueTrackBarDrawer()
        {
            // Inset alignment keeps the 2-pixel track border inside the track's outline rather
            // than centred on it, so the border does not spread past the track rectangle.
            ScrollTrackBroderPen.Alignment = PenAlignment.Inset;
        }
        #endregion

        #region IControlDrawer Members

        /// <summary>
        /// The order of steps matters. DrawScrollTrack must run first because it stores
        /// ScrollTrackRectangle and ValueDisplayUnit, which the box and tick steps read; run later,
        /// they would use whatever values the info held before. The mask comes last so it covers
        /// everything.
        /// </summary>
        public void Draw(IPresentationSeparated control, PresentationArgs args)
        {
            // The as cast also gives null for a null control, so a null control raises
            // ArgumentException here, before args is checked.
            ShowValueTrackBar trackbar = control as ShowValueTrackBar;
            if (trackbar == null)
            {
                throw new ArgumentException("Is not a ShowValueTrackBar", "control");
            }

            if (args == null)
            {
                throw new ArgumentNullException("args");
            }

            //prepare
            this.PrepareDrawing(args.Graphics);

            //Draw the scroll track
            this.DrawScrollTrack(trackbar, args);

            //Draw the scroll box
            this.DrawScrollBox(trackbar, args);

            //Draw the ticks
            this.DrawTicks(trackbar, args);

            //Draw the disable mask.
            this.DrawDisableMask(trackbar, args);
        }

        #endregion

        #region helper methods

        /// <summary>
        /// Prepare the graphics for drawing.
        /// </summary>
        /// <param name="graphics"></param>
        protected virtual void PrepareDrawing(Graphics graphics)
        {
            // High-quality smoothing antialiases the arcs and ellipses drawn below. The method is
            // virtual, so a derived drawer can change these settings.
            graphics.InterpolationMode = InterpolationMode.HighQualityBilinear;
            graphics.SmoothingMode = SmoothingMode.HighQuality;
        }

        /// <summary>
        /// Draw the scroll box.
        /// </summary>
        /// <param name="trackbar"></param>
        /// <param name="args"></param>
        protected virtual void DrawScrollBox(ShowValueTrackBar trackbar, PresentationArgs args)
        {
            // Each helper that needs the presentation info draws nothing when the info is not a
            // TrackbarPresentationInfo.
            TrackbarPresentationInfo presenatationInfo = args.PresenatationInfo as TrackbarPresentationInfo;
            if (presenatationInfo == null)
            {
                return;
            }

            Graphics graphics = args.Graphics;
            // With Height 50 this gives (40 * 2 / 3) + 1 = 27, so the 10-pixel box spans 27..37
            // and its centre, 32, matches the centre of the track, which spans 30..34.
            int scrollBoxTop = (trackbar.Height - ScrollBoxDiameter) * 2 / 3 + 1;
            Rectangle scrollTrackRectangle = presenatationInfo.ScrollTrackRectangle;
            int scrollBoxLeft = (int)Math.Round((trackbar.Value - trackbar.Minimum) * presenatationInfo.ValueDisplayUnit);
            // Subtracting 5, half of ScrollBoxDiameter, puts the box centre between Left + 2 and
            // Right - 2. That is the same origin DrawTicks uses. For a track at Left 30 with width
            // 200, the box left stays within 27..223.
            int minXscrollRight = (scrollTrackRectangle.Left + 2) - 5;
            int maxXscrollRight = (scrollTrackRectangle.Right - 2) - 5;
            // Example: Minimum 0, Maximum 100, unit 1.96, Value 50 gives offset 98 and box left
            // 125, so the box centre is 130, the x of the tick for 50. Clamping keeps a Value
            // outside the range at the track ends.
            int scrollBoxLeftEnLargeTickValue = minXscrollRight + scrollBoxLeft;
            scrollBoxLeftEnLargeTickValue = Math.Max(scrollBoxLeftEnLargeTickValue, minXscrollRight);
            scrollBoxLeftEnLargeTickValue = Math.Min(scrollBoxLeftEnLargeTickValue, maxXscrollRight);
            Rectangle scrollBoxRectangle = new Rectangle(scrollBoxLeftEnLargeTickValue, scrollBoxTop, ScrollBoxDiameter, ScrollBoxDiameter);

            Brush scrollBoxBrush = (presenatationInfo.ScrollBoxActived) ? ActiveScrollBoxBrush : InactiveScrollBoxBrush;
            graphics.FillEllipse(scrollBoxBrush, scrollBoxRectangle);
            graphics.DrawEllipse(ScrollBoxBorderPen, scrollBoxRectangle);

            // Saves the drawn box bounds into the shared presentation info.
            presenatationInfo.ScrollBoxRectangle = scrollBoxRectangle;
            #region value display
            // Used only as the size limit for measuring the text, three box widths wide.
            Rectangle fullScrollBoxRectangle = new Rectangle(scrollBoxRectangle.Left, scrollBoxRectangle.Top, scrollBoxRectangle.Width * 3, scrollBoxRectangle.Height);//for measurement
            Font font = new Font("Times New Roman", 8);
            TextFormatFlags flags = TextFormatFlags.Default;
            flags |= TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter;
            Size textSize = TextRenderer.MeasureText(graphics, trackbar.Text, font, fullScrollBoxRectangle.Size, flags);
            // The balloon is 1.2 times the measured text size, centred one pixel right of the box
            // centre, with its top 22 pixels above the box. For text 20x12 and box left 125 it
            // becomes (119, 5, 24, 14).
            Rectangle tickValueRectangle = new Rectangle(
                              (int)(scrollBoxLeftEnLargeTickValue - textSize.Width * 1.2 / 2 + ScrollBoxDiameter / 2 + 1),
                              scrollBoxRectangle.Top - 22,
                              (int)(textSize.Width * 1.2),
                              (int)(textSize.Height * 1.2));
            // Draws the balloon shape first, then writes the text on top of it.
            DrawHorizontalRoundEndBox(graphics, SpeedBorderBrush, SpeedBackgroundBrush, tickValueRectangle);
            DrawTrackValue(trackbar.Text, tickValueRectangle, graphics, SpeedBackgroundBrush);
            #endregion value display
        }

        /// <summary>
        /// Draw the scroll track.
        /// </summary>
        /// <param name="trackbar"></param>
        /// <param name="args"></param>
        protected virtual void DrawScrollTrack(ShowValueTrackBar trackbar, PresentationArgs args)
        {
            TrackbarPresentationInfo presenatationInfo = args.PresenatationInfo as TrackbarPresentationInfo;
            if (presenatationInfo == null)
            {
                return;
            }

            Graphics graphics = args.Graphics;
            // With Height 50 the track top is 46 * 2 / 3 = 30. The track is inset 30 pixels on
            // each side, and its width is clamped to 0 when Width is under 60.
            int trackTop = (trackbar.Height - ScrollTrackHeight) * 2 / 3;
            int trackWidth = trackbar.Width - 30 * 2;
            trackWidth = Math.Max(trackWidth, 0);
            Rectangle trackRectangle = new Rectangle(30, trackTop, trackWidth, ScrollTrackHeight);

            // A track too narrow for rounded ends is drawn as an ellipse instead.
            DrawHorizontalRoundEndRectangle(graphics, ScrollTrackBroderPen, ScrollTrackBackgrounBrush, trackRectangle);

            presenatationInfo.ScrollTrackRectangle = trackRectangle;

            //Calc valueDisplayUnit
            double scrollBoxWidth = trackRectangle.Width - ScrollTrackEndDiameter;
            int valueRange = trackbar.Maximum - trackbar.Minimum;
            // The unit is pixels per value step across the width minus both end arcs. For width
            // 200 and range 100 it is 196 / 100 = 1.96. A zero range gives 0, which avoids
            // dividing by zero and maps every value to the left end.
            presenatationInfo.ValueDisplayUnit = (valueRange != 0) ? (scrollBoxWidth / valueRange) : 0;
        }

        /// <summary>
        /// Draw the ticks.
        /// </summary>
        /// <param name="trackbar"></param>
        /// <param name="args"></param>
        private void DrawTicks(ShowValueTrackBar trackbar, PresentationArgs args)
        {
            // TickStyle.None draws no ticks at all.
            if (trackbar.TickStyle == TickStyle.None)
            {
                return;
            }

            TrackbarPresentationInfo presentationInfo = args.PresenatationInfo as TrackbarPresentationInfo;
            if (presentationInfo == null)
            {
                return;
            }

            //Calc ticks' positions
            Rectangle trackRectangle = presentationInfo.ScrollTrackRectangle;
            int minTickLeft = trackRectangle.Left + 2;
            // The list is keyed by value offset, so the ticks come out left to right, and a key
            // written twice replaces the old entry instead of adding a duplicate.
            SortedList<int, int> ticks = new SortedList<int, int>();
            int valueRange = trackbar.Maximum - trackbar.Minimum;
            int value;
            // Stepping runs down from the maximum, so ticks line up with Maximum. With range 100
            // and frequency 30 the loop produces offsets 100, 70, 40 and 10.
            for (value = valueRange; value >= 0; value -= trackbar.TickFrequency)
            {
                int displayValueOffset = (int)Math.Round(presentationInfo.ValueDisplayUnit * value);
                ticks[value] = minTickLeft + displayValueOffset;
            }
            // Makes sure a tick marks Minimum even when the range is not a multiple of the
            // frequency. In the example above it adds 0; if 0 is already there, it just overwrites
            // it.
            ticks[0] = minTickLeft;

            Graphics graphics = args.Graphics;

            #region Top and TopLeft.
            // Draw the top and top-left ticks.
            if (((trackbar.TickStyle == TickStyle.TopLeft)) || (trackbar.TickStyle == TickStyle.Both))
            {
                // Top ticks run from 4 to 7 pixels above the track. For a track top of 30 each
                // line goes from y 26 to 23.
                int trakTop = trackRectangle.Top - TickMarkTrackDistance;
                int tickBottom = trakTop - TickMarkLength;
                foreach (int tick in ticks.Values)
                {
                    graphics.DrawLine(TickMarkPen, tick, trakTop, tick, tickBottom);
                }
            }
            #endregion

            #region Bottom and Right.
            // Draw the bottom and right ticks.
            {
                if ((trackbar.TickStyle == TickStyle.BottomRight) || (trackbar.TickStyle == TickStyle.Both))
                {
                    // Bottom ticks mirror the top ones. For a track bottom of 34 each line goes
                    // from y 38 to 41.
                    int trackBottom = trackRectangle.Bottom + TickMarkTrackDistance;
                    int tickBottom = trackBottom + TickMarkLength;
                    foreach (int tick in ticks.Values)
                    {
                        graphics.DrawLine(TickMarkPen, tick, trackBottom, tick, tickBottom);
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// Builds a balloon outline: half-ellipse ends 4 pixels wide, a straight top, and a bottom
        /// edge broken by a downward point at the horizontal centre. The point is 4 pixels wide on
        /// each side and Height / 3 deep. For (119, 5, 24, 14) the tip is at (131, 23), just above
        /// a box top of 27.
        /// </summary>
        private static void DrawHorizontalRoundEndBox(Graphics graphics, Pen borderPen, Brush backgroundBrush, Rectangle rectangle)
        {
            #region getPoint
            GraphicsPath path = new GraphicsPath();
            path.AddArc(rectangle.Left, rectangle.Top, ScrollTrackEndDiameter, rectangle.Height, 90, 180);
            path.AddLine(rectangle.Left + ScrollTrackEndDiameter, rectangle.Top, rectangle.Right - ScrollTrackEndDiameter, rectangle.Top);
            path.AddArc(rectangle.Right - ScrollTrackEndDiameter, rectangle.Top, ScrollTrackEndDiameter, rectangle.Height, -90, 180);
            path.AddLine(rectangle.Right - ScrollTrackEndDiameter, rectangle.Bottom, rectangle.Left + rectangle.Width / 2 + ScrollTrackEndDiameter, rectangle.Bottom);
            path.AddLine((rectangle.Left + rectangle.Width / 2 + ScrollTrackEndDiameter), rectangle.Bottom, (rectangle.Left + rectangle.Width / 2), rectangle.Bottom + rectangle.Height / 3);
            path.AddLine((rectangle.Left + rectangle.Width / 2), rectangle.Bottom + rectangle.Height / 3, rectangle.Left + rectangle.Width / 2 - ScrollTrackEndDiameter, rectangle.Bottom);
            path.AddLine(rectangle.Left + rectangle.Width / 2 - ScrollTrackEndDiameter, rectangle.Bottom, rectangle.Left + ScrollTrackEndDiameter - ScrollTrackEndRadius, rectangle.Bottom);
            #endregion
            // Fills before outlining so the fill does not cover the border.
            graphics.FillPath(backgroundBrush, path);
            graphics.DrawPath(borderPen, path);
        }

        private void DrawTrackValue(string TrackValue, Rectangle rect, Graphics graphics, Brush backgroundBrush)
        {
            // The clip is saved here and restored at the end. Otherwise the tick and mask drawing
            // that follows would be clipped to the balloon.
            Region oldClip = graphics.Clip;
            graphics.SetClip(rect);
            // Moves the text 2 pixels right. The width stays the same, so the rightmost 2 pixels
            // of the layout box fall outside the clip.
            rect = new Rectangle(rect.Left + 2, rect.Top, rect.Width, rect.Height);
            TextFormatFlags flags = TextFormatFlags.Default;
            flags |= TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter;
            Font font = new Font("Calibri", 8);
            // TextRenderer draws the text centred both ways within the shifted box, using
            // SpeedColor.
            TextRenderer.DrawText(graphics, TrackValue, font, rect, SpeedColor, flags);
            graphics.SetClip(oldClip, CombineMode.Replace);
        }
        private static void DrawHorizontalRoundEndRectangle(Graphics graphics, Pen borderPen, Brush backgroundBrush, Rectangle rectangle)
        {
            // Below 4 pixels of width the two end arcs cannot fit, so an ellipse fills the
            // rectangle instead. This happens when the control is narrower than 64 pixels.
            if (rectangle.Width < ScrollTrackEndDiameter)
            {
                graphics.FillEllipse(backgroundBrush, rectangle);
                graphics.DrawEllipse(borderPen, rectangle);
                return;
            }

            // The outline is two 4-pixel-wide arcs at the ends, joined by straight top and bottom
            // edges that are inset by the 2-pixel radius.
            GraphicsPath path = new GraphicsPath();
            path.AddArc(rectangle.Left, rectangle.Top, ScrollTrackEndDiameter, rectangle.Height, 90, 180);
            path.AddLine(rectangle.Left + ScrollTrackEndRadius, rectangle.Top, rectangle.Right - ScrollTrackEndRadius, rectangle.Top);
            path.AddArc(rectangle.Right - ScrollTrackEndDiameter, rectangle.Top, ScrollTrackEndDiameter, rectangle.Height, -90, 180);
            path.AddLine(rectangle.Right - ScrollTrackEndRadius, rectangle.Bottom, rectangle.Left + ScrollTrackEndRadius, rectangle.Bottom);
            graphics.FillPath(backgroundBrush, path);
            graphics.DrawPath(borderPen, path);
        }
        /// <summary>
        /// Draw mask, when control is not enabled.
        /// </summary>
        /// <param name="trackbar">Trackbar that is drawing.</param>
        /// <param name="args">Device context.</param>
        private void DrawDisableMask(ShowValueTrackBar trackbar, PresentationArgs args)
        {
            // An enabled control gets no mask.
            if (trackbar.Enabled)
            {
                return;
            }

            // Covers the whole client area on top of everything drawn before, dimming the control.
            Rectangle maskRectangle = new Rectangle(0, 0, trackbar.Width, trackbar.Height);
            args.Graphics.FillRectangle(DisableMaskBrush, maskRectangle);
        }
        #endregion
    }
}
