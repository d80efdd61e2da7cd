using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;

using Inkjet.Core;
using Inkjet.Core.Media;
using Inkjet.Utilities;
using CommonControls;
using CommonControls.Forms;

namespace Inkjet.FenriRel
{
	[DesignerCategory("form")]
	public partial class SendToGalleryProgressForm : BlackFadeForm
	{
		/// <summary>
		/// Once true, closing is no longer turned into a cancel request.
		/// </summary>
		private bool m_OperationCompleted = false;


		public SendToGalleryProgressForm()
		{
			InitializeComponent();

			this.Text = Properties.Resources.UploadToFenriRel;
		}

		public void InitializeProgress(int imageCount, bool createNewAlbum)
		{
			m_OverallProgressBar.Value = 0;
			// One slot per image plus three more: 0 while preparing, 1 for album creation, image i
			// at i + 2, and the maximum on completion; for example, 5 images give a maximum of 8.
			m_OverallProgressBar.Maximum = imageCount + 3;
			m_OverallProgressBar.Type = CommonControls.ProgressBar.BarType.Discrete;

			m_OverallProgressLabel.Text = Properties.Resources.Initializing;
			m_OperationCompleted = false;
		}

		private void m_CancelButton_Click(object sender, EventArgs e)
		{
			m_CancelButton.Enabled = false;
			OnOperationCancelled();
		}

		private void SendToGalleryProgressForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (m_OperationCompleted)
			{
				return;			// User has no chance to trigger the cancel event, so allow the form to be closed
			}

			// Closing before completion does not close the window; it asks for a cancel, and the
			// form closes itself in OnOperationCompleted.
			e.Cancel = true;
			m_CancelButton.Enabled = false;
			OnOperationCancelled();
		}


		public event EventHandler OperationCancelled;
		private void OnOperationCancelled()
		{
			EventHandler cancel = OperationCancelled;
			if (cancel != null)
			{
				cancel(this, EventArgs.Empty);
			}
		}

		// This method will be called from another thread
		public void OnOperationProgressChanged(SendToGalleryProgressChangedEventArgs args)
		{
			// This method will be called from another thread, so use Syncronous method calls
			if (this.InvokeRequired)
			{
				MethodInvoker invoker = delegate
				{
					OnOperationProgressChanged(args);
				};
				// Invoke blocks the worker until the UI has updated, so the args are not reused
				// while they are still being read.
				this.Invoke(invoker);
				return;
			}

			// Update the current image preview
			Inkjet.Core.Media.Image currentImage =
				(args.CurrentIndex >= 0) ? args.ImageList[args.CurrentIndex] : null;
			// Compared by reference, so the bitmap is loaded only when the current image changes
			// and not on every byte-progress report.
			if (currentImage != m_CurrentImageBox.Tag)
			{
				m_CurrentImageBox.Tag = currentImage;	// The raw pointer for comparison
				Bitmap bitmap = null;
				try
				{
					bitmap = (currentImage != null) ? currentImage.Bitmap : null;
				}
				catch 
				{
					// Thrown by Inkjet when fail to retrieve the image (RAW file, etc.)
				}
				m_CurrentImageBox.Image = bitmap;
			}

			switch (args.CurrentStep)
			{
				case SendToFenriRelStep.SavingFiles:
					m_OverallProgressLabel.Text = Properties.Resources.Preparing;
					m_OverallProgressBar.Value = 0;
					break;

				case SendToFenriRelStep.CreatingAlbum:
					m_OverallProgressLabel.Text = Properties.Resources.CreateNewAlbum;
					m_OverallProgressBar.Value = 1;
					break;

				case SendToFenriRelStep.Uploading:
					// Puts image i after the two earlier steps, matching the maximum set in
					// InitializeProgress.
					int overallValue = args.CurrentIndex + 2;
					string progressText = string.Format(Properties.Resources.SendingContent,
						args.CurrentIndex + 1, args.ImageList.Count);
					m_OverallProgressLabel.Text = progressText;
					m_OverallProgressBar.Value = overallValue;
					break;

				case SendToFenriRelStep.CleaningUp:
					m_OverallProgressLabel.Text = Properties.Resources.Finalizing;
					break;

				case SendToFenriRelStep.Cancelling:
					m_OverallProgressLabel.Text = Properties.Resources.Cancelling;
					// The length of a cancel is unknown, so the bar switches to marquee.
					m_OverallProgressBar.Type = CommonControls.ProgressBar.BarType.Marquee;
					break;
			}
		}

		public void OnOperationCompleted(SendToGalleryCompletedEventArgs args)
		{
			if (this.InvokeRequired)
			{
				MethodInvoker invoker = delegate
				{
					OnOperationCompleted(args);
				};
				this.Invoke(invoker);
				return;
			}

			// Must be set before DialogResult and Close, or FormClosing (raised under Mono when a modal
			// form's DialogResult is set) would turn this close into another cancel.
			m_OperationCompleted = true;
			if (args.Cancelled)
			{
				this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
				// A cancelled upload still returns the ids of the photos already sent through Tag,
				// which may be null if cancelled before uploading began.
				this.Tag = args.PictureIds;
			}
			else if(args.Error != null)
			{
				this.DialogResult = System.Windows.Forms.DialogResult.Abort;
				this.Tag = args.Error;
			}
			else
			{
				m_OverallProgressLabel.Text = Properties.Resources.Completed;
				m_OverallProgressBar.Value = m_OverallProgressBar.Maximum;
				this.Refresh();

				this.Tag = args.PictureIds;
				
				// Return OK and close the form automatically
				this.DialogResult = System.Windows.Forms.DialogResult.OK;
			}

			this.Close();
		}
	}
}
