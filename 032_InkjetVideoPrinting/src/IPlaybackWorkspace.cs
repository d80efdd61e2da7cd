/*
 * An internal workspace keyed by Video that returns, removes or clears playback documents.
 */
using Inkjet.Core.Media; // For Video

namespace Inkjet.VideoPrinting
{
    /// <summary>
    /// 视频回放录像编辑的工作空间，它里面存储 各个回放文档
    /// </summary>
    interface IPlaybackWorkspace
    {
        IPlaybackDocument GetEditDocument(Video video);

        bool RemoveEditDocument(Video video);

        void ClearWorkspace();        
    }
}
