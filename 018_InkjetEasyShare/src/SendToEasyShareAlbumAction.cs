using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Inkjet.Core.Media;
using Inkjet.Diagnostics;
using Inkjet.Diagnostics.Logging;
using Inkjet.Destination.IO;
using Inkjet.EasyShare.Properties;
using Resources = Inkjet.EasyShare.Properties.Resources;


namespace Inkjet.EasyShare
{
    /// <summary>
    /// Defines the action that will send images to Velneto EasyShare software.
    /// </summary>
    public class SendToEasyShareAlbumAction : AbstractDestinationAction
    {
        #region Fields

        private string m_AlbumName;
        private bool   m_LaunchEss;
        private bool   m_bCreateNewAlbum;

        //Velneto EasyShare platform
        private EasySharePlatform m_EssPlatform;

        #endregion

        #region Member Methods

        #region Properties

        /// <summary>
        /// Gets or sets the album name.
        /// </summary>
        /// <value>The name of the album.</value>
        public string AlbumName
        {
            get { return m_AlbumName; }
            set { m_AlbumName = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to launch EasyShare software.
        /// </summary>
        /// <value><c>true</c> if launch EasyShare software; otherwise, <c>false</c>.</value>
        public bool LaunchEss
        {
            get { return m_LaunchEss; }
            set { m_LaunchEss = value; }
        }


        /// <summary>
        /// Gets or sets the ess platform.
        /// </summary>
        /// <value>The ess platform.</value>
        public EasySharePlatform EssPlatform
        {
            get { return m_EssPlatform; }
            set { m_EssPlatform = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to create a new album.
        /// </summary>
        /// <value><c>true</c> if create a new album; otherwise, <c>false</c>.</value>
        public bool CreateNewAlbum
        {
            get { return m_bCreateNewAlbum; }
            set { m_bCreateNewAlbum = value; }
        }

        #endregion

        /// <summary>
        /// Preparations before execution.
        /// </summary>
        /// <param name="images"></param>
        ///<Exception cref="T:System.ObjectDisposedException"> one of associated objects have been disposed</Exception>
        ///<Exception cref="T:System.ArgumentNullException"> one of associated objects has not been set</Exception>
        ///<Exception cref="T:System.ArgumentException"> associated objects properties has been not valid</Exception>
        protected virtual void PrepareExecute(IList<Image> images)
        {
            base.PrepareExecute(images);
            if (EssPlatform == null)
                throw new ArgumentException("EssPlatform");
        }

        /// <summary>
        /// Sends the images to the EasyShare album.
        /// </summary>
        /// <param name="images">The images to send.</param>
        protected override void ExecuteIntenal(IList<Image> images)
        {
            // Tracks whether this run has already put a picture into the album, so the
            // duplicate-name check passes for the second and later pictures of a new album.
            bool bAlbumCreated = false;
            for (int i = 0; i < images.Count; i++)
            {
                // initial
                images[i].Sent = false;

                // jpeg is needed by EasyShare OEM Bridge
                System.Drawing.Imaging.ImageFormat imageFormatNeeded = System.Drawing.Imaging.ImageFormat.Jpeg;

                // compose temp file name.  This is because the EasyShare OEM bridge demands a .jpg extension.
                string tempFilePath = Path.GetTempPath() + Resources.DefaultImageFileName
                                        + "." +FileOperator.GetExtension(imageFormatNeeded);

                // Every picture is written from the same temp base name; the last arguments pass
                // whether the batch has more than one picture and a 1-based index, so batch files
                // can be told apart.
                string strFilePath = string.Empty;
                // don't split file
                strFilePath = FileOperator.SaveToFile(tempFilePath, images[i], imageFormatNeeded, false, 100, (images.Count > 1), i+1);
			    
                #region Check if ess album already exists
                // The album list is scanned for every picture, not once, because the first import
                // can create the album.
                foreach(ZenviTro.EasyShare.Album album in EssPlatform.AlbumCollection )
                {
                    // An existing album with the requested name is only an error when a new album
                    // was asked for and none has been created yet in this call.
                    if (album.Caption == AlbumName && CreateNewAlbum && !bAlbumCreated)
                    {
                        throw new ExceptionAlbumAlreadyExist();                                    
                    }
                }
                #endregion
                #region add image
                // Any failure while importing stops the whole batch; pictures already handled keep
                // Sent true and the rest stay false.
                try
                {
                    EssPlatform.AddPictureToEasyShare(AlbumName, strFilePath, false);

                    if (CreateNewAlbum)
                    {
                        bAlbumCreated = true;
                    }

                }
                catch (Exception e) 
                {
                    throw new Exceptions(e, Resources.ErrorMsgSendToEasyShareFailed, ErrorCode.SendToEasyShareFailed);
                }
                #endregion
                //success
                images[i].Sent = true;
            }

            // allow or disallow EasyShare software GUI
            try
            {
                // The organizer is only launched after every picture was sent, so a failed send
                // never opens it.
                if (LaunchEss)
                    EssPlatform.LaunchInstance(string.Empty);
            }
            catch (Exception e)
            {
                throw new Exceptions(e, Resources.ErrorMsgSendToEasyShareFailed, ErrorCode.LaunchEasyShareFailed);
            }
        }

       


        #endregion
    }
}
