namespace Inkjet.PhotoBucket
{
    #region using directives
    using System;
    using System.Collections.Generic;
    using PhotobucketNet;

    #endregion

    /// <summary>
    /// PhotoBucket application that provides interaction with PhotoBucket site though the PhotoBucketNet library.
    /// </summary>
    public class PhotoBucketApplication
    {
        #region private constants

        /// <summary>
        /// Session validation against the server is skipped for 30 minutes after the last
        /// successful sign-in, resume or check, so IsSessionAlive stays cheap when called often.
        /// </summary>
        static readonly TimeSpan MinimumSessionCheckInterval = new TimeSpan(0, 30, 0);

        #endregion

        #region private members

        /// <summary>
        /// Created lazily by Default without a lock, so two threads reaching it first at the same
        /// time can each build their own instance.
        /// </summary>
        static PhotoBucketApplication m_Default;

        readonly object m_ObjectLock = new object();
        readonly Photobucket m_PhotoBucket;
        /// <summary>
        /// DateTime.MinValue makes the first IsSessionAlive call after sign-out always fall through
        /// to the server check.
        /// </summary>
        DateTime m_LastCheckTime = DateTime.MinValue;

        #endregion

        #region public members
        /// <summary>
        /// Obtains a shared default instance of the PhotoBucket application.
        /// </summary>
        public static PhotoBucketApplication Default
        {
            get
            {
                if (m_Default == null)
                {
                    // Keys come from application settings; an empty value in either one makes the
                    // constructor throw, so Default throws too.
                    m_Default = new PhotoBucketApplication(
                        Properties.Settings.Default.PhotoBucketApiKey,
                        Properties.Settings.Default.PhotoBucketApiPrivateiKey);
                }

                return m_Default;
            }
        }
        #endregion

        #region constructors 
        /// <summary>
        /// Initializes the instance of the <see cref="PhotoBucketApplication"/> class.
        /// </summary>
        /// <param name="apiKey">The developer's API key.</param>
        /// <param name="apiPrivateKey">The developer's API private key.</param>
        /// <exception cref="ArgumentException"><c>apiKey</c> or <c>apiPrivateKey</c> is null or empty.</exception>
        public PhotoBucketApplication(string apiKey, string apiPrivateKey)
        {
            // Both keys are checked before the Photobucket client is built, so a half-configured
            // client is never created.
            if (string.IsNullOrEmpty(apiKey))
            {
                throw new ArgumentException("apiKey is null or empty.", "apiKey");
            }

            if (string.IsNullOrEmpty(apiPrivateKey))
            {
                throw new ArgumentException("apiPrivateKey is null or empty.", "apiPrivateKey");
            }

            this.ApiKey = apiKey;
            this.ApiPrivateKey = apiPrivateKey;

            m_PhotoBucket = new Photobucket(ApiKey, ApiPrivateKey);
        }
        #endregion

        #region properties
        /// <summary>
        /// Gets the developer's API key.
        /// </summary>
        public string ApiKey { get; private set; }

        /// <summary>
        /// Gets the developer's API private key.
        /// </summary>
        public string ApiPrivateKey { get; private set; }

        /// <summary>
        /// Gets the current PhotoBucket session, or null when no user is signed in.
        /// </summary>
        public PhotoBucketSession CurrentSession { get; private set; }
        #endregion

        #region new/end session methods

        /// <summary>
        /// Signs in with a valid PhotoBucket username and password (inits a new session).
        /// </summary>
        /// <param name="username">The username of a PhotoBucket account.</param>
        /// <param name="password">The password of a PhotoBucket account.</param>
        /// <exception cref="ArgumentException">Throws when <c>username</c> or <c>password</c> was empty.</exception>
        public void NewSession(string username, string password)
        {
            // verify parameters
            if (string.IsNullOrEmpty(username))
            {
                throw new ArgumentException("username can not be null or empty.", "username");
            }

            if (string.IsNullOrEmpty(password))
            {
                throw new ArgumentException("password can not be null or empty.", "password");
            }

            // lock
            lock (m_ObjectLock)
            {
                // sign in
                UserToken userToken = m_PhotoBucket.RequestUserToken(username, password);

                // Only reached if RequestUserToken returned without throwing; a failed sign-in
                // leaves the previous session and check time unchanged.
                this.CurrentSession = new PhotoBucketSession
                    (userToken.Token, userToken.TokenSecret, username, userToken.Subdomain, userToken.UserHomeUrl);
                // Starts the 30 minute window in which IsSessionAlive trusts the session without
                // asking the server.
                m_LastCheckTime = DateTime.Now;
            }
        }

        /// <summary>
        /// Signs in with a saved session.
        /// </summary>
        /// <param name="session">Token data.</param>
        /// <returns>True if session resumes.</returns>
        /// <exception cref="ArgumentNullException">Throws when <c>session</c> was empty.</exception>
        public bool ResumeSession(PhotoBucketSession session)
        {
            // check session
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }

            // lock
            lock (m_ObjectLock)
            {
                // check if we already use this token
                if (session == this.CurrentSession)
                {
                    return true;
                }

                // Any failure while validating is logged and reported as false, so callers can
                // fall back to a fresh sign-in instead of handling exceptions.
                try
                {
                    // get the session and validate
                    var userToken = new UserToken(session.Token, session.TokenSecret, session.Username, session.SubDomain, session.UserHomeUrl);
                    bool succeed = m_PhotoBucket.ValidateUserToken(userToken);

                    // update the access token
                    if (succeed)
                    {
                        // The client token is replaced only after validation succeeds, so a
                        // rejected saved session leaves the active one in place.
                        m_PhotoBucket.UserToken = userToken;
                        // A new session object is stored rather than the caller's, so a later
                        // ResumeSession with that same object is validated again.
                        this.CurrentSession = new PhotoBucketSession
                            (userToken.Token, userToken.TokenSecret, userToken.Username, userToken.Subdomain, userToken.UserHomeUrl);
                        m_LastCheckTime = DateTime.Now;
                    }

                    return succeed;
                }
                catch (Exception err)
                {
                    // print error
                    Diagnostics.Logging.LoggerManager.Write(err, Diagnostics.Logging.Severity.Warning, this);

                    // return false
                    return false;
                }
            }
        }

        /// <summary>
        /// Terminates the current user's session
        /// </summary>
        public void EndSession()
        {
            // lock
            lock (m_ObjectLock)
            {
                // check session
                if (this.CurrentSession == null)
                {
                    return;
                }

                // set session to null
                m_LastCheckTime = DateTime.MinValue;
                // Only the local session is dropped; the Photobucket client's user token is left
                // as it was.
                this.CurrentSession = null;
            }
        }

        /// <summary>
        /// Checks if the current session is valid.
        /// </summary>
        /// <returns>True if valid.</returns>
        public bool IsSessionAlive()
        {
            // lock
            lock (m_ObjectLock)
            {
                // check session
                if (this.CurrentSession == null)
                {
                    return false;
                }

                // check time interval
                if (DateTime.Now - m_LastCheckTime < MinimumSessionCheckInterval)
                {
                    return true;
                }

                // validate through server
                var userToken = new UserToken(
                    this.CurrentSession.Token, this.CurrentSession.TokenSecret, this.CurrentSession.Username,
                    this.CurrentSession.SubDomain, this.CurrentSession.UserHomeUrl);
                // Unlike ResumeSession, errors here are not caught, so a network failure reaches
                // the caller as an exception.
                bool succeed = m_PhotoBucket.ValidateUserToken(userToken);
                // A failed check leaves the session in place and the time unchanged, so every
                // later call validates again until it succeeds.
                if (succeed)
                {
                    m_LastCheckTime = DateTime.Now;
                }

                return succeed;
            }
        }
        #endregion

        #region album operation

        /// <summary>
        /// Gets the root album of current PhotoBucket.
        /// </summary>
        /// <returns>Retrieved PhotoBucket album.</returns>
        public PhotoBucketAlbum GetBaseAlbum()
        {
            // lock
            lock (m_ObjectLock)
            {
                // check session
                SessionCheck();

                // and get root album
                Album bucketAlbum = m_PhotoBucket.GetCurrentUsersBaseAlbum();
                // Builds the whole sub-album tree recursively while still holding the lock.
                PhotoBucketAlbum album = CreatePhotoBucketAlbum(bucketAlbum);

                return album;
            }
        }

        /// <summary>
        /// Gets a PhotoBucket album by specified path.
        /// </summary>
        /// <param name="albumPath">The path of the album.</param>
        /// <param name="fullPath">The <c>albumPath</c> is absolute path.</param>
        /// <returns>Album at the specified path.</returns>
        /// <exception cref="ArgumentException">Throws when <c>albumPath</c> is empty.</exception>
        public PhotoBucketAlbum GetAlbum(string albumPath, bool fullPath)
        {
            if (string.IsNullOrEmpty(albumPath))
            {
                throw new ArgumentException("albumPath can not be null or empty.", "albumPath");
            }

            // get photoBucket album
            Album bucketAlbum = GetAlbumPrivate(albumPath, fullPath);
            PhotoBucketAlbum album = CreatePhotoBucketAlbum(bucketAlbum);

            return album;
        }

        /// <summary>
        /// Retrieves all photoes in specified album.
        /// </summary>
        /// <param name="albumPath">The path of targeting album.</param>
        /// <param name="fullPath">The <c>albumPath</c> is absolute path.</param>
        /// <returns>The photos in the album.</returns>
        /// <exception cref="ArgumentException">Throws when <c>albumPath</c> is empty or null.</exception>
        public List<PhotoBucketPhoto> GetPhotoList(string albumPath, bool fullPath)
        {
            if (string.IsNullOrEmpty(albumPath))
            {
                throw new ArgumentException("albumPath can not be null or empty.", "albumPath");
            }

            // get bucket album
            Album bucketAlbum = GetAlbumPrivate(albumPath, fullPath);

            List<PhotoBucketPhoto> photos = new List<PhotoBucketPhoto>();
            // Requests metadata for every media item, one server call per item, before videos are
            // filtered out.
            foreach (MediaItem mediaItem in bucketAlbum.MediaList)
            {
                // get metadata
                MetaData metaData = m_PhotoBucket.GetMediaMetaData(mediaItem);

                // create photo
                PhotoBucketPhoto photo = CreatePhotoBucketPhoto(mediaItem, metaData);

                // add to list, ignoring video
                if (photo != null)
                {
                    photos.Add(photo);
                }
            }

            return photos;
        }

        /// <summary>
        /// Gets the specified photo by name in speified album.
        /// </summary>
        /// <param name="albumPath">The path of targeting album.</param>
        /// <param name="fullPath">The <c>albumPath</c> is absolute path.</param>
        /// <param name="name">The name of targeting photo.</param>
        /// <returns>null if the photo couldn't be found.</returns>
        /// <exception cref="ArgumentException">Throws when either <c>albumPath</c> or <c>name</c> or both are empty.</exception>
        public PhotoBucketPhoto GetPhoto(string albumPath, bool fullPath, string name)
        {
            if (string.IsNullOrEmpty(albumPath))
            {
                throw new ArgumentException("albumPath can not be null or empty.", "albumPath");
            }

            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentException("name can not be null or empty.", "name");
            }

            // get bucket album
            Album bucketAlbum = GetAlbumPrivate(albumPath, fullPath);

            // enumerate media
            foreach (MediaItem mediaItem in bucketAlbum.MediaList)
            {
                // Case-sensitive, culture-aware comparison; the first matching item is used, even
                // if it is a video, which then yields null.
                if (string.Compare(mediaItem.Name, name) == 0)
                {
                    // get metadata
                    MetaData metaData = m_PhotoBucket.GetMediaMetaData(mediaItem);

                    // create photo
                    PhotoBucketPhoto photo = CreatePhotoBucketPhoto(mediaItem, metaData);

                    return photo;
                }
            }

            return null;
        }
        #endregion

        #region private helper methods
        /// <summary>
        /// The lock is re-entrant, so calling this from code that already holds it does not
        /// deadlock.
        /// </summary>
        void SessionCheck()
        {
            // lock
            lock (m_ObjectLock)
            {
                if (this.CurrentSession == null)
                {
                    throw new InvalidOperationException("Please create a PhotoBucket session before performing this operation.");
                }
            }
        }

        Album GetAlbumPrivate(string albumPath, bool fullPath)
        {
            if (string.IsNullOrEmpty(albumPath))
            {
                throw new ArgumentException("albumPath can not be null or empty.", "albumPath");
            }

            // lock
            lock (m_ObjectLock)
            {
                // check session
                SessionCheck();

                // remove domain in path
                if (fullPath)
                {
                    // userid/albums/xxx
                    // remove domain
                    int startPara = albumPath.IndexOf('/');
                    albumPath = (startPara != -1) ? albumPath.Substring(startPara + 1) : string.Empty;
                }

                // get photoBucket album
                Album bucketAlbum = m_PhotoBucket.GetCurrentUsersAlbum(albumPath);

                return bucketAlbum;
            }
        }

        /// <summary>
        /// Recurses once per nested album, so a very deep album tree means a deep call stack.
        /// </summary>
        PhotoBucketAlbum CreatePhotoBucketAlbum(Album album)
        {
            if (album == null)
            {
                throw new ArgumentNullException("album");
            }

            // fill basic
            PhotoBucketAlbum photoBucketAlbum = new PhotoBucketAlbum();
            FillAlbumBaseInfo(photoBucketAlbum, album);

            // create sub albums
            foreach (Album subAlbum in album.SubAlbums)
            {
                PhotoBucketAlbum photoBucketSubAlbum = CreatePhotoBucketAlbum(subAlbum);
                photoBucketAlbum.SubAlbums.Add(photoBucketSubAlbum);
            }

            // return
            return photoBucketAlbum;
        }

        void FillAlbumBaseInfo(PhotoBucketAlbum photoBucketAlbum, Album album)
        {
            if (photoBucketAlbum == null)
            {
                throw new ArgumentNullException("photoBucketAlbum");
            }

            if (album == null)
            {
                throw new ArgumentNullException("album");
            }

            photoBucketAlbum.Name = album.Name;
            photoBucketAlbum.Path = album.Path;
            photoBucketAlbum.PhotoCount = album.PhotoCount;
            photoBucketAlbum.Username = album.Username;

            switch (album.Privacy)
            {
                case PhotobucketNet.Privacy.Public:
                    photoBucketAlbum.Privacy = Privacy.Public;
                    break;

                case PhotobucketNet.Privacy.Private:
                    photoBucketAlbum.Privacy = Privacy.Private;
                    break;

                // Any privacy value besides Private is shown as Public.
                default:
                    photoBucketAlbum.Privacy = Privacy.Public;
                    break;
            }
        }

        PhotoBucketPhoto CreatePhotoBucketPhoto(MediaItem mediaItem, MetaData metaData)
        {
            if (mediaItem == null)
            {
                throw new ArgumentNullException("mediaItem");
            }

            if (metaData == null)
            {
                throw new ArgumentNullException("metaData");
            }

            // ignore video
            if (string.Compare(mediaItem.Type, MediaType.Image.ToString(), true) != 0)
            {
                return null;
            }

            // create
            PhotoBucketPhoto photoBucketPhoto = new PhotoBucketPhoto
            {
                // media item
                BrowserUrl = mediaItem.BrowserUrl,
                Description = mediaItem.Description,
                DescriptionId = mediaItem.DescriptionId,
                IsPublic = mediaItem.IsPublic,
                Name = mediaItem.Name,
                ThumbnailUrl = mediaItem.ThumbUrl,
                Url = mediaItem.Url,
                Username = mediaItem.Username,

                // metadata
                Width = metaData.Width,
                Height = metaData.Height,
                Comment = metaData.Comment,
                Resolution = metaData.Resolution,

                UploadTime = mediaItem.UploadDate,
            };

            // finish
            return photoBucketPhoto;
        }
        #endregion
    }
}
