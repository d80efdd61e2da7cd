/*
 * Shows a modal progress dialog for an upload run by the GoogleDocManager singleton. Manager
 * events arrive on any thread and are marshalled to the UI thread, where they update the preview
 * thumbnail, label and progress bar. Until a completion event arrives, every attempt to close the
 * dialog is turned into an OperationCancelled request. The outcome is reported through
 * DialogResult and Tag. The constructor subscribes to the singleton's events, and Dispose removes
 * those subscriptions.
 */
namespace Inkjet.GoogleDoc
{
    #region using

    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using Inkjet.Core.Media;
    using Inkjet.GoogleDoc.Properties;

    #endregion

    /// <summary>
    /// Shows the progress of sending media to Google Docs.
    /// </summary>
    [System.ComponentModel.DesignerCategory("form")]
    public class SendToGoogleDocProgressForm : CommonControls.Forms.BlackFadeForm
    {
        private System.ComponentModel.IContainer components;
        private CommonControls.Picture.PicturePreviewBox m_CurrentImageBox;
        private CommonControls.ProgressBar.CustomProgressBar m_OverallProgressBar;
        private CommonControls.Button.CustomButton m_CancelButton;
        private Label m_OverallProgressLabel;

        /// <summary>
        /// Once set, further completions are ignored and FormClosing stops blocking closes.
        /// InitializeProgress clears it.
        /// </summary>
        private bool m_OperationCompleted;
        public event EventHandler OperationCancelled;

        public SendToGoogleDocProgressForm()
        {
            InitializeComponent();
            Text = Resources.UploadToGoogleDocs;
            // The singleton holds references to this form through these handlers until Dispose
            // removes them.
            GoogleDocManager.Instance.UploadFinished += Instance_UploadFinished;
            GoogleDocManager.Instance.ImageUploading += Instance_ImageUploading;
            GoogleDocManager.Instance.UploadStarted += Instance_UploadStarted;
        }

        public void InitializeProgress(int imageCount, bool createNewAlbum)
        {
            m_OverallProgressBar.Value = 0;
            // One slot is kept for the steps before uploading. For example, with 3 images the
            // maximum is 4, uploading image index 2 sets the value to 3, and completion fills the
            // bar to 4.
            m_OverallProgressBar.Maximum = imageCount + 1;
            m_OverallProgressBar.Type = CommonControls.ProgressBar.BarType.Progress;
            m_OverallProgressLabel.Text = Resources.Initializing;
            m_OperationCompleted = false;
        }

        public void OnOperationProgressChanged(SendToGoogleDocProgressChangedEventArgs args)
        {
            // Invoke is synchronous, so the raising thread waits until the UI has been updated.
            if (this.InvokeRequired)
            {
                this.Invoke(
                    (MethodInvoker) (() => OnOperationProgressChanged(args)));
                return;
            }

            // A negative index means no current image, which clears the preview.
            Inkjet.Core.Media.Image image = args.CurrentIndex >= 0
                ? args.ImageList[args.CurrentIndex]
                : null;

            // Tag records the image already shown, so the thumbnail is loaded only when the image
            // reference changes.
            if (image != m_CurrentImageBox.Tag)
            {
                m_CurrentImageBox.Tag = image;
                Bitmap thumbnail = null;
                try
                {
                    // Any failure while reading the thumbnail leaves the preview blank and does
                    // not stop the progress update.
                    thumbnail = image != null ?
                        image.Thumbnail : null;
                }
                catch (Exception)
                {
                }
                m_CurrentImageBox.Image = thumbnail;
            }

            switch (args.CurrentStep)
            {
                case SendToFenriRelStep.SavingFiles:
                    m_OverallProgressLabel.Text = Resources.Preparing;
                    m_OverallProgressBar.Value = 0;
                    break;

                case SendToFenriRelStep.CreatingAlbum:
                    m_OverallProgressLabel.Text = Resources.CreateNewAlbum;
                    m_OverallProgressBar.Value = 1;
                    break;

                case SendToFenriRelStep.Uploading:
                    {
                        int progressValue = args.CurrentIndex + 1;
                        string msg = string.Format(
                            Resources.SendingContent,
                            args.CurrentIndex + 1,
                            args.ImageList.Count);

                        m_OverallProgressLabel.Text = msg;
                        m_OverallProgressBar.Value = progressValue;
                        break;
                    }

                // The bar keeps its last value while finalizing.
                case SendToFenriRelStep.CleaningUp:
                    m_OverallProgressLabel.Text = Resources.Finalizing;
                    break;

                case SendToFenriRelStep.Cancelling:
                    m_OverallProgressLabel.Text = Resources.Cancelling;
                    // Marquee mode makes the bar indeterminate. InitializeProgress switches it
                    // back to Progress mode.
                    m_OverallProgressBar.Type = CommonControls.ProgressBar.BarType.Marquee;
                    break;
            }
        }

        public void OnOperationCompleted(SendToGoogleDocCompletedEventArgs args)
        {
            // This check runs before marshalling, so a repeated completion returns without
            // touching the UI thread.
            if (m_OperationCompleted)
            {
                return;
            }
            if (this.InvokeRequired)
            {
                this.Invoke(
                    (MethodInvoker) (() => OnOperationCompleted(args)));
                return;
            }

            // Set before DialogResult and Close so the FormClosing handler (raised under Mono when a
            // modal form's DialogResult is set) lets this close through instead of turning it into a
            // cancel request.
            m_OperationCompleted = true;
            // After the dialog closes, callers read Tag according to DialogResult: OK and Cancel
            // carry the picture ids, and Abort carries the exception. A null args leaves Tag
            // unchanged.
            if (args != null)
            {
                if (args.Cancelled)
                {
                    DialogResult = DialogResult.Cancel;
                    Tag = args.PictureIds;
                }
                else if (args.Error != null)
                {
                    DialogResult = DialogResult.Abort;
                    Tag = args.Error;
                }
                else
                {
                    m_OverallProgressLabel.Text = Resources.Completed;
                    m_OverallProgressBar.Value = m_OverallProgressBar.Maximum;
                    // Refresh paints the full bar and the completed text before the dialog closes.
                    this.Refresh();
                    Tag = args.PictureIds;
                    DialogResult = DialogResult.OK;
                }
            }
            else
            {
                m_OverallProgressLabel.Text = Resources.Completed;
                m_OverallProgressBar.Value = m_OverallProgressBar.Maximum;
                this.Refresh();
                DialogResult = DialogResult.OK;
            }
            Close();
        }

        void Instance_UploadStarted(object sender, SendToGoogleDocProgressChangedEventArgs e)
        {
            OnOperationProgressChanged(e);
        }

        void Instance_UploadFinished(object sender, SendToGoogleDocCompletedEventArgs e)
        {
            OnOperationCompleted(e);
        }

        void Instance_ImageUploading(object sender, SendToGoogleDocProgressChangedEventArgs e)
        {
            OnOperationProgressChanged(e);
        }

        void m_CancelButton_Click(object sender, EventArgs e)
        {
            // Disabling the button prevents repeated cancel requests. The dialog stays open until
            // the completion event arrives.
            m_CancelButton.Enabled = false;
            OnOperationCancelled();
        }

        void SendToGalleryProgressForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (m_OperationCompleted)
            {
                return;
            }

            // Closing through the window frame, the Escape key or the cancel button's DialogResult
            // is blocked here and becomes a cancel request instead.
            e.Cancel = true;
            m_CancelButton.Enabled = false;
            OnOperationCancelled();
        }

        private void OnOperationCancelled()
        {
            // Copying the delegate to a local first prevents a race with a subscriber removing
            // itself between the null check and the call.
            EventHandler handler = OperationCancelled;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            if (disposing)
            {
                // Any exception from reaching the singleton during teardown is swallowed so that
                // base disposal still runs.
                try
                {
                    GoogleDocManager.Instance.UploadFinished -= Instance_UploadFinished;
                    GoogleDocManager.Instance.ImageUploading -= Instance_ImageUploading;
                    GoogleDocManager.Instance.UploadStarted -= Instance_UploadStarted;
                }
                catch (Exception)
                {
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// The cancel button acts as the form's CancelButton, so Escape also goes through the
        /// FormClosing cancel path.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SendToGoogleDocProgressForm));
            this.m_CurrentImageBox = new CommonControls.Picture.PicturePreviewBox();
            this.m_OverallProgressBar = new CommonControls.ProgressBar.CustomProgressBar();
            this.m_CancelButton = new CommonControls.Button.CustomButton();
            this.m_OverallProgressLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // m_CurrentImageBox
            // 
            this.m_CurrentImageBox.BackColor = System.Drawing.Color.Transparent;
            this.m_CurrentImageBox.BorderThickness = 2;
            resources.ApplyResources(this.m_CurrentImageBox, "m_CurrentImageBox");
            this.m_CurrentImageBox.Name = "m_CurrentImageBox";
            this.m_CurrentImageBox.OperationButtonsEnable = false;
            this.m_CurrentImageBox.SaveImageInfo = null;
            this.m_CurrentImageBox.SizeMode = CommonControls.Picture.PreviewSizeMode.StretchImage;
            this.m_CurrentImageBox.TabStop = false;
            // 
            // m_OverallProgressBar
            // 
            resources.ApplyResources(this.m_OverallProgressBar, "m_OverallProgressBar");
            this.m_OverallProgressBar.BackgroundDrawMethod = CommonControls.ProgressBar.DrawMethod.Stretch;
            this.m_OverallProgressBar.BackgroundLeadingSize = 0;
            this.m_OverallProgressBar.BackgroundTrailingSize = 0;
            this.m_OverallProgressBar.ForegroundDrawMethod = CommonControls.ProgressBar.DrawMethod.Tile;
            this.m_OverallProgressBar.ForegroundLeadingSize = 0;
            this.m_OverallProgressBar.ForegroundTrailingSize = 0;
            this.m_OverallProgressBar.Marquee = CommonControls.ProgressBar.MarqueeStyle.LeftToRight;
            this.m_OverallProgressBar.MarqueeWidth = 10;
            this.m_OverallProgressBar.Maximum = 100;
            this.m_OverallProgressBar.Minimum = 0;
            this.m_OverallProgressBar.Name = "m_OverallProgressBar";
            this.m_OverallProgressBar.OverlayDrawMethod = CommonControls.ProgressBar.DrawMethod.Tile;
            this.m_OverallProgressBar.OverlayLeadingSize = 4;
            this.m_OverallProgressBar.OverlayTrailingSize = 4;
            this.m_OverallProgressBar.Type = CommonControls.ProgressBar.BarType.Progress;
            this.m_OverallProgressBar.Value = 0;
            // 
            // m_CancelButton
            // 
            resources.ApplyResources(this.m_CancelButton, "m_CancelButton");
            this.m_CancelButton.ButtonStyle = CommonControls.Button.ButtonStyle.WhiteStyle;
            this.m_CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_CancelButton.Name = "m_CancelButton";
            this.m_CancelButton.UseVisualStyleBackColor = true;
            this.m_CancelButton.Click += new System.EventHandler(this.m_CancelButton_Click);
            // 
            // m_OverallProgressLabel
            // 
            resources.ApplyResources(this.m_OverallProgressLabel, "m_OverallProgressLabel");
            this.m_OverallProgressLabel.BackColor = System.Drawing.Color.Transparent;
            this.m_OverallProgressLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(198)))), ((int)(((byte)(196)))), ((int)(((byte)(196)))));
            this.m_OverallProgressLabel.Name = "m_OverallProgressLabel";
            // 
            // SendToGoogleDocProgressForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.CancelButton = this.m_CancelButton;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.m_OverallProgressLabel);
            this.Controls.Add(this.m_CurrentImageBox);
            this.Controls.Add(this.m_OverallProgressBar);
            this.Controls.Add(this.m_CancelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SendToGoogleDocProgressForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SendToGalleryProgressForm_FormClosing);
            this.ResumeLayout(false);
        }
    }
}
