using System.Drawing;

namespace CommonControls.BrowsingCatalogListBox
{
    /// <summary>
    /// Stores multi-item's location information.
    /// </summary>
    internal class EntryItemRegion
    {
         /// <summary>
         /// Gets or sets item rectangle.
         /// </summary>
        public Rectangle ItemRectangle;
        /// <summary>
        /// Gets or sets text rectangle.
        /// </summary>
        public Rectangle TextRectangle;
        /// <summary>
        /// Gets or sets image rectangle.
        /// </summary>
        public Rectangle ImageRectangle;
        /// <summary>
        /// Gets or sets the area of the selection mark.
        /// </summary>
        public Rectangle SelectionMarkArea;
    }
}
