/*
 * Supplies playback and frame-grab controls backed by FFmpeg and decides whether a video can be
 * handled that way. A single FFmpegPlayback is created lazily, returned for both control kinds and
 * also used by Support to probe URLs. A video counts as supported when it opens with a nonzero
 * frame count, unless PlaybackService reports IsMFSupported and the codec name starts with an
 * entry of VideoMediaFile.PaidCodecs.
 */
using System;
using Inkjet.Core.Media;
using Inkjet.Core.Media.VideoOperation;
using Inkjet.Diagnostics;
using Inkjet.Diagnostics.Logging;
using Inkjet.Utilities;

namespace Inkjet.VideoPrinting.VideoPlayback
{
    public class FFmpegPlaybackFactory : IVideoOperatorFactory
    {
        private FFmpegPlayback m_Playback = null;
        private FFmpegPlayback Playback
        {
            get
            {
                if (m_Playback == null)
                {
                    m_Playback = new FFmpegPlayback();
                }
                return m_Playback;
            }
        }

        public IPlaybackControl GetPlaybackControl()
        {
            return this.Playback;
        }

        public IGrabControl GetGrabControl()
        {
            return this.Playback;
        }

        #region IVideoOperatorFactory 成员

        public bool Support(string videoURL)
        {
            bool supportVideo = false;
            // Exceptions are logged and the method returns whatever supportVideo held at that
            // moment. That is false if TryOpen throws, but true if the throw comes after a nonzero
            // frame count.
            try
            {
                this.Playback.TryOpen(videoURL);
                supportVideo = Playback.FrameTotalCount == 0 ? false : true;
                if (supportVideo)
                {
                    IPlaybackService ps = PlaybackService.Instance;
                    if (ps.IsMFSupported())
                    {
                        foreach (string codec in VideoMediaFile.PaidCodecs)
                        {
                            // Only the codec name is lowercased, so PaidCodecs entries are matched
                            // exactly as they are stored.
                            if (Playback.CodecName != null && Playback.CodecName.ToLower().StartsWith(codec))
                            {
                                supportVideo = false;
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex.ToString(), LogPriority.Error, LogCategory.InnerAction, this);
            }
            return supportVideo;
        }

        #endregion
    }
}
