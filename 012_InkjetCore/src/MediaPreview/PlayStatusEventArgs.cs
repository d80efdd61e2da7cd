/*
 * Reports through an event whether media playback is running; IsPlaying can still be changed after
 * the args are created.
 */
using System;

namespace Inkjet.Core.MediaPreview
{
    public class PlayStatusEventArgs:EventArgs
    {
        private bool m_IsPlaying;

        /// <summary>
        /// Defaults to not playing.
        /// </summary>
        public PlayStatusEventArgs()
            : this(false)
        {
        }

        public PlayStatusEventArgs(bool isPlaying)
        {
            m_IsPlaying = isPlaying;
        }

        public bool IsPlaying
        {
            get
            {
                return m_IsPlaying;
            }
            set
            {
                m_IsPlaying = value;
            }
        }
    }
}
