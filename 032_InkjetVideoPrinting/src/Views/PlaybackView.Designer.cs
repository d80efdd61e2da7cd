namespace Inkjet.VideoPrinting.Views
{
    partial class PlaybackView
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (m_PlaybackViewModel != null)
                {
                    this.m_PlaybackViewModel.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(this.m_PlaybackViewModel_PropertyChanged);
                    this.m_PlaybackViewModel.MediaElementsChange -= new System.EventHandler<System.EventArgs>(this.m_PlaybackViewModel_MediaElementsChange);
                }
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlaybackView));
            this.m_TopPanel = new System.Windows.Forms.Panel();
            this.m_ControlPanelContainer = new System.Windows.Forms.Panel();
            this.m_ControlPanel = new System.Windows.Forms.Panel();
            this.m_FullScreenCapturePlaceholder = new System.Windows.Forms.Label();
            this.m_PlayAndPauseButton = new CommonControls.CheckBox.BitmapCheckBox();
            this.m_SpeakerTrackbar = new CommonControls.Trackbar.HTrackbar();
            this.m_FastForwardFrameByFrameButton = new CommonControls.Button.BitmapButton();
            this.m_FastForwardButton = new CommonControls.Button.BitmapButton();
            this.m_RewindButton = new CommonControls.Button.BitmapButton();
            this.m_RewindFrameByFrameButton = new CommonControls.Button.BitmapButton();
            this.m_FullScreenButton = new CommonControls.Button.BitmapButton();
            this.m_CameraButton = new CommonControls.Button.BitmapButton();
            this.m_VideoPreviewPanel = new System.Windows.Forms.Panel();
            this.m_VideoListPanel = new System.Windows.Forms.Panel();
            this.m_VideoListView = new CommonControls.ThumbnailViewer.ThumbnailView();
            this.m_VerticalBar = new System.Windows.Forms.PictureBox();
            this.m_SpeakerButton = new CommonControls.CheckBox.BitmapCheckBox();
            this.m_PlaybackProgressBar = new Inkjet.VideoPrinting.Controls.VideoProgressBar();
            this.m_RenderView = new Inkjet.VideoPrinting.Views.RenderView();
            this.m_TopPanel.SuspendLayout();
            this.m_ControlPanelContainer.SuspendLayout();
            this.m_ControlPanel.SuspendLayout();
            this.m_VideoPreviewPanel.SuspendLayout();
            this.m_VideoListPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_VerticalBar)).BeginInit();
            this.SuspendLayout();
            // 
            // m_TopPanel
            // 
            resources.ApplyResources(this.m_TopPanel, "m_TopPanel");
            this.m_TopPanel.BackColor = System.Drawing.Color.Transparent;
            this.m_TopPanel.Controls.Add(this.m_ControlPanelContainer);
            this.m_TopPanel.Controls.Add(this.m_VideoPreviewPanel);
            this.m_TopPanel.Controls.Add(this.m_VideoListPanel);
            this.m_TopPanel.Controls.Add(this.m_VerticalBar);
            this.m_TopPanel.Name = "m_TopPanel";
            // 
            // m_ControlPanelContainer
            // 
            resources.ApplyResources(this.m_ControlPanelContainer, "m_ControlPanelContainer");
            this.m_ControlPanelContainer.Controls.Add(this.m_ControlPanel);
            this.m_ControlPanelContainer.Name = "m_ControlPanelContainer";
            // 
            // m_ControlPanel
            // 
            resources.ApplyResources(this.m_ControlPanel, "m_ControlPanel");
            this.m_ControlPanel.Controls.Add(this.m_SpeakerButton);
            this.m_ControlPanel.Controls.Add(this.m_FullScreenCapturePlaceholder);
            this.m_ControlPanel.Controls.Add(this.m_PlayAndPauseButton);
            this.m_ControlPanel.Controls.Add(this.m_SpeakerTrackbar);
            this.m_ControlPanel.Controls.Add(this.m_FastForwardFrameByFrameButton);
            this.m_ControlPanel.Controls.Add(this.m_FastForwardButton);
            this.m_ControlPanel.Controls.Add(this.m_RewindButton);
            this.m_ControlPanel.Controls.Add(this.m_RewindFrameByFrameButton);
            this.m_ControlPanel.Controls.Add(this.m_FullScreenButton);
            this.m_ControlPanel.Controls.Add(this.m_CameraButton);
            this.m_ControlPanel.Controls.Add(this.m_PlaybackProgressBar);
            this.m_ControlPanel.Name = "m_ControlPanel";
            // 
            // m_FullScreenCapturePlaceholder
            // 
            resources.ApplyResources(this.m_FullScreenCapturePlaceholder, "m_FullScreenCapturePlaceholder");
            this.m_FullScreenCapturePlaceholder.Name = "m_FullScreenCapturePlaceholder";
            // 
            // m_PlayAndPauseButton
            // 
            resources.ApplyResources(this.m_PlayAndPauseButton, "m_PlayAndPauseButton");
            this.m_PlayAndPauseButton.CheckedBitmap = global::Inkjet.VideoPrinting.Properties.Resources.Pause;
            this.m_PlayAndPauseButton.CheckedHighlightBitmap = global::Inkjet.VideoPrinting.Properties.Resources.Pause_mouseover;
            this.m_PlayAndPauseButton.CheckedPressedBitmap = global::Inkjet.VideoPrinting.Properties.Resources.Pause_mousedown;
            this.m_PlayAndPauseButton.Name = "m_PlayAndPauseButton";
            this.m_PlayAndPauseButton.ShowTooltip = true;
            this.m_PlayAndPauseButton.UncheckedBitmap = global::Inkjet.VideoPrinting.Properties.Resources.Play;
            this.m_PlayAndPauseButton.UncheckedHighlightBitmap = global::Inkjet.VideoPrinting.Properties.Resources.Play_mouseover;
            this.m_PlayAndPauseButton.UncheckedPressedBitmap = global::Inkjet.VideoPrinting.Properties.Resources.Play_mousedown;
            this.m_PlayAndPauseButton.UseVisualStyleBackColor = true;
            this.m_PlayAndPauseButton.CheckedChanged += new System.EventHandler(this.m_PlayAndPauseButton_CheckedChanged);
            // 
            // m_SpeakerTrackbar
            // 
            resources.ApplyResources(this.m_SpeakerTrackbar, "m_SpeakerTrackbar");
            this.m_SpeakerTrackbar.Maximum = 100;
            this.m_SpeakerTrackbar.Name = "m_SpeakerTrackbar";
            this.m_SpeakerTrackbar.Value = 100;
            this.m_SpeakerTrackbar.ValueChanged += new System.EventHandler(this.m_SpeakerTrackbar_ValueChanged);
            // 
            // m_FastForwardFrameByFrameButton
            // 
            resources.ApplyResources(this.m_FastForwardFrameByFrameButton, "m_FastForwardFrameByFrameButton");
            this.m_FastForwardFrameByFrameButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.m_FastForwardFrameByFrameButton.DisabledBitmap = global::Inkjet.VideoPrinting.Properties.Resources.FFbyFrame_disabled;
            this.m_FastForwardFrameByFrameButton.DownBitmap = global::Inkjet.VideoPrinting.Properties.Resources.FFbyFrame_mousedown;
            this.m_FastForwardFrameByFrameButton.HighlightBitmap = global::Inkjet.VideoPrinting.Properties.Resources.FFbyFrame_mouseover;
            this.m_FastForwardFrameByFrameButton.Name = "m_FastForwardFrameByFrameButton";
            this.m_FastForwardFrameByFrameButton.ShowTooltip = true;
            this.m_FastForwardFrameByFrameButton.TabStop = false;
            this.m_FastForwardFrameByFrameButton.UpBitmap = global::Inkjet.VideoPrinting.Properties.Resources.FFbyFrame;
            this.m_FastForwardFrameByFrameButton.UseVisualStyleBackColor = true;
            this.m_FastForwardFrameByFrameButton.Click += new System.EventHandler(this.m_FastForwardFrameByFrameButton_Click);
            // 
            // m_FastForwardButton
            // 
            resources.ApplyResources(this.m_FastForwardButton, "m_FastForwardButton");
            this.m_FastForwardButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.m_FastForwardButton.DisabledBitmap = global::Inkjet.VideoPrinting.Properties.Resources.FF_disabled;
            this.m_FastForwardButton.DownBitmap = global::Inkjet.VideoPrinting.Properties.Resources.FF_mousedown;
            this.m_FastForwardButton.HighlightBitmap = global::Inkjet.VideoPrinting.Properties.Resources.FF_mouseover;
            this.m_FastForwardButton.Name = "m_FastForwardButton";
            this.m_FastForwardButton.ShowTooltip = true;
            this.m_FastForwardButton.TabStop = false;
            this.m_FastForwardButton.UpBitmap = global::Inkjet.VideoPrinting.Properties.Resources.FF;
            this.m_FastForwardButton.UseVisualStyleBackColor = true;
            this.m_FastForwardButton.Click += new System.EventHandler(this.m_FastForwardButton_Click);
            // 
            // m_RewindButton
            // 
            resources.ApplyResources(this.m_RewindButton, "m_RewindButton");
            this.m_RewindButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.m_RewindButton.DisabledBitmap = global::Inkjet.VideoPrinting.Properties.Resources.REW_disabled;
            this.m_RewindButton.DownBitmap = global::Inkjet.VideoPrinting.Properties.Resources.REW_mousedown;
            this.m_RewindButton.HighlightBitmap = global::Inkjet.VideoPrinting.Properties.Resources.REW_mouseover;
            this.m_RewindButton.Name = "m_RewindButton";
            this.m_RewindButton.ShowTooltip = true;
            this.m_RewindButton.TabStop = false;
            this.m_RewindButton.UpBitmap = global::Inkjet.VideoPrinting.Properties.Resources.REW;
            this.m_RewindButton.UseVisualStyleBackColor = true;
            this.m_RewindButton.Click += new System.EventHandler(this.m_RewindButton_Click);
            // 
            // m_RewindFrameByFrameButton
            // 
            resources.ApplyResources(this.m_RewindFrameByFrameButton, "m_RewindFrameByFrameButton");
            this.m_RewindFrameByFrameButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.m_RewindFrameByFrameButton.DisabledBitmap = global::Inkjet.VideoPrinting.Properties.Resources.REWbyFrame_disabled;
            this.m_RewindFrameByFrameButton.DownBitmap = global::Inkjet.VideoPrinting.Properties.Resources.REWbyFrame_mousedown;
            this.m_RewindFrameByFrameButton.HighlightBitmap = global::Inkjet.VideoPrinting.Properties.Resources.REWbyFrame_mouseover;
            this.m_RewindFrameByFrameButton.Name = "m_RewindFrameByFrameButton";
            this.m_RewindFrameByFrameButton.ShowTooltip = true;
            this.m_RewindFrameByFrameButton.TabStop = false;
            this.m_RewindFrameByFrameButton.UpBitmap = global::Inkjet.VideoPrinting.Properties.Resources.REWbyFrame;
            this.m_RewindFrameByFrameButton.UseVisualStyleBackColor = true;
            this.m_RewindFrameByFrameButton.Click += new System.EventHandler(this.m_RewindFrameByFrameButton_Click);
            // 
            // m_FullScreenButton
            // 
            this.m_FullScreenButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.m_FullScreenButton.DisabledBitmap = global::Inkjet.VideoPrinting.Properties.Resources.Fullscreen_disabled;
            this.m_FullScreenButton.DownBitmap = global::Inkjet.VideoPrinting.Properties.Resources.Fullscreen_mousedown;
            resources.ApplyResources(this.m_FullScreenButton, "m_FullScreenButton");
            this.m_FullScreenButton.HighlightBitmap = global::Inkjet.VideoPrinting.Properties.Resources.Fullscreen_mouseover;
            this.m_FullScreenButton.Name = "m_FullScreenButton";
            this.m_FullScreenButton.ShowTooltip = true;
            this.m_FullScreenButton.TabStop = false;
            this.m_FullScreenButton.UpBitmap = global::Inkjet.VideoPrinting.Properties.Resources.Fullscreen;
            this.m_FullScreenButton.UseVisualStyleBackColor = true;
            this.m_FullScreenButton.Click += new System.EventHandler(this.m_FullScreenButton_Click);
            // 
            // m_CameraButton
            // 
            resources.ApplyResources(this.m_CameraButton, "m_CameraButton");
            this.m_CameraButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.m_CameraButton.DisabledBitmap = global::Inkjet.VideoPrinting.Properties.Resources.Camera_disabled;
            this.m_CameraButton.DownBitmap = global::Inkjet.VideoPrinting.Properties.Resources.Camera_mousedown;
            this.m_CameraButton.HighlightBitmap = global::Inkjet.VideoPrinting.Properties.Resources.Camera_mouseover;
            this.m_CameraButton.Name = "m_CameraButton";
            this.m_CameraButton.ShowTooltip = true;
            this.m_CameraButton.TabStop = false;
            this.m_CameraButton.UpBitmap = global::Inkjet.VideoPrinting.Properties.Resources.Camera;
            this.m_CameraButton.UseVisualStyleBackColor = true;
            this.m_CameraButton.Click += new System.EventHandler(this.m_CameraButton_Click);
            // 
            // m_VideoPreviewPanel
            // 
            resources.ApplyResources(this.m_VideoPreviewPanel, "m_VideoPreviewPanel");
            this.m_VideoPreviewPanel.Controls.Add(this.m_RenderView);
            this.m_VideoPreviewPanel.Name = "m_VideoPreviewPanel";
            // 
            // m_VideoListPanel
            // 
            resources.ApplyResources(this.m_VideoListPanel, "m_VideoListPanel");
            this.m_VideoListPanel.BackColor = System.Drawing.Color.Transparent;
            this.m_VideoListPanel.Controls.Add(this.m_VideoListView);
            this.m_VideoListPanel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.m_VideoListPanel.Name = "m_VideoListPanel";
            // 
            // m_VideoListView
            // 
            this.m_VideoListView.AllowDrop = true;
            this.m_VideoListView.AtLeastOneSelectedItem = true;
            this.m_VideoListView.BackColor = System.Drawing.Color.Transparent;
            this.m_VideoListView.CanDoSelectAll = true;
            resources.ApplyResources(this.m_VideoListView, "m_VideoListView");
            this.m_VideoListView.EnableDeselection = false;
            this.m_VideoListView.EnableReorderByDragging = true;
            this.m_VideoListView.ForeColor = System.Drawing.SystemColors.ControlText;
            this.m_VideoListView.InnerDisplayMargin = new System.Windows.Forms.Padding(10, 0, 10, 2);
            this.m_VideoListView.IsVerticalEquiDistant = true;
            this.m_VideoListView.MaxSelectedNumber = 2147483647;
            this.m_VideoListView.Name = "m_VideoListView";
            this.m_VideoListView.SelectionDuringRegionSelection = false;
            this.m_VideoListView.ShowDisableMask = false;
            this.m_VideoListView.ShowDraggingEffect = true;
            this.m_VideoListView.ShowFocusedRectangle = false;
            this.m_VideoListView.ShowHoverEffect = false;
            this.m_VideoListView.ThumbnailAlignment = CommonControls.ThumbnailViewer.ThumbnailAlignment.Left;
            this.m_VideoListView.ThumbnailItemDistance = new System.Drawing.Size(10, 24);
            // 
            // m_VerticalBar
            // 
            resources.ApplyResources(this.m_VerticalBar, "m_VerticalBar");
            this.m_VerticalBar.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(92)))), ((int)(((byte)(92)))), ((int)(((byte)(92)))));
            this.m_VerticalBar.Name = "m_VerticalBar";
            this.m_VerticalBar.TabStop = false;
            // 
            // m_SpeakerButton
            // 
            resources.ApplyResources(this.m_SpeakerButton, "m_SpeakerButton");
            this.m_SpeakerButton.CheckedBitmap = global::Inkjet.VideoPrinting.Properties.Resources.Sound_off;
            this.m_SpeakerButton.CheckedHighlightBitmap = global::Inkjet.VideoPrinting.Properties.Resources.Sound_off_mouseover;
            this.m_SpeakerButton.CheckedPressedBitmap = global::Inkjet.VideoPrinting.Properties.Resources.Sound_off_mousedown;
            this.m_SpeakerButton.Name = "m_SpeakerButton";
            this.m_SpeakerButton.ShowTooltip = true;
            this.m_SpeakerButton.UncheckedBitmap = global::Inkjet.VideoPrinting.Properties.Resources.Sound_high;
            this.m_SpeakerButton.UncheckedHighlightBitmap = global::Inkjet.VideoPrinting.Properties.Resources.Sound_high_mouseover;
            this.m_SpeakerButton.UncheckedPressedBitmap = global::Inkjet.VideoPrinting.Properties.Resources.Sound_high_mousedown;
            this.m_SpeakerButton.UseVisualStyleBackColor = true;
            this.m_SpeakerButton.CheckedChanged += new System.EventHandler(this.m_SpeakerButton_CheckedChanged);
            // 
            // m_PlaybackProgressBar
            // 
            resources.ApplyResources(this.m_PlaybackProgressBar, "m_PlaybackProgressBar");
            this.m_PlaybackProgressBar.Name = "m_PlaybackProgressBar";
            this.m_PlaybackProgressBar.Total = System.TimeSpan.Parse("00:10:00");
            // 
            // m_RenderView
            // 
            resources.ApplyResources(this.m_RenderView, "m_RenderView");
            this.m_RenderView.BackColor = System.Drawing.Color.Black;
            this.m_RenderView.Name = "m_RenderView";
            this.m_RenderView.TabStop = false;
            // 
            // PlaybackView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.m_TopPanel);
            resources.ApplyResources(this, "$this");
            this.Name = "PlaybackView";
            this.m_TopPanel.ResumeLayout(false);
            this.m_ControlPanelContainer.ResumeLayout(false);
            this.m_ControlPanel.ResumeLayout(false);
            this.m_VideoPreviewPanel.ResumeLayout(false);
            this.m_VideoListPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_VerticalBar)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel m_TopPanel;
        private System.Windows.Forms.PictureBox m_VerticalBar;
        private System.Windows.Forms.Panel m_VideoListPanel;
        private CommonControls.ThumbnailViewer.ThumbnailView m_VideoListView;
        private System.Windows.Forms.Panel m_ControlPanel;
        private System.Windows.Forms.Panel m_VideoPreviewPanel;
        private Inkjet.VideoPrinting.Controls.VideoProgressBar m_PlaybackProgressBar;
        private CommonControls.Button.BitmapButton m_CameraButton;
        private CommonControls.Button.BitmapButton m_FullScreenButton;
        private CommonControls.Button.BitmapButton m_RewindFrameByFrameButton;
        private CommonControls.Button.BitmapButton m_RewindButton;
        private CommonControls.Button.BitmapButton m_FastForwardFrameByFrameButton;
        private CommonControls.Button.BitmapButton m_FastForwardButton;
        private CommonControls.Trackbar.HTrackbar m_SpeakerTrackbar;
        private CommonControls.CheckBox.BitmapCheckBox m_PlayAndPauseButton;
        private RenderView m_RenderView;
        private System.Windows.Forms.Label m_FullScreenCapturePlaceholder;
        private System.Windows.Forms.Panel m_ControlPanelContainer;
        private CommonControls.CheckBox.BitmapCheckBox m_SpeakerButton;
    }
}
