/*
 * Backs a send-to-gallery destination built like the email model: Initialize binds the Do command,
 * and Do wraps DoSendKG with a wait cursor and restores the working directory afterwards. Its
 * options are kept in a dictionary keyed by property name: the create-new-album flag, the selected
 * album, the new album name and the launch flag. Defaults come back when a key is unset, and
 * change notifications are raised only on real changes. Exceptions are mapped by type to an error
 * code and localized message for the IErrorHandler obtained from the service locator.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using Inkjet.Core;
using Inkjet.Core.Tray;
using Inkjet.Diagnostics;
using Inkjet.Diagnostics.Logging;
using Inkjet.Localization;

using Cursors = System.Windows.Forms.Cursors;

namespace Inkjet.Destination.Models
{
    public class DesModelSendKG : ObservableObject, IDesModel
    {
        /// <summary>
        /// Each Log overload forwards to Logger, tagged with this class's type.
        /// </summary>
        public static void Log(Exception ex)
        {
            Logger.Log(typeof(DesModelSendKG), ex);
        }
        public static void Log(string message)
        {
            Logger.Log(typeof(DesModelSendKG), message);
        }
        public static void Log(string message, int succ)
        {
            Logger.Log(typeof(DesModelSendKG), message, succ);
        }

        /// <summary>
        /// Option values keyed by property name; an absent key means the getter's default applies.
        /// </summary>
        private readonly IDictionary<string, Object> m_Parameters = new Dictionary<string, Object>();
        private Boolean m_IsLoading = false;

        #region //Initialization functions

        public string ModelName { get; set; }
        public DestinationViewModel ParentModel { get; set; }
        public DelegateCommand<Object> CommandDo { get; set; }

        /// <summary>
        /// Must run before the command is used: it stores the parent view model and creates
        /// CommandDo over Do and CanDo.
        /// </summary>
        public void Initialize(string modelName, DestinationViewModel destinationViewModel)
        {
            ModelName = modelName;
            ParentModel = destinationViewModel;

            CommandDo = new DelegateCommand<Object>(Do, CanDo);

            PropertyChanged += DesModel_PropertyChanged;
        }

        private void DesModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
            }
        }

        /// <summary>
        /// Always returns true, so the command is never disabled here.
        /// </summary>
        public Boolean CanDo(Object param) 
        { 
            return true; 
        }
        /// <summary>
        /// The finally block puts back the default cursor and the saved working directory even when
        /// DoSendKG throws; any exception is then reported through ProcessException.
        /// </summary>
        public void Do(Object param) 
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                string dir = Environment.CurrentDirectory;
                try
                {
                    DoSendKG();
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                    Environment.CurrentDirectory = dir;
                }

                GC.Collect();
            }
            catch (Exception ex)
            {
                ProcessException(ex);
            }
        }
      
        private void DoSendKG()
        {
            try
            {
                GC.Collect();
            }
            catch (Exception ex)
            {
                ProcessException(ex);
            }
        }

        public void MediaElementChanged() { }

        #endregion Initialization functions

        #region Operation & Parameter Functions

        /// <summary>
        /// Reads false until a value is stored.
        /// </summary>
        public bool SendKGCreateNewAlbum
        {
            get
            {
                return m_Parameters.ContainsKey("SendKGCreateNewAlbum") && (bool)m_Parameters["SendKGCreateNewAlbum"];
            }
            set
            {
                if (this.SendKGCreateNewAlbum != value)
                {
                    m_Parameters["SendKGCreateNewAlbum"] = value;
                    RaisePropertyChanged("SendKGCreateNewAlbum");
                }
            }
        }

        public IList<Item> SendKGPossibleExistAlbum
        {
            get 
            {
                return new List<Item>();
            }
        }

        /// <summary>
        /// When nothing is stored, each read returns a new Item instead of null.
        /// </summary>
        public Item SendKGSelectedAlbum
        {
            get
            {
                if(m_Parameters.ContainsKey("SendKGSelectedAlbum"))
                    return (Item)m_Parameters["SendKGSelectedAlbum"];
                
                return new Item();
            }
            set
            {
                if (this.SendKGSelectedAlbum != value)
                {
                    m_Parameters["SendKGSelectedAlbum"] = value;
                    RaisePropertyChanged("SendKGSelectedAlbum");
                }
            }
        }

        /// <summary>
        /// Reads as an empty string rather than null until a value is stored.
        /// </summary>
        public string SendKGNewAlbumName
        {
            get
            {
                if (m_Parameters.ContainsKey("SendKGNewAlbumName"))
                    return (String)m_Parameters["SendKGNewAlbumName"];
                
                return "";
            }
            set
            {
                if (this.SendKGNewAlbumName != value)
                {
                    m_Parameters["SendKGNewAlbumName"] = value;
                    RaisePropertyChanged("SendKGNewAlbumName");
                }
            }
        }

        /// <summary>
        /// Reads false until a value is stored.
        /// </summary>
        public bool SendKGLaunchKG
        {
            get
            {
                return m_Parameters.ContainsKey("SendKGLaunchKG") && (bool)m_Parameters["SendKGLaunchKG"];
            }
            set
            {
                if (this.SendKGLaunchKG != value)
                {
                    m_Parameters["SendKGLaunchKG"] = value;
                    RaisePropertyChanged("SendKGLaunchKG");
                }
            }
        }

        #endregion Operation & Parameter Functions

        /// <summary>
        /// Chooses the error code by exception type, first match wins, and drops the error if no
        /// IErrorHandler is registered. Bitmap load failures and FileLoadException share the
        /// load-image code, and IO.Exceptions supply their own code and message. Everything else
        /// becomes DestinationSendKGFail with the gallery message.
        /// </summary>
        private void ProcessException(Exception ex)
        {
            IErrorHandler err = ServiceLocator.Current.GetService<IErrorHandler>();
            if (err == null)
                return;
            
            else if (ex is OutOfMemoryException)
                err.HandleError(this, ErrorCode.DestinationOutOfMemory, Properties.Resources.OutofMemoryDestination);
            else if (ex is Core.Media.GetImageBitmapException || ex is System.IO.FileLoadException)
                err.HandleError(this, ErrorCode.DestinationLoadImageFail, Properties.Resources.ErrorMsgLoadPictureGenericFailed);
            else if (ex is IO.Exceptions)
                err.HandleError(this, (ex as IO.Exceptions).ErrorCode, (ex as IO.Exceptions).ErrorMessage);
            else 
                err.HandleError(this, ErrorCode.DestinationSendKGFail, Properties.Resources.ErrorMsgSendToGalleryFailed);
        }
    }
}
