/*
 * A print-preview control that shows one page of a Document at a time. SetDocument resets to the
 * first page and passes the document and page index to the inner page viewer. The previous and
 * next buttons move the zero-based m_nCurrentPage within range and refresh the page label and the
 * buttons' enabled states. AdjustChildPosition runs on resize, on document change and on border
 * changes; it sizes the split container and fits a viewer with the paper's aspect ratio into the
 * top panel, framed by m_BorderPanel. Image-load errors from the viewer are raised again as this
 * control's LoadImageError.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Inkjet.Printing;
using CommonControls.Properties;

namespace CommonControls.PrintLayout
{
    public partial class DocumentViewer : UserControl, IPresentationSeparated
    {
        #region Fields

        /// <summary>
        /// Frame thickness in pixels on each side of the page; it also sets the size of the bottom
        /// split panel.
        /// </summary>
        private int m_BorderWidth = 3;
        private Document m_Document;
        /// <summary>
        /// Zero-based page index; the label shows it plus one.
        /// </summary>
        private int m_nCurrentPage;
        private bool m_ShowBorder = true;

        #endregion

        #region Constructor

        public DocumentViewer()
        {
            // Set before InitializeComponent, so the control is double-buffered before its
            // children are created.
            DoubleBuffered = true;
            InitializeComponent();

            // Forwards viewer errors so callers subscribe only to this control.
            m_PageViewer.LoadImageError += m_PageViewer_LoadImageError;
        }

        #endregion

        #region Events

        public event EventHandler<ImageLoadEventArgs> LoadImageError;


        private void FireLoadImageError(ImageLoadEventArgs args)
        {
            if (LoadImageError != null)
            {
                LoadImageError(this, args);
            }
        }

        #endregion

        #region Properties

        public int InnerBorderWidth
        {
            get { return PageViewer.BorderWidth; }
            set { PageViewer.BorderWidth = value; }
        }

        public Color InnerBorderColor
        {
            get { return PageViewer.BorderColor; }
            set
            {
                PageViewer.BorderColor = value;
                // The layout is recomputed after the viewer's border color changes.
                AdjustChildPosition();
            }
        }

        public Color PaperColor
        {
            get { return m_PageViewer.BackColor; }
            set { m_PageViewer.BackColor = value; }
        }

        public int BorderWidth
        {
            get { return m_BorderWidth; }
            set
            {
                m_BorderWidth = value;
                // BorderWidth feeds both the frame size and the split distance, so all child
                // positions are recomputed.
                AdjustChildPosition();
            }
        }

        public Color BorderColor
        {
            get { return m_BorderPanel.BackColor; }
            // The border panel's background is what shows as the frame around the page viewer.
            set { m_BorderPanel.BackColor = value; }
        }

        public bool ShowBorder
        {
            get { return m_ShowBorder; }
            set { m_ShowBorder = value; }
        }

        #endregion

        #region EventHanlder

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            AdjustChildPosition();
        }

        #endregion

        #region Methods

        private void DocumentViewer_Load(object sender, EventArgs e)
        {
            // Resource strings replace the designer's literal tooltip texts once the control
            // loads.
            m_PreviousPageButton.TooltipText = Resources.ToolTipPreviousPage;
            m_NextPageButton.TooltipText = Resources.ToolTipNextPage;
        }

        private void m_PreviousPageButton_Click(object sender, EventArgs e)
        {
            if (m_Document == null || m_Document.Pages.Count == 0)
            {
                return;
            }

            try
            {
                Cursor = Cursors.WaitCursor;
                // The index moves only when the current page is not the first; the pre-decrement
                // stores the new index before SetPage reads it.
                if (m_nCurrentPage - 1 >= 0)
                {
                    this.SuspendLayout();
                    m_PageViewer.SetPage(m_Document, --m_nCurrentPage);
                    RefreshPageMarkLabel();
                    // ResumeLayout(false) resumes layout without forcing a layout pass.
                    this.ResumeLayout(false);
                }
            }
            finally
            {
                // The cursor is restored even if SetPage throws.
                Cursor = Cursors.Default;
            }
        }

        private void m_NextPageButton_Click(object sender, EventArgs e)
        {
            if (m_Document == null || m_Document.Pages.Count == 0)
            {
                return;
            }

            try
            {
                Cursor = Cursors.WaitCursor;
                // With 3 pages and index 2, 3 > 3 is false, so nothing moves past the last page.
                if (m_Document.Pages.Count > (m_nCurrentPage + 1))
                {
                    this.SuspendLayout();
                    m_PageViewer.SetPage(m_Document, ++m_nCurrentPage);
                    RefreshPageMarkLabel();
                    this.ResumeLayout(false);
                }
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void RefreshPageMarkLabel()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(RefreshPageMarkLabel));
                return;
            }

            // Without a document or pages, both numbers stay 0 and both buttons end up disabled.
            int count = 0;
            int current = 0;

            try
            {
                if (m_Document != null && m_Document.Pages.Count != 0)
                {
                    current = m_nCurrentPage + 1;
                    count = m_Document.Pages.Count;
                }

                m_PageMarkLabel.Text = string.Format(Resources.PreviewPageMarkLabelText,
                                                     current, count);
                // Example: on page 1 of 3, previous is disabled (1 > 1 is false) and next is
                // enabled; on page 3 of 3, next becomes disabled.
                m_PreviousPageButton.Enabled = current > 1;
                m_NextPageButton.Enabled = current != count;
            }
            catch (Exception e)
            {
                // Any exception is written to the console and swallowed, so the label and buttons
                // may keep their previous state.
                Console.WriteLine(e.ToString());
                return;
            }
        }

        public void SetDocument(Inkjet.Printing.Document document)
        {
            m_Document = document;
            // Every new document, null included, starts at the first page.
            m_nCurrentPage = 0;
            if (m_Document == null || m_Document.Pages.Count == 0)
            {
                m_PageViewer.SetPage(null, 0);
                RefreshPageMarkLabel();
                AdjustChildPosition();
                return;
            }
            // The layout is fitted to this document's paper before the page is handed to the
            // viewer.
            AdjustChildPosition();
            m_PageViewer.SetPage(m_Document, m_nCurrentPage);

            RefreshPageMarkLabel();
        }

        private void AdjustChildPosition()
        {
            m_SplitContainer.Location = new Point(0, 0);
            m_SplitContainer.Size = Size;
            // This leaves the bottom panel BorderWidth*2 high. Example: height 290, border 3 and
            // splitter width 4 give a distance of 280.
            int splitDistance = m_SplitContainer.Size.Height - BorderWidth*2 - m_SplitContainer.SplitterWidth;
            if (splitDistance >= 0)
            {
                // The same marshalling as RefreshUi, so a call from a worker thread sets the
                // splitter on the UI thread.
                if (m_SplitContainer.InvokeRequired)
                {
                    m_SplitContainer.Invoke(new System.Action(() => { m_SplitContainer.SplitterDistance = splitDistance; }));
                }
                else
                {
                    m_SplitContainer.SplitterDistance = splitDistance;
                }
            }


            // Centers the page strip horizontally. Example: (417 - 200) / 2 = 108.
            m_PageMarkPanel.Location = new Point((m_SplitContainer.Width - m_PageMarkPanel.Width)/2, 0);

            // Space left for the page inside the top panel after a frame of BorderWidth on each
            // side.
            int width = m_SplitContainer.Panel1.Width - BorderWidth*2;
            int height = m_SplitContainer.Panel1.Height - BorderWidth*2;

            // Without a document or usable space, the viewer fills the whole control minus the
            // frame and no aspect ratio is applied.
            if (width <= 0 || height <= 0 || m_Document == null)
            {
                m_PageViewer.Size = new Size(Width - BorderWidth*2, Height - BorderWidth*2);
                m_BorderPanel.Size = new Size(m_PageViewer.Width + BorderWidth*2, m_PageViewer.Height + BorderWidth*2);
                m_BorderPanel.Location = new Point((Width - m_BorderPanel.Width)/2, 0);
                m_PageViewer.Location = new Point((m_BorderPanel.Width - m_PageViewer.Width)/2,
                                                  (m_BorderPanel.Height - m_PageViewer.Height)/2);
                return;
            }

            // If the space is narrower than the paper, the page is fitted to the width; otherwise
            // it is fitted to the height. Example: a 400x300 space (1.33) against 850x1100 paper
            // (0.77) takes the height branch.
            if ((float) width/height < (float) m_Document.DocumentSettings.PaperSize.Width/
                m_Document.DocumentSettings.PaperSize.Height)
            {
                m_PageViewer.Size = new Size(width, (int) (width/(m_Document.DocumentSettings.PaperSize.Width/
                                                                  m_Document.DocumentSettings.PaperSize.Height)));
            }
            else
            {
                m_PageViewer.Size = new Size((int) (height*(m_Document.DocumentSettings.PaperSize.Width/
                                                            m_Document.DocumentSettings.PaperSize.Height)),
                                             height);
            }

            // The border panel wraps the viewer with BorderWidth on each side, sits centered at
            // the top, and the viewer is centered inside it.
            m_BorderPanel.Size = new Size(m_PageViewer.Width + BorderWidth*2, m_PageViewer.Height + BorderWidth*2);
            m_BorderPanel.Location = new Point((Width - m_BorderPanel.Width)/2, 0);
            m_PageViewer.Location = new Point((m_BorderPanel.Width - m_PageViewer.Width)/2,
                                              (m_BorderPanel.Height - m_PageViewer.Height)/2);
        }

        void m_PageViewer_LoadImageError(object sender, ImageLoadEventArgs e)
        {
            FireLoadImageError(e);
        }

        #endregion

        public Size PageViewerSize
        {
            get { return m_PageViewer.Size; }
        }
    }
}
