/*
 * Shows a dialog that asks whether statistics collection should be on. On construction it reads
 * the current state from a config manager, then clears both radio buttons and keeps OK disabled
 * until one of them changes. On OK it changes the setting only when the choice differs from the
 * state read at startup. When collection is switched off, it launches the statistics executable
 * once for a last upload. The manager is created lazily: a non-admin process first tries an IPC
 * remoting object, and any other case, or a failed lookup, falls back to the registry-based
 * manager.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

using CommonControls.Forms;
using CommonControls.RadioButton;
using CommonControls.Button;

using Inkjet.Destination.IO;
using AiOHostService.Properties;

using Inkjet.Diagnostics.Logging;
using Inkjet.Automation;
using Inkjet.Configuration;
using Inkjet.Statistics;
using Inkjet.Utilities;

namespace AiOHostService.Statistics
{
    [DesignerCategory("form")]
    public class StatisticsCollectionForm : BlackFadeForm
    {
        /// <summary>
        /// Created on first use and cached. GetStatisticsConfigManager never returns null, so the
        /// null check in InitializeStatisticsSettings always finds an instance.
        /// </summary>
        IStatisticsConfigManager StatisticsTaskManager
        {
            get
            {
                if (m_StatisticsTaskManager == null)
                {
                    m_StatisticsTaskManager = GetStatisticsConfigManager();
                }

                return m_StatisticsTaskManager;
            }
        }
        private IStatisticsConfigManager m_StatisticsTaskManager;
        /// <summary>
        /// Holds the state read when the form opened; OK compares the user's choice against it. A
        /// state that could not be read counts as disabled.
        /// </summary>
        private bool m_InitStatisticsEnabled;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label m_MainInfoLabel;
        private System.Windows.Forms.Label m_TitileLabel;
        private CustomRadioButton m_YesRadioButton;
        private CustomRadioButton m_NoRadioButton;
        private CustomButton m_OKButton;

        public StatisticsCollectionForm()
        {
            InitializeComponent();
            InitializeStatisticsSettings();
            Icon = global::AiOHostService.Properties.Resources.PrinterTools;
        }

        #region Event handler methods

        private void m_OKButton_Click(object sender, EventArgs e)
        {
            // Suppose collection was on and the user picks No: Checked is false, which differs
            // from true, so collection is disabled and the last upload runs. Picking Yes in that
            // case changes nothing. Failures are logged, and the dialog still closes with OK.
            if (m_YesRadioButton.Checked != m_InitStatisticsEnabled)
            {
                try
                {
                    if (m_YesRadioButton.Checked)
                    {
                        StatisticsTaskManager.EnableStatisticsCollection();
                    }
                    else
                    {
                        StatisticsTaskManager.DisableStatisticsCollection();

                        // The upload is started as a separate process after disabling, and this
                        // call does not wait for it to finish.
                        PerformLastUpload();
                    }
                }
                catch (Exception ex)
                {
                    LoggerManager.Write(ex, LogEventType.Emergency, this);
                }
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        private void OptionRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            // Either radio button changing enables OK; both start unchecked, so OK stays off until
            // the user makes a choice.
            m_OKButton.Enabled = true;
        }

        #endregion Event handler methods

        private void InitializeStatisticsSettings()
        {
            try
            {
                if (StatisticsTaskManager != null)
                {
                    bool bEnabled = StatisticsTaskManager.StatisticsCollectionEnabled;
                    m_InitStatisticsEnabled = bEnabled;
                }
                else
                {
                    m_InitStatisticsEnabled = false;
                }
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogEventType.Emergency, this);

                m_InitStatisticsEnabled = false;
            }

            // Neither option is preselected, whatever the stored state is, so the user must choose
            // explicitly.
            m_YesRadioButton.Checked = false;
            m_NoRadioButton.Checked = false;
            m_OKButton.Enabled = false;

        }

        // Last upload statistics data prior to turn off statistics collection
        private void PerformLastUpload()
        {
            try
            {
                string statisticsFilename = ProductConfigService.Instance.GetStringValue("StatisticsFilename", string.Empty);
                // The executable is taken from the StatisticsFilename setting in this
                // application's startup folder and started with "-l privacy". Any failure,
                // including a missing file, is logged as a warning and not thrown.
                string pathName = Path.Combine(Application.StartupPath, statisticsFilename);
                Process process = new Process();
                ProcessStartInfo info = new ProcessStartInfo(pathName);
                info.Arguments = @"-l privacy";
                info.UseShellExecute = false;
                process.StartInfo = info;
                process.Start();
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, "Upload statistics data for the last time failed.", LogEventType.Warning, this);
            }
        }

        private static IStatisticsConfigManager GetStatisticsConfigManager()
        {
            IStatisticsConfigManager result = null;
            if (!WindowsSecurity.IsAdmin)
            {
                Type remoteObjType = typeof(StatisticsRemotingManager);
                string remoteObjUrl = string.Format("ipc://{0}/{1}", RpcUtility.DefaultChannelName, remoteObjType.Name);
                try
                {
                    result = Activator.GetObject(remoteObjType, remoteObjUrl) as StatisticsRemotingManager;
                }
                catch (Exception ex)
                {
                    LoggerManager.Write(ex, LogEventType.Emergency, typeof(StatisticsCollectionForm));

                    result = null;
                }
            }

            if (result == null)
            {
                result = new StatisticsRegistryConfigManager();
            }

            return result;
        }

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
        /// Lays out the form from the designer: both radio buttons share
        /// OptionRadioButton_CheckedChanged, and their texts and positions come from the form's
        /// resources.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StatisticsCollectionForm));
            this.m_MainInfoLabel = new System.Windows.Forms.Label();
            this.m_TitileLabel = new System.Windows.Forms.Label();
            this.m_YesRadioButton = new CommonControls.RadioButton.CustomRadioButton();
            this.m_NoRadioButton = new CommonControls.RadioButton.CustomRadioButton();
            this.m_OKButton = new CommonControls.Button.CustomButton();
            this.SuspendLayout();
            // 
            // m_MainInfoLabel
            // 
            resources.ApplyResources(this.m_MainInfoLabel, "m_MainInfoLabel");
            this.m_MainInfoLabel.Name = "m_MainInfoLabel";
            // 
            // m_TitileLabel
            // 
            resources.ApplyResources(this.m_TitileLabel, "m_TitileLabel");
            this.m_TitileLabel.Name = "m_TitileLabel";
            // 
            // m_YesRadioButton
            // 
            resources.ApplyResources(this.m_YesRadioButton, "m_YesRadioButton");
            this.m_YesRadioButton.BackColor = System.Drawing.Color.Transparent;
            this.m_YesRadioButton.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_YesRadioButton.Name = "m_YesRadioButton";
            this.m_YesRadioButton.UseVisualStyleBackColor = true;
            this.m_YesRadioButton.CheckedChanged += new System.EventHandler(this.OptionRadioButton_CheckedChanged);
            // 
            // m_NoRadioButton
            // 
            resources.ApplyResources(this.m_NoRadioButton, "m_NoRadioButton");
            this.m_NoRadioButton.BackColor = System.Drawing.Color.Transparent;
            this.m_NoRadioButton.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_NoRadioButton.Name = "m_NoRadioButton";
            this.m_NoRadioButton.UseVisualStyleBackColor = true;
            this.m_NoRadioButton.CheckedChanged += new System.EventHandler(this.OptionRadioButton_CheckedChanged);
            // 
            // m_OKButton
            // 
            resources.ApplyResources(this.m_OKButton, "m_OKButton");
            this.m_OKButton.ButtonStyle = CommonControls.Button.ButtonStyle.Primary;
            this.m_OKButton.Name = "m_OKButton";
            this.m_OKButton.UseVisualStyleBackColor = true;
            this.m_OKButton.Click += new System.EventHandler(this.m_OKButton_Click);
            // 
            // StatisticsCollectionForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(43, 43, 43);
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.m_OKButton);
            this.Controls.Add(this.m_NoRadioButton);
            this.Controls.Add(this.m_YesRadioButton);
            this.Controls.Add(this.m_TitileLabel);
            this.Controls.Add(this.m_MainInfoLabel);
            this.ForeColor = System.Drawing.Color.FromArgb(186, 189, 189);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "StatisticsCollectionForm";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
