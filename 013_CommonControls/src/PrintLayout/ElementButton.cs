/*
 * Draws one overlay icon (reset, rotate right, zoom in or zoom out) on an ElementViewer and
 * applies its action to the ElementInfo of the element being previewed. Draw paints through the
 * RenderDevice's Graphics; for the zoom types it also stores in m_bEnabled whether zooming is
 * possible, and MouseDown and MouseMove use that flag for the cursor. Clicks and tooltips act
 * without checking any viewer-wide enable flag. Each effective action invalidates the viewer, so
 * the icons are redrawn.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Printing;
using Inkjet.Diagnostics.Logging;
using Inkjet.Printing;

namespace CommonControls.PrintLayout
{
    public class ElementButton
    {        
        public enum emType
        {
            RESET = 0,       
            RIGHTROTATE = 1,
            ZOOMIN = 2,
            ZOOMOUT = 3,
        }

        private readonly ElementViewer m_ParentViewer = null;
        /// <summary>
        /// Taken from the viewer's previewed element in the constructor and fixed after that. Draw
        /// and MouseDown use it without a null test, so it needs to be non-null.
        /// </summary>
        private readonly Inkjet.Printing.ElementInfo m_ElementInfo;
        private RectangleF m_OccupiedRectangle;
        private emType m_Type;
        /// <summary>
        /// Rewritten only by Draw for the zoom buttons. Reset and rotate leave it as it was, which
        /// is true unless Types was changed after a zoom Draw.
        /// </summary>
        private bool m_bEnabled = true;

        #region Public Static Methods

        public static void Log(Exception ex)
        {
            Logger.Log(typeof(ElementButton), ex);
        }

        public static void Log(string message)
        {
            Logger.Log(typeof(ElementButton), message);
        }

        /// <summary>
        /// Forwards message and succ unchanged, with this type as the logging source.
        /// </summary>
        public static void Log(string message, int succ)
        {
            Logger.Log(typeof(ElementButton), message, succ);
        }		
		#endregion

        #region Properties

        public emType Types
        {
            get { return m_Type; }
            set { m_Type = value; }
        }

        public RectangleF Bounds
        {
            get { return m_OccupiedRectangle; }
            set { m_OccupiedRectangle = value; }
        }
        #endregion

        #region Constructors

        public ElementButton(ElementViewer elementViewer, emType type)
        {
            m_ParentViewer = elementViewer;
            m_Type = type;
            // ElementToPreview is read only at construction, so it has to be set on the viewer
            // before the buttons are created.
            m_ElementInfo = m_ParentViewer.ElementToPreview.ElementInfo;
        }
        #endregion Constructors

        #region Public Methods
         public void Draw(RenderDevice renderDevice)
         {
             Graphics g = renderDevice.Graphics;
             
             switch (m_Type)
             {
                 case emType.RESET:
                     // Reset and rotate are always drawn with their active images and have no
                     // disabled state here.
                     g.DrawImage(CommonControls.Properties.Resources.Circle, m_OccupiedRectangle);
                    
                     break;
                 case emType.RIGHTROTATE:
                     g.DrawImage(CommonControls.Properties.Resources.RotateRight, m_OccupiedRectangle);

                     break;
                 case emType.ZOOMIN:
                     // A zoom icon switches to its disabled image when CanZoomIn or CanZoomOut is
                     // false, and the flag is kept for the cursor.
                     if (m_ElementInfo.CanZoomIn)
                     {
                         m_bEnabled = true;
                     }
                     else
                     {
                         m_bEnabled = false;
                     }

                     if (m_bEnabled)
                     {
                         g.DrawImage(CommonControls.Properties.Resources.ZoomIn, m_OccupiedRectangle);
                     }
                     else
                     {
                         g.DrawImage(CommonControls.Properties.Resources.ZoomInDisabled, m_OccupiedRectangle);
                     }

                     break;
                 case emType.ZOOMOUT:
                     if (m_ElementInfo.CanZoomOut)
                     {
                         m_bEnabled = true;
                     }
                     else
                     {
                         m_bEnabled = false;
                     }

                     if (m_bEnabled)
                     {
                         g.DrawImage(CommonControls.Properties.Resources.ZoomOut, m_OccupiedRectangle);
                     }
                     else
                     {
                         g.DrawImage(CommonControls.Properties.Resources.ZoomOutDisabled, m_OccupiedRectangle);
                     }

                     break;
             }
         }

        public Point PointToClient(Point p)
        {
            return m_ParentViewer.PointToClient(p);
        }

        public Point PointToScreen(Point p)
        {
            return m_ParentViewer.PointToScreen(p);
        }

        public Control GetNearestWindowParent()
        {
            return m_ParentViewer.GetNearestWindowParent();
        }

        public void MouseDown(object sender, MouseEventArgs e)
        {
            switch (m_Type)
            {
                case emType.RESET:
                    m_ElementInfo.Reset();
                    m_ParentViewer.Invalidate();
                    break;

                case emType.RIGHTROTATE:
                    // Adds 90 per click with no normalization here; Invalidate then repaints the
                    // viewer.
                    m_ElementInfo.UserRotateValue += 90;
                    m_ParentViewer.Invalidate();
                    break;
                case emType.ZOOMIN:
                    if (m_ElementInfo.CanZoomIn)
                    {
                        // Steps the zoom by one only while it is allowed. At the limit, a click
                        // neither changes the value nor repaints.
                        m_ElementInfo.ZoomValue += 1;
                        m_ParentViewer.Invalidate();
                    }
                    break;
                case emType.ZOOMOUT:
                    if (m_ElementInfo.CanZoomOut)
                    {
                        m_ElementInfo.ZoomValue -= 1;
                        m_ParentViewer.Invalidate();
                    }
                    break;
            }

            // The cursor follows the flag from the last Draw. Because Invalidate defers the
            // repaint, a click that has just used up the zoom range still shows the hand until the
            // next paint.
            if (m_bEnabled)
            {
                Cursor.Current = Cursors.Hand;
            }
            else
            {
                Cursor.Current = Cursors.No;
            }
        }

        public void MouseUp(object sender, MouseEventArgs e)
        {
        }

        public void ShowToolTip(string msg, Point mousePoint)
        {
            m_ParentViewer.ShowToolTip(msg, mousePoint);
        }

        public void MouseHover(object sender, Point mousePoint)
        {
            // The anchor is the button's horizontal centre, 5 pixels below its bottom; with Left
            // 0, Width 24 and Bottom 30 it is (12, 35).
            Point ToolTipPosition = new Point((int)(m_OccupiedRectangle.Left + m_OccupiedRectangle.Width / 2),
                (int)m_OccupiedRectangle.Bottom + 5);

            switch (m_Type)
            {
                case emType.RESET:
                    ShowToolTip(global::CommonControls.Properties.Resources.ToolTipResetButton, ToolTipPosition);
                    break;
                case emType.RIGHTROTATE:
                    ShowToolTip(global::CommonControls.Properties.Resources.ToolTipRotateButton, ToolTipPosition);
                    break;
                case emType.ZOOMIN:
                    ShowToolTip(global::CommonControls.Properties.Resources.ToolTipZoomInButton, ToolTipPosition);
                    break;
                case emType.ZOOMOUT:
                    ShowToolTip(global::CommonControls.Properties.Resources.ToolTipZoomOutButton, ToolTipPosition);
                    break;
            }
        }

        public void MouseMove(object sender, MouseEventArgs e)
        {
            if (m_bEnabled)
            {
                Cursor.Current = Cursors.Hand;
            }
            else
            {
                Cursor.Current = Cursors.No;
            }
        }

        public bool ContainMouse(Point mousePoint)
        {
            // The right and bottom edges fall outside under RectangleF.Contains, so a point on a
            // shared edge hits only one button.
            return m_OccupiedRectangle.Contains(mousePoint);
        }
        #endregion
    }
}
