using System.Drawing;

namespace CommonControls.BrowsingCatalogListBox
{
    /// <summary>
    /// catalog item presentation hotpot area
    /// </summary>
    internal class CatalogItemRegion
    {
        /// <summary>
        /// image rectangle
        /// </summary>
        public Rectangle ImageRectangle;

        /// <summary>
        /// item rectangle
        /// </summary>
        public Rectangle ItemRectangle;

        /// <summary>
        /// text rectangle
        /// </summary>
        public Rectangle TextRectangle;

        /// <summary>
        /// expand mark rectangle
        /// </summary>
        public Rectangle ExpandedMarkRectangle;

        /// <summary>
        /// fold mark rectangle
        /// </summary>
        public Rectangle FoldedMarkRectangle;
    }
}
