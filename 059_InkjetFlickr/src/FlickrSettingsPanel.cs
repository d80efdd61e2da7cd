/*
 * Settings panel that shows either the setup controls or the change/remove controls, depending on
 * whether a Flickr login is configured, plus a checkbox that turns Flickr browsing on or off.
 * Button clicks start or end a session through a FlickrManager shared by all panels and then
 * refresh which controls are visible. The checkbox value is saved through SaveSetting, either
 * directly or when a settings-changed service calls it, and is also pushed to the Flickr media
 * source resolved in the constructor.
 */
namespace Inkjet.Flickr
{
    public partial class FlickrSettingsPanel : System.Windows.Forms.UserControl, Core.Settings.IHCSettings
    {
        /// <summary>
        /// Static, so every panel instance shares one manager.
        /// </summary>
        private static readonly FlickrManager FlickrManager = new FlickrManager();

        public FlickrSettingsPanel()
        {
            InitializeComponent();

            SettingMediaSource = Core.ServiceLocator.Current.GetService<FlickrMediaSource>();

            // Refresh Flickr settings display.
            UpdateFlickrSettingsUi();
            // Set after loading the UI; if this raises CheckedChanged, the handler sees the value
            // equal to the stored setting and returns without saving.
            m_ShowFlickrCheckbox.Checked = FlickrManager.EnableFlickrBrowsing;
        }

        internal Core.Media.MediaSource SettingMediaSource { get; set; }

        /// <summary>
        /// Each state sets panel visibility and resizes the layout to its preferred height while
        /// layout is suspended; the control then takes the layout's height, so the panel shrinks or
        /// grows with the visible rows.
        /// </summary>
        public void ChangeSettingsStates(SettingsStates state)
        {
            switch (state)
            {
                case SettingsStates.HideRemoveAndChangePanel:
                    FlickrLayoutPanel.SuspendLayout();
                    m_FlickrInconfiguredPanel.Visible = true;
                    m_FlickrConfiguredPanel.Visible = false;
                    FlickrLayoutPanel.Height = FlickrLayoutPanel.PreferredSize.Height;
                    FlickrLayoutPanel.ResumeLayout(true);
                    break;

                case SettingsStates.HideSetupPanel:
                    FlickrLayoutPanel.SuspendLayout();
                    m_FlickrInconfiguredPanel.Visible = false;
                    m_FlickrConfiguredPanel.Visible = true;
                    FlickrLayoutPanel.Height = FlickrLayoutPanel.PreferredSize.Height;
                    FlickrLayoutPanel.ResumeLayout(true);
                    break;

                case SettingsStates.ShowSetupAndRemovePanel:
                    FlickrLayoutPanel.SuspendLayout();
                    m_FlickrInconfiguredPanel.Visible = true;
                    m_FlickrConfiguredPanel.Visible = true;
                    FlickrLayoutPanel.Height = FlickrLayoutPanel.PreferredSize.Height;
                    FlickrLayoutPanel.ResumeLayout(true);
                    break;
            }

            // Runs for any state value, including ones not listed above, in which case visibility
            // is left unchanged.
            Height = FlickrLayoutPanel.Height;
        }

        private void m_FlickrSetupButton_Click(object sender, System.EventArgs e)
        {
            NewFlickrSession();
        }

        private void m_FlickrRemoveButton_Click(object sender, System.EventArgs e)
        {
            // Wait cursor covers ending the session and the UI refresh, which may query the
            // network through IsSessionConfigured.
            Cursor = System.Windows.Forms.Cursors.WaitCursor;
            FlickrManager.EndFlickrSession();
            UpdateFlickrSettingsUi();
            Cursor = System.Windows.Forms.Cursors.Arrow;
        }

        private void m_FlickrChangeButton_Click(object sender, System.EventArgs e)
        {
            NewFlickrSession();
        }

        private void m_ShowFlickrCheckbox_CheckedChanged(object sender, System.EventArgs e)
        {
            // Skips work when the box already matches the stored setting, as when the constructor
            // loads it.
            if (m_ShowFlickrCheckbox.Checked == FlickrManager.EnableFlickrBrowsing)
                return;

            var settingsChanged = Core.ServiceLocator.Current.GetService<Core.Settings.IHCSettingsChanged>();
            // When a settings-changed service exists, saving is left to it; otherwise the value is
            // saved at once.
            if (settingsChanged != null)
                settingsChanged.Changed(this);
            else
                SaveSetting();
        }

        private void UpdateFlickrSettingsUi()
        {
            // Exactly one of the two panels ends up visible.
            var isFlickrConfigured = FlickrManager.IsSessionConfigured;
            m_FlickrInconfiguredPanel.Visible = !isFlickrConfigured;
            m_FlickrConfiguredPanel.Visible = isFlickrConfigured;
        }

        private void NewFlickrSession()
        {
            Cursor = System.Windows.Forms.Cursors.WaitCursor;
            // The result is not used; the refresh below reads the configured state from the
            // manager instead.
            FlickrManager.NewFlickrSession();
            UpdateFlickrSettingsUi();
            Cursor = System.Windows.Forms.Cursors.Arrow;
        }

        #region IHCSettings Members

        public void LoadSetting()
        {
            UpdateFlickrSettingsUi();
        }

        public void SaveSetting()
        {
            // Stores the checkbox value and, when a media source was resolved, enables or disables
            // it to match.
            Properties.Settings.Default.FlickrEnabled = m_ShowFlickrCheckbox.Checked;
            Properties.Settings.Default.Save();

            if (SettingMediaSource != null)
                SettingMediaSource.Enable = m_ShowFlickrCheckbox.Checked;
        }

        #endregion IHCSettings Members
    }
}
