using System.Windows.Forms;

using Inkjet;
using Inkjet.Diagnostics;

namespace Inkjet.VideoPrinting.VideoPlayback
{
    /// <summary>
    /// 播放器状态
    /// </summary>    
    public enum PlayerState
    {
        /// <summary>
        /// Values 0 to 7 are in order; Player_Other is set apart at 255 for error states.
        /// </summary>
        Player_Closed = 0, // Closed.
        Player_OpenPending = 1, // Open pending.
        Player_Ready = 2,// Stopped and ready.
        Player_Started = 3,// Running.
        Player_Paused = 4, // Paused.
        Player_Stopped = 5,// Stopped.
        Player_Buffering =6,// Buffering.
        Player_Shutdown = 7, // Shut down.
        Player_Other = 255, // Error condition.
    }
}
