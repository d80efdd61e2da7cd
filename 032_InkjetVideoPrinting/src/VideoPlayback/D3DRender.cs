namespace Inkjet.VideoPrinting.VideoPlayback
{
    using System.Drawing;
    using System.Runtime.InteropServices;
    using System.Text;

    /// <summary>
    /// Wrapper of structs and functions in D3DRender.dll.
    /// </summary>
    public class D3DRender
    {
        /// <summary>
        /// POINT struct.
        /// </summary>
        public struct POINT
        {
            /// <summary>
            /// The horizontal position. 
            /// </summary>
            public int x;

            /// <summary>
            /// The vertical position. 
            /// </summary>
            public int y;

            /// <summary>
            /// Convert a Point object to its POINT struct equivalent.
            /// </summary>
            /// <param name="p">A Point to convert.</param>
            public POINT(Point p)
            {
                // Copies Point's X and Y into the blittable struct that SetAdapter takes by value,
                // so native code receives two plain ints.
                x = p.X;
                y = p.Y;
            }
        }

        /// <summary>
        /// Get the current shared surface.
        /// </summary>
        /// <param name="pSurface">A pointer to the shared surface.</param>
        /// <returns>If the function succeeds, it returns S_OK. Otherwise, it returns S_FALSE.</returns>
        [DllImport("D3DRender.dll")]
        private static extern int GetBackBufferNoRef(out System.IntPtr pSurface);

        /// <summary>
        /// Set the rendering size.
        /// </summary>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <returns>If the function succeeds, it returns S_OK. Otherwise, it returns S_FALSE.</returns>
        [DllImport("D3DRender.dll")]
        private static extern int SetSize(uint width, uint height);

        /// <summary>
        ///  Specify whether to use the alpha channel.
        /// </summary>
        /// <param name="useAlpha">True to use the alpha channel; otherwise, false.</param>
        /// <returns>If the function succeeds, it returns S_OK. Otherwise, it returns S_FALSE.</returns>
        [DllImport("D3DRender.dll")]
        private static extern int SetAlpha(bool useAlpha);

        /// <summary>
        /// Set the anti aliasing sample's number for DirectX rendering.
        /// </summary>
        /// <param name="numSamples">An unsigned integer describing the anti-aliasing sample's number.</param>
        /// <returns>If the function succeeds, it returns S_OK. Otherwise, it returns S_FALSE.</returns>
        [DllImport("D3DRender.dll")]
        private static extern int SetNumDesiredSamples(uint numSamples);

        /// <summary>
        /// Set the display adapter in which the rendering process will be performed.
        /// </summary>
        /// <param name="screenSpacePoint">A POINT in the destination display adapter.</param>
        /// <returns>If the function succeeds, it returns S_OK. Otherwise, it returns S_FALSE.</returns>
        [DllImport("D3DRender.dll")]
        private static extern int SetAdapter(POINT screenSpacePoint);

        /// <summary>
        /// Renders the data, assumed to be RGB32.
        /// </summary>
        /// <param name="pData">Pointer to the data.</param>
        /// <param name="uWidth">The width of the source data.</param>
        /// <param name="uHeight">The height of the source data.</param>
        /// <param name="uStride">The stride of the source data.</param>
        /// <returns>If the function succeeds, it returns S_OK. Otherwise, it returns S_FALSE.</returns>
        [DllImport("D3DRender.dll")]
        private static extern int Render(System.IntPtr pData, uint uWidth, uint uHeight, uint uStride);

        /// <summary>
        /// Set a window handle to present a scene to.
        /// </summary>
        /// <param name="hwnd">The handle of the window.</param>
        /// <returns>If the function succeeds, it returns S_OK. Otherwise, it returns S_FALSE.</returns>
        [DllImport("D3DRender.dll")]
        private static extern int SetWndHand(System.IntPtr hwnd);

        /// <summary>
        /// Prepare DirectX device for rendering to a window.
        /// </summary>
        /// <returns>If the function succeeds, it returns S_OK. Otherwise, it returns S_FALSE.</returns>
        [DllImport("D3DRender.dll")]
        private static extern int PrepareD3DforWnd();

        /// <summary>
        /// Destroy the DirectX device.
        /// </summary>
        [DllImport("D3DRender.dll")]
        private static extern void Destroy();

        /// <summary>
        /// Returns text corresponding to a given HRESULT.
        /// </summary>
        /// <param name="hr">An HRESULT.</param>
        /// <param name="message">A System.String that receives a text description for the given HRESULT.</param>
        [DllImport("D3DRender.dll")]
        private static extern void TranslateError(int hr, StringBuilder message);

        /// <summary>
        /// Wrapper of the GetBackBufferNoRef's C function.
        /// </summary>
        /// <param name="pSurface">A pointer to the shared surface.</param>
        /// <returns>If the function succeeds, it returns S_OK. Otherwise, it returns S_FALSE.</returns>
        public static int D3D_GetBackBufferNoRef(out System.IntPtr pSurface)
        {
            // The surface comes back without an added reference, so the caller must not release it
            // and should not hold it past the renderer's lifetime.
            return GetBackBufferNoRef(out pSurface);
        }

        /// <summary>
        /// Wrapper of the SetSize's C function.
        /// </summary>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <returns>If the function succeeds, it returns S_OK. Otherwise, it returns S_FALSE.</returns>
        public static int D3D_SetSize(uint width, uint height)
        {
            // Width and height are unsigned, so a negative size from a control must be checked
            // before the cast or it wraps to a huge value.
            return SetSize(width, height);
        }

        /// <summary>
        /// Wrapper of the SetAlpha's C function.
        /// </summary>
        /// <param name="useAlpha">True to use the alpha channel; otherwise, false.</param>
        /// <returns>If the function succeeds, it returns S_OK. Otherwise, it returns S_FALSE.</returns>
        public static int D3D_SetAlpha(bool useAlpha)
        {
            // A C# bool is marshalled as a 4-byte Win32 BOOL by default, which the native side
            // must expect.
            return SetAlpha(useAlpha);
        }

        /// <summary>
        /// Wrapper of the SetNumDesiredSamples's C function.
        /// </summary>
        /// <param name="numSamples">An unsigned integer describing the anti-aliasing sample's number.</param>
        /// <returns>If the function succeeds, it returns S_OK. Otherwise, it returns S_FALSE.</returns>
        public static int D3D_SetNumDesiredSamples(uint numSamples)
        {
            // The count is passed through unchanged; the renderer decides which sample counts the
            // device supports.
            return SetNumDesiredSamples(numSamples);
        }

        /// <summary>
        /// Wrapper of the SetAdapter's C function.
        /// </summary>
        /// <param name="screenSpacePoint">A POINT in the destination display adapter.</param>
        /// <returns>If the function succeeds, it returns S_OK. Otherwise, it returns S_FALSE.</returns>
        public static int D3D_SetAdapter(POINT screenSpacePoint)
        {
            // Any point on the target monitor selects that monitor's adapter, so a window's screen
            // location can be passed directly.
            return SetAdapter(screenSpacePoint);
        }

        /// <summary>
        /// Wrapper of the Render's C function.
        /// </summary>
        /// <param name="pData">Pointer to the data.</param>
        /// <param name="uWidth">The width of the source data.</param>
        /// <param name="uHeight">The height of the source data.</param>
        /// <param name="uStride">The stride of the source data.</param>
        /// <returns>If the function succeeds, it returns S_OK. Otherwise, it returns S_FALSE.</returns>
        public static int D3D_Render(System.IntPtr pData, uint uWidth, uint uHeight, uint uStride)
        {
            // Data must be RGB32, and the stride is in bytes per row, which can exceed width times
            // four when rows are padded; for example, 640 pixels wide gives at least 2560.
            return Render(pData, uWidth, uHeight, uStride);
        }

        /// <summary>
        /// Wrapper of the SetWndHand's C function.
        /// </summary>
        /// <param name="hwnd">The handle of the window.</param>
        /// <returns>If the function succeeds, it returns S_OK. Otherwise, it returns S_FALSE.</returns>
        public static int D3D_SetWndHand(System.IntPtr hwnd)
        {
            // Set the window before PrepareD3DforWnd, which prepares the device for that window.
            return SetWndHand(hwnd);
        }

        /// <summary>
        /// Wrapper of the PrepareD3DforWnd's C function.
        /// </summary>
        /// <returns>If the function succeeds, it returns S_OK. Otherwise, it returns S_FALSE.</returns>
        public static int D3D_PrepareD3DforWnd()
        {
            // Expects a window handle already set through D3D_SetWndHand.
            return PrepareD3DforWnd();
        }

        /// <summary>
        /// Wrapper of the Destroy's C function.
        /// </summary>
        public static void D3D_Destroy()
        {
            // Releases the native device; any back buffer pointer obtained earlier is then
            // invalid.
            Destroy();
        }

        /// <summary>
        /// Wrapper of the TranslateError' C function.
        /// </summary>
        /// <param name="hr">An HRESULT.</param>
        /// <returns>Description corresponding to the given HRESULT.</returns>
        public static string D3D_TranslateError(int hr)
        {
            // The builder is given room for a long description because the native call writes into
            // it without a length argument, so the message must fit that capacity.
            StringBuilder s = new StringBuilder(1024);
            TranslateError(hr, s);
            // Returns whatever text the native side wrote, which HRESULT.Check compares against
            // "D3D_OK".
            return s.ToString();
        }
    }
}
