using System;
using System.Windows.Forms;
using Inkjet.Core.Media.VideoOperation;

namespace Inkjet.Core.MediaPreview
{
    /// <summary>
    /// A video view that the full-screen preview can take over: its render and control panels,
    /// play and pause.
    /// </summary>
    public interface ISimplePlaybackControl
    {
        Control ControlPanel { get; }

        Control RenderView { get; }

        PlayStatus PlaybackStatus { get; }

        event EventHandler<PlayStatusEventArgs> PlayStatusChanged;

        void Play();

        void Pause();

        void Attach(bool start, bool outside);
    }
}
