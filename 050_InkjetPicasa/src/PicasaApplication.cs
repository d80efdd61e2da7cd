/*
 * Holds one authenticated Picasa web-albums connection and turns its feeds into PicasaAlbum and
 * PicasaPhoto objects. Login and ResumeSession first prove a token on a throwaway PicasaService,
 * then install it on the shared m_PicasaService and set CurrentSession; Logout clears both. Album
 * and photo queries throw unless a session exists, and every stateful call serializes on
 * m_ObjectLock. After a successful check, IsSessionAlive trusts the session for 30 minutes before
 * it queries again. GetAlbum and GetPhoto refetch the whole list and choose by case-insensitive
 * id.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using Google.GData.Photos;
using Google.GData.Extensions.MediaRss;
using Google.GData.Client;
using Inkjet.Configuration;

namespace Inkjet.Picasa
{
    public class PicasaApplication
    {
        private static PicasaApplication m_Default;
        /// <summary>
        /// Built lazily on first access from three configured strings joined by single spaces, with
        /// spaces stripped from the product name, e.g. "A", "B" and "Home Center" give "A B
        /// HomeCenter".
        /// </summary>
        public static PicasaApplication Default
        {
            get
            {
                if (m_Default == null)
                {
                    var appName = ProductConfigService.Instance.GetStringValue("BrandName", "Velneto") + " "
                        + ProductConfigService.Instance.GetStringValue("AiO", "AiO") + " " 
                        + ProductConfigService.Instance.GetStringValue("ProductName", "HomeCenter").Replace(" ", "");
                    m_Default = new PicasaApplication(appName);
                }
                return m_Default;
            }
        }
        #region Field
        /// <summary>
        /// Long-lived service used for every data query; only Login, ResumeSession and Logout
        /// change its token.
        /// </summary>
        private readonly PicasaService m_PicasaService;
        private readonly string m_ApplicationName;
        /// <summary>
        /// Guards CurrentSession, the shared service's token and m_LastCheckTime.
        /// </summary>
        private readonly object m_ObjectLock = new object();
        // Minimum duration required to check for session alive
        private static readonly TimeSpan MinimumSessionCheckInterval = new TimeSpan(0, 30, 0);
        /// <summary>
        /// Time of the last successful login, resume or liveness query; MinValue after Logout.
        /// </summary>
        private DateTime m_LastCheckTime = DateTime.MinValue;
        /// <summary>
        /// Photo timestamps are milliseconds after this base, e.g. 86400000 becomes 2 January 1970.
        /// </summary>
        private static readonly DateTime PhotoTimeStampBase = new DateTime(1970, 1, 1);
        #endregion

        #region Constructor
        /// <summary>
        /// Throws for a null or empty name, and starts with no session, so data calls throw until
        /// Login or ResumeSession succeeds.
        /// </summary>
        public PicasaApplication(string applicationName)
        {
            if (string.IsNullOrEmpty(applicationName))
            {               
                throw new ArgumentException("applicationName can not be null or empty.", "applicationName");
            }

            m_ApplicationName = applicationName;
            m_PicasaService = new PicasaService(applicationName);

            // no current session
            CurrentSession = null ;         
        }
        #endregion

        #region Property
        public PicasaSession CurrentSession { get; private set; }
        #endregion

        #region Public Method
        /// <summary>
        /// Login without a captcha; the captcha arguments are passed as null and ignored.
        /// </summary>
        public void Login(string username, string password)
        {            
            Login(username, password, null, null);
        }

        /// <summary>
        /// Login by using username, password, captchaToken and captchaAnswer.
        /// </summary>
        /// <param name="username">login username</param>
        /// <param name="password">login password</param>
        /// <param name="captchaToken">captcha token. ignore it when it is null or empty.</param>
        /// <param name="captchaAnswer">captcha answer. ignore it when it is null or empty.</param>
        /// <exception cref="CaptchaRequiredException">captcha is required to login.</exception>
        /// <exception cref="InvalidCredentialsException">username or password is wrong</exception>
        public void Login(string username, string password, string captchaToken, string captchaAnswer)
        {
            lock (m_ObjectLock)
            {                 
                // A fresh service is used so that a failed attempt leaves m_PicasaService and
                // CurrentSession unchanged.
                var service = new PicasaService(m_ApplicationName);
                service.setUserCredentials(username, password);

                string authenticationToken;
                try
                {
                    // The captcha is sent only when both token and answer are non-empty; either
                    // one alone is ignored.
                    if ((!string.IsNullOrEmpty(captchaToken)) && (!string.IsNullOrEmpty(captchaAnswer)))
                    {
                        var reqFactory = (GDataGAuthRequestFactory)service.RequestFactory;
                        reqFactory.CaptchaAnswer = captchaAnswer;
                        reqFactory.CaptchaToken = captchaToken;
                    }

                    authenticationToken = service.QueryAuthenticationToken();
                }
                catch (Google.GData.Client.CaptchaRequiredException ce)
                {
                    throw new CaptchaRequiredException(ce.Token, ce.Url, ce);
                }
                catch (Google.GData.Client.InvalidCredentialsException ie)
                {
                    throw new InvalidCredentialsException(ie);
                }

                // The shared service and session are replaced only after a token has been
                // obtained.
                m_PicasaService.SetAuthenticationToken(authenticationToken);

                CurrentSession = new PicasaSession(authenticationToken, username);
                // Restarts the liveness window, so IsSessionAlive answers true without a query for
                // the next 30 minutes.
                m_LastCheckTime = DateTime.Now;
            }
        }

        /// <summary>
        /// Accepts a stored token only if an album-feed query with it succeeds on a fresh service.
        /// Empty arguments throw before the lock is taken.
        /// </summary>
        public bool ResumeSession(string username, string authenticationToken)
        {
            if (string.IsNullOrEmpty(username))
            {
                throw new ArgumentException("userName can not be null or empty.", "username");
            }

            if (string.IsNullOrEmpty(authenticationToken))
            {
                throw new ArgumentException("authenticationToken can not be null or empty.", "authenticationToken");
            }

            lock (m_ObjectLock)
            {                
                // Test whether the existing authentication token is is valid.
                var service = new PicasaService(m_ApplicationName);
                service.SetAuthenticationToken(authenticationToken);

                try 
                {
                    var query = new AlbumQuery();
                    string url = PicasaQuery.CreatePicasaUri(username);
                    query.Uri = new Uri(url);
                    service.Query(query);
                }
                catch
                {
                    // Any failure, network or authentication, counts as an invalid token and
                    // leaves the current session untouched.
                    return false;
                }

                // Override the current session object.
                m_PicasaService.SetAuthenticationToken(authenticationToken);

                CurrentSession = new PicasaSession(authenticationToken, username);
                m_LastCheckTime = DateTime.Now;
                return true;
            }
        }

        /// <summary>
        /// Afterwards data calls throw InvalidOperationException and IsSessionAlive returns false.
        /// </summary>
        public void Logout()
        {
            lock (m_ObjectLock)
            {
                m_PicasaService.SetAuthenticationToken(string.Empty);
                CurrentSession = null;

                m_LastCheckTime = DateTime.MinValue;
            }
        }

        /// <summary>
        /// Example: last check at 10:00, so a call at 10:20 returns true with no network traffic,
        /// while a call at 10:31 queries the album feed. A failed query returns false but keeps
        /// CurrentSession and the old time, so the next call queries again.
        /// </summary>
        public bool IsSessionAlive()
        {
            lock (m_ObjectLock)
            {                                                          
                if( CurrentSession == null)
                {
                    return false;
                }
                if( (DateTime.Now - m_LastCheckTime) < MinimumSessionCheckInterval)
                {
                    return true;
                }

                bool sessionAlive = true;
                try
                {
                    var query = new AlbumQuery();
                    string url = PicasaQuery.CreatePicasaUri(CurrentSession.Username);
                    query.Uri = new Uri(url);
                    m_PicasaService.Query(query);
                }

                catch
                {
                    sessionAlive = false;
                }
                if( sessionAlive)
                {
                    // Only a success moves the window forward.
                    m_LastCheckTime = DateTime.Now;
                }
                return sessionAlive;              
            }
        }

        /// <summary>
        /// Throws InvalidOperationException without a session; each feed entry is cast to
        /// PicasaEntry and converted by CreatePicasaAlbum.
        /// </summary>
        public List<PicasaAlbum> GetAlbumList()
        {
            lock (m_ObjectLock)
            {
                SessionCheck();

                // Create the query object.
                var query = new AlbumQuery();
                query.Uri = new Uri(PicasaQuery.CreatePicasaUri(CurrentSession.Username));

                var albumList = new List<PicasaAlbum>();
                var feed = m_PicasaService.Query(query);

                // Loop through the response.
                foreach (AtomEntry albumEntry in feed.Entries)
                {
                    var photoAlbumEntry = (PicasaEntry)albumEntry;
                    var PicasaAlbum = CreatePicasaAlbum(photoAlbumEntry);
                    albumList.Add(PicasaAlbum);
                }

                return albumList;
            }
        }

        /// <summary>
        /// Throws for an empty id and returns null when no album matches; every call fetches the
        /// full album list.
        /// </summary>
        public PicasaAlbum GetAlbum(string albumId)
        {
            if (string.IsNullOrEmpty(albumId))
            {
                throw new ArgumentException("albumId can not be null or empty.", "albumId");
            }

            var albums = GetAlbumList();
            foreach (var album in albums)
            {
                if (string.Compare(album.Id, albumId, true) == 0)
                {
                    return album;
                }
            }
            return null;
        }

        /// <summary>
        /// Queries the album's photo feed and fills each photo's ThumbnailUrls map, keyed by
        /// thumbnail size.
        /// </summary>
        public List<PicasaPhoto> GetPhotoList(string albumId)
        {
            if (string.IsNullOrEmpty(albumId))
            {
                throw new ArgumentException("albumId can not be null or empty.", "albumId");
            }

            lock (m_ObjectLock)
            {
                SessionCheck();
           
                string url = PicasaQuery.CreatePicasaUri(CurrentSession.Username, albumId);
                var photoQuery = CreatePhotoQuery(url);
                var feed = m_PicasaService.Query(photoQuery);

                var photoList = new List<PicasaPhoto>();
                foreach (AtomEntry item in feed.Entries)
                {
                    var photoEntry = (PicasaEntry)item;
                    var photo = CreatePicasaPhoto(photoEntry);

                    foreach (var thumbnail in photoEntry.Media.Thumbnails)
                    {
                        int width;
                        int height;

                        // An unparsable dimension stays 0, and thumbnails with equal sizes
                        // overwrite each other in the map.
                        int.TryParse(thumbnail.Width, out width);
                        int.TryParse(thumbnail.Height, out height);
                        photo.ThumbnailUrls[new Size(width, height)] = thumbnail.Url;
                    }

                    photoList.Add(photo);
                }
                return photoList;
            }
        }

        /// <summary>
        /// Returns null when no photo matches; every call fetches the album's full photo list.
        /// </summary>
        public PicasaPhoto GetPhoto(string albumId, string photoId)
        {
            if (string.IsNullOrEmpty(albumId))
            {
                throw new ArgumentException("albumId can not be null or empty.", "albumId");
            }

            if (string.IsNullOrEmpty(photoId))
            {
                throw new ArgumentException("photoId can not be null or empty.", "photoId");
            }

            var photos = GetPhotoList(albumId);
            foreach (var photo in photos)
            {
                if (string.Compare(photo.Id, photoId, true) == 0)
                {
                    return photo;
                }
            }
            return null;
        }

        #endregion

        #region Private Method
        /// <summary>
        /// Re-entering the lock here is allowed because .NET monitors are reentrant, and every
        /// caller already holds it.
        /// </summary>
        private void SessionCheck()
        {
            lock (m_ObjectLock)
            {
                // user does not login yet
                if (CurrentSession == null)
                {
                    throw new InvalidOperationException("Please create a Picasa session before performing this operation.");
                }
            }
        }

        private PhotoQuery CreatePhotoQuery(string url)
        {
            var query = new PhotoQuery();
            query.Uri = new Uri(url);
            // Asks the feed for thumbnails at the two listed sizes; the extra parameter is passed
            // on unchanged.
            query.Thumbsize = "288,1024";
            query.ExtraParameters = "imgmax=d";
            return query;
        }

        private PicasaAlbum CreatePicasaAlbum(PicasaEntry albumEntry)
        {
            var albumAccessor = new AlbumAccessor(albumEntry);
            var PicasaAlbum = new PicasaAlbum()
            {
                Id = albumAccessor.Id,
                Title = albumAccessor.AlbumTitle,
                Author = albumAccessor.AlbumAuthor,
                AuthorNickname = albumAccessor.AlbumAuthorNickname,
                Summary = albumAccessor.AlbumSummary,
                BytesUsed = albumAccessor.BytesUsed,
                Location = albumAccessor.Location,
                Longitude = albumAccessor.Longitude,
                Latitude = albumAccessor.Latitude,
                NumPhotos = albumAccessor.NumPhotos,
                NumPhotosRemaining = albumAccessor.NumPhotosRemaining,

            };

            // Matched case-insensitively; any value other than "private" becomes Public.
            switch (albumAccessor.Access.ToLower())
            {
                case "public":
                    PicasaAlbum.Access = PicasaAlbum.AccessLevel.Public;
                    break;

                case "private":
                    PicasaAlbum.Access = PicasaAlbum.AccessLevel.Private;
                    break;

                default:
                    PicasaAlbum.Access = PicasaAlbum.AccessLevel.Public;
                    break;
            }        

            // The cover is the first thumbnail's URL, or an empty string when there are none.
            PicasaAlbum.CoverUrl = (albumEntry.Media.Thumbnails.Count == 0) ? string.Empty : albumEntry.Media.Thumbnails[0].Url;

            return PicasaAlbum;

        }

        /// <summary>
        /// Throws ArgumentNullException for a null entry, converts the millisecond timestamp
        /// against PhotoTimeStampBase, and leaves ThumbnailUrls for GetPhotoList to fill.
        /// </summary>
        private PicasaPhoto CreatePicasaPhoto(PicasaEntry photoEntry)
        {
            if (photoEntry == null)
            {
                throw new ArgumentNullException("photoEntry");
            }
            var photoAccessor = new PhotoAccessor(photoEntry);
            var picasaPhoto = new PicasaPhoto()
            {
                Id = photoAccessor.Id,
                AlbumId = photoAccessor.AlbumId,
                Title = photoAccessor.PhotoTitle,
                Summary = photoAccessor.PhotoSummary,
                Width = photoAccessor.Width,
                Height = photoAccessor.Height,
                Rotation = photoAccessor.Rotation,
                Timestamp = PhotoTimeStampBase.AddMilliseconds(photoAccessor.Timestamp),
                Size = photoAccessor.Size,
                Longitude = photoAccessor.Longitude,
                Latitude = photoAccessor.Latitude,
                Url = photoEntry.Media.Content.Url,
               

            };
            return picasaPhoto;
        }
        #endregion
    }
}
