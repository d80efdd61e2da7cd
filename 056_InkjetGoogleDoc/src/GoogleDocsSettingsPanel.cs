/*
 * Shows a settings card that switches between a setup panel and a configured panel (change or
 * remove) according to the sign-in state of the shared GoogleDocManager. Setup and Change both
 * start a new session through the manager. When the manager raises LoginNeededInSetting, the
 * handler shows a login dialog, prefilled with the username that was active before. Remove logs
 * out and refreshes the panels. The event subscription made in the constructor is removed again in
 * Dispose.
 */
using System;
using System.Windows.Forms;
using Inkjet.Core.Settings;
using Inkjet.Diagnostics;
using Inkjet.GoogleDoc.Properties;
using Inkjet.Utilities;

namespace Inkjet.GoogleDoc
{
    public partial class GoogleDocsSettingsPanel : UserControl, IHCSettings
    {
        /// <summary>
        /// Process-wide singleton. Because the constructor subscribes to its event, the handler
        /// must be unsubscribed (Dispose does this), or the singleton keeps a reference to this
        /// panel.
        /// </summary>
        GoogleDocManager m_GoogleDocManager = GoogleDocManager.Instance;
        
        /// <summary>
        /// Username of the session that was active when a new session was requested, or empty when
        /// there was none; in that case the login dialog's Email is left as is.
        /// </summary>
        string tempUserName = "";
        
        public GoogleDocsSettingsPanel()
        {
            InitializeComponent();

            m_GoogleDocManager.LoginNeededInSetting += m_GoogleDocManager_LoginNeeded;
        }

        internal Core.Media.MediaSource SettingMediaSource { get; set; }

        /// <summary>
        /// Each known state toggles the two panels inside a suspended layout and sizes the table to
        /// its preferred height, so hidden rows take no space.
        /// </summary>
        public void ChangeSettingsStates(SettingsStates state)
        {
            switch (state)
            {
                case SettingsStates.HideRemoveAndChangePanel:
                    PicasaLayoutPanel.SuspendLayout();

                    m_InconfiguredPanel.Visible = true;
                    m_ConfiguredPanel.Visible = false;

                    PicasaLayoutPanel.Height = this.PicasaLayoutPanel.PreferredSize.Height;

                    PicasaLayoutPanel.ResumeLayout(true);
                    break;
                case SettingsStates.HideSetupPanel:
                    PicasaLayoutPanel.SuspendLayout();

                    m_InconfiguredPanel.Visible = false;
                    m_ConfiguredPanel.Visible = true;

                    this.PicasaLayoutPanel.Height = this.PicasaLayoutPanel.PreferredSize.Height;

                    this.PicasaLayoutPanel.ResumeLayout(true);
                    break;
                case SettingsStates.ShowSetupAndRemovePanel:
                    PicasaLayoutPanel.SuspendLayout();

                    m_InconfiguredPanel.Visible = true;
                    m_ConfiguredPanel.Visible = true;

                    this.PicasaLayoutPanel.Height = this.PicasaLayoutPanel.PreferredSize.Height;

                    PicasaLayoutPanel.ResumeLayout(true);
                    break;
                default:
                    break;
            }

            // Runs for every state, including unknown ones, so the control's height always follows
            // the table.
            this.Height = PicasaLayoutPanel.Height;
        }

        private void m_SetupButton_Click(object sender, EventArgs e)
        {
            NewGoogleDocsSession();
        }

        private void m_RemoveButton_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            m_GoogleDocManager.Logout();
            UpdateGoogleDocsSettingsUi();
            this.Cursor = Cursors.Arrow;
        }

        private void m_ChangeButton_Click(object sender, EventArgs e)
        {
            NewGoogleDocsSession();
        }

        private void UpdateGoogleDocsSettingsUi()
        {
            if (m_GoogleDocManager != null)
            {
                // The saved Configured flag alone is enough to show the configured panel, even
                // when the manager has no live session.
                bool isLogined = m_GoogleDocManager.IsLoggedIn || Settings.Default.Configured;

                // The two panels are always set opposite to each other here;
                // ShowSetupAndRemovePanel is the only path that shows both.
                m_InconfiguredPanel.Visible = !isLogined;
                m_ConfiguredPanel.Visible = isLogined;
            }
        }

        private void NewGoogleDocsSession()
        {
            // Captured before NewSession, because the login handler runs during that call and uses
            // it to prefill the current account's email.
            tempUserName = m_GoogleDocManager.IsLoggedIn ? m_GoogleDocManager.CurrentSession.Username : "";

            m_GoogleDocManager.NewSession(0);
            // Refreshes the panels once NewSession returns.
            UpdateGoogleDocsSettingsUi();
        }

        private void m_GoogleDocManager_LoginNeeded(object sender, EventArgs e)
        {
            using (var loginForm = new GoogleDocLoginForm())
            {
                // Only a non-empty captured username overrides the dialog's Email.
                if (String.IsNullOrEmpty(tempUserName) == false)
                {
                    loginForm.Email = tempUserName;
                }                  
               
                loginForm.StartPosition = FormStartPosition.CenterParent;

                DialogResult result = Window.ShowDialog(loginForm);

                // Throwing is the only way this handler reports a cancelled sign-in; the exception
                // is caught and logged in the manager's NewSession, so NewGoogleDocsSession then
                // runs UpdateGoogleDocsSettingsUi.
                if (result != DialogResult.OK)
                {
                    throw new Exception("Cancel login");
                }
            }
        }                             
        
               
        #region IHCSettings

        public void LoadSetting()
        {
            // Loading only refreshes which panel is visible; nothing else is read here.
            UpdateGoogleDocsSettingsUi();
        }

        public void SaveSetting()
        {
            // In this implementation, there is no example of settings requiring the click of a save button
        }

        #endregion
    }
}
