/*
 * Represents a video in the media library and builds its thumbnail. CreateThumbnail checks
 * VideoThumbnailStore first. On a miss, it asks the playback service for a data-extractor factory,
 * tries the shell thumbnail when IsMFSupported reports true, falls back to
 * VideoThumbnailExtractor, and hands the outcome back to the store. m_objLock serializes this work
 * per instance, and the sized override returns the same unsized thumbnail.
 */
using System.IO;
using System.Drawing;

using Inkjet.Core.Media.VideoOperation;
using Inkjet.Diagnostics.Logging;
using ShellLib;
using System;

namespace Inkjet.Core.Media
{
    public class VideoMediaFile : MediaFile
    {
        #region Unsupported Codecs

        public static readonly string[] UnSupportedCodecs = new string[] { 
            "mpeg4", "mpeg2", "mpeg-4", "mpeg-2", "cinepak" 
        };

        public static readonly string[] PaidCodecs = new string[] { "h264" };

        #endregion


        public VideoMediaFile(string name, string fullPath) : base(name, fullPath) { }
        public VideoMediaFile(string name, string fullPath, MediaFolder folder) : base(name, fullPath, folder) { }
        public override MediaElement CreateMediaElement()
        {
            // Video receives its own clone, so disposing either bitmap leaves the other usable.
            Bitmap thumbnailImage = (Thumbnail == null) ? null : (Thumbnail.Clone() as Bitmap);
            Video video = new Video(Name, FullPath, thumbnailImage);

            return video;
        }

        /// <summary>
        /// Set once a build has been attempted; together with a non-null Thumbnail, it lets later
        /// calls return the cached image.
        /// </summary>
        private bool m_ThumbnailCreated = false;

        //thread safe while sharing the video data extractor factory
        private volatile IVideoOperatorFactory m_SupportedFactory;

        private Object m_objLock = new Object();

        public Bitmap CreateThumbnail()
        {
            Bitmap thumbnailimage = null;

            lock (m_objLock)
            {
                // Returns the inherited Thumbnail rather than building a new one; if Thumbnail is
                // still null, the whole lookup runs again.
                if (m_ThumbnailCreated && Thumbnail != null)
                    return Thumbnail;

                m_ThumbnailCreated = true;

                // For a missing file, nothing is stored and null is returned.
                if (File.Exists(FullPath))
                {
                    bool found = VideoThumbnailStore.GetThumbnail(FullPath, out thumbnailimage);
                    if (!found)
                    {
                        IPlaybackService service = ServiceLocator.Current.GetService<IPlaybackService>();

                        //Need to find the right data extractor factory first
                        m_SupportedFactory = service.GetDataExtractor(this);

                        // With no factory, thumbnailimage stays null, and that null is still
                        // passed to SaveThumbnail.
                        if (m_SupportedFactory == null)
                        {
                            thumbnailimage = null;
                        }
                        else
                        {
                            if (service.IsMFSupported())
                            {
                                try
                                {
                                    thumbnailimage = ShellLib.ShellItem.GetThumbnail(
                                        LocalPath, MediaFile.ThumbnailSize);
                                }
                                catch (Exception e)
                                {
                                    LoggerManager.Write(e.ToString(), LogSeverity.Error, LogCategory.Exception, this);
                                }
                            }

                            // Shell failures are only logged, so a null or failed shell thumbnail
                            // falls through to the extractor, which uses the same factory.
                            if (thumbnailimage == null)
                            {
                                VideoThumbnailExtractor extractor = new Inkjet.Core.Media.VideoOperation.VideoThumbnailExtractor();

                                thumbnailimage = extractor.ExtractThumbnail(this, m_SupportedFactory);
                            }
                        }

                        VideoThumbnailStore.SaveThumbnail(FullPath, thumbnailimage);
                    }
                }

                return thumbnailimage;
            }
        }

        [STAThread]
        private void ThumbnailExtractThread()
        {
            
        }

        /// <summary>
        /// size is ignored and zoomRatio is always 1.0. Taking m_objLock again inside
        /// CreateThumbnail is allowed, because Monitor locks are reentrant on the same thread.
        /// </summary>
        public override Bitmap CreateThumbnail(Size size, out double zoomRatio)
        {
            zoomRatio = 1.0;
            Bitmap bitmap = null;
            if (bitmap == null)
            {
                lock (m_objLock)
                {
                    bitmap = CreateThumbnail();
                }
            }
            return bitmap;
        }
    }

  
}
