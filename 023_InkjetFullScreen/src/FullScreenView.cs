/*
 * Shows media elements one at a time in a full-screen, top-most dialog, in one of two modes. In
 * image mode the user steps through still images and can add or remove the current one from a
 * media tray. In video mode an outside playback control's view and control panel are docked into
 * the form. Callers pick a constructor, call SetFullScreenViewModel to supply the list and start
 * index, then show the form modally. For images a thumbnail appears at once while a background
 * worker fetches the full bitmap, which is swapped in on the UI thread; m_ObjectLock guards the
 * shared index and bitmaps.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using CommonControls.Forms;
using CommonControls.Picture;
using CommonControls.Properties;

using Inkjet.Core.Media;
using Inkjet.Core.MediaPreview;
using Inkjet.Utilities;
using Inkjet.FullScreen.Models;
using Inkjet.Core;
using Inkjet.Core.Tray;
using Inkjet.Core.Media._3DPrinting;
using VideoOperation = Inkjet.Core.Media.VideoOperation;
using Inkjet.Diagnostics.Logging;

namespace Inkjet.FullScreen
{
    /// <summary>
    /// The form fills the working area of its screen, refits when the display changes, and turns
    /// every caption or border hit into a client hit so the user cannot drag it to move or resize
    /// it.
    /// </summary>
    [System.ComponentModel.DesignerCategory("form")]
    public class FullScreenView : BlackFadeForm
    {
        /// <summary>
        /// Win32 WM_NCHITTEST result codes, used only to compare and rewrite the value from
        /// OnNonClientAreaHitTest.
        /// </summary>
        private enum NCHITTEST
        {
            //
            // Summary:
            //     On the screen background or on a dividing line between windows (same as HTNOWHERE).
            HTERROR = -2,
            //
            // Summary:
            //     In a window currently covered by another window in the same thread (the message
            //     will be sent to underlying windows in the same thread until one of them returns
            //     a code that is not HTTRANSPARENT).
            HTTRANSPARENT = -1,
            //
            // Summary:
            //     On the screen background or on a dividing line between windows.
            HTNOWHERE = 0,
            //
            // Summary:
            //     In a client area.
            HTCLIENT = 1,
            //
            // Summary:
            //     In a title bar.
            HTCAPTION = 2,
            //
            // Summary:
            //     In a window menu or in a Close button in a child window.
            HTSYSMENU = 3,
            //
            // Summary:
            //     In a size box (same as HTSIZE).
            HTGROWBOX = 4,
            //
            // Summary:
            //     In a menu.
            HTMENU = 5,
            //
            // Summary:
            //     In a horizontal scroll bar.
            HTHSCROLL = 6,
            //
            // Summary:
            //     In the vertical scroll bar.
            HTVSCROLL = 7,
            //
            // Summary:
            //     In a Minimize button.
            HTMINBUTTON = 8,
            //
            // Summary:
            //     In a Maximize button.
            HTMAXBUTTON = 9,
            //
            // Summary:
            //     In the left border of a resizable window (the user can click the mouse to resize
            //     the window horizontally).
            HTLEFT = 10,
            //
            // Summary:
            //     In the right border of a resizable window (the user can click the mouse to resize
            //     the window horizontally).
            HTRIGHT = 11,
            //
            // Summary:
            //     In the upper-horizontal border of a window.
            HTTOP = 12,
            //
            // Summary:
            //     In the upper-left corner of a window border.
            HTTOPLEFT = 13,
            //
            // Summary:
            //     In the upper-right corner of a window border.
            HTTOPRIGHT = 14,
            //
            // Summary:
            //     In the lower-horizontal border of a resizable window (the user can click the mouse
            //     to resize the window vertically).
            HTBOTTOM = 15,
            //
            // Summary:
            //     In the lower-left corner of a border of a resizable window (the user can click
            //     the mouse to resize the window diagonally).
            HTBOTTOMLEFT = 16,
            //
            // Summary:
            //     In the lower-right corner of a border of a resizable window (the user can click
            //     the mouse to resize the window diagonally).
            HTBOTTOMRIGHT = 17,
            //
            // Summary:
            //     In the border of a window that does not have a sizing border.
            HTBORDER = 18,
            //
            // Summary:
            //     Not implemented.
            HTOBJECT = 19,
            //
            // Summary:
            //     In a Close button.
            HTCLOSE = 20,
            //
            // Summary:
            //     In a Help button.
            HTHELP = 21
        };

        // Model
        const int WM_DISPLAYCHANGE = 0x007E;
        /// <summary>
        /// Set only by SetFullScreenViewModel, which must run before any navigation, because nearly
        /// every method indexes m_MediaElements.
        /// </summary>
        private FullScreenViewModel m_FullScreenViewModel = null;
        /// <summary>
        /// The same list reference as the model's MediaElements; image and video navigation both
        /// index it with m_PreviewIndex.
        /// </summary>
        private List<MediaElement> m_MediaElements;
        /// <summary>
        /// Index of the element being shown. SetImageIndex and SetVideoIndex keep it in [0, Count),
        /// but SetFullScreenViewModel copies it from the model without a check.
        /// </summary>
        private int m_PreviewIndex;
        /// <summary>
        /// Replaced by a new instance on every image change; the previous one is cancelled and
        /// detached first.
        /// </summary>
        private Inkjet.Utilities.BackgroundWorker m_ImageLoadingWorker = null;
        /// <summary>
        /// Supplied only by the video-mode constructor; null in image mode.
        /// </summary>
        private ISimplePlaybackControl m_SimplePlaybackControl = null;
        private int m_CurrentVideoIndex;
        /// <summary>
        /// Resolved only by the image-mode constructor. In video mode it stays null, so the tray
        /// checkbox logic does nothing.
        /// </summary>
        private IMediaElementTray m_MediaElementTray;
        /// <summary>
        /// Read once by OnShown and then reset to false.
        /// </summary>
        private bool m_IsVideoPreview = false;
        /// <summary>
        /// Element that owns the bitmap in m_PreviewImage; its IsEdited flag decides whether that
        /// bitmap may be disposed on the next swap.
        /// </summary>
        private MediaElement m_PreMediaElement;
        /// <summary>
        /// Written on the worker thread by DoWork and copied into m_PreMediaElement when that
        /// load's result is applied.
        /// </summary>
        private MediaElement m_CurrentMediaElement;
        /// <summary>
        /// Full-size bitmap on display. It is disposed on the next swap only if its element was
        /// unedited.
        /// </summary>
        private Bitmap m_PreviewImage;
        /// <summary>
        /// Guards the index, list and preview bitmap. UI-thread methods nest calls that take it
        /// again, which works because Monitor locks are reentrant for the owning thread.
        /// </summary>
        private readonly object m_ObjectLock;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.PictureBox m_LoadingPictureBox;
        private CommonControls.Picture.PicturePreviewBox m_PreviewPictureBox;
        private CommonControls.Button.BitmapButton m_GoNextButton;
        private CommonControls.Button.BitmapButton m_GoPreviousButton;
        private System.Windows.Forms.PictureBox m_VerticalLine;
        private System.Windows.Forms.Label m_PreviewTitleLabel;
        private System.Windows.Forms.PictureBox m_VelnetoLogoPictureBox;
        private CommonControls.Button.CustomButton m_PreviewPicBtn;
        private System.Windows.Forms.Panel m_PreviewVideoPanel;
        private CommonControls.Button.CustomButton m_PreviewVideoBackBtn;
        private CommonControls.Button.BitmapButton m_NextVideoButton;
        private CommonControls.CheckBox.BitmapCheckBox m_PlayAndPauseButton;
        private CommonControls.Button.BitmapButton m_PreviousVideoButton;
        private System.Windows.Forms.Panel m_PreviewVideoBox;
        private System.Windows.Forms.Panel m_ControlPanel;
        private CommonControls.CheckBox.CustomCheckBox m_AddToPictureTrayCheckBox;

        /// <summary>
        /// Image-mode constructor. It fits the form to the working area, hides the video panel,
        /// takes the default tray, and falls back to the thumbnail whenever the preview box fails
        /// to paint. The argument only enables or disables the tray checkbox.
        /// </summary>
        public FullScreenView(bool EnableAddToPictureTrayCheckbox)
        {
            m_ObjectLock = new object();
            this.InitializeComponent();
            this.Text = "<<ProductName>>";
            this.Icon = CommonControls.Properties.Resources.AiO;

            this.UpdateFormLayout();

            m_PreviewVideoPanel.Hide();

            m_MediaElementTray = ServiceLocator.Current.GetService<IMediaElementTray>();

            m_AddToPictureTrayCheckBox.Enabled = EnableAddToPictureTrayCheckbox;
            m_PreviewPictureBox.PaintFailedEvent += new EventHandler(m_PreviewPictureBox_PaintFailedEvent);
        }

        /// <summary>
        /// Video-mode constructor. The form's own video buttons are hidden because the playback
        /// control brings its own control panel, docked into m_ControlPanel. No tray is resolved,
        /// so tray logic stays inactive. The status subscription made here is removed in OnClosing.
        /// </summary>
        public FullScreenView(ISimplePlaybackControl renderViewControl)
        {
            m_ObjectLock = new object();
            this.InitializeComponent();
            this.Text = "<<ProductName>>";
            this.Icon = CommonControls.Properties.Resources.AiO;

            this.UpdateFormLayout();
            m_NextVideoButton.Visible = false;
            m_PlayAndPauseButton.Visible = false;
            m_PreviousVideoButton.Visible = false;
            m_SimplePlaybackControl = renderViewControl;
            // Dock Fill takes effect over the anchors, so the render view fills m_PreviewVideoBox
            // and follows its size.
            m_SimplePlaybackControl.RenderView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            m_SimplePlaybackControl.RenderView.Dock = DockStyle.Fill;

            m_PreviewVideoBox.Controls.Add(m_SimplePlaybackControl.RenderView);

            //set playback control panel
            m_SimplePlaybackControl.ControlPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            m_SimplePlaybackControl.ControlPanel.Dock = DockStyle.Fill;

            m_ControlPanel.Controls.Add(m_SimplePlaybackControl.ControlPanel);
            m_SimplePlaybackControl.PlayStatusChanged += new EventHandler<PlayStatusEventArgs>(m_SimplePlaybackControl_PlayStatusChanged);
            m_PreviewVideoPanel.Show();
            // Brings the hidden play/pause checkbox in line with the control's current status, so
            // later status events compare against the right value.
            this.InitialPlayAndPauseButton();
        }

        /// <summary>
        /// Mirrors the control's play state into the checkbox. It returns early when they already
        /// agree, so no cross-thread Invoke happens. Otherwise the update runs on the UI thread
        /// through Invoke, which blocks the raising thread until done. Setting Checked raises
        /// CheckedChanged, whose handler calls Play only when the status is not already Playing.
        /// </summary>
        void m_SimplePlaybackControl_PlayStatusChanged(object sender, PlayStatusEventArgs e)
        {
            if (e.IsPlaying == m_PlayAndPauseButton.Checked)
                return;

            MethodInvoker mi = delegate
            {
                m_PlayAndPauseButton.Checked = e.IsPlaying;
                m_PlayAndPauseButton.TooltipText = m_PlayAndPauseButton.Checked ? Properties.Resources.PauseButtonTooltipText : Properties.Resources.PlayButtonTooltipText;
                m_PlayAndPauseButton.Refresh();
            };

            if (this.InvokeRequired)
                this.Invoke(mi);
            else
                mi();
        }

        /// <summary>
        /// Takes the list and start index from the model. When a tray exists, the element at the
        /// index is read before any null or empty check, so the index must be valid. Setting
        /// Checked here can raise CheckedChanged, but the handler then finds the box agreeing with
        /// the tray and does nothing.
        /// </summary>
        public void SetFullScreenViewModel(Models.FullScreenViewModel fullScreenViewModel)
        {
            m_FullScreenViewModel = fullScreenViewModel;
            m_MediaElements = m_FullScreenViewModel.MediaElements;
            m_PreviewIndex = m_FullScreenViewModel.CurrentPreviewElementIndex;

            if (m_MediaElementTray != null)
            {
                if (m_MediaElementTray.MediaElements.Contains(m_MediaElements[m_PreviewIndex]))
                {
                    m_AddToPictureTrayCheckBox.Checked = true;
                }
                else
                {
                    m_AddToPictureTrayCheckBox.Checked = false;
                }
            }
            //Judge the input file is video or image
            if (m_MediaElements != null && m_MediaElements.Count > 0 && m_MediaElements[0] is Video)
            {
                UpdatePreviewVideo();
                UpdateVideoNavigateButtonState();
            }
            else
            {
                UpdatePreviewImage();
            }
        }

        /// <summary>
        /// Starts loading the current image before the form is shown, so the thumbnail is already
        /// in place when it appears.
        /// </summary>
        public void ShowFullScreenPreview()
        {
            UpdatePreviewImage();
            ShowFullScreenForm();
        }

        /// <summary>
        /// Shows the form modally through the shared window helper.
        /// </summary>
        public void ShowFullScreenForm()
        {
            Inkjet.Utilities.Window.ShowDialog(this);
        }

        /// <summary>
        /// Set to true before showing to make OnShown load the model's list into the VideoTray.
        /// </summary>
        public bool IsVideoPreview
        {
            get
            {
                return m_IsVideoPreview;
            }
            set
            {
                m_IsVideoPreview = value;
            } 
        }

        /// <summary>
        /// On first show in video-preview mode, this empties the VideoTray, fills it with the
        /// model's list and selects the element at m_PreviewIndex. SetFullScreenViewModel must have
        /// run first. The flag is then cleared so the reload is not repeated later.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            if (this.m_IsVideoPreview)
            {
                IMediaElementTray videoTray = ServiceLocator.Current.GetService<IMediaElementTray>("VideoTray");
                videoTray.RemoveAll();
                videoTray.AddRange(this.m_FullScreenViewModel.MediaElements);
                videoTray.Select(this.m_FullScreenViewModel.MediaElements[this.m_PreviewIndex]);
                this.Refresh();
            }
            m_IsVideoPreview = false;
        }

        #region Private Methods

        /// <summary>
        /// Creates a worker if none exists and subscribes its handlers. It is only called after
        /// UninitializeImageLoadingWorker has cleared the field. Calling it on an existing instance
        /// would add a second pair of handlers.
        /// </summary>
        private void InitializeImageLoadingWorker()
        {
            if (m_ImageLoadingWorker == null)
            {
                m_ImageLoadingWorker = new Inkjet.Utilities.BackgroundWorker();
            }

            m_ImageLoadingWorker.WorkerReportsProgress = true;
            m_ImageLoadingWorker.WorkerSupportsCancellation = true;
            m_ImageLoadingWorker.DoWork += new DoWorkEventHandler(m_ImageLoadingWorker_DoWork);
            m_ImageLoadingWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(m_ImageLoadingWorker_RunWorkerCompleted);
        }

        /// <summary>
        /// Unsubscribes and drops the worker. A worker still inside DoWork then no longer reports
        /// its result to this form, so a slow, stale load cannot overwrite a newer image.
        /// </summary>
        private void UninitializeImageLoadingWorker()
        {
            if (m_ImageLoadingWorker == null)
                return;

            m_ImageLoadingWorker.DoWork -= new DoWorkEventHandler(m_ImageLoadingWorker_DoWork);
            m_ImageLoadingWorker.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(m_ImageLoadingWorker_RunWorkerCompleted);
            m_ImageLoadingWorker = null;
        }
        /// <summary>
        /// Runs on the worker thread. If the argument is no longer the element at m_PreviewIndex
        /// (the user moved on before the load started), it returns a null result and clears
        /// m_CurrentMediaElement; UpdateFullScreenPreviewImage then keeps the shown picture. The
        /// element is expected to be an Image.
        /// </summary>
        private void m_ImageLoadingWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            MediaElement mediaElement = e.Argument as MediaElement;
            if (mediaElement == null || mediaElement != m_MediaElements[m_PreviewIndex])
            {
                e.Result = null;
                m_CurrentMediaElement = null;
                return;
            }

            m_CurrentMediaElement = mediaElement as MediaElement;

            // The edited bitmap is fetched first; the original is released only afterwards and
            // only for unedited images, so an edited image keeps its source. A cancelled load may
            // still be running on the same element, so loads of one element take turns.
            lock (mediaElement)
            {
                e.Result = (mediaElement as Inkjet.Core.Media.Image).GetEditedBitmap();
                if ((mediaElement as Inkjet.Core.Media.Image).IsEdited == false && (mediaElement as Inkjet.Core.Media.Image).Bitmap != null)
                    (mediaElement as Inkjet.Core.Media.Image).ReleaseOriginalBitmap();
            }
        }
        /// <summary>
        /// Back on the completion path, a cancelled run changes nothing. An error is logged at
        /// Fatal level and the thumbnail stays on screen. Any other result, including null, goes to
        /// UpdateFullScreenPreviewImage under the lock.
        /// </summary>
        private void m_ImageLoadingWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Cancelled)
                return;
            if (e.Error != null)
            {
                LoggerManager.Write(e.Error, Diagnostics.Logging.LogLevel.Fatal, this);
                return;
            }
            lock (m_ObjectLock)
            { 
                Bitmap updateImage = e.Result as Bitmap;
                UpdateFullScreenPreviewImage(updateImage);
            }
        }

        /// <summary>
        /// Shows the element at m_PreviewIndex in two stages. For an index outside the list the box
        /// is cleared and nothing loads; with 3 elements, index 3 gives a blank box. Otherwise the
        /// thumbnail shows at once (if there is none, the previous picture stays), the tray
        /// checkbox is synced, and a fresh worker loads the full bitmap.
        /// </summary>
        private void UpdatePreviewImage()
        {
            lock (m_ObjectLock)
            {
                if (m_PreviewIndex < 0 || m_PreviewIndex >= m_MediaElements.Count)
                {
                    m_PreviewPictureBox.Image = null;
                    return;
                }
                if (m_MediaElements[m_PreviewIndex].Thumbnail != null)
                {
                    m_PreviewPictureBox.Image = m_MediaElements[m_PreviewIndex].Thumbnail;
                }

                if (m_MediaElementTray != null)
                {
                    if (m_MediaElementTray.MediaElements.Contains(m_MediaElements[m_PreviewIndex]))
                    {
                        m_AddToPictureTrayCheckBox.Checked = true;
                    }
                    else
                    {
                        m_AddToPictureTrayCheckBox.Checked = false;
                    }
                }
                // Replaces the Zoom mode that InitializeComponent sets, each time a new image is
                // shown.
                m_PreviewPictureBox.SizeMode = PreviewSizeMode.AutoSize;
                m_PreviewPictureBox.Refresh();
                // The old worker is cancelled and detached before a new one starts, so only the
                // newest request reaches UpdateFullScreenPreviewImage.
                if (m_ImageLoadingWorker != null)
                {
                    m_ImageLoadingWorker.CancelAsync();
                    UninitializeImageLoadingWorker();
                }
                if (m_ImageLoadingWorker == null)
                {
                    InitializeImageLoadingWorker();
                }
                m_ImageLoadingWorker.RunWorkerAsync(m_MediaElements[m_PreviewIndex]);
                UpdateNavigateButtonState();
            }
        }

        private void UpdatePreviewImage(bool updateImage)
        {
            if (this.InvokeRequired)
            {
                MethodInvoker mi = delegate
                {
                    UpdatePreviewImage(updateImage);
                };
                this.BeginInvoke(mi);
                return;
            }
            lock (m_ObjectLock)
            {
                m_PreviewPictureBox.Image = m_PreviewImage;
                m_PreviewPictureBox.Refresh();
            }
        }

        /// <summary>
        /// Applies a loaded bitmap on the UI thread, reposting itself with BeginInvoke so the
        /// calling thread does not wait. The old bitmap is disposed only when its element was
        /// unedited, because an edited element's bitmap is left undisposed here. A null update only
        /// records the current element and keeps the shown picture.
        /// </summary>
        private void UpdateFullScreenPreviewImage(Bitmap updateImage)
        {
            if (this.InvokeRequired)
            {
                MethodInvoker mi = delegate
                {
                    UpdateFullScreenPreviewImage(updateImage);
                };
                this.BeginInvoke(mi);
                return;
            }
            lock (m_ObjectLock)
            {
                Bitmap tmpImage = null;
                try
                {
                    if (m_PreviewImage != null && m_PreMediaElement != null)
                    {
                         if((m_PreMediaElement as Inkjet.Core.Media.Image).IsEdited == false)
                         {
                            m_PreviewImage.Dispose();
                            m_PreviewImage = null;
                         }
                    } 
                    // Captured after the dispose step, so it is null whenever the old bitmap was
                    // just disposed. The catch then clears the box rather than restoring a
                    // disposed bitmap.
                    tmpImage = m_PreviewImage;

                    if (updateImage == null)
                    {
                        m_PreMediaElement = m_CurrentMediaElement;
                        return;
                    }
                    m_PreviewImage = updateImage;
                    
                    m_PreviewPictureBox.Image = updateImage;
                    m_PreviewPictureBox.Refresh();
                    if (updateImage != null)
                        m_PreMediaElement = m_CurrentMediaElement;
                    }
                    catch (Exception ex)
                    {
                        m_PreviewPictureBox.Image = tmpImage;
                        LoggerManager.Write(ex, Diagnostics.Logging.LogLevel.Fatal, this);
                    }
            }
        }

        /// <summary>
        /// Moves to another image on the UI thread. Indices outside the list are ignored: with 5
        /// elements, 4 is accepted and 5 is dropped. UpdatePreviewImage then starts the
        /// thumbnail-and-load sequence for the new index.
        /// </summary>
        private void SetImageIndex(int previewImageIndex)
        {
            if (this.InvokeRequired)
            {
                MethodInvoker mi = delegate
                {
                    SetImageIndex(previewImageIndex);
                };
                this.BeginInvoke(mi);
                return;
            }

            lock (m_ObjectLock)
            {
                if (previewImageIndex < 0 || previewImageIndex >= m_MediaElements.Count)
                {
                    return;
                }
                m_PreviewIndex = previewImageIndex;
                UpdatePreviewImage();
                UpdateNavigateButtonState();
            }
        }

        /// <summary>
        /// With 3 elements, index 0 enables only Next and index 2 enables only Previous. A single
        /// element disables both, and so does an empty list, since Count - 1 is then -1.
        /// </summary>
        private void UpdateNavigateButtonState()
        {
            if (this.InvokeRequired)
            {
                MethodInvoker mi = delegate { this.UpdateNavigateButtonState(); };
                this.BeginInvoke(mi);
                return;
            }
            m_GoNextButton.Enabled = m_PreviewIndex >= 0 && m_PreviewIndex < m_MediaElements.Count - 1;
            m_GoPreviousButton.Enabled = m_PreviewIndex > 0 && m_PreviewIndex < m_MediaElements.Count;
        }

        /// <summary>
        /// Screen.GetWorkingArea(this) gives the working area of the screen holding most of the
        /// form, so the form covers it but not the taskbar. The JumpManager flag set here stays
        /// true until OnClosing clears it.
        /// </summary>
        private void UpdateFormLayout()
        {
            Rectangle primaryScreenRect = Screen.GetWorkingArea(this);
            this.Location = primaryScreenRect.Location;
            this.Size = primaryScreenRect.Size;
            JumpManager jumpManager = ServiceLocator.Current.GetService<JumpManager>();
            jumpManager.isPreviewForm = true;
        }

        /// <summary>
        /// Checks the box only when the control is already Playing. The CheckedChanged this raises
        /// skips Play because the status already matches.
        /// </summary>
        private void InitialPlayAndPauseButton()
        {
            if (this.InvokeRequired)
            {
                MethodInvoker mi = delegate { this.InitialPlayAndPauseButton(); };
                this.BeginInvoke(mi);
                return;
            }

            lock (m_ObjectLock)
            {
                VideoOperation.PlayStatus status = m_SimplePlaybackControl.PlaybackStatus;
                if (status == VideoOperation.PlayStatus.Playing)
                    m_PlayAndPauseButton.Checked = true;
            }
        }

        /// <summary>
        /// Updates the index and the video buttons only. PreviousVideo and NextVideo select the
        /// tray element afterwards, and because they run on the UI thread the index has changed
        /// before that selection.
        /// </summary>
        private void SetVideoIndex(int previewVideoIndex)
        {
            if (this.InvokeRequired)
            {
                MethodInvoker mi = delegate
                {
                    SetVideoIndex(previewVideoIndex);
                };
                this.BeginInvoke(mi);
                return;
            }
            lock (m_ObjectLock)
            {
                if (previewVideoIndex < 0 || previewVideoIndex >= m_MediaElements.Count)
                {
                    return;
                }
                m_PreviewIndex = previewVideoIndex;
                UpdateVideoNavigateButtonState();
            }
        }

        /// <summary>
        /// Selects the current element in VideoTray. The tray must exist and be non-empty, and the
        /// index must fit the tray's own count, which is checked apart from m_MediaElements.
        /// </summary>
        private void UpdatePreviewVideo()
        {
            if (this.InvokeRequired)
            {
                MethodInvoker mi = delegate
                {
                    UpdatePreviewVideo();
                };
                this.BeginInvoke(mi);
                return;
            }
            lock (m_ObjectLock)
            {
                IMediaElementTray videoTray = ServiceLocator.Current.GetService<IMediaElementTray>("VideoTray");
                if (videoTray != null && videoTray.MediaElements != null && videoTray.MediaElements.Count > 0)
                {
                    if (m_PreviewIndex >= 0 && m_PreviewIndex < videoTray.MediaElements.Count)
                    {
                        videoTray.Select(videoTray.MediaElements[m_PreviewIndex]);
                    }
                }
            }
        }

        /// <summary>
        /// Same bounds as UpdateNavigateButtonState, applied to the video buttons.
        /// </summary>
        private void UpdateVideoNavigateButtonState()
        {
            if (this.InvokeRequired)
            {
                MethodInvoker mi = delegate
                {
                    UpdateVideoNavigateButtonState();
                };
                this.BeginInvoke(mi);
                return;
            }
            m_NextVideoButton.Enabled = m_PreviewIndex >= 0 && m_PreviewIndex < m_MediaElements.Count - 1;
            m_PreviousVideoButton.Enabled = m_PreviewIndex > 0 && m_PreviewIndex < m_MediaElements.Count;
            
        }

        private void m_GoPreviousButton_Click(object sender, EventArgs e)
        {
            PreviousPicture();
        }

        private void m_GoNextButton_Click(object sender, EventArgs e)
        {
            NextPicture();
        }

        /// <summary>
        /// Reached from the button, the mouse wheel and the arrow keys. At index 0 it does nothing;
        /// otherwise SetImageIndex takes the lock again on the same thread.
        /// </summary>
        private void PreviousPicture()
        {
            lock (m_ObjectLock)
            {
                if (m_PreviewIndex == 0)
                {
                    return;
                }
                SetImageIndex(m_PreviewIndex - 1);
                UpdateNavigateButtonState();
            }
        }

        /// <summary>
        /// At the last index it does nothing; with 4 elements, index 3 returns at once.
        /// </summary>
        private void NextPicture()
        {
            lock (m_ObjectLock)
            {
                if (m_PreviewIndex == m_MediaElements.Count - 1)
                {
                    return;
                }
                SetImageIndex(m_PreviewIndex + 1);
                UpdateNavigateButtonState();
            }
        }

        #endregion

        #region Button Click Events

        /// <summary>
        /// Keeps the tray in line with the checkbox. Unchecking an element that is in the tray
        /// removes the tray entry with the same Path. If that entry is dirty the user must confirm
        /// first, and answering No re-checks the box. Checking an element not in the tray adds it;
        /// MaxNumber is enforced only while the 3D printing service runs, and when full the box is
        /// unchecked and a warning shown. Those programmatic Checked changes re-enter this handler,
        /// which then finds tray and box agreeing and does nothing.
        /// </summary>
        private void m_AddToPictureTrayCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (m_MediaElementTray == null)
                return;

            if (m_MediaElementTray.MediaElements.Contains(m_MediaElements[m_PreviewIndex]))
            {
                if (m_AddToPictureTrayCheckBox.Checked == false)
                {
                    foreach (MediaElement tmp in m_MediaElementTray.MediaElements)
                    {
                        if (m_MediaElements[m_PreviewIndex].Path == tmp.Path)
                        {
                            DialogResult dlgResult = DialogResult.Yes;

                            if (m_MediaElementTray.DirtyMediaElements != null
                                && m_MediaElementTray.DirtyMediaElements.Contains(tmp))
                                dlgResult = MessageForm.Show(this, Properties.Resources.RemoveEditedPictureConfirm, "<<ProductName>>", MessageBoxButtons.YesNo);

                            if (dlgResult == DialogResult.Yes)
                                m_MediaElementTray.Remove(tmp);
                            else
                                m_AddToPictureTrayCheckBox.Checked = true;

                            // Stops at the first tray entry whose Path matches.
                            break;
                        }
                    }
                }
            }
            else
            {
                if (m_AddToPictureTrayCheckBox.Checked == true)
                {
                    I3DPrintingService _3dPrintingService = ServiceLocator.Current.GetService<I3DPrintingService>();
                    if (_3dPrintingService != null && _3dPrintingService.IsRunning)
                    {
                        if (m_MediaElementTray.MaxNumber > m_MediaElementTray.MediaElements.Count)
                        {
                            m_MediaElementTray.Add(m_MediaElements[m_PreviewIndex]);
                        }
                        else
                        {
                            m_AddToPictureTrayCheckBox.Checked = false;
                            MessageForm.Show(Properties.Resources.MaxNumberSelectedPicturesWarningMsg, "<<ProductName>>");
                        }
                    }
                    else
                    {
                        m_MediaElementTray.Add(m_MediaElements[m_PreviewIndex]);
                    }
                }
            }
        }

        /// <summary>
        /// Checking plays only if the control is not already playing, so a Checked value synced
        /// from PlayStatusChanged does not restart playback. Unchecking always pauses. The tooltip
        /// names the action the next click will perform.
        /// </summary>
        private void m_PlayAndPauseButton_CheckedChanged(object sender, EventArgs e)
        {
            if (m_PlayAndPauseButton.Checked)
            {
                if (m_SimplePlaybackControl.PlaybackStatus != VideoOperation.PlayStatus.Playing)
                {
                    m_SimplePlaybackControl.Play();
                }

                m_PlayAndPauseButton.TooltipText = Properties.Resources.PauseButtonTooltipText;
            }
            else
            {
                m_SimplePlaybackControl.Pause();
                m_PlayAndPauseButton.TooltipText = Properties.Resources.PlayButtonTooltipText;
            }
            this.Refresh();
        }

        private void m_PreviousVideoButton_Click(object sender, EventArgs e)
        {
            PreviousVideo();
        }

        private void m_NextVideoButton_Click(object sender, EventArgs e)
        {
            NextVideo();
        }

        /// <summary>
        /// At index 0 nothing happens. Otherwise the index moves back and the play checkbox is
        /// unchecked, which pauses playback through its handler if it was checked. Then the new
        /// element is selected in VideoTray.
        /// </summary>
        private void PreviousVideo()
        {
            lock (m_ObjectLock)
            {
                if (m_PreviewIndex == 0)
                {
                    return;
                }
                SetVideoIndex(m_PreviewIndex - 1);
                UpdateVideoNavigateButtonState();
                this.m_PlayAndPauseButton.Checked = false;

                IMediaElementTray videoTray = ServiceLocator.Current.GetService<IMediaElementTray>("VideoTray");
                if (videoTray != null && videoTray.MediaElements != null && videoTray.MediaElements.Count > 0)
                {
                    videoTray.Select(videoTray.MediaElements[this.m_PreviewIndex]);
                }
            }
        }

        /// <summary>
        /// Like PreviousVideo, but a multi-select VideoTray first has its current selection
        /// cleared, so only the new element ends up selected.
        /// </summary>
        private void NextVideo()
        {
            lock (m_ObjectLock)
            {
                if (m_PreviewIndex == m_MediaElements.Count - 1)
                {
                    return;
                }
                SetVideoIndex(m_PreviewIndex + 1);
                UpdateVideoNavigateButtonState();
                this.m_PlayAndPauseButton.Checked = false;

                IMediaElementTray videoTray = ServiceLocator.Current.GetService<IMediaElementTray>("VideoTray");
                if (videoTray != null && videoTray.MediaElements != null && videoTray.MediaElements.Count > 0)
                {
                    if (videoTray.MultiSelect == true)
                    {
                        videoTray.Deselect(videoTray.SelectedMediaElement);
                    }
                    videoTray.Select(videoTray.MediaElements[this.m_PreviewIndex]);
                }
            }
        }

        /// <summary>
        /// Both back buttons just close the form; OnClosing does the cleanup.
        /// </summary>
        private void m_PreviewPicBtn_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void m_PreviewVideoBackBtn_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Falls back to the current element's thumbnail on the UI thread when the preview box
        /// cannot paint its image.
        /// </summary>
        private void m_PreviewPictureBox_PaintFailedEvent(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                MethodInvoker mi = delegate
                {
                    m_PreviewPictureBox_PaintFailedEvent(sender, e);
                };
                this.BeginInvoke(mi);
                return;
            }
            m_PreviewPictureBox.Image = m_MediaElements[m_PreviewIndex].Thumbnail;
        }
        #endregion

        #region Windows Events

        /// <summary>
        /// Only the sign of Delta counts: one forward notch (Delta 120) moves to the next picture,
        /// a negative delta to the previous one, and 0 does nothing.
        /// </summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            switch (Math.Sign(e.Delta))
            {
                case 1:
                    NextPicture();
                    break;

                case -1:
                    PreviousPicture();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Escape closes the form, PageUp/Left/Up go back and PageDown/Right/Down go forward.
        /// Returning true marks the key as handled. keyData includes modifier bits, so Shift+Left
        /// matches no case and goes to the base handler.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            switch (keyData)
            {
                case Keys.Escape:
                    this.Close();
                    return true;

                case Keys.PageUp:
                case Keys.Left:
                case Keys.Up:
                    PreviousPicture();
                    return true;

                case Keys.PageDown:
                case Keys.Right:
                case Keys.Down:
                    NextPicture();
                    return true;

                default:
                    break;
            }
            return base.ProcessDialogKey(keyData);
        }

        /// <summary>
        /// Caption and border hits from the base form are reported as HTCLIENT, so Windows never
        /// starts a move or resize drag. Every other hit code passes through unchanged.
        /// </summary>
        protected override int OnNonClientAreaHitTest(System.Drawing.Point p)
        {
            int nRet = base.OnNonClientAreaHitTest(p);
            switch (nRet)
            {
                case ((int)NCHITTEST.HTCAPTION):
                case ((int)NCHITTEST.HTLEFT):
                case ((int)NCHITTEST.HTTOPLEFT):
                case ((int)NCHITTEST.HTBOTTOM):
                case ((int)NCHITTEST.HTTOPRIGHT):
                case ((int)NCHITTEST.HTRIGHT):
                case ((int)NCHITTEST.HTTOP):
                case ((int)NCHITTEST.HTBOTTOMLEFT):
                case ((int)NCHITTEST.HTBOTTOMRIGHT):
                case ((int)NCHITTEST.HTBORDER):
                    nRet = ((int)NCHITTEST.HTCLIENT);
                    break;
                default:
                    break;
            }
            return nRet;
        }

        /// <summary>
        /// WM_DISPLAYCHANGE arrives after a resolution or monitor change. The form is refitted
        /// before the base class handles the message.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_DISPLAYCHANGE)
            {
                UpdateFormLayout();
            }
            base.WndProc(ref m);
        }
        /// <summary>
        /// Detaches the playback control's view and panel before the form goes away. Disposing a
        /// form disposes its child controls, so removing them keeps the caller's control alive, and
        /// unsubscribing stops status events reaching a closed form. The preview flag set in
        /// UpdateFormLayout is then cleared.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            if (m_SimplePlaybackControl != null)
            {
                m_SimplePlaybackControl.PlayStatusChanged -= new EventHandler<PlayStatusEventArgs>(m_SimplePlaybackControl_PlayStatusChanged);
                m_PreviewVideoBox.Controls.Remove(m_SimplePlaybackControl.RenderView);
                m_ControlPanel.Controls.Remove(m_SimplePlaybackControl.ControlPanel);
            }
            JumpManager jumpManager = ServiceLocator.Current.GetService<JumpManager>();
            jumpManager.isPreviewForm = false;
            base.OnClosing(e);
        }

        #endregion

        /// <summary>
        /// Disposes the designer container when managed disposal is requested, then the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. Positions, sizes and text come from the form's resources through
        /// ApplyResources. The video panel holds all video controls plus the two hosts that the
        /// video constructor fills, and every click or CheckedChanged handler above is attached
        /// here.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FullScreenView));
            this.m_PreviewPictureBox = new CommonControls.Picture.PicturePreviewBox();
            this.m_GoNextButton = new CommonControls.Button.BitmapButton();
            this.m_GoPreviousButton = new CommonControls.Button.BitmapButton();
            this.m_PreviewTitleLabel = new System.Windows.Forms.Label();
            this.m_LoadingPictureBox = new System.Windows.Forms.PictureBox();
            this.m_VerticalLine = new System.Windows.Forms.PictureBox();
            this.m_VelnetoLogoPictureBox = new System.Windows.Forms.PictureBox();
            this.m_PreviewPicBtn = new CommonControls.Button.CustomButton();
            this.m_PreviewVideoPanel = new System.Windows.Forms.Panel();
            this.m_ControlPanel = new System.Windows.Forms.Panel();
            this.m_PreviewVideoBackBtn = new CommonControls.Button.CustomButton();
            this.m_NextVideoButton = new CommonControls.Button.BitmapButton();
            this.m_PlayAndPauseButton = new CommonControls.CheckBox.BitmapCheckBox();
            this.m_PreviousVideoButton = new CommonControls.Button.BitmapButton();
            this.m_PreviewVideoBox = new System.Windows.Forms.Panel();
            this.m_AddToPictureTrayCheckBox = new CommonControls.CheckBox.CustomCheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.m_LoadingPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_VerticalLine)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_VelnetoLogoPictureBox)).BeginInit();
            this.m_PreviewVideoPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_PreviewPictureBox
            // 
            resources.ApplyResources(this.m_PreviewPictureBox, "m_PreviewPictureBox");
            this.m_PreviewPictureBox.BackColor = System.Drawing.Color.Transparent;
            this.m_PreviewPictureBox.Name = "m_PreviewPictureBox";
            this.m_PreviewPictureBox.OperationButtonsEnable = false;
            this.m_PreviewPictureBox.SaveImageInfo = null;
            this.m_PreviewPictureBox.SizeMode = PreviewSizeMode.Zoom;
            // 
            // m_GoNextButton
            // 
            resources.ApplyResources(this.m_GoNextButton, "m_GoNextButton");
            this.m_GoNextButton.BackColor = System.Drawing.Color.Transparent;
            this.m_GoNextButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.m_GoNextButton.DisabledBitmap = Properties.Resources.GoNextDisabled;
            this.m_GoNextButton.DownBitmap = null;
            this.m_GoNextButton.HighlightBitmap = null;
            this.m_GoNextButton.Name = "m_GoNextButton";
            this.m_GoNextButton.ShowTooltip = true;
            this.m_GoNextButton.TabStop = false;
            this.m_GoNextButton.UpBitmap = Properties.Resources.GoNextUp;
            this.m_GoNextButton.UseVisualStyleBackColor = false;
            this.m_GoNextButton.Click += new System.EventHandler(this.m_GoNextButton_Click);
            // 
            // m_GoPreviousButton
            // 
            resources.ApplyResources(this.m_GoPreviousButton, "m_GoPreviousButton");
            this.m_GoPreviousButton.BackColor = System.Drawing.Color.Transparent;
            this.m_GoPreviousButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.m_GoPreviousButton.DisabledBitmap = Properties.Resources.GoPreviousDisabled;
            this.m_GoPreviousButton.DownBitmap = null;
            this.m_GoPreviousButton.HighlightBitmap = null;
            this.m_GoPreviousButton.Name = "m_GoPreviousButton";
            this.m_GoPreviousButton.ShowTooltip = true;
            this.m_GoPreviousButton.TabStop = false;
            this.m_GoPreviousButton.UpBitmap = Properties.Resources.GoPreviousUp;
            this.m_GoPreviousButton.UseVisualStyleBackColor = false;
            this.m_GoPreviousButton.Click += new System.EventHandler(this.m_GoPreviousButton_Click);
            // 
            // m_PreviewTitleLabel
            // 
            resources.ApplyResources(this.m_PreviewTitleLabel, "m_PreviewTitleLabel");
            this.m_PreviewTitleLabel.BackColor = System.Drawing.Color.Transparent;
            this.m_PreviewTitleLabel.ForeColor = System.Drawing.Color.White;
            this.m_PreviewTitleLabel.Name = "m_PreviewTitleLabel";
            // 
            // m_LoadingPictureBox
            // 
            resources.ApplyResources(this.m_LoadingPictureBox, "m_LoadingPictureBox");
            this.m_LoadingPictureBox.BackColor = System.Drawing.Color.Transparent;
            this.m_LoadingPictureBox.Image = Properties.Resources.Loading;
            this.m_LoadingPictureBox.Name = "m_LoadingPictureBox";
            this.m_LoadingPictureBox.TabStop = false;
            // 
            // m_VerticalLine
            // 
            this.m_VerticalLine.BackColor = System.Drawing.Color.Transparent;
            this.m_VerticalLine.Image = Properties.Resources.HeadVerticalLine;
            resources.ApplyResources(this.m_VerticalLine, "m_VerticalLine");
            this.m_VerticalLine.Name = "m_VerticalLine";
            this.m_VerticalLine.TabStop = false;
            // 
            // m_VelnetoLogoPictureBox
            // 
            this.m_VelnetoLogoPictureBox.BackColor = System.Drawing.Color.Transparent;
            this.m_VelnetoLogoPictureBox.Image = Properties.Resources.Velneto_Navigate;
            resources.ApplyResources(this.m_VelnetoLogoPictureBox, "m_VelnetoLogoPictureBox");
            this.m_VelnetoLogoPictureBox.Name = "m_VelnetoLogoPictureBox";
            this.m_VelnetoLogoPictureBox.TabStop = false;
            // 
            // m_PreviewPicBtn
            // 
            resources.ApplyResources(this.m_PreviewPicBtn, "m_PreviewPicBtn");
            this.m_PreviewPicBtn.ButtonStyle = CommonControls.Button.ButtonStyle.Back;
            this.m_PreviewPicBtn.Name = "m_PreviewPicBtn";
            this.m_PreviewPicBtn.UseVisualStyleBackColor = true;
            this.m_PreviewPicBtn.Click += new System.EventHandler(this.m_PreviewPicBtn_Click);
            // 
            // m_PreviewVideoPanel
            // 
            resources.ApplyResources(this.m_PreviewVideoPanel, "m_PreviewVideoPanel");
            this.m_PreviewVideoPanel.BackColor = System.Drawing.Color.Transparent;
            this.m_PreviewVideoPanel.Controls.Add(this.m_ControlPanel);
            this.m_PreviewVideoPanel.Controls.Add(this.m_PreviewVideoBackBtn);
            this.m_PreviewVideoPanel.Controls.Add(this.m_NextVideoButton);
            this.m_PreviewVideoPanel.Controls.Add(this.m_PlayAndPauseButton);
            this.m_PreviewVideoPanel.Controls.Add(this.m_PreviousVideoButton);
            this.m_PreviewVideoPanel.Controls.Add(this.m_PreviewVideoBox);
            this.m_PreviewVideoPanel.Name = "m_PreviewVideoPanel";
            // 
            // m_ControlPanel
            // 
            resources.ApplyResources(this.m_ControlPanel, "m_ControlPanel");
            this.m_ControlPanel.Name = "m_ControlPanel";
            // 
            // m_PreviewVideoBackBtn
            // 
            resources.ApplyResources(this.m_PreviewVideoBackBtn, "m_PreviewVideoBackBtn");
            this.m_PreviewVideoBackBtn.ButtonStyle = CommonControls.Button.ButtonStyle.Back;
            this.m_PreviewVideoBackBtn.Name = "m_PreviewVideoBackBtn";
            this.m_PreviewVideoBackBtn.UseVisualStyleBackColor = true;
            this.m_PreviewVideoBackBtn.Click += new System.EventHandler(this.m_PreviewVideoBackBtn_Click);
            // 
            // m_NextVideoButton
            // 
            resources.ApplyResources(this.m_NextVideoButton, "m_NextVideoButton");
            this.m_NextVideoButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.m_NextVideoButton.DisabledBitmap = Properties.Resources.GoNextDisabled;
            this.m_NextVideoButton.DownBitmap = null;
            this.m_NextVideoButton.HighlightBitmap = Properties.Resources.GoNextUp;
            this.m_NextVideoButton.Name = "m_NextVideoButton";
            this.m_NextVideoButton.ShowTooltip = true;
            this.m_NextVideoButton.TabStop = false;
            this.m_NextVideoButton.UpBitmap = Properties.Resources.GoNextUp;
            this.m_NextVideoButton.UseVisualStyleBackColor = true;
            this.m_NextVideoButton.Click += new System.EventHandler(this.m_NextVideoButton_Click);
            // 
            // m_PlayAndPauseButton
            // 
            resources.ApplyResources(this.m_PlayAndPauseButton, "m_PlayAndPauseButton");
            this.m_PlayAndPauseButton.CheckedBitmap = Properties.Resources.Pause;
            this.m_PlayAndPauseButton.CheckedHighlightBitmap = Properties.Resources.Pause_mouseover;
            this.m_PlayAndPauseButton.CheckedPressedBitmap = Properties.Resources.Pause_mousedown;
            this.m_PlayAndPauseButton.Name = "m_PlayAndPauseButton";
            this.m_PlayAndPauseButton.ShowTooltip = true;
            this.m_PlayAndPauseButton.UncheckedBitmap = Properties.Resources.Play;
            this.m_PlayAndPauseButton.UncheckedHighlightBitmap = Properties.Resources.Play_mouseover;
            this.m_PlayAndPauseButton.UncheckedPressedBitmap = Properties.Resources.Play_mousedown;
            this.m_PlayAndPauseButton.UseVisualStyleBackColor = true;
            this.m_PlayAndPauseButton.CheckedChanged += new System.EventHandler(this.m_PlayAndPauseButton_CheckedChanged);
            // 
            // m_PreviousVideoButton
            // 
            resources.ApplyResources(this.m_PreviousVideoButton, "m_PreviousVideoButton");
            this.m_PreviousVideoButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.m_PreviousVideoButton.DisabledBitmap = Properties.Resources.GoPreviousDisabled;
            this.m_PreviousVideoButton.DownBitmap = null;
            this.m_PreviousVideoButton.HighlightBitmap = Properties.Resources.GoPreviousUp;
            this.m_PreviousVideoButton.Name = "m_PreviousVideoButton";
            this.m_PreviousVideoButton.ShowTooltip = true;
            this.m_PreviousVideoButton.TabStop = false;
            this.m_PreviousVideoButton.UpBitmap = Properties.Resources.GoPreviousUp;
            this.m_PreviousVideoButton.UseVisualStyleBackColor = true;
            this.m_PreviousVideoButton.Click += new System.EventHandler(this.m_PreviousVideoButton_Click);
            // 
            // m_PreviewVideoBox
            // 
            resources.ApplyResources(this.m_PreviewVideoBox, "m_PreviewVideoBox");
            this.m_PreviewVideoBox.Name = "m_PreviewVideoBox";
            // 
            // m_AddToPictureTrayCheckBox
            // 
            resources.ApplyResources(this.m_AddToPictureTrayCheckBox, "m_AddToPictureTrayCheckBox");
            this.m_AddToPictureTrayCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.m_AddToPictureTrayCheckBox.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_AddToPictureTrayCheckBox.ForeColorDisabled = System.Drawing.Color.FromArgb(77, 77, 77);
            this.m_AddToPictureTrayCheckBox.Name = "m_AddToPictureTrayCheckBox";
            this.m_AddToPictureTrayCheckBox.UseVisualStyleBackColor = true;
            this.m_AddToPictureTrayCheckBox.CheckedChanged += new System.EventHandler(this.m_AddToPictureTrayCheckBox_CheckedChanged);
            // 
            // FullScreenView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(43, 43, 43);
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.m_PreviewVideoPanel);
            this.Controls.Add(this.m_LoadingPictureBox);
            this.Controls.Add(this.m_PreviewPictureBox);
            this.Controls.Add(this.m_GoNextButton);
            this.Controls.Add(this.m_GoPreviousButton);
            this.Controls.Add(this.m_PreviewPicBtn);
            this.Controls.Add(this.m_VerticalLine);
            this.Controls.Add(this.m_PreviewTitleLabel);
            this.Controls.Add(this.m_VelnetoLogoPictureBox);
            this.Controls.Add(this.m_AddToPictureTrayCheckBox);
            this.ForeColor = System.Drawing.Color.FromArgb(198, 196, 196);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FullScreenView";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.TopMost = true;
            ((System.ComponentModel.ISupportInitialize)(this.m_LoadingPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_VerticalLine)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_VelnetoLogoPictureBox)).EndInit();
            this.m_PreviewVideoPanel.ResumeLayout(false);
            this.m_PreviewVideoPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }

}
