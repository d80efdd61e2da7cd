namespace Inkjet._3DPrinting
{
    /// <summary>
    /// A left/right picture pair found for a 3D picture, with the offsets that align them.
    /// </summary>
    public class ImagePair
    {
        private Core.Media.Image m_LeftImage;
        private Core.Media.Image m_RightImage;
        private int m_HorizontalOffset;
        private int m_VerticalOffset;

        /// <summary>
        /// The arguments are stored as given with no checks, so the images may be null and the
        /// offsets negative. Nothing changes them after construction, since the properties have no
        /// setters.
        /// </summary>
        public ImagePair(Core.Media.Image leftImage, Core.Media.Image rightImage, int horizontalOffset, int verticalOffset)
        {
            m_LeftImage = leftImage;
            m_RightImage = rightImage;
            m_HorizontalOffset = horizontalOffset;
            m_VerticalOffset = verticalOffset;
        }

        public Core.Media.Image LeftImage
        {
            get { return m_LeftImage; }
        }

        public Core.Media.Image RightImage
        {
            get { return m_RightImage; }
        }

        public int HorizontalOffset
        {
            get { return m_HorizontalOffset; }
        }

        public int VerticalOffset
        {
            get { return m_VerticalOffset; }
        }
    }
}
