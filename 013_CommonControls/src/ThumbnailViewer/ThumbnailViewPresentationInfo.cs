/*
 * Holds the layout and interaction state of a thumbnail viewer: per-item rectangles looked up by
 * item, the items arranged into rows, the scroll position, the sizes of the visible region and of
 * each item, and the flags and rectangle of a region selection or drag-over. No member computes
 * anything; its users set the values and read them back.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace CommonControls.ThumbnailViewer
{
    /// <summary>
    /// The behavior manager provides disparate information for ThumbnailViewPresentation
    /// </summary>
    public class ThumbnailViewPresentationInfo : IControlPresentationInfo
    {
        /// <summary>
        /// Entries are looked up with a ThumbnailItem as the key, so a lookup depends on that
        /// type's equality.
        /// </summary>
        private IDictionary<ThumbnailItem, ThumbnailItemPresentationInfo> m_ThumbnailItemPresentationInfos = new Dictionary<ThumbnailItem, ThumbnailItemPresentationInfo>();

        /// <summary>
        /// A jagged array: the outer index picks a row and each inner array holds that row's items,
        /// so rows may differ in length.
        /// </summary>
        private ThumbnailItem[][] m_ThumbnailItemMatrix;    // row array oject

        /// <summary>
        /// A public field of struct type, so its X and Y can be changed in place on this instance.
        /// </summary>
        public Point ScrollPosition = new Point(0, 0);

        private Size m_ThumbnailDisplayRegionSize;
        private bool m_IsRegionSelecting = false;
        private bool m_IsDraggingOver = false;
        private Rectangle m_SelectionRectangle = new Rectangle();
        private  Size m_ThumbnailItemSize;

        /// <summary>
        /// The info of each thumbnail item will be found in dictionary by its key(thumbnail item object) throght iteration
        /// </summary>
        public IDictionary<ThumbnailItem, ThumbnailItemPresentationInfo> ThumbnailItemPresentationInfos
        {
            get
            {
                return m_ThumbnailItemPresentationInfos;
            }
            // A null assignment is ignored, so the dictionary stays non-null from construction on.
            set
            {
                if (value != null)
                {
                    m_ThumbnailItemPresentationInfos = value;
                }
            }
        }

        /// <summary>
        /// The visible area of thumbnail viewer (the area we see it in the main window)
        /// </summary>
        public Size ThumbnailDisplayRegionSize
        {
            get
            {
                return m_ThumbnailDisplayRegionSize;
            }
            set
            {
                m_ThumbnailDisplayRegionSize = value;
            }
        }

        public ThumbnailItem[][] ThumbnailItemMatrix
        {
            get
            {
                return m_ThumbnailItemMatrix;
            }
            set
            {
                m_ThumbnailItemMatrix = value;
            }
        }

        public bool IsRegionSelecting
        {
            get
            {
                return m_IsRegionSelecting;
            }
            set
            {
                m_IsRegionSelecting = value;
            }
        }
        /// <summary>
        /// Rectangle is a struct, so the getter returns a copy; to change the selection, the whole
        /// rectangle must be assigned back.
        /// </summary>
        public Rectangle SelectionRectangle
        {
            get
            {
                return m_SelectionRectangle;
            }
            set
            {
                m_SelectionRectangle = value;
            }
        }
        public Size ThumbnailItemSize
        {
            get
            {
                return m_ThumbnailItemSize;
            }
            set
            {
                m_ThumbnailItemSize = value;
            }
        }
        public bool IsDraggingOver
        {
            get
            {
                return m_IsDraggingOver;
            }
            set
            {
                m_IsDraggingOver = value;
            }
        }
    }

    /// <summary>
    /// Because this is a class with public Rectangle fields, an instance taken from the dictionary
    /// can have its rectangles replaced directly, and the stored entry reflects the change.
    /// </summary>
    public class ThumbnailItemPresentationInfo
    {
        public Rectangle NameRectangle;
        public Rectangle ThumbnailWrapperRectangle;
        public Rectangle ThumbnailRectangle;
        public Rectangle ThumbnailItemRectangle;
        public Rectangle ThumbnailReflectionRectangle;
    }
}
