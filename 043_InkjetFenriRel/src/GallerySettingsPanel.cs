/*
 * Shows and saves the gallery settings inside a settings dialog, reading and writing through the
 * shared FenriRelManager instance. Loading copies the manager's browsing flag and service locale
 * into the checkbox and radio buttons. Saving writes them back, persists Settings.Default and
 * enables or disables the resolved media source. The setup, change and remove buttons start or
 * clear a session and then re-run the visibility update, which swaps the setup and configured
 * panels by the manager's session state.
 */
using System;
using System.Windows.Forms;
using Inkjet.Core;
using Inkjet.Core.Media;
using Inkjet.Core.Settings;
using Inkjet.FenriRel.Properties;

namespace Inkjet.FenriRel
{
    /// <summary>
    ///     Create the settings panel within the settings dialog
    /// </summary>
    public partial class GallerySettingsPanel : UserControl, IHCSettings
    {
        /// <summary>
        /// Static, so every panel instance reads and writes the same manager.
        /// </summary>
        private static readonly FenriRelManager FenriRelManager = FenriRelManager.Instance;
        
        public GallerySettingsPanel()
        {
            InitializeComponent();
            
            // Resolved before InitializeFenriRelSettings runs; the lookup may return null, and
            // SaveSetting checks for that before enabling the source.
            SettingMediaSource = ServiceLocator.Current.GetService<FenriRelMediaSource>();
            InitializeFenriRelSettings();
        }

        #region IHCSettings Members

        /// <summary>
        ///     Load the user's settings
        /// </summary>
        public void LoadSetting()
        {
            InitializeFenriRelSettings();
        }

        /// <summary>
        ///     Save the user's settings
        /// </summary>
        public void SaveSetting()
        {
            // The locale is switched before the browsing flag is stored and the settings are
            // persisted.
            SaveGalleryServiceLocale();

            FenriRelManager.EnableGalleryBrowsing = m_ShowGalleryCheckbox.Checked;
            Settings.Default.Save();

            if (SettingMediaSource != null) SettingMediaSource.Enable = m_ShowGalleryCheckbox.Checked;
        }
        #endregion

        internal MediaSource SettingMediaSource { get; set; }

        /// <summary>
        /// Change the settings' states based on the HC state machine.
        /// </summary>
        /// <param name="state"></param>
        public void ChangeSettingsStates(SettingsStates state)
        {
            switch (state)
            {
                case SettingsStates.HideSetupPanel:
                    // Layout is suspended while visibility changes. The table height is then set
                    // to its preferred size, so hidden rows stop taking space before layout
                    // resumes.
                    GalleryLayoutPanel.SuspendLayout();

                    m_GalleryInconfiguredPanel.Visible = false;
                    m_GalleryConfiguredPanel.Visible = true;

                    GalleryLayoutPanel.Height = GalleryLayoutPanel.PreferredSize.Height;
                    GalleryLayoutPanel.ResumeLayout(true);
                    break;
                case SettingsStates.HideRemoveAndChangePanel:
                    GalleryLayoutPanel.SuspendLayout();

                    m_GalleryInconfiguredPanel.Visible = true;
                    m_GalleryConfiguredPanel.Visible = false;

                    GalleryLayoutPanel.Height = GalleryLayoutPanel.PreferredSize.Height;
                    GalleryLayoutPanel.ResumeLayout(true);
                    break;
                case SettingsStates.ShowSetupAndRemovePanel:
                    GalleryLayoutPanel.SuspendLayout();

                    m_GalleryInconfiguredPanel.Visible = true;
                    m_GalleryConfiguredPanel.Visible = true;
                    
                    GalleryLayoutPanel.Height = GalleryLayoutPanel.PreferredSize.Height;
                    GalleryLayoutPanel.ResumeLayout(true);
                    break;
            }

            // Runs for every state, including ones no case handles, so the control's height always
            // follows the table.
            Height = GalleryLayoutPanel.Height;
        }

        #region FenriRel private methods

        private void InitializeFenriRelSettings()
        {
            UpdateFenriRelSettingsUi();
            // Setting Checked raises the CheckedChanged handlers. The checkbox handler returns
            // early because the value now equals the manager's. The radio handlers call
            // SaveGalleryServiceLocale with the locale just read.
            m_ShowGalleryCheckbox.Checked = FenriRelManager.EnableGalleryBrowsing;
            
            var locale = FenriRelManager.ServiceLocale;
            // A locale that is neither Americas nor Europe leaves both buttons unchecked.
            m_GalleryUsRadioButton.Checked = (locale == Api.GalleryServiceLocale.Americas);
            m_GalleryEuRadioButton.Checked = (locale == Api.GalleryServiceLocale.Europe);
        }

        private void UpdateFenriRelSettingsUi()
        {
            Boolean isConfigure = FenriRelManager.IsSessionConfigured;

            m_GalleryInconfiguredPanel.Visible = !isConfigure;
            m_GalleryConfiguredPanel.Visible = isConfigure;

            // The locale choice is locked while a session is configured; removing the session
            // unlocks it.
            m_GalleryLocalePanel.Enabled = !isConfigure;
        }

        private void NewFenriRelSession()
        {
            // The wait cursor covers only the manager call and the UI refresh.
            Cursor = Cursors.WaitCursor;
            {
                FenriRelManager.NewFenriRelSession();
                UpdateFenriRelSettingsUi();
            }
            Cursor = Cursors.Arrow;
        }
        #endregion
        
        #region Settings event handlers

        private void SaveGalleryServiceLocale()
        {
            // Americas wins if both buttons are checked; if neither is, no locale is switched.
            if (m_GalleryUsRadioButton.Checked)
            {
                FenriRelManager.SwitchLocale(Api.GalleryServiceLocale.Americas);
                return;
            }

            if (m_GalleryEuRadioButton.Checked)
            {
                FenriRelManager.SwitchLocale(Api.GalleryServiceLocale.Europe);
            }
        }

        private void m_ShowGalleryCheckbox_CheckedChanged(object sender, EventArgs e)
        {
            // Unchanged values return early, which keeps the assignments in
            // InitializeFenriRelSettings from saving.
            if (m_ShowGalleryCheckbox.Checked == FenriRelManager.EnableGalleryBrowsing)
            {
                return;
            }
            
            var settingsChanged = ServiceLocator.Current.GetService<IHCSettingsChanged>();
            // When a change listener is registered, only the dialog is told of the change and
            // saving is left to it; otherwise the setting is saved at once.
            if (settingsChanged != null)
            {
                settingsChanged.Changed(this);
                return;
            }

            SaveSetting();
        }

        private void m_GalleryUsRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            // Reads both buttons' current states, so it applies whichever one is checked when the
            // event fires.
            SaveGalleryServiceLocale();
        }

        private void m_GalleryEuRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            SaveGalleryServiceLocale();
        }

        private void m_GallerySetupButton_Click(object sender, EventArgs e)
        {
            NewFenriRelSession();
        }

        private void m_GalleryRemoveButton_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            {
                // Clearing the session and then refreshing shows the setup panel and re-enables
                // the locale choice.
                FenriRelManager.ClearGallerySession();
                UpdateFenriRelSettingsUi();
            }
            Cursor = Cursors.Arrow;
        }

        private void m_GalleryChangeButton_Click(object sender, EventArgs e)
        {
            NewFenriRelSession();
        }
        #endregion
    }
}
