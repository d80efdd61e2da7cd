using System;
using System.Collections.Generic;
using Inkjet.Core.Media;
using Inkjet.FenriRel.Api;
using Inkjet.FenriRel.Properties;
using Inkjet.Diagnostics.Logging;
using Settings=Inkjet.FenriRel.Properties.Settings;
using Image=Inkjet.Core.Media.Image;
using Inkjet.Utilities;
using System.Windows.Forms;
using Inkjet.Core;
using System.Runtime.InteropServices;
using Inkjet.Diagnostics;
using System.Drawing;
using System.Globalization;
using ShellLib;

namespace Inkjet.FenriRel
{
    internal class FenriRelManager
    {
        /// <summary>
        /// One shared instance, so the login state, the initialized flag and the progress-form map
        /// are global to the process.
        /// </summary>
        public static readonly FenriRelManager Instance = new FenriRelManager();
        private readonly FenriRelService m_FenriRelService;
        //Stats of the service
        private bool m_Initialized = false;
        //Current location of the login dialog
        private Point m_LoginDialogFormLocation;

        [DllImport("user32.dll", SetLastError = false)]
        public static extern IntPtr GetForegroundWindow();

        #region Properties
        /// <summary>Gets a message value indicating whether the current account is configured yet.</summary>
        public bool IsSessionConfigured
        {
            get
            {
                // Remembered credentials count as configured even when no session exists yet.
                bool isSessionAlive = (m_FenriRelService.CurrentSession != null) || Settings.Default.FenriRelConfigured;
                if (m_FenriRelService.CurrentSession != null)
                {
                    //If session not null do more here
                    //if InternetStatus not connected then leave isSessionAlive value as true (for offline mode)
                    if (InternetStatus.IsConnectedToInternetRequest())
                    {
                        //ony do session alive check if we are connected to internet
                        isSessionAlive = m_FenriRelService.IsSessionAlive();
                    }
                }
                return isSessionAlive;
            }
        }

        /// <summary>Gets or sets a value whether the Gallery browsing is enabled.</summary>
        public bool EnableGalleryBrowsing
        {
            get { return Settings.Default.FenriRelEnabled; }
            set
            {
                Settings.Default.FenriRelEnabled = value;
                Settings.Default.Save();
            }
        }

        /// <summary>Gets service locale to setup service url.</summary>
        public GalleryServiceLocale ServiceLocale
        {
            get {
                // The setting is stored as an int, so an out-of-range value is replaced by the
                // regional default and written back.
                GalleryServiceLocale locale = (GalleryServiceLocale)Settings.Default.FenriRelServiceLocale;
                bool isDefined = Enum.IsDefined(typeof(GalleryServiceLocale), locale);
                if (!isDefined)
                {
                    //Set a default locale
                    locale = GetDefaultLocale();
                    //Store default locale
                    ServiceLocale = locale;
                }
                return locale;
            }
            private set
            {
                Settings.Default.FenriRelServiceLocale = (int)value;
                Settings.Default.Save();
            }
        }

        /// <summary>Gets language for gallery operations.</summary>
        public string Language
        {
            get
            {
                string language = Settings.Default.FenriRelLanguage;
                // An empty setting is filled from the installed UI culture and saved on first
                // read.
                if (string.IsNullOrEmpty(language))
                {
                    //Set a default language
                    language = GetDefaultLanguage();
                    //Store default language
                    Language = language;
                }
                return language;
            }
            private set
            {
                Settings.Default.FenriRelLanguage = value;
                Settings.Default.Save();
            }
        }

        /// <summary>Gets country for gallery operation.</summary>
        public string Country
        {
            get
            {
                string country = Settings.Default.FenriRelCountry;
                // Empty is treated as unset; SwitchLocale relies on this to force a new default.
                if (string.IsNullOrEmpty(country))
                {
                    //Set a default country
                    country = GetDefaultCountry();
                    //Store default country
                    Country = country;
                }
                return country;
            }
            private set { 
                Settings.Default.FenriRelCountry = value;
                Settings.Default.Save();
            }
        }

        /// <summary>Gets or sets location of the login dialog.</summary>
        public Point LoginDialogFormLocation
        {
            get { return m_LoginDialogFormLocation; }
            set
            {
                if (m_LoginDialogFormLocation == value)
                {
                    return;
                }
                m_LoginDialogFormLocation = value;
            }
        }
        #endregion  


        #region Constructors
        /// <summary>
        /// Private constructor for singleton implementation.
        /// </summary>
        private FenriRelManager()
        {
            m_FenriRelService = FenriRelService.Default;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Logins account to start a new Gallery session.
        /// </summary>
        public bool NewFenriRelSession()
        {
            string initUserId;
            // Remembered credentials take precedence over the user id of the live session when
            // pre-filling the login dialog.
            if (Settings.Default.FenriRelConfigured)
            {
                initUserId = Settings.Default.FenriRelUserId;
            }
            else if (m_FenriRelService.CurrentSession != null)
            {
                initUserId = m_FenriRelService.CurrentSession.UserId;
            }
            else
            {
                initUserId = null;
            }
            // Passing null leaves the password field empty, and remember-password starts checked.
            return NewFenriRelSession(initUserId, null, true);
        }

        /// <summary>
        /// Clears Gallery session information.
        /// </summary>
        public void ClearGallerySession()
        {
            // Saved credentials are wiped and persisted before logging out, so they are gone even
            // if the logout throws.
            Settings.Default.FenriRelConfigured = false;
            Settings.Default.FenriRelPassword = string.Empty;
            Settings.Default.FenriRelUserId = string.Empty;
            Settings.Default.Save();
            try
            {
                if (m_FenriRelService.CurrentSession != null)
                {
                    m_FenriRelService.Logout();
                }
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, 3, this);
            }

        }

        /// <summary>
        /// Gets album list from Gallery service agent.
        /// </summary>
        public List<Album> GetAlbumList()
        {
            if (!CheckServiceState())
            {
                return new List<Album>();
            }
            if (!SessionCheck())
            {
                return new List<Album>();
            }
            List<Album> albumList = new List<Album>();
            try
            {
                AlbumSet albumSet = m_FenriRelService.GetAlbums();
                if (albumSet.Albums != null)
                {
                    foreach (Album album in albumSet.Albums)
                    {
                        // Sample albums are hidden from the library.
                        if (album.Sample)
                        {
                            continue;
                        }
                        albumList.Add(album);
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, 3, this);
            }
            // Sorting happens even after an error, so a partial list still comes back in order.
            albumList.Sort(AlbumComparer);
            return albumList;
        }

        /// <summary>
        /// Gets album with album Id.
        /// </summary>
        public Album GetAlbum(string albumId)
        {
            if (!CheckServiceState())
            {
                return null;
            }
            if (!SessionCheck())
            {
                return null;
            }
            try
            {
                Album album = m_FenriRelService.GetAlbum(albumId);
                return album;
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, 3, this);
                return null;
            }
        }

        /// <summary>
        /// Gets photo list in the specified album.
        /// </summary>
        /// <param name="albumId">
        /// Album Id.
        /// </param>
        /// <returns>
        /// The list of photos in the specified album.
        /// </returns>
        public List<Photo> GetPhotoList(string albumId)
        {
            // Null means no service or session; an empty list means the request itself failed.
            if (!CheckServiceState())
            {
                return null;
            }
            if (!SessionCheck())
            {
                return null;
            }
            List<Photo> photoList = new List<Photo>();
            try
            {
                // Both numbers are passed as fixed arguments to GetPhotos.
                PhotoSet photoSet = m_FenriRelService.GetPhotos(albumId, 256, 256);
                // A null Photos collection throws here and is caught, which yields an empty list.
                photoList.AddRange(photoSet.Photos);
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, 3, this);
            }
            return photoList;
        }

        /// <summary>
        /// Gets the photo with photo Id.
        /// </summary>
        /// <param name="photoId">Photo Id.</param>
        /// <returns>The photo, or null if it could not be retrieved.</returns>
        public Photo GetPhoto(string photoId)
        {
            if (!CheckServiceState())
            {
                return null;
            }
            if (!SessionCheck())
            {
                return null;
            }
            try
            {
                Photo photo = m_FenriRelService.GetPhoto(photoId, ImageSizeEnum.MaxImage);
                return photo;
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, 3, this);
            }
            return null;
        }

        /// <summary>
        /// Sends images to the gallery album designated by <code>albumId</code>
        /// or album name designated by <code>albumName</code> when it's needed to create a new album.
        /// </summary>
        /// <param name="images">The images that related to the images to be sent.</param>
        /// <param name="albumId">Album Id that indicates the album will contain the sent images.</param>
        /// <param name="albumName">Album name will be set when it's needed to create new album.</param>
        /// <param name="createNewAlbum">Indicates whether needs to create a new album to contain the images or not.</param>
        /// <returns>
        /// Paths of the sent images.
        /// </returns>
        public Dictionary<Image, string> SendToGallery(IList<Image> images, ref string albumId, string albumName, bool createNewAlbum)
        {
            // Check arguments
            if (images == null)
            {
                throw new ArgumentNullException("images");
            }
            // An existing album needs an id, and a new album needs a name.
            if (!createNewAlbum && string.IsNullOrEmpty(albumId))
            {
                throw new ArgumentException("createNewAlbum is false but albumId is null or empty.");
            }
            if (createNewAlbum && string.IsNullOrEmpty(albumName))
            {
                throw new ArgumentException("createNewAlbum is true but albumName is null or empty.");
            }

            // Null, not an empty dictionary, signals that nothing was attempted.
            if (!CheckServiceState())
            {
                return null;
            }
            if (!SessionCheck())
            {
                return null;
            }

            //Send to FenriRel async
            SendToFenriRelAction fenriRelAction = new SendToFenriRelAction()
            {
                FenriRelService = m_FenriRelService,
                AlbumId = albumId,
                AlbumName = albumName,
                CreateNewAlbum = createNewAlbum
            };
            //Progress event
            fenriRelAction.ActionProgressChanged += this.Action_ActionProgressChanged;
            fenriRelAction.ActionCompleted += this.Action_ActionCompleted;

            //According to the properties setting
            //sync send all images, 
            //calc the progress bar value and control UI repaint
            SendToGalleryProgressForm progressForm = new SendToGalleryProgressForm();
            // Event handlers use this map to find which dialog belongs to a given action.
            m_ProgressForms[fenriRelAction] = progressForm;
            progressForm.OperationCancelled += this.ProgressForm_OperationCancelled;
            progressForm.InitializeProgress(images.Count, createNewAlbum);

            // The upload starts before the modal dialog opens, so progress events can arrive
            // before the form is shown; the handlers look the form up in the map.
            // The form's handle exists before the upload starts, so the action's events reach the
            // form through Invoke even when the upload ends before the dialog is shown.
            IntPtr progressFormHandle = progressForm.Handle;
            fenriRelAction.ExecuteAsync(images);
            DialogResult dialogResult = Window.ShowDialog(progressForm);

            Dictionary<Image, string> returnResult = new Dictionary<Image, string>();
            switch (dialogResult)
            {
                case DialogResult.Abort:
                    {
                        // Abort with an exception in Tag is a failure and is rethrown wrapped;
                        // Abort without one returns an empty dictionary.
                        Exception exception = progressForm.Tag as Exception;
                        if (exception != null)
                        {
                            throw new Exception("Error occurs during the operation", exception);
                        }
                        break;
                    }
                default:
                    {
                        // The form's Tag is expected to carry the per-image result; if it holds
                        // anything else, the result is null.
                        returnResult = progressForm.Tag as Dictionary<Image, string>;
                        break;
                    }
            }
            // When a new album is created, the action supplies its id back to the caller through
            // the ref argument.
            albumId = fenriRelAction.AlbumId;

            //Get the result
            return returnResult;
        }

        // ProgressForms
        private readonly Dictionary<SendToFenriRelAction, SendToGalleryProgressForm> m_ProgressForms =
                                                        new Dictionary<SendToFenriRelAction, SendToGalleryProgressForm>();

        /// <summary>
        /// Opens the FenriRel service URL.
        /// </summary>
        public void OpenFenriRel()
        {
            try
            {
                WebUtility.OpenURL(Inkjet.FenriRel.Properties.Resources.FenriRelUrl);
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, 3, this);
            }
        }

        /// <summary>
        /// Opens the specfied album in web browser.
        /// </summary>
        /// <param name="albumId">Album Id.</param>
        public void OpenAlbumPage(string albumId)
        {
            if (string.IsNullOrEmpty(albumId))
            {
                OpenFenriRel();
                return;
            }

            if (!CheckServiceState())
            {
                OpenFenriRel();
                return;
            }

            try
            {
                Album album = m_FenriRelService.GetAlbum(albumId);

                // If the album page cannot be opened, only the error is logged; falling back to
                // the home page happens only when fetching the album fails.
                try
                {
                    WebUtility.OpenURL(album.ClickUrl);
                }
                catch (Exception ex)
                {
                    LoggerManager.Write(ex, 3, this);
                }
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, 3, this);
                OpenFenriRel();
            }
        }

        /// <summary>
        /// Sets the service locale to setup service url.
        /// </summary>
        /// <param name="serviceLocale">The service locale.</param>
        public void SwitchLocale(GalleryServiceLocale serviceLocale)
        {
            if (ServiceLocale == serviceLocale)
            {
                return;
            }
            // Clearing the flag makes the next service call re-apply the locale, language and
            // country to the service.
            m_Initialized = false;
            ServiceLocale = serviceLocale;
            // Reset language and country when service locale switches, this
            // would make the getter functions calculate default values for the locale.
            Language = string.Empty;
            Country = string.Empty;
        }
        #endregion

        #region Interal Methods
        /// <summary>
        /// Makes sure that there is a session being used
        /// </summary>
        private bool SessionCheck()
        {
            //First determine session alive test
            if (m_FenriRelService.IsSessionAlive())
            {
                return true;
            }

            //Resume session with userid and password from the configuration
            string savedUserId, savedPassword;
            bool savedRememberPassword;
            // The out values are filled even on failure, so the retry below can pre-fill the saved
            // user id.
            bool resumedSuccssfully = ResumeSession(out savedUserId, out savedPassword, out savedRememberPassword);
            if (resumedSuccssfully)
            {
                return true;
            }

            //Failed to resume a session, try login with previous user id?
            bool isSessionAlive;
            try
            {
                // The login dialog returning true does not itself start a session; this only
                // reports that the dialog was accepted.
                isSessionAlive = NewFenriRelSession(savedUserId, string.Empty, true);
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, 3, this);
                isSessionAlive = false;
                // Saved credentials are dropped after an exception so the next attempt does not
                // reuse them.
                ClearGalleryConfiguration();
            }
            return isSessionAlive;
        }

        /// <summary>
        /// Login method allows for seetting the 
        /// PreFill email and password.
        /// </summary>
        /// <param name="initUserId">E-mail address with which the user will log into Gallery</param>
        /// <param name="initPassword">
        /// Password the user has provided for their Gallery account 
        /// (encoded or plain text)
        /// </param>
        /// <param name="rememberPassword">
        /// Flag to determine whether or not the user wishes to remember their password
        /// </param>
        /// <returns>
        /// true if the login completes sucessefully
        /// </returns>
        private bool NewFenriRelSession(string initUserId, string initPassword, bool rememberPassword)
        {
            if (!CheckServiceState())
            {
                return false;
            }
            try
            {
                string email = initUserId, password = initPassword;
                using (GalleryLoginForm loginForm = new GalleryLoginForm())
                {
                    loginForm.Email = email;
                    loginForm.Password = password;
                    loginForm.RememberPassword = rememberPassword;
                    if (!m_LoginDialogFormLocation.IsEmpty)
                    {
                        loginForm.Location = m_LoginDialogFormLocation;
                        loginForm.StartPosition = FormStartPosition.Manual;
                    }
                    // Cancelling leaves the stored settings unchanged, though the finally block
                    // still saves them.
                    DialogResult result = Window.ShowDialog(loginForm);
                    if (result != DialogResult.OK)
                    {
                        return false;
                    }
                    email = loginForm.Email;
                    password = loginForm.Password;
                    rememberPassword = loginForm.RememberPassword;
                    if (rememberPassword)
                    {
                        Settings.Default.FenriRelUserId = email;
                        // Only the encrypted form of the password is persisted.
                        Settings.Default.FenriRelPassword = EncryptUtility.Encrypt(password);
                        Settings.Default.FenriRelConfigured = true;
                    }
                    else
                    {
                        // Unchecking remember-password erases any earlier saved credentials.
                        ClearGalleryConfiguration();
                    }
                    return true;
                }
            }
            finally
            {
                // Persists whichever of the branches above changed the settings, including the
                // case where the dialog throws.
                Settings.Default.Save();
            }
        }

        /// <summary>
        /// Tries resuming a session using userid and password from configuration.
        /// </summary>
        /// <param name="savedUserId">Saved userid from configuration.</param>
        /// <param name="savedPassword">Saved password from configuration.</param>
        /// <param name="savedRememberPassword">A value indicating whether the password is always remembered or not.</param>
        /// <returns>True if success to resume a session, otherwise, false.</returns>
        private bool ResumeSession(out string savedUserId, out string savedPassword, out bool savedRememberPassword)
        {
            if (!CheckServiceState())
            {
                savedUserId = savedPassword = string.Empty;
                savedRememberPassword = false;
                return false;
            }
            savedUserId = savedPassword = string.Empty;
            if (Settings.Default.FenriRelConfigured)
            {
                savedRememberPassword = true;
                // Login account with userid and password from configuration when it's first use.
                savedUserId = Settings.Default.FenriRelUserId;
                savedPassword = EncryptUtility.Decrypt(Settings.Default.FenriRelPassword);
                try
                {
                    // A login that returns without a session and without an exception also counts
                    // as failure.
                    m_FenriRelService.Login(savedUserId, savedPassword);
                    if (m_FenriRelService.CurrentSession != null)
                    {
                        return true;
                    }
                }
                catch (Exception ex)
                {
                    LoggerManager.Write(ex, 3, this);
                }
            }
            else
            {
                savedRememberPassword = false;
            }
            // Failed to login as the first or default user
            return false;
        }

        /// <summary>
        /// The comparer of two albums.
        /// </summary>
        /// <param name="lhs">First album.</param>
        /// <param name="rhs">Second album.</param>
        /// <returns>
        /// Integer larger than 0 when the first is greater than the second,
        /// otherwise, 0 if there are identical, or an integer smaller than 0 if
        /// the first is less than the second.
        /// </returns>
        private static int AlbumComparer(Album lhs, Album rhs)
        {
            if (ReferenceEquals(lhs, rhs))
            {
                return 0;
            }
            // Nulls sort after every real album.
            if (lhs == null)
            {
                return 1;
            }
            if (rhs == null)
            {
                return -1;
            }
            // Comparer album title with FilenameComparer, which would sort strings by 
            // human intuition.
            return new FilenameComparer().Compare(lhs.Title, rhs.Title);
        }

        /// <summary>
        /// Clears Gallery session configurations.
        /// </summary>
        private void ClearGalleryConfiguration()
        {
            Settings.Default.FenriRelUserId = string.Empty;
            Settings.Default.FenriRelPassword = string.Empty;
            Settings.Default.FenriRelConfigured = false;
        }

        /// <summary>
        /// Gets default service locale.
        /// </summary>
        /// <returns>The default service locale.</returns>
        private GalleryServiceLocale GetDefaultLocale()
        {
            // Canada and the United States map to Americas, and every other nation, including an
            // unknown one, maps to Europe.
            GeographyUtility.GEOID geoId = GeographyUtility.GetUserGeoID(GeographyUtility.GEOCLASS.NATION);
            switch (geoId)
            {
                case GeographyUtility.GEOID.CANADA:
                case GeographyUtility.GEOID.UNITED_STATES:
                    return GalleryServiceLocale.Americas;
                default:
                    return GalleryServiceLocale.Europe;
            }
        }

        /// <summary>
        /// Gets default language for gallery operations.
        /// </summary>
        /// <returns>Default language.</returns>
        private string GetDefaultLanguage()
        {
            CultureInfo cultureInfo = CultureInfo.InstalledUICulture;
            return cultureInfo.TwoLetterISOLanguageName.ToLower();
        }

        /// <summary>
        /// Gets default country for gallery operations.
        /// </summary>
        /// <returns>Default country.</returns>
        private string GetDefaultCountry()
        {
            GeographyUtility.GEOID geoId = GeographyUtility.GetUserGeoID(GeographyUtility.GEOCLASS.NATION);
            // An id outside the enum falls back to "US"; a defined id yields its two-letter ISO
            // code, the enum name of that length (CANADA and UNITED_STATES are only aliases).
            return Enum.IsDefined(typeof(GeographyUtility.GEOID), geoId) ?
                    GetIso2Country(geoId) :
                    "US";
        }

        private static string GetIso2Country(GeographyUtility.GEOID geoId)
        {
            foreach (string name in Enum.GetNames(typeof(GeographyUtility.GEOID)))
            {
                if (name.Length == 2 && (GeographyUtility.GEOID)Enum.Parse(typeof(GeographyUtility.GEOID), name) == geoId)
                {
                    return name;
                }
            }
            return "US";
        }

        /// <summary>
        /// Checks the internet status and initializes the service locale on first use.
        /// </summary>
        private bool CheckServiceState()
        {
            // No internet means failure on every call, even after initialization.
            if (!InternetUtility.EnsureInternetStatus())
            {
                return false;
            }

            if (m_Initialized)
            {
                return true;
            }
            // Set before switching, so a throwing SwitchLocale is not retried on later calls.
            m_Initialized = true;

            m_FenriRelService.SwitchLocale(
                ServiceLocale,
                Language,
                Country);
            // Store language and country
            Language = m_FenriRelService.Language;
            Country = m_FenriRelService.Country;
            return m_Initialized;
        }
        #endregion

        #region Event Handlers
        private void Action_ActionProgressChanged(object sender, SendToGalleryProgressChangedEventArgs e)
        {
            SendToFenriRelAction action = sender as SendToFenriRelAction;
            if (action == null || !m_ProgressForms.ContainsKey(action))
            {
                return;
            }
            SendToGalleryProgressForm progressForm = m_ProgressForms[action];
            if (progressForm != null)
            {
                progressForm.OnOperationProgressChanged(e);
            }
        }

        private void Action_ActionCompleted(object sender, SendToGalleryCompletedEventArgs e)
        {
            SendToFenriRelAction action = sender as SendToFenriRelAction;
            if (action == null || !m_ProgressForms.ContainsKey(action))
            {
                return;
            }
            SendToGalleryProgressForm progressForm = m_ProgressForms[action];
            // The entry is removed before the form is notified, so late progress events for this
            // action are ignored.
            m_ProgressForms.Remove(action);
            if (progressForm != null)
            {
                progressForm.OnOperationCompleted(e);
            }
        }

        private void ProgressForm_OperationCancelled(object sender, EventArgs e)
        {
            SendToGalleryProgressForm progressForm = sender as SendToGalleryProgressForm;
            if (progressForm == null)
            {
                return;
            }
            // The loop breaks right after the match, so the map is not enumerated after
            // CancelAsync returns.
            foreach (KeyValuePair<SendToFenriRelAction, SendToGalleryProgressForm> pair in m_ProgressForms)
            {
                if (pair.Value == progressForm)
                {
                    pair.Key.CancelAsync();
                    break;
                }
            }
        }
        #endregion
    }
}
