/*
 * Wraps a shared Picasa application object with sign-in, sign-out and album and photo queries, and
 * keeps the signed-in username and token in application settings. Every album or photo query first
 * runs SessionCheck. SessionCheck tries a live session, then a session resumed from the stored
 * username and token, and then an interactive login dialog. Query failures are logged and returned
 * as empty lists or null instead of being thrown. Saving or clearing the stored credentials writes
 * all three settings and saves them at once.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Inkjet.Picasa.Properties;
using Inkjet.Utilities;
using Inkjet.Diagnostics.Logging;

namespace Inkjet.Picasa
{
    internal class PicasaManager
    {
        #region Constructors

        #endregion

        #region Properties

        /// <summary>
        /// True when there is a current session or stored credentials. A live check replaces that
        /// answer only when a current session exists and the internet is reachable. For example,
        /// offline with a current session gives true, and with no session but PicasaConfigured set
        /// it gives true without any network call.
        /// </summary>
        public bool IsSessionConfigured
        {
            get
            {
                var sessionConfigured = m_PicasaApplication.CurrentSession != null || Settings.Default.PicasaConfigured;
                if (m_PicasaApplication.CurrentSession != null && InternetStatus.IsConnectedToInternetRequest())
                {
                    sessionConfigured = m_PicasaApplication.IsSessionAlive();
                }
                return sessionConfigured;
            }
        }

        public bool EnablePicasaBrowsing
        {
            get { return Settings.Default.PicasaEnabled; }
            // The setting is saved immediately, so the choice survives a restart without a later
            // Save call.
            set
            {
                Settings.Default.PicasaEnabled = value;
                Settings.Default.Save();
            }
        }

        #endregion

        #region Functions

        /// <summary>
        /// Returns true only when the login dialog closes with OK and nothing inside the try
        /// throws. On success, the current session is stored if the user asked to stay signed in.
        /// Otherwise any stored credentials are wiped, so ResumeSession will later skip them.
        /// </summary>
        public bool NewPicasaSession()
        {
            // Check Internet and report network status error
            if (!InternetUtility.EnsureInternetStatus())
            {
                return false;
            }

            bool signedIn;
            bool staySignedIn = false;
            try
            {
                using (var loginForm = new PicasaLoginForm())
                {
                    // Prefill order for the email field: stored username first, else the username
                    // of the current session.
                    if (Settings.Default.PicasaConfigured)
                    {
                        loginForm.Email=Settings.Default.PicasaUsername;
                    }
                    else if (m_PicasaApplication.CurrentSession != null)
                    {
                        loginForm.Email = m_PicasaApplication.CurrentSession.Username;
                    }
                    var dialogResult = Window.ShowDialog(loginForm);
                    if (dialogResult != DialogResult.OK)
                    {
                        return false;
                    }
                    signedIn = true;
                    staySignedIn = loginForm.StaySignedIn;
                }
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogLevel.Error, this);
                // Any exception from building or showing the dialog counts as a failed sign-in, so
                // the settings below are left unchanged.
                signedIn = false;
            }
            if (!signedIn)
            {
                return false;
            }
            if (staySignedIn)
            {
                // The session is read after the dialog has closed, so the stored token and
                // username come from whatever session is current at that point.
                var session = m_PicasaApplication.CurrentSession;
                SavePicasaConfiguration(session);
            }
            else
            {
                ClearPicasaConfiguration();
            }

            return true;
        }
        /// <summary>
        /// Stored credentials are cleared before logout is attempted, so they are gone even if
        /// Logout throws.
        /// </summary>
        public void EndPicasaSession()
        {
            // Clear previous session and log out form Picasa account
            ClearPicasaConfiguration();
            try
            {
                m_PicasaApplication.Logout();
            }
            catch(Exception ex)
            {
                LoggerManager.Write(ex, LogLevel.Error, this);
            }
        }

        /// <summary>
        /// Returns an empty list both when no session can be established and when the fetch throws,
        /// so callers cannot tell these cases from an account with no albums.
        /// </summary>
        public List<PicasaAlbum> GetAlbumList()
        {
            var sessionAlive = SessionCheck();
            if (!sessionAlive)
            {
                return new List<PicasaAlbum>();
            }
            try
            {
                return m_PicasaApplication.GetAlbumList();
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogLevel.Error, this);
                return new List<PicasaAlbum>();
            }
        }
        /// <summary>
        /// Returns null when no session is available or the lookup throws.
        /// </summary>
        public PicasaAlbum GetAlbum(string albumId)
        {
            // CAll proper refreshing method
            var sessionAlive = SessionCheck();
            if (!sessionAlive)
            {
                return null;
            }
            PicasaAlbum album = null;
            try
            {
                album = m_PicasaApplication.GetAlbum(albumId);
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogLevel.Error, this);
            }
            return album;
        }

        /// <summary>
        /// Returns an empty list on no session or on error, the same as GetAlbumList.
        /// </summary>
        public List<PicasaPhoto> GetPhotoList(string albumId)
        {
            var sessionAlive = SessionCheck();
            if (!sessionAlive)
            {
                return new List<PicasaPhoto>();
            }
            try
            {
                return m_PicasaApplication.GetPhotoList(albumId);
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogLevel.Error, this);
                return new List<PicasaPhoto>();
            }
        }
        public PicasaPhoto GetPhoto(string albumId, string photoId)
        {
            // CAll proper refreshing method
            var sessionAlive = SessionCheck();
            if (!sessionAlive)
            {
                return null;
            }
            try
            {
                return m_PicasaApplication.GetPhoto(albumId, photoId);
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogLevel.Error, this);
                return null;
            }
        }

        #region Utility

        private static void SavePicasaConfiguration(PicasaSession session)
        {
            Settings.Default.PicasaConfigured = true;
            Settings.Default.PicasaAuthToken = session.AuthenticationToken;
            Settings.Default.PicasaUsername = session.Username;
            Settings.Default.Save();
        }
        private static void ClearPicasaConfiguration()
        {
            Settings.Default.PicasaConfigured = false;
            Settings.Default.PicasaAuthToken = string.Empty;
            Settings.Default.PicasaUsername = string.Empty;
            Settings.Default.Save();
        }

        /// <summary>
        /// Steps run from cheapest to most intrusive. No network returns false at once; a live
        /// session is reused; then stored credentials are tried; only then is the login dialog
        /// shown. Because of the last step, each query method above may open a modal dialog.
        /// </summary>
        private bool SessionCheck()
        {
            if (!InternetUtility.EnsureInternetStatus())
            {
                return false;
            }
            if (m_PicasaApplication.IsSessionAlive())
            {
                return true;
            }
            var sessionAlive = ResumeSession();
            if (sessionAlive)
            {
                return true;
            }
            bool newSessionEstablished;
            try
            {
                newSessionEstablished = NewPicasaSession();
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogLevel.Error, this);
                // Smt. goes wrong
                newSessionEstablished = false;
                // Anything that escapes NewPicasaSession also wipes the stored credentials, so the
                // next check will not try to resume with them.
                ClearPicasaConfiguration();
            }
            return newSessionEstablished;
        }
        private bool ResumeSession()
        {
            // Without the PicasaConfigured flag, the stored username and token are ignored even if
            // present.
            if (!Settings.Default.PicasaConfigured)
            {                
                return false;
            }
            try
            {
                return m_PicasaApplication.ResumeSession(Settings.Default.PicasaUsername,
                                                         Settings.Default.PicasaAuthToken);
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogLevel.Error, this);
                return false;
            }
        }

        #endregion

        #endregion

        #region Fields

        /// <summary>
        /// Static and taken from PicasaApplication.Default, so every PicasaManager instance shares
        /// one session.
        /// </summary>
        private static readonly PicasaApplication m_PicasaApplication = PicasaApplication.Default;

        #endregion

    }
}
