/*
 * Shows one page of a document scaled to fit the control, with one ElementViewer per element
 * placed in scaled pixel coordinates. SetPage converts the paper size to pixels and OnResize
 * records the control size; both then go through RefreshPage, which recomputes the scale and
 * rebuilds the viewers. Painting asks each viewer whose rectangle meets the clip to draw, and
 * turns render failures into LoadImageError. Mouse input goes to the viewer under the pointer, or,
 * after a press on an element, to that viewer until release or leave. A timer sends hover once the
 * pointer has rested for over 300 ms.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Inkjet.Printing;
using Inkjet.Printing.Layout;
using System.Drawing;
using System.ComponentModel;
using Inkjet.Core.Media;
using System.Runtime.CompilerServices;
using Inkjet.Diagnostics.Logging;
using Inkjet.Core;
using Image = Inkjet.Core.Media.Image;

namespace CommonControls.PrintLayout
{
    /// <summary>
    /// Carries the images a render failed on; the constructor keeps the caller's list itself, not a
    /// copy.
    /// </summary>
    public class ImageLoadEventArgs : EventArgs
    {
        private List<Image> m_faledImages = new List<Image>();

        public ImageLoadEventArgs(List<Image> faledImages)
        {
            m_faledImages = faledImages;
        }

        public List<Image> FailedImages
        {
            get { return m_faledImages; }
        }
    }

    public class PageViewer : UserControl, IPresentationSeparated
    {
        private Document m_DocumentToDisplay;
        private int m_PageIndexToDisplay;
        private bool m_bIsValidPage = false;
        /// <summary>
        /// Multiplier from page pixels to control pixels, changed only by CalculateDispalyScale.
        /// </summary>
        private float m_DisplayScale = 1.0f;
        /// <summary>
        /// Copied from the control size on each resize; while it is empty, a computed scale is 0.
        /// </summary>
        private Size m_MaxDisplaySizeInPixel = Size.Empty;
        /// <summary>
        /// Paper size converted to pixels by SetPage; it stays as it was when SetPage gets a null
        /// or page-less document.
        /// </summary>
        private Size m_PageSizeInPixel = Size.Empty;
        private readonly List<ElementViewer> m_PrintLayoutElements = new List<ElementViewer>();
        private static int gBorderWidth = 2;
        private static Color gBorderColor = Color.Black;
        private static bool gShowBorder = true;
        /// <summary>
        /// Time of the latest mouse move, compared against by the hover timer.
        /// </summary>
        private DateTime m_TimeLastMove;

        #region events
        private EventHandler<ImageLoadEventArgs> m_LoadImageError;
        public event EventHandler<ImageLoadEventArgs> LoadImageError
        {
            // Synchronized accessors lock on this instance, so concurrent subscribe and
            // unsubscribe calls are serialised.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                m_LoadImageError += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                m_LoadImageError -= value;
            }
        }
        #endregion

        public static void Log(Exception ex)
        {
            Logger.Log(typeof(PageViewer), ex);
        }
        public static void Log(string message)
        {
            Logger.Log(typeof(PageViewer), message);
        }
        public static void Log(string message, int succ)
        {
            Logger.Log(typeof(PageViewer), message, succ);
        }

        private void FireLoadImageError(ImageLoadEventArgs e)
        {
            // Raising is skipped when nobody has subscribed.
            if (m_LoadImageError != null)
            {
                m_LoadImageError(this, e);
            }
        }

        /// <summary>
        /// Border settings are static, so they apply to every PageViewer at once.
        /// </summary>
        public static int BorderWidth
        {
            get { return gBorderWidth; }
            set { gBorderWidth = value; }
        }

        public static Color BorderColor
        {
            get { return gBorderColor; }
            set { gBorderColor = value; }
        }

        public static bool ShowBorder
        {
            get { return gShowBorder; }
            set { gShowBorder = value; }
        }

        public Size PageSizeInPixel
        {
            get { return m_PageSizeInPixel; }
        }

        public float DisplayScale
        {
            get { return m_DisplayScale; }
        }

        private bool m_bMouseHoverTriggered = false;
        /// <summary>
        /// A press on an element stores its viewer in m_CurrentViewer; that viewer then gets the
        /// moves, the release and the leave until the press ends.
        /// </summary>
        private bool m_bMouseDown = false;
        private ElementViewer m_CurrentViewer = null;
        private System.Windows.Forms.Timer m_TimerCheckHover;
        private System.ComponentModel.IContainer components;
        //the container which contains the element is not resizable
        //so we should calculate the offset of the client rectangle
        //in the parent's client rectangle.
        private RectangleF m_OffsetToParentClient = new RectangleF();
        private readonly ToolTip m_ToolTip;

        /// <summary>
        /// Creates the viewer.
        /// </summary>
        public PageViewer()
        {
            this.DoubleBuffered = true;
            InitializeComponent();

            // Creating it in the components container means Dispose releases it along with the
            // hover timer.
            m_ToolTip = new ToolTip(this.components);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.m_TimerCheckHover = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // m_TimerCheckHover
            // 
            this.m_TimerCheckHover.Tick += new System.EventHandler(this.m_TimerCheckHover_Tick);
            // 
            // PageViewer
            // 
            this.BackColor = System.Drawing.Color.Transparent;
            this.Name = "PageViewer";
            this.MouseLeave += new System.EventHandler(this.PageViewer_MouseLeave);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.PageViewer_MouseMove);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PageViewer_MouseDown);
            this.MouseHover += new System.EventHandler(this.PageViewer_MouseHover);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.PageViewer_MouseUp);
            this.MouseEnter += new System.EventHandler(this.PageViewer_MouseEnter);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// The override only adds Browsable(true); both accessors pass straight through to the
        /// base.
        /// </summary>
        [Browsable(true)]
        public override bool AutoSize
        {
            get
            {
                return base.AutoSize;
            }
            set
            {
                base.AutoSize = value;
            }
        }

        /// <summary>
        /// Sets the document and page which are to display.
        /// </summary>
        /// <param name="document">Document to display</param>
        /// <param name="pageIndex">Index of page to display</param>
        public void SetPage(Document document, int pageIndex)
        {
            // Document and index are stored before validation; a null or page-less document marks
            // the page invalid and clears the view.
            this.m_DocumentToDisplay = document;
            this.m_PageIndexToDisplay = pageIndex;

            if (document == null || document.Pages.Count == 0)
            {
                this.m_bIsValidPage = false;
                this.RefreshPage();
                return;
            }

            // The control's Graphics supplies the device for the conversion; the flag is true for
            // width and false for height, and the cast truncates.
            using (Graphics graphics = this.CreateGraphics())
            {
                this.m_PageSizeInPixel.Width = (int)Utilities.GetPixelsFromInches(graphics, document.DocumentSettings.PaperSize.Width, true);
                this.m_PageSizeInPixel.Height = (int)Utilities.GetPixelsFromInches(graphics, document.DocumentSettings.PaperSize.Height, false);
            }
            this.m_bIsValidPage = true;
            this.RefreshPage();
        }

        /// <summary>
        /// Refresh the displayed page.
        /// </summary>
        private void RefreshPage()
        {
            // If the page size is still zero, the scale can't be computed and the viewers are not
            // rebuilt.
            this.SuspendLayout();
            if (!this.CalculateDispalyScale())
            {
                return;
            }
            this.LayoutChilds();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Layout by the pages and elements.
        /// </summary>
        protected void LayoutChilds()
        {
            try
            {
                // Clearing first means an invalid or missing page shows nothing; the finally block
                // repaints on every path, early returns included.
                this.Controls.Clear();
                this.m_PrintLayoutElements.Clear();

                if (!this.m_bIsValidPage)
                {
                    return;
                }

                using (Graphics graphics = this.CreateGraphics())
                {
                    Document document = this.m_DocumentToDisplay;
                    int pageIndex = this.m_PageIndexToDisplay;

                    Page page = document.Pages[pageIndex];

                    if (page == null)
                    {
                        return;
                    }


                    foreach (Element element in page.Elements)
                    {
                        RectangleF rectangle = element.Layout;
                        // Each layout value is converted to pixels and then scaled; e.g. an X of
                        // 100 pixels at scale 0.5 puts the left edge at 50.
                        var x = Utilities.GetPixelsFromInches(graphics, rectangle.X, true);
                        var y = Utilities.GetPixelsFromInches(graphics, rectangle.Y, false);
                        var width = Utilities.GetPixelsFromInches(graphics, rectangle.Width, true);
                        var height = Utilities.GetPixelsFromInches(graphics, rectangle.Height, false);

                        var m_DisplayedElementRect = new RectangleF();
                        m_DisplayedElementRect.Location = new PointF(x * this.m_DisplayScale, y * this.m_DisplayScale);
                        m_DisplayedElementRect.Size = new SizeF(width * this.m_DisplayScale, height * this.m_DisplayScale);
                        // An element reaching, or within 1 pixel of, the right edge is trimmed to
                        // end BorderLineWidth short; e.g. Width 400, Left 300 and width 100.4 give
                        // a width of 99.
                        if (m_DisplayedElementRect.Right >= this.Width ||
                            System.Math.Abs(this.Width - m_DisplayedElementRect.Right) < 1)
                        {
                            m_DisplayedElementRect.Width = this.Width - m_DisplayedElementRect.Left - ElementViewer.BorderLineWidth;
                        }
                        // The bottom edge is trimmed the same way against Height.
                        if (m_DisplayedElementRect.Bottom >= this.Height ||
                            Math.Abs(this.Height - m_DisplayedElementRect.Bottom) < 1)
                        {
                            m_DisplayedElementRect.Height = this.Height - m_DisplayedElementRect.Top - ElementViewer.BorderLineWidth;
                        }

                        // Each viewer subscribes to its element's change event and builds its
                        // buttons from this rectangle.
                        ElementViewer elementViewer = new ElementViewer(
                            element, this, m_DisplayedElementRect);
                        this.m_PrintLayoutElements.Add(elementViewer);
                    }
                }
            }
            finally
            {
                this.Invalidate();
            }
        }

        /// <summary>
        /// Calculating the proper display scale to adapt
        /// different page size.
        /// </summary>
        protected bool CalculateDispalyScale()
        {
            // Without a page size the scale is left unchanged, and false tells RefreshPage to
            // stop.
            if (this.m_PageSizeInPixel.Width == 0 ||
                this.m_PageSizeInPixel.Height == 0)
            {
                return false;
            }

            float widthScale = (float)this.m_MaxDisplaySizeInPixel.Width / (float)this.m_PageSizeInPixel.Width;
            float heightScale = (float)this.m_MaxDisplaySizeInPixel.Height / (float)this.m_PageSizeInPixel.Height;
            // Takes the smaller ratio, so the page fills the control in one dimension and fits
            // within the other; e.g. 800x600 for a 400x400 page gives min(2.0, 1.5) = 1.5.
            this.m_DisplayScale = widthScale < heightScale ? widthScale : heightScale;
            return true;
        }

        /// <summary>
        /// Update thie window viewer layout.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            this.m_MaxDisplaySizeInPixel = this.Size;
            // The scale is computed here and again inside RefreshPage, because the offset below
            // needs it first.
            this.CalculateDispalyScale();

            if (this.m_PageSizeInPixel.Width * this.m_DisplayScale < this.m_MaxDisplaySizeInPixel.Width)
            {
                // A page narrower than the control is centred: a 1000 by 500 control with a 500 by
                // 500 page gives scale 1, so X = (1000 - 500) / 2 = 250. The difference is
                // truncated before integer halving, so 201 gives 100, and Y stays 0 in both
                // branches.
                this.m_OffsetToParentClient.X = (int)(this.m_MaxDisplaySizeInPixel.Width - this.m_PageSizeInPixel.Width * this.m_DisplayScale) / 2;
                this.m_OffsetToParentClient.Y = 0;
            }
            else
            {
                this.m_OffsetToParentClient.X = 0;
                this.m_OffsetToParentClient.Y = 0;
            }

            this.RefreshPage();
        }

        /// <summary>
        /// Paint the elements of current page.
        /// And also paint the border if the shown border option is enabled.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (this.m_bIsValidPage)
            {
                var renderDevice = new RenderDevice();

                renderDevice.Graphics = e.Graphics;
                // Each paint builds a fresh render device from this Graphics, its horizontal DPI
                // and the current display scale.
                renderDevice.LogicUnitsPerInch = (int)e.Graphics.DpiX;
                renderDevice.BorderLength = new SizeF(20, 20);
                renderDevice.RenderScale = m_DisplayScale;


                for (int i = 0; i < m_PrintLayoutElements.Count; i++)
                {
                    // Each element is tried on its own, so a failure is reported and the loop
                    // moves on to the next element.
                    try
                    {
                        var elementViewer = m_PrintLayoutElements[i];
                        // Only viewers meeting the clip rectangle draw, so invalidating one
                        // viewer's area repaints just the viewers that overlap it.
                        if (elementViewer.Occupied.IntersectsWith(e.ClipRectangle))
                        {
                            elementViewer.Draw(renderDevice);
                        }

                    }
                    catch (GetImageBitmapException ex)
                    {
                        // The exception already lists the images that failed, and they are passed
                        // on as is.
                        LoggerManager.Write(ex, 3, this);
                        var args = new ImageLoadEventArgs(ex.FailedImages);
                        FireLoadImageError(args);
                    }
                    catch (OutOfMemoryException ex)
                    {
                        LoggerManager.Write(ex, 3, this);
                        var failedImages = new List<Image>();
                        failedImages.Clear();
                        // On a memory failure, the element's ElementImage is wrapped in a new
                        // Image and reported as the failed one.
                        var img = new Image(null, m_PrintLayoutElements[i].ElementToPreview.ElementImage);
                        failedImages.Add(img);
                        FireLoadImageError(new ImageLoadEventArgs(failedImages));

                    }
                    catch (Exception ex)
                    {
                        var eh = ServiceLocator.Current.GetService<IErrorHandler>();
                        // With no IErrorHandler service registered, the error is only logged; with
                        // one, it is reported through LoadImageError without logging.
                        if (eh == null)
                        {
                            LoggerManager.Write(ex, 3, this);
                        }
                        else
                        {
                            var failedImages = new List<Image>();
                            failedImages.Clear();
                            var img = new Image(null, m_PrintLayoutElements[i].ElementToPreview.ElementImage);
                            failedImages.Add(img);
                            FireLoadImageError(new ImageLoadEventArgs(failedImages));
                        }
                    }
                }

                // The border is drawn last, over the elements, and only for a valid page.
                if (gShowBorder)
                {
                    using (Pen pen = new Pen(gBorderColor, gBorderWidth))
                    {
                        e.Graphics.DrawRectangle(pen, 0, 0, Size.Width, Size.Height);
                    }
                }
            }
        }

        /// <summary>
        /// Invalidate children
        /// </summary>
        /// <param name="elementViewer">instance of ElementViewer</param>
        public void Invalidate(ElementViewer elementViewer)
        {
            // Repaints the viewer's rounded rectangle grown by 2 pixels on each side.
            this.Invalidate(elementViewer.InvalidateRectangle());
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void PageViewer_MouseDown(object sender, MouseEventArgs e)
        {
            // The flag is set even when no element is hit; the first viewer in list order under
            // the pointer takes the press.
            this.m_bMouseDown = true;
            foreach (ElementViewer elementViewer in this.m_PrintLayoutElements)
            {
                if (elementViewer.ContainMouse(e.Location))
                {
                    elementViewer.MouseDown(this, e);
                    this.m_CurrentViewer = elementViewer;
                    return;
                }
            }
        }
        private void PageViewer_MouseUp(object sender, MouseEventArgs e)
        {
            // A captured viewer gets the release wherever the pointer is, and capture ends;
            // otherwise the first viewer under the point gets it.
            if (this.m_bMouseDown && this.m_CurrentViewer != null)
            {
                this.m_CurrentViewer.MouseUp(sender, e);
                this.m_bMouseDown = false;
                this.m_CurrentViewer = null;
                return;
            }

            foreach (ElementViewer elementViewer in this.m_PrintLayoutElements)
            {
                if (elementViewer.ContainMouse(e.Location))
                {
                    elementViewer.MouseUp(this, e);
                    break;
                }
            }
        }

        private void PageViewer_MouseHover(object sender, EventArgs e)
        {
        }
        private void PageViewer_MouseMove(object sender, MouseEventArgs e)
        {
            // Every move restarts the hover wait; during a capture the viewer gets moves even
            // outside its rectangle, which keeps a drag going.
            this.m_TimeLastMove = DateTime.Now;
            this.m_TimerCheckHover.Enabled = true;
            if (this.m_bMouseDown && this.m_CurrentViewer != null)
            {
                this.m_CurrentViewer.MouseMove(sender, e);
                return;
            }

            foreach (ElementViewer elementViewer in this.m_PrintLayoutElements)
            {
                if (elementViewer.ContainMouse(e.Location))
                {
                    elementViewer.MouseMove(this, e);
                    break;
                }
            }
        }
        private void PageViewer_MouseLeave(object sender, EventArgs e)
        {
            // Leaving hides the tooltip, stops hover checks and ends any capture, giving the
            // viewer the pointer position in client coordinates.
            this.ShowToolTip(null, new Point());
            this.m_TimerCheckHover.Stop();
            Point point = this.PointToClient(Control.MousePosition);
            if (this.m_bMouseDown && this.m_CurrentViewer != null)
            {
                this.m_CurrentViewer.MouseLeave(sender, point);
                this.m_bMouseDown = false;
                this.m_CurrentViewer = null;
            }
        }

        private void PageViewer_MouseEnter(object sender, EventArgs e)
        {
            // No interval is set in InitializeComponent, so the timer ticks at the Windows Forms
            // default of 100 ms.
            this.m_TimerCheckHover.Start();
        }

        public void ShowToolTip(string msg, Point mousePoint)
        {
            if (this.m_ToolTip != null)
            {
                // A non-empty message shows at mousePoint relative to this control, activating the
                // tooltip first if needed.
                if (!string.IsNullOrEmpty(msg))
                {
                    if (!this.m_ToolTip.Active)
                    {
                        this.m_ToolTip.Active = true;
                    }
                    this.m_ToolTip.Show(msg, this, mousePoint);
                }
                else
                {
                    // Hiding acts only when the tooltip is active, so repeated null calls from
                    // mouse moves off buttons do nothing.
                    if (this.m_ToolTip.Active)
                    {
                        this.m_ToolTip.Active = false;
                        this.m_ToolTip.Hide(this);
                    }
                }
            }

        }

        private void m_TimerCheckHover_Tick(object sender, EventArgs e)
        {
            // Hover is sent once the pointer has rested over 300 ms with no press held; with 100
            // ms ticks, it arrives roughly 300 to 400 ms after the last move.
            if (!this.m_bMouseDown && (DateTime.Now - this.m_TimeLastMove).TotalMilliseconds > 300)
            {
                Point location = this.PointToClient(Control.MousePosition);
                foreach (ElementViewer elementViewer in this.m_PrintLayoutElements)
                {
                    if (elementViewer.ContainMouse(location))
                    {
                        elementViewer.MouseHover(this, location);
                        break;
                    }
                }
                // The timer is disabled after one hover, until the next move enables it again.
                this.m_TimerCheckHover.Enabled = false;
            }
        }

    }
}
