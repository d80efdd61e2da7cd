/*
 * Exposes a print Document page by page for a preview view: page bounds, a current page index,
 * paper and layout rectangles, and wrappers for the current page's elements. The page indexes are
 * -1 while there is no document or no page. The constructor hooks the document's change event. On
 * each change, the current index is pulled back into range and ElementChanged is raised, while
 * moving to another page raises CurrentPageChanged.
 */
using System;
using System.Collections.Generic;
using Inkjet.Printing;
using System.Drawing;

namespace Inkjet.Destination.Models
{
    /// <summary>
    /// Preview model wrapping a print Document.
    /// </summary>
    public class PreviewModelPrintPreview : Inkjet.Core.ObservableObject
    {
        #region Methods

        private Document m_Document;

        #region Specific to PrintPreview

        /// <summary>
        /// When a page available of all properties should be changed, these properties are:
        /// PageAvailable
        /// PageIndexMax
        /// PageIndexMin
        /// PageIndexCurrent
        /// TotalPageCount
        /// PositionPage
        /// PositionElements
        /// Elements
        /// </summary>
        public bool PageAvailable
        {
            get
            {
                // This is false even when pages exist, because m_PageIndexCurrent starts at -1. It
                // becomes true only after PageIndexCurrent is set or a document change moves the
                // index into range.
                return (PageIndexMin != -1 && PageIndexMax != -1 && PageIndexCurrent <= PageIndexMax && PageIndexCurrent >= PageIndexMin);
            }
        }

        public int PageIndexMax
        {
            get
            {
                if (m_Document != null && m_Document.Pages.Count > 0)
                {
                    return m_Document.Pages.Count - 1;
                }

                return -1;
            }
        }

        public int PageIndexMin
        {
            get
            {
                if (m_Document != null && m_Document.Pages.Count > 0)
                {
                    return 0;
                }

                return -1;
            }
        }

        /// <summary>
        /// -1 means there is no current page. The setter and the document change handler keep the
        /// value between PageIndexMin and PageIndexMax.
        /// </summary>
        private int m_PageIndexCurrent = -1;
        public int PageIndexCurrent
        {
            get
            {
                return m_PageIndexCurrent;
            }

            set
            {
                int page = value;

                // Out-of-range values are clamped instead of rejected. With 5 pages, 7 becomes 4
                // and -3 becomes 0. With no pages, both bounds are -1, so every value becomes -1.
                if (page > PageIndexMax)
                {
                    page = PageIndexMax;
                }
                else if (page < PageIndexMin)
                {
                    page = PageIndexMin;
                }

                // CurrentPageChanged fires only when the clamped index differs from the stored
                // one.
                if (m_PageIndexCurrent != page)
                {
                    m_PageIndexCurrent = page;
                    if (this.CurrentPageChanged != null)
                        this.CurrentPageChanged();
                }
            }
        }

        public int TotalPageCount
        {
            get
            {
                if (m_Document != null)
                {
                    return m_Document.Pages.Count;
                }
                return 0;
            }
        }

        /// <summary>
        /// The paper size. In 1/100" not 1/300".
        /// </summary>
        public RectangleF PositionPage
        {
            get
            {
                if (m_Document != null)
                {
                    // The paper size is multiplied by 100, so an 8.5 by 11 page gives an 850 by
                    // 1100 rectangle at the origin.
                    return new RectangleF(0, 0, m_Document.DocumentSettings.PaperSize.Width * 100, m_Document.DocumentSettings.PaperSize.Height * 100);
                }
                return RectangleF.Empty;
            }
        }

        /// <summary>
        /// Position of active elements.In 1/100" not 1/300".
        /// </summary>
        public IList<RectangleF> PositionElements
        {
            get
            {
                List<RectangleF> returnValue = new List<RectangleF>();

                if (m_Document != null)
                {
                    // Copies the document's layouts into a new list, so callers can change the
                    // result without touching the document.
                    returnValue.AddRange(m_Document.PageLayouts);
                }
                return returnValue;
            }
        }

        /// <summary>
        /// Elements of current page.
        /// </summary>
        public IList<PreviewModelElement> Elements
        {
            get
            {
                List<PreviewModelElement> returnValue = new List<PreviewModelElement>();

                if (m_Document != null && PageIndexCurrent >= 0 && PageIndexCurrent >= PageIndexMin && PageIndexCurrent <= PageIndexMax)
                {
                    // Each read builds new PreviewModelElement wrappers, and each wrapper
                    // subscribes to its element's change event. Repeated reads therefore do not
                    // return the same objects.
                    foreach (Element element in m_Document.Pages[PageIndexCurrent].Elements)
                    {
                        returnValue.Add(new PreviewModelElement(element));
                    }
                }
                return returnValue;
            }
        }

        public bool AddBorder
        {
            get
            {
                // This has no null check, so unlike the other members it throws if the model was
                // built with a null document.
                return m_Document.DocumentSettings.AddBorder;
            }

            set
            {
                m_Document.DocumentSettings.AddBorder = value;
            }
        }

        public delegate void ElementChangedHandler();
        public event ElementChangedHandler ElementChanged;

        public delegate void CurrentPageChangedHandler();
        public event CurrentPageChangedHandler CurrentPageChanged;
        #endregion

        /// <summary>
        /// Creates the preview model for the given document.
        /// </summary>
        /// <param name="document"></param>
        public PreviewModelPrintPreview(Document document)
        {
            m_Document = document;
            if (m_Document != null)
            {
                m_Document.DocumentChanged += new Document.DocumentChangedHandler(m_Document_DocumentChanged);
            }
        }

        private void m_Document_DocumentChanged(Document doc)
        {
            // Index of current page may be changed if we plus or minus images on the basket.
            if (PageIndexCurrent > PageIndexMax)
            {
                // Example: if the current index is 4 and removing pictures leaves 3 pages, the
                // index becomes 2 and CurrentPageChanged fires. If the index is -1 and pages are
                // added, it becomes 0.
                PageIndexCurrent = PageIndexMax;
            }
            else if (PageIndexCurrent < PageIndexMin)
            {
                PageIndexCurrent = PageIndexMin;
            }

            // ElementChanged is raised on every document change, after the page index has been
            // corrected.
            if (this.ElementChanged != null)
                this.ElementChanged();
        }
        #endregion
    }
}
