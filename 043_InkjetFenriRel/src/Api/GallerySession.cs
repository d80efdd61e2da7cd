using System;

namespace Inkjet.FenriRel.Api
{
    /// <summary>
    /// The Gallery Session API.
    /// </summary>
    public class GallerySession
    {
        /// <summary>
        /// Initializes a new instance of the GallerySession class using the specified session Id, userId, first name and timeout value.
        /// </summary>
        /// <param name="sessionId">The session Id returned from authorization service.</param>
        /// <param name="userId">The user Id of session owner.</param>
        /// <param name="firstName">The firstName of user related to the Gallery Session.</param>
        /// <param name="timeOut">The timeout value of <code>sessionId</code>.</param>
        public GallerySession(string sessionId, string userId, string firstName, TimeSpan timeOut)
        {
            // --------------------------------------------------------------------------------
            // Check the parameters
            // --------------------------------------------------------------------------------
            if (string.IsNullOrEmpty(sessionId))
            {
                // Only the session id and user id are required; first name may be null or empty
                // and the timeout is stored without a range check.
                throw new ArgumentException("sessionId can not be null or empty.", "sessionId");
            }

            if (string.IsNullOrEmpty(userId))
            {
                throw new ArgumentException("userId can not be null or empty.", "userId");
            }

            // All four values are fixed here, because every setter is private and only the last
            // access time changes afterwards.
            SessionId = sessionId;
            UserId = userId;
            FirstName = firstName;
            Timeout = timeOut;
        }

        /// <summary>
        /// Gets and sets the session Id returned from authorization service.
        /// </summary>
        public string SessionId
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the user Id of session owner.
        /// </summary>
        public string UserId
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the first name of <code>UserId</code>.
        /// </summary>
        public string FirstName
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the timeout value of <code>SessionId</code>.
        /// </summary>
        public TimeSpan Timeout
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the last access time of the session.
        /// </summary>
        public DateTime LastAccessTime
        {
            // Stays at DateTime's default value until one of the UpdateLastAccessTime overloads is
            // called.
            get;
            private set;
        }

        /// <summary>
        /// Updates the last access time of the session.
        /// </summary>
        public void UpdateLastAccessTime()
        {
            // Uses local time, not UTC, so any comparison against this value must also use local
            // time.
            UpdateLastAccessTime(DateTime.Now);
        }

        /// <summary>
        /// Sets the last access time to the designated value.
        /// </summary>
        /// <param name="lastAccessTime">The last access time is requested to update.</param>
        public void UpdateLastAccessTime(DateTime lastAccessTime)
        {
            LastAccessTime = lastAccessTime;
        }

    }
}
