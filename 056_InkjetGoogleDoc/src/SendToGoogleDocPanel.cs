/*
 * User control that sends the selected images to Google Docs through the shared GoogleDocManager.
 * The send button stays enabled only while images are selected and the user is logged in, and it
 * is updated on tray changes, manager events and its own control events. DoUpload, started by the
 * button or by the navigator command that UpdatePanel installs, runs the manager's Upload on a
 * worker thread while a modal progress form blocks the UI thread. The worker records a failure in
 * m_UploadFailed and reports it through ErrorHandler on the UI thread. After an OK result with no
 * failure, the selected images are flagged as sent and a count is shown.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using CommonControls.Forms;
using Google.Documents;
using Google.GData.Client;
using Google.GData.Documents;
using Inkjet.Configuration;
using Inkjet.Core;
using Inkjet.Core.Media;
using Inkjet.Core.Navigation;
using Inkjet.Core.Packages;
using Inkjet.Core.Regions;
using Inkjet.Core.Tray;
using Inkjet.Diagnostics;
using Inkjet.Diagnostics.Logging;
using Inkjet.Core.Workflow;
using Inkjet.Utilities;
using InternetUtility = Inkjet.FenriRel.InternetUtility;

namespace Inkjet.GoogleDoc
{
    [System.ComponentModel.DesignerCategory("UserControl")]
    public partial class SendToGoogleDocPanel : UserControl
    {
        #region private member variables
        /// <summary>
        /// Null when no tray service is registered; the control then reacts only to manager events
        /// and its own controls.
        /// </summary>
        private IMediaElementTray m_MediaElementTray;

        private GoogleDocManager m_GoogleDocManager = GoogleDocManager.Instance;

        /// <summary>
        /// Holds the worker for the current upload; the cancel handler waits on it.
        /// </summary>
        private Thread m_UploadThread;

        /// <summary>
        /// Set by the worker when the upload throws; cleared before each upload starts.
        /// </summary>
        private volatile bool m_UploadFailed;

        #endregion

        #region public APIs

        public SendToGoogleDocPanel()
        {
            InitializeComponent();

            InitUI();

            InitializeMediaTray();
            m_GoogleDocManager.FolderLoaded += new EventHandler(m_GoogleDocManager_FolderLoaded);
            m_GoogleDocManager.ElementsChanged += new EventHandler(m_GoogleDocManager_ElementsChanged);
            m_GoogleDocManager.UploadFinished += new EventHandler<SendToGoogleDocCompletedEventArgs>(m_GoogleDocManager_UploadFinished);
        }

        private void InitUI()
        {
            //Hide the album related controls and move the remaining ones up.
            m_GoogleDocExistingAlbumRadioButton.Visible = false;
            m_GoogleDocsAlbumComboBox.Visible = false;
            m_GoogleDocNewAlbumRadioButton.Visible = false;
            m_GoogleDocsNewAlbumNameTextBox.Visible = false;
            // The album controls are hidden, so the check box and button are moved up into the
            // space they free.
            m_OpenGoogleDocCheckBox.Location = new Point(28, 45);
            this.m_SendToGoogleDocButton.Location = new Point(142, 78);
        }

        /// <summary>
        /// Get service for tray.
        /// </summary>
        private void InitializeMediaTray()
        {
            m_MediaElementTray = ServiceLocator.Current.GetService<IMediaElementTray>();

            if (m_MediaElementTray != null)
            {
                m_MediaElementTray.MediaElements.CollectionChanged += MediaElements_CollectionChanged;

                m_MediaElementTray.SelectedMediaElements.CollectionChanged += MediaElements_CollectionChanged;
            }

            // Called even without a tray so that the button state is set once at construction.
            OnMediaElementsListChanged();
        }

        /// <summary>
        /// Handle changes of the tray or selected media elements.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MediaElements_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.OnMediaElementsListChanged();
        }

        /// <summary>
        /// If the media elements have changed, update the state of the send button.
        /// </summary>
        private void OnMediaElementsListChanged()
        {
            this.UpdateSendToGoogleDocButtonState();
        }

        /// <summary>
        /// Re-enters itself on the UI thread through Invoke when a caller, such as the FolderLoaded
        /// handler, runs on another thread. The combo box is cleared first; with no folders it
        /// stays empty and its Enabled state is left unchanged.
        /// </summary>
        public void UpdateFolder()
        {
            if (this.InvokeRequired)
            {
                MethodInvoker method = new MethodInvoker(() =>
                {
                    this.UpdateFolder();
                });
                this.Invoke(method);
                return;
            }

            List<Document> allFolders = m_GoogleDocManager.AllFolders;

            m_GoogleDocsAlbumComboBox.Items.Clear();
            if (allFolders != null && allFolders.Count > 0)
            {
                m_GoogleDocsAlbumComboBox.Items.AddRange(allFolders.ToArray());
                m_GoogleDocsAlbumComboBox.Enabled = true;
            }
        }

        private void m_GoogleDocManager_ElementsChanged(object sender, EventArgs e)
        {
            this.UpdateSendToGoogleDocButtonState();
        }

        private void UpdateSendToGoogleDocButtonState()
        {
            // Both conditions must hold: for example, three selected images while logged out leave
            // the button disabled.
            this.m_SendToGoogleDocButton.Enabled = (m_GoogleDocManager.GetSelectedImages().Count > 0 && m_GoogleDocManager.IsLoggedIn);

            // The navigator bar follows the button only while the sub panel is enabled.
            if (m_SendToGoogleDocSubPanel.Enabled)
            {
                InternetUtility.SetNaviagtorBar(m_SendToGoogleDocButton.Enabled);
            }
        }

        private void m_GoogleDocManager_FolderLoaded(object sender, EventArgs e)
        {
            this.UpdateFolder();
        }

        private void m_GoogleDocManager_UploadFinished(object sender, SendToGoogleDocCompletedEventArgs e)
        {
            if (this.InvokeRequired)
            {
                MethodInvoker method = new MethodInvoker(() =>
                {
                    m_GoogleDocManager_UploadFinished(sender, e);
                });
                this.Invoke(method);
            }
        }

        private void m_SendToGoogleDocButton_Click(object sender, EventArgs e)
        {
            DoUpload();
        }

        private void DoUpload()
        {
            // With nothing selected this returns before the session check and leaves
            // FinishedImageCount untouched.
            if (m_GoogleDocManager.GetSelectedImages().Count == 0)
            {
                return;
            }

            try
            {
                string newDocName = ProductConfigService.Instance.ResolveString(Properties.Resources.UploadFolder);
                
                // Images are marked as sent and the count reported only when the upload completed.
                bool uploaded = false;
                // If the session check fails, no upload runs; uploaded stays false, so only the
                // count is reset.
                if (m_GoogleDocManager.SessionCheck())
                {
                    using (SendToGoogleDocProgressForm progressForm = new SendToGoogleDocProgressForm())
                    {
                        // Cleared before the thread starts so that a failure from an earlier run
                        // can't mark this one.
                        m_UploadFailed = false;
                        m_UploadThread = new Thread(delegate()
                        {
                            Upload(newDocName);
                        });
                        m_UploadThread.Start();
                        progressForm.InitializeProgress(m_GoogleDocManager.GetSelectedImages().Count, m_GoogleDocNewAlbumRadioButton.Checked);
                        progressForm.OperationCancelled += new EventHandler(progressForm_OperationCancelled);
                        // Blocks the UI thread until the progress form closes; the cancel handler
                        // runs while it is open.
                        DialogResult result = Window.ShowDialog(progressForm , this);
                        if (result == DialogResult.OK)
                        {
                            // An OK result alone is not enough; a failure recorded by the worker
                            // overrides it.
                            uploaded = !m_UploadFailed;
                            // Enable the next command which will bring up the website.
                            INavigationService navigationService = ServiceLocator.Current.GetService<INavigationService>();
                            // The last navigator command is enabled only when there are more than
                            // two commands, the same rule ResetNavigatorCommands uses.
                            if (navigationService.Commands.Count > 2)
                            {
                                int i = navigationService.Commands.Count - 1;
                                navigationService.Commands[i].Enabled = true;
                            }
                        }
                        // A new delegate with the same target and method is equal to the one
                        // added, so this removes the subscription before the form is disposed.
                        progressForm.OperationCancelled -= new EventHandler(progressForm_OperationCancelled);
                    }
                }

                // Runs only after a completed upload, so every selected image is flagged as sent.
                if (uploaded)
                {
                    foreach (Inkjet.Core.Media.Image image in m_GoogleDocManager.GetSelectedImages())
                    {
                        image.Sent = true;
                    }

                    string finishedMessage = string.Format(Properties.Resources.NotifyDestinationSendToGoogleDocFinished, m_GoogleDocManager.FinishedImageCount.ToString());
                    ErrorHandler.NotifyUser(this, finishedMessage);
                }
                // Reset after every attempt that gets past the empty check, successful or not.
                // Exceptions skip this and are only logged, never shown.
                m_GoogleDocManager.FinishedImageCount = 0;
            }
            catch (Exception exp)
            {
                LoggerManager.Write(exp, LogPriority.High, this);
            }
        }

        private void progressForm_OperationCancelled(object sender, EventArgs e)
        {
            // The flag asks the manager to stop. DoEvents keeps messages pumping while the worker
            // ends, so a worker that is Invoking ErrorHandler on this thread can still finish.
            m_GoogleDocManager.CancelUpload = true;

            while (m_UploadThread.IsAlive)
            {
                // Waiting the upload thread finish.
                Application.DoEvents();
            }

            // Cleared only after the worker has ended, so the next upload does not start already
            // cancelled.
            m_GoogleDocManager.CancelUpload = false;
        }

        /// <summary>
        /// Runs on the worker thread. A null docName uploads into the folder selected in the combo
        /// box; otherwise the upload goes to a document with the given name. Either way the open
        /// flag comes from the check box.
        /// </summary>
        private void Upload(string docName)
        {
            try
            {
                if (docName == null)
                {
                    m_GoogleDocManager.Upload(m_GoogleDocsAlbumComboBox.SelectedItem as Document, m_OpenGoogleDocCheckBox.Checked);
                }
                else
                {
                    m_GoogleDocManager.Upload(docName, m_OpenGoogleDocCheckBox.Checked);
                }
            }
            catch (Exception ex)
            {
                // Set before the error is reported, so DoUpload sees the failure once the dialog
                // closes.
                m_UploadFailed = true;
                MethodInvoker method = new MethodInvoker(() =>
                {
                    ErrorHandler.ProcessSendToGalleryException(ex);
                });
                // Invoke blocks the worker until ErrorHandler has shown and logged the error.
                if (this.InvokeRequired)
                {
                    this.Invoke(method);
                }
                else
                {
                    method();
                }
            }
        }

        /// <summary>
        /// Each radio button enables only its own input and then rechecks the send button.
        /// </summary>
        private void m_GoogleDocNewAlbumRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            m_GoogleDocsNewAlbumNameTextBox.Enabled = m_GoogleDocNewAlbumRadioButton.Checked;

            UpdateSendToGoogleDocButtonState();
        }


        private void m_GoogleDocsNewAlbumNameTextBox_TextChanged(object sender, EventArgs e)
        {
            UpdateSendToGoogleDocButtonState();
        }

        private void m_GoogleDocExistingAlbumRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            m_GoogleDocsAlbumComboBox.Enabled = m_GoogleDocExistingAlbumRadioButton.Checked;

            UpdateSendToGoogleDocButtonState();
        }

        /// <summary>
        /// Replaces the second-to-last navigator command with one that runs DoUpload, using the
        /// send button's text. For example, with 5 commands index 3 is replaced, and index 4 is the
        /// one DoUpload enables after a successful send. Nothing changes when there are two
        /// commands or fewer.
        /// </summary>
        private void ResetNavigatorCommands()
        {
            INavigationService navigationService = ServiceLocator.Current.GetService<INavigationService>();
            if (navigationService.Commands.Count > 2)
            {
                int i = navigationService.Commands.Count - 2;

                Inkjet.Core.Action action = null;
                action = new Inkjet.Core.Action(this.DoUpload);

                navigationService.Commands[i] = new CustomCommand(action);
                navigationService.Commands[i].Text = m_SendToGoogleDocButton.Text;
                navigationService.ResetCommands = true;
            }
        }

        /// <summary>
        /// The navigator commands are rebuilt before the button state is synced, so the navigator
        /// bar reflects the new command set.
        /// </summary>
        public void UpdatePanel()
        {
            ResetNavigatorCommands();

            UpdateSendToGoogleDocButtonState();
        }

        #endregion
    }
}
