/*
 * Connects the UI to the shared FacebookApplication.Default session and keeps the user id, access
 * token and a configured flag in user settings so a session can be restored later. Every album or
 * photo request first passes SessionCheck, which tries, in order, internet access, the live
 * session, a session resumed from settings and an interactive login. Failures are logged and
 * turned into empty lists or null. Instances hold no state of their own; all state lives in the
 * static application object and the settings.
 */
using System;
using System.Collections.Generic;
using Facebook;
using Inkjet.Diagnostics.Logging;
using Inkjet.Utilities;
using Settings = Inkjet.Facebook.Properties.Settings;

namespace Inkjet.Facebook
{
    internal class FacebookManager
    {
        public bool IsSessionConfigured
        {
            get
            {
                // A stored configured flag counts as configured without any network call; when a
                // session is in memory and the internet is reachable, the live check replaces the
                // result. Example: session present and offline gives true; session present,
                // online, last check over 30 minutes ago and token rejected gives false.
                bool retVal = (FacebookApplication.CurrentSession != null || Settings.Default.FacebookConfigured);

                if (FacebookApplication.CurrentSession != null && InternetStatus.IsConnectedToInternetRequest())
                {
                    retVal = FacebookApplication.IsSessionAlive();
                }

                return retVal;
            }
        }
        public bool EnableFacebookBrowsing
        {
            get { return Settings.Default.FacebookEnabled; }
            set
            {
                Settings.Default.FacebookEnabled = value;
                Settings.Default.Save();
            }
        }

        public bool NewFacebookSession()
        {
            // May prompt the user to retry while offline; returns false once the user does not
            // choose retry.
            if (!InternetUtility.EnsureInternetStatus())
            {
                return false;
            }

            bool retVal;
            try
            {
                retVal = FacebookApplication.NewSession();
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogLevel.FatalError, this);
                retVal = false;
            }

            if (!retVal)
            {
                return false;
            }

            // NewSession has set CurrentSession by now; the sessions it creates have
            // SessionExpires false, so the token and user id get stored for ResumeSession.
            FacebookSession session = FacebookApplication.CurrentSession;
            if (!session.SessionExpires)
            {
                SaveFacebookConfiguration(session);
            }
            else
            {
                ClearFacebookConfiguration();
            }

            return true;
        }
        public void EndFacebookSession()
        {
            // Settings are cleared first, so even if ending the in-memory session throws,
            // ResumeSession finds no configuration to restore.
            ClearFacebookConfiguration();

            try
            {
                FacebookApplication.EndSession();
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogLevel.FatalError, this);
            }
        }

        public List<Album> GetAlbumList()
        {
            bool availableSession = SessionCheck();
            if (!availableSession)
            {
                return new List<Album>();
            }

            try
            {
                return FacebookApplication.GetAlbumList();
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogLevel.FatalError, this);
                return new List<Album>();
            }
        }

        public List<Photo> GetPhotoList(string albumId)
        {
            bool availableSession = SessionCheck();
            if (!availableSession)
            {
                return new List<Photo>();
            }

            try
            {
                return FacebookApplication.GetPhotoList(albumId);
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogLevel.FatalError, this);
                return new List<Photo>();
            }
        }

        public Photo GetPhoto(string albumId, string photoId)
        {
            bool availableSession = SessionCheck();
            if (!availableSession)
            {
                return null;
            }

            try
            {
                Photo photo = FacebookApplication.GetPhoto(photoId);
                return photo;
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogLevel.FatalError, this);
                return null;
            }
        }

        #region Private
        /// <summary>
        /// Read once at type initialisation; FacebookApplication.Default builds the application
        /// from the app id and secret settings and rejects empty values.
        /// </summary>
        private static readonly FacebookApplication FacebookApplication = FacebookApplication.Default;

        private static void SaveFacebookConfiguration(FacebookSession session)
        {
            Settings.Default.FacebookConfigured = true;
            Settings.Default.FacebookAccessToken = session.AccessToken;
            Settings.Default.FacebookUserId = session.UserId;
            Settings.Default.Save();
        }
        private static void ClearFacebookConfiguration()
        {
            Settings.Default.FacebookConfigured = false;
            Settings.Default.FacebookAccessToken = string.Empty;
            Settings.Default.FacebookUserId = string.Empty;
            Settings.Default.Save();
        }
        private bool SessionCheck()
        {
            if (!InternetUtility.EnsureInternetStatus())
            {
                return false;
            }

            // Answers from the 30-minute check cache when it can, so repeated calls within that
            // time make no request.
            if (FacebookApplication.IsSessionAlive())
            {
                return true;
            }

            bool retVal = ResumeSession();
            if (retVal)
            {
                return true;
            }

            try
            {
                // Interactive login is the last resort; if it throws, the stored configuration is
                // cleared so later checks do not resume the saved token.
                retVal = NewFacebookSession();
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogLevel.FatalError, this);
                retVal = false;
                ClearFacebookConfiguration();
            }

            return retVal;
        }
        private bool ResumeSession()
        {
            if (!Settings.Default.FacebookConfigured)
            {
                return false;
            }

            // The stored id and token are rebuilt into a session, which ResumeSession verifies
            // against Facebook before making it current.
            FacebookSession session = new FacebookSession(Settings.Default.FacebookUserId,
                                                          Settings.Default.FacebookAccessToken,
                                                          false);

            try
            {
                return FacebookApplication.ResumeSession(session);
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogLevel.FatalError, this);
                return false;
            }
        }
        #endregion
    }
}
