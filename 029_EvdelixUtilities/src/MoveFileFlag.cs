using System;

namespace Evdelix.Utilities
{
    /// <summary>
    /// dwFlags of MoveFileEx.
    /// </summary>
    [Flags]
    public enum MoveFileFlag
    {
        DelayUntilReboot = 0x00000004
    }
}
