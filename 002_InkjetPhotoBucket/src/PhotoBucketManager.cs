/*
 * Coordinates Photobucket sign-in on top of the shared PhotoBucketApplication instance, keeping
 * the session token, secret, username, subdomain and home URL in application settings so that a
 * later run can resume the session. Every album and photo query first runs SessionCheck. That
 * check moves step by step from a connectivity prompt, to the cached live session, to the saved
 * token, to the login dialog, and the query then calls PhotoBucketApplication with fullPath set to
 * true. Query failures are logged as warnings rather than thrown, so callers get null, or an empty
 * list for photo lists.
 */
namespace Inkjet.PhotoBucket
{
    #region using directives
    using System;
    using System.Windows.Forms;
    using Inkjet.Core;
    using Inkjet.Core.Media;
    using Inkjet.Diagnostics.Logging;
    using Inkjet.Localization;
    using Inkjet.Utilities;

    #endregion

    internal class PhotoBucketManager
    {
        #region private members

        /// <summary>
        /// Static, so every manager instance shares the single default application and therefore
        /// one current session and one cached validation time.
        /// </summary>
        static readonly PhotoBucketApplication m_PhotoBucketApplication = PhotoBucketApplication.Default;

        #endregion

        #region public members
        /// <summary>
        /// Gets a value indicating whether a Photobucket session has been resumed.
        /// </summary>
        public bool IsSessionConfigured
        {
            get
            {
                // Starts as true when a session is held in memory or the settings record a saved
                // sign-in, even if that saved token has not been validated in this run.
                bool isSessionConfigured =
                    (m_PhotoBucketApplication.CurrentSession != null) || Properties.Settings.Default.PhotoBucketConfigured;

                // Only an in-memory session is rechecked, and only when online. IsSessionAlive
                // answers true without a server call if it validated within the last 30 minutes;
                // otherwise this getter waits on a network request.
                if (m_PhotoBucketApplication.CurrentSession != null && InternetStatus.IsConnectedToInternetRequest())
                {
                    isSessionConfigured = m_PhotoBucketApplication.IsSessionAlive();
                }

                return isSessionConfigured;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether Photobucket should be made available in the open dialog box.
        /// </summary>
        public bool EnablePhotoBucketBrowsing
        {
            get
            {
                return Properties.Settings.Default.PhotoBucketEnabled;
            }

            set
            {
                // The setter persists the value at once rather than waiting for a later Save.
                Properties.Settings.Default.PhotoBucketEnabled = value;
                Properties.Settings.Default.Save();
            }
        }
        #endregion

        /// <summary>
        /// Creates a Photobucket session.
        /// </summary>
        /// <returns>A value indicating whether user login has succeeded or not.</returns>
        public bool NewPhotoBucketSession()
        {
            // Username used to prefill the login form. The saved settings take precedence over the
            // in-memory session, and with neither the form opens with no username.
            string initUserId = null;

            // try resume from setting first
            if (Properties.Settings.Default.PhotoBucketConfigured)
            {
                initUserId = Properties.Settings.Default.PhotoBucketUsername;
            }
            else
            {
                // then from current
                if (m_PhotoBucketApplication.CurrentSession != null)
                {
                    initUserId = m_PhotoBucketApplication.CurrentSession.Username;
                }
            }

            // The password is never prefilled, and the keep-signed-in option starts checked.
            return NewPhotoBucketSession(initUserId, null, true);
        }

        /// <summary>
        /// Ends the Photobucket session.
        /// </summary>
        public void EndPhotoBucketSession()
        {
            // Saved credentials are cleared first, so they are gone even if ending the in-memory
            // session fails; that failure is only logged.
            ClearPhotoBucketConfiguration();

            try
            {
                m_PhotoBucketApplication.EndSession();
            }
            catch (Exception err)
            {
                LoggerManager.Write(err, Severity.Warning, this);
            }
        }

        /// <summary>
        /// Retrieves a Photobucket album.
        /// </summary>
        /// <param name="albumPath">The path to the album.</param>
        /// <returns>The album at the specified path.</returns>
        public PhotoBucketAlbum GetAlbum(string albumPath)
        {
            // Log on
            bool isUserLogOnSuccess = SessionCheck();
            if (!isUserLogOnSuccess)
            {
                return null;
            }

            PhotoBucketAlbum album = null;
            try
            {
                // Passing true marks albumPath as a full path, so PhotoBucketApplication drops
                // everything up to and including the first slash: "user/albums/trip" becomes
                // "albums/trip", and a path with no slash becomes empty.
                album = m_PhotoBucketApplication.GetAlbum(albumPath, true);
            }
            catch (Exception err)
            {
                LoggerManager.Write(err, Severity.Warning, this);
            }

            return album;
        }

        /// <summary>
        /// Retrieves the base Photobucket album (root).
        /// </summary>
        /// <returns>The Photobucket base album.</returns>
        public PhotoBucketAlbum GetBaseAlbum()
        {
            // Log on
            bool isUserLogOnSuccess = SessionCheck();
            if (!isUserLogOnSuccess)
            {
                return null;
            }

            PhotoBucketAlbum album = null;
            try
            {
                // Any exception from the web request is logged and turns into a null result for
                // the caller.
                album = m_PhotoBucketApplication.GetBaseAlbum();
            }
            catch (Exception err)
            {
                LoggerManager.Write(err, Severity.Warning, this);
            }

            return album;
        }

        /// <summary>
        /// Retrieves all Photobucket photos from an album.
        /// </summary>
        /// <param name="albumPath">The path to the target album.</param>
        /// <returns>All Photobucket photos from a properly specified album.</returns>
        public System.Collections.Generic.List<PhotoBucketPhoto> GetPhotoList(string albumPath)
        {
            // Log on
            bool isUserLogOnSuccess = SessionCheck();
            if (!isUserLogOnSuccess)
            {
                // Callers never get null from this method: a failed sign-in, like a failed request
                // below, yields an empty list.
                return new System.Collections.Generic.List<PhotoBucketPhoto>();
            }

            try
            {
                // Obtain from Photobucket web service
                System.Collections.Generic.List<PhotoBucketPhoto> photos = m_PhotoBucketApplication.GetPhotoList(albumPath, true);

                // Returns a new list holding the same photo objects, so callers can change the
                // list without touching the one the application built.
                return new System.Collections.Generic.List<PhotoBucketPhoto>(photos);
            }
            catch (Exception err)
            {
                LoggerManager.Write(err, Severity.Warning, this);
            }

            return new System.Collections.Generic.List<PhotoBucketPhoto>();
        }

        /// <summary>
        /// Retrieves a Photobucket photo by its name.
        /// </summary>
        /// <param name="albumPath">The path to the target album containing the photo.</param>
        /// <param name="photoName">The name of the target photo.</param>
        /// <returns>A Photobucket photo.</returns>
        public PhotoBucketPhoto GetPhoto(string albumPath, string photoName)
        {
            // Log on
            bool isUserLogOnSuccess = SessionCheck();
            if (!isUserLogOnSuccess)
            {
                return null;
            }

            try
            {
                // Returns null when no media item in the album matches the name under a
                // case-sensitive, culture-aware compare, and also when the matching item is not an
                // image.
                PhotoBucketPhoto photo = m_PhotoBucketApplication.GetPhoto(albumPath, true, photoName);

                return photo;
            }
            catch (Exception err)
            {
                LoggerManager.Write(err, Severity.Warning, this);
                return null;
            }
        }

        #region private helper methods

        /// <summary>
        /// Writes all five session fields plus the configured flag and saves them; ResumeSession
        /// and IsSessionConfigured later read these back. session must not be null.
        /// </summary>
        static void SavePhotoBucketConfiguration(PhotoBucketSession session)
        {
            Properties.Settings.Default.PhotoBucketConfigured = true;
            Properties.Settings.Default.PhotoBucketToken = session.Token;
            Properties.Settings.Default.PhotoBucketTokenSecret = session.TokenSecret;
            Properties.Settings.Default.PhotoBucketUsername = session.Username;
            Properties.Settings.Default.PhotoBucketSubDomain = session.SubDomain;
            Properties.Settings.Default.PhotoBucketUserHomeUrl = session.UserHomeUrl;
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Resets the flag and every stored session field to empty and saves, so ResumeSession
        /// reports false until a new sign-in is kept.
        /// </summary>
        static void ClearPhotoBucketConfiguration()
        {
            Properties.Settings.Default.PhotoBucketConfigured = false;
            Properties.Settings.Default.PhotoBucketToken = string.Empty;
            Properties.Settings.Default.PhotoBucketTokenSecret = string.Empty;
            Properties.Settings.Default.PhotoBucketUsername = string.Empty;
            Properties.Settings.Default.PhotoBucketSubDomain = string.Empty;
            Properties.Settings.Default.PhotoBucketUserHomeUrl = string.Empty;
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Stops at the first step that succeeds: connectivity (the user may cancel), the in-memory
        /// session, the saved token, and finally the interactive login dialog.
        /// </summary>
        bool SessionCheck()
        {
            // Check internet status first
            if (!InternetUtility.EnsureInternetStatus())
            {
                return false;
            }

            // Check current live session first
            if (m_PhotoBucketApplication.IsSessionAlive())
            {
                // Cheap in the common case, since a session validated within the last 30 minutes
                // is accepted without a server round trip.
                return true;
            }

            // Attempt to resume session
            string savedUserName;
            // savedUserName comes back as the stored username, or empty when nothing was saved,
            // and prefills the login form if resuming fails.
            bool resumeSucceed = ResumeSession(out savedUserName);

            if (resumeSucceed)
            {
                return true;
            }

            // Create new session as a last resort
            bool newSucceed;
            try
            {
                newSucceed = NewPhotoBucketSession(savedUserName, null, true);
            }
            catch (Exception err)
            {
                // A failure while showing the login form also wipes the saved sign-in, so the next
                // check does not try the same stored token again.
                LoggerManager.Write(err, Severity.Warning, this);
                newSucceed = false;

                // clear
                ClearPhotoBucketConfiguration();
            }

            return newSucceed;
        }

        /// <summary>
        /// Builds a session from the stored settings and asks the application to validate it. A new
        /// object is built on each call, so the application's same-instance shortcut never applies
        /// and the token is always validated with the server.
        /// </summary>
        bool ResumeSession(out string savedUserId)
        {
            // check if properly signed
            if (!Properties.Settings.Default.PhotoBucketConfigured)
            {
                savedUserId = string.Empty;
                return false;
            }

            // log on
            PhotoBucketSession session = new PhotoBucketSession(
                Properties.Settings.Default.PhotoBucketToken,
                Properties.Settings.Default.PhotoBucketTokenSecret,
                Properties.Settings.Default.PhotoBucketUsername,
                Properties.Settings.Default.PhotoBucketSubDomain,
                Properties.Settings.Default.PhotoBucketUserHomeUrl);
            // Assigned before the server call so the caller still gets the username for the login
            // form when validation fails or throws.
            savedUserId = Properties.Settings.Default.PhotoBucketUsername;
            try
            {
                bool resumeSucceed = m_PhotoBucketApplication.ResumeSession(session);

                return resumeSucceed;
            }
            catch (Exception err)
            {
                LoggerManager.Write(err, Severity.Warning, this);
                return false;
            }
        }

        /// <summary>
        /// Shows the login dialog prefilled with the given values. Returns false when offline and
        /// the user cancels the retry prompt, or when the dialog is not closed with OK.
        /// </summary>
        bool NewPhotoBucketSession(string initUserId, string initPassword, bool keepSignedIn)
        {
            // Check internet status first
            if (!InternetUtility.EnsureInternetStatus())
            {
                return false;
            }

            try
            {
                // pass args to login form and show it
                string username = initUserId;
                string password = initPassword;
                using (var loginForm = new PhotoBucketLoginForm())
                {
                    loginForm.Username = username;
                    loginForm.Password = password;
                    loginForm.KeepSignedIn = keepSignedIn;

                    // show as dialog
                    DialogResult result = Window.ShowDialog(loginForm);
                    // Any result other than OK, including closing the dialog, counts as a failed
                    // sign-in and leaves the stored sign-in unchanged.
                    if (result != DialogResult.OK)
                    {
                        return false;
                    }

                    // store result
                    keepSignedIn = loginForm.KeepSignedIn;

                    // save session
                    if (keepSignedIn)
                    {
                        // Reads whatever session the application holds once the dialog has
                        // returned OK, and stores it so the next run can resume it without showing
                        // the dialog.
                        PhotoBucketSession session = m_PhotoBucketApplication.CurrentSession;
                        SavePhotoBucketConfiguration(session);
                    }
                    else
                    {
                        // Unchecking keep-signed-in removes any previously saved token, so only
                        // the in-memory session remains for this run.
                        ClearPhotoBucketConfiguration();
                    }

                    return true;
                }
            }
            finally
            {
                // Runs on every exit path, including cancel and exceptions.
                Properties.Settings.Default.Save();
            }
        }
        #endregion
    }
}
