namespace Inkjet.VideoPrinting.VideoPlayback
{
    using System.Runtime.InteropServices;
    using System.Text;

    /// <summary>
    /// Wrapper of the MFPlayer.dll.
    /// </summary>
    internal class MFInvoke
    {
        /// <summary>
        /// One second in hundreds of nanoseconds.
        /// </summary>
        public const long ONE_SECOND = 10000000;

        /// <summary>
        /// Init a player obj.
        /// </summary>
        /// <param name="hwnd">Handle of the video window.</param>
        /// <returns>If the function succeeds, it returns S_OK. Otherwise, it returns S_FALSE.</returns>
        [DllImport("MFPlayer.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint Initialize(System.IntPtr hwnd);

        /// <summary>
        /// Open a file or URL.
        /// </summary>
        /// <param name="fileName">The file or URL for open.</param>
        /// <returns>If the function succeeds, it returns S_OK. Otherwise, it returns S_FALSE.</returns>
        [DllImport("MFPlayer.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern uint Open(StringBuilder fileName);
        
        /// <summary>
        /// Play the media resource from the current position.
        /// </summary>
        /// <returns>If the function succeeds, it returns S_OK. Otherwise, it returns S_FALSE.</returns>
        [DllImport("MFPlayer.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint Play();
        
        /// <summary>
        /// Pause the media resource.
        /// </summary>
        /// <returns>If the function succeeds, it returns S_OK. Otherwise, it returns S_FALSE.</returns>
        [DllImport("MFPlayer.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint Pause();

        /// <summary>
        /// Forward one frame based on the current frame rate.
        /// </summary>
        /// <returns>If the function succeeds, it returns S_OK. Otherwise, it returns S_FALSE.</returns>
        [DllImport("MFPlayer.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint StepForward();

        /// <summary>
        /// Backward one frame based on the current frame rate.
        /// </summary>
        /// <returns>If the function succeeds, it returns S_OK. Otherwise, it returns S_FALSE.</returns>
        [DllImport("MFPlayer.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint StepBackward();

        /// <summary>
        /// This operation will change the playback rate smoothly.
        /// </summary>
        /// <param name="speed">The rate relative to the normal speed.</param>
        /// <returns>If the function succeeds, it returns S_OK. Otherwise, it returns S_FALSE.</returns>
        [DllImport("MFPlayer.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint SetPlaySpeed(float speed);

        /// <summary>
        /// Set the audio volume.
        /// </summary>
        /// <param name="volume">The volume should be set.</param>
        /// <returns>If the function succeeds, it returns S_OK. Otherwise, it returns S_FALSE.</returns>
        [DllImport("MFPlayer.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint SetVolume(int volume);

        /// <summary>
        /// Stop the media resource.
        /// </summary>
        /// <returns>If the function succeeds, it returns S_OK. Otherwise, it returns S_FALSE.</returns>
        [DllImport("MFPlayer.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint Stop();

        /// <summary>
        /// Close the media resource.
        /// </summary>
        /// <returns>If the function succeeds, it returns S_OK. Otherwise, it returns S_FALSE.</returns>
        [DllImport("MFPlayer.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint Close();

        /// <summary>
        /// Destroy the media player object.
        /// </summary>
        [DllImport("MFPlayer.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void Destroy();

        /// <summary>
        /// Resize the video renderer's output rectangle.
        /// </summary>
        /// <param name="w">Video renderer's output width.</param>
        /// <param name="h">Video renderer's output height.</param>
        [DllImport("MFPlayer.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ResizeVideoScreen(int w, int h);

        /// <summary>
        /// Specifies whether the video renderer should switch to "full screen exclusive mode".
        /// </summary>
        /// <param name="enable">True specifies full screen exclusive, false specifies windowed mode.</param>
        /// <returns>If the function succeeds, it returns S_OK. Otherwise, it returns S_FALSE.</returns>
        [DllImport("MFPlayer.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint FullScreen(bool enable);

        /// <summary>
        /// Retrieves the current position of the media resource.
        /// </summary>
        /// <param name="pos">Media resource's position.</param>
        /// <returns>If the function succeeds, it returns S_OK. Otherwise, it returns S_FALSE.</returns>
        [DllImport("MFPlayer.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint GetCurrentPosition(out long pos);

        /// <summary>
        /// Retrieves the duration of the media resource.
        /// </summary>
        /// <param name="duration">Media resource's duration.</param>
        /// <returns>If the function succeeds, it returns S_OK. Otherwise, it returns S_FALSE.</returns>
        [DllImport("MFPlayer.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint GetDuration(out long duration);

        /// <summary>
        /// Gets the frame size of the video data.
        /// </summary>
        /// <param name="iWidth">The video data's width.</param>
        /// <param name="iHeight">The video data's height.</param>
        /// <returns>If the function succeeds, it returns S_OK. Otherwise, it returns S_FALSE.</returns>
        [DllImport("MFPlayer.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint GetDataFrameSize(out uint iWidth, out uint iHeight);

        /// <summary>
        /// Gets the next new frame of decoding data.
        /// </summary>
        /// <param name="pos">Position of the frame.</param>
        /// <param name="pPixels">The video data's pointer.</param>
        /// <returns>If the function succeeds, it returns S_OK. Otherwise, it returns S_FALSE.</returns>
        [DllImport("MFPlayer.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint GetFrame(long pos, System.IntPtr pPixels);

        /// <summary>
        /// Gets the current frame of decoding data.
        /// </summary>
        /// <param name="pPixels">Destination buffer's pointer.</param>
        /// <returns>If the function succeeds, it returns S_OK. Otherwise, it returns S_FALSE.</returns>
        [DllImport("MFPlayer.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint GetCurrentFrame(System.IntPtr pPixels);

        /// <summary>
        /// Sets the current position of the media resource.
        /// </summary>
        /// <param name="pos">Requested new position in media resource.</param>
        /// <returns>If the function succeeds, it returns S_OK. Otherwise, it returns S_FALSE.</returns>
        [DllImport("MFPlayer.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint SetPosition(long pos);

        /// <summary>
        /// Sets the destination window.
        /// </summary>
        /// <param name="hwnd">The video window's handle.</param>
        /// <returns>If the function succeeds, it returns S_OK. Otherwise, it returns S_FALSE.</returns>
        [DllImport("MFPlayer.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint SetVideoWindow(System.IntPtr hwnd);

        /// <summary>
        /// Gets the frame rate of the input video.
        /// </summary>
        /// <param name="rate">Video frame rate.</param>
        /// <returns>If the function succeeds, it returns S_OK. Otherwise, it returns S_FALSE.</returns>
        [DllImport("MFPlayer.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint GetFrameRate(out double rate);
    }
}
