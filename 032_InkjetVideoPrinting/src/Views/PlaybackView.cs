/*
 * Binds a playback user control to a PlaybackViewModel. SetModel wires model events to the
 * controls and control events back to the model, so the play button, progress bar, transport
 * buttons, volume controls and thumbnail list follow the model's properties. Model changes arrive
 * through PropertyChanged and run on the UI thread. While they set controls, m_bSurpass is raised
 * so the handlers that check it don't write the same values back. The thumbnail list is rebuilt
 * from the video tray when the tray or its elements change, and selection and drag reordering in
 * the list are pushed back into the tray. Fast-forward and rewind cycle speeds per click or jump
 * to a faster speed while held, and Attach lifts the render view and control panel out for
 * full-screen preview and puts them back.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Inkjet.Diagnostics.Logging;
using Inkjet.Core.Media;
using Inkjet.Core;
using Inkjet.Core.MediaPreview;
using VideoOperation = Inkjet.Core.Media.VideoOperation;
using System.Timers;
using CommonControls.ThumbnailViewer;
using Timer = System.Timers.Timer;
using System.Threading;

namespace Inkjet.VideoPrinting.Views
{
    public partial class PlaybackView : UserControl, IPlaybackView, ISimplePlaybackControl
    {
        /// <summary>
        /// Root view model set by SetModel; the control and preview view models below are taken
        /// from it, so all three are null until SetModel runs.
        /// </summary>
        private PlaybackViewModel m_PlaybackViewModel = null;
        private PlaybackControlViewModel m_PlaybackControlViewModel = null;
        private PlaybackPreviewViewModel m_PlaybackPreviewViewModel = null;
        /// <summary>
        /// Re-entrancy guard: true while the view itself is pushing model values into controls, so
        /// the progress bar and play button handlers return early instead of echoing the change
        /// back into the model.
        /// </summary>
        private Boolean m_bSurpass = false;
        /// <summary>
        /// Press-and-hold detectors for the fast-forward and rewind buttons; the one-second
        /// interval is how long a button must stay pressed before the held speed is applied.
        /// </summary>
        private Timer m_FastForwardTimer = new Timer(1000);
        private Timer m_RewindTimer = new Timer(1000);
        /// <summary>
        /// Set by the Elapsed handlers and read on mouse-up to tell a long press from a plain
        /// click; cleared again on each mouse-down.
        /// </summary>
        private Boolean m_FastForwardTimerElapsed = false;
        private Boolean m_RewindTimerElapsed = false;
        /// <summary>
        /// Position in the three-step speed cycle of each button, kept in 0..2 by the modulo in the
        /// click handlers; reset to zero whenever the other direction, play/pause, capture or a
        /// long press changes speed.
        /// </summary>
        private Int32 m_FastForwardButtonClickCount = 0;
        private Int32 m_RewindButtonClickCount = 0;
        /// <summary>
        /// Keeps InitialVideoListView, which runs on every tray rebuild, from subscribing the
        /// selection handler more than once.
        /// </summary>
        private Boolean m_ItemSelectionChangedAdded = false;

        public PlaybackView()
        {
            this.InitializeComponent();
        }

        public IPlaybackControlView PlaybackControlView
        {
            get
            {
                return null;
            }
        }

        public IPlaybackPreviewView PlaybackPreviewView
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Entry point that must run before the control is used: it stores the three view models,
        /// resets the preview so no stale frame is shown, and then wires every event through
        /// InitialPlaybackView.
        /// </summary>
        public void SetModel(PlaybackViewModel model)
        {
            m_PlaybackViewModel = model;
            m_PlaybackControlViewModel = m_PlaybackViewModel.ControlViewModel;
            m_PlaybackPreviewViewModel = m_PlaybackViewModel.PreviewViewModel;
            m_PlaybackPreviewViewModel.Reset();
            this.InitialPlaybackView();
        }

        /// <summary>
        /// Subscribes to the model and fills the thumbnail list from the current tray if there is
        /// one. It then hooks the progress bar, list reordering and the press-and-hold logic, and
        /// hands the preview model to the render view.
        /// </summary>
        private void InitialPlaybackView()
        {
            if (m_PlaybackViewModel != null)
            {
                this.m_PlaybackViewModel.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(m_PlaybackViewModel_PropertyChanged);
                if (this.m_PlaybackViewModel.VideoTray != null)
                {
                    InitialVideoListView(this.m_PlaybackViewModel.VideoTray);
                    this.Refresh();
                }
                this.m_PlaybackViewModel.MediaElementsChange += new EventHandler<EventArgs>(m_PlaybackViewModel_MediaElementsChange);
            }
            m_PlaybackProgressBar.CurrentChanged += new EventHandler<EventArgs>(m_PlaybackProgressBar_CurrentChanged);
            m_VideoListView.ItemsMoved += new EventHandler<ItemsEventArgs>(m_VideoListView_ItemsMoved);

            this.m_FastForwardTimer.Elapsed += new ElapsedEventHandler(this.m_FastForwardTimer_Elapsed);
            this.m_FastForwardButton.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_FastForwardButton_MouseDown);
            this.m_FastForwardButton.MouseUp += new System.Windows.Forms.MouseEventHandler(this.m_FastForwardButton_MouseUp);

            this.m_RewindTimer.Elapsed += new ElapsedEventHandler(this.m_RewindTimer_Elapsed);
            this.m_RewindButton.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_RewindButton_MouseDown);
            this.m_RewindButton.MouseUp += new System.Windows.Forms.MouseEventHandler(this.m_RewindButton_MouseUp);

            this.m_RenderView.SetModel(this.m_PlaybackPreviewViewModel);
        }

        /// <summary>
        /// After a drag reorder, e.Items holds the moved thumbnails in their new places. The index
        /// of the first one becomes the target position, and the wrapped MediaElements are moved
        /// there in the tray. For example, dragging two items so they sit at positions 3 and 4
        /// gives Move(elements, 3).
        /// </summary>
        private void m_VideoListView_ItemsMoved(object sender, ItemsEventArgs e)
        {
            if (e.Items != null)
            {
                Int32 index = this.m_VideoListView.Items.IndexOf(e.Items[0]);
                IList<MediaElement> elements = new List<MediaElement>(e.Items.Count);
                for (Int32 i = 0; i < e.Items.Count; i++)
                {
                    elements.Add(e.Items[i].Item as MediaElement);
                }
                this.m_PlaybackViewModel.VideoTray.Move(elements, index);
            }
        }

        /// <summary>
        /// The tray's element set changed, so the whole thumbnail list is rebuilt and the selection
        /// is restored from the tray.
        /// </summary>
        private void m_PlaybackViewModel_MediaElementsChange(object sender, EventArgs e)
        {
            this.InitialVideoListView(m_PlaybackViewModel.VideoTray);
            this.Refresh();
        }

        /// <summary>
        /// Runs once the button has been held for a full second: it switches to the held
        /// fast-forward speed _128 and records that the press was long.
        /// </summary>
        private void m_FastForwardTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            this.m_PlaybackControlViewModel.PlaybackSpeed = Inkjet.Core.Media.VideoOperation.PlaySpeed._128;
            this.m_FastForwardTimerElapsed = true;
        }

        /// <summary>
        /// Arms the hold timer on each press; the flag is cleared first so an earlier long press
        /// can't affect this one.
        /// </summary>
        private void m_FastForwardButton_MouseDown(object sender, MouseEventArgs e)
        {
            this.m_FastForwardTimerElapsed = false;
            this.m_FastForwardTimer.Start();
        }

        /// <summary>
        /// Release always stops the timer. Only a press that outlasted the interval drops the speed
        /// back to _64 and restarts the click cycle, while a short press leaves speed handling to
        /// the Click handler.
        /// </summary>
        private void m_FastForwardButton_MouseUp(object sender, MouseEventArgs e)
        {
            this.m_FastForwardTimer.Stop();
            if (this.m_FastForwardTimerElapsed)
            {
                this.m_PlaybackControlViewModel.PlaybackSpeed = Inkjet.Core.Media.VideoOperation.PlaySpeed._64;
                this.m_FastForwardButtonClickCount = 0;
            }
        }

        /// <summary>
        /// Rewind counterpart of the fast-forward hold: after one second pressed the speed becomes
        /// _Minus128 and the press is marked long.
        /// </summary>
        private void m_RewindTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            this.m_PlaybackControlViewModel.PlaybackSpeed = Inkjet.Core.Media.VideoOperation.PlaySpeed._Minus128;
            this.m_RewindTimerElapsed = true;
        }

        /// <summary>
        /// Arms the rewind hold timer and clears the long-press flag for this press.
        /// </summary>
        private void m_RewindButton_MouseDown(object sender, MouseEventArgs e)
        {
            this.m_RewindTimerElapsed = false;
            this.m_RewindTimer.Start();
        }

        /// <summary>
        /// Stops the rewind timer. If the press was long, speed returns to _64 and the rewind click
        /// cycle starts over.
        /// </summary>
        private void m_RewindButton_MouseUp(object sender, MouseEventArgs e)
        {
            this.m_RewindTimer.Stop();
            if (this.m_RewindTimerElapsed)
            {
                this.m_PlaybackControlViewModel.PlaybackSpeed = Inkjet.Core.Media.VideoOperation.PlaySpeed._64;
                this.m_RewindButtonClickCount = 0;
            }
        }

        /// <summary>
        /// Cancels any pending hold so a play/pause toggle made during a press can't later change
        /// the speed.
        /// </summary>
        private void ResetFastForwardAndRewindTimer()
        {
            this.m_FastForwardTimer.Stop();
            this.m_RewindTimer.Stop();
        }

        /// <summary>
        /// Runs when the progress bar position changes. Changes made by the model's own
        /// PlaybackBarPos or Video updates are skipped through m_bSurpass. A user seek writes the
        /// new position to the model, and IsPlaying is set again when the play button shows the
        /// playing state.
        /// </summary>
        private void m_PlaybackProgressBar_CurrentChanged(object sender, EventArgs e)
        {
            if (this.m_bSurpass)
            {
                return;
            }

            if (this.m_PlaybackViewModel != null)
            {
                this.m_PlaybackViewModel.PlaybackBarPos = this.m_PlaybackProgressBar.Current;
                if (this.m_PlayAndPauseButton.Checked)
                {
                    this.m_PlaybackViewModel.IsPlaying = true;
                }
            }
        }

        /// <summary>
        /// Maps model property names to control updates. The work is wrapped in one delegate so it
        /// can be run through Invoke when the event is raised off the UI thread, and any exception
        /// is logged rather than thrown back to the model. Each case returns after its update, and
        /// unknown names do nothing.
        /// </summary>
        private void m_PlaybackViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            MethodInvoker action = delegate
            {
                switch (e.PropertyName)
                {
                    case "VideoTray":
                        {
                            if (this.m_PlaybackViewModel != null && this.m_PlaybackViewModel.VideoTray != null)
                                InitialVideoListView(this.m_PlaybackViewModel.VideoTray);
                            return;
                        }
                    case "IsPlaying":
                        // The guard stops m_PlayAndPauseButton_CheckedChanged from writing
                        // IsPlaying back while the button is synced; the tooltip then offers the
                        // opposite action to the current state.
                        m_bSurpass = true;
                        this.m_PlayAndPauseButton.Checked = this.m_PlaybackViewModel.IsPlaying;
                        if (this.m_PlayAndPauseButton.Checked)
                        {
                            this.m_PlayAndPauseButton.TooltipText = Properties.Resources.PauseButtonTooltipText;
                        }
                        else
                        {
                            this.m_PlayAndPauseButton.TooltipText = Properties.Resources.PlayButtonTooltipText;
                        }
                        m_bSurpass = false;
                        return;
                    case "PlaybackBarPos":
                        this.m_bSurpass = true;
                        this.m_PlaybackProgressBar.Current = this.m_PlaybackViewModel.PlaybackBarPos;
                        this.m_bSurpass = false;
                        return;
                    case "VideoLength":
                        this.m_bSurpass = true;
                        this.m_PlaybackProgressBar.Total = this.m_PlaybackViewModel.VideoLength;
                        this.m_bSurpass = false;
                        return;
                    // On a new video, the bar takes its seek point and length under the guard, and
                    // the list selection is moved to match. With no video, the preview is reset
                    // instead. Sound controls are shown only when the model reports sound support.
                    case "Video":
                        if (this.m_PlaybackViewModel.Video != null)
                        {
                            m_bSurpass = true;
                            this.m_PlaybackProgressBar.Current = this.m_PlaybackViewModel.Video.SeekPoint;
                            this.m_PlaybackProgressBar.Total = this.m_PlaybackViewModel.VideoLength;
                            m_bSurpass = false;
                            SetVideoListViewSelectedElement();
                            m_PlaybackProgressBar.Refresh();
                        }
                        else
                        {
                            this.m_PlaybackPreviewViewModel.Reset();
                        }
                        this.m_SpeakerButton.Visible = this.m_PlaybackViewModel.IsSoundSupported;
                        this.m_SpeakerTrackbar.Visible = this.m_PlaybackViewModel.IsSoundSupported;
                        this.m_PlaybackProgressBar.Refresh();
                        return;
                    // Each Can* case enables or disables one transport button to match the model.
                    case "CanRewind":
                        this.m_bSurpass = true;
                        this.m_RewindButton.Enabled = this.m_PlaybackViewModel.CanRewind;
                        this.m_bSurpass = false;
                        return;
                    case "CanRewindByFrame":
                        this.m_bSurpass = true;
                        this.m_RewindFrameByFrameButton.Enabled = this.m_PlaybackViewModel.CanRewindByFrame;
                        this.m_bSurpass = false;
                        return;
                    case "CanFastForwardByFrame":
                        this.m_bSurpass = true;
                        this.m_FastForwardFrameByFrameButton.Enabled = this.m_PlaybackViewModel.CanFastForwardByFrame;
                        this.m_bSurpass = false;
                        return;
                    case "CanFastForward":
                        this.m_bSurpass = true;
                        this.m_FastForwardButton.Enabled = this.m_PlaybackViewModel.CanFastForward;
                        this.m_bSurpass = false;
                        return;
                    case "CanCapture":
                        this.m_bSurpass = true;
                        this.m_CameraButton.Enabled = this.m_PlaybackViewModel.CanCapture;
                        this.m_bSurpass = false;
                        return;
                }
            };
            try
            {
                if (this.InvokeRequired)
                    this.Invoke(action);
                else
                    action();
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogCategory.Exception, this);
            }
        }

        /// <summary>
        /// Marks the thumbnail of the tray's first selected element when the list already has a
        /// selection. It returns as soon as the matching item is found already selected, so a
        /// selection that is already correct doesn't raise another change.
        /// </summary>
        private void SetVideoListViewSelectedElement()
        {
            if (m_PlaybackViewModel != null && m_PlaybackViewModel.VideoTray != null)
            {
                if (m_PlaybackViewModel.VideoTray.MediaElements.Count > 0 && this.m_VideoListView.SelectedItems.Count > 0)
                {
                    foreach (ThumbnailItem item in this.m_VideoListView.Items)
                    {
                        if (item.Item as Video == this.m_PlaybackViewModel.VideoTray.SelectedMediaElements[0] as Video)
                        {
                            if (item.Selected) return;
                            item.Selected = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the thumbnail list from the tray. Off the UI thread it re-invokes itself
        /// through Invoke, logging any failure, and returns. Otherwise it builds one
        /// VideoThumbnailItem per element and replaces the list contents in a single AddRange. It
        /// also turns off multi-selection and selects the item for the tray's selected video.
        /// </summary>
        private void InitialVideoListView(Inkjet.Core.Tray.IMediaElementTray videoTray)
        {
            if (this.InvokeRequired)
            {
                MethodInvoker action = null;
                if (action == null)
                {
                    action = new MethodInvoker(
                        () =>
                        {
                            try
                            {
                                this.InitialVideoListView(videoTray);
                            }
                            catch (Exception ex)
                            {
                                LoggerManager.Write(ex.ToString(), 2, LogCategory.Error | LogCategory.DebugVital, this);
                            }
                        }
                    );
                }
                this.Invoke(action);
                return;
            }
            ThumbnailItemList items = new ThumbnailItemList(this.m_VideoListView);
            items.Clear();
            // An empty selection on a non-empty tray is replaced by the first element, so after a
            // rebuild there is always a current video whenever the tray has items.
            if (videoTray.SelectedMediaElements.Count == 0 && videoTray.MediaElements.Count > 0)
                videoTray.Select(videoTray.MediaElements[0]);
            Video video = videoTray.SelectedMediaElement as Video;
            foreach (MediaElement v in videoTray.MediaElements)
            {
                VideoThumbnailItem item = new VideoThumbnailItem(v);
                items.Add(item);
            }
            this.m_VideoListView.Items.Clear();
            this.m_VideoListView.Items.AddRange(items);
            this.m_VideoListView.EnableMultiSelection = false;
            foreach (ThumbnailItem item in this.m_VideoListView.Items)
            {
                if (item.Item == video)
                {
                    item.Selected = true;
                    break;
                }
            }
            // Pushing the selected video into the model causes its Video property change, which in
            // turn updates the progress bar and sound controls.
            if (video != null)
            {
                this.m_PlaybackViewModel.Video = video;
            }
            // This method runs on every rebuild, so the flag limits the subscription to once;
            // otherwise one click would reach the handler several times.
            if (!m_ItemSelectionChangedAdded)
            {
                this.m_VideoListView.ItemSelectionChanged += new EventHandler<ItemSelectionChangedEventArgs>(m_VideoListView_ItemSelectionChanged);
                m_ItemSelectionChangedAdded = true;
            }
        }

        /// <summary>
        /// Carries list selection into the tray. When the event reports several items, such as one
        /// deselected and one newly selected, the list's first selected item is used. A single item
        /// is used only if it became selected and isn't already the tray's selection, so
        /// re-selecting the current video does nothing. Exceptions from the tray are swallowed, and
        /// the render view is redrawn in either case.
        /// </summary>
        private void m_VideoListView_ItemSelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            if (e.Items != null && e.Items.Count > 0)
            {
                if (e.Items.Count > 1 && this.m_VideoListView.SelectedItems.Count > 0)
                {
                    try
                    {
                        Video video = this.m_VideoListView.SelectedItems[0].Item as Video;
                        if (video != null)
                        {
                            this.m_PlaybackViewModel.VideoTray.Select(video);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                else
                {
                    try
                    {
                        Video video = e.Items[0].Item as Video;
                        if (video != null)
                        {
                            if (video == m_PlaybackViewModel.VideoTray.SelectedMediaElement as Video) return;
                            if (e.Items[0].Selected)
                            {
                                this.m_PlaybackViewModel.VideoTray.Select(video);
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            this.m_RenderView.Refresh();
        }

        /// <summary>
        /// Runs when the user toggles play/pause. Changes made while syncing from the model are
        /// skipped through m_bSurpass. A toggle cancels any pending hold and restarts both speed
        /// cycles, so the next fast-forward or rewind click begins at its first step. Any failure
        /// is logged.
        /// </summary>
        private void m_PlayAndPauseButton_CheckedChanged(object sender, EventArgs e)
        {
            if (m_bSurpass)
            {
                return;
            }

            try
            {
                this.ResetFastForwardAndRewindTimer();
                this.m_RewindButtonClickCount = 0;
                this.m_FastForwardButtonClickCount = 0;
                this.m_PlaybackViewModel.IsPlaying = this.m_PlayAndPauseButton.Checked;
                this.m_RenderView.Refresh();
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex.ToString(), 2, LogCategory.Error | LogCategory.DebugVital, this);
            }
        }

        /// <summary>
        /// Each click clears the fast-forward cycle and advances rewind one step modulo 3: the
        /// first click gives _Minus128, the second _Minus256 and the third wraps to 0 and restores
        /// _64. The default branch can't be reached because the count is always 0..2.
        /// </summary>
        private void m_RewindButton_Click(object sender, EventArgs e)
        {
            this.m_FastForwardButtonClickCount = 0;
            this.m_RewindButtonClickCount++;
            this.m_RewindButtonClickCount %= 3;
            if (this.m_PlaybackControlViewModel != null)
            {
                switch (this.m_RewindButtonClickCount)
                {
                    case 0:
                        {
                            this.m_PlaybackControlViewModel.PlaybackSpeed = Inkjet.Core.Media.VideoOperation.PlaySpeed._64;
                            break;
                        }
                    case 1:
                        {
                            this.m_PlaybackControlViewModel.PlaybackSpeed = Inkjet.Core.Media.VideoOperation.PlaySpeed._Minus128;
                            break;
                        }
                    case 2:
                        {
                            this.m_PlaybackControlViewModel.PlaybackSpeed = Inkjet.Core.Media.VideoOperation.PlaySpeed._Minus256;
                            break;
                        }
                    default:
                        {
                            this.m_PlaybackControlViewModel.PlaybackSpeed = Inkjet.Core.Media.VideoOperation.PlaySpeed._64;
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// When playback is stopped, a frame-step request only sets IsPlaying to false. Otherwise
        /// the control model steps back one frame, and the render view is redrawn to show it.
        /// </summary>
        private void m_RewindFrameByFrameButton_Click(object sender, EventArgs e)
        {
            if (this.m_PlaybackControlViewModel.PlaybackStatus == VideoOperation.PlayStatus.Stop)
                this.m_PlaybackViewModel.IsPlaying = false;
            else if (this.m_PlaybackControlViewModel != null)
                this.m_PlaybackControlViewModel.StepBackward();
            this.m_RenderView.Refresh();
        }

        /// <summary>
        /// Mirrors rewind with forward speeds: the first click gives _256, the second _512 and the
        /// third wraps back to _64. The rewind cycle is cleared so alternating directions always
        /// starts each one at its first step.
        /// </summary>
        private void m_FastForwardButton_Click(object sender, EventArgs e)
        {
            this.m_RewindButtonClickCount = 0;
            this.m_FastForwardButtonClickCount++;
            this.m_FastForwardButtonClickCount %= 3;
            if (this.m_PlaybackControlViewModel != null)
            {
                switch (this.m_FastForwardButtonClickCount)
                {
                    case 0:
                        {
                            this.m_PlaybackControlViewModel.PlaybackSpeed = Inkjet.Core.Media.VideoOperation.PlaySpeed._64;
                            break;
                        }
                    case 1:
                        {
                            this.m_PlaybackControlViewModel.PlaybackSpeed = Inkjet.Core.Media.VideoOperation.PlaySpeed._256;
                            break;
                        }
                    case 2:
                        {
                            this.m_PlaybackControlViewModel.PlaybackSpeed = Inkjet.Core.Media.VideoOperation.PlaySpeed._512;
                            break;
                        }
                    default:
                        {
                            this.m_PlaybackControlViewModel.PlaybackSpeed = Inkjet.Core.Media.VideoOperation.PlaySpeed._64;
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Forward frame step, with the same stopped-state handling as the rewind frame step.
        /// </summary>
        private void m_FastForwardFrameByFrameButton_Click(object sender, EventArgs e)
        {
            if (this.m_PlaybackControlViewModel.PlaybackStatus == VideoOperation.PlayStatus.Stop)
                this.m_PlaybackViewModel.IsPlaying = false;
            else if (this.m_PlaybackControlViewModel != null)
                this.m_PlaybackControlViewModel.StepForward();
            this.m_RenderView.Refresh();
        }

        /// <summary>
        /// Captures the current frame through the model and resets both speed cycles.
        /// </summary>
        private void m_CameraButton_Click(object sender, EventArgs e)
        {
            if (this.m_PlaybackViewModel != null)
            {
                this.m_PlaybackViewModel.Capture();
                this.m_RewindButtonClickCount = 0;
                this.m_FastForwardButtonClickCount = 0;
            }
        }

        /// <summary>
        /// Runs only when no preview is already active. It marks the service as previewing and
        /// detaches the render view and control panel with Attach(true, false), which changes
        /// layout only. It then finds the position of the selected thumbnail and passes it with
        /// this control to the preview service. When Preview returns, the layout is restored and
        /// the flag cleared.
        /// </summary>
        private void m_FullScreenButton_Click(object sender, EventArgs e)
        {
            IMediaPreviewService service = ServiceLocator.Current.GetService<IMediaPreviewService>();
            if (!service.IsPreviewing)
            {
                service.IsPreviewing = true;
                this.Attach(true, false);
                // Counts items until the first selected one; for example, with the third thumbnail
                // selected the index passed to Preview is 2.
                Int32 index = 0;
                foreach (ThumbnailItem item in this.m_VideoListView.Items)
                {
                    if (item == this.m_VideoListView.SelectedItems[0]) break;
                    index++;
                }
                service.Preview(this, index);
                this.Attach(false, false);
                service.IsPreviewing = false;
            }
        }

        /// <summary>
        /// Puts the control at the parent's origin and lets it fill the parent.
        /// </summary>
        public void InitialView()
        {
            this.Location = Point.Empty;
            this.Dock = DockStyle.Fill;
        }

        public void Play()
        {
            if (this.m_PlaybackViewModel != null)
            {
                this.m_PlaybackViewModel.IsPlaying = true;
            }
        }

        public void Pause()
        {
            if (this.m_PlaybackViewModel != null)
            {
                this.m_PlaybackViewModel.IsPlaying = false;
            }
        }

        public Control ControlPanel
        {
            get
            {
                return this.m_ControlPanel;
            }
        }

        public Control RenderView
        {
            get
            {
                return this.m_RenderView;
            }
        }

        /// <summary>
        /// Reports the control model's status, and Pause when no model has been set yet.
        /// </summary>
        public VideoOperation.PlayStatus PlaybackStatus 
        {
            get
            {
                if (this.m_PlaybackControlViewModel != null)
                {
                    return this.m_PlaybackControlViewModel.PlaybackStatus;
                }
                return VideoOperation.PlayStatus.Pause;
            }
        }

        #region ISimplePlayBackeControl Members

        /// <summary>
        /// Backing delegate for PlayStatusChanged, written with explicit add and remove accessors.
        /// </summary>
        private EventHandler<PlayStatusEventArgs> m_PlayStatusChanged;

        public event EventHandler<PlayStatusEventArgs> PlayStatusChanged
        {
            add { m_PlayStatusChanged += value; }
            remove { m_PlayStatusChanged -= value; }
        }
        /// <summary>
        /// Moves the shared render view and control panel out of and back into this view. With
        /// start, the camera button and its placeholder swap places, the full-screen button is
        /// hidden, and both panels are removed from their containers so the ControlPanel and
        /// RenderView properties can be hosted elsewhere. Without start, the panels are re-added,
        /// the control panel is docked to fill, and the swap is undone. With outside, the model's
        /// tray is also attached and activated, or detached and deactivated.
        /// </summary>
        public void Attach(Boolean start, Boolean outside)
        {
            if (start)
            {
                if (outside)
                {
                    this.m_PlaybackViewModel.AttachMediaElementTray();
                    this.m_PlaybackViewModel.Active();
                }

                // The locations are swapped through a temporary point, so calling start and then
                // the reverse puts both controls back where they were.
                Point point = this.m_CameraButton.Location;
                this.m_CameraButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
                this.m_CameraButton.Location = this.m_FullScreenCapturePlaceholder.Location;
                this.m_FullScreenCapturePlaceholder.Location = point;
                this.m_FullScreenButton.Visible = false;
                m_VideoPreviewPanel.Controls.Remove(this.m_RenderView);
                m_ControlPanelContainer.Controls.Remove(this.m_ControlPanel);

            }
            else
            {
                if (outside)
                {
                    this.m_PlaybackViewModel.DetachMediaElementTray();
                    this.m_PlaybackViewModel.DeActive();
                }
                this.m_VideoPreviewPanel.Controls.Add(this.m_RenderView);

                this.m_ControlPanel.Dock = DockStyle.Fill;
                this.m_ControlPanelContainer.Controls.Add(this.m_ControlPanel);
                Point point = this.m_CameraButton.Location;
                this.m_CameraButton.Location = this.m_FullScreenCapturePlaceholder.Location;
                this.m_CameraButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
                this.m_FullScreenCapturePlaceholder.Location = point;
                this.m_FullScreenButton.Visible = true;
            }
        }
        #endregion ISimplePlayBackeControl Members

        #region Sound Control
        /// <summary>
        /// Moving the slider unmutes first. Unchecking the speaker raises its handler, which
        /// applies the slider value, and the volume is then set again here. For example, dragging
        /// to 50 while muted leaves the volume at 50 with the medium icon.
        /// </summary>
        private void m_SpeakerTrackbar_ValueChanged(object sender, EventArgs e)
        {
            if (this.m_SpeakerButton.Checked)
            {
                this.m_SpeakerButton.Checked = false;
            }
            this.m_PlaybackViewModel.SoundVolume = this.m_SpeakerTrackbar.Value;
            this.AdjustSpeakerButtonBitmap();
        }

        /// <summary>
        /// Checked means muted, so volume goes to 0 and the slider keeps its position. Unchecking
        /// restores the slider value as the volume.
        /// </summary>
        private void m_SpeakerButton_CheckedChanged(object sender, EventArgs e)
        {
            if (this.m_SpeakerButton.Checked)
            {
                this.m_PlaybackViewModel.SoundVolume = 0;
            }
            else
            {
                this.m_PlaybackViewModel.SoundVolume = this.m_SpeakerTrackbar.Value;

            }
            this.AdjustSpeakerButtonBitmap();
        }

        /// <summary>
        /// Picks the speaker icon from the slider value while unmuted: 1–29 low, 30–69 medium,
        /// 70–100 high. A value of 0 checks the button instead, which re-enters the CheckedChanged
        /// handler to set volume 0. That nested call returns here with the button already checked,
        /// so the icon is left unchanged.
        /// </summary>
        private void AdjustSpeakerButtonBitmap()
        {
            if (!this.m_SpeakerButton.Checked)
            {
                if (this.m_SpeakerTrackbar.Value == 0)
                {
                    this.m_SpeakerButton.Checked = true;
                }
                else if (this.m_SpeakerTrackbar.Value > 0 && this.m_SpeakerTrackbar.Value < 30)
                {
                    this.m_SpeakerButton.UncheckedBitmap = Inkjet.VideoPrinting.Properties.Resources.Sound_low;
                    this.m_SpeakerButton.UncheckedHighlightBitmap = global::Inkjet.VideoPrinting.Properties.Resources.Sound_low_mouseover;
                    this.m_SpeakerButton.UncheckedPressedBitmap = global::Inkjet.VideoPrinting.Properties.Resources.Sound_low_mousedown;
                }
                else if (this.m_SpeakerTrackbar.Value >= 30 && this.m_SpeakerTrackbar.Value < 70)
                {
                    this.m_SpeakerButton.UncheckedBitmap = global::Inkjet.VideoPrinting.Properties.Resources.Sound_medium;
                    this.m_SpeakerButton.UncheckedHighlightBitmap = global::Inkjet.VideoPrinting.Properties.Resources.Sound_medium_mouseover;
                    this.m_SpeakerButton.UncheckedPressedBitmap = global::Inkjet.VideoPrinting.Properties.Resources.Sound_medium_mousedown;
                }
                else if (this.m_SpeakerTrackbar.Value >= 70 && this.m_SpeakerTrackbar.Value <= 100)
                {
                    this.m_SpeakerButton.UncheckedBitmap = global::Inkjet.VideoPrinting.Properties.Resources.Sound_high;
                    this.m_SpeakerButton.UncheckedHighlightBitmap = global::Inkjet.VideoPrinting.Properties.Resources.Sound_high_mouseover;
                    this.m_SpeakerButton.UncheckedPressedBitmap = global::Inkjet.VideoPrinting.Properties.Resources.Sound_high_mousedown;
                }
            }
        }
        #endregion
    }
}
