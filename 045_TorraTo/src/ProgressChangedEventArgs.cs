using System;

namespace TorraTo
{
    /// <summary>
    /// This is the argument class for ProgressChanged event.
    /// </summary>
    public class ProgressChangedEventArgs : EventArgs
    {
        // It holds the upgrade progress message.
        private String m_ProgressMessage;

        // It holds the percentage in case of web update.
        private int m_ProgressPercentage;

        /// <summary>
        /// It will construct the progress change object.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="percentage"></param>
        public ProgressChangedEventArgs(String message, int percentage)
        {
            // Stores the message and percentage as given. Neither is checked, so a null message or
            // a percentage outside 0..100 reaches every handler unchanged.
            m_ProgressMessage = message;
            m_ProgressPercentage = percentage;
        }

        /// <summary>
        /// This property will return the upgrade progress message
        /// </summary>
        public String ProgressMessage
        {
            // Read-only, so every subscriber of one event sees the same message.
            get
            {
                return m_ProgressMessage;
            }
        }


        /// <summary>
        /// This property will return the upgrade percentage.
        /// </summary>
        public int ProgressPercentage
        {
            // Read-only. Whoever shows this value must keep it within the range of the bar it
            // drives.
            get
            {
                return m_ProgressPercentage;
            }
        }


    }
}
