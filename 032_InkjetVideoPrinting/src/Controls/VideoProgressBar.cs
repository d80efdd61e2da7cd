/*
 * Draws a horizontal video seek bar and turns mouse input into seeking, segment hovering and
 * changes to the A/B marks. Time and x pixel convert both ways through TimeSpanToPos and
 * PosToTimeSpan, which depend on Total and the current client width, so the stored pixels for the
 * thumb and both marks must be recomputed whenever either of those changes. Mouse move sets hover
 * flags and mouse down turns a hover into a drag. Mouse up ends the drag, either by setting
 * Current or by raising MarksChanged. Hovering a segment shows a Popup with its thumbnail, and
 * clicking it sets both marks to that segment's bounds.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Inkjet.Utilities;

namespace Inkjet.VideoPrinting.Controls
{
    public class VideoProgressBar : UserControl
    {

        private const int IndicatorWidth = 60;
        private const int IndicatorHeight = 16;
        private const int IndicatorOffsetY = 0;
        private const int IndicatorRoundRadius = 3;
        private const int IndicatorRoundRadius2 = 8;
        private const int ThumbRadius = 6;

        /// <summary>
        /// Bar geometry in pixels: the rounded bar starts at x=31 and y=35 and is 8 high.
        /// TimeSpanToPos adds MarkHalfWidth to BarOffsetX, so time zero maps to x=35 rather than to
        /// the bar's left edge.
        /// </summary>
        private const int BarHeight = 8;
        private const int BarRoundRadius = 4;
        private const int BarOffsetX = 31;
        private const int BarOffsetY = 35;

        /// <summary>
        /// Mark hit zones sit below the bar: 8 wide, centred on the mark pixel, and 10 high,
        /// starting 1 pixel under the bar's bottom (y 44 to 54).
        /// </summary>
        private const int MarkOffsetY = 1;
        private const int MarkHalfWidth = 4;
        private const int MarkHeight = 10;


        private      int                _segmentIndex = -1;
        private      TimeSpan           _total;
        private      TimeSpan           _current;
        private      List<VideoSegment> _segments;
        private      List<VideoSegment> _faceRecogSegments;
        private      bool               _isFaceRecogEnabled;
        private readonly Pen _borderPen      = new Pen(Color.FromArgb(77, 77, 77), 2);
        private readonly Brush _bkBrush        = new SolidBrush(Color.FromArgb(26, 26, 26));
        private readonly Brush _segBrush       = new SolidBrush(Color.FromArgb(77, 77, 77));
        private readonly Brush _thumbBrush     = new SolidBrush(Color.FromArgb(0, 115, 255));
        private readonly Pen _thumbPen       = new Pen(Color.FromArgb(26, 26, 26), 2);
        private readonly Brush _timeBrush      = new SolidBrush(Color.FromArgb(198, 196, 196));
        private readonly Brush _indicatorBrush = new SolidBrush(Color.FromArgb(77, 77, 77));
        private readonly Brush _faceRecogBrush = new SolidBrush(Color.FromArgb(252, 200, 0));
        private readonly Popup _popup = new Popup();
        private Bitmap m_ThumbBitmap = Properties.Resources.Seek;
        private double _currentThumbPos;
        private double _markAPos;
        private double _markBPos;
        /// <summary>
        /// Smallest pixel gap the mark setters keep between A and B. It is also subtracted from the
        /// track width in the time mapping, so Total maps 8 pixels short of the full span.
        /// </summary>
        private const int MarkMinInterval = 8;
        private bool _isThumbMovable;
        private bool m_isThumbMoving;
        /// <summary>
        /// Three-state hover flag: true means the pointer is over mark A, false means mark B, and
        /// null means neither. A mouse down while it has a value starts dragging that mark.
        /// </summary>
        private bool? _isMarkMovable;
        private bool _isMarkMoving;

        /// <summary>
        /// Last x seen during a drag. Each mouse move applies only the delta since this x, then
        /// stores the new x.
        /// </summary>
        private int     _start;
        /// <summary>
        /// Client width at the previous resize, 0 until the first one. OnResize uses it to rescale
        /// the mark pixels.
        /// </summary>
        private int     _lastClientWidth;
        private bool    m_IsMouseDown;
        private IContainer components;

        /// <summary>
        /// Pens and brushes are released from the Disposed event handler rather than from
        /// Dispose(bool).
        /// </summary>
        public VideoProgressBar()
        {
            InitializeComponent();
            this.Disposed += VideoProgressBar_Disposed;
        }

        [Category("Behavior")]
        [DefaultValue(typeof(TimeSpan), "00:00:00")]
        [Description("Indicates the total duration of the video")]
        public TimeSpan Total
        {
            get { return _total; }
            set
            {
                // The marks reset to cover the whole range only when the value really changes. The
                // thumb pixel is not recomputed here; that happens when Current is next set or the
                // control resizes.
                bool changed = value != _total;
                _total = value;
                if (changed)
                {
                    _markAPos = TimeSpanToPos(TimeSpan.Zero);
                    _markBPos = TimeSpanToPos(value);
                }
                Invalidate();
            }
        }

        [Description("Indicates the current position of the video")]
        [DefaultValue(typeof(TimeSpan), "00:00:00")]
        [Category("Behavior")]
        public TimeSpan Current
        {
            get { return _current; }
            set
            {
                // While the thumb is being dragged, outside writes are dropped, so Current cannot
                // move the thumb out from under the pointer. OnMouseUp clears the drag flag first
                // and then commits the dragged value. Otherwise CurrentChanged is raised on every
                // set, even when the value is unchanged.
                if (_isThumbMoving) return;
                _current         = value;
                _currentThumbPos = TimeSpanToPos(value);
                Invalidate();
                OnCurrentChanged(EventArgs.Empty);
            }
        }

        [Description("Indicates the segments used to separate the video")]
        [Category("Behavior")]
        [DefaultValue(null)]
        public List<VideoSegment> Segments
        {
            get { return _segments; }
            set
            {
                // Clearing the hover index first raises SegmentIndexChanged with -1, which hides
                // the popup before the list is swapped.
                SegmentIndex = -1;
                _segments = value;
                Invalidate();
            }
        }

        [Description("Indicates the segments of the video after face recognition analysis")]
        [DefaultValue(null)]
        [Category("Behavior")]
        public List<VideoSegment> FaceRecogSegments
        {
            get { return _faceRecogSegments; }
            set
            {
                _faceRecogSegments = value;
                // Repaints only when the overlay is on, since OnPaint draws these segments only
                // when IsFaceRecogEnabled is set.
                if (IsFaceRecogEnabled)
                {
                    this.Invalidate();
                }
            }
        }

        [Description("Indicates whether to show face recognition segments on the bar")]
        [DefaultValue(false)]
        [Category("Behavior")]
        public bool IsFaceRecogEnabled
        {
            get { return _isFaceRecogEnabled; }
            set
            {
                _isFaceRecogEnabled = value;
                Invalidate();
            }
        }

        [Category("Behavior")]
        [Description("Indicates the current position of the A mark")]
        public TimeSpan MarkA
        {
            // Derived from the stored mark pixel, so the time reflects the mark's pixel at the
            // current width and Total.
            get { return PosToTimeSpan(MarkAPos); }
        }
        [Category("Behavior")]
        [Description("Indicates the current position of the B mark")]
        public TimeSpan MarkB
        {
            get { return PosToTimeSpan(MarkBPos); }
        }

        [Description("Indicates the current selected segment of the video")]
        [Category("Behavior")]
        [DefaultValue(-1)]
        public int SegmentIndex
        {
            get { return _segmentIndex; }
            set
            {
                // Raises only on an actual change. Any value other than -1 indexes Segments, so
                // the list must be non-null and the index in range. Example: a segment whose
                // pixels run from 50 to 90 gives Position (70, 35).
                if (value != _segmentIndex)
                {
                    _segmentIndex = value;
                    var e = new SegmentEventArgs {Index = value};
                    if (value != -1)
                    {

                        var start  = TimeSpanToPos(Segments[value].Start);
                        var end    = TimeSpanToPos(Segments[value].End);
                        var middle = start + (end - start)/2;
                        e.Position = new Point((int)middle, BarOffsetY);
                    }
                    OnSegmentIndexChanged(e);
                }
            }
        }

        [Category("Behavior")]
        [Description("Gets raised when the Current value of the bar changed, by dragging thumb or indicator")]
        public event EventHandler<EventArgs> CurrentChanged;
        [Category("Behavior")]
        [Description("Gets raised when the SegmentIndex changed, indicating the current highlighted segment")]
        public event EventHandler<SegmentEventArgs> SegmentIndexChanged;
        [Description("Gets raised when the current highlighted segment is selected")]
        [Category("Behavior")]
        public event EventHandler<SegmentEventArgs> SegmentActivated;
        [Category("Behavior")]
        [Description("Gets raised when positions of MarkA or MarkB changed")]
        public event EventHandler<EventArgs> MarksChanged;

        public void ActivateSegment(int segmentIndex)
        {
            // Out-of-range indexes are ignored and raise nothing.
            if (segmentIndex < 0 || segmentIndex >= Segments.Count) return;
            OnSegmentActivated(new SegmentEventArgs {Index = segmentIndex});
        }

       
        protected double ThumbPos
        {
            get { return _currentThumbPos; }
            set
            {
                // A pixel that maps before time zero stores the zero pixel, and one past Total
                // stores the Total pixel. Example: width 242 and Total 100 s give a 171-pixel
                // track, so x=20 is stored as 35 and x=230 as 206.
                if (_currentThumbPos == value) return;
                if (PosToTimeSpan(value) < TimeSpan.Zero)
                {
                    _currentThumbPos = TimeSpanToPos(TimeSpan.Zero);
                    return;
                }
                if (PosToTimeSpan(value) > this.Total)
                {
                    _currentThumbPos = TimeSpanToPos(this.Total);
                    return;
                }
                _currentThumbPos = value;
            }
        }

        protected double MarkAPos
        {
            get { return _markAPos; }
            set
            {
                // Same clamping as ThumbPos. An in-range value that would bring A within 8 pixels
                // of B is rejected and the old pixel kept. The clamp branches store without
                // checking that gap.
                if (PosToTimeSpan(value) < TimeSpan.Zero)
                {
                    _markAPos = TimeSpanToPos(TimeSpan.Zero);
                    return;
                }
                if (PosToTimeSpan(value) > this.Total)
                {
                    _markAPos = TimeSpanToPos(this.Total);
                    return;
                }
                if (value + MarkMinInterval > MarkBPos) return;
                _markAPos = value;
            }
        }

        protected double MarkBPos
        {
            get { return _markBPos; }
            // Mirror of MarkAPos: clamp to the time range, then reject any value that would bring
            // B within 8 pixels of A.
            set
            {
                if (PosToTimeSpan(value) < TimeSpan.Zero)
                {
                    _markBPos = TimeSpanToPos(TimeSpan.Zero);
                    return;
                }
                if (PosToTimeSpan(value) > this.Total)
                {
                    _markBPos = TimeSpanToPos(this.Total);
                    return;
                }
                if (value - MarkMinInterval < MarkAPos) return;
                _markBPos = value;
            }
        }

        protected virtual void OnCurrentChanged(EventArgs e)
        {
            if (CurrentChanged != null)
            {
                CurrentChanged(this, e);
            }
        }

        protected virtual void OnSegmentIndexChanged(SegmentEventArgs e)
        {
            // An index of -1 hides the popup. Otherwise the popup is placed at the screen point
            // 200 pixels left of and 297 above the segment's middle on the bar, takes that
            // segment's thumbnail, and is shown only if it is currently hidden.
            if (e.Index == -1)
            {
                WinFormUtil.SetVisibleNoActivate(_popup, false);
            }
            else
            {
                var start      = TimeSpanToPos(Segments[e.Index].Start);
                var end        = TimeSpanToPos(Segments[e.Index].End);
                var middle     = start + (end - start)/2;
                e.Position = new Point((int)middle, BarOffsetY);
                var coordinate = this.PointToScreen(e.Position);
                var location   = new Point(coordinate.X - 200, coordinate.Y - 300 + 3);
                _popup.Location  = location;
                _popup.Thumbnail = Segments[e.Index].Thumbnail;
                if (!_popup.Visible)
                {
                    _popup.ShowInTaskbar = false;
                    WinFormUtil.SetVisibleNoActivate(_popup, true);
                }
            }
            if (SegmentIndexChanged != null)
            {
                SegmentIndexChanged(this, e);
            }
        }

        protected virtual void OnSegmentActivated(SegmentEventArgs e)
        {
            var index = e.Index;
            // Writes the mark fields directly, bypassing the clamp and the minimum gap.
            // MarksChanged is raised before SegmentActivated.
            _markBPos = TimeSpanToPos(Segments[index].End);
            _markAPos = TimeSpanToPos(Segments[index].Start);
            OnMarksChanged(EventArgs.Empty);
            if (SegmentActivated != null)
            {
                SegmentActivated(this, e);
            }
        }

        protected virtual void OnMarksChanged(EventArgs e)
        {
            if (MarksChanged != null)
            {
                MarksChanged(this, e);
            }
        }

        protected override void OnResize(EventArgs e)
        {
            // Example: widening from 242 to 342 changes the track from 171 to 271 pixels, so a
            // mark at 120.5 moves to 35 + 85.5 × 271 / 171 = 170.5.
            base.OnResize(e);
            // After a resize, the mark pixels are rescaled to the new track width and the thumb
            // pixel is recomputed from Current, because the pixel-to-time mapping depends on the
            // client width.
            if (_lastClientWidth > 0)
            {
                double oldTrack = _lastClientWidth - 1 - 31 - 31 - MarkMinInterval;
                double newTrack = ClientRectangle.Width - 1 - 31 - 31 - MarkMinInterval;
                if (oldTrack != 0)
                {
                    _markAPos = BarOffsetX + MarkHalfWidth + (_markAPos - BarOffsetX - MarkHalfWidth) * newTrack / oldTrack;
                    _markBPos = BarOffsetX + MarkHalfWidth + (_markBPos - BarOffsetX - MarkHalfWidth) * newTrack / oldTrack;
                }
            }
            _lastClientWidth = ClientRectangle.Width;
            // Goes through the ThumbPos setter, which skips the write when the pixel is unchanged
            // and clamps it to the time range.
            ThumbPos = TimeSpanToPos(Current);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            // Bar width in pixels. A 242-wide control gives 179, so the bar spans x 31 to 210.
            int w = this.ClientRectangle.Width - 1 - 31 - 31;

            //Paint the background and border of the bar
            using (GraphicsPath path = new GraphicsPath())
            {
                // Builds the rounded outline from corner arcs of radius 4 joined by straight
                // edges, then fills and strokes it.
                path.AddArc(BarOffsetX, BarOffsetY, 2 * BarRoundRadius, 2 * BarRoundRadius, 180, 90);
                path.AddLine(BarOffsetY, BarOffsetY, BarOffsetX + w - BarRoundRadius, BarOffsetY);
                path.AddArc(BarOffsetX + w - 2 * BarRoundRadius, BarOffsetY, 2 * BarRoundRadius, 2 * BarRoundRadius,
                            270, 90);
                path.AddLine(BarOffsetX + w, BarOffsetY + BarRoundRadius, BarOffsetX + w,
                             BarOffsetY + BarRoundRadius);
                path.AddArc(BarOffsetX + w - 2 * BarRoundRadius, BarOffsetY, 2 * BarRoundRadius, 2 * BarRoundRadius, 0,
                            90);
                path.AddLine(BarOffsetX + w - BarRoundRadius, BarOffsetY + 2 * BarRoundRadius, BarOffsetY,
                             BarOffsetY + 2 * BarRoundRadius);
                path.AddArc(BarOffsetX, BarOffsetY, 2 * BarRoundRadius, 2 * BarRoundRadius, 90, 90);
                path.CloseAllFigures();
                g.FillPath(_bkBrush, path);
                g.DrawPath(_borderPen, path);
            }

            //Paint the total duration at the right
            string time = String.Format("{0:D2}:{1:D2}:{2:D2}", Total.Hours, Total.Minutes, Total.Seconds);
            // The Total label sits 5 pixels above the bar and ends about one fifth of its own
            // width to the right of the Total pixel.
            using (Font font = new Font("Arial", 9))
            {
                SizeF size      = g.MeasureString(time, font);
                float xPosition = (float) TimeSpanToPos(Total) - size.Width*4/5 + 1;
                float yPosition = BarOffsetY - size.Height - 5;
                g.DrawString(time, font, _timeBrush, xPosition, yPosition);  
            }
           //Paint the segments
            if (Segments != null && Segments.Count > 1)
            {
                // Boundary lines are drawn only when there are at least two segments, so a single
                // segment gets neither lines nor a hover fill.
                foreach (var segment in Segments)
                {
                    var start = (float) TimeSpanToPos(segment.Start);
                    var end = (float) TimeSpanToPos(segment.End);
                    g.DrawLine(_borderPen, start, BarOffsetY, start, BarOffsetY + BarHeight);
                    g.DrawLine(_borderPen, end, BarOffsetY, end, BarOffsetY + BarHeight);
                }
                // The hover fill is skipped while the thumb or a mark is under the pointer.
                if (SegmentIndex != -1 && !_isThumbMovable && !_isMarkMovable.HasValue)
                {
                        //Paint the segment when the mouse moves over
                        var start = TimeSpanToPos(Segments[SegmentIndex].Start);
                        var end = TimeSpanToPos(Segments[SegmentIndex].End);
                        var rect = new RectangleF((float) start, BarOffsetY + 0.5f, (float) (end - start),BarHeight-1);
                        g.FillRectangle(_segBrush, rect);
                }
            }
            if (IsFaceRecogEnabled && FaceRecogSegments != null)
            {
                // Painted after the hover fill, so face-recognition ranges cover it where they
                // overlap.
                foreach (var segment in FaceRecogSegments)
                {
                    var start = (float) TimeSpanToPos(segment.Start);
                    var end = (float) TimeSpanToPos(segment.End);
                    var rect = new RectangleF(start, BarOffsetY + 0.5f, end - start ,BarHeight-1);
                    g.FillRectangle(_faceRecogBrush, rect);
                }
            }

            //Paint the thumb with horizental center align
            var position = ThumbPos;
            // Centred on ThumbPos using the Seek resource's size, while the drawn bitmap may be
            // the hover or pressed variant held in m_ThumbBitmap.
            int thumbXPosition = (int)(position - Properties.Resources.Seek.Width/2);
            int thumbYPosition = BarOffsetY + BarHeight / 2 - Properties.Resources.Seek.Height / 2;
            g.DrawImage(m_ThumbBitmap, new Point(thumbXPosition, thumbYPosition));
            //Paint the indicator and timestamp
            int iniX = (int)position - IndicatorWidth / 2 + 1;
            int iniY = BarOffsetY + BarHeight / 2 - Properties.Resources.Seek.Height / 2 - IndicatorHeight - 3;
            g.DrawImage(Properties.Resources.SliderBackground, iniX, iniY);
            var timeSpan = PosToTimeSpan(ThumbPos);
            string time2 = String.Format("{0:D2}:{1:D2}:{2:D2}", timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
            using(Font font = new Font("Calibri", 10))
            {
                SizeF size = g.MeasureString(time2, font);
                float xPosition2 = iniX + (IndicatorWidth - size.Width)/2 + 1;
                float yPosition2 = iniY + (IndicatorHeight - size.Height)/2;
                g.DrawString(time2, font, _timeBrush, xPosition2, yPosition2);          
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The initial pixels are computed here from Current and Total as they are at load
            // time.
            DoubleBuffered  = true;
            ThumbPos        = TimeSpanToPos(Current);
            _markAPos = TimeSpanToPos(TimeSpan.Zero);
            _markBPos = TimeSpanToPos(this.Total);
        }

        /// <summary>
        /// Repaints so hover-dependent drawing is refreshed when the pointer enters.
        /// </summary>
        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            this.Invalidate();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            this.Invalidate();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            m_IsMouseDown = true;

            // The hit box is the bitmap's size plus one pixel to the right and bottom, because
            // Rectangle.Contains excludes those edges.
            var thumbRect = new Rectangle((int)ThumbPos - m_ThumbBitmap.Width / 2, BarOffsetY + BarHeight / 2 - m_ThumbBitmap.Height / 2, m_ThumbBitmap.Width + 1, m_ThumbBitmap.Height + 1);
            if (thumbRect.Contains(e.X, e.Y))
            {
                m_ThumbBitmap = Properties.Resources.Seek_mousedown;
                this.Refresh();
            }

            // For a 242-wide control this rectangle is 181 wide, from x=31. A click inside it
            // jumps the thumb to the pointer and commits Current before the drag flag is set,
            // because the Current setter ignores writes during a drag.
            var barRect = new Rectangle(BarOffsetX, BarOffsetY, this.ClientRectangle.Width - 3 - 31 - 31 + MarkMinInterval / 2, BarHeight);
            if (barRect.Contains(e.X, e.Y))
            {
                ThumbPos         = e.X;
                _isThumbMovable  = true;
                Current          = PosToTimeSpan(_currentThumbPos);
            }
            // A drag starts either when mouse move had already marked the thumb as hovered or when
            // the click landed on the bar.
            if (_isThumbMovable)
            {
                _isThumbMoving   = true;
                _start           = e.X;
            }
            // A mark drag starts only if the last mouse move found a mark under the pointer.
            if (_isMarkMovable.HasValue)
            {
                _isMarkMoving    = true;
                _start           = e.X;
            }
            // Clicking while a segment is hovered activates it, which moves both marks to its
            // bounds.
            if (SegmentIndex != -1)
            {
                OnSegmentActivated(new SegmentEventArgs {Index = SegmentIndex});
            }

            Refresh();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            m_IsMouseDown = false;

            // The hit box is computed with the current bitmap before it is reset to Seek.
            var thumbRect = new Rectangle((int)ThumbPos - m_ThumbBitmap.Width / 2, BarOffsetY + BarHeight / 2 - m_ThumbBitmap.Height / 2, m_ThumbBitmap.Width + 1, m_ThumbBitmap.Height + 1);
            m_ThumbBitmap = Properties.Resources.Seek;
            if (thumbRect.Contains(e.X, e.Y))
            {
                m_ThumbBitmap = Properties.Resources.Seek_mouseover;
            }
            this.Refresh();

            // The flag is cleared before Current is set, otherwise the setter would ignore the
            // value.
            if (_isThumbMoving)
            {
                _isThumbMoving   = false;
                Current         = PosToTimeSpan(_currentThumbPos);
            }
            if (_isMarkMoving)
            {
                _isMarkMoving = false;
                OnMarksChanged(EventArgs.Empty);
            }

        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            
            Rectangle rect = new Rectangle((int) ThumbPos - m_ThumbBitmap.Width / 2, BarOffsetY + BarHeight / 2 - m_ThumbBitmap.Height / 2, m_ThumbBitmap.Width + 1, m_ThumbBitmap.Height + 1);
            // Hovering the thumb makes it draggable and swaps in the hover bitmap, or the pressed
            // one while the button is held.
            if (rect.Contains(e.X, e.Y))
            {
                Cursor         = Cursors.Hand;
                _isThumbMovable    = true;
                m_ThumbBitmap = Properties.Resources.Seek_mouseover;

                if (m_IsMouseDown)
                {
                    m_ThumbBitmap = Properties.Resources.Seek_mousedown;
                }
            }
            else if (!_isThumbMoving)
            {
                _isThumbMovable    = false;
            }
            // The setter clamps the pixel, but _start still takes the pointer's x. Moving past
            // either end therefore does not build up an offset.
            if (_isThumbMoving)
            {
                ThumbPos       += (e.X - _start);
                _start         = e.X;
            }
            var markARect = new RectangleF((float) MarkAPos - MarkHalfWidth, BarOffsetY + MarkOffsetY + BarHeight,
                                        2*MarkHalfWidth,
                                        MarkHeight);
            // Mark A is tested before mark B, so A wins where their zones overlap. While a mark is
            // being dragged, the hover target is frozen.
            if (!_isMarkMoving && markARect.Contains(e.X, e.Y))
            {
                Cursor         = Cursors.Hand;
                _isMarkMovable = true;
            }
            else
            {
                var markBRect = new RectangleF((float) MarkBPos - MarkHalfWidth, BarOffsetY + MarkOffsetY + BarHeight,
                                               2*MarkHalfWidth,
                                               MarkHeight);
                if (!_isMarkMoving && markBRect.Contains(e.X, e.Y))
                {
                    Cursor         = Cursors.Hand;
                    _isMarkMovable = false;
                }
                else if (!_isMarkMoving)
                {
                    _isMarkMovable = null;
                }
            }
            // A move the setter rejects is lost because _start still advances. Example: with A at
            // 100 and B at 110, a +5 move gives 105 + 8 = 113 > 110, so A stays at 100.
            if (_isMarkMoving)
            {
                if (_isMarkMovable == true)
                    MarkAPos += (e.X - _start);
                if (_isMarkMovable == false)
                    MarkBPos += (e.X - _start);
                _start = e.X;
            }
            
            // Segment hover is tracked only when the thumb is not hovered. The first segment
            // containing the pointer wins, and each change of index raises SegmentIndexChanged.
            if (_isThumbMovable)
            {
                SegmentIndex = -1;
            }
            else if (Segments != null)
            {
                bool isInSegment = false;
                for (int i = 0; i < Segments.Count; i++)
                {
                    var start = TimeSpanToPos(Segments[i].Start);
                    var end   = TimeSpanToPos(Segments[i].End);
                    var rectWidth = end - start;
                    var segmentRect = new RectangleF((float) start, BarOffsetY, (float)rectWidth, BarHeight);
                    if (segmentRect.Contains(e.X, e.Y))
                    {
                        SegmentIndex = i;
                        isInSegment = true;
                        break;
                    }
                }
                if (!isInSegment)
                {
                    //Select nothing
                    SegmentIndex = -1;
                }
            }
            // The cursor and bitmap reset only when neither the thumb nor a mark is under the
            // pointer.
            if (!_isThumbMovable)
            {
                if (!_isMarkMovable.HasValue)
                {
                    Cursor = Cursors.Default;
                    m_ThumbBitmap = Properties.Resources.Seek;
                }
            }
            Invalidate();
        }
   
        /// <summary>
        /// Wraps m_isThumbMoving. The Current setter and the mouse handlers read and write the drag
        /// state through it.
        /// </summary>
        private bool _isThumbMoving
        {
            get { return m_isThumbMoving; }
            set
            {
                if (value != m_isThumbMoving)
                {
                    m_isThumbMoving = value;
                }
            }
        }

        /// <summary>
        /// Includes the right and bottom edges, unlike Rectangle.Contains.
        /// </summary>
        private bool CheckMouseOver(RectangleF rect, PointF point)
        {
            if (point.X >= rect.X && point.X <= rect.X + rect.Width &&
                point.Y >= rect.Y && point.Y <= rect.Y + rect.Height)
            {
                return true;
            }
            return false;
        }

        private bool CheckMouseDown()
        {
            return m_IsMouseDown;
        }

        

        /// <summary>
        /// Returns 0 rather than 35 when Total is zero. Example: width 242, Total 100 s and t 50 s
        /// give 35 + 171 × 0.5 = 120.5.
        /// </summary>
        private double TimeSpanToPos(TimeSpan t)
        {
            if (Total.TotalMilliseconds == 0) return 0;
            return BarOffsetX+MarkHalfWidth+(ClientRectangle.Width-1-31-31-MarkMinInterval)*(t.TotalMilliseconds/Total.TotalMilliseconds);
        }

        /// <summary>
        /// Inverse of TimeSpanToPos: 2 × BarOffsetX equals the 31 + 31 subtracted there, so both
        /// use the same track width. Pixels outside the track give negative times or times above
        /// Total.
        /// </summary>
        private TimeSpan PosToTimeSpan(double pos)
        {
            return TimeSpan.FromMilliseconds((Total.TotalMilliseconds * (pos - BarOffsetX - MarkHalfWidth)) /
                                             (ClientRectangle.Width - 1 - 2 * BarOffsetX - MarkMinInterval));
            
        }

        /// <summary>
        /// Releases the GDI+ pens and brushes created in the field initializers.
        /// </summary>
        private void VideoProgressBar_Disposed(object sender, EventArgs e)
        {
            _borderPen.Dispose();
            _bkBrush.Dispose();
            _segBrush.Dispose();
            _thumbBrush.Dispose();
            _timeBrush.Dispose();
            _indicatorBrush.Dispose();
            _thumbPen.Dispose();
            _faceRecogBrush.Dispose();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // VideoProgressBar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6, 12);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "VideoProgressBar";
            this.Size = new System.Drawing.Size(242, 37);
            this.ResumeLayout(false);
        }
    }
}
