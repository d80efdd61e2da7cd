/*
 * Provides the form that uploads the selected tray images to a new or existing gallery album. The
 * tray's collection events keep the send button enabled only when images are selected and, for a
 * new album, a non-blank name is entered. UpdateGalleryPanel fetches the album list through the
 * shared manager, fills the combo box while keeping the previous choice, and swaps in a navigator
 * command that starts an upload. An upload runs DoSendToGallery, then Do, then the manager's
 * SendToGallery. Exceptions are mapped to user messages and error codes, and the cursor, working
 * directory and navigator Done button are restored afterwards.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows.Forms;

using CommonControls.Button;

using Inkjet;
using Inkjet.Core;
using Inkjet.Core.Media;
using Inkjet.Core.Navigation;
using Inkjet.Core.Regions;
using Inkjet.Core.Tray;
using Inkjet.Core.Workflow;
using Inkjet.Destination.IO;
using Inkjet.FenriRel.Api;

using ErrorCode = Inkjet.Diagnostics.ErrorCode;
using Logger = Inkjet.Diagnostics.Logging.Logger;

namespace Inkjet.FenriRel
{
    public class SendToGalleryPanel : UserControl
    {
        /// <summary>
        /// One manager instance shared by every panel instance, because the field is static.
        /// </summary>
        private static readonly FenriRelManager m_FenriRelManager = FenriRelManager.Instance;

        /// <summary>
        /// May be null if no tray service is registered; GetSelectedImages and InitializeMediaTray
        /// both handle that case.
        /// </summary>
        private IMediaElementTray m_MediaElementTray;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel m_SendToGallerySubPanel;
        private System.Windows.Forms.Label m_GalleryMainLabel;
        private CommonControls.TextBox.CustomTextBox m_GalleryNewAlbumNameTextBox;
        private CommonControls.RadioButton.CustomRadioButton m_GalleryNewAlbumRadioButton;
        private CommonControls.RadioButton.CustomRadioButton m_GalleryExistingAlbumRadioButton;
        private CommonControls.CheckBox.CustomCheckBox m_OpenGalleryCheckBox;
        private CommonControls.ComboBox.CustomComboBox m_GalleryAlbumComboBox;
        private CommonControls.Button.CustomButton m_SendToGalleryButton;

#region Logging helpers

        public static void Log(Exception ex)
        {
            Logger.Log(typeof(SendToGalleryPanel), ex);
        }

        public static void Log(String message)
        {
            Logger.Log(typeof(SendToGalleryPanel), message);
        }

        public static void Log(String message, int succ)
        {
            Logger.Log(typeof(SendToGalleryPanel), message, succ);
        }

#endregion

        /// <summary>
        /// Controls must exist before InitializeMediaTray, because it ends by computing the send
        /// button state from them.
        /// </summary>
        public SendToGalleryPanel()
        {
            InitializeComponent();
            InitializeMediaTray();
        }

        /// <summary>
        /// Each radio button enables only its own input, and both handlers recompute whether
        /// sending is allowed.
        /// </summary>
        private void m_GalleryExistingAlbumRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            this.m_GalleryAlbumComboBox.Enabled = this.m_GalleryExistingAlbumRadioButton.Checked;
            UpdateSendToGalleryButtonState();
        }

        private void m_GalleryNewAlbumRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            this.m_GalleryNewAlbumNameTextBox.Enabled = this.m_GalleryNewAlbumRadioButton.Checked;
            UpdateSendToGalleryButtonState();
        }

        private void m_GalleryNewAlbumNameTextBox_TextChanged(object sender, EventArgs e)
        {
            UpdateSendToGalleryButtonState();
        }

        /// <summary>
        /// Shows a modal message box; a null or empty message shows nothing.
        /// </summary>
        private void NotifyUser(String message)
        {
            if (!string.IsNullOrEmpty(message))
            {
                CommonControls.Forms.MessageForm.Show(this, message, "<<ProductName>>");
            }
        }

        /// <summary>
        /// Routes the message and code to the registered error handler. Nothing happens when the
        /// message is empty or no handler is registered.
        /// </summary>
        private void NotifyUser(string message, ErrorCode errorCode)
        {
            if (!string.IsNullOrEmpty(message))
            {
                var handler = ServiceLocator.Current.GetService<IErrorHandler>();
                if (handler != null)
                {
                    handler.HandleError(this, errorCode, message);
                }
            }
        }

        /// <summary>
        /// Maps the inner exception's type to a resource message and error code and returns true.
        /// For example, an inner FileNotFoundException gives AgFileNotFound. For any other type it
        /// returns false and leaves an empty message with AgGeneral, which the caller replaces.
        /// </summary>
        private bool ProcessDestinationException(GetImageBitmapException ex, out ErrorCode errorCode, out String errorMessage)
        {
            errorMessage = String.Empty;
            errorCode = ErrorCode.AgGeneral;
            if (ex.InnerExp is System.IO.FileLoadException)
            {
                errorMessage = Properties.Resources.ErrorMsgLoadPictureGenericFailed;
                errorCode = ErrorCode.AgLoadFileFailed;
            }
            else if (ex.InnerExp is System.IO.FileNotFoundException)
            {
                errorMessage = Properties.Resources.ErrorMsgFileNotFound;
                errorCode = ErrorCode.AgFileNotFound;
            }
            else if (ex.InnerExp is OutOfMemoryException)
            {
                errorMessage = Properties.Resources.OutofMemoryDestination;
                errorCode = ErrorCode.AgOutofMemory;
            }
            else if (ex.InnerExp is ArgumentException)
            {
                errorMessage = Properties.Resources.ErrorMsgLoadPictureInvalidPictureFormat;
                errorCode = ErrorCode.AgUnsupportedFileFormat;
            }
            else
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The first matching type wins, so a type that derives from one tested later must stay
        /// above it. Unknown exceptions fall through to a generic send failure.
        /// </summary>
        private void ProcessSendToGalleryException(Exception ex)
        {
            if (ex is OutOfMemoryException)
            {
                NotifyUser(Properties.Resources.OutofMemoryDestination, ErrorCode.AgOutofMemory);
            }
            else if (ex is GalleryInvalidSessionIdException)
            {
                NotifyUser(Properties.Resources.ErrorMsgSendToGalleryInvalidSessionId, ErrorCode.AgInvalidSession);
            }
            else if (ex is GalleryApiException)
            {
                NotifyUser(Properties.Resources.ErrorMsgSendToGalleryApiError, ErrorCode.AgApiFailed);
            }
            else if (ex is System.Net.WebException)
            {
                NotifyUser(Properties.Resources.ErrorMsgSendToGalleryWebError, ErrorCode.AgWebError);
            }
            else if (ex is GetImageBitmapException)
            {
                // Combines the mapped or generic message with the trailing resource text. It then
                // removes every failed image from the tray so a retry skips them, and logs the
                // inner exception.
                GetImageBitmapException exp = (GetImageBitmapException)ex;
                ErrorCode errorCode;
                string errMsg;
                bool processed = ProcessDestinationException(exp, out errorCode, out errMsg);
                if (!processed)
                {
                    errMsg = Properties.Resources.ErrorMsgSendToGalleryFailed;
                    errorCode = ErrorCode.AgGeneral;
                }

                string errorMessage = string.Format("{0}{1}", errMsg, Properties.Resources.ErrorMsgGetOriginalBitmapFailTrailingMsg);
                NotifyUser(errorMessage, errorCode);

                foreach (Image image in exp.FailedImages)
                {
                    m_MediaElementTray.Remove(image);
                }

                Log(exp.InnerExp);
            }
            else if (ex is Inkjet.Destination.IO.Exceptions)
            {
                Inkjet.Destination.IO.Exceptions destinationException = (Inkjet.Destination.IO.Exceptions)ex;
                NotifyUser(destinationException.ErrorMessage, destinationException.ErrorCode);
            }
            else
            {
                NotifyUser(Properties.Resources.ErrorMsgSendToGalleryFailed, ErrorCode.AgSendToGalleryFailed);
            }
            
             // Runs for every branch, so a bitmap failure is logged twice: inner exception above,
             // outer one here.
             Log(ex);
        }

        /// <summary>
        /// Validates the album choice and selected images, uploads them, and then may open the
        /// album page and reload the list. Every early return leaves the cursor reset by the
        /// finally block.
        /// </summary>
        private void Do()
        {
            try
            {
                bool createNewAblum = this.m_GalleryNewAlbumRadioButton.Checked;
                string albumId;
                string albumTitle;
                if (createNewAblum)
                {
                    albumId = string.Empty;
                    albumTitle = this.m_GalleryNewAlbumNameTextBox.Text;
                    // The trimmed name is written back into the text box. A whitespace-only name,
                    // such as "   ", becomes empty and is rejected with a message.
                    albumTitle = albumTitle != null ? albumTitle.Trim() : string.Empty;
                    this.m_GalleryNewAlbumNameTextBox.Text = albumTitle;
                    if (string.IsNullOrEmpty(albumTitle))
                    {
                        System.Windows.Forms.MessageBox.Show(Properties.Resources.ErrorMsgEmptyGalleryAlbumName);
                        return;
                    }
                }
                else
                {
                    // With no album selected, the method returns silently without telling the
                    // user.
                    Album selectedAlbum = (Album)m_GalleryAlbumComboBox.SelectedItem;
                    if (selectedAlbum == null)
                    {
                        return;
                    }

                    albumId = selectedAlbum.CollectionId;
                    albumTitle = selectedAlbum.Title;
                }

                // An empty selection also returns silently; the send button is normally disabled
                // in that state.
                IList<Image> selectedImages = GetSelectedImages();
                if (selectedImages.Count == 0)
                {
                    return;
                }

                bool allSucceed;
                try
                {
                    var failedImages = m_FenriRelManager.SendToGallery(selectedImages, ref albumId, albumTitle, createNewAblum);

                    int succCount = failedImages == null ? 0 : failedImages.Count;
                    string message = string.Format(Properties.Resources.NotifyDestinationSendToGalleryFinished, succCount);
                    NotifyUser(message);
                    allSucceed = (succCount == selectedImages.Count);
                }
                catch (Exception ex)
                {
                    // Returning here skips opening the album page and reloading the list after any
                    // failed upload.
                    ProcessSendToGalleryException(ex);
                    return;
                }

                // The album page opens only when the checkbox is ticked and allSucceed was set to
                // true.
                if (allSucceed && m_OpenGalleryCheckBox.Checked)
                {
                    m_FenriRelManager.OpenAlbumPage(albumId);
                }

                // Reloads the combo box so a newly created album becomes selectable.
                if (createNewAblum && !string.IsNullOrEmpty(albumId))
                {
                    UpdateGalleryPanel();
                }
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        private void m_SendToGalleryButton_Click(object sender, EventArgs e)
        {
            DoSendToGallery();
        }

        /// <summary>
        /// Never returns null. With no tray or no selection it returns an empty list, and media
        /// elements that are not Image are skipped.
        /// </summary>
        public IList<Image> GetSelectedImages()
        {
            IList<Image> images = new List<Image>();
            if (m_MediaElementTray != null && m_MediaElementTray.SelectedMediaElements != null)
            {
                foreach (MediaElement image in m_MediaElementTray.SelectedMediaElements)
                {
                    if (image is Image)
                    {
                        images.Add(image as Image);
                    }
                }
            }

            return images;
        }

        /// <summary>
        /// Sending needs at least one selected image and, for a new album, a name with non-space
        /// characters. For example, 2 images with the new-album option and name "  " leaves the
        /// button disabled. With the existing-album option, no combo selection is required here.
        /// The navigator bar follows the button only while the sub panel is enabled.
        /// </summary>
        private void UpdateSendToGalleryButtonState()
        {
            bool albumNameSpecified = this.m_GalleryNewAlbumNameTextBox.Text != null && m_GalleryNewAlbumNameTextBox.Text.Trim().Length > 0;
            this.m_SendToGalleryButton.Enabled = GetSelectedImages().Count > 0
                                                 && (this.m_GalleryNewAlbumRadioButton.Checked ? albumNameSpecified : true);
            if (this.m_SendToGallerySubPanel.Enabled)
            {
                InternetUtility.SetNaviagtorBar(this.m_SendToGalleryButton.Enabled);
            }
        }

        /// <summary>
        /// Disables the whole sub panel and turns the navigator action off while albums load
        /// synchronously. The login dialog position is set only for the duration of the fetch and
        /// cleared afterwards.
        /// </summary>
        internal void UpdateGalleryPanel()
        {
            this.m_SendToGallerySubPanel.Enabled = false;
            ResetNavigatorCommands();
            InternetUtility.SetNaviagtorBar(this.m_SendToGalleryButton.Enabled & m_SendToGallerySubPanel.Enabled);

            this.Cursor = Cursors.AppStarting;
            m_FenriRelManager.LoginDialogFormLocation = this.PointToScreen(this.Location);
            List<Album> aList = m_FenriRelManager.GetAlbumList();
            this.Cursor = Cursors.Default;
            m_FenriRelManager.LoginDialogFormLocation = System.Drawing.Point.Empty;
            
            // With no albums, the combo box is emptied, the new-album option is forced, and the
            // method returns before the navigator update at the end.
            bool noAlbums = aList.Count == 0;
            this.m_GalleryExistingAlbumRadioButton.Enabled = !noAlbums;
            if (noAlbums)
            {
                this.m_GalleryAlbumComboBox.Items.Clear();
                this.m_GalleryAlbumComboBox.Text = string.Empty;
                this.m_GalleryExistingAlbumRadioButton.Checked = false;
                this.m_GalleryNewAlbumRadioButton.Checked = true;
                this.m_SendToGallerySubPanel.Enabled = true;
                return;
            }

            // Keeps the previous choice by matching CollectionId in the new list. For example, if
            // the old selection is now at index 3 it stays selected; if it disappeared, index 0 is
            // chosen.
            Album selectedAlbum = this.m_GalleryAlbumComboBox.SelectedItem as Album;

            List<Album> albumList = new List<Album>(aList.Count);
            int selectedIndex = 0;
            for (int i = 0; i < aList.Count; ++i)
            {
                Album album = aList[i];
                if (selectedAlbum != null && album.CollectionId == selectedAlbum.CollectionId)
                {
                    selectedIndex = i;
                }

                albumList.Add(album);
            }

            this.m_GalleryAlbumComboBox.Items.Clear();
            this.m_GalleryAlbumComboBox.Items.AddRange(albumList);
            this.m_GalleryAlbumComboBox.SelectedIndex = selectedIndex;
            // A first load with neither option checked defaults to the existing-album option.
            if (!this.m_GalleryNewAlbumRadioButton.Checked && !this.m_GalleryExistingAlbumRadioButton.Checked)
            {
                this.m_GalleryExistingAlbumRadioButton.Checked = true;
            }

            this.m_SendToGallerySubPanel.Enabled = true;
            InternetUtility.SetNaviagtorBar(this.m_SendToGalleryButton.Enabled & m_SendToGallerySubPanel.Enabled);
        }

        /// <summary>
        /// Selection changes and tray content changes both go to one handler. The final call sets
        /// the initial button state even when there is no tray.
        /// </summary>
        private void InitializeMediaTray()
        {
            m_MediaElementTray = ServiceLocator.Current.GetService<IMediaElementTray>();
            if (m_MediaElementTray != null)
            {
                m_MediaElementTray.MediaElements.CollectionChanged += new NotifyCollectionChangedEventHandler(MediaElements_CollectionChanged);
                m_MediaElementTray.SelectedMediaElements.CollectionChanged += new NotifyCollectionChangedEventHandler(MediaElements_CollectionChanged);
            }

            OnMediaElementsListChanged();
        }

        private void MediaElements_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            OnMediaElementsListChanged();
        }

        private void OnMediaElementsListChanged()
        {
            UpdateSendToGalleryButtonState();
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
        }

        /// <summary>
        /// Captures the working directory and restores it afterwards, along with the cursor. It
        /// also enables the navigator's last command, even when Do returns early or handles an
        /// exception.
        /// </summary>
        private void DoSendToGallery()
        {
            this.Cursor = Cursors.WaitCursor;
            string orignalWorkingDirectory = Environment.CurrentDirectory;
            try
            {
                this.Do();
            }
            finally
            {
                SetDoneButton();
                this.Cursor = Cursors.Default;
                Environment.CurrentDirectory = orignalWorkingDirectory;
            }
        }

        /// <summary>
        /// With more than two navigator commands, the second-to-last is replaced by an upload
        /// command using the button's text. For example, with 4 commands index 2 is replaced.
        /// ResetCommands is then flagged.
        /// </summary>
        private void ResetNavigatorCommands()
        {
            var navigationService = ServiceLocator.Current.GetService<INavigationService>();
            if (navigationService.Commands.Count > 2)
            {
                int index = navigationService.Commands.Count - 2;
                CustomCommand uploadCommand;
                Inkjet.Core.Action action = null;
                action = delegate() { DoSendToGallery(); };
                uploadCommand = new CustomCommand(action);
                navigationService.Commands[index] = uploadCommand;
                navigationService.Commands[index].Text = this.m_SendToGalleryButton.Text;
                navigationService.ResetCommands = true;
            }
        }

        /// <summary>
        /// Enables the last navigator command only when there are at least two and the last is not
        /// null. For example, with 3 commands it enables index 2.
        /// </summary>
        private void SetDoneButton()
        {
            var navigationService = ServiceLocator.Current.GetService<INavigationService>();
            if (navigationService != null && navigationService.Commands != null)
            {
                int commandsCount = navigationService.Commands.Count;
                if (commandsCount > 1 && navigationService.Commands[commandsCount - 1] != null)
                {
                    navigationService.Commands[commandsCount - 1].Enabled = true;
                }
            }
        }

#region Overrides

        /// <summary>
        /// Disposes designer components only on an explicit dispose, then defers to the base
        /// control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }
#endregion

        /// <summary>
        /// Designer layout: controls go into the sub panel, their look comes from resources, and
        /// the album name is capped at 200 characters. The handlers that drive the button state and
        /// upload are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(SendToGalleryPanel));
            this.m_SendToGallerySubPanel = new System.Windows.Forms.Panel();
            this.m_GalleryMainLabel = new System.Windows.Forms.Label();
            this.m_GalleryNewAlbumNameTextBox = new CommonControls.TextBox.CustomTextBox();
            this.m_GalleryNewAlbumRadioButton = new CommonControls.RadioButton.CustomRadioButton();
            this.m_GalleryExistingAlbumRadioButton =
                new CommonControls.RadioButton.CustomRadioButton();
            this.m_OpenGalleryCheckBox = new CommonControls.CheckBox.CustomCheckBox();
            this.m_GalleryAlbumComboBox = new CommonControls.ComboBox.CustomComboBox();
            this.m_SendToGalleryButton = new CommonControls.Button.CustomButton();
            this.m_SendToGallerySubPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_SendToGallerySubPanel
            // 
            this.m_SendToGallerySubPanel.BackColor = System.Drawing.Color.Transparent;
            this.m_SendToGallerySubPanel.Controls.Add(this.m_GalleryMainLabel);
            this.m_SendToGallerySubPanel.Controls.Add(this.m_GalleryNewAlbumNameTextBox);
            this.m_SendToGallerySubPanel.Controls.Add(this.m_GalleryNewAlbumRadioButton);
            this.m_SendToGallerySubPanel.Controls.Add(this.m_GalleryExistingAlbumRadioButton);
            this.m_SendToGallerySubPanel.Controls.Add(this.m_OpenGalleryCheckBox);
            this.m_SendToGallerySubPanel.Controls.Add(this.m_GalleryAlbumComboBox);
            this.m_SendToGallerySubPanel.Controls.Add(this.m_SendToGalleryButton);
            resources.ApplyResources(this.m_SendToGallerySubPanel, "m_SendToGallerySubPanel");
            this.m_SendToGallerySubPanel.Name = "m_SendToGallerySubPanel";
            // 
            // m_GalleryMainLabel
            // 
            resources.ApplyResources(this.m_GalleryMainLabel, "m_GalleryMainLabel");
            this.m_GalleryMainLabel.BackColor = System.Drawing.Color.Transparent;
            this.m_GalleryMainLabel.Name = "m_GalleryMainLabel";
            // 
            // m_GalleryNewAlbumNameTextBox
            // 
            this.m_GalleryNewAlbumNameTextBox.AllowedCharacters =
                ((System.Collections.Generic.List<char>)(resources.GetObject("m_GalleryNewAlbumNameTextBox.AllowedCharacters")));
            this.m_GalleryNewAlbumNameTextBox.BackColor = System.Drawing.Color.Transparent;
            this.m_GalleryNewAlbumNameTextBox.BeepIfMaximumLengthExceeded = true;
            this.m_GalleryNewAlbumNameTextBox.CharactersToUse = CommonControls.TextBox.CharacterSet.Both;
            resources.ApplyResources(this.m_GalleryNewAlbumNameTextBox, "m_GalleryNewAlbumNameTextBox");
            this.m_GalleryNewAlbumNameTextBox.MaxLength = 200;
            this.m_GalleryNewAlbumNameTextBox.Name = "m_GalleryNewAlbumNameTextBox";
            this.m_GalleryNewAlbumNameTextBox.PasswordChar = '\0';
            this.m_GalleryNewAlbumNameTextBox.ReadOnly = false;
            this.m_GalleryNewAlbumNameTextBox.RestrictedCharacters =
                ((System.Collections.Generic.List<char>)(resources.GetObject("m_GalleryNewAlbumNameTextBox.RestrictedCharacters")));
            this.m_GalleryNewAlbumNameTextBox.UseSystemPasswordChar = false;
            this.m_GalleryNewAlbumNameTextBox.TextChanged +=
                new System.EventHandler(this.m_GalleryNewAlbumNameTextBox_TextChanged);
            // 
            // m_GalleryNewAlbumRadioButton
            // 
            resources.ApplyResources(this.m_GalleryNewAlbumRadioButton, "m_GalleryNewAlbumRadioButton");
            this.m_GalleryNewAlbumRadioButton.BackColor = System.Drawing.Color.Transparent;
            this.m_GalleryNewAlbumRadioButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_GalleryNewAlbumRadioButton.Name = "m_GalleryNewAlbumRadioButton";
            this.m_GalleryNewAlbumRadioButton.TabStop = true;
            this.m_GalleryNewAlbumRadioButton.UseVisualStyleBackColor = false;
            this.m_GalleryNewAlbumRadioButton.CheckedChanged +=
                new System.EventHandler(this.m_GalleryNewAlbumRadioButton_CheckedChanged);
            // 
            // m_GalleryExistingAlbumRadioButton
            // 
            resources.ApplyResources(this.m_GalleryExistingAlbumRadioButton, "m_GalleryExistingAlbumRadioButton");
            this.m_GalleryExistingAlbumRadioButton.BackColor = System.Drawing.Color.Transparent;
            this.m_GalleryExistingAlbumRadioButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_GalleryExistingAlbumRadioButton.Name = "m_GalleryExistingAlbumRadioButton";
            this.m_GalleryExistingAlbumRadioButton.TabStop = true;
            this.m_GalleryExistingAlbumRadioButton.UseVisualStyleBackColor = true;
            this.m_GalleryExistingAlbumRadioButton.CheckedChanged +=
                new System.EventHandler(this.m_GalleryExistingAlbumRadioButton_CheckedChanged);
            // 
            // m_OpenGalleryCheckBox
            // 
            resources.ApplyResources(this.m_OpenGalleryCheckBox, "m_OpenGalleryCheckBox");
            this.m_OpenGalleryCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.m_OpenGalleryCheckBox.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_OpenGalleryCheckBox.Name = "m_OpenGalleryCheckBox";
            this.m_OpenGalleryCheckBox.UseVisualStyleBackColor = true;
            // 
            // m_GalleryAlbumComboBox
            // 
            resources.ApplyResources(this.m_GalleryAlbumComboBox, "m_GalleryAlbumComboBox");
            this.m_GalleryAlbumComboBox.MaxDropDownItems = 8;
            this.m_GalleryAlbumComboBox.Name = "m_GalleryAlbumComboBox";
            this.m_GalleryAlbumComboBox.UseVisualStyleBackColor = false;
            // 
            // m_SendToGalleryButton
            // 
            this.m_SendToGalleryButton.ButtonStyle = CommonControls.Button.ButtonStyle.NavigationButton;
            resources.ApplyResources(this.m_SendToGalleryButton, "m_SendToGalleryButton");
            this.m_SendToGalleryButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_SendToGalleryButton.Name = "m_SendToGalleryButton";
            this.m_SendToGalleryButton.UseVisualStyleBackColor = true;
            this.m_SendToGalleryButton.Click += new System.EventHandler(this.m_SendToGalleryButton_Click);
            // 
            // SendToGalleryPanel
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.m_SendToGallerySubPanel);
            resources.ApplyResources(this, "$this");
            this.Name = "SendToGalleryPanel";
            this.m_SendToGallerySubPanel.ResumeLayout(false);
            this.m_SendToGallerySubPanel.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
