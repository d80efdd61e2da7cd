/*
 * Hosts the controls for sending images selected in the shared media tray to an EasyShare album:
 * either an existing album picked in a combo box or a new one named in a text box. The tray's
 * collection events, the two radio buttons and the album-name text all feed
 * UpdateSendToEasyShareButtonState, which enables the send button and the matching navigation
 * command. UpdateEasySharePanel reloads albums from the EasySharePlatform singleton and installs
 * DoSendToEasyShare as a navigation command, so the button and the navigation bar share one path.
 * DoSendToEasyShare wraps Do, which executes a SendToEasyShareAlbumAction and routes any exception
 * to ProcessSendToEasyShareException.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Inkjet.Core;
using Inkjet.Core.Media;
using Inkjet.Core.Navigation;
using Inkjet.Core.Statistics;
using Inkjet.Core.Tray;
using Inkjet.Core.Workflow;
using Inkjet.Diagnostics;
using Inkjet.Diagnostics.Logging;
using Inkjet.DeviceSettings;
using Inkjet.Destination.IO;
using Inkjet.EasyShare.Properties;
using Resources = Inkjet.EasyShare.Properties.Resources;
using Inkjet.Localization;
using ShellLib;
using CommonControls.Forms;

namespace Inkjet.EasyShare
{
    public class SendToEasySharePanel : UserControl
    {
        /// <summary>
        /// Shared platform singleton; every album list, Initialized check and send action on this
        /// panel goes through it.
        /// </summary>
        private EasySharePlatform m_EasySharePlatformInstance;
        /// <summary>
        /// May be null; GetSelectedImages then returns an empty list, so the button state always
        /// comes out disabled.
        /// </summary>
        private IMediaElementTray m_MediaElementTray;

		public SendToEasySharePanel()
		{
			InitializeComponent();

            // Runs before m_EasySharePlatformInstance is assigned, so the
            // OnMediaElementsListChanged call at its end sees a null platform and leaves the
            // button state alone.
            InitializeMediaTray();

            m_EasySharePlatformInstance = EasySharePlatform.Instance;
            // If the package's background load has not initialized the platform, it is initialized
            // here, synchronously in the constructor.
            if (!m_EasySharePlatformInstance.Initialized)
            {
                // bypass init cache to avoid that some albums were created by not cached yet.
                m_EasySharePlatformInstance.Initialize(false);
            }

            // Handlers are attached last, after the controls and the platform field exist, so they
            // never run against an unassigned platform.
            m_EasyShareSelectExistRadioButton.CheckedChanged += new EventHandler(m_EasyShareSelectExistRadioButton_CheckedChanged);
            m_EasyShareCreateNewRadioButton.CheckedChanged += new EventHandler(m_EasyShareCreateNewRadioButton_CheckedChanged);
            m_EasyShareNewAlbumTextBox.TextChanged += new EventHandler(m_EasyShareNewAlbumTextBox_TextChanged);
		}

        #region Log

        /// <summary>
        /// Each overload forwards to Logger.Log tagged with this panel's type, so entries from
        /// every instance share one source.
        /// </summary>
        public static void Log(Exception ex)
        {
            Logger.Log(typeof(SendToEasySharePanel), ex);
        }

        public static void Log(string message)
        {
            Logger.Log(typeof(SendToEasySharePanel), message);
        }

        public static void Log(string message, int succ)
        {
            Logger.Log(typeof(SendToEasySharePanel), message, succ);
        }


        #endregion Log



        #region UI operations

        /// <summary>
        /// Event handler as the state of "select exist" changed.
        /// When select existing album was checked, set its sub-component to be enabled
        /// else set them not be enabled.
        /// </summary>
        void m_EasyShareSelectExistRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            // The combo box is usable only while the existing-album radio is checked; the button
            // is rechecked because the mode decides whether a name is required.
            m_AlbumsComboBox.Enabled = m_EasyShareSelectExistRadioButton.Checked;
            UpdateSendToEasyShareButtonState();
        }

        /// <summary>
        /// Event handler as the state of "Create New" changed.
        /// When create new album was checked, set its sub-component to be enabled
        /// else set them not be enabled.
        /// </summary>
        private void m_EasyShareCreateNewRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            m_EasyShareNewAlbumTextBox.Enabled = m_EasyShareCreateNewRadioButton.Checked;
            UpdateSendToEasyShareButtonState();
        }

        /// <summary>
        /// An edit can turn a blank name valid or invalid, so every text change rechecks the
        /// button.
        /// </summary>
        private void m_EasyShareNewAlbumTextBox_TextChanged(object sender, EventArgs e)
        {
            UpdateSendToEasyShareButtonState();
        }

        private void UpdateSendToEasyShareButtonState()
        {
            // Example: with create-new checked, a name of three spaces trims to length 0, so the
            // button stays disabled even with images selected; with select-existing checked only
            // the image count matters, and one selected image enables it.
            bool newAlbumNameValid = (m_EasyShareNewAlbumTextBox.Text != null) && (m_EasyShareNewAlbumTextBox.Text.Trim().Length > 0);
            m_EasyShareDoButton.Enabled = (GetSelectedImages().Count > 0) && (m_EasyShareCreateNewRadioButton.Checked ? newAlbumNameValid : true);
            // Keeps the navigation command at Count-2 in step with the button, so both are enabled
            // or disabled together.
            SetNaviagtorBar(m_EasyShareDoButton.Enabled);
        }

        public void UpdateEasySharePanel()
        {
            // Visibility and sub-panel enablement track Initialized; an uninitialized platform
            // hides the panel and skips the album reload and the command reset.
            this.Visible = m_EasySharePlatformInstance.Initialized;

            m_EasyShareSubPanel.Enabled = m_EasySharePlatformInstance.Initialized;
            if (!m_EasySharePlatformInstance.Initialized)
            {
                return;
            }
            // When neither radio is checked, existing-album mode becomes the default; the
            // empty-album branch below can still override it.
            if (!m_EasyShareSelectExistRadioButton.Checked && !m_EasyShareCreateNewRadioButton.Checked)
            {
                m_EasyShareSelectExistRadioButton.Checked = true;
                m_EasyShareCreateNewRadioButton.Checked = false;
                m_EasyShareNewAlbumTextBox.Enabled = false;
            }

            m_EasyShareSubPanel.Enabled = true;
            // The previous selection is remembered by caption so it can be selected again after
            // the list is rebuilt.
            Item oldSelectedAlbum = (Item)m_AlbumsComboBox.SelectedItem;
            List<Item> albusItems = new List<Item>();
            int newSelectedIdx = -1;
            int idx = -1;
            foreach (ZenviTro.EasyShare.Album album in m_EasySharePlatformInstance.AlbumCollection)
            {
                Item item = new Item();
                item.FriendlyName = album.Caption;
                item.Value = album;
                albusItems.Add(item);
                idx++;
                // Matching is by caption, and with duplicate captions the last match wins.
                // Example: old selection "Trip" with albums ["Home", "Trip"] leaves idx at 1, so
                // index 1 is selected again.
                if (oldSelectedAlbum != null && oldSelectedAlbum.FriendlyName.Equals(item.FriendlyName))
                {
                    newSelectedIdx = idx;
                }
            }

            // if the collection of album is empty, disable "existing folder" option and enable "creat new folder"
            if (m_EasySharePlatformInstance.AlbumCollection.Count == 0)
            {
                m_EasyShareSelectExistRadioButton.Checked = false;
                m_EasyShareCreateNewRadioButton.Checked = true;
                m_EasyShareSelectExistRadioButton.Enabled = false;
                m_AlbumsComboBox.Enabled = false;

                m_EasyShareNewAlbumTextBox.Enabled = true;
            }
            else
            {
                // With albums present, the existing option is enabled again and the text box
                // follows whichever radio is checked.
                m_EasyShareSelectExistRadioButton.Enabled = true;
                m_EasyShareNewAlbumTextBox.Enabled = m_EasyShareCreateNewRadioButton.Checked;
            }

            // The list is rebuilt from scratch on each refresh, so added or removed albums show
            // up.
            m_AlbumsComboBox.Items.Clear();
            m_AlbumsComboBox.Items.AddRange(albusItems.ToArray());

            // A caption missing from the new list leaves newSelectedIdx at -1, and no index is
            // set.
            if ((newSelectedIdx != -1) && (newSelectedIdx < m_AlbumsComboBox.Items.Count))
            {
                m_AlbumsComboBox.SelectedIndex = newSelectedIdx;
            }


            ResetNavigatorCommands();
        }

        /// <summary>
        /// Returns a new list on each call, never null. Only selected tray elements that are Image
        /// are kept, and a missing tray or selection list yields an empty list.
        /// </summary>
        public IList<Image> GetSelectedImages()
        {
            IList<Image> selectedImages = new List<Image>();
            if ((m_MediaElementTray != null) && (m_MediaElementTray.SelectedMediaElements != null))
            {
                foreach (MediaElement mediaElement in m_MediaElementTray.SelectedMediaElements)
                {
                    if (mediaElement is Image)
                    {
                        selectedImages.Add(mediaElement as Image);
                    }
                }
            }
            return selectedImages;
        }
        #endregion

        #region media tray operations
        private void InitializeMediaTray()
        {
            m_MediaElementTray = Inkjet.Core.ServiceLocator.Current.GetService<IMediaElementTray>();
            if (m_MediaElementTray != null)
            {
                // One handler serves both the full element list and the selection, so adding,
                // removing or selecting elements all recheck the button.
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
            // Button updates are skipped until the platform exists and is initialized.
            if ((m_EasySharePlatformInstance != null) && (m_EasySharePlatformInstance.Initialized))
            {
                UpdateSendToEasyShareButtonState();
            }
        }
        #endregion

        /// <summary>
        /// Returns without doing anything when no images are selected. Otherwise it records usage
        /// data, executes the send action, reports how many images were sent and refreshes the
        /// album list.
        /// </summary>
        private void Do()
        {
            try
            {
                IList<Image> images = GetSelectedImages();
                if (images.Count == 0)
                {
                    return;
                }

                CollectEasyShareData(m_EasyShareCreateNewRadioButton.Checked, images.Count);
                // create send to action and execute
                SendToEasyShareAlbumAction action = new SendToEasyShareAlbumAction();
                // Existing mode sends the combo box text; new mode sends the trimmed text box
                // name, the same trimmed value the button state required to be non-empty.
                action.AlbumName = m_EasyShareSelectExistRadioButton.Checked ? m_AlbumsComboBox.Text : m_EasyShareNewAlbumTextBox.Text.Trim();
                action.EssPlatform = m_EasySharePlatformInstance;
                action.LaunchEss = m_EasyShareOpenSoftwareCheckBox.Checked;
                action.CreateNewAlbum = m_EasyShareCreateNewRadioButton.Checked;
                action.Execute(images);

                // Success is read back from each image's Sent flag after Execute. Example: 5
                // images with 3 marked Sent reports 3, and 0 sent shows no message at all.
                int nSucceedCount = 0;
                foreach (Image image in images)
                {
                    if (image.Sent)
                    {
                        nSucceedCount++;
                    }
                }
                if (nSucceedCount > 0)
                {
                    NotifyUser(string.Format(Resources.NotifyDestinationSendToEssSucceed, nSucceedCount));
                }

                UpdateEasySharePanel();
                GC.Collect();
            }
            catch (Exception ex)
            {
                // Any exception from the send is turned into a user notification here instead of
                // leaving Do.
                ProcessSendToEasyShareException(ex);
            }
        }

        private void m_EasyShareDoButton_Click(object sender, EventArgs e)
        {
            DoSendToEasyShare();
        }

        /// <summary>
        /// Type tests run in order and the first match picks the notification; every branch then
        /// reaches the final Log of the exception.
        /// </summary>
        private void ProcessSendToEasyShareException(Exception ex)
        {
            if (ex is ExceptionAlbumAlreadyExist)
            {
                NotifyUser(Resources.ErrorMsgAlbumNameAlreadyExists);
            }
            else if (ex is OutOfMemoryException)
            {
                NotifyUser(Resources.OutofMemoryDestination, ErrorCode.SendToEasyShareGetBitmapOutOfMemoryException);
            }
            else if (ex is GetImageBitmapException)
            {
                // For bitmap failures the inner exception chooses the message and code;
                // unrecognized inner types fall back to the generic send-failed message with
                // GenericDestinationError.
                GetImageBitmapException iex = (GetImageBitmapException)ex;
                ErrorCode errCode;
                string errorMessage;
                bool processed = ProcessDestinationException(iex, out errCode, out errorMessage);
                if (!processed)
                {
                    errorMessage = Resources.ErrorMsgSendToEasyShareFailed;
                    errCode = ErrorCode.GenericDestinationError;
                }

                // The trailing resource text is appended with no separator.
                string errorMessageTrailing = string.Format("{0}{1}", errorMessage, Resources.ErrorMsgGetOriginalBitmapFailTrailingMsg);
                NotifyUser(errorMessageTrailing, errCode);

                // Images whose bitmap could not be read are removed from the tray.
                foreach (Image img in iex.FailedImages)
                {
                    m_MediaElementTray.Remove(img);
                }
                // Both this inner exception and the outer one below are logged.
                Log(iex.InnerExp);
            }
            else if (ex is Exceptions)
            {
                // Exceptions carries its own message and error code, which are passed on
                // unchanged.
                Exceptions ioexp = (Exceptions)ex;
                NotifyUser(ioexp.ErrorMessage, ioexp.ErrorCode);
            }
            else
            {
                NotifyUser(Resources.ErrorMsgSendToEasyShareFailed, ErrorCode.SendToEasyShareFailed);
            }

            Log(ex);
        }

        /// <summary>
        /// Maps the inner exception of a bitmap failure to a resource message and error code. It
        /// returns false and leaves the empty message and GenericDestinationError defaults for any
        /// inner type outside the four handled ones. Derived types match too, so an
        /// ArgumentNullException takes the ArgumentException branch.
        /// </summary>
        private bool ProcessDestinationException(GetImageBitmapException ex, out ErrorCode errorCode, out string errorMessage)
        {
            errorMessage = string.Empty;
            errorCode = ErrorCode.GenericDestinationError;
            if (ex.InnerExp is FileLoadException)
            {
                errorMessage = Resources.ErrorMsgLoadPictureGenericFailed;
                errorCode = ErrorCode.SendToEasyShareGetBitmapFileLoadException;
            }
            else if (ex.InnerExp is FileNotFoundException)
            {
                errorMessage = Resources.ErrorMsgFileNotFound;
                errorCode = ErrorCode.SendToEasyShareGetBitmapFileNotFoundException;
            }
            else if (ex.InnerExp is OutOfMemoryException)
            {
                errorMessage = Resources.OutofMemoryDestination;
                errorCode = ErrorCode.SendToEasyShareGetBitmapOutOfMemoryException;
            }
            else if (ex.InnerExp is ArgumentException)
            {
                errorMessage = Resources.ErrorMsgLoadPictureInvalidPictureFormat;
                errorCode = ErrorCode.SendToEasyShareGetBitmapArgumentException;
            }
            else
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// A null or empty message shows nothing; otherwise the message is shown through
        /// MessageForm with this panel as owner.
        /// </summary>
        private void NotifyUser(string message)
        {
            if (!string.IsNullOrEmpty(message))
            {
                MessageForm.Show(this, message, "<<ProductName>>");
            }
        }

        /// <summary>
        /// Reports through the IErrorHandler service rather than a direct dialog; an empty message
        /// or a missing handler means nothing is reported.
        /// </summary>
        private void NotifyUser(string message, ErrorCode errorCode)
        {
            if (!String.IsNullOrEmpty(message))
            {
                IErrorHandler errorHandler = Inkjet.Core.ServiceLocator.Current.GetService<IErrorHandler>();
                if (errorHandler != null)
                {
                    errorHandler.HandleError(this, errorCode, message);
                }
            }
        }


        /// <summary>
        /// Records the send as a JPEG send-to job from the current picture source with the image
        /// count; failures are logged and swallowed, so data collection never stops the send.
        /// </summary>
        private void CollectEasyShareData(bool isNewAlbum, int imageCount)
        {
            DataCollector collector = new DataCollector();
            PictureSource pictureSource = GetPictureSource();
            ImageSaveParameter imageSaveParameter = new ImageSaveParameter(System.Drawing.Imaging.ImageFormat.Jpeg.ToString(), 0);

            try
            {
                collector.DumpSendToJob(pictureSource, SendToAppEnum.EasyShare, imageSaveParameter, imageCount);
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogCategory.Diagnostic, this);
            }
        }

        /// <summary>
        /// Only the Scan workflow maps to ScanToApp; Edit, any other workflow and no current
        /// workflow all map to Printing.
        /// </summary>
        private PictureSource GetPictureSource()
        {
            PictureSource pictureSource = PictureSource.Printing;
            IWorkBench workbench = Inkjet.Core.ServiceLocator.Current.GetService<IWorkBench>();
            if (workbench.CurrentWorkflow == null) return pictureSource;

            if (workbench.GetWorkflow("Scan") == workbench.CurrentWorkflow)
            {
                pictureSource = PictureSource.ScanToApp;
            }
            else if (workbench.GetWorkflow("Edit") == workbench.CurrentWorkflow)
            {
                pictureSource = PictureSource.Printing;
            }

            return pictureSource;
        }

        /// <summary>
        /// Enable or disable navigation done button
        /// </summary>
        /// <param name="status">true to enable and false to disable</param>
        private void SetNaviagtorBar(bool status)
        {
            // Acts only on the page named Finish when more than two commands exist. The command at
            // Count-2 is toggled, so with four commands index 2 changes.
            INavigationService nav = Inkjet.Core.ServiceLocator.Current.GetService<INavigationService>();
            if ((nav != null) && (nav.CurrentWorkflow != null) && (null != nav.CurrentWorkflow.CurrentPage))
            {
                WorkflowPage workflowPage = nav.CurrentWorkflow.CurrentPage;
                if ((workflowPage.Name.Equals("Finish")) && (nav != null) && (nav.Commands.Count > 2))
                {
                    int buttonCount = nav.Commands.Count - 2;
                    nav.Commands[buttonCount].Enabled = status;
                }
            }
        }

        /// <summary>
        /// Shared entry point for the panel button and the navigation command installed by
        /// ResetNavigatorCommands; a wait cursor shows while Do runs.
        /// </summary>
        private void DoSendToEasyShare()
        {
            this.Cursor = Cursors.WaitCursor;

            // restore the current directory since Savechanges may change the current direcotry to the folder where the program has started.

            string oldCurrentDirectory = Environment.CurrentDirectory;
            try
            {
                Do();
            }
            finally
            {
                // The finally block re-enables the last navigation command, resets the cursor and
                // restores the working directory whether Do returns or throws.
                SetDoneButton();
                this.Cursor = Cursors.Default;

                Environment.CurrentDirectory = oldCurrentDirectory;
            }
        }

        /// <summary>
        /// Enables the last navigation command whenever there are at least two commands and that
        /// entry is not null.
        /// </summary>
        private void SetDoneButton()
        {
            INavigationService nav = Inkjet.Core.ServiceLocator.Current.GetService<INavigationService>();
            if ((nav != null) && (nav.Commands != null))
            {
                int commandsCount = nav.Commands.Count;
                if ((commandsCount > 1) && (nav.Commands[commandsCount - 1] != null))
                {
                    nav.Commands[commandsCount - 1].Enabled = true;
                }
            }
        }

        private void ResetNavigatorCommands()
        {
            // Replaces the command at Count-2 with a CustomCommand that calls DoSendToEasyShare,
            // labels it like the panel button and sets ResetCommands. Example: with four commands
            // index 2 is replaced, which is the same index SetNaviagtorBar toggles.
            INavigationService nav = Inkjet.Core.ServiceLocator.Current.GetService<INavigationService>();
            //The count of commands should bigger than 2, becasue in full-screen web-view mode, there there two commands CompleteCommand and ExitCommand
            if (nav.Commands.Count > 2)
            {
                // re-create the done command and set it.
                int doButtonPostion = nav.Commands.Count - 2;

                Core.Action doAction = null;
                doAction = new Core.Action(DoSendToEasyShare);
                nav.Commands[doButtonPostion] = new CustomCommand(doAction);
                nav.Commands[doButtonPostion].Text = m_EasyShareDoButton.Text;
                nav.ResetCommands = true;
            }
        }

        #region Designer generated code

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel m_EasyShareSubPanel;
        private System.Windows.Forms.Label m_SendToESSDescLabel;
        /// <summary>
        /// InitializeComponent limits this box to the resource-defined allowed characters and to
        /// 1024 characters.
        /// </summary>
        private CommonControls.TextBox.CustomTextBox m_EasyShareNewAlbumTextBox;
        private CommonControls.CheckBox.CustomCheckBox m_EasyShareOpenSoftwareCheckBox;
        private CommonControls.ComboBox.CustomComboBox m_AlbumsComboBox;
        /// <summary>
        /// Its Click handler is hooked in InitializeComponent and calls DoSendToEasyShare.
        /// </summary>
        private CommonControls.Button.CustomButton m_EasyShareDoButton;
        private CommonControls.RadioButton.CustomRadioButton m_EasyShareCreateNewRadioButton;
        private CommonControls.RadioButton.CustomRadioButton m_EasyShareSelectExistRadioButton;

        /// <summary>
        /// Disposes the designer components container along with the control.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SendToEasySharePanel));
            this.m_EasyShareSubPanel = new System.Windows.Forms.Panel();
            this.m_SendToESSDescLabel = new System.Windows.Forms.Label();
            this.m_EasyShareNewAlbumTextBox = new CommonControls.TextBox.CustomTextBox();
            this.m_EasyShareOpenSoftwareCheckBox = new CommonControls.CheckBox.CustomCheckBox();
            this.m_AlbumsComboBox = new CommonControls.ComboBox.CustomComboBox();
            this.m_EasyShareDoButton = new CommonControls.Button.CustomButton();
            this.m_EasyShareCreateNewRadioButton = new CommonControls.RadioButton.CustomRadioButton();
            this.m_EasyShareSelectExistRadioButton = new CommonControls.RadioButton.CustomRadioButton();
            this.m_EasyShareSubPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_EasyShareSubPanel
            // 
            this.m_EasyShareSubPanel.Controls.Add(this.m_SendToESSDescLabel);
            this.m_EasyShareSubPanel.Controls.Add(this.m_EasyShareNewAlbumTextBox);
            this.m_EasyShareSubPanel.Controls.Add(this.m_EasyShareOpenSoftwareCheckBox);
            this.m_EasyShareSubPanel.Controls.Add(this.m_AlbumsComboBox);
            this.m_EasyShareSubPanel.Controls.Add(this.m_EasyShareDoButton);
            this.m_EasyShareSubPanel.Controls.Add(this.m_EasyShareCreateNewRadioButton);
            this.m_EasyShareSubPanel.Controls.Add(this.m_EasyShareSelectExistRadioButton);
            resources.ApplyResources(this.m_EasyShareSubPanel, "m_EasyShareSubPanel");
            this.m_EasyShareSubPanel.Name = "m_EasyShareSubPanel";
            // 
            // m_SendToESSDescLabel
            // 
            resources.ApplyResources(this.m_SendToESSDescLabel, "m_SendToESSDescLabel");
            this.m_SendToESSDescLabel.BackColor = System.Drawing.Color.Transparent;
            this.m_SendToESSDescLabel.Name = "m_SendToESSDescLabel";
            // 
            // m_EasyShareNewAlbumTextBox
            // 
            this.m_EasyShareNewAlbumTextBox.AllowedCharacters = ((System.Collections.Generic.List<char>)(resources.GetObject("m_EasyShareNewAlbumTextBox.AllowedCharacters")));
            this.m_EasyShareNewAlbumTextBox.BackColor = System.Drawing.Color.Transparent;
            this.m_EasyShareNewAlbumTextBox.BeepIfMaximumLengthExceeded = true;
            this.m_EasyShareNewAlbumTextBox.CharactersToUse = CommonControls.TextBox.CharacterSet.AllowedCharactersOnly;
            resources.ApplyResources(this.m_EasyShareNewAlbumTextBox, "m_EasyShareNewAlbumTextBox");
            this.m_EasyShareNewAlbumTextBox.MaxLength = 1024;
            this.m_EasyShareNewAlbumTextBox.Name = "m_EasyShareNewAlbumTextBox";
            this.m_EasyShareNewAlbumTextBox.PasswordChar = '\0';
            this.m_EasyShareNewAlbumTextBox.ReadOnly = false;
            this.m_EasyShareNewAlbumTextBox.RestrictedCharacters = ((System.Collections.Generic.List<char>)(resources.GetObject("m_EasyShareNewAlbumTextBox.RestrictedCharacters")));
            this.m_EasyShareNewAlbumTextBox.UseSystemPasswordChar = false;
            // 
            // m_EasyShareOpenSoftwareCheckBox
            // 
            resources.ApplyResources(this.m_EasyShareOpenSoftwareCheckBox, "m_EasyShareOpenSoftwareCheckBox");
            this.m_EasyShareOpenSoftwareCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.m_EasyShareOpenSoftwareCheckBox.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_EasyShareOpenSoftwareCheckBox.Name = "m_EasyShareOpenSoftwareCheckBox";
            this.m_EasyShareOpenSoftwareCheckBox.UseVisualStyleBackColor = true;
            // 
            // m_AlbumsComboBox
            // 
            resources.ApplyResources(this.m_AlbumsComboBox, "m_AlbumsComboBox");
            this.m_AlbumsComboBox.MaxDropDownItems = 8;
            this.m_AlbumsComboBox.Name = "m_AlbumsComboBox";
            this.m_AlbumsComboBox.UseVisualStyleBackColor = false;
            // 
            // m_EasyShareDoButton
            // 
            this.m_EasyShareDoButton.ButtonStyle = CommonControls.Button.ButtonStyle.Command;
            resources.ApplyResources(this.m_EasyShareDoButton, "m_EasyShareDoButton");
            this.m_EasyShareDoButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_EasyShareDoButton.Name = "m_EasyShareDoButton";
            this.m_EasyShareDoButton.UseVisualStyleBackColor = true;
            this.m_EasyShareDoButton.Click += new System.EventHandler(this.m_EasyShareDoButton_Click);
            // 
            // m_EasyShareCreateNewRadioButton
            // 
            resources.ApplyResources(this.m_EasyShareCreateNewRadioButton, "m_EasyShareCreateNewRadioButton");
            this.m_EasyShareCreateNewRadioButton.BackColor = System.Drawing.Color.Transparent;
            this.m_EasyShareCreateNewRadioButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_EasyShareCreateNewRadioButton.Name = "m_EasyShareCreateNewRadioButton";
            this.m_EasyShareCreateNewRadioButton.TabStop = true;
            this.m_EasyShareCreateNewRadioButton.UseVisualStyleBackColor = false;
            // 
            // m_EasyShareSelectExistRadioButton
            // 
            resources.ApplyResources(this.m_EasyShareSelectExistRadioButton, "m_EasyShareSelectExistRadioButton");
            this.m_EasyShareSelectExistRadioButton.BackColor = System.Drawing.Color.Transparent;
            this.m_EasyShareSelectExistRadioButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_EasyShareSelectExistRadioButton.Name = "m_EasyShareSelectExistRadioButton";
            this.m_EasyShareSelectExistRadioButton.TabStop = true;
            this.m_EasyShareSelectExistRadioButton.UseVisualStyleBackColor = true;
            // 
            // SendToEasySharePanel
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.m_EasyShareSubPanel);
            resources.ApplyResources(this, "$this");
            this.Name = "SendToEasySharePanel";
            this.m_EasyShareSubPanel.ResumeLayout(false);
            this.m_EasyShareSubPanel.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
        #endregion
    }
}
