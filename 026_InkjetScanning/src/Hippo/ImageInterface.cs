using System;

namespace Inkjet.Scanning.Hippo
{
    /// <summary>
    /// A native image handle handed to and returned by the segmentation SDK.
    /// </summary>
    public class ImageInterface
    {
        private IntPtr m_ImageHandle;

        public ImageInterface(IntPtr imageHandle)
        {
            m_ImageHandle = imageHandle;
        }

        public IntPtr ImageHandle
        {
            get { return m_ImageHandle; }
        }
    }
}
