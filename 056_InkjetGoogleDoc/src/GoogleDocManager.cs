/*
 * Keeps one shared manager that signs a user in to Google Docs, keeps that session alive, and
 * uploads the images selected in the media tray. Login or ResumeSession puts an auth token on the
 * shared DocumentsService and in m_Credentials, and IsSessionAlive uses m_LastCheckTime to skip
 * network checks for thirty minutes after a confirmed token. SessionCheck tries the live session,
 * then the stored token, then asks the UI for a login through an event. Upload by folder name
 * finds or creates a top-level folder, then the per-image Upload saves each image as a JPEG, sends
 * it through the OCR feed and files it in that folder, raising progress and finish events.
 * ApplicationName must be set first, since its setter is what creates the shared service.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Security.AccessControl;
using System.Security.Policy;
using System.Threading;
using Google.Documents;
using Google.GData.Client;
using Google.GData.Documents;
using Google.GData.Extensions;
using Inkjet.Core;
using Inkjet.Core.Media;
using Inkjet.Core.OCR;
using Inkjet.Core.Tray;
using Inkjet.Diagnostics.Logging;
using Inkjet.HelperProcess;
using Inkjet.Localization;
using Inkjet.Utilities;
using InternetUtility = Inkjet.FenriRel.InternetUtility;
using Entry = Google.GData.Client.Entry;

namespace Inkjet.GoogleDoc
{
    /// <summary>
    /// Singleton: the private constructor is reached only from the static constructor, so every
    /// caller shares Instance and its login state.
    /// </summary>
    public class GoogleDocManager
    {
        public static readonly GoogleDocManager Instance;

        /// <summary>
        /// Thirty minutes; a session confirmed more recently than this is taken as alive without a
        /// network query.
        /// </summary>
        private static readonly TimeSpan MinimumSessionCheckInterval;

        /// <summary>
        /// Created only by the ApplicationName setter, so it is null until that property is set;
        /// Login, Logout, ResumeSession, IsSessionAlive and UploadFile all use it.
        /// </summary>
        private DocumentsService m_GoogleDocService;
        private IMediaElementTray m_MediaElementTray;
        /// <summary>
        /// Null when no one is signed in; UpdateDocList returns early and Upload(string) runs
        /// SessionCheck while it is null. It is built from the same token placed on
        /// m_GoogleDocService.
        /// </summary>
        private GDataCredentials m_Credentials;
        private string m_ApplicationName;
        private bool m_IsLoggingIn;
        private bool m_IsLoggedIn;
        private bool m_bCaptchaRequired;
        /// <summary>
        /// Time the token was last confirmed; MinValue makes the first IsSessionAlive call with a
        /// session query the service.
        /// </summary>
        private DateTime m_LastCheckTime = DateTime.MinValue;

        /// <summary>
        /// Volatile because the UI can set CancelUpload while an upload loop reads it before each
        /// image.
        /// </summary>
        private volatile bool m_bCancelUpload;

        private readonly object m_ObjectLock = new object();

        /// <summary>
        /// Every entry from the last UpdateDocList, cleared and refilled in place each time.
        /// </summary>
        private List<Document> m_AllDocuments = new List<Document>();
        private List<Document> m_AllFolders = new List<Document>();

        #region ctor
        private GoogleDocManager()
        {
            InitializeMediaTray();
        }

        static GoogleDocManager()
        {
            Instance = new GoogleDocManager();
            MinimumSessionCheckInterval = new TimeSpan(0, 30, 0);
            string url = DocumentsListQuery.documentsBaseUri;
            if (url.StartsWith("http://", true, null))
            {
                url = "https://" + url.Substring("http://".Length);
                DocumentsListQuery.documentsBaseUri = url;
            }
        }

        /// <summary>
        /// Hooks both the full and the selected collections of the tray so any change raises
        /// ElementsChanged; if no tray service is registered the manager runs without one and
        /// GetSelectedImages returns an empty list.
        /// </summary>
        private void InitializeMediaTray()
        {
            m_MediaElementTray = ServiceLocator.Current.GetService<IMediaElementTray>();
            if (m_MediaElementTray != null)
            {
                m_MediaElementTray.MediaElements.CollectionChanged += MediaElements_CollectionChanged;
                m_MediaElementTray.SelectedMediaElements.CollectionChanged += MediaElements_CollectionChanged;
            }
            FireElementsChangedEvent();
        }
        #endregion

        #region Props

        public string ApplicationName
        {
            get { return m_ApplicationName; }
            // A new name replaces the service, so a token set on the old one by Login or
            // ResumeSession is not carried over; setting the same name keeps the current service.
            set
            {
                if (value != m_ApplicationName)
                {
                    m_ApplicationName = value;
                    m_GoogleDocService = new DocumentsService(m_ApplicationName);
                }
            }
        }

        public bool IsLoggingIn
        {
            get { return m_IsLoggingIn; }
            private set
            {
                if (value != m_IsLoggingIn)
                {
                    m_IsLoggingIn = value;
                }
            }
        }

        public bool IsLoggedIn
        {
            get { return m_IsLoggedIn; }
            private set
            {
                if (value != m_IsLoggedIn)
                {
                    m_IsLoggedIn = value;
                }
            }
        }

        public bool CaptchaRequired
        {
            get { return m_bCaptchaRequired; }
            private set
            {
                if (value != m_bCaptchaRequired)
                {
                    m_bCaptchaRequired = value;
                }
            }
        }

        /// <summary>
        /// Set by Login, by ResumeSession only when none exists, and cleared by Logout;
        /// IsSessionAlive treats null as no session.
        /// </summary>
        public Session CurrentSession { get; private set; }

        /// <summary>
        /// UpdateDocList clears and refills whichever list this property holds at the time.
        /// </summary>
        public List<Document> AllFolders
        {
            get { return m_AllFolders; }
            set
            {
                if (value != m_AllFolders)
                    m_AllFolders = value;
            }
        }

        public bool CancelUpload
        {
            get { return m_bCancelUpload; }
            set
            {
                if (value != m_bCancelUpload)
                {
                    m_bCancelUpload = value;
                }
            }
        }

        /// <summary>
        /// Number of images counted as sent by the last Upload(Document, bool) that had images to
        /// send.
        /// </summary>
        public int FinishedImageCount
        {
            get;
            set;
        }

        #endregion

        #region Events

        /// <summary>
        /// NewSession picks between this and LoginNeededInEdit by its fromId: 0 for this one, 1 for
        /// the edit one.
        /// </summary>
        public event EventHandler LoginNeededInSetting;

        public event EventHandler LoginNeededInEdit;

        public event EventHandler FolderLoaded;
        
        public event EventHandler ElementsChanged;

        public event EventHandler<SendToGoogleDocCompletedEventArgs> UploadFinished;

        public event EventHandler<SendToGoogleDocProgressChangedEventArgs> ImageUploading;

        public event EventHandler<SendToGoogleDocProgressChangedEventArgs> UploadStarted;
        #endregion

        #region Public

        public void Login(string username, string password)
        {
            Login(username, password, null, null);
        }

        /// <summary>
        /// Authenticates on a fresh DocumentsService, so a failed attempt leaves the shared service
        /// untouched; only after a token arrives is it copied to m_GoogleDocService, m_Credentials,
        /// CurrentSession and the saved settings.
        /// </summary>
        public void Login(string username, string password, string captchaToken, string captchaAnswer)
        {
            if (string.IsNullOrEmpty(username))
            {
                throw new ArgumentException("username can not be null or empty.", "username");
            }
            if (string.IsNullOrEmpty(password))
            {
                throw new ArgumentException("password can not be null or empty.", "password");
            }

            try
            {
                string authenticationToken;
                DocumentsService service;
                GDataGAuthRequestFactory authRequestFactory;
                DocCaptchaRequiredException captchaException;
                try
                {
                    IsLoggingIn = true;
                    service = new DocumentsService(m_ApplicationName);
                    service.setUserCredentials(username, password);
                    // If we've received a captcha token and answer from the user, add it to the factory.
                    if (!string.IsNullOrEmpty(captchaToken) && !string.IsNullOrEmpty(captchaAnswer))
                    {
                        authRequestFactory = (GDataGAuthRequestFactory)service.RequestFactory;
                        authRequestFactory.CaptchaAnswer = captchaAnswer;
                        authRequestFactory.CaptchaToken = captchaToken;
                    }
                    // Request authentication token
                    authenticationToken = service.QueryClientLoginToken();
                    m_Credentials = new GDataCredentials(authenticationToken);
                    // Counting the login as a check lets IsSessionAlive skip its network query for
                    // the next thirty minutes.
                    m_LastCheckTime = DateTime.Now;
                    IsLoggedIn = true;
                    // Persists the token and username so a later ResumeSession can test them.
                    SaveConfiguration(CurrentSession = new Session(authenticationToken, username));
                    m_GoogleDocService.SetAuthenticationToken(authenticationToken);
                }
                catch (CaptchaRequiredException cre)
                {
                    // Callers get the captcha token and image URL in DocCaptchaRequiredException
                    // and can retry through the four-argument overload with the user's answer.
                    captchaException = new DocCaptchaRequiredException(cre.Token, cre.Url, cre);
                    CaptchaRequired = true;
                    throw captchaException;
                }
                catch (GetImageBitmapException imageEx)
                {
                    // Images whose bitmaps could not be read are taken out of the tray before the
                    // error is rethrown.
                    foreach (Image failedImage in imageEx.FailedImages)
                    {
                        m_MediaElementTray.Remove(failedImage);
                    }
                    IsLoggedIn = false;
                    throw;
                }
                catch (Exception)
                {
                    IsLoggedIn = false;
                    throw;
                }
            }
            finally
            {
                // IsLoggingIn is reset on every exit, success or failure.
                IsLoggingIn = false;
            }
        }

        /// <summary>
        /// Clearing m_Credentials makes UpdateDocList do nothing and sends Upload(string) back
        /// through SessionCheck; the stored token and username are blanked and Configured set
        /// false, so ResumeSession returns false.
        /// </summary>
        public void Logout()
        {
            IsLoggedIn = false;
            m_Credentials = null;
            ClearConfiguration();
            CurrentSession = null;
            m_GoogleDocService.SetAuthenticationToken(null);
        }

        /// <summary>
        /// Does nothing unless a login or resumed session has set m_Credentials since the last
        /// logout. Refetches every document, then keeps as folders only those with no parent folder.
        /// </summary>
        public void UpdateDocList()
        {
            if(m_Credentials == null)
            {
                return;
            }
            // AutoPaging with a page size of 100 makes the request follow feed pages until every
            // entry is read, e.g. 250 items arrive as pages of 100, 100 and 50.
            RequestSettings settings = new RequestSettings(m_ApplicationName, m_Credentials);
            settings.AutoPaging = true;
            settings.PageSize = 100;
            settings.UseSSL = true;

            if (settings != null)
            {
                DocumentsRequest request = new DocumentsRequest(settings);
                // Both lists are emptied before the fetch, so if the fetch throws they stay empty
                // rather than holding stale entries.
                m_AllDocuments.Clear();
                m_AllFolders.Clear();
                
                Feed<Document> everythingFeed = request.GetEverything();
                foreach (Document entry in everythingFeed.Entries)
                {
                    m_AllDocuments.Add(entry);
                }

                foreach (Document doc in m_AllDocuments)
                {
                    if (doc.ParentFolders.Count == 0)
                    {
                        if (doc.Type == Document.DocumentType.Folder)
                        {
                            m_AllFolders.Add(doc);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sends each selected image as its own upload: a cancel request is honoured between
        /// images, a WebException stops the rest, and any other failure skips just that image.
        /// UploadFinished is raised at the end, or at once when nothing is selected.
        /// </summary>
        public void Upload(Document parentCollection, bool launchWebExplorer)
        {
            List<Image> imageList = GetSelectedImages();
            if (imageList == null || imageList.Count == 0)
            {
                FireUploadFinishedEvent(null);
                return;
            }

            int SuccessfulSendCount = 0;
            foreach (Image imageToSend in imageList)
            {
                if (CancelUpload) break;

                bool needBreak = false;
                try
                {
                    SendToGoogleDocProgressChangedEventArgs args = new SendToGoogleDocProgressChangedEventArgs();
                    args.CurrentStep = SendToFenriRelStep.Uploading;
                    args.ImageList = imageList;
                    // The index is the count of successes so far and a failure undoes its
                    // increment, so with three images where the second fails the indexes reported
                    // are 0, 1, 1 and FinishedImageCount ends at 2.
                    args.CurrentIndex = SuccessfulSendCount++;
                    FireImageUploadingEvent(args);

                    string jpgFileName = null;
                    bool jpgCreated = false;
                    // The JPEG goes into FileOperation.TransferPath, created if absent, under the
                    // image's name with a .jpg extension, and is deleted after its upload is
                    // tried.
                    string exportDirectory = FileOperation.TransferPath;
                    if (!Directory.Exists(exportDirectory))
                    {
                        Directory.CreateDirectory(exportDirectory);
                    }
                    jpgFileName = Path.Combine(exportDirectory, Path.GetFileNameWithoutExtension(imageToSend.Name) + ".jpg");
                    FileOperation.SaveBitmapAsJpeg(imageToSend.GetEditedBitmap(), imageToSend.DateTaken, imageToSend.Path, jpgFileName, 60);
                    jpgCreated = true;

                    bool VideoToUpload = false;
                    string VideoFile = null;

                    RequestSettings settings = new RequestSettings(m_ApplicationName, m_Credentials);
                    settings.AutoPaging = true;
                    settings.PageSize = 100;
                    settings.UseSSL = true;
                    DocumentsRequest request = new DocumentsRequest(settings);

                    DocumentEntry entry = null;
                    try
                    {
                        if (!VideoToUpload)
                            entry = UploadFile(jpgFileName, null, "image/jpeg", true);

                        // Inserting a Document that carries only the new entry's Id into the
                        // collection's content feed URI is what places the upload inside that
                        // folder.
                        if (parentCollection != null && entry != null)
                        {
                            Document doc = new Document();
                            doc.DocumentEntry.Id = entry.Id;
                            doc.Type = Document.DocumentType.PDF;
                            string url = parentCollection.AtomEntry.Content.AbsoluteUri;
                            
                            request.Insert<Document>(new Uri(url), doc);
                        }
                    }
                    catch (Exception ex)
                    {
                        ErrorHandler.ProcessSendToGalleryException(ex);
                        SuccessfulSendCount--;
                        // A WebException ends the loop once this image's file is deleted; other
                        // errors let the next image be tried.
                        if (ex is System.Net.WebException)
                        {
                            needBreak = true;
                        }
                    }

                    if (VideoToUpload)
                    {
                        File.Delete(VideoFile);
                    }

                    if (jpgCreated)
                    {
                        File.Delete(jpgFileName);
                    }

                    if (needBreak) break;
                }
                catch (Exception ex)
                {
                    ErrorHandler.ProcessSendToGalleryException(ex);
                    SuccessfulSendCount--;
                }
            }

            if (SuccessfulSendCount == 0)
            {
                FinishedImageCount = SuccessfulSendCount;
            }

            // FinishedImageCount takes the final count of successes.
            if (SuccessfulSendCount >= 0)
            {
                FinishedImageCount = SuccessfulSendCount;
            }

            //Open Google Docs
            if (launchWebExplorer)
            {
                // With a null collection this opens the Google Docs home page instead.
                OpenGoogleDocsDocument(parentCollection);
            }
            
            FireUploadFinishedEvent(null);
        }

        /// <summary>
        /// Uploads the selected images into the top-level folder titled documentName, creating it
        /// when no exact title match exists. An empty name or an empty selection ends at once with
        /// UploadFinished.
        /// </summary>
        public void Upload(string documentName, bool launchWebExplorer)
        {
            List<Image> imageList = GetSelectedImages();
            if (string.IsNullOrEmpty(documentName) || imageList == null || imageList.Count == 0)
            {
                FireUploadFinishedEvent(null);
                return;
            }

            try
            {
                if(m_Credentials == null)
                {
                    try {
                        // With no credentials, SessionCheck may raise the edit login event. When it
                        // fails (offline, or the login dialog cancelled), the upload ends here.
                        if (!SessionCheck())
                        {
                            throw new AuthenticationException("No session to upload with.");
                        }
                    }catch(Exception ex)
                    {
                        // UploadFinished is raised, which also clears CancelUpload, before the
                        // exception goes back to the caller.
                        FireUploadFinishedEvent(null);
                        throw ex;                        
                    }
                }

                // A cancel requested during the session check ends the upload before any folder
                // lookup or creation.
                if (CancelUpload)
                {
                    FireUploadFinishedEvent(null);
                    return;
                }

                RequestSettings settings = new RequestSettings(m_ApplicationName, m_Credentials);
                settings.AutoPaging = true;
                settings.PageSize = 100;
                settings.UseSSL = true;


                if (settings != null)
                {
                    DocumentsRequest request = new DocumentsRequest(settings);

                    Document parentCollect = null;

                    // The folder list is refetched on each upload, so a folder created elsewhere
                    // since the last upload is found.
                    UpdateDocList();
                    foreach (Document doc in m_AllFolders)
                    {
                        // The first top-level folder whose title equals documentName exactly, case
                        // included, is used; a folder nested inside another is not matched, so a
                        // new top-level one is created instead.
                        if (doc.Title == documentName)
                        {
                            parentCollect = doc;
                            break;
                        }
                    }

                    if (parentCollect == null)
                    {
                        // CurrentIndex -1 marks the folder-creation step, before any image index
                        // applies.
                        SendToGoogleDocProgressChangedEventArgs args = new SendToGoogleDocProgressChangedEventArgs();
                        args.CurrentStep = SendToFenriRelStep.CreatingAlbum;
                        args.ImageList = imageList;
                        args.CurrentIndex = -1;
                        FireUploadStartedEvent(args);

                        parentCollect = new Document();
                        parentCollect.Type = Document.DocumentType.Folder;
                        parentCollect.Title = documentName;

                        // The returned Document, which carries the server's links, replaces the
                        // local one so Upload can use its content URI.
                        parentCollect = request.CreateDocument(parentCollect);
                    }

                    Upload(parentCollect, launchWebExplorer);
                }
            }
            finally
            {
                // Raised on every exit, which also resets CancelUpload.
                FireUploadFinishedEvent(null);
            }
        }

        /// <summary>
        /// Tries in order: internet status, the current session, the stored token, then a login
        /// prompt through LoginNeededInEdit. Returns false when offline or when no step yields a
        /// session.
        /// </summary>
        public bool SessionCheck()
        {
            if (!InternetUtility.EnsureInternetStatus())
            {
                return false;
            }

            if (IsSessionAlive())
            {
                return true;
            }

            bool resumed = ResumeSession();
            if (resumed)
            {
                return true;
            }

            bool isCreated;
            try
            {
                // NewSession reports true when the login handlers return without throwing; the
                // collapsible panel's handler throws when its dialog is cancelled, which
                // NewSession logs and turns into false.
                isCreated = NewSession(1);
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, 3, this);
                isCreated = false;
                ClearConfiguration();
            }
            return isCreated;
        }

        /// <summary>
        /// Returns false at once unless the settings are marked configured. Otherwise the stored
        /// token is tested with a one-entry query on a throwaway service before being adopted, so a
        /// rejected token returns false and leaves the shared service and credentials unchanged.
        /// </summary>
        public bool ResumeSession()
        {
            if (!Properties.Settings.Default.Configured)
            {
                return false;
            }

            bool inkjetSessionAlive;
            try
            {
                DocumentsService service = new DocumentsService(m_ApplicationName);
                try
                {
                    ((GDataRequestFactory)service.RequestFactory).KeepAlive = false;
                    service.SetAuthenticationToken(Properties.Settings.Default.AuthToken);
                    // Test the service with the new token, to ensure its valid, not revoked, and of the right scope.
                    DocumentsListQuery query = new DocumentsListQuery();
                    query.NumberToRetrieve = 1;
                    service.Query(query);
                    IsLoggedIn = true;
                }
                catch
                {
                    return false;
                }

                m_GoogleDocService.SetAuthenticationToken(Properties.Settings.Default.AuthToken);
                m_Credentials = new GDataCredentials(Properties.Settings.Default.AuthToken);

                // An existing session object is kept; one is built from the stored token and
                // username only when none exists.
                if (CurrentSession == null)
                {
                    CurrentSession = new Session(Properties.Settings.Default.AuthToken, Properties.Settings.Default.Username);
                }
                // Restarts the thirty-minute window IsSessionAlive relies on.
                m_LastCheckTime = DateTime.Now;

                inkjetSessionAlive = true;
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, 3, this);
                inkjetSessionAlive = false;
            }

            return inkjetSessionAlive;
        }

        public void OpenGoogleDocs()
        {
            try
            {
                WebUtility.OpenURL(Properties.Resources.GoogleDocsUrl);
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, 3, this);
            }
        }

        /// <summary>
        /// A null document, or a failure opening its alternate link, falls back to the Google Docs
        /// home page; errors are logged, not thrown.
        /// </summary>
        public void OpenGoogleDocsDocument(Document document)
        {
            if(document == null)
            {
                OpenGoogleDocs();
                return;
            }

            try
            {
                WebUtility.OpenURL(document.AtomEntry.AlternateUri.ToString());
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, 3, this);

                OpenGoogleDocs();
            }
        }

        #endregion
        
        #region Private

        /// <summary>
        /// Never returns null: with no tray or no selection the list is empty, and selected
        /// elements that are not Images are skipped.
        /// </summary>
        public List<Image> GetSelectedImages()
        {
            List<Image> imageList = new List<Image>();
            if (m_MediaElementTray != null && m_MediaElementTray.SelectedMediaElements != null)
            {
                foreach (MediaElement element in m_MediaElementTray.SelectedMediaElements)
                {
                    if (element is Image)
                    {
                        imageList.Add(element as Image);
                    }
                }
            }
            return imageList;
        }

        /// <summary>
        /// fromId picks the event: 0 raises LoginNeededInSetting, 1 raises LoginNeededInEdit, any
        /// other value raises nothing. The result is true whenever handlers return normally or none
        /// are attached, so it does not by itself confirm that a login happened.
        /// </summary>
        public bool NewSession(int fromId)
        {
            if (!InternetUtility.EnsureInternetStatus())
            {
                return false;
            }

            bool isCreated = false;
            
            try
            {
                FireLoginNeededEvent(fromId);
                isCreated = true;
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, 3, this);
            }
            
            return isCreated;
        }
        
        /// <summary>
        /// Returns false with no session; within thirty minutes of the last confirmation it returns
        /// true without a network call, e.g. 20 minutes after Login, while at 45 minutes it sends a
        /// one-entry query on the shared service and refreshes the timestamp only if that query
        /// succeeds.
        /// </summary>
        public bool IsSessionAlive()
        {
            if (CurrentSession == null)
            {
                return false;
            }

            if (DateTime.Now - m_LastCheckTime < MinimumSessionCheckInterval)
            {
                return true;
            }

            bool inkjetSessionAlive = true;
            
            try
            {
                DocumentsListQuery query = new DocumentsListQuery();
                query.NumberToRetrieve = 1;
                m_GoogleDocService.Query(query);
            }
            catch
            {
                inkjetSessionAlive = false;
            }

            if (inkjetSessionAlive)
            {
                m_LastCheckTime = DateTime.Now;
            }

            return inkjetSessionAlive;
        }
        
        private void MediaElements_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            FireElementsChangedEvent();
        }
        #endregion

        #region Fire Events

        /// <summary>
        /// CancelUpload is cleared before listeners run, so a cancel request affects only the
        /// upload that was in progress.
        /// </summary>
        private void FireUploadFinishedEvent(SendToGoogleDocCompletedEventArgs args)
        {
            CancelUpload = false;
            if (UploadFinished != null)
            {
                UploadFinished(this, args);
            }
        }

        private void FireImageUploadingEvent(SendToGoogleDocProgressChangedEventArgs args)
        {
            if (ImageUploading != null)
            {
                ImageUploading(this, args);
            }
        }

        private void FireUploadStartedEvent(SendToGoogleDocProgressChangedEventArgs args)
        {
            if (UploadStarted != null)
            {
                UploadStarted(this, args);
            }
        }

        private void FireElementsChangedEvent()
        {
            if (ElementsChanged != null)
            {
                ElementsChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Saved through the settings store so the token survives a restart.
        /// </summary>
        private static void SaveConfiguration(Session session)
        {
            Properties.Settings.Default.AuthToken = session.AuthenticationToken;
            Properties.Settings.Default.Username = session.Username;
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Setting Configured false makes ResumeSession return false until the flag is set true
        /// again.
        /// </summary>
        private static void ClearConfiguration()
        {
            Properties.Settings.Default.Configured = false;
            Properties.Settings.Default.AuthToken = string.Empty;
            Properties.Settings.Default.Username = string.Empty;
            Properties.Settings.Default.Save();
        }

        private void FireLoginNeededEvent(int fromId)
        {

            EventHandler eventHandler = null;
            switch (fromId)
            {
                case 0:
                    eventHandler = LoginNeededInSetting;
                    break;
                case 1:
                    eventHandler = LoginNeededInEdit;
                    break;
            }
            if (eventHandler != null)
            {
                eventHandler(this, new EventArgs());
            }
        }

        private void FireFolderLoadedEvent()
        {
            if (FolderLoaded != null)
            {
                FolderLoaded(this, new EventArgs());
            }
        }
        #endregion

        #region Google Doc API

        /// <summary>
        /// The 2 MB check runs before the file is opened: size in MiB is Length/1024/1024, so
        /// 3,145,728 bytes gives 3.0 and throws, while 2,097,152 bytes gives 2.0 and passes. The
        /// stream is closed in the finally even when the content type check throws.
        /// </summary>
        public DocumentEntry UploadFile(string fileName, string documentName, string contentType, bool convert)
        {
            DocumentEntry newDocument = null;

            FileInfo fileInfo = new FileInfo(fileName);
            float fileSize = fileInfo.Length * 1.0f / 1024 / 1024;

            if (fileSize > 2.0f)
            {
                throw new ArgumentOutOfRangeException("FileSize", "The file size is too large to supported by Google OCR.");
            }

            FileStream fileStreamToUpload = fileInfo.Open(FileMode.Open,
                                                          FileAccess.Read,
                                                          FileShare.ReadWrite);

            try
            {
                Uri feedUri;
                // convert=false stores the file as it is; otherwise the ocr=true feed is used,
                // which is the path Upload takes.
                if (!convert)
                {
                    feedUri = new Uri(DocumentsListQuery.documentsBaseUri + "?convert=false");
                }
                else
                {
                    feedUri = new Uri(DocumentsListQuery.documentsBaseUri + "?ocr=true");
                }

                // Check documentName here and set to original filename if null
                if (documentName == null)
                {
                    documentName = fileInfo.Name;
                }
                if (contentType == null)
                {
                    throw new ArgumentException("You need to specify a content type, like text/html");
                }
                // The result is null if the service returns an entry that is not a DocumentEntry.
                newDocument = m_GoogleDocService.Insert(feedUri, fileStreamToUpload, contentType, documentName) as DocumentEntry;
            }
            finally
            {
                // Close the file stream.
                fileStreamToUpload.Close();
            }
            return newDocument;
        }

        /// <summary>
        /// Starts the helper executable named in settings with three fresh GUIDs as arguments: IPC
        /// channel, remoted object and event names. It waits up to 150,000 ms (150 s) for the event
        /// to be signalled, carrying on either way, then calls CreatePDF or CreateRTF on the
        /// remoted IAiOHelper; any other OCR type leaves the result false. The helper is killed
        /// afterwards, with up to 5 s to exit.
        /// </summary>
        private bool SaveOCR(ArrayList fileList, string saveFilePath, Inkjet.DeviceSettings.OCRType ocrType)
        {
            bool isOk = false;
            Process process = null;

            string chanelName = Guid.NewGuid().ToString();
            string objectName = Guid.NewGuid().ToString();
            string eventName = Guid.NewGuid().ToString();
            // The event exists before the helper starts, so the helper can open it by name
            // straight away.
            EventWaitHandle eventWaitHandle = CreateEventWaitHandle(eventName);

            string Parameters = chanelName + " " + objectName + " " + eventName;
            string processFileName = Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), Properties.Settings.Default.HelperProcess);
            process = Process.Start(processFileName, Parameters);
            if (eventWaitHandle != null)
            {
                eventWaitHandle.WaitOne(150000, false);
                eventWaitHandle.Close();
            }

            try
            {
                // Activator.GetObject only builds a remoting proxy; the first call on it is what
                // reaches the helper, so an unreachable helper surfaces as an exception from
                // CreatePDF or CreateRTF.
                IAiOHelper AiOHelperInterface = (IAiOHelper)Activator.GetObject(typeof(IAiOHelper), "ipc://" + chanelName + "/" + objectName);
                if (ocrType == Inkjet.DeviceSettings.OCRType.PDF)
                {
                    isOk = AiOHelperInterface.CreatePDF(fileList, saveFilePath, OCRDefs.PdfQuality.Normal);
                }
                else if (ocrType == Inkjet.DeviceSettings.OCRType.RTF)
                {
                    isOk = AiOHelperInterface.CreateRTF(fileList, saveFilePath, OCRDefs.PdfQuality.Normal);
                }
            }
            finally
            {
                if (process != null)
                {
                    process.Kill();
                    process.WaitForExit(5 * 1000);
                }
            }

            return isOk;
        }

        /// <summary>
        /// Returns false without starting anything for an empty list or empty path. The work runs
        /// on an STA thread waited on for TimeIntervalToQuitProcess, and a failed, timed-out or
        /// fileless run has its output path deleted, ignoring delete errors.
        /// </summary>
        private bool SendToOCR(ArrayList fileList, string saveFilePath, Inkjet.DeviceSettings.OCRType ocrType)
        {
            bool isOk = false;

            if (fileList.Count == 0 || string.IsNullOrEmpty(saveFilePath))
            {
                return false;
            }

            ManualResetEvent finishEvent = new ManualResetEvent(false);
            ThreadStart threadStart = delegate
            {
                try
                {
                    isOk = SaveOCR(fileList, saveFilePath, ocrType);
                }
                catch (Exception ex)
                {
                    LoggerManager.Write(ex.ToString(), 3, LogCategory.Warn, this);
                    isOk = false;
                }
                finishEvent.Set();
            };

            Thread thread = new Thread(threadStart);
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();

            // On a timeout the worker still signals the event later, so it is left open for it.
            if (finishEvent.WaitOne(Properties.Settings.Default.TimeIntervalToQuitProcess, false))
            {
                finishEvent.Close();
            }

            // After a timeout isOk is still false unless the worker has already assigned it.
            if (!isOk || !File.Exists(saveFilePath))
            {
                try
                {
                    File.Delete(saveFilePath);
                }
                catch
                {
                }
            }

            return isOk;
        }

        /// <summary>
        /// Opens the named event if one exists; otherwise creates an auto-reset event whose access
        /// rule lets the everyone group, as Localization resolves it, wait on and signal it, so the
        /// helper process can set it. Auto-reset means each signal releases one WaitOne.
        /// </summary>
        private EventWaitHandle CreateEventWaitHandle(string eventObjectName)
        {
            EventWaitHandle eventWaitHandle = null;

            try
            {
                eventWaitHandle = EventWaitHandle.OpenExisting(eventObjectName);
            }
            catch
            {
                EventWaitHandleAccessRule eventWaitHandleAccessRule =
                    new EventWaitHandleAccessRule(Localization.Localization.GetEveryoneValueForMachine(),
                                                  EventWaitHandleRights.Synchronize | EventWaitHandleRights.Modify,
                                                  AccessControlType.Allow);
                EventWaitHandleSecurity eventWaitHandleSecurity = new EventWaitHandleSecurity();
                eventWaitHandleSecurity.AddAccessRule(eventWaitHandleAccessRule);

                bool bCreated;
                eventWaitHandle = new EventWaitHandle(false, EventResetMode.AutoReset,
                                                      eventObjectName, out bCreated, eventWaitHandleSecurity);
                eventWaitHandle.SetAccessControl(eventWaitHandleSecurity);
            }
            return eventWaitHandle;
        }

        #endregion


    }
}
