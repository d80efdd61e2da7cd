using System;
using System.IO;
using Microsoft.Win32;

using ZenviTro.EasyShare;
using Inkjet.Diagnostics.Logging;



namespace Inkjet.EasyShare
{
	/// <summary>
	/// Handles interactions with EasyShare
	/// </summary>
	public class EasySharePlatform : Platform
    {
        #region Helper Class Member Methods

        #region Properties
        /// <summary>
        /// Flag for indicating if the platform has been initialized properly
        /// </summary>
        public bool Initialized
        {
            get { return m_Initialized; }
            set { m_Initialized = value; }
        }

        /// <summary>
        /// Flag for indicating if the engine is running
        /// </summary>
        public bool Running
        {
            get { return m_Running; }
            set { m_Running = value; }
        }

        /// <summary>
        /// Flage which represnt if EAsyshare already INIT
        /// </summary>
        public bool ReInitialized
        {
            get { return m_ReInitialized;  }
            set { m_ReInitialized = value; }
        }

        /// <summary>
        /// Is EasyShare Used
        /// </summary>
        public static bool EasyShareUsed
        {
            get
            {
                #region Checking For ESHW
                // The value defaults to 0 when absent; only an integer value of exactly 1 counts
                // as used.
                object easyShareUsed = Microsoft.Win32.Registry.GetValue(EasyShareUsedKey, "EasyShareUsed", 0);
                return easyShareUsed is int && (int)easyShareUsed == 1;

                #endregion
            }

        }

        /// <summary>
        /// Album Collection
        /// </summary>
        public AlbumCollection AlbumCollection
        {
            get
            {
                return (MyCollection.AlbumCollection);
            }
        }

        #endregion
        #region Singleton Definition
        static private readonly object m_LockObj = new object();
        static private EasySharePlatform m_EasySharePlatform = null;

        /// <summary>
        /// Gets the EasySharePlatform singleton.
        /// </summary>
        /// <value>The EasySharePlatform singleton.</value>
        static public EasySharePlatform Instance
        {
          get
          {
            // Double-checked locking: the outer test avoids taking the lock once the instance
            // exists, the inner one stops two threads creating two instances.
            if (m_EasySharePlatform == null)
            {
              lock(m_LockObj)
              {
                if (m_EasySharePlatform == null)
                {
                  m_EasySharePlatform = new EasySharePlatform();
                }
              }
            }
            return m_EasySharePlatform;
          }
        }
        #endregion
        #region Constructors

        /// <summary>
        /// The constructor is private so the Instance property is the only way to obtain the
        /// platform.
        /// </summary>
        private EasySharePlatform()
            : base()
        {
        }
        #endregion
        #region Member Methods

        /// <summary>
        /// Initializes the platform
        /// </summary>
        public bool Initialize(bool showUI)
        {
            // Repeat calls after a successful start skip the connection and return true straight
            // away.
            LoggerManager.Write("ENTER public bool Initialize(bool showUI)", 3, LogCategory.StartOnce, this);

            try
            {
                // See if EasyShare is available & Connected
                if ( (false == m_Initialized) && Installed.EasyShareValid())
                {
                    // This is cleared before Run so the connection is set up before the organizer
                    // starts.
                    AllowConnectionAction = false;

                    if (showUI)
                    {
                        // Without UI the organizer is run with a named argument instead of showing
                        // its main window.
                        Run();
                    }
                    else
                    {
                        Run("ESAppGScan");
                    }

                    // The flag is set only after Run returns; if Run throws it stays false and a
                    // later call tries again.
                    m_Initialized = true;
                    LoggerManager.Write("OUT public bool Initialize(bool showUI)", 3, LogCategory.StartOnce, this);

                }
            }
            catch ( Exception ex)
            {
                // Every connection failure is rethrown as a general exception with the original
                // kept as inner exception.
                throw new Exception("Error Connecting to EasyShare through managed bridge interface.", ex);
            }

            return m_Initialized;
        }

        /// <summary>
        /// This method gets called once this EASYSharesoftware has raised its Run event, 
        /// indicating that the OEM may proceed performing functions.
        /// Basically tells the user that the platform is now ready
        /// </summary>
        protected override void OnRun()
        {
            //show the OEM that the bridge is running
            m_Running = true;
            LoggerManager.Write("OUT protected override void OnRun()", 3, LogCategory.StartOnce, this);
        }


        /// <summary>
        /// Adds the specified photo to the EasyShare album
        /// </summary>
        /// <param name="albumName">
        /// albumName string containing the Album Name.
        /// This is optional.  If blank then the picture
        /// will be placed in Favorites or the Last Acquired album.
        /// </param>
        /// <param name="filePath">Full path to the picture to be appended to the album</param>
        /// <param name="setAsFavorite">Indictates if the picture should be marked as a favorite.</param>
        public void AddPictureToEasyShare(string albumName, string filePath, bool setAsFavorite)
        {
            // The first album whose caption equals the name exactly receives the picture;
            // comparison is case-sensitive.
            bool bFoundAlbum = false;
            Album album = null;
            AlbumCollection albumCollection;

            //Flag if EasyShare has moved
            if (m_ReInitialized)
                m_ReInitialized = false;

            albumCollection = AlbumCollection;

            // With no album collection available the picture is silently not imported.
            if (albumCollection != null)
            {
                //Step through the album collection.
                foreach (Album searchAlbum in albumCollection)
                {
                    if (albumName == searchAlbum.Caption)
                    {
                        album = searchAlbum;
                        bFoundAlbum = true;
                        break;
                    }
                }

                if (bFoundAlbum)
                {
                    // Import the picture
                    album.ImportImageFromFile(filePath);
                }
                else
                {
                    // Create a new album if a name was specified.
                    if (string.IsNullOrEmpty(albumName))
                    {
                        // use the name of the last album by default.
                        album = MyCollection.LastAcquired;
                    }
                    else
                    {
                        // A non-empty name with no matching album creates it; an empty name falls
                        // back to the last acquired album.
                        album = MyCollection.CreateAlbum(albumName);
                    }

                    // If the fallback or new album is null, the picture is skipped without error.
                    if (album !=  null)
                    {
                           // Import the picture
                        album.ImportImageFromFile(filePath);
                    }               
                }
            }

        }

        /// <summary>
        /// Determine if in AlbumCollection has specified albumName inside
        /// </summary>
        /// <param name="albumName">string containing the Album Name</param>
        /// <returns>if the album name is valid </returns>
        public bool IsValidAlbum(string albumName)
        {
            // Errors while reading the albums are logged and reported as not valid rather than
            // thrown.
            try
            {
                //Get the album collection
                AlbumCollection AlbumCollection = MyCollection.AlbumCollection;

                //Step through the album collection.
                foreach(Album album in AlbumCollection)
                {
                    if (album != null && album.Caption == albumName)
                        return true;
                }
            }

            catch (Exception e)
            {
                LoggerManager.Write(e, 3, this);
            }
            return false;
        }

        /// <summary>
        /// Get the albume by given album name
        /// </summary>
        /// <param name="albumName"></param>
        /// <returns></returns>
        public Album GetAlbumByName(string albumName)
        {
            // No null check is made here; callers such as GetMediaFileList use the result
            // directly.
            return MyCollection.AlbumCollection.FindAlbumByName(albumName);
        }

        #endregion Member Methods
        #region Helper Methods
        /// <summary>
        /// Determines whether Velneto EasyShare software is installed.
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if Velneto EasyShare software is installed; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsEasyShareInstalled()
        {
            // Installed means both registry values are present, longer than one character, and the
            // combined path exists as a file.
            bool rc = false;
            // Check to see if EasyShare is installed
            string installDir = (string)Microsoft.Win32.Registry.GetValue(EasyShareUsedKey, "InstallDir", "");
            // The cast expects string values; a missing key yields null, which the checks below
            // reject.
            string exe = (string)Microsoft.Win32.Registry.GetValue(EasyShareUsedKey, "Exe", "");

            if ((installDir != null) && (installDir.Length > 1) &&
                (exe != null) && (exe.Length > 1) &&
                File.Exists(installDir+Path.DirectorySeparatorChar+exe))
            {
                rc = true;
            }

            return rc;
        }
        #endregion Helper Methods
        #endregion
        #region Fields
        /// <summary>
        /// One machine-wide key holds the install directory, executable name and the used flag.
        /// </summary>
        private const string EasyShareUsedKey = "HKEY_LOCAL_MACHINE\\SOFTWARE\\Velneto\\Velneto EasyShare software";

        private bool m_Initialized = false;
        private bool m_Running = false;
        private bool m_ReInitialized = false;
        #endregion

    }
}
