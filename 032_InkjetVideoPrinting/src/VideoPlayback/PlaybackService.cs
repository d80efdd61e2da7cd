using Inkjet.Core.Media;
using Inkjet.Core.Media.VideoOperation;
using System;
using System.Collections.Generic;

namespace Inkjet.VideoPrinting.VideoPlayback
{
  
    /// <summary>
    /// Process-wide entry that picks a decoding backend per video path and caches the choice.
    /// </summary>
    public class PlaybackService : IPlaybackService
    {
        private static PlaybackService m_Instance = null;
        private MFPlaybackFactory m_MFPlaybackFactory;
        /// <summary>
        /// Both caches are static and keyed by the exact path string, so differently written paths
        /// to one file are cached separately.
        /// </summary>
        private static Dictionary<String, IVideoOperatorFactory> m_Dictionary = new Dictionary<String, IVideoOperatorFactory>();
        private static Dictionary<String, IVideoOperatorFactory> m_DataExtractorDictionary = new Dictionary<String, IVideoOperatorFactory>();
        /// <summary>
        /// Lazy creation without a lock; two threads reading this at the same time for the first
        /// time can each build an instance.
        /// </summary>
        public static PlaybackService Instance {
            get {
                if (m_Instance == null) {
                    m_Instance = new PlaybackService();
                }
                return m_Instance;
            }
            private set {
                m_Instance = value;
            }
        }

        /// <summary>
        /// Get MediaFoundation factory instance
        /// </summary>
        private MFPlaybackFactory MFFactory {
            get {
                if (m_MFPlaybackFactory == null) {
                    m_MFPlaybackFactory = new MFPlaybackFactory();
                }
                return m_MFPlaybackFactory;
            }
        }

        /// <summary>
        /// Hide constructor
        /// </summary>
        private PlaybackService() { }
        
        /// <summary>
        /// Get a corresponding IvideoOperatorFactory by video url
        /// </summary>
        /// <param name="videoURL">Specified Video Url</param>
        /// <returns>Reture a corresponding IvideoOperatorFactory by video url</returns>
        public IVideoOperatorFactory GetFactory(VideoMediaFile videoFile) {
            return GetFactory(videoFile.FullPath);
        }
        
        /// <summary>
        /// Get a corresponding IvideoOperatorFactory by video url
        /// </summary>
        /// <param name="video">Specified Video</param>
        /// <returns>Reture a corresponding IvideoOperatorFactory by video url</returns>
        public IVideoOperatorFactory GetFactory(Video video) {
            return GetFactory(video.Path);
        }
        
        /// <summary>
        /// Get a corresponding IvideoOperatorFactory by video url
        /// </summary>
        /// <param name="videoURL">Specified Video Url</param>
        /// <returns>Reture a corresponding IvideoOperatorFactory by video url</returns>
        public IVideoOperatorFactory GetFactory(string videoURL) {
            // Check if the factroy has been created for this Video.
            if (m_Dictionary.ContainsKey(videoURL)) {
                return m_Dictionary[videoURL];
            }

            IVideoOperatorFactory factory = null;
            // Media Foundation is tried first and is one shared instance; FFmpeg is the fallback
            // and a new factory is created for each path it supports.
            if (MFFactory.Support(videoURL)) {
                factory = MFFactory;
            }

            //If the MediaFoundation system do not support the video, then check whether FFmpeg support or not
            if (factory == null) {
                FFmpegPlaybackFactory ffmpegFactory = new FFmpegPlaybackFactory();
                if (ffmpegFactory.Support(videoURL)) {
                    factory = ffmpegFactory;
                }
            }

            //Append the factory to dictionary
            if (factory != null) {
                // Only successful lookups are cached, so an unsupported path is checked again on
                // every call.
                m_Dictionary[videoURL] = factory;
            }

            return factory;
        }

        /// <summary>
        /// Returns a video data extractor (IVideoOperatorFactory) for a specified video path
        /// Firstly try to find a data extractor suitable for FFmpeg
        /// </summary>
        /// <param name="videoMediaFile"></param>
        /// <returns></returns>
        public IVideoOperatorFactory GetDataExtractor(VideoMediaFile videoMediaFile)
        {
            if (videoMediaFile == null)
            {
                return null;
            }
            string videoURL = videoMediaFile.FullPath;
            if (m_DataExtractorDictionary.ContainsKey(videoURL))
            {
                return m_DataExtractorDictionary[videoURL];
            }
            IVideoOperatorFactory factory = null;

            // Reverses the playback order: FFmpeg is preferred for data extraction and Media
            // Foundation is the fallback. Results go into a separate cache so the two orders never
            // mix.
            FFmpegPlaybackFactory ffmpegFactory = new FFmpegPlaybackFactory();
            if (ffmpegFactory.Support(videoURL))
            {
                factory = ffmpegFactory;
            }

            if (factory == null)
            {
                if (MFFactory.Support(videoURL))
                {
                    factory = MFFactory;
                }
            }
            // Append the factory to dictionary
            if (factory != null)
            {
                m_DataExtractorDictionary[videoURL] = factory;
            }

            return factory;
        }

        /// <summary>
        /// Check wether MF has been install or not
        /// </summary>
        /// <returns>Return whether MFSystem support or not </returns>
        public bool IsMFSupported() {
            return this.MFFactory.Available();
        }

        public bool IsSoundSupported(IVideoOperatorFactory factory)
        {
            // Only the FFmpeg backend reports no sound; every other factory, including Media
            // Foundation, counts as supporting it.
            return !(factory is FFmpegPlaybackFactory); 
        }

        /// <summary>
        /// Clears both caches before disposing the shared Media Foundation factory, so no cache can
        /// still return the disposed instance; the next use creates a new one.
        /// </summary>
        public void Reset() {
            m_Dictionary.Clear();
            m_DataExtractorDictionary.Clear();
            if (m_MFPlaybackFactory != null) {
                m_MFPlaybackFactory.Dispose();
                m_MFPlaybackFactory = null;
            }
        } 
    }
}
