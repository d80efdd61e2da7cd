namespace Inkjet.VideoPrinting.VideoPlayback
{
    using System;
    using System.Drawing;
    using System.Drawing.Imaging;

    /// <summary>
    /// Renders decoded frames into the video screen window through D3DRender.
    /// </summary>
    public class Renderer
    {
        private IntPtr m_VideoScreen = IntPtr.Zero;
        private bool m_Initialized = false;
        private object m_SyncObj = new object();

        /// <summary>
        /// The handle of the window the frames are presented to.
        /// </summary>
        public IntPtr VideoScreen
        {
            get { return m_VideoScreen; }
            set { m_VideoScreen = value; }
        }

        /// <summary>
        /// Prepares the device for the video screen at the given frame size.
        /// </summary>
        public void InitialD3D(uint width, uint height)
        {
            lock (m_SyncObj)
            {
                if (m_Initialized)
                {
                    D3DRender.D3D_Destroy();
                }
                D3DRender.D3D_SetWndHand(m_VideoScreen);
                D3DRender.D3D_SetSize(width, height);
                m_Initialized = D3DRender.D3D_PrepareD3DforWnd() == 0;
            }
        }

        /// <summary>
        /// Presents one frame (as RGB32) on the video screen.
        /// </summary>
        public void RenderFrame(VideoPlaybackFrame frame)
        {
            lock (m_SyncObj)
            {
                if (!m_Initialized || frame == null || frame.FrameBitmap == null)
                {
                    return;
                }
                Bitmap bitmap = frame.FrameBitmap;
                BitmapData data = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppRgb);
                try
                {
                    D3DRender.D3D_Render(data.Scan0, (uint)data.Width, (uint)data.Height, (uint)data.Stride);
                }
                finally
                {
                    bitmap.UnlockBits(data);
                }
            }
        }

        /// <summary>
        /// Releases the device.
        /// </summary>
        public void Reset()
        {
            lock (m_SyncObj)
            {
                if (m_Initialized)
                {
                    D3DRender.D3D_Destroy();
                    m_Initialized = false;
                }
            }
        }
    }
}
