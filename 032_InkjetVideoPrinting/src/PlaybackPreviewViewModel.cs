/*
 * Keeps the frame shown in the preview and ties a playback document to a render window handle and
 * display size. The render methods store a bitmap as CurrentShowFrame and raise RenderStillFrame
 * so a subscribed view repaints. RenderDynamicVideoFrame does this only when the playback data's
 * show model is DYNAMIC_VIDEO. Handle and size may be set before any document exists: the
 * PlaybackDocument setter pulls the document's PlaybackData and pushes the stored handle and size
 * into it, while VideoScreen and ResizePlayback forward later changes to the current document.
 */
using Inkjet.Core;
using Inkjet.Core.Media.VideoOperation;
using System;
using System.Drawing;

namespace Inkjet.VideoPrinting
{
    public class PlaybackPreviewViewModel : ObservableObject
    {
        // Fields
        private Bitmap m_CurrentShowFrame;
        private PlaybackData _playbackData;
        private IPlaybackDocument _playbackDocument;
        private IntPtr m_renderHWnd;
        private UInt32 m_iCurrentFrameNumber;

        //Constructor
        public PlaybackPreviewViewModel()
        {
        }

        // Synchronises the assignment of CurrentShowFrame in Reset()
        private object _syncObj = new object();

        // Properties

        /// <summary>
        /// Size used to display playback.
        /// </summary>
        private Size m_Size = Size.Empty;

        /// <summary>
        /// Resizes the playback rendering area if playback is in progress.
        /// </summary>
        /// <param name="size">New usable size.</param>
        public void ResizePlayback(Size size)
        {
            // The size is stored even with no document, so the PlaybackDocument setter can apply
            // it when a document arrives.
            m_Size = size;
            if (_playbackDocument != null)
            {
                _playbackDocument.ResizeVideoScreen(size.Width, size.Height);
            }
        }

        public void RenderDynamicVideoFrame(Bitmap bitmap, bool resetLayout)
        {
            if (_playbackData == null)
                return;

            // Frames outside dynamic-video mode are dropped, and RenderStillFrame is not raised
            // for them.
            if (_playbackData.ShowModel != FrameShowModel.DYNAMIC_VIDEO)
            {
                System.Console.WriteLine("_playbackData.ShowModel != FrameShowModel.DYNAMIC_VIDEO");
                return;
            }

            CurrentShowFrame = bitmap;

            // Copying the event to a local before the null check keeps a handler removed between
            // the check and the call from causing a null invocation.
            EventHandler handler = RenderStillFrame;
            if (handler != null)
            {
                handler(this, new EventArgs());
            }
        }

        /// <summary>
        /// Renders a specified bitmap frame to the preview window.
        /// </summary>
        /// <param name="bitmap"></param>
        public void RenderBitmapFrame(Bitmap bitmap, bool resetLayout)
        {
            // Unlike RenderDynamicVideoFrame, this stores the frame whatever the show model is,
            // and whether or not PlaybackData is set.
            CurrentShowFrame = bitmap;

            EventHandler handler = RenderStillFrame;
            if (handler != null)
            {
                handler(this, new EventArgs());
            }
        }

        public event EventHandler RenderStillFrame;

        /// <summary>
        /// Resets the model and clears the current image.
        /// </summary>
        public void Reset()
        {
            lock (_syncObj)
            {
                this.CurrentShowFrame = null;
            }
        }

        /// <summary>
        /// Whether playback is in progress.
        /// </summary>
        public bool IsPlaying
        {
            get;
            set;
        }

        /// <summary>
        /// Current image frame being displayed.
        /// </summary>
        public Bitmap CurrentShowFrame
        {
            get { return m_CurrentShowFrame; }
            set
            {
                // Reference comparison, so assigning the same bitmap again changes nothing.
                if (m_CurrentShowFrame != value)
                {
                    m_CurrentShowFrame = value;
                }
            }
        }

        // Accessors
        public IPlaybackDocument PlaybackDocument
        {
            get { return _playbackDocument; }
            set
            {
                // No need to do anything
                if (_playbackDocument == value)
                    return;

                _playbackDocument = value;

                // PlaybackData follows the document and becomes null when the document is cleared.
                this.PlaybackData = (_playbackDocument != null) ? _playbackDocument.PlaybackData : null;

                if (_playbackDocument != null)
                {
                    // The stored handle is pushed even when it is still IntPtr.Zero, because
                    // VideoScreen never replaces it with zero.
                    _playbackDocument.VideoScreen = m_renderHWnd;
                    // Size.Empty means ResizePlayback has not yet given a non-zero size, so no
                    // resize is sent.
                    if (m_Size != Size.Empty)
                    {
                        _playbackDocument.ResizeVideoScreen(m_Size.Width, m_Size.Height);
                    }
                }
            }
        }

        public PlaybackData PlaybackData
        {
            get { return _playbackData; }
            set
            {
                // No need to do anything
                if (_playbackData == value)
                    return;

                _playbackData = value;
                OnPlaybackDataChanged();
            }
        }

        public FrameShowModel ShowModel
        {
            // Requires PlaybackData to be non-null for both get and set.
            get { return _playbackData.ShowModel; }
            set
            {
                _playbackData.ShowModel = value;
                OnPlaybackDataChanged();
            }
        }

        /// <summary>
        /// Window handler used for playback.
        /// </summary>
        public IntPtr VideoScreen
        {
            get { return m_renderHWnd; }
            set
            {
                // A zero handle is ignored, so the previous window stays in use.
                if (value != IntPtr.Zero)
                {
                    m_renderHWnd = value;
                    if (_playbackDocument != null)
                    {
                        _playbackDocument.VideoScreen = value;
                    }
                }
            }
        }

        private void OnPlaybackDataChanged()
        {
        }
    }
}
