using System;

namespace Inkjet.VideoPrinting
{
    /// <summary>
    /// Playback command arguments used to pass data about commands.
    /// </summary>
    public class PlaybackCommandArgs : EventArgs
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="commandName">Command name.</param>
        public PlaybackCommandArgs(string commandName)
        {
            CommandName = commandName;
        }

        /// <summary>
        /// Command name used to pass command information.
        /// </summary>
        public string CommandName { get; private set; }
    }//end PlaybackCommandArgs
}
