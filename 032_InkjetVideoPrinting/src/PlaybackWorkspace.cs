/*
 * Caches one playback document per video path and returns the cached one on later requests for
 * that path. A new document is built when the path is unknown or the cached one has no playback
 * data. Remove and clear act on the same dictionary, so the next request after them builds a fresh
 * document.
 */
using System;
using System.Collections.Generic;
using Inkjet.Core.Media;

namespace Inkjet.VideoPrinting
{
    public class PlaybackWorkspace : IPlaybackWorkspace
    {
        private readonly IDictionary<string, IPlaybackDocument> _playbackDocumentsDic = new Dictionary<string, IPlaybackDocument>();

        public IPlaybackDocument GetEditDocument(Video video)
        {
            if (video == null) throw new ArgumentNullException("video");
			IPlaybackDocument playbackDocument;
			if(_playbackDocumentsDic.ContainsKey(video.Path))
			{
	            playbackDocument = _playbackDocumentsDic[video.Path];
				// A cached document with null PlaybackData is replaced rather than reused;
				// otherwise its data is repointed at the passed Video object.
				if(playbackDocument.PlaybackData != null)
				{
					playbackDocument.PlaybackData.Video = video;
				}
				else
				{
					playbackDocument = new PlaybackDocument(video);
					_playbackDocumentsDic[video.Path] = playbackDocument;
				}
			}
			else
			{
				playbackDocument = new PlaybackDocument(video);
				_playbackDocumentsDic[video.Path] = playbackDocument;
			}
            return playbackDocument;
        }

        public bool RemoveEditDocument(Video video)
        {
            if (video == null) throw new ArgumentNullException("video");
            return _playbackDocumentsDic.Remove(video.Path);
        }

        public void ClearWorkspace()
        {
            _playbackDocumentsDic.Clear();
        }
    }
}
