using System.Drawing;

namespace Inkjet.Core.Media
{
    /// <summary>
    /// Where a media element's bitmap comes from, and how it is transferred to this machine first
    /// when it lives elsewhere.
    /// </summary>
    public interface IElementSource
    {
        Bitmap GetBitmap(MediaElement element);

        void OnDispose(MediaElement element);

        bool IsTransferNeeded(MediaElement element);

        void Transfer(MediaElement element);

        void BeginTransfer(MediaElement element, ITransferEventHandler eventHandler);

        void CancelTransfer(MediaElement element);

        bool Available(MediaElement element);
    }

    /// <summary>
    /// Is told the progress and the end of a transfer begun with
    /// <see cref="IElementSource.BeginTransfer"/>.
    /// </summary>
    public interface ITransferEventHandler
    {
        void OnTransfer(TransferProgressEventArgs e);

        void OnTransferCompleted(TransferCompletedEventArgs e);
    }
}
