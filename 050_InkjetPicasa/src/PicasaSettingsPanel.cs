/*
 * Settings panel that shows either the setup controls or the change and remove controls, depending
 * on whether the static PicasaManager reports a configured session, plus a check box that enables
 * Picasa browsing. Setup and change start a new session through PicasaManager and refresh the
 * panels, while remove ends the session. A check box change is reported to IHCSettingsChanged when
 * one is registered; otherwise it is saved at once through SaveSetting, which persists the flag
 * and applies it to the media source.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Inkjet.Core;
using Inkjet.Core.Media;
using Inkjet.Core.Settings;

namespace Inkjet.Picasa
{
    public enum SettingsStates
    {
        HideSetupPanel,             // state when Picasa is not configured
        HideRemoveAndChangePanel,   // state when Picasa got configured already
        ShowSetupAndRemovePanel     // a transitory state, after user click setup/remove
    };

    public partial class PicasaSettingsPanel : UserControl, IHCSettings
    {
        #region Field
        // Picasa login helper object
        private static readonly PicasaManager PicasaManager = new PicasaManager();

        #endregion

        #region Constructor
        /// <summary>
        /// SettingMediaSource may stay null if no PicasaMediaSource is registered, and SaveSetting
        /// checks for that.
        /// </summary>
        public PicasaSettingsPanel()
        {
            InitializeComponent();
       
            // Get the Picasa media source from the service locator
            SettingMediaSource = ServiceLocator.Current.GetService<PicasaMediaSource>();

            UpdatePicasaSettingsUi();
            // Setting Checked may raise CheckedChanged, but the handler returns early because the
            // value equals EnablePicasaBrowsing, so construction reports no change.
            m_ShowPicasaCheckBox.Checked = PicasaManager.EnablePicasaBrowsing;      
        }
        #endregion

        #region Property
        internal MediaSource SettingMediaSource
        {
            get;                        
            set;                        
        }
        #endregion

        #region Public Method
        /// <summary>
        /// Each state sets panel visibility while layout is suspended and then shrinks the layout
        /// panel to its preferred height. The control's own height follows it, even for a value
        /// that matches no case.
        /// </summary>
        public void ChangeSettingsStates(SettingsStates state)
        {
            switch (state)
            {
                case SettingsStates.HideRemoveAndChangePanel:
                    PicasaLayoutPanel.SuspendLayout();
                    m_PicasaInconfiguredPanel.Visible = true;
                    m_PicasaConfiguredPanel.Visible = false;

                    PicasaLayoutPanel.Height = PicasaLayoutPanel.PreferredSize.Height;
                    PicasaLayoutPanel.ResumeLayout(true);
                    break;

                case SettingsStates.HideSetupPanel:
                    PicasaLayoutPanel.SuspendLayout();
                    m_PicasaInconfiguredPanel.Visible = false;
                    m_PicasaConfiguredPanel.Visible = true;

                    PicasaLayoutPanel.Height = PicasaLayoutPanel.PreferredSize.Height;
                    PicasaLayoutPanel.ResumeLayout(true);
                    break;
                case SettingsStates.ShowSetupAndRemovePanel:
                    PicasaLayoutPanel.SuspendLayout();
                    m_PicasaInconfiguredPanel.Visible = true;
                    m_PicasaConfiguredPanel.Visible = true;

                    PicasaLayoutPanel.Height = PicasaLayoutPanel.PreferredSize.Height;
                    PicasaLayoutPanel.ResumeLayout(true);
                    break;
            }

            Height = PicasaLayoutPanel.Height;
        }
        #endregion

        #region Event Handler
        private void m_ShowPicasaCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Do not need to do anything 
            // if the new state is the same as existing state
            if (m_ShowPicasaCheckBox.Checked == PicasaManager.EnablePicasaBrowsing)
            {
                return;
            }

            // Prefers notifying the settings host; without one, the change is saved immediately.
            var hcSettingsChanged = ServiceLocator.Current.GetService<IHCSettingsChanged>();
            if (hcSettingsChanged != null)
            {
                hcSettingsChanged.Changed(this);
            }
            else
            {   // Should never happen.
                SaveSetting();
            }
        }

        private void m_PicasaSetupButton_Click(object sender, EventArgs e)
        {
            NewPicasaSession();
        }

        private void m_PicasaRemoveButton_Click(object sender, EventArgs e)
        {
            // Ends the session and refreshes the panels while a wait cursor is shown.
            Cursor = Cursors.WaitCursor;

            PicasaManager.EndPicasaSession();
            UpdatePicasaSettingsUi();

            Cursor = Cursors.Arrow;
        }

        private void m_PicasaChangeButton_Click(object sender, EventArgs e)
        {
            NewPicasaSession();
        }
        #endregion

        #region Private Method
        /// <summary>
        /// Exactly one of the two panels is visible afterwards; unlike ChangeSettingsStates, no
        /// height is recalculated.
        /// </summary>
        private void UpdatePicasaSettingsUi()
        {
            var isSiteConfigured = PicasaManager.IsSessionConfigured;
            m_PicasaInconfiguredPanel.Visible = !isSiteConfigured;
            m_PicasaConfiguredPanel.Visible = isSiteConfigured;
        }

        private void NewPicasaSession()
        {
            // The finally block restores the cursor even when starting the session throws, and the
            // exception still reaches the caller.
            try
            {
                Cursor = Cursors.WaitCursor;
                PicasaManager.NewPicasaSession();
                UpdatePicasaSettingsUi();
            }
            finally
            {
                Cursor = Cursors.Arrow;
            }
        }
        #endregion

        #region IHCSettings interface implementation
        /// <summary>
        /// Only the panels are refreshed; the check box is not reloaded from the settings.
        /// </summary>
        public void LoadSetting()
        {
            UpdatePicasaSettingsUi();
        }

        /// <summary>
        /// Persists the check box to the user settings first, then enables or disables the media
        /// source when one was found.
        /// </summary>
        public void SaveSetting()
        {
            Properties.Settings.Default.PicasaEnabled = m_ShowPicasaCheckBox.Checked;
            Properties.Settings.Default.Save();

            if (SettingMediaSource != null)
            {
                SettingMediaSource.Enable = m_ShowPicasaCheckBox.Checked;
            }
        }
        #endregion
    }
}
