/*
 * Carries a player state with a state-change event; it is set at construction and stays writable
 * afterward.
 */
using System;

namespace Inkjet.VideoPrinting.VideoPlayback
{
    public class StateChangedEventArgs : EventArgs
    {
        public StateChangedEventArgs(PlayerState state)
        {
            this.State = state;
        }
        public PlayerState State
        {
            set;
            get;
        }
    }
}
