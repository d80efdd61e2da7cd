namespace Inkjet.Flickr
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;

    using Diagnostics.Logging;
    using FlickrNet;
    using Utilities;
    using Auth = FlickrNet.Auth;
    using Flickr = FlickrNet.Flickr;

    /// <summary>
    /// Defines Diffrent Application that connect to Flickr web servies
    /// </summary>
    public class FlickrApplication
    {
        #region Constructors

        /// <summary>
        /// A session confirmed within this window is treated as alive without calling the service,
        /// so a revoked token can go unnoticed for up to 30 minutes.
        /// </summary>
        private static readonly TimeSpan MinimumSessionCheckInterval = new TimeSpan(0, 30, 0);

        /// <summary>
        /// Created on first access without a lock, so two threads reaching Default together can
        /// each build an instance.
        /// </summary>
        private static FlickrApplication m_Default;

        private readonly Flickr m_FlickrService;
        /// <summary>
        /// Every session and service call that touches CurrentSession or the token is serialized on
        /// this lock.
        /// </summary>
        private readonly object m_ObjectLock = new object();
        /// <summary>
        /// MinValue makes the first IsSessionAlive after a session starts do a real check, unless a
        /// session method has just set it.
        /// </summary>
        private DateTime m_LastCheckTime = DateTime.MinValue;

        /// <summary>
        /// Create new instlization object of DefaultFlickrApplication
        /// </summary>
        /// <param name="apiKey">The Api key</param>
        /// <param name="sharedSecret">The shared secret</param>
        public FlickrApplication(string apiKey, string sharedSecret)
        {
            // Both values are required because the service client is built from them here and
            // cannot be rebuilt later.
            if (string.IsNullOrEmpty(apiKey))
                throw new ArgumentException("apiKey is null or empty.", "apiKey");
            if (string.IsNullOrEmpty(sharedSecret))
                throw new ArgumentException("sharedSecret is null or empty.", "sharedSecret");

            ApiKey = apiKey;
            SharedSecret = sharedSecret;
            CurrentSession = null;

            m_FlickrService = new Flickr(ApiKey, SharedSecret);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Get the Default  Flickr Application
        /// </summary>
        /// <remarks>
        /// The default object is lazily loaded when it is accessed.
        /// </remarks>
        public static FlickrApplication Default
        {
            get
            {
                // Reads the key and secret from application settings, so empty settings make the
                // constructor throw on first access.
                if (m_Default == null)
                {
                    m_Default = new FlickrApplication(
                        Properties.Settings.Default.FlickrApiKey,
                        Properties.Settings.Default.FlickrSharedSecret);
                }
                return m_Default;
            }
        }

        /// <summary>
        /// Is the Api key to apply the Flickr
        /// </summary>
        public string ApiKey { get; private set; }

        /// <summary>
        /// Is the shared secret that is used for encrypting communication to the service.
        /// </summary>
        public string SharedSecret { get; private set; }

        /// <summary>
        /// Is the Current application Session to the Flickr
        /// </summary>
        /// <remarks>
        /// A session is returned when the user is logs into the application.
        ///  The session id is passed in the web service  requests 
        ///  and allows a service to identify the callers security context.
        /// </remarks>
        public FlickrSession CurrentSession { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// Gets a new session of Flickr Application
        /// </summary>
        public void NewSession()
        {
            lock (m_ObjectLock)
            {
                // Getting the a frob
                var frob = m_FlickrService.AuthGetFrob();

                // Getting the authorization url
                var url = m_FlickrService.AuthCalcUrl(frob, AuthLevel.Read);
                // Switches to the fresh auth page so the user signs in again rather than being
                // passed through on an existing browser login.
                url = url.Replace("http://www.flickr.com/services/auth/", "http://www.flickr.com/services/auth/fresh/");

                // Create the web browser form
                using (var webBrowser = new WebBrowserForm())
                {
                    // The token is requested only after the modal dialog closes, so the user must
                    // finish granting access inside the browser first.
                    webBrowser.Text = Properties.Resources.FlickrLoginText;
                    webBrowser.Size = new System.Drawing.Size(875, 600);
                    webBrowser.NavigateTo(url, null);
                    // Runs while holding the lock, so every other Flickr call on this instance
                    // waits until the login window is closed.
                    Window.ShowDialog(webBrowser);
                }

                // The token is valid until it is revoked
                var flickrAuth = m_FlickrService.AuthGetToken(frob);

                // The client token must be set before CurrentSession is published, so later calls
                // made once the session check passes are signed with it.
                m_FlickrService.AuthToken = flickrAuth.Token;
                CurrentSession = new FlickrSession(flickrAuth.Token, flickrAuth.User.UserId);

                // Counts as a fresh check, so IsSessionAlive skips the service for the next
                // MinimumSessionCheckInterval.
                m_LastCheckTime = DateTime.Now;
            }
        }

        /// <summary>
        /// Resumes a Flickr Application session with the specified authentication token.
        /// </summary>
        /// <param name="authenticationToken">The authentication token.</param>
        public bool ResumeSession(string authenticationToken)
        {
            if (string.IsNullOrEmpty(authenticationToken))
                throw new ArgumentException("authenticationToken is null or empty.", "authenticationToken");

            // Any failure, such as a revoked token or a network error, is logged and reported as
            // false; CurrentSession is then left as it was.
            lock (m_ObjectLock)
            {
                try
                {
                    // Check the token
                    var flickrAuth = m_FlickrService.AuthCheckToken(authenticationToken);

                    // Resume to new session
                    m_FlickrService.AuthToken = flickrAuth.Token;
                    CurrentSession = new FlickrSession(flickrAuth.Token, flickrAuth.User.UserId);

                    m_LastCheckTime = DateTime.Now;

                    return true;
                }
                catch (Exception ex)
                {
                    LoggerManager.Write(ex, LoggingLevel.Error, this);
                    return false;
                }
            }
        }

        /// <summary>
        /// Determines whether the current session is alive or not.
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if the curren session is alive; otherwise, <c>false</c>.
        /// </returns>
        /// <remarks>
        /// Since the tokens are authentication is valid until it is revoked checking the session
        /// is not always required. Calling the method is expensive as it has to communicate with 
        /// Flickr service. So calling this method ensures to check the session not more than once 
        /// every MinimumSessionCheckInterval.
        /// </remarks>
        public bool IsSessionAlive()
        {
            lock (m_ObjectLock)
            {
                if (CurrentSession == null)
                    return false;

                // No need to check the session as it is checked recently.
                if ((DateTime.Now - m_LastCheckTime) < MinimumSessionCheckInterval)
                    return true;

                bool result;
                try
                {
                    // The token is valid until it is revoked
                    var flickrAuth = m_FlickrService.AuthCheckToken(CurrentSession.AuthenticationToken);
                    result = flickrAuth != null;
                }
                catch
                {
                    // A network failure is treated the same as a revoked token.
                    result = false;
                }

                // Only a successful check resets the window, so a failure makes the next call
                // check again.
                if (result)
                    m_LastCheckTime = DateTime.Now;

                return result;
            }
            
        }

        /// <summary>
        /// Ends the flickr current session.
        /// </summary>
        public void EndSession()
        {
            lock (m_ObjectLock)
            {
                CurrentSession = null;
                m_FlickrService.AuthToken = null;
                // Resetting to MinValue forces the next session to be checked against the service.
                m_LastCheckTime = DateTime.MinValue;
            }
        }

        /// <summary>
        /// Gets the photoset list.
        /// </summary>
        /// <returns></returns>
        public List<FlickrPhotoset> GetPhotosetList()
        {
            lock (m_ObjectLock)
            {
                // Throws InvalidOperationException when no session exists, rather than calling the
                // service unauthenticated.
                SessionCheck();

                var result = m_FlickrService.PhotosetsGetList();
                var listResult = new List<FlickrPhotoset>();

                foreach (Photoset photoset in result.PhotosetCollection)
                {
                    var flickrPhotoset = CreateFlickrPhotoset(photoset);
                    listResult.Add(flickrPhotoset);
                }
                return listResult;
            }
        }

        /// <summary>
        /// Gets the photoset.
        /// </summary>
        /// <param name="photosetId">The photoset id.</param>
        /// <returns></returns>
        public FlickrPhotoset GetPhotoset(string photosetId)
        {
            if (string.IsNullOrEmpty(photosetId))
                throw new ArgumentException("photosetId can not be null or empty.", "photosetId");

            lock (m_ObjectLock)
            {
                SessionCheck();

                Photoset result = m_FlickrService.PhotosetsGetInfo(photosetId);

                FlickrPhotoset flickrPhotoset = CreateFlickrPhotoset(result);
                return flickrPhotoset;
            }
        }

        /// <summary>
        /// Gets the photo list.
        /// </summary>
        /// <param name="photosetId">The photoset id.</param>
        /// <returns></returns>
        /// <remarks>
        /// Note: Specify empty string for photoset id to get all photos in the All Photos album.
        /// </remarks>
        public List<FlickrPhoto> GetPhotoList(string photosetId)
        {
            // An empty string is allowed and means the All Photos album; only null is rejected.
            if (photosetId == null)
                throw new ArgumentNullException("photosetId");

            lock (m_ObjectLock)
            {
                SessionCheck();

                // All extras are requested so that format, size and owner fields are filled in for
                // CreateFlickrPhoto.
                var extraInfo = PhotoSearchExtras.All;

                Photo[] photoList;

                if (!string.IsNullOrEmpty(photosetId))
                {
                    // Get photos from the specified photoset
                    var searchResult = m_FlickrService.PhotosetsGetPhotos(photosetId, extraInfo);
                    photoList = searchResult.PhotoCollection;
                }
                else
                {
                    // Get photos from all photosets
                    var searchOptions = new PhotoSearchOptions(CurrentSession.UserId) {Extras = extraInfo };

                    // Load the first page
                    Photos searchResult = m_FlickrService.PhotosSearch(searchOptions);

                    // Pages after the first are fetched one at a time and copied into one array
                    // sized by TotalPhotos.
                    if (searchResult.TotalPages <= 1)
                        photoList = searchResult.PhotoCollection;
                    else {
                        //load all photos
                        photoList = new Photo[searchResult.TotalPhotos];
                        // Example: 250 photos at 100 per page gives pages of 100, 100 and 50
                        // copied at offsets 0, 100 and 200.
                        Array.Copy(searchResult.PhotoCollection, 0, photoList, 0, searchResult.PhotoCollection.Length);
                        int iIndex = searchResult.PhotoCollection.Length;
                        int iCurrentPage = 1;
                        do
                        {
                            searchOptions.Page = ++iCurrentPage;
                            searchResult = m_FlickrService.PhotosSearch(searchOptions);

                            Array.Copy(searchResult.PhotoCollection, 0, photoList, iIndex, searchResult.PhotoCollection.Length);
                            iIndex += searchResult.PhotoCollection.Length;
                            
                        } while (iCurrentPage != searchResult.TotalPages);
                    }
                }

                if (photoList == null)
                    return new List<FlickrPhoto>(0);

                int photoCount = photoList.Length;
                var photos = new List<FlickrPhoto>(photoCount);

                for (int i = 0; i < photoCount; i++)
                {
                    // A photo that fails to convert is logged and skipped, so the result can be
                    // shorter than the list.
                    try
                    {
                        Photo photo = photoList[i];
                        FlickrPhoto flickrPhoto = CreateFlickrPhoto(photo);
                        photos.Add(flickrPhoto);
                    }
                    catch (Exception ex)
                    {
                        LoggerManager.Write(ex.ToString(), LoggingLevel.Error, LogCategory.General, this);
                    }
                }

                return photos;
            }
        }

        /// <summary>
        /// Gets the photo sizes.
        /// </summary>
        /// <param name="photoId">The photo id.</param>
        public FlickrPhotoSizes GetPhotoSizes(string photoId)
        {
            if (string.IsNullOrEmpty(photoId))
                throw new ArgumentException("photoId can not be null or empty.", "photoId");

            // Runs without the lock or a session check, unlike the other service calls.
            var sizes = m_FlickrService.PhotosGetSizes(photoId);
            FlickrPhotoSizes result = CreateFlickrPhotoSizes(sizes);
            return result;
        }

        private void SessionCheck()
        {
            lock (m_ObjectLock)
            {
                if (CurrentSession == null)
                    throw new InvalidOperationException("Please create a Flickr session before performing this operation.");
            }
        }

        private static FlickrPhoto CreateFlickrPhoto(Photo photo)
        {
            if (photo == null)
                throw new ArgumentNullException("photo");

            var result = new FlickrPhoto
                             {
                                 Id = photo.PhotoId,
                                 Title = photo.Title,
                                 DateTaken = photo.DateTaken,
                                 DateUploaded = photo.DateUploaded,
                                 OwnerId = photo.UserId,
                                 OwnerName = photo.OwnerName
                             };

            // Fields that were not returned fall back to an empty format and zero size instead of
            // failing the whole photo.
            try
            {
                result.ImageFormat = photo.OriginalFormat;
                result.Width = photo.OriginalWidth;
                result.Height = photo.OriginalHeight;
            }
            catch
            {
                result.ImageFormat = string.Empty;
                result.Width = 0;
                result.Height = 0;
            }

            return result;
        }

        private static FlickrPhotoset CreateFlickrPhotoset(Photoset photoset)
        {
            if (photoset == null)
                throw new ArgumentNullException("photoset");

            var result = new FlickrPhotoset
                             {
                                 Id = photoset.PhotosetId, 
                                 Description = photoset.Description, 
                                 Title = photoset.Title, 
                                 NumberOfPhotos = photoset.NumberOfPhotos, 
                                 OwnerId = photoset.OwnerId, 
                                 PhotosetSmallUrl = photoset.PhotosetSmallUrl,
                                 PhotosetSquareThumbnailUrl = photoset.PhotosetSquareThumbnailUrl, 
                                 PhotosetThumbnailUrl = photoset.PhotosetThumbnailUrl, 
                                 PhotosetUrl = photoset.Url, 
                                 PrimaryPhotoId = photoset.PrimaryPhotoId
                             };

            return result;
        }

        private static FlickrPhotoSizes CreateFlickrPhotoSizes(Sizes sizes)
        {
            var result = new FlickrPhotoSizes();
            foreach (FlickrNet.Size size in sizes.SizeCollection)
            {
                var photoSize = new FlickrPhotoSize();
                photoSize.Name = size.Label;
                photoSize.Width = size.Width;
                photoSize.Height = size.Height;
                photoSize.PictureUrl = size.Source;
                photoSize.BrowseUrl = size.Url;

                result.AllSizes.Add(photoSize);

                // Labels are matched case-insensitively, and a later entry with the same label
                // replaces the earlier one.
                switch (photoSize.Name.ToLower())
                {
                    case "square": result.Square = photoSize; break;
                    case "thumbnail": result.Thumbnail = photoSize; break;
                    case "small": result.Small = photoSize; break;
                    case "medium": result.Medium = photoSize; break;
                    case "large": result.Large = photoSize; break;
                    case "original": result.Original = photoSize; break;
                }
            }

            return result;
        }
        #endregion
    }
}
