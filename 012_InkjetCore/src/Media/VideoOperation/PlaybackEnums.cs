using System;

namespace Inkjet.Core.Media.VideoOperation
{
    /// <summary>
    /// Playback speed in 1/64 steps of normal speed (the player skips speed/64 frames); negative
    /// values play backwards, and the two one-frame values step a single frame. Other names of
    /// the same values follow.
    /// </summary>
    public enum PlaySpeed
    {
        _Minus256 = -256,
        _Minus128 = -128,
        PlaySpeed_Back1Frame = -1,
        PlaySpeed_1Frame = 1,
        _64 = 64,
        _128 = 128,
        _256 = 256,
        _512 = 512,

        PlaySpeed_Normal = _64,
        Normal = _64,
        Default = _64,
        Reverse = -64,
        X4 = _256,
    }

    /// <summary>
    /// How playback repeats: once, in a loop, within limits, or segment after segment.
    /// </summary>
    [Flags]
    public enum PlayMode
    {
        OnlyOnce = 0,
        Loop = 1,
        Limit = 2,
        Sequential = 4,

        PM_ONCE = OnlyOnce,
        PM_REPEAT = Loop,
    }

    /// <summary>
    /// The state of a player. Other names of the same values follow.
    /// </summary>
    public enum PlayStatus
    {
        Opened,
        Started,
        Paused,
        Stopped,
        Finished,
        Closed,
        StepForward,
        StepBackward,
        Seek,
        Grab,

        Playing = Started,
        Pause = Paused,
        Stop = Stopped,
        End = Finished,
        Grabbing = Grab,
        // Nothing opened yet: the playback page's name for the state the control starts in.
        Unknown = Closed,
    }
}
