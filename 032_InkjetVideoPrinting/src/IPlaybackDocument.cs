/*
 * A playback document combines playback, grab, video-operation and segment control with disposal,
 * and holds one editable video through Open. It also carries a PlaybackData value and a
 * string-keyed property bag.
 */
using System;
using System.Collections.Generic;
using Inkjet.Core.Media;               // For Video
using Inkjet.Core.Media.VideoOperation;// For IPlaybackControl

namespace Inkjet.VideoPrinting
{
    /// <summary>
    /// 这个文档对象包含了正在编辑的一个视频，它的一些属性，以及编辑参数，是这个视频的内部文档，外部不可见的。
    /// </summary>
    public interface IPlaybackDocument : IPlaybackControl, IGrabControl, IVideoOperation, IVideoSegmentControl, IDisposable
    {
        /// <summary>
        /// The property is settable, so a whole PlaybackData can be swapped in at once.
        /// </summary>
        PlaybackData PlaybackData
        {
            get;
            set;
        }
        IDictionary<string, Object> Properties
        {
            get;
        }
        void Open(Video video);

        /// <summary>
        /// 是否支持声音
        /// </summary>
        bool IsSoundSupported { get; }

        /// <summary>
        /// 当参数改变后是否需要刷新界面
        /// </summary>
        bool NeedRefresh { get; }
    }
}
