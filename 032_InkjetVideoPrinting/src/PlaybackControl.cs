using System;
using Inkjet.Core.Media;

namespace Inkjet.VideoPrinting
{
    /// <summary>
    /// 播放器的控制器。
    /// </summary>
    public class PlaybackControl
    {
        /// <summary>
        /// Stays IntPtr.Zero, since no member assigns it.
        /// </summary>
        IntPtr _playbackControlHandle = IntPtr.Zero;

        /// <summary>
        /// 开始播放。
        /// </summary>
        public void Play()
        {
        }

        /// <summary>
        /// 停止播放。
        /// </summary>
        public void Stop()
        {
        }

        /// <summary>
        /// 暂停播放。
        /// </summary>
        public void Pause()
        {
        }

        /// <summary>
        /// 定位视频时间。
        /// </summary>
        /// <param name="time">时间。</param>
        public void Seek(double time)
        {
        }

        /// <summary>
        /// 前进。
        /// </summary>
        public void Forward()
        {
        }

        /// <summary>
        /// 后退。
        /// </summary>
        public void Backward()
        {
        }

        /// <summary>
        /// 打开一个视频。
        /// </summary>
        public void Open(Video video)
        {
        }

        /// <summary>
        /// 关闭这个视频。
        /// </summary>
        public void Close()
        {
        }
    }
}
