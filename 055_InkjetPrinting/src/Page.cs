using System.Collections.Generic;

namespace Inkjet.Printing
{
    /// <summary>
    /// a single page in a document
    /// </summary>
    public class Page
    {
        private readonly Document m_ParentDocument;
        private readonly int m_PageIndex;
        ///<summary>
        /// get page number.
        ///</summary>
        public int PageIndex
        {
            get { return m_PageIndex; }
        }

        /// <summary>
        /// gets the parent document.
        /// </summary>
        public Document ParentDocument
        {
            get { return m_ParentDocument; }
        }

        /// <summary>
        /// gets the elements on page. This is a read-only collection
        /// </summary>
        public IList<Element> Elements
        {
            get { return m_Elements; }
        }
        private readonly IList<Element> m_Elements= new List<Element>();

        /// <summary>
        /// initalizes a new instance of the Page class using specified document.
        /// </summary>
        /// <param name="pageIndex">Index of the page.</param>
        public Page(int pageIndex, Document document)
        {
            // Elements are created in layout order until the first slot with no element info. A
            // gap ends the page, so the remaining slots stay empty.
            this.m_PageIndex = pageIndex;
            this.m_ParentDocument = document;
            for (int i = 0; i < document.PageLayouts.Count; i++)
            {
                if (m_ParentDocument.GetElementInfo(m_PageIndex, i) == null) break;

                m_Elements.Add(new Element(this, i));
            }
        }

        /// <summary>
        /// render the page on a device
        /// </summary>
        /// <param name="printDevice"></param>
        public void Render(RenderDevice printDevice)
        {
            for (int i = 0; i < Elements.Count; i++)
            {
                Element element = Elements[i];
                element.Render(printDevice);
            }
        }
    }
}
