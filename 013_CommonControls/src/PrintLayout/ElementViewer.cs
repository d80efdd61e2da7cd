/*
 * Wraps one layout element shown on a PageViewer, with a fixed rectangle in the viewer's client
 * pixels that drives hit testing, button placement, drag scaling and repaint. The parent forwards
 * mouse events to it. Four corner buttons get first claim on a press, and a press elsewhere starts
 * a drag that moves the element by changing its ElementInfo.Offset. Drawing renders the element
 * and then its buttons. Repaints go through the parent, which invalidates this viewer's inflated
 * rectangle, and the element's change event triggers the same repaint.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;

using Inkjet.Printing;
using Inkjet.Printing.Layout;
using Inkjet.Diagnostics.Logging;

namespace CommonControls.PrintLayout
{

    /// <summary>
    /// An ElementViewer represents a element in memory.
    /// It maintain an element.
    /// </summary>
    public class ElementViewer
    {
        private readonly Element m_ElementToPreview;
        private readonly ElementInfo m_ElementInfo;
        private readonly PageViewer m_ParentPageViewer;
        /// <summary>
        /// Assigned only in the constructor, so buttons, hit tests and drag scaling keep using the
        /// rectangle the parent laid out.
        /// </summary>
        private RectangleF m_OccupiedRectangle;
        /// <summary>
        /// True from a press outside every button until release or leave; while true, mouse moves
        /// drag the element instead of reaching the buttons.
        /// </summary>
        private bool m_bDragging = false;
        private Point m_DraggingStartPoint;
        private static uint gBorderLineWidth = 1;
        private static Color gBorderLineColor = Color.Blue;
        /// <summary>
        /// Each Log overload tags the entry with this type and passes its arguments to Logger
        /// unchanged.
        /// </summary>
        public static void Log(Exception ex)
        {
            Logger.Log(typeof(ElementViewer), ex);
        }
        public static void Log(string message)
        {
            Logger.Log(typeof(ElementViewer), message);
        }
        public static void Log(string message, int succ)
        {
            Logger.Log(typeof(ElementViewer), message, succ);
        }

        public Element ElementToPreview
        {
            get { return m_ElementToPreview; }
        }

        public RectangleF Occupied
        {
            get { return m_OccupiedRectangle; }
        }

        /// <summary>
        /// Shared by every viewer; PageViewer subtracts it when an element reaches the control's
        /// right or bottom edge.
        /// </summary>
        public static uint BorderLineWidth
        {
            get { return gBorderLineWidth; }
            set { gBorderLineWidth = value; }
        }

        public static Color BorderLineColor
        {
            get { return gBorderLineColor; }
            set { gBorderLineColor = value; }
        }

        private readonly List<ElementButton> m_ElementButtons = new List<ElementButton>();
        /// <summary>
        /// Buttons sit this fraction of the element's width in from each corner, and each button is
        /// 20 by 20 pixels.
        /// </summary>
        private readonly float m_ButtonOffsetSizeRatioToParent = 0.05f;
        private readonly SizeF m_ButtonOffSet = new SizeF(20, 20);
        private readonly SizeF m_ButtonWidth = new SizeF(20, 20);

        /// <summary>
        /// The buttons are built from occupiedArea here, and the change handler repaints this area
        /// whenever the element reports a change.
        /// </summary>
        public ElementViewer(Element element, PageViewer pageViewer, RectangleF occupiedArea)
        {
            this.m_ElementToPreview = element;
            this.m_ElementInfo = element.ElementInfo;
            this.m_ParentPageViewer = pageViewer;
            this.m_OccupiedRectangle = occupiedArea;
            this.m_ElementToPreview.ElementChanged +=
                new Element.ElementChangedHandler(m_ElementToPreview_ElementChanged);

            this.CreateElementButtons();
        }

        private void m_ElementToPreview_ElementChanged(Element element)
        {
            this.Invalidate();
        }

        public void Draw(RenderDevice renderDevice)
        {
            // A non-renderable element draws nothing, buttons included; buttons are drawn after
            // the element so they lie over it.
            if (this.m_ElementToPreview != null &&
                this.m_ElementToPreview.Renderable)
            {
                this.m_ElementToPreview.Render(renderDevice);
                foreach (ElementButton elementButton in this.m_ElementButtons)
                {
                    elementButton.Draw(renderDevice);
                }
            }

        }

        public Point PointToClient(Point p)
        {
            return this.m_ParentPageViewer.PointToClient(p);
        }

        public Point PointToScreen(Point p)
        {
            return this.m_ParentPageViewer.PointToScreen(p);
        }

        public Control GetNearestWindowParent()
        {
            return this.m_ParentPageViewer;
        }

        public void Invalidate()
        {
            this.m_ParentPageViewer.Invalidate(this);
        }

        public Rectangle InvalidateRectangle()
        {
            // Rounding and then growing by 2 pixels on each side keeps pixels at the fractional
            // edges in the repaint; e.g. (10.4, 20.6, 100, 50) rounds to (10, 21, 100, 50) and
            // becomes (8, 19, 104, 54).
            Rectangle invalidArea = Rectangle.Round(this.m_OccupiedRectangle);
            invalidArea.Inflate(2, 2);
            return invalidArea;
        }

        public void MouseDown(object sender, MouseEventArgs e)
        {
            // The first button in list order under the pointer takes the press, and no drag
            // begins.
            foreach (ElementButton elementButton in this.m_ElementButtons)
            {
                if (elementButton.ContainMouse(e.Location))
                {
                    elementButton.MouseDown(sender, e);
                    return;
                }
            }
            // Otherwise a drag starts at the press point with a hand cursor.
            this.m_bDragging = true;
            this.m_DraggingStartPoint = e.Location;
            Cursor.Current = Cursors.Hand;
        }
        public void MouseUp(object sender, MouseEventArgs e)
        {
            // Ending a drag consumes the release; without a drag, every button under the point
            // gets it, not only the first.
            if (this.m_bDragging)
            {
                this.m_bDragging = false;
                Cursor.Current = Cursors.Default;
                return;
            }
            foreach (ElementButton elementButton in this.m_ElementButtons)
            {
                if (elementButton.ContainMouse(e.Location))
                {
                    elementButton.MouseUp(sender, e);
                }
            }
        }
        public void MouseHover(object sender, Point mousePoint)
        {
            foreach (ElementButton elementButton in this.m_ElementButtons)
            {
                if (elementButton.ContainMouse(mousePoint))
                {
                    elementButton.MouseHover(sender, mousePoint);
                    return;
                }
            }
        }

        public void MouseLeave(object sender, Point mousePoint)
        {
            // Leaving ends a drag but keeps any offset already applied.
            if (this.m_bDragging)
            {
                this.m_bDragging = false;
                Cursor.Current = Cursors.Default;
            }
        }

        public void MouseMove(object sender, MouseEventArgs e)
        {
            if (this.m_bDragging)
            {
                var deltaOffsetX = 0f;
                var deltaOffsetY = 0f;
                var location = e.Location;

                // For a rotated layout the axes swap: vertical movement changes the X offset, and
                // rightward movement lowers the Y offset.
                if (m_ElementToPreview.LayoutRotated)
                {
                    deltaOffsetX = (float)(location.Y - m_DraggingStartPoint.Y) /
                                            m_OccupiedRectangle.Height;
                    deltaOffsetY = -(float)(location.X - m_DraggingStartPoint.X) /
                                            m_OccupiedRectangle.Width;
                }
                else
                {
                    deltaOffsetX = (float)(location.X - m_DraggingStartPoint.X) /
                                            m_OccupiedRectangle.Width;
                    deltaOffsetY = (float)(location.Y - m_DraggingStartPoint.Y) /
                                            m_OccupiedRectangle.Height;
                }
                // Offsets are fractions of the displayed size; e.g. moving 10 pixels right over a
                // 200-pixel-wide unrotated element adds 0.05 to X.
                m_ElementInfo.Offset += new SizeF(deltaOffsetX, deltaOffsetY);

                // Resetting the start point makes each move add only its own step, not the total
                // since the press.
                this.m_DraggingStartPoint = location;

                this.Invalidate();

                return;
            }

            foreach (ElementButton elementButton in this.m_ElementButtons)
            {
                if (elementButton.ContainMouse(e.Location))
                {
                    elementButton.MouseMove(sender, e);
                    return;
                }
            }
            // Outside every button, the null message makes the parent hide its tooltip.
            this.ShowToolTip(null, new Point());
        }

        public void ShowToolTip(string msg, Point mousePoint)
        {
            this.m_ParentPageViewer.ShowToolTip(msg, mousePoint);
        }


        /// <summary>
        /// The point must be in the parent viewer's client coordinates, the same space as the
        /// occupied rectangle.
        /// </summary>
        public bool ContainMouse(Point mousePoint)
        {
            return this.m_OccupiedRectangle.Contains(mousePoint);
        }

        private void CreateElementButtons()
        {
            RectangleF rect = this.m_OccupiedRectangle;
            // The inset is taken from the width for both directions; e.g. a (0, 0, 200, 100)
            // rectangle gives 10, which places zoom-out at (170, 10) and rotate at (170, 70), each
            // 20 by 20.
            float middleOffset = rect.Width * this.m_ButtonOffsetSizeRatioToParent;
            ElementButton zoomInButton = new ElementButton(this, ElementButton.emType.ZOOMIN);
            zoomInButton.Bounds = Rectangle.Round(new RectangleF(
                rect.Left + middleOffset, rect.Top + middleOffset,
                this.m_ButtonWidth.Width, this.m_ButtonWidth.Height));

            ElementButton zoomOutButton = new ElementButton(this, ElementButton.emType.ZOOMOUT);
            zoomOutButton.Bounds = Rectangle.Round(new RectangleF(
                rect.Left + rect.Width - middleOffset - this.m_ButtonWidth.Width,
                rect.Top + middleOffset,
                this.m_ButtonWidth.Width, this.m_ButtonWidth.Height));

            ElementButton rotateButton = new ElementButton(this, ElementButton.emType.RIGHTROTATE);
            rotateButton.Bounds = Rectangle.Round(new RectangleF(
                rect.Left + rect.Width - middleOffset - this.m_ButtonWidth.Width,
                rect.Top + rect.Height - middleOffset - this.m_ButtonWidth.Height,
                this.m_ButtonWidth.Width, this.m_ButtonWidth.Height));

            ElementButton resetButton = new ElementButton(this, ElementButton.emType.RESET);
            resetButton.Bounds = Rectangle.Round(new RectangleF(
                rect.Left + middleOffset, rect.Top + rect.Height - middleOffset - this.m_ButtonWidth.Height,
                this.m_ButtonWidth.Width, this.m_ButtonWidth.Height));

            // This order decides which button wins in the first-match loops when buttons overlap
            // on a small element.
            this.m_ElementButtons.Add(zoomInButton);
            this.m_ElementButtons.Add(zoomOutButton);
            this.m_ElementButtons.Add(resetButton);
            this.m_ElementButtons.Add(rotateButton);
        }
    }



}
