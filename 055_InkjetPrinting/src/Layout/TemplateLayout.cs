/*
 * Holds one print template: the paper size and print size that select it, and two rectangle lists,
 * an album layout and an optimized layout. TemplateDocumentLayout fills these while reading its
 * XML, and it compares PaperSize and PrintSize by exact equality when looking a template up.
 */
using System.Collections.Generic;
using System.Drawing;

namespace Inkjet.Printing.Layout
{
    /// <summary>
    /// the template configure for DocumentLayout.
    /// </summary>
    internal class TemplateLayout
    {
        #region Fields

        private string m_Name;
	    private SizeF m_PaperSize;
	    private SizeF m_PrintSize;
        /// <summary>
        /// Both lists start empty rather than null, so the loader can add items directly, and a
        /// template without an optimized section has an empty list.
        /// </summary>
        private List<RectangleF> m_AlbumRectangles = new List<RectangleF>();
        private List<RectangleF> m_OptimizedRectangles = new List<RectangleF>();

        #endregion Fields

        #region Public Properties

        /// <summary>
        /// paper size of template.
        /// </summary>
        public SizeF PaperSize
        {
            get
            {
                return m_PaperSize;
            }
            set
            {
                m_PaperSize = value;
            }
        }
        /// <summary>
        /// printing size of template
        /// </summary>
        public SizeF PrintSize
        {
            get
            {
                return m_PrintSize;
            }
            set
            {
                m_PrintSize = value;
            }
        }

        /// <summary>
        /// album layout of template.
        /// </summary>
        public List<RectangleF> AlbumRectangles
        {
            // The getter hands out the live list, so changes made through it alter the template
            // itself.
            get
            {
                return m_AlbumRectangles;
            }
            set
            {
                m_AlbumRectangles = value;
            }
        }

        /// <summary>
        /// optimized layout of template.
        /// </summary>
        public List<RectangleF> OptimizedRectangles
        {
            get
            {
                return m_OptimizedRectangles;
            }
            set
            {
                m_OptimizedRectangles = value;
            }
        }

        /// <summary>
        /// name of template.
        /// </summary>
        public string Name
        {
            get
            {
                return m_Name;
            }
            set
            {
                m_Name = value;
            }
        }

        #endregion Public Properties
    }
}
