namespace Inkjet.Destination.Models
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Windows;
    using System.Windows.Forms;
    using Inkjet.Core;
    using Inkjet.Diagnostics;
    using Inkjet.Destination.Properties;
    using Resources = Inkjet.Destination.Properties.Resources;
    using Inkjet.Diagnostics.Logging;
    using Inkjet.Core.Media;
    using Inkjet.Localization;
    using Inkjet.Utilities;
    using Inkjet.Destination.IO;
    using Inkjet.Destination.Presenters;
    using Inkjet.Configuration;
    using ZenviTro.EasyShare;
    using Inkjet.EasyShare;
    using System.Linq;

    /// <summary>
    /// DesModelSendEss class.
    /// </summary>
    public class DesModelSendEss : ObservableObject, IDesModel
    {
        #region private members...

        /// <summary>
        /// Null until Initialize runs; every member that reads it checks for null first.
        /// </summary>
        private EasySharePlatform m_EasySharePlatformInstance;
        /// <summary>
        /// Backing store for the album options, keyed by the same strings as the
        /// DestinationParameters constants.
        /// </summary>
        private readonly IDictionary<string, object> m_Parameters = new Dictionary<string, object>();

        private bool m_IsLoading;

        #endregion

        #region logging

        /// <summary>
        /// Log method for logging exceptions.
        /// </summary>
        /// <param name="ex">Exception to be logged.</param>
        public static void Log(Exception ex)
        {
            Logger.Log(typeof(DesModelSendEss), ex);
        }

        /// <summary>
        /// Log method for logging messages.
        /// </summary>
        /// <param name="message">Message to be logged.</param>
        public static void Log(string message)
        {
            Logger.Log(typeof(DesModelSendEss), message);
        }

        /// <summary>
        /// Log method for logging succ messages.
        /// </summary>
        /// <param name="message">Message to be logged.</param>
        /// <param name="succ">Info about the Message to be logged.</param>
        public static void Log(string message, int succ)
        {
            Logger.Log(typeof(DesModelSendEss), message, succ);
        }

        #endregion

        #region IDesModel Members

        /// <summary>
        /// Gets or sets ModelName used to identify model.
        /// </summary>
        public string ModelName { get; set; }

        /// <summary>
        /// Gets or sets parent ViewModel.
        /// </summary>
        public DestinationViewModel ParentModel { get; set; }

        /// <summary>
        /// Gets or sets Command Do.
        /// </summary>
        public DelegateCommand<object> CommandDo { get; set; }

        /// <summary>
        /// Initialize model.
        /// </summary>
        /// <param name="modelName">Name of model.</param>
        /// <param name="destinationViewModel">Parent model for callback.</param>
        public void Initialize(string modelName, DestinationViewModel destinationViewModel)
        {
            ModelName = modelName;
            ParentModel = destinationViewModel;

            // CanDo always returns true, so the command is never disabled.
            CommandDo = new DelegateCommand<object>(Do, CanDo);

            // Subscribes to this model's own change events; every property name reaches the
            // default branch.
            this.PropertyChanged += DesModel_PropertyChanged;

            // The platform singleton is taken once here; SendEssEnabled and the album list return
            // false or empty until Initialize has run.
            m_EasySharePlatformInstance = EasySharePlatform.Instance;
        }

        /// <summary>
        /// Event actor for global properties changed event.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">Event args.</param>
        private void DesModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                default:
                    break;
            }
        }

        /// <summary>
        /// Predicate if command DoSendEss can execute.
        /// </summary>
        /// <param name="param">Parameter.</param>
        /// <returns>true,if can execute.</returns>
        public bool CanDo(object param)
        {
            return true;
        }

        /// <summary>
        /// Command implementation for DoSendEss.
        /// </summary>
        /// <param name="param">Parameter.</param>
        public void Do(object param)
        {
            try
            {
                // Cursor.Current only holds until the message loop next runs, so the wait cursor
                // lasts just for this synchronous call.
                Cursor.Current = Cursors.WaitCursor;

                // Save current directory
                string backupDirectory = Environment.CurrentDirectory;

                // The inner finally puts back the cursor and working directory before the outer
                // catch reports an error, so the error message is never shown under a wait cursor.
                try
                {
                    DoSendEss();
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                    // Restored after every send, including a failed one, because the send can
                    // change the process-wide working directory, which relative paths elsewhere in
                    // the program depend on.
                    Environment.CurrentDirectory = backupDirectory;
                }

                // Prevent from computer is getting slower and slower over time.
                GC.Collect();
            }
            catch (Exception ex)
            {
                // Every failure, including one from GC.Collect, ends here and goes to the shared
                // error handler instead of reaching the command's caller.
                ProcessException(ex);
            }
        }

        /// <summary>
        /// Do the SendEss.
        /// </summary>
        private void DoSendEss()
        {
        }

        /// <summary>
        /// Interface implementation for MediaElementChanged callback.
        /// </summary>
        public void MediaElementChanged()
        {
        }

        #endregion

        /// <summary>
        /// Gets or sets a value indicating whether [send ess enabled].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [send ess enabled]; otherwise, <c>false</c>.
        /// </value>
        public bool SendEssEnabled
        {
            // Recomputed on every read and never announced through PropertyChanged, so a bound
            // view only sees a change when it reads again.
            get { return (m_EasySharePlatformInstance != null && m_EasySharePlatformInstance.Initialized); }
        }

        /// <summary>
        /// Model properties
        /// </summary>
        public bool SendEssCreateNewAlbum
        {
            // An unset flag reads as false, so the dictionary needs no seeding; the stored value
            // must be a bool or the cast throws.
            get { return m_Parameters.ContainsKey("SendEssCreateNewAlbum") && (bool)m_Parameters["SendEssCreateNewAlbum"]; }
            set
            {
                // The equality check means setting the current value raises no change
                // notification; setting false on an unset flag also stores nothing.
                if (SendEssCreateNewAlbum == value)
                {
                    return;
                }

                m_Parameters["SendEssCreateNewAlbum"] = value;
                RaisePropertyChanged("SendEssCreateNewAlbum");
            }
        }

        /// <summary>
        /// Gets  available Album Names.
        /// </summary>
        public IList<string> SendEssPossibleExistAlbumNames
        {
            get
            {
                List<string> possibleExistAlbumNames = new List<string>();

                // Returns a new, empty list when the platform is missing or not initialized, so
                // callers get no null; each read builds a fresh list, so changes to it are not
                // kept.
                if (m_EasySharePlatformInstance != null && m_EasySharePlatformInstance.Initialized)
                {
                    foreach(Album album in m_EasySharePlatformInstance.AlbumCollection)
                    {
                        possibleExistAlbumNames.Add(album.Caption);
                    }
                }

                return possibleExistAlbumNames;
            }

        }

        /// <summary>
        /// Gets and sets Selected Album from list of exisiting albums.
        /// </summary>
        public string SendEssSelectedAlbumName
        {
            // An unset name reads as an empty string, never null, so the view always binds to a
            // string.
            get { return m_Parameters.ContainsKey("SendEssSelectedAlbumName") ? (string)m_Parameters["SendEssSelectedAlbumName"] : ""; }
            set
            {
                // Setting null stores null, which then reads back as null instead of the empty
                // default.
                if (SendEssSelectedAlbumName == value)
                {
                    return;
                }

                m_Parameters["SendEssSelectedAlbumName"] = value;
                RaisePropertyChanged("SendEssSelectedAlbumName");
            }
        }

        /// <summary>
        /// Gets or sets new Album Name.
        /// </summary>
        public string SendEssNewAlbumName
        {
            // Like the selected album name, this reads as an empty string until set.
            get { return m_Parameters.ContainsKey("SendEssNewAlbumName") ? (string)m_Parameters["SendEssNewAlbumName"] : ""; }
            set
            {
                if (SendEssNewAlbumName == value)
                {
                    return;
                }

                m_Parameters["SendEssNewAlbumName"] = value;
                RaisePropertyChanged("SendEssNewAlbumName");
            }
        }

        /// <summary>
        /// Gets or sets if Picture should be viewed in ESS.
        /// </summary>
        public bool SendEssLaunchEss
        {
            // Unset reads as false, so the picture is not viewed afterwards unless the user asks.
            get { return m_Parameters.ContainsKey("SendEssLaunchEss") && (bool)m_Parameters["SendEssLaunchEss"]; }
            set
            {
                if (SendEssLaunchEss == value)
                {
                    return;
                }

                m_Parameters["SendEssLaunchEss"] = value;
                RaisePropertyChanged("SendEssLaunchEss");
            }
        }

        #region private function

        /// <summary>
        /// Process exception method.
        /// </summary>
        /// <param name="ex">Exception.</param>
        private void ProcessException(Exception ex)
        {
            // If no error handler is registered, the exception is dropped without logging or a
            // message.
            IErrorHandler errorHandler = ServiceLocator.Current.GetService<IErrorHandler>();

            if (errorHandler == null)
            {
                return;
            }

            // The order matters where one exception type derives from another; the first matching
            // branch wins and any unmatched type gets the generic send-to-service failure message.
            if (ex is ExceptionAlbumAlreadyExist)
            {
                errorHandler.HandleError(this, ErrorCode.StringSendEssError, Resources.ErrorMsgAlbumNameAlreadyExists);
            }
            else if (ex is OutOfMemoryException)
            {
                errorHandler.HandleError(this, ErrorCode.OutOfMemory, Resources.OutofMemoryDestination);
            }
            else if (ex is GetImageBitmapException || ex is FileLoadException)
            {
                errorHandler.HandleError(this, ErrorCode.StringPrintError, Resources.ErrorMsgLoadPictureGenericFailed);
            }
            else if (ex is Exceptions)
            {
                // Exceptions of this type carry their own code and message, which are passed
                // through unchanged.
                errorHandler.HandleError(this, (ex as Exceptions).ErrorCode, (ex as Exceptions).ErrorMessage);
            }
            else
            {
                errorHandler.HandleError(this, ErrorCode.StringSendEssError, Resources.ErrorMsgSendToEasyShareFailed);
            }
        }
        #endregion
    }
}
