/*
 * String keys naming playback settings, shared so the document and the views use identical names.
 * Each constant's value is exactly its own identifier text, so a lookup only matches when both
 * sides use the same constant or the same literal spelling.
 */
using System.Windows.Forms;

namespace Inkjet.VideoPrinting
{
    /// <summary>
    /// 显示录像回放时的一些参数状态，在文档和正在呈现的视图界面之间用PlaybackData来同步
    /// </summary>
    public static class PlaybackParameters
    {
        public const string PlaybackSpeed = "PlaybackSpeed";//: 回放速度 
        public const string Video = "Video";
        public const string SupportSeek  = "SupportSeek";  //bool 是否支持Seek动作
        public const string PlaybackRect = "PlaybackRect"; //Rectangle，回放时呈现的矩形区域
        public const string VideoPosition = "VideoPosition";	//回放时视频当前位置
        /// <summary>
        /// 回放时视频帧的数目
        /// </summary>
        public const string VideoPositionFrameCount = "VideoPositionFrameCount";
        public const string ShowModel = "ShowModel";  //显示模式
        public const string PlaybackStatus = "PlaybackStatus"; //回放状态，比如是动态回放，还是静态图片 

        /// <summary>
        /// 用于连续回放状态的标示                              
        /// </summary>
        public const string RepeatMode = "RepeatMode";
        public const string IntendStartTime = "IntendStartTime"; //期待的播放的开始时间，主要用于无索引时的Seek，会影响到实际回放的开始位置
        public const string IntendEndTime = "IntendEndTime";	//期待的播放的结束时间，对于定格无效，对于动态回放和连续回放有效
        /// <summary>
        /// Key for the frame filter list, paired with the next key for the edit parameters those
        /// filters read.
        /// </summary>
        public const string FrameFilterList = "FrameFilterList";
        public const string FrameEditParameterList = "FrameEditParameterList";
    }

}
