using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Inkjet.Core.Media;
using Inkjet.Diagnostics.Logging;
using Inkjet.Utilities;
using Facebook;
using Inkjet.Localization;
using Inkjet.Core;
using CommonControls.Forms;

namespace Inkjet.Facebook
{
    /// <summary>
    /// This class represents a Facebook session that has been authenticated with a user. It keeps track
    /// of the user id and the access token for the session.
    /// </summary>
    public class FacebookSession
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FacebookSession"/> class.
        /// </summary>
        /// <param name="userId">The user id.</param>
        /// <param name="accessToken">The access token.</param>
        /// <param name="sessionExpires">if set to <c>true</c>, the session expires.</param>
        /// <exception cref="ArgumentException">
        /// userId can not be null or empty
        /// or
        /// accessToken can not be null or empty.
        /// </exception>
        public FacebookSession(string userId, string accessToken, bool sessionExpires)
        {
            if (string.IsNullOrEmpty(userId))
            {
                throw new ArgumentException("userId can not be null or empty.", "userId");
            }

            if (string.IsNullOrEmpty(accessToken))
            {
                throw new ArgumentException("accessToken can not be null or empty.", "accessToken");
            }

            // The constructor guarantees that UserId and AccessToken are never null or empty on an
            // instance.
            this.UserId = userId;
            this.AccessToken = accessToken;
            this.SessionExpires = sessionExpires;
        }

        /// <summary>
        /// Gets the user identifier.
        /// </summary>
        /// <value>The user identifier.</value>
        public string UserId { get; private set; }

        /// <summary>
        /// Gets the access token.
        /// </summary>
        /// <value>The access token.</value>
        public string AccessToken { get; private set; }

        /// <summary>
        /// Gets a value indicating whether session expires.
        /// </summary>
        /// <value><c>true</c> if the session expires; otherwise, <c>false</c>.</value>
        public bool SessionExpires { get; private set; }
    }

    /// <summary>
    /// This class represents a Facebook applications. It handles authentication and session
    /// management and provides access to Facebook methods. Applications are defined by the
    /// application id and it's application secret.
    /// </summary>
    public sealed class FacebookApplication
    {
        #region semi-singleton implementation

        /// <summary>
        /// Is checked if current session is alive before each FacebookClient request and the re-checked after
        /// the this timespan has passed since the last check.
        /// </summary>
        private static readonly TimeSpan MinimumSessionCheckInterval = new TimeSpan(0, 30, 0);

        /// <summary>
        /// Holds the permissions needed to access all the features in this assembly.
        /// </summary>
        private static readonly string[] m_RequiredPermissions = new string[] { "user_photos" };

        /// <summary>
        /// Holds the default Facebook app for the application.
        /// </summary>
        private static FacebookApplication m_Default;

        /// <summary>
        /// Gets the default Facebook app for the application.
        /// </summary>
        /// <value>The default Facebook app for the application.</value>
        /// <exception cref="InvalidOperationException">Thrown if application has not been defined in a settings file.</exception>
        public static FacebookApplication Default
        {
            get
            {
                // The instance is created lazily without taking a lock. The FacebookApplication
                // constructor throws ArgumentException if either setting is null or empty.
                if (m_Default == null)
                {
                    m_Default = new FacebookApplication(
                        Inkjet.Facebook.Properties.Settings.Default.FacebookAppId,
                        Inkjet.Facebook.Properties.Settings.Default.FacebookAppSecret);
                }

                return m_Default;
            }
        }

        #endregion

        /// <summary>
        /// Holds the facebook app.
        /// </summary>
        private readonly string m_ApplicationId;
        
        /// <summary>
        /// Holds the Facebook app secret.
        /// </summary>
        private readonly string m_ApplicationSecret;

        /// <summary>
        /// Holds the current session.
        /// </summary>
        private FacebookSession m_CurrentSession;

        /// <summary>
        /// Holds the client used to communicate with the Facebook services.
        /// </summary>
        private readonly FacebookClient m_Client = new FacebookClient();

        /// <summary>
        /// Object for ensuring that access to this instance is synchronized.
        /// </summary>
        private readonly object m_ObjectLock = new object();

        /// <summary>
        /// Holds the last time the current session was checked by a request to Facebook.
        /// </summary>
        private DateTime m_LastCheckTime = DateTime.MinValue;

        /// <summary>
        /// Initializes a new instance of the <see cref="FacebookApplication"/> class.
        /// </summary>
        /// <param name="applicationId">The application's id.</param>
        /// <param name="applicationSecret">The application's secret.</param>
        /// <exception cref="ArgumentException">applicationId can not be null or empty
        /// or
        /// applicationSecret can not be null or empty.</exception>
        public FacebookApplication(string applicationId, string applicationSecret)
        {
            if (string.IsNullOrEmpty(applicationId))
            {
                throw new ArgumentException("applicationId can not be null or empty.", "applicationId");
            }

            if (string.IsNullOrEmpty(applicationSecret))
            {
                throw new ArgumentException("applicationSecret can not be null or empty.", "applicationSecret");
            }

            m_ApplicationId = applicationId;
            m_ApplicationSecret = applicationSecret;
        }

        /// <summary>
        /// Gets the Facebook app id for this application.
        /// </summary>
        /// <value>The Facebook app id for this application.</value>
        public string ApplicationId
        {
            get { return m_ApplicationId; }
        }

        /// <summary>
        /// Gets the Facebook app secret for this application.
        /// </summary>
        /// <value>The Facebook app secret for this application.</value>
        public string ApplicationSecret
        {
            get { return m_ApplicationSecret; }
        }

        /// <summary>
        /// Gets the current sesssion.
        /// </summary>
        /// <value>The current sesssion.</value>
        public FacebookSession CurrentSession
        {
            get
            {
                lock (m_ObjectLock)
                {
                    return m_CurrentSession;
                }
            }
        }

        /// <summary>
        /// New the session.
        /// </summary>
        /// <returns><c>true</c> if login successful; <c>false</c> otherwise.</returns>
        public bool NewSession()
        {
            // The lock is held while the modal login dialog is open, so any other call on this
            // instance waits until the dialog closes.
            lock (m_ObjectLock)
            {
                try
                {
                    // Setup the client and scopes.
                    FacebookLoginDialog dialog = new FacebookLoginDialog(m_ApplicationId, m_RequiredPermissions, false);

                    // Show the dialog.
                    Window.ShowDialog(dialog);

                    // Get the oath result.
                    if (dialog.FacebookOAuthResult == null)
                    {
                        return false;
                    }

                    // Verify.
                    if (!dialog.FacebookOAuthResult.IsSuccess)
                    {
                        string message = string.Format("Facebook login failed. Reason: {0} Description: {1}", dialog.FacebookOAuthResult.ErrorReason, dialog.FacebookOAuthResult.ErrorDescription);
                        LoggerManager.Write(message, LogLevel.Error, LogCategory.Critical, this);
                        return false;
                    }

                    // Set access token.
                    m_Client.AccessToken = dialog.FacebookOAuthResult.AccessToken;

                    // Get the current user id.
                    string userId = this.GetCurrentUserId();

                    // Create session.
                    FacebookSession session = new FacebookSession(userId, dialog.FacebookOAuthResult.AccessToken, false);

                    // Set member.
                    m_CurrentSession = session;

                    // Set timestamp.
                    m_LastCheckTime = DateTime.Now;

                    return true;
                }
                catch (Exception ex)
                {
                    LoggerManager.Write(ex, LogLevel.Error, this);

                    return false;
                }
            }
        }

        /// <summary>
        /// Resumes the session.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <returns><c>true</c> if the session could be resumed; <c>false</c> otherwise.</returns>
        public bool ResumeSession(FacebookSession session)
        {
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }

            lock (m_ObjectLock)
            {
                // The session is probed before any state changes. A dead session leaves the
                // current session, the token and the timestamp untouched.
                if (!this.IsSessionAlive(session))
                {
                    return false;
                }

                m_CurrentSession = session;

                m_Client.AccessToken = session.AccessToken;

                m_LastCheckTime = DateTime.Now;
            
                return true;
            }
        }

        /// <summary>
        /// Determines whether the specified session is alive.
        /// </summary>
        /// <returns><c>true</c> if the session is alive; otherwise, <c>false</c>.</returns>
        public bool IsSessionAlive()
        {
            lock (m_ObjectLock)
            {
                if (this.CurrentSession == null)
                {
                    return false;
                }

                // If the session was checked within the last 30 minutes, it is considered alive.
                if (DateTime.Now - m_LastCheckTime < MinimumSessionCheckInterval)
                {
                    return true;
                }

                // Perform check.
                bool isAlive = this.IsSessionAlive(this.CurrentSession);

                // Set timestamp if session is alive.
                if (isAlive)
                {
                    // The timestamp is refreshed only on success, so a failed check is retried on
                    // the next call instead of being cached.
                    m_LastCheckTime = DateTime.Now;
                }

                return isAlive;
            }
        }

        /// <summary>
        /// Determines whether the specified session is alive.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <returns><c>true</c> if the specified session is alive; otherwise, <c>false</c>.</returns>
        public bool IsSessionAlive(FacebookSession session)
        {
            if (session == null)
            {
                return false;
            }

            lock (m_ObjectLock)
            {
                // Cache original access token.
                string originalAccessToken = m_Client.AccessToken;

                // Set the access token.
                m_Client.AccessToken = session.AccessToken;

                try
                {
                    // Get the current users id from the client.
                    string userId = this.GetCurrentUserId();

                    // The comparison ignores case. Any exception, such as a network error or an
                    // expired token, counts as not alive.
                    return string.Compare(userId, session.UserId, true) == 0;
                }
                catch (Exception ex)
                {
                    LoggerManager.Write(ex, LogLevel.Error, this);

                    // Session is not alive.
                    return false;
                }
                finally
                {
                    // Restore original access token.
                    m_Client.AccessToken = originalAccessToken;
                }
            }
        }

        /// <summary>
        /// Ends the session.
        /// </summary>
        public void EndSession()
        {
            // The session is cleared before the client is touched, so CurrentSession is null even
            // if resetting the token throws.
            lock (m_ObjectLock)
            {
                // Reset current session.
                m_CurrentSession = null;

                // Update client.
                try
                {
                    m_Client.AccessToken = null;
                }
                catch (Exception ex)
                {
                    LoggerManager.Write(ex, LogLevel.Error, this);
                }
            }
        }

        /// <summary>
        /// Gets an album from Facebook.
        /// </summary>
        /// <param name="albumId">The album id.</param>
        /// <returns>An album, or <c>null</c> if the album could not be found.</returns>
        public Album GetAlbum(string albumId)
        {
            lock (m_ObjectLock)
            {
                // Check params.
                if (string.IsNullOrEmpty(albumId))
                {
                    // Arguments are checked before the session, so a bad id throws
                    // ArgumentException even with no session.
                    throw new ArgumentException("albumId can not be null or empty.", "albumId");
                }

                // Check state.
                if (this.CurrentSession == null)
                {
                    throw new InvalidOperationException("A facebook session must be established before doing this operation.");
                }

                // Setup return value;
                Album album = null;

                // Any request or parse failure is logged and yields null, so callers cannot tell a
                // missing album from a network error.
                try
                {
                    // Construct path.
                    string requestPath = "/" + albumId;

                    // Get object.
                    JsonObject response = m_Client.Get(requestPath) as JsonObject;

                    // Verify.
                    if (response != null)
                    {
                        // Parse.
                        album = Album.FromJsonObject(response);
                    }
                }
                catch (Exception ex)
                {
                    LoggerManager.Write(ex, LogLevel.Error, this);

                    // Blank out return value;
                    album = null;
                }

                return album;
            }
        }

        /// <summary>
        /// Gets a photo from Facebook.
        /// </summary>
        /// <param name="photoId">The photo id.</param>
        /// <returns>A photo, or <c>null</c> if the photo could not be found.</returns>
        public Photo GetPhoto(string photoId)
        {
            lock (m_ObjectLock)
            {
                // Check params.
                if (string.IsNullOrEmpty(photoId))
                {
                    throw new ArgumentException("photoId can not be null or empty.", "photoId");
                }

                // Check state.
                if (this.CurrentSession == null)
                {
                    throw new InvalidOperationException("A facebook session must be established before doing this operation.");
                }

                // Setup return value;
                Photo photo = null;

                // Any request or parse failure is logged and yields null, so a missing photo and a
                // failed request look the same to callers.
                try
                {
                    // Construct path.
                    string requestPath = "/" + photoId;

                    // Get object.
                    JsonObject response = m_Client.Get(requestPath) as JsonObject;

                    // Verify.
                    if (response != null)
                    {
                        // Parse.
                        photo = Photo.FromJsonObject(response);
                    }
                }
                catch (Exception ex)
                {
                    LoggerManager.Write(ex, LogLevel.Error, this);

                    // Blank out return value;
                    photo = null;
                }

                return photo;
            }
        }

        /// <summary>
        /// Get list of albums for current session holder.
        /// </summary>
        /// <returns>The albums of the current user.</returns>
        public List<Album> GetAlbumList()
        {
            lock (m_ObjectLock)
            {
                // Check state.
                if (this.CurrentSession == null)
                {
                    throw new InvalidOperationException("A facebook session must be established before doing this operation.");
                }

                // Setup return value.
                List<Album> list = new List<Album>();

                try
                {
                    // Construct request.
                    string requestPath = "/me/albums";

                    // Request.
                    JsonObject response = m_Client.Get(requestPath) as JsonObject;
                    
                    // Verify.
                    if (response != null && response.ContainsKey("data"))
                    {
                        // Get data object.
                        object dataObject = response["data"];

                        // Check if a list or a single object is returned.
                        if (dataObject is JsonArray)
                        {
                            // List of albums.
                            JsonArray dataArray = (JsonArray)dataObject;

                            // Iterate.
                            foreach (JsonObject item in dataArray)
                            {
                                // Add.
                                Album album = Album.FromJsonObject(item);
                                list.Add(album);
                            }
                        }
                        else if (dataObject is JsonObject)
                        {
                            // A single object.
                            JsonObject item = (JsonObject)dataObject;

                            // Add.
                            Album album = Album.FromJsonObject(item);
                            list.Add(album);
                        }
                    }
                }
                catch (Exception ex)
                {
                    LoggerManager.Write(ex, LogLevel.Error, this);
                }

                return list;
            }
        }

        /// <summary>
        /// Gets the photo list.
        /// </summary>
        /// <param name="albumId">The album id.</param>
        /// <returns>The photos of the album.</returns>
        public List<Photo> GetPhotoList(string albumId)
        {
            lock (m_ObjectLock)
            {
                // Check params.
                if (string.IsNullOrEmpty(albumId))
                {
                    throw new ArgumentException("albumId can not be null or empty.", "albumId");
                }

                // Check state.
                if (this.CurrentSession == null)
                {
                    throw new InvalidOperationException("A facebook session must be established before doing this operation.");
                }

                // Setup return value.
                List<Photo> list = new List<Photo>();

                try
                {
                    // Construct request.
                    string requestPath = "/" + albumId + "/photos";

                    // Request.
                    JsonObject response = m_Client.Get(requestPath) as JsonObject;

                    // Verify.
                    if (response != null && response.ContainsKey("data"))
                    {
                        // Get data object.
                        object dataObject = response["data"];

                        // Check if a list or a single object is returned.
                        if (dataObject is JsonArray)
                        {
                            // List of photos.
                            JsonArray dataArray = (JsonArray)dataObject;

                            // Iterate.
                            foreach (JsonObject item in dataArray)
                            {
                                // Add.
                                Photo photo = Photo.FromJsonObject(item);
                                list.Add(photo);
                            }
                        }
                        else if (dataObject is JsonObject)
                        {
                            // A single object.
                            JsonObject item = (JsonObject)dataObject;

                            // Add.
                            Photo photo = Photo.FromJsonObject(item);
                            list.Add(photo);
                        }
                    }
                }
                catch (Exception ex)
                {
                    LoggerManager.Write(ex, LogLevel.Error, this);
                }

                return list;
            }
        }

        /// <summary>
        /// Gets the current user id using the enhance client.
        /// </summary>
        /// <returns>The current user id.</returns>
        private string GetCurrentUserId()
        {
            // Get current user from the Facebook client.
            JsonObject user = (JsonObject)m_Client.Get("/me");

            // Verify.
            if (user == null)
            {
                // An empty id makes NewSession fail when it creates the session. In IsSessionAlive
                // it compares unequal to any stored non-empty id.
                return string.Empty;
            }

            // Get user id.
            return (string)user["id"];
        }
    }

    /// <summary>
    /// Helpers for checking the internet connection.
    /// </summary>
    internal static class InternetUtility
    {
        /// <summary>
        /// Ensures the internet status.
        /// </summary>
        /// <returns><c>true</c> if internet is available; <c>false</c> otherwise.</returns>
        public static bool EnsureInternetStatus()
        {
            // This loops until a connection is found, or until the user picks anything other than
            // Retry. If no main form is registered, it keeps re-checking with no prompt and no
            // delay.
            while (!InternetStatus.IsConnectedToInternetRequest())
            {
                // Get main form.
                Control mainForm = ServiceLocator.Current.GetService<Control>("MainForm");

                // Verify.
                if (mainForm != null)
                {
                    // Ask user.
                    DialogResult result = DialogResult.None;
                    MethodInvoker dialogShower = delegate
                    {
                        result = MessageForm.Show(ProductResourceService.Instance.GetString("InternetConnectionUnavailable"), "<<ProductName>>", MessageBoxButtons.RetryCancel, MessageFormDefaultButton.Cancel);
                    };
                    // Invoke is synchronous and runs the dialog on the form's UI thread, so result
                    // is already set when it is tested below.
                    mainForm.Invoke(dialogShower);

                    if (result != DialogResult.Retry)
                    {
                        return false;
                    }
                }
            }

            return true;
        }
    }
}
