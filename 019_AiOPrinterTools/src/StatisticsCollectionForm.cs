/*
 * Lets the user switch statistics collection on or off with two radio buttons. At construction it
 * reads the current setting from a statistics config manager, which is looked up from the service
 * locator on first use; if no manager is found or the read throws, the setting counts as disabled.
 * On OK it calls the manager only when the chosen value differs from the one read at start.
 * Turning collection off also launches a separate upload program once. Errors are logged rather
 * than shown, and the OK click closes the form with OK either way.
 */
#region Using Directives

using System;
using System.Windows.Forms;
using Inkjet.Statistics;
using Inkjet.Core;
using Inkjet.Diagnostics.Logging;
using Inkjet.Configuration;
using System.Diagnostics;
using System.IO;

#endregion

namespace AiOPrinterTools
{
	/// <summary>
	/// The form for the user to turn the statistics collection tasks on or off.
	/// </summary>
	[System.ComponentModel.DesignerCategory("form")]
	public class StatisticsCollectionForm : CommonControls.Forms.BlackFadeForm
	{
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label m_MainInfoLabel;
        private System.Windows.Forms.Label m_TitileLabel;
        private CommonControls.RadioButton.CustomRadioButton m_YesRadioButton;
        private CommonControls.RadioButton.CustomRadioButton m_NoRadioButton;
        private CommonControls.Button.CustomButton m_OKButton;

		/// <summary>
		/// Filled lazily by StatisticsTaskManager; null until the first access.
		/// </summary>
		private IStatisticsConfigManager m_StatisticsTaskManager;

		// Indicate whether statistics collection was enabled when the form is first shown.
		private bool m_InitStatisticsEnabled;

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
            this.m_MainInfoLabel.AccessibleDescription = null;
            this.m_MainInfoLabel.AccessibleName = null;
            resources.ApplyResources(this.m_MainInfoLabel, "m_MainInfoLabel");
            this.m_MainInfoLabel.Font = null;
            this.m_MainInfoLabel.Name = "m_MainInfoLabel";
            // 
            // m_TitileLabel
            // 
            this.m_TitileLabel.AccessibleDescription = null;
            this.m_TitileLabel.AccessibleName = null;
            resources.ApplyResources(this.m_TitileLabel, "m_TitileLabel");
            this.m_TitileLabel.Name = "m_TitileLabel";
            // 
            // m_YesRadioButton
            // 
            this.m_YesRadioButton.AccessibleDescription = null;
            this.m_YesRadioButton.AccessibleName = null;
            resources.ApplyResources(this.m_YesRadioButton, "m_YesRadioButton");
            this.m_YesRadioButton.BackColor = System.Drawing.Color.Transparent;
            this.m_YesRadioButton.BackgroundImage = null;
            this.m_YesRadioButton.Checked = true;
            this.m_YesRadioButton.Font = null;
            this.m_YesRadioButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_YesRadioButton.Name = "m_YesRadioButton";
            this.m_YesRadioButton.TabStop = true;
            this.m_YesRadioButton.UseVisualStyleBackColor = true;
            // 
            // m_NoRadioButton
            // 
            this.m_NoRadioButton.AccessibleDescription = null;
            this.m_NoRadioButton.AccessibleName = null;
            resources.ApplyResources(this.m_NoRadioButton, "m_NoRadioButton");
            this.m_NoRadioButton.BackColor = System.Drawing.Color.Transparent;
            this.m_NoRadioButton.BackgroundImage = null;
            this.m_NoRadioButton.Font = null;
            this.m_NoRadioButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_NoRadioButton.Name = "m_NoRadioButton";
            this.m_NoRadioButton.UseVisualStyleBackColor = true;
            // 
            // m_OKButton
            // 
            this.m_OKButton.AccessibleDescription = null;
            this.m_OKButton.AccessibleName = null;
            resources.ApplyResources(this.m_OKButton, "m_OKButton");
            this.m_OKButton.BackgroundImage = null;
            this.m_OKButton.ButtonStyle = CommonControls.Button.ButtonStyle.GreenBlackButton;
            this.m_OKButton.Name = "m_OKButton";
            this.m_OKButton.UseVisualStyleBackColor = true;
            this.m_OKButton.Click += new System.EventHandler(this.m_OKButton_Click);
            // 
            // $this
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.BackgroundImage = null;
            this.Controls.Add(this.m_OKButton);
            this.Controls.Add(this.m_NoRadioButton);
            this.Controls.Add(this.m_YesRadioButton);
            this.Controls.Add(this.m_TitileLabel);
            this.Controls.Add(this.m_MainInfoLabel);
            this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(186)))), ((int)(((byte)(189)))), ((int)(((byte)(189)))));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = null;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "StatisticsCollectionForm";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

		#region Properties

		/// <summary>
		/// Get the statistics task manager.
		/// </summary>
		private IStatisticsConfigManager StatisticsTaskManager 
		{
			get 
			{
				// The lookup result is cached, but a null result is not, so the lookup repeats on
				// each access until the service is found.
				if (m_StatisticsTaskManager == null)
					m_StatisticsTaskManager = ServiceLocator.Current.GetService<IStatisticsConfigManager>();

				return m_StatisticsTaskManager;
			}
		}
		#endregion

		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="StatisticsCollectionForm"/> class.
		/// </summary>
		public StatisticsCollectionForm()
		{
			InitializeComponent();

			// Must follow InitializeComponent, because it sets the radio buttons that method
			// creates.
			InitializeStatisticsSettings();
            this.Icon = global::AiOPrinterTools.Properties.Resources.AiO;
		}
		#endregion

		#region Methods
		/// <summary>
		/// Initialize the statistics collection settings.
		/// </summary>
		private void InitializeStatisticsSettings()
		{
			// Set the Statistics collection manager enable settings
			// according to the value indicated in the Statistics Sink definition file.
			try 
			{
				if (StatisticsTaskManager != null)
					m_InitStatisticsEnabled = StatisticsTaskManager.StatisticsCollectionEnabled;
				else
					m_InitStatisticsEnabled = false;
			}
			catch(Exception exc) 
			{
                LoggerManager.Write(exc, LogVerbosity.LV3, this);
				m_InitStatisticsEnabled = false;
			}

			// Update the statistics collection radio buttons.
			m_YesRadioButton.Checked = m_InitStatisticsEnabled;
			// Both buttons are set so that exactly one is checked, overriding the designer's
			// default of Yes checked.
			m_NoRadioButton.Checked = !m_InitStatisticsEnabled;
		}

		/// <summary>
		/// Event handler for the <c>Click</c> event of the ok button.
		/// </summary>
		/// <param name="sender"> The event sender. </param>
		/// <param name="e"> The event argument. </param>
		private void m_OKButton_Click(object sender, EventArgs e)
		{
			// Update the statistics collection settings.
			if (m_YesRadioButton.Checked != m_InitStatisticsEnabled)
			{
				// Reached only when the choice changed: for example, started enabled and No chosen
				// leads to Disable followed by the last upload, while an unchanged choice makes no
				// manager call.
				try 
				{
					if (m_YesRadioButton.Checked)
					{
						StatisticsTaskManager.EnableStatisticsCollection();
				
					}
					else
					{
						StatisticsTaskManager.DisableStatisticsCollection();
						// Runs only on the disable path, after collection has been turned off.
						this.PerformLastUpload();
					}
				}
				catch (Exception exc)
				{
                    // A failure here is only logged; the setting the user picked may not have been
                    // applied, yet the form still returns OK.
                    LoggerManager.Write(exc, LogVerbosity.LV3, this);
				}
			}
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

        // Make the last upload.
        private void PerformLastUpload()
        {
            try
            {
                string uploadTaskTargetPath = ProductConfigService.Instance.GetStringValue("StatisticsFilename", string.Empty);
                // The configured value is treated as a path relative to the application's startup
                // folder.
                string statisticsUploadTaskFileName = Path.Combine(Application.StartupPath, uploadTaskTargetPath);
                
                Process processStatisticsUploadTask = new Process();
                ProcessStartInfo processStartInfoStatisticsUploadTask = new ProcessStartInfo(statisticsUploadTaskFileName);
                processStartInfoStatisticsUploadTask.Arguments = "-l";
                processStartInfoStatisticsUploadTask.UseShellExecute = false;
                processStatisticsUploadTask.StartInfo = processStartInfoStatisticsUploadTask;
                // The process is started without waiting or keeping a reference, so the form does
                // not observe its exit or outcome.
                processStatisticsUploadTask.Start();
            }
            catch(Exception exc)
            {
                LoggerManager.Write(exc,"Upload statistics data for the last time failed.", LogVerbosity.LV2, this);
            }
        }
		#endregion
	}
}
