/*
 * Draws one clickable overlay icon (reset, rotate right, zoom in or zoom out) on a
 * PicturePreviewBox and applies its action to the viewer's image info. Draw picks an active or
 * greyed image from the viewer's OperationButtonsEnable flag and, for the zoom types, from whether
 * zooming is possible. Draw also stores that zoom result in m_bEnabled, and MouseDown and
 * MouseMove read it to choose the cursor, so the cursor shows the state at the last paint. Each
 * effective click invalidates the viewer, and the repaint that follows redraws the icons.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Printing;
using Inkjet.Diagnostics.Logging;
using Inkjet.Printing;

namespace CommonControls.Picture
{
    public class ElementButton
    {        
        /// <summary>
        /// The explicit values 0 to 3 choose both the icon drawn and the action taken on a click.
        /// </summary>
        public enum emType
        {
            RESET = 0,       
            RIGHTROTATE = 1,
            ZOOMIN = 2,
            ZOOMOUT = 3,
        }

        private readonly PicturePreviewBox m_ParentViewer = null;
        /// <summary>
        /// The reference is taken once from the viewer in the constructor. It is null when the
        /// viewer had no image info, and then every click action is skipped and both zoom icons are
        /// drawn disabled.
        /// </summary>
        private readonly Inkjet.Core.Media.ImageInfo m_ElementInfo;
        private RectangleF m_OccupiedRectangle;
        private emType m_Type;
        /// <summary>
        /// Starts as true and is rewritten only by Draw for the zoom types, so reset and rotate
        /// buttons keep whatever value the flag already had.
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
        /// Passes message and succ through unchanged, with this type as the logging source.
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

        /// <summary>
        /// Used both as the drawing area and as the hit-test region. It starts as an empty
        /// rectangle, so it must be set before Draw or ContainMouse gives useful results.
        /// </summary>
        public RectangleF Bounds
        {
            get { return m_OccupiedRectangle; }
            set { m_OccupiedRectangle = value; }
        }
        #endregion

        #region Constructors

        public ElementButton(PicturePreviewBox elementViewer, emType type)
        {
            m_ParentViewer = elementViewer;
            m_Type = type;
            // SaveImageInfo is read only here, so the viewer's image info has to be set before the
            // button is built if the button is to act on it.
            m_ElementInfo = m_ParentViewer.SaveImageInfo;
        }
        #endregion Constructors

        #region Public Methods

        public void Draw(Graphics parentGraphics)
        {
            Graphics g = parentGraphics;
             
             switch (m_Type)
             {
                 case emType.RESET:
                     // When the viewer disables its operation buttons, the greyed image is drawn
                     // instead; the enabled flag is not touched for this type.
                     if (m_ParentViewer.OperationButtonsEnable)
                     {
                         g.DrawImage(CommonControls.Properties.Resources.Circle, m_OccupiedRectangle);
                     }
                     else
                     {
                         g.DrawImage(CommonControls.Properties.Resources.CircleDisabled, m_OccupiedRectangle);
                     }
                     break;
                 case emType.RIGHTROTATE:                     
                     if (m_ParentViewer.OperationButtonsEnable)
                     {
                         g.DrawImage(CommonControls.Properties.Resources.RotateRight, m_OccupiedRectangle);
                     }
                     else
                     {
                         g.DrawImage(CommonControls.Properties.Resources.RotateRightDisabled, m_OccupiedRectangle);
                     }
                     break;
                 case emType.ZOOMIN:

                     // Zooming in counts as possible only when image info exists and reports
                     // CanZoomIn; the result is kept in m_bEnabled for the cursor logic.
                     if (m_ElementInfo != null)
                     {
                         if (m_ElementInfo.CanZoomIn)
                         {
                             m_bEnabled = true;
                         }
                         else
                         {
                             m_bEnabled = false;
                         }
                     }
                     else
                     {
                         m_bEnabled = false;
                     }
                         

                     // The active icon needs two things: the viewer's buttons must be enabled and
                     // zooming must be possible. Otherwise the disabled icon is drawn.
                     if (m_ParentViewer.OperationButtonsEnable)
                     {
                         if (m_bEnabled)
                         {
                             g.DrawImage(CommonControls.Properties.Resources.ZoomIn, m_OccupiedRectangle);
                         }
                         else
                         {
                             g.DrawImage(CommonControls.Properties.Resources.ZoomInDisabled, m_OccupiedRectangle);
                         }
                     }
                     else
                     {
                         g.DrawImage(CommonControls.Properties.Resources.ZoomInDisabled, m_OccupiedRectangle);
                     }

                     break;
                 case emType.ZOOMOUT:
                     if (m_ElementInfo != null)
                     {
                         if (m_ElementInfo.CanZoomOut)
                         {
                             m_bEnabled = true;
                         }
                         else
                         {
                             m_bEnabled = false;
                         }
                     }
                     else
                     {
                         m_bEnabled = false;
                     }
                         

                     if (m_ParentViewer.OperationButtonsEnable)
                     {
                         if (m_bEnabled)
                         {
                             g.DrawImage(CommonControls.Properties.Resources.ZoomOut, m_OccupiedRectangle);
                         }
                         else
                         {
                             g.DrawImage(CommonControls.Properties.Resources.ZoomOutDisabled, m_OccupiedRectangle);
                         }
                     }
                     else
                     {
                         g.DrawImage(CommonControls.Properties.Resources.ZoomOutDisabled, m_OccupiedRectangle);
                     }

                     break;
             }
        }


         #region public methods
        public Point PointToClient(Point p)
        {
            return m_ParentViewer.PointToClient(p);
        }

        public Point PointToScreen(Point p)
        {
            return m_ParentViewer.PointToScreen(p);
        }

        public void MouseDown(object sender, MouseEventArgs e)
        {
            // Clicks do nothing while the viewer's buttons are disabled or there is no image info,
            // and in that case the cursor is left unchanged as well.
            if (!m_ParentViewer.OperationButtonsEnable || m_ElementInfo == null)
            {
                return;
            }

            switch (m_Type)
            {
                case emType.RESET:
                    // m_ElementInfo is known to be non-null here, as checked above.
                    m_ElementInfo.Reset();
                    m_ParentViewer.Invalidate();
                    break;

                case emType.RIGHTROTATE:
                    // Each click adds 90 to the user rotation; no wrap-around is applied here, so
                    // four clicks add 360.
                    m_ElementInfo.UserRotateValue += 90;
                    m_ParentViewer.Invalidate();
                    break;
                case emType.ZOOMIN:
                    if (m_ElementInfo.CanZoomIn)
                    {
                        // The zoom changes by one step per click, and only while the image info
                        // allows it. A click at the limit changes nothing and does not repaint.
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

            // The cursor uses m_bEnabled from the last Draw, not the state after this click.
            // Invalidate only queues a repaint, so a zoom click that reaches the limit still shows
            // the hand until the next paint.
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
            if (!m_ParentViewer.OperationButtonsEnable)
            {
                return;
            }

            // The tooltip is anchored centred, 5 pixels below the button. For Left 10.5, Width 21
            // and Bottom 40.7 this gives (21, 45), because the int casts truncate.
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
            if (!m_ParentViewer.OperationButtonsEnable)
            {
                return;
            }

            // Shows the hand or the no-entry cursor, based on the flag that Draw last set.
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
            // RectangleF.Contains counts the left and top edges as inside but not the right and
            // bottom ones, so two buttons that share an edge never both claim a point on it.
            return m_OccupiedRectangle.Contains(mousePoint);
        }
        #endregion

        #endregion
    }
}
