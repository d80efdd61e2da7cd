/*
 * Provides a settings page that turns browsing of the remote photo service on or off and lets the
 * user set up, change or remove the signed-in session. One static manager object is shared by all
 * instances of the panel. After each session action, the panel shows either the setup panel or the
 * change/remove panel, chosen from the manager's IsSessionConfigured flag. A change to the
 * checkbox is passed to a registered settings-changed service when there is one, which saves it
 * later through SaveSetting. Otherwise it is saved at once. Saving writes the checkbox to the
 * application settings and to the media source's Enable flag.
 */
using System;
using System.Windows.Forms;
using Inkjet.Core;
using Inkjet.Core.Media;
using Inkjet.Core.Settings;
using Inkjet.PhotoBucket.Properties;

namespace Inkjet.PhotoBucket
{
    public partial class PhotoBucketSettingsPanel : UserControl,
                                                    IHCSettings
    {
        #region Field(s)

        /// <summary>
        /// Static, so session state and the browsing flag are read through one manager object no
        /// matter how many panels exist.
        /// </summary>
        private static readonly PhotoBucketManager PhotoBucketManager
            = new PhotoBucketManager();

        #endregion

        #region Constructor(s)

        /// <summary>
        /// Setting the checkbox last to the manager's own value means CheckedChanged, if it fires,
        /// hits its early return, so building the panel never saves anything.
        /// </summary>
        public PhotoBucketSettingsPanel()
        {
            InitializeComponent();

            // May be null when no such media source is registered; SaveSetting checks for that
            // before using it.
            SettingMediaSource
                = ServiceLocator.Current.GetService<PhotoBucketMediaSource>();

            UpdatePhotoBucketSettingsUi();

            m_ShowPhotoBucketCheckBox.Checked
                = PhotoBucketManager.EnablePhotoBucketBrowsing;
        }

        #endregion

        #region Property(s)

        internal MediaSource SettingMediaSource
        {
            get;
            set;
        }

        #endregion

        #region Method(s)

        /// <summary>
        /// Each state chooses which of the two sub-panels is visible; the table is then sized to
        /// its preferred height with layout suspended. For example, HideSetupPanel leaves only the
        /// change/remove panel showing.
        /// </summary>
        public void ChangeSettingsStates(SettingsStates state)
        {
            switch (state)
            {
                case SettingsStates.HideRemoveAndChangePanel:
                    {
                        this.PhotoBucketLayoutPanel.SuspendLayout();
                        this.m_PhotoBucketInconfiguredPanel.Visible = true;
                        this.m_PhotoBucketConfiguredPanel.Visible = false;
                        this.PhotoBucketLayoutPanel.Height
                            = this.PhotoBucketLayoutPanel.PreferredSize.Height;
                        this.PhotoBucketLayoutPanel.ResumeLayout(true);
                        break;
                    }

                case SettingsStates.HideSetupPanel:
                    {
                        this.PhotoBucketLayoutPanel.SuspendLayout();
                        this.m_PhotoBucketInconfiguredPanel.Visible = false;
                        this.m_PhotoBucketConfiguredPanel.Visible = true;
                        this.PhotoBucketLayoutPanel.Height
                            = this.PhotoBucketLayoutPanel.PreferredSize.Height;
                        this.PhotoBucketLayoutPanel.ResumeLayout(true);
                        break;
                    }

                case SettingsStates.ShowSetupAndRemovePanel:
                    {
                        this.PhotoBucketLayoutPanel.SuspendLayout();
                        this.m_PhotoBucketInconfiguredPanel.Visible = true;
                        this.m_PhotoBucketConfiguredPanel.Visible = true;
                        this.PhotoBucketLayoutPanel.Height
                            = this.PhotoBucketLayoutPanel.PreferredSize.Height;
                        this.PhotoBucketLayoutPanel.ResumeLayout(true);
                        break;
                    }
            }

            // Runs for every state, including values no case handles, so the control's height
            // always follows the table's height.
            this.Height = this.PhotoBucketLayoutPanel.Height;
        }


        private void InitializePhotoBucketSettings()
        {
            UpdatePhotoBucketSettingsUi();
        }

        /// <summary>
        /// Exactly one of the two sub-panels is visible after this call, chosen by whether a
        /// session is configured.
        /// </summary>
        private void UpdatePhotoBucketSettingsUi()
        {
            bool configured = PhotoBucketManager.IsSessionConfigured;

            m_PhotoBucketInconfiguredPanel.Visible = !configured;

            m_PhotoBucketConfiguredPanel.Visible = configured;
        }

        private void NewPhotoBucketSession()
        {
            Cursor = Cursors.WaitCursor;

            //Start a new photobucket session
            PhotoBucketManager.NewPhotoBucketSession();

            // The panels are refreshed from the manager's state after the attempt, so if no
            // session was configured, the setup panel stays visible.
            UpdatePhotoBucketSettingsUi();

            Cursor = Cursors.Arrow;
        }

        private void
            m_PhotoBucketSetupButton_Click(object sender,
                                           EventArgs e)
        {
            // The setup and change buttons both start a new session; the change button simply
            // replaces the current one.
            NewPhotoBucketSession();
        }

        private void
            m_PhotoBucketRemoveButton_Click(object sender,
                                            EventArgs e)
        {
            Cursor = Cursors.WaitCursor;

            // Ends the session, then refreshes the UI so the setup panel comes back when the
            // manager no longer reports a configured session.
            PhotoBucketManager.EndPhotoBucketSession();

            UpdatePhotoBucketSettingsUi();

            Cursor = Cursors.Arrow;
        }

        private void
            m_PhotoBucketChangeButton_Click(object sender,
                                            EventArgs e)
        {
            NewPhotoBucketSession();
        }

        private void
            m_ShowPhotoBucketCheckBox_CheckedChanged(object sender,
                                                     EventArgs e)
        {
            // Does nothing when the box already matches the manager: with browsing enabled,
            // checking the box returns here.
            if (m_ShowPhotoBucketCheckBox.Checked == PhotoBucketManager.EnablePhotoBucketBrowsing)
            {
                return;
            }

            // With a settings-changed service, the panel only reports that it changed and saving
            // is left to that service; without one, the value is saved at once.
            var unit = ServiceLocator.Current.GetService<IHCSettingsChanged>();
            if (unit != null)
            {
                unit.Changed(this);
            }
            else
            {
                SaveSetting();
            }
        }


        #region IHCSettings Members

        public void LoadSetting()
        {
            // Refreshes only which sub-panel is visible; the checkbox is not reloaded here.
            UpdatePhotoBucketSettingsUi();
        }

        public void SaveSetting()
        {
            // The value is written and saved to the application settings before the media source
            // is updated.
            Properties.Settings.Default.PhotoBucketEnabled
                = m_ShowPhotoBucketCheckBox.Checked;
            Properties.Settings.Default.Save();

            if (SettingMediaSource != null)
            {
                SettingMediaSource.Enable = m_ShowPhotoBucketCheckBox.Checked;
            }
        }

        #endregion

        #endregion
    }
}
