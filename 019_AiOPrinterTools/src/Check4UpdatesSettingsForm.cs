/*
 * Shows a dialog with one checkbox that mirrors a DWORD flag in the local machine registry. The
 * constructor builds the controls and then reads the flag, leaving the box unchecked if the key or
 * value cannot be read. On OK the checkbox state is written as 1 or 0 to two values,
 * RegistryLaunchSWUpdator and then RegistryLaunchFWUpdator, before the dialog closes. Both key
 * paths are read once from the same product configuration entry, so both values end up under one
 * key.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CommonControls.Forms;
using Inkjet;
using Inkjet.Configuration;
using Inkjet.Diagnostics.Logging;
using Microsoft.Win32;
using AiOPrinterTools.Properties;

namespace AiOPrinterTools
{
    [DesignerCategory("form")]
    public class Check4UpdatesSettingsForm : BlackFadeForm
    {
        /// <summary>
        /// Read once when the type first loads; if the entry is missing the path is the empty
        /// string.
        /// </summary>
        private static readonly string Check4UpdateKey = ProductConfigService.Instance.GetStringValue("SoftwareInstallerRegKeyPath", string.Empty);        
        private static readonly string CheckFirmwareUpdateKey= ProductConfigService.Instance.GetStringValue("SoftwareInstallerRegKeyPath", string.Empty);
        
        private const string CheckEVRERAValueName = "RegistryLaunchSWUpdator";
        private const string CheckFirmwareValueName = "RegistryLaunchFWUpdator";

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components;

        private Label m_TitleLabel;
        private CommonControls.CheckBox.CustomCheckBox m_CheckUpdatesCheckBox;
        private CommonControls.Button.CustomButton m_OKButton;


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(Check4UpdatesSettingsForm));
            this.m_TitleLabel = new System.Windows.Forms.Label();
            this.m_CheckUpdatesCheckBox = new CommonControls.CheckBox.CustomCheckBox();
            this.m_OKButton = new CommonControls.Button.CustomButton();
            this.SuspendLayout();
            // 
            // m_TitleLabel
            // 
            this.m_TitleLabel.AccessibleDescription = null;
            this.m_TitleLabel.AccessibleName = null;
            resources.ApplyResources(this.m_TitleLabel, "m_TitleLabel");
            this.m_TitleLabel.Name = "m_TitleLabel";
            // 
            // m_CheckUpdatesCheckBox
            // 
            this.m_CheckUpdatesCheckBox.AccessibleDescription = null;
            this.m_CheckUpdatesCheckBox.AccessibleName = null;
            resources.ApplyResources(this.m_CheckUpdatesCheckBox, "m_CheckUpdatesCheckBox");
            this.m_CheckUpdatesCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.m_CheckUpdatesCheckBox.BackgroundImage = null;
            this.m_CheckUpdatesCheckBox.Font = null;
            this.m_CheckUpdatesCheckBox.ForeColor = System.Drawing.Color.FromArgb(((int) (((byte) (189)))), ((int) (((byte) (188)))), ((int) (((byte) (188)))));
            this.m_CheckUpdatesCheckBox.Name = "m_CheckUpdatesCheckBox";
            this.m_CheckUpdatesCheckBox.UseVisualStyleBackColor = true;
            // 
            // m_OKButton
            // 
            this.m_OKButton.AccessibleDescription = null;
            this.m_OKButton.AccessibleName = null;
            resources.ApplyResources(this.m_OKButton, "m_OKButton");
            this.m_OKButton.BackgroundImage = null;
            this.m_OKButton.ButtonStyle = CommonControls.Button.ButtonStyle.Style;
            this.m_OKButton.Name = "m_OKButton";
            this.m_OKButton.UseVisualStyleBackColor = true;
            this.m_OKButton.Click += new System.EventHandler(this.m_OKButton_Click);
            // 
            // Check4UpdatesSettingsForm
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.FromArgb(((int) (((byte) (43)))), ((int) (((byte) (43)))), ((int) (((byte) (43)))));
            this.BackgroundImage = null;
            this.Controls.Add(this.m_OKButton);
            this.Controls.Add(this.m_CheckUpdatesCheckBox);
            this.Controls.Add(this.m_TitleLabel);
            this.ForeColor = System.Drawing.Color.FromArgb(((int) (((byte) (186)))), ((int) (((byte) (189)))), ((int) (((byte) (189)))));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = null;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Check4UpdatesSettingsForm";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #region Constructors

        public Check4UpdatesSettingsForm()
        {
            InitializeComponent();
            // Must follow InitializeComponent, since it sets Checked on the checkbox that method
            // creates.
            InitializeCheck4Update();
            // Set after InitializeComponent because that method assigns Icon = null, which would
            // otherwise overwrite this.
            Icon = Resources.AiO;
        }

        #endregion

        #region Private Methods

        private void InitializeCheck4Update()
        {
            // Opened read-only here; only the OK handler opens the key for writing.
            using (var rk = Registry.LocalMachine.OpenSubKey(Check4UpdateKey)) 
            {
                if (rk == null)
                {
                    LoggerManager.Write(String.Format(@"Can not open registry key: ""{0}""", Check4UpdateKey), LogLevel.Error, LogCategory.TraceCommandDetail, this); 
                    m_CheckUpdatesCheckBox.Checked = false;
                    return;
                }

                try
                {
                    // If the value is absent, GetValue gives null and unboxing throws; if it is
                    // stored as anything other than a DWORD, the cast throws. Either way the catch
                    // below leaves the box unchecked.
                    int val = (Int32)rk.GetValue(CheckEVRERAValueName);
                    // Only an exact 1 checks the box: a stored 1 gives true, while 0 or 2 give
                    // false.
                    m_CheckUpdatesCheckBox.Checked = val == 1;
                }
                catch (Exception ex)
                {
                    m_CheckUpdatesCheckBox.Checked = false;
                    LoggerManager.Write(ex, LogLevel.Error, this);
                }
            }
        }
        #endregion

        #region UI Event Handlers

        private void m_OKButton_Click(object sender, EventArgs e)
        {
            bool val = m_CheckUpdatesCheckBox.Checked;
            // Checked maps to 1 and unchecked to 0, the same encoding the loader reads back.
            int regVal = val ? 1 : 0;

            try
            {
                // Opening HKLM for write needs admin rights. Without them the exception is logged
                // and the dialog stays open.
                using (var rk = Registry.LocalMachine.OpenSubKey(Check4UpdateKey,true))
                {
                    if (rk == null)
                    {
                        LoggerManager.Write(String.Format(@"Can not open registry key: ""{0}""", Check4UpdateKey), LogLevel.Error, LogCategory.TraceCommandDetail, this);
                        // Returning here skips the firmware write, DialogResult and Close, so the
                        // dialog stays open with nothing saved.
                        return;
                    }

                    rk.SetValue(CheckEVRERAValueName, regVal, RegistryValueKind.DWord);
                }
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogLevel.Error, this);
                return;
            }


            try
            {
                using (var rk = Registry.LocalMachine.OpenSubKey(CheckFirmwareUpdateKey, true))
                {
                    if (rk == null)
                    {
                        LoggerManager.Write(String.Format(@"Can not open registry key: ""{0}""", CheckFirmwareUpdateKey), LogLevel.Error, LogCategory.TraceCommandDetail, this);
                        // Returns after the first value was already written, so the dialog stays
                        // open with only RegistryLaunchSWUpdator updated.
                        return;
                    }

                    rk.SetValue(CheckFirmwareValueName, regVal, RegistryValueKind.DWord);
                }
            }
            catch (Exception ex2)
            {
                LoggerManager.Write(ex2, LogLevel.Error, this);
            }


            // OK is reported even when the firmware write failed inside its catch, so callers
            // cannot tell whether that value was saved.
            DialogResult = DialogResult.OK;
            Close();
        }
     
        #endregion
    }
}
