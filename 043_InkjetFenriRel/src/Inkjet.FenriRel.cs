/*
 * Wraps the static OfotoApi calls in a stateful service that holds one login session plus a
 * region, language and country shared by every caller. A caller picks a region and language with
 * SwitchLocale, logs in to get a GallerySession, then calls the album, photo and upload methods.
 * Each of those methods first makes sure the request URL cache for the current language and
 * country is loaded. It then reads the session id under a lock and passes language, country and
 * that id to OfotoApi. Locale fields and the session are guarded by one lock object, while the
 * album and photo requests run outside it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Inkjet.FenriRel.Api;
using Inkjet.Diagnostics;
using Inkjet.Diagnostics.Logging;
using Inkjet.FenriRel.Properties;
using System.Threading;


namespace Inkjet.FenriRel
{
    public class FenriRelService
    {
        /// <summary>
        /// Lazily created backing field for Default; it stays null until Default is first read.
        /// </summary>
        private static FenriRelService m_Default;
        public static FenriRelService Default
        {
            get
            {
                // The first read builds the instance from application settings. The constructor
                // throws if the American source id setting is empty, so Default fails in that case
                // and retries on the next read.
                if (m_Default == null)
                {
                    m_Default = new FenriRelService(Settings.Default.FenriRelSourceIdUS, Settings.Default.FenriRelSourceIdEU);
                    m_Default.UploadSourceNameAmerica = Settings.Default.FenriRelUploadSourceNameUS;
                    m_Default.UploadSourceNameEurope = Settings.Default.FenriRelUploadSourceNameEU;
                }

                return m_Default;
            }
        }


        /// <summary>
        /// Single lock guarding ServiceLocale, Language, Country and CurrentSession across
        /// SwitchLocale, Login, Logout, IsSessionAlive, SessionCheck and UrlCacheCheck.
        /// </summary>
        private readonly object m_ObjectLock = new object();

        public FenriRelService(string sourceIdAmerica, string sourceIdEurope)
        {
            // Only the American id is required here. An empty European id is accepted, but a later
            // SwitchLocale to Europe then throws InvalidOperationException.
            if (String.IsNullOrEmpty(sourceIdAmerica))
                throw new ArgumentException("sourceIdAmerica is null or empty.");

            SourceIdAmerica = sourceIdAmerica;
            SourceIdEurope = sourceIdEurope;
            CurrentSession = null;
            // A new service starts in the Americas region with en-US and no session, so
            // SessionCheck rejects every data call until Login succeeds.
            ServiceLocale = GalleryServiceLocale.Americas;
            Language = "en";
            Country = "US";
        }

        public string SourceIdAmerica { get; private set; }
        public string SourceIdEurope { get; private set; }
        public string CurrentSourceId
        {
            get
            {
                // Any locale value other than Americas or Europe falls back to the American id.
                switch (ServiceLocale)
                {
                    case GalleryServiceLocale.Americas: return this.SourceIdAmerica;
                    case GalleryServiceLocale.Europe: return this.SourceIdEurope;
                    default: return this.SourceIdAmerica;
                }
            }
        }

        public string CurrentUploadSourceName
        {
            get
            {
                // Selects the upload source name the same way CurrentSourceId selects the id.
                // GetPhotoUploader refuses to run while the selected name is empty.
                switch (ServiceLocale)
                {
                    case GalleryServiceLocale.Americas: return this.UploadSourceNameAmerica;
                    case GalleryServiceLocale.Europe: return this.UploadSourceNameEurope;
                    default: return this.UploadSourceNameAmerica;
                }
            }
        }

        public string UploadSourceNameAmerica { get; set; }
        public string UploadSourceNameEurope { get; set; }

        public GallerySession CurrentSession { get; private set; }


        public GalleryServiceLocale ServiceLocale { get; private set; }
        
        public string Language { get; private set; }
        public string Country { get; private set; }

        public void SwitchLocale(GalleryServiceLocale serviceLocale, string language, string country)
        {
            if (String.IsNullOrEmpty(language))
                throw new ArgumentException("language is null or empty.", "language");

            if (String.IsNullOrEmpty(country))
                throw new ArgumentException("country is null or empty.", "country");

            lock(m_ObjectLock)
            {
                // Normalizes casing before any comparison. For example, ("DE", "at") becomes
                // ("de", "AT"), which then matches the de-AT pair allowed for Europe.
                language = language.ToLower();
                country = country.ToUpper();

                // This early exit compares the normalized input before VerifyLanguageCountry maps
                // it. An unsupported pair that maps to the current value therefore still goes
                // through verification and ends with no change.
                if (this.ServiceLocale == serviceLocale && Language == language && Country == country)
                    return;

                // Switching to a region whose source id is empty throws before any state changes.
                // The current locale and session stay intact.
                switch (serviceLocale)
                {
                    case GalleryServiceLocale.Americas:
                        if (String.IsNullOrEmpty(this.SourceIdAmerica))
                            throw new InvalidOperationException("SourceId for the target locale is invalid.");
                        break;
                    case GalleryServiceLocale.Europe:
                        if (String.IsNullOrEmpty(this.SourceIdEurope))
                            throw new InvalidOperationException("SourceId for the target locale is invalid.");
                        break;
                }

                // Captured before verification because VerifyLanguageCountry itself assigns
                // Language and Country when the URL cache lookup succeeds. Without these copies,
                // the change test below could not see that the pair moved.
                string previousLanguage = this.Language;
                string previousCountry = this.Country;

                VerifyLanguageCountry(serviceLocale, ref language, ref country);

                // If language and country are different from current value, it means we're switching locales.
                // In this case, CurrentSession should get invalidate.
                if (language != previousLanguage || country != previousCountry)
                {
                    this.Language = language;
                    this.Country = country;
                    this.CurrentSession = null;
                }

                // The region is updated even when language and country are unchanged, so the
                // session survives a region-only switch.
                this.ServiceLocale = serviceLocale;

            }
        }

        /// <summary>
        /// Maps the requested pair to one the region supports, then loads the URL cache for it.
        /// Americas accepts en-US, en-CA and fr-CA, and anything else becomes en-US. Europe accepts
        /// en-GB, de-DE, fr-FR, es-ES, it-IT, nl-NL and de-AT, and anything else becomes en-EU. For
        /// example, Americas with fr-FR becomes en-US.
        /// </summary>
        private void VerifyLanguageCountry(GalleryServiceLocale locale, ref string language, ref string country)
        {
            switch (locale)
            {
                case GalleryServiceLocale.Americas:
                    // Each nested if passes only when the pair differs from that entry. The reset
                    // to the default therefore runs only when no listed pair matches.
                    if (language != "en" || country != "US") // en-US
                        if (language != "en" || country != "CA") // en-CA
                            if (language != "fr" || country != "CA") // fr-CA
                            {
                                language = "en";
                                country = "US";
                            }
                    break;
                case GalleryServiceLocale.Europe:
                    if (language != "en" || country != "GB") // en-GB
                        if (language != "de" || country != "DE") // de-DE
                            if (language != "fr" || country != "FR") // fr-FR
                                if (language != "es" || country != "ES") // es-ES
                                    if (language != "it" || country != "IT") // it-IT
                                        if (language != "nl" || country != "NL") // nl-NL
                                            if (language != "de" || country != "AT") // de-AT
                                            {
                                                language = "en";
                                                country = "EU";
                                            }
                    break;
            }

            try
            {
                // On success the mapped pair is stored on the instance here, and the ref arguments
                // carry it back to SwitchLocale.
                RequestUrl url = RequestUrl.GetInstance(language, country);
                if (url != null && !url.Initialized)
                    url.RefreshUrlCache(this.SourceIdAmerica);

                this.Language = language;
                this.Country = country;
            }
            catch (GalleryLocaleNotSupportedException e)
            {
                LoggerManager.Write(e, LoggingLevel.Error, this);

                // On an unsupported-locale error, the fallback is chosen from ServiceLocale, which
                // SwitchLocale has not yet set to the target region. The fallback is returned
                // through the ref arguments only, and SwitchLocale stores it if it differs from
                // the previous pair.
                switch (ServiceLocale)
                {
                    case GalleryServiceLocale.Americas:
                        language = "en";
                        country = "US";
                        break;
                    case GalleryServiceLocale.Europe:
                        language = "en";
                        country = "EU";
                        break;
                    default:
                        language = "en";
                        country = "US";
                        break;
                }
            }
        }


        public void Login(String userId, String password)
        {
            if (String.IsNullOrEmpty(userId))
                throw new ArgumentException("userId can not be null or empty.", "userId");

            if (String.IsNullOrEmpty(password))
                throw new ArgumentException("password can not be null or empty.", "password");

            // First, clean up any unwanted cache information.
            UrlCacheCheck();

            // The URL cache check runs before taking the lock. The remote login then runs under
            // the lock, so a concurrent Logout or SwitchLocale waits until the new session is
            // stored.
            Monitor.Enter(m_ObjectLock);
            try
            {
                CurrentSession = OfotoApi.OfotoLogin(Language, Country, CurrentSourceId, userId, password);
            }
            finally
            {
                Monitor.Exit(m_ObjectLock);
            }
        }

        public bool IsSessionAlive()
        {
            Monitor.Enter(m_ObjectLock);
            try
            {
                if (CurrentSession == null)
                    return false;

                // The session counts as alive while the time since its last access is under its
                // timeout. For example, a last access at 10:00 with a 30 minute timeout gives true
                // at 10:20 and false at 10:31. Nothing is contacted remotely.
                return (System.DateTime.Now - CurrentSession.LastAccessTime.SysDateTime < CurrentSession.Timeout);
            }
            finally
            {
                Monitor.Exit(m_ObjectLock);
            }
        }

        public void Logout()
        {
            Monitor.Enter(m_ObjectLock);
            try
            {
                // With no session this returns without any remote call.
                if (CurrentSession == null)
                    return;

                // First, clean up any unwanted cache information.
                UrlCacheCheck();

                // Technically, even if logout fails remotely, we still need to invalidate local record.
                try
                {
                    OfotoApi.OfotoLogout(Language, Country, CurrentSession.SessionId);
                }
                catch (Exception e)
                {
                    LoggerManager.Write(e, LoggingLevel.Error, this);
                }

                // The session is cleared on every path that reaches a remote logout attempt, so
                // Login must be called again before any data method.
                CurrentSession = null;
            }
            finally
            {
                Monitor.Exit(m_ObjectLock);
            }
        }

        public AlbumSet GetAlbums()
        {
            UrlCacheCheck();
            // SessionCheck throws InvalidOperationException when nobody is logged in, before any
            // remote call.
            string sessionId = SessionCheck();

            try
            {
                AlbumSet result = OfotoApi.GetAlbums(Language, Country, sessionId);
                return result;
            }
            catch (GalleryInvalidSessionIdException)
            {
                // An invalid-session response from the server drops the local session so later
                // calls fail fast in SessionCheck. The exception is still passed to the caller.
                CurrentSession = null;
                throw;
            }
        }

        public Album GetAlbum(String albumId)
        {
            if (String.IsNullOrEmpty(albumId))
                throw new ArgumentException("albumId can not be null or empty.", "albumId");

            UrlCacheCheck();
            string sessionId = SessionCheck();
            Album result = OfotoApi.GetAlbum(Language, Country, sessionId, albumId);
            return result;
        }
        
        public string CreateAlbum(string albumName, string albumDescription, Date albumDate)
        {
            if (String.IsNullOrEmpty(albumName))
                throw new ArgumentException("albumName can not be null or empty.", "albumName");

            UrlCacheCheck();
            string sessionId = SessionCheck();
            string result = OfotoApi.CreateAlbum(Language, Country, sessionId , albumName, albumDescription, albumDate);
            return result;
        }

        public PhotoSet GetPhotos(String albumId, ImageSizeEnum imageSize)
        {
            if(String.IsNullOrEmpty(albumId))
                throw new ArgumentException("album can not be null or empty.", "albumId");

            UrlCacheCheck();
            string sessionId = SessionCheck();
            PhotoSet result = OfotoApi.GetPhotos(Language, Country, sessionId, albumId, imageSize);
            return result;
        }

        public PhotoSet GetPhotos(String albumId, Int32 width, Int32 height)
        {
            if (String.IsNullOrEmpty(albumId))
                throw new ArgumentException("album can not be null or empty.", "albumId");

            // Explicit pixel dimensions must both be at least 1. Zero or negative values throw
            // before the URL cache check or session lookup.
            if (width <= 0)
                throw new ArgumentException("width must be a positive number.", "width");

            if (height <= 0)
                throw new ArgumentException("height must be a positive number.", "height");

            UrlCacheCheck();
            string sessionId = SessionCheck();
            PhotoSet result = OfotoApi.GetPhotos(Language, Country, sessionId, albumId, width, height);
            return result;
        }

        public Photo GetPhoto(String photoId, ImageSizeEnum imageSize)
        {
            if(String.IsNullOrEmpty(photoId))
                throw new ArgumentException("photoId can not be null or empty.", "photoId");

            UrlCacheCheck();
            string sessionId = SessionCheck();
            Photo result = OfotoApi.GetPhoto(Language, Country, sessionId, photoId, imageSize);
            return result;
        }

        public Photo GetPhoto(string photoId, Int32 width, Int32 height)
        {
            if (String.IsNullOrEmpty(photoId))
                throw new ArgumentException("photoId can not be null or empty.", "photoId");

            if (width <= 0)
                throw new ArgumentException("width must be a positive number.", "width");

            if (height <= 0)
                throw new ArgumentException("height must be a positive number.", "height");

            UrlCacheCheck();
            string sessionId = SessionCheck();
            Photo result = OfotoApi.GetPhoto(Language, Country, sessionId, photoId, width, height);
            return result;
        }

        public FenriRelUploader GetPhotoUploader(string filePath, string collectionId, string collectionName, string caption, Api.DateTime captureDate, bool tagFavorite)
        {
            // The upload source name for the current region is checked before the session. A
            // missing name therefore fails even when the user is logged in.
            if (String.IsNullOrEmpty(this.CurrentUploadSourceName))
                throw new InvalidOperationException("Corresponding UploadSourceName must be set before starting an uploading.");

            UrlCacheCheck();
            string sessionId = SessionCheck();
            // The request is built from the current language, country, session id and upload
            // source name. The returned FenriRelUploader wraps that request.
            UploadRequest request = OfotoApi.ConstructUploadRequest(Language, Country, sessionId, this.CurrentUploadSourceName, collectionId, collectionName, caption, captureDate, tagFavorite, filePath);
            FenriRelUploader uploader = new FenriRelUploader(request);
            return uploader;
        }

        public bool CheckPhotoExistance(string photoId)
        {
            if (String.IsNullOrEmpty(photoId))
                throw new ArgumentException("photoId can not be null or empty.", "photoId");

            UrlCacheCheck();
            string sessionId = SessionCheck();
            PhotoStatusSet results = OfotoApi.GetPhotoStatus(Language, Country, sessionId, new String[] { photoId });
            // A missing or empty status list is treated as the photo not existing rather than as
            // an error.
            if (results == null || results.PhotoStatuses == null || results.PhotoStatuses.Length == 0)
                return false;

            // Only the first status is read, and only the exact text "success" counts as existing.
            return results.PhotoStatuses[0].Status == "success";
        }

        public bool[] CheckPhotosExistance(List<string> photoIds)
        {
            if (photoIds == null)
                throw new ArgumentNullException("photoIds");

            // An empty list returns an empty array without contacting the server or requiring a
            // login.
            if (photoIds.Count == 0)
                return new bool[0];

            UrlCacheCheck();
            string sessionId = SessionCheck();
            // Every flag starts false, so IDs that get no status entry report as not existing.
            bool[] existancesFlags = new bool[photoIds.Count];
            
            PhotoStatusSet results = OfotoApi.GetPhotoStatus(Language, Country, sessionId, photoIds);
            if(results != null && results.PhotoStatuses != null)
            {
                foreach (PhotoStatus photoStatus in results.PhotoStatuses)
                {
                    // Each status is matched back to its input slot by PhotoId, so the server may
                    // return statuses in any order. If an ID appears twice in the input, only its
                    // first position is set. For example, with inputs [a, b, c] and only c
                    // reported as success, the result is [false, false, true].
                    int index = photoIds.IndexOf(photoStatus.PhotoId);
                    existancesFlags[index] = (photoStatus.Status == "success");
                }
            }

            return existancesFlags;
        }

        public string CopyPhoto(string photoId, string targetCollectionId)
        {
            if (String.IsNullOrEmpty(photoId))
                throw new ArgumentException("photoId can not be null or empty.", "photoId");

            UrlCacheCheck();
            string sessionId = SessionCheck();
            PhotoStatusSet result = OfotoApi.CopyPhotos(Language, Country, sessionId, new String[] { photoId }, targetCollectionId);
            // With no status entries the copy yields null. Otherwise the first status's PhotoId is
            // returned as the copied photo's id.
            if (result.PhotoStatuses == null || result.PhotoStatuses.Length == 0)
                return null;

            return result.PhotoStatuses[0].PhotoId;
        }

        public void RearrangePhoto(string collectionId, List<String> sortedPhotoIds)
        {
            if (String.IsNullOrEmpty(collectionId))
                throw new ArgumentException("collectionId can not be null or empty.", "collectionId");

            if (sortedPhotoIds == null)
                throw new ArgumentNullException("sortedPhotoIds");

            UrlCacheCheck();
            string sessionId = SessionCheck();
            // The ordered ID list is passed through unchanged, so its order is the arrangement
            // sent for the collection.
            OfotoApi.RearrangePhotos(Language, Country, sessionId, collectionId, sortedPhotoIds);
        }

        /// <summary>
        /// Reads the session id under the lock and returns a copy, so the caller's remote request
        /// keeps using that id even if another thread logs out or switches locale meanwhile.
        /// </summary>
        private string SessionCheck()
        {
            string sessionId;
            Monitor.Enter(m_ObjectLock);
            try
            {
                if (CurrentSession == null)
                    throw new InvalidOperationException("Please log in to FenriRel before performing this operation.");

                sessionId = CurrentSession.SessionId;
            }
            finally
            {
                Monitor.Exit(m_ObjectLock);
            }

            return sessionId;
        }

        /// <summary>
        /// Loads the request URL cache for the current language and country if it is not yet
        /// initialized, always refreshing with SourceIdAmerica. Any exception is logged and
        /// swallowed, so callers go ahead with their request even if the refresh failed.
        /// </summary>
        private void UrlCacheCheck()
        {
            Monitor.Enter(m_ObjectLock);
            try
            {
                try
                {
                    RequestUrl url = RequestUrl.GetInstance(Language, Country);
                    if (url != null && !url.Initialized)
                        url.RefreshUrlCache(this.SourceIdAmerica);
                }
                catch (Exception e) 
                {
                    LoggerManager.Write(e, LoggingLevel.Error, this);
                }
            }
            finally
            {
                Monitor.Exit(m_ObjectLock);
            }
        }
    }
}
