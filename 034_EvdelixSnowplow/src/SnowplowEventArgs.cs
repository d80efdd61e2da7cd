using System;

namespace Evdelix.Snowplow
{
    public class SnowplowEventArgs : EventArgs
    {
        public SNErrcode RetCode { get; set; }
    }

    public class SnowplowProgressEventArgs : EventArgs
    {
        public SnowplowProgressEventArgs(SnowplowProgressType type, int total, int current)
        {
            Type = type;
            Total = total;
            Current = current;
        }

        public SnowplowProgressType Type { get; private set; }

        public int Total { get; private set; }

        public int Current { get; private set; }
    }

    public class SnowplowErrorEventArgs : EventArgs
    {
    }
}
