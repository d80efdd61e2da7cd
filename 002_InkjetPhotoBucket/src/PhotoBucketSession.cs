namespace Inkjet.PhotoBucket
{
    /// <summary>
    /// Session profile for PhotoBucket account.
    /// </summary>
    public class PhotoBucketSession
    {
        #region constructors
        /// <summary>
        /// Initializes the instance of the <see cref="PhotoBucketSession"/> class.
        /// </summary>
        public PhotoBucketSession()
            : this(string.Empty, string.Empty, string.Empty, string.Empty, string.Empty)
        {
        }

        /// <summary>
        /// Initializes the instance of the <see cref="PhotoBucketSession"/> class.
        /// </summary>
        /// <param name="token">Session token.</param>
        /// <param name="tokenSecret">PhotoBucket token string.</param>
        /// <param name="username">Session user name.</param>
        /// <param name="subDomain">User subdomain.</param>
        /// <param name="userHomeUrl">User home url.</param>
        public PhotoBucketSession(string token, string tokenSecret, string username, string subDomain, string userHomeUrl)
        {
            // Values are stored as given, with no checks; the default constructor fills every
            // field with an empty string.
            this.Token = token;
            this.TokenSecret = tokenSecret;
            this.Username = username;
            // Assignment order does not matter; each property is independent.
            this.UserHomeUrl = userHomeUrl;
            this.SubDomain = subDomain;
        }
        #endregion

        #region public members
        /// <summary>
        /// Gets or sets session token.
        /// </summary>
        public string Token { get; set; }

        /// <summary>
        /// Gets or sets PhotoBucket token string.
        /// </summary>
        public string TokenSecret { get; set; }

        /// <summary>
        /// Gets or sets the username of this session.
        /// </summary>
        public string Username { get; set; }

        /// <summary>
        /// Gets or sets the subdomain of the user.
        /// </summary>
        public string SubDomain { get; set; }

        /// <summary>
        /// Gets or sets an URL to the home of the user.
        /// </summary>
        public string UserHomeUrl { get; set; }
        #endregion
    }
}
