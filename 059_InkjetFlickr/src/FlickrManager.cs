/*
 * Wraps the shared FlickrApplication instance with the session handling and error policy the UI
 * needs: every call is logged and swallowed rather than thrown, so callers get false, null or an
 * empty list on failure. A login is persisted in application settings as a configured flag plus
 * the session's authentication token, and cleared again on removal. Each data getter first runs
 * SessionCheck, which tries, in order, the internet connection, the live session, the saved token
 * and finally a brand-new session. The static field means all FlickrManager instances share one
 * session.
 */
using System.Collections.Generic;

namespace Inkjet.Flickr
{
    internal class FlickrManager
    {
        /// <summary>
        /// Static, so every FlickrManager instance works against the same application object and
        /// session.
        /// </summary>
        private static readonly FlickrApplication m_FlickrApplication = FlickrApplication.Default;

        /// <summary>
        /// Gets a value indicating whether a Flickr session has been configured.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if a Flickr session has been configured; otherwise, <c>false</c>.
        /// </value>
        public bool IsSessionConfigured
        {
            get
            {
                // Either a live in-memory session or the persisted flag counts as configured, so a
                // saved login reads as configured even before any session object exists.
                var isSessionConfigured = m_FlickrApplication.CurrentSession != null || Properties.Settings.Default.FlickrConfigured;

                // If there is an active current session, determine if the session is dead or not.
                if (m_FlickrApplication.CurrentSession != null && Utilities.InternetStatus.IsConnectedToInternetRequest())
                    isSessionConfigured = m_FlickrApplication.IsSessionAlive();

                return isSessionConfigured;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether Flickr browsing is enabled or disabled.
        /// </summary>
        /// <value>
        /// <c>true</c> if Flickr browsing is enabled; otherwise, <c>false</c>.
        /// </value>
        public bool EnableFlickrBrowsing
        {
            get
            {
                return Properties.Settings.Default.FlickrEnabled;
            }

            set
            {
                // Persisted immediately, so the choice survives a restart without a separate save
                // call.
                Properties.Settings.Default.FlickrEnabled = value;
                Properties.Settings.Default.Save();
            }
        }

        /// <summary>
        /// Called only after a successful NewSession, so the stored token is the one ResumeSession
        /// will later replay.
        /// </summary>
        private static void SaveFlickrConfiguration(FlickrSession session)
        {
            Properties.Settings.Default.FlickrConfigured = true;
            Properties.Settings.Default.FlickrAuthToken = session.AuthenticationToken;
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Resets both stored values, which makes ResumeSession return false until a new session is
        /// saved.
        /// </summary>
        private static void ClearFlickrConfiguration()
        {
            Properties.Settings.Default.FlickrConfigured = false;
            Properties.Settings.Default.FlickrAuthToken = string.Empty;
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Establishes the Flickr session.
        /// </summary>
        /// <returns></returns>
        public bool NewFlickrSession()
        {
            // Returns false when offline and the user declines to retry, before any session work
            // or settings change.
            if (!InternetUtility.EnsureInternetStatus())
                return false;

            var result = false;
            try
            {
                m_FlickrApplication.NewSession();
                result = true;
            }
            catch (System.Exception ex)
            {
                Diagnostics.Logging.LoggerManager.Write(ex, Diagnostics.Logging.LogCategory.Error, this);
                // Swallow exception.
            }

            // Settings are only written when NewSession completed without throwing, so a failed
            // login leaves any earlier stored token untouched.
            if (!result)
                return false;

            var session = m_FlickrApplication.CurrentSession;
            SaveFlickrConfiguration(session);
            return true;
        }

        /// <summary>
        /// Ends the current Flickr session.
        /// </summary>
        public void EndFlickrSession()
        {
            // Cleared before ending the session, so the stored login is gone even if EndSession
            // throws.
            ClearFlickrConfiguration();
            try
            {
                m_FlickrApplication.EndSession();
            }
            catch (System.Exception ex)
            {
                Diagnostics.Logging.LoggerManager.Write(ex, Diagnostics.Logging.LogCategory.Error, this);
                // Swallow exception.
            }
        }

        public List<FlickrPhotoset> GetPhotoSetList()
        {
            // Returns an empty list, not null, when no session can be obtained.
            if (!SessionCheck())
                return new List<FlickrPhotoset>();

            List<FlickrPhotoset> result;
            try
            {
                result = m_FlickrApplication.GetPhotosetList();

                // A pseudo-entry is put at index 0, so a successful result always has at least one
                // element, even when the account has no photosets.
                var fakePhotoset = new FlickrPhotoset
                {
                    Id = "#AllPhotos#",
                    Title = Properties.Resources.AllPhotosNodeText
                };
                result.Insert(0, fakePhotoset);
            }
            catch (System.Exception ex)
            {
                Diagnostics.Logging.LoggerManager.Write(ex, Diagnostics.Logging.LogCategory.Error, this);
                // On any failure, including from the insert above, callers receive an empty list
                // rather than a partial one.
                result = new List<FlickrPhotoset>();
            }

            return result;
        }

        public FlickrPhotoset GetPhotoSet(string photoSetId)
        {
            // Null both when no session can be obtained and when the lookup throws.
            if (!SessionCheck())
                return null;

            FlickrPhotoset result = null;
            try
            {
                result = m_FlickrApplication.GetPhotoset(photoSetId);
            }
            catch (System.Exception ex)
            {
                Diagnostics.Logging.LoggerManager.Write(ex, Diagnostics.Logging.LogCategory.Error, this);
            }

            return result;
        }

        public List<FlickrPhoto> GetPhotos(string photoSetId)
        {
            // Unlike the exception path below, a failed session check yields null, so callers must
            // handle both null and an empty list.
            if (!SessionCheck())
                return null;

            try
            {
                // A null set id is passed on as an empty string.
                return m_FlickrApplication.GetPhotoList(photoSetId ?? string.Empty);
            }
            catch (System.Exception ex)
            {
                Diagnostics.Logging.LoggerManager.Write(ex, Diagnostics.Logging.LogCategory.Error, this);
                return new List<FlickrPhoto>();
            }
        }

        public FlickrPhotoSizes GetPhotoSizes(string photoId)
        {
            // Null both for a failed session check and for a lookup that throws.
            if (!SessionCheck())
                return null;

            FlickrPhotoSizes result = null;
            try
            {
                result = m_FlickrApplication.GetPhotoSizes(photoId);
            }
            catch (System.Exception ex)
            {
                Diagnostics.Logging.LoggerManager.Write(ex, Diagnostics.Logging.LogCategory.Error, this);
            }

            return result;
        }

        /// <summary>
        /// Tries the cheapest route first: online check, existing live session, saved token, then a
        /// full new session; the first that succeeds returns true.
        /// </summary>
        private bool SessionCheck()
        {
            if (!InternetUtility.EnsureInternetStatus())
                return false;

            if (m_FlickrApplication.IsSessionAlive())
                return true;

            var result = ResumeSession();
            if (result)
                return true;

            try
            {
                // NewFlickrSession checks the connection again and persists the new token on
                // success.
                return NewFlickrSession();
            }
            catch (System.Exception ex)
            {
                Diagnostics.Logging.LoggerManager.Write(ex, Diagnostics.Logging.LogCategory.Error, this);
                // An exception here also drops the saved login, so the next check will not try to
                // resume with it.
                ClearFlickrConfiguration();
                return false;
            }
        }

        private bool ResumeSession()
        {
            // Without the persisted flag there is no token worth trying, so no resume call is
            // made.
            if (!Properties.Settings.Default.FlickrConfigured)
                return false;

            try
            {
                return m_FlickrApplication.ResumeSession(Properties.Settings.Default.FlickrAuthToken);
            }
            catch (System.Exception ex)
            {
                Diagnostics.Logging.LoggerManager.Write(ex, Diagnostics.Logging.LogCategory.Error, this);
                return false;
            }
        }
    }
}
