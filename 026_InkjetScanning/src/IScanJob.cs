/*
 * Describes one scan session: it is initialized with a window handle and a scan source name, then
 * runs Scan or Preview, reports progress and failures through ScanEvent, and can be cancelled or
 * closed. Results are exposed through Images and Frames.
 */
using System.Collections.Generic;
using System.Windows.Forms;


namespace Inkjet.Scanning
{
    /// <summary>
    /// IMessageFilter lets an implementation be registered with Application.AddMessageFilter, so it
    /// sees window messages before they are dispatched.
    /// </summary>
    public interface IScanJob : IMessageFilter, System.IDisposable
    {
        string Name
        {
            get;
        }

        ScannerInfo ScannerInfo
        {
            get;
        }

        ScanJobSettings ScanSettings
        {
            get;
            set;
        }

        bool ShowUserInterface
        {
            get;
            set;
        }

        string TransferPath
        {
            get;
            set;
        }

        List<string> Images
        {
            get;
        }

        List<Frame> Frames
        {
            get;
            set;
        }

        int MaxFrames
        {
            get;
        }

        event System.EventHandler<ScanEventArgs> ScanEvent;

        bool Initialize(System.IntPtr windowHandle, string scanSourceName);

        void Scan();

        void Preview();

        void Cancel();

        void Close();
    }
}
