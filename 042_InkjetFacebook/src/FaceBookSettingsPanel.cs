/*
 * Shows and edits the Facebook settings: a title row with a checkbox that turns Facebook browsing
 * on or off, and two panels that offer either a setup button or change and remove buttons,
 * depending on whether a session is configured. The buttons call a shared FacebookManager, which
 * may show a login dialog or an internet retry prompt. Afterwards the visible panel is refreshed
 * from IsSessionConfigured. Checkbox changes are either reported to an IHCSettingsChanged service
 * or saved at once by SaveSetting, which writes the same FacebookEnabled setting the manager
 * reads.
 */
using System;
using System.Windows.Forms;
using Inkjet.Diagnostics.Logging;
using Inkjet.Core;
using Inkjet.Core.Settings;
using Inkjet.Core.Media;
using Inkjet.Localization;

namespace Inkjet.Facebook
{
    /// <summary>
    /// Panel for configuring Facebook.
    /// </summary>
    public class FaceBookSettingsPanel : UserControl, IHCSettings
    {
        /// <summary>
        /// Holds the manager used for the Facebook session.
        /// </summary>
        private static readonly FacebookManager FacebookManager = new FacebookManager();

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Rows of FaceBookLayoutPanel: 0 is the title panel with icon, label and checkbox, 1 the
        /// setup panel, 2 the change and remove panel, 3 the footer line image.
        /// </summary>
        private System.Windows.Forms.TableLayoutPanel FaceBookLayoutPanel;
        private System.Windows.Forms.Panel m_FacebookTitlePanel;
        private System.Windows.Forms.Label m_FacebookLabel;
        private System.Windows.Forms.PictureBox m_FacebookIcon;
        private System.Windows.Forms.Panel m_FacebookInconfiguredPanel;
        private System.Windows.Forms.Label m_FacebookSetupLabel;
        private System.Windows.Forms.PictureBox m_ServiceGrayLine3;
        private System.Windows.Forms.Panel m_FacebookConfiguredPanel;
        private System.Windows.Forms.Label m_FacebookChangeLabel;
        private System.Windows.Forms.Label m_FacebookRemoveLabel;
        private CommonControls.Button.CustomButton m_FacebookChangeButton;
        private CommonControls.Button.CustomButton m_FacebookRemoveButton;
        private CommonControls.Button.CustomButton m_FacebookSetupButton;
        private CommonControls.CheckBox.CustomCheckBox m_ShowFacebookCheckbox;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // InitializeComponent here never creates a container, so components stays null and the
            // check keeps Dispose from calling through it.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FaceBookSettingsPanel));
            this.FaceBookLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.m_ServiceGrayLine3 = new System.Windows.Forms.PictureBox();
            this.m_FacebookConfiguredPanel = new System.Windows.Forms.Panel();
            this.m_FacebookChangeButton = new CommonControls.Button.CustomButton();
            this.m_FacebookRemoveButton = new CommonControls.Button.CustomButton();
            this.m_FacebookChangeLabel = new System.Windows.Forms.Label();
            this.m_FacebookRemoveLabel = new System.Windows.Forms.Label();
            this.m_FacebookInconfiguredPanel = new System.Windows.Forms.Panel();
            this.m_FacebookSetupButton = new CommonControls.Button.CustomButton();
            this.m_FacebookSetupLabel = new System.Windows.Forms.Label();
            this.m_FacebookTitlePanel = new System.Windows.Forms.Panel();
            this.m_ShowFacebookCheckbox = new CommonControls.CheckBox.CustomCheckBox();
            this.m_FacebookLabel = new System.Windows.Forms.Label();
            this.m_FacebookIcon = new System.Windows.Forms.PictureBox();
            this.FaceBookLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_ServiceGrayLine3)).BeginInit();
            this.m_FacebookConfiguredPanel.SuspendLayout();
            this.m_FacebookInconfiguredPanel.SuspendLayout();
            this.m_FacebookTitlePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_FacebookIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // FaceBookLayoutPanel
            // 
            resources.ApplyResources(this.FaceBookLayoutPanel, "FaceBookLayoutPanel");
            this.FaceBookLayoutPanel.Controls.Add(this.m_ServiceGrayLine3, 0, 3);
            this.FaceBookLayoutPanel.Controls.Add(this.m_FacebookConfiguredPanel, 0, 2);
            this.FaceBookLayoutPanel.Controls.Add(this.m_FacebookInconfiguredPanel, 0, 1);
            this.FaceBookLayoutPanel.Controls.Add(this.m_FacebookTitlePanel, 0, 0);
            this.FaceBookLayoutPanel.Name = "FaceBookLayoutPanel";
            // 
            // m_ServiceGrayLine3
            // 
            resources.ApplyResources(this.m_ServiceGrayLine3, "m_ServiceGrayLine3");
            this.m_ServiceGrayLine3.Image = Inkjet.Facebook.Properties.Resources.FooterLine;
            this.m_ServiceGrayLine3.Name = "m_ServiceGrayLine3";
            this.m_ServiceGrayLine3.TabStop = false;
            // 
            // m_FacebookConfiguredPanel
            // 
            this.m_FacebookConfiguredPanel.BackColor = System.Drawing.Color.Transparent;
            this.m_FacebookConfiguredPanel.Controls.Add(this.m_FacebookChangeButton);
            this.m_FacebookConfiguredPanel.Controls.Add(this.m_FacebookRemoveButton);
            this.m_FacebookConfiguredPanel.Controls.Add(this.m_FacebookChangeLabel);
            this.m_FacebookConfiguredPanel.Controls.Add(this.m_FacebookRemoveLabel);
            resources.ApplyResources(this.m_FacebookConfiguredPanel, "m_FacebookConfiguredPanel");
            this.m_FacebookConfiguredPanel.Name = "m_FacebookConfiguredPanel";
            // 
            // m_FacebookChangeButton
            // 
            resources.ApplyResources(this.m_FacebookChangeButton, "m_FacebookChangeButton");
            this.m_FacebookChangeButton.Name = "m_FacebookChangeButton";
            this.m_FacebookChangeButton.UseVisualStyleBackColor = false;
            this.m_FacebookChangeButton.Click += new System.EventHandler(this.m_FacebookChangeButton_Click);
            // 
            // m_FacebookRemoveButton
            // 
            resources.ApplyResources(this.m_FacebookRemoveButton, "m_FacebookRemoveButton");
            this.m_FacebookRemoveButton.Name = "m_FacebookRemoveButton";
            this.m_FacebookRemoveButton.UseVisualStyleBackColor = false;
            this.m_FacebookRemoveButton.Click += new System.EventHandler(this.m_FacebookRemoveButton_Click);
            // 
            // m_FacebookChangeLabel
            // 
            resources.ApplyResources(this.m_FacebookChangeLabel, "m_FacebookChangeLabel");
            this.m_FacebookChangeLabel.Name = "m_FacebookChangeLabel";
            // 
            // m_FacebookRemoveLabel
            // 
            resources.ApplyResources(this.m_FacebookRemoveLabel, "m_FacebookRemoveLabel");
            this.m_FacebookRemoveLabel.Name = "m_FacebookRemoveLabel";
            // 
            // m_FacebookInconfiguredPanel
            // 
            this.m_FacebookInconfiguredPanel.BackColor = System.Drawing.Color.Transparent;
            this.m_FacebookInconfiguredPanel.Controls.Add(this.m_FacebookSetupButton);
            this.m_FacebookInconfiguredPanel.Controls.Add(this.m_FacebookSetupLabel);
            resources.ApplyResources(this.m_FacebookInconfiguredPanel, "m_FacebookInconfiguredPanel");
            this.m_FacebookInconfiguredPanel.Name = "m_FacebookInconfiguredPanel";
            // 
            // m_FacebookSetupButton
            // 
            resources.ApplyResources(this.m_FacebookSetupButton, "m_FacebookSetupButton");
            this.m_FacebookSetupButton.Name = "m_FacebookSetupButton";
            this.m_FacebookSetupButton.UseVisualStyleBackColor = false;
            this.m_FacebookSetupButton.Click += new System.EventHandler(this.m_FacebookSetupButton_Click);
            // 
            // m_FacebookSetupLabel
            // 
            resources.ApplyResources(this.m_FacebookSetupLabel, "m_FacebookSetupLabel");
            this.m_FacebookSetupLabel.Name = "m_FacebookSetupLabel";
            // 
            // m_FacebookTitlePanel
            // 
            this.m_FacebookTitlePanel.BackColor = System.Drawing.Color.Transparent;
            this.m_FacebookTitlePanel.Controls.Add(this.m_ShowFacebookCheckbox);
            this.m_FacebookTitlePanel.Controls.Add(this.m_FacebookLabel);
            this.m_FacebookTitlePanel.Controls.Add(this.m_FacebookIcon);
            resources.ApplyResources(this.m_FacebookTitlePanel, "m_FacebookTitlePanel");
            this.m_FacebookTitlePanel.Name = "m_FacebookTitlePanel";
            // 
            // m_ShowFacebookCheckbox
            // 
            resources.ApplyResources(this.m_ShowFacebookCheckbox, "m_ShowFacebookCheckbox");
            this.m_ShowFacebookCheckbox.BackColor = System.Drawing.Color.Transparent;
            this.m_ShowFacebookCheckbox.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_ShowFacebookCheckbox.ForeColorDisabled = System.Drawing.Color.FromArgb(77, 77, 77);
            this.m_ShowFacebookCheckbox.Name = "m_ShowFacebookCheckbox";
            this.m_ShowFacebookCheckbox.UseVisualStyleBackColor = false;
            this.m_ShowFacebookCheckbox.CheckedChanged += new System.EventHandler(this.m_ShowFacebookCheckbox_CheckedChanged);
            // 
            // m_FacebookLabel
            // 
            resources.ApplyResources(this.m_FacebookLabel, "m_FacebookLabel");
            this.m_FacebookLabel.Name = "m_FacebookLabel";
            // 
            // m_FacebookIcon
            // 
            resources.ApplyResources(this.m_FacebookIcon, "m_FacebookIcon");
            this.m_FacebookIcon.Name = "m_FacebookIcon";
            this.m_FacebookIcon.TabStop = false;
            // 
            // FaceBookSettingsPanel
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.FaceBookLayoutPanel);
            this.Name = "FaceBookSettingsPanel";
            this.FaceBookLayoutPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_ServiceGrayLine3)).EndInit();
            this.m_FacebookConfiguredPanel.ResumeLayout(false);
            this.m_FacebookConfiguredPanel.PerformLayout();
            this.m_FacebookInconfiguredPanel.ResumeLayout(false);
            this.m_FacebookInconfiguredPanel.PerformLayout();
            this.m_FacebookTitlePanel.ResumeLayout(false);
            this.m_FacebookTitlePanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_FacebookIcon)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FaceBookSettingsPanel"/> class.
        /// </summary>
        public FaceBookSettingsPanel()
        {
            this.InitializeComponent();
            // May be null if no FacebookMediaSource service is registered; SaveSetting then skips
            // the media source.
            this.SettingMediaSource = ServiceLocator.Current.GetService<FacebookMediaSource>();
            // Picks the visible panel before the checkbox is set; this may contact Facebook when a
            // session already exists and the internet is reachable.
            this.UpdateFacebookSettingsUi();

            //Facebook
            m_ShowFacebookCheckbox.Checked = FacebookManager.EnableFacebookBrowsing;
        }

        /// <summary>
        /// Gets or sets the setting media source.
        /// Only used when this IHCSettings is in the control panel.
        /// </summary>
        /// <value>The setting media source.</value>
        internal MediaSource SettingMediaSource { get; set; }

        /// <summary>
        /// Changes the state of the settings panel.
        /// </summary>
        /// <param name="state">The state to set the panel to.</param>
        public void ChangeSettingsState(SettingsStates state)
        {
            // Each case suspends layout, sets the two panels' visibility, resizes the table to its
            // preferred height and resumes, so the table ends sized to the rows still visible.
            switch (state)
            {
                case SettingsStates.HideRemoveAndChangePanel:
                    this.FaceBookLayoutPanel.SuspendLayout();
                    this.m_FacebookInconfiguredPanel.Visible = false;
                    this.m_FacebookConfiguredPanel.Visible = true;
                    this.FaceBookLayoutPanel.Height = this.FaceBookLayoutPanel.PreferredSize.Height;
                    this.FaceBookLayoutPanel.ResumeLayout(true);
                    break;
                case SettingsStates.HideSetupPanel:
                    this.FaceBookLayoutPanel.SuspendLayout();
                    this.m_FacebookInconfiguredPanel.Visible = true;
                    this.m_FacebookConfiguredPanel.Visible = false;
                    this.FaceBookLayoutPanel.Height = this.FaceBookLayoutPanel.PreferredSize.Height;
                    this.FaceBookLayoutPanel.ResumeLayout(true);
                    break;
                case SettingsStates.ShowSetupAndRemovePanel:
                    this.FaceBookLayoutPanel.SuspendLayout();
                    this.m_FacebookInconfiguredPanel.Visible = true;
                    this.m_FacebookConfiguredPanel.Visible = true;
                    this.FaceBookLayoutPanel.Height = this.FaceBookLayoutPanel.PreferredSize.Height;
                    this.FaceBookLayoutPanel.ResumeLayout(true);
                    break;
            }
            // The control's own height follows the table so its parent gives it the right space;
            // for a state with no case only this line runs.
            this.Height = this.FaceBookLayoutPanel.Height;
        }

        /// <summary>
        /// Configures the settings UI.
        /// </summary>
        private void UpdateFacebookSettingsUi()
        {
            // IsSessionConfigured may make a network call on the calling thread; exactly one of
            // the two panels is visible afterwards.
            bool configured = FacebookManager.IsSessionConfigured;

            m_FacebookInconfiguredPanel.Visible = !configured;
            m_FacebookConfiguredPanel.Visible = configured;
        }

        #region private event handlers

        /// <summary>
        /// Handles the Click event of the m_FacebookSetupButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void m_FacebookSetupButton_Click(object sender, EventArgs e)
        {
            this.NewFacebookSession();
        }

        /// <summary>
        /// Handles the Click event of the m_FacebookRemoveButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void m_FacebookRemoveButton_Click(object sender, EventArgs e)
        {
            // The wait cursor covers the time EndFacebookSession takes; an exception is logged,
            // not shown, so the UI still refreshes and the cursor is reset.
            this.Cursor = Cursors.WaitCursor;

            try
            {
                FacebookManager.EndFacebookSession();
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogLevel.Error, this);                
            }

            // With the stored configuration cleared and the current session set to null,
            // IsSessionConfigured returns false, so the setup panel reappears.
            this.UpdateFacebookSettingsUi();
            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Handles the Click event of the m_FacebookChangeButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void m_FacebookChangeButton_Click(object sender, EventArgs e)
        {
            this.NewFacebookSession();
        }

        /// <summary>
        /// Creates a new facebook session.
        /// </summary>
        private void NewFacebookSession()
        {
            // Shared by setup and change, so a fresh login replaces any existing session. The
            // manager's bool result is ignored; the panels are refreshed from IsSessionConfigured,
            // so a cancelled login leaves the previous state showing.
            this.Cursor = Cursors.WaitCursor;

            try
            {
                FacebookManager.NewFacebookSession();
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogLevel.Error, this);
            }

            this.UpdateFacebookSettingsUi();

            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Handles the CheckedChanged event of the m_ShowFacebookCheckbox control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void m_ShowFacebookCheckbox_CheckedChanged(object sender, System.EventArgs e)
        {
            // The constructor assigns Checked from EnableFacebookBrowsing, and SaveSetting writes
            // that same setting. Events raised by those assignments, or by toggling back to the
            // stored value, stop here without reporting a change.
            if (m_ShowFacebookCheckbox.Checked == FacebookManager.EnableFacebookBrowsing)
            {
                return;
            }

            // When a settings-changed service is registered, it is told about this panel and
            // nothing is saved here; otherwise the value is saved immediately.
            IHCSettingsChanged hcSettingsChanged = ServiceLocator.Current.GetService<IHCSettingsChanged>();
            if (hcSettingsChanged != null)
            {
                hcSettingsChanged.Changed(this);
            }
            else
            {
                // No settings changed handler. Work as before.
                this.SaveSetting();
            }
        }

        #endregion

        #region IHCSettings Members

        /// <summary>
        /// Loads the setting.
        /// Only used when this IHCSettings is in the control panel.
        /// </summary>
        public void LoadSetting()
        {
            this.UpdateFacebookSettingsUi();
        }

        /// <summary>
        /// Saves the setting.
        /// </summary>
        public void SaveSetting()
        {
            // This is the setting EnableFacebookBrowsing reads, so after Save persists it, the
            // checkbox and the stored value agree.
            Inkjet.Facebook.Properties.Settings.Default.FacebookEnabled = m_ShowFacebookCheckbox.Checked;
            Inkjet.Facebook.Properties.Settings.Default.Save();
            if (this.SettingMediaSource != null)
            {
                // Keeps the media source's Enable flag in step with the checkbox when one was
                // found in the constructor.
                this.SettingMediaSource.Enable = m_ShowFacebookCheckbox.Checked;
            }
        }

        #endregion
    }
}
