/*
 * A WinForms user control that shows Home Center settings on two tabs. One tab holds a
 * program-list button, and the other holds a table panel that is registered as a named region for
 * other settings views. The constructor builds the controls and then wraps each tab's scroll panel
 * in scrollbars. `Initialize` must run before anything looks up `SettingsRegion` by name; the
 * presenter's `Show` does such a lookup when it loads the settings of each view. The services
 * table grows to fit whenever a view is added to it or removed from it.
 */
using System;
using System.Windows.Forms;

using CommonControls.Forms;
using Inkjet.Core;
using Inkjet.Core.Regions;
using Inkjet.Diagnostics.Logging;
using Inkjet.Utilities;

namespace Inkjet.Tools
{
    /// <summary>
    /// The Settings form used in the HomeCenter.
    /// </summary>
    public class HomeCenterSettingsForm : UserControl
    {
        #region Constants

        /// <summary>
        /// Name of the region containing the settings forms
        /// </summary>
        public static readonly string SettingsRegion = "HCSettingsRegion";
        #endregion Constants

        #region Fields

        /// <summary>
        /// Backup of the ViewCollection of the settings region.
        /// </summary>
        private IViewCollection m_ViewCollectionBackup;

        /// <summary>
        /// The scroll bars for the HC Settings forms.
        /// </summary>
        private CommonControls.Scroll.InternalScrollbars m_HcSettingsTabScrollBars;

        /// <summary>
        /// The scroll bars for the services tab forms.
        /// </summary>
        private CommonControls.Scroll.InternalScrollbars m_ServicesTabScrollBars;

        #endregion Fields

        #region Construction

        /// <summary>
        /// Default Constructor for the HomeCenterSettingsForm.
        /// </summary>
        public HomeCenterSettingsForm()
        {
            // The designer code has to run first, because `InitializeScrollBars` wraps the scroll
            // panels that it creates. Swapping these two calls would pass null panels to the
            // scrollbars.
            InitializeComponent();
            InitializeScrollBars();

            // Anchoring to all four sides makes the control stretch with whatever region hosts it.
            Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        }
        #endregion Construction

        #region Properties
        /// <summary>
        /// Model of the form.
        /// </summary>
        public HomeCenterSettingsModel Model
        {
            get;
            set;
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Initializes the controls in this UserControl
        /// </summary>
        public void Initialize()
        {
            // If no region manager is registered, `manager` is null and the next line throws. The
            // presenter catches and logs any exception from this method.
            IRegionManager manager = ServiceLocator.Current.GetService<IRegionManager>();
            // Turns the services table into a region, so that views added to `SettingsRegion`
            // appear inside the services tab.
            manager.CreateRegion(m_ServicePanel, SettingsRegion);
            m_ViewCollectionBackup = manager.Regions[SettingsRegion].Views;

        }

        /// <summary>
        /// Initialize and reset the UI.
        /// </summary>
        public void ResetUI()
        {
            // Returns to the first tab. The presenter calls this every time the page is shown, so
            // the control never reopens on the tab that was last left open.
            m_MainTab.SelectedIndex = 0;
        }

        private void InitializeScrollBars()
        {
            // Each scrollbar pair is bound to one scroll panel; the panels come from
            // `InitializeComponent`.
            m_HcSettingsTabScrollBars = new CommonControls.Scroll.InternalScrollbars(m_HCSettingsScrollPanel as Control);
            m_ServicesTabScrollBars = new CommonControls.Scroll.InternalScrollbars(m_ServiceScrollPanel as Control);
        }

        #endregion Methods

        #region Event Handlers

        /// <summary>
        /// The event handler for the 'Program List...' button click.
        /// </summary>
        /// <param name="sender">Contains information about the sender</param>
        /// <param name="e">Event object that contains the event data</param>
        private void m_ProgramListButton_Click(object sender, System.EventArgs e)
        {
            try
            {
                GetApplicationsForm frmGetApplications = new GetApplicationsForm();
                frmGetApplications.Purpose = GetApplicationsForm.PurposeType.ForSettings;
                frmGetApplications.StartPosition = FormStartPosition.CenterParent;
                Utilities.Window.ShowDialog(frmGetApplications, this);
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogPriority.HIGH_PRIORITY, this);
                MessageForm.Show(this, Properties.Resources.ErrorInApplicationListForm, Properties.Resources.ProductName, MessageBoxButtons.OK);
            }
        }

        private void m_ProgramListButton_Click_1(object sender, EventArgs e)
        {
            // Opens the application list in settings mode as a modal dialog centered on this
            // control. Any exception is logged at high priority and reported in a message box, so
            // it never reaches the caller.
            try
            {
                GetApplicationsForm frmGetApplications = new GetApplicationsForm();
                frmGetApplications.Purpose = GetApplicationsForm.PurposeType.ForSettings;
                frmGetApplications.StartPosition = FormStartPosition.CenterParent;
                Utilities.Window.ShowDialog(frmGetApplications, this);
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogPriority.HIGH_PRIORITY, this);
                MessageForm.Show(this, Properties.Resources.ErrorInApplicationListForm, Properties.Resources.ProductName, MessageBoxButtons.OK);
            }
        }

        private void m_ServicePanel_ControlChanged(object sender, ControlEventArgs e)
        {
            // This runs for both `ControlAdded` and `ControlRemoved`. Setting the table's height
            // to its preferred height lets the outer scroll panel see the full content and scroll
            // it.
            m_ServicePanel.Height = m_ServicePanel.PreferredSize.Height;
        }
        #endregion Event Handlers

        #region Designer Generated Code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // `components` can be null when no designer component needed a container, so it is
            // disposed only when it exists and only on an explicit dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HomeCenterSettingsForm));
            this.m_MainTab = new CommonControls.TabControlPanel();
            this.m_ServiceTabPage = new CommonControls.TabPages();
            this.m_ServiceScrollPanel = new System.Windows.Forms.Panel();
            this.m_ServicePanel = new System.Windows.Forms.TableLayoutPanel();
            this.m_HCSettingsTab = new CommonControls.TabPages();
            this.m_HCSettingsScrollPanel = new System.Windows.Forms.Panel();
            this.m_ProgramListDescriptionLabel = new System.Windows.Forms.Label();
            this.m_ProgramListButton = new CommonControls.Button.CustomButton();
            this.m_ProgramListLabel = new System.Windows.Forms.Label();
            this.m_MainTab.SuspendLayout();
            this.m_ServiceTabPage.SuspendLayout();
            this.m_ServiceScrollPanel.SuspendLayout();
            this.m_HCSettingsTab.SuspendLayout();
            this.m_HCSettingsScrollPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_MainTab
            // 
            resources.ApplyResources(this.m_MainTab, "m_MainTab");
            this.m_MainTab.Controls.Add(this.m_HCSettingsTab);
            this.m_MainTab.Controls.Add(this.m_ServiceTabPage);
            this.m_MainTab.Name = "m_MainTab";
            this.m_MainTab.ScrollButtonStyle = CommonControls.ScrollButtonStyle.POINTER;
            this.m_MainTab.TabControlStyle = CommonControls.TabControlStyle.GROOVED;
            this.m_MainTab.TabDockStyle = System.Windows.Forms.DockStyle.Left;
            this.m_MainTab.TabStop = false;
            this.m_MainTab.TabStyle = CommonControls.TabStyle.DEFAULT;
            // 
            // m_ServiceTabPage
            // 
            resources.ApplyResources(this.m_ServiceTabPage, "m_ServiceTabPage");
            this.m_ServiceTabPage.Controls.Add(this.m_ServiceScrollPanel);
            this.m_ServiceTabPage.Image = null;
            this.m_ServiceTabPage.Name = "m_ServiceTabPage";
            this.m_ServiceTabPage.SequenceId = 1;
            this.m_ServiceTabPage.ToolTipText = ((string)(null));
            // 
            // m_ServiceScrollPanel
            // 
            resources.ApplyResources(this.m_ServiceScrollPanel, "m_ServiceScrollPanel");
            this.m_ServiceScrollPanel.Controls.Add(this.m_ServicePanel);
            this.m_ServiceScrollPanel.Name = "m_ServiceScrollPanel";
            // 
            // m_ServicePanel
            // 
            resources.ApplyResources(this.m_ServicePanel, "m_ServicePanel");
            this.m_ServicePanel.Name = "m_ServicePanel";
            this.m_ServicePanel.ControlAdded += new System.Windows.Forms.ControlEventHandler(this.m_ServicePanel_ControlChanged);
            this.m_ServicePanel.ControlRemoved += new System.Windows.Forms.ControlEventHandler(this.m_ServicePanel_ControlChanged);
            // 
            // m_HCSettingsTab
            // 
            resources.ApplyResources(this.m_HCSettingsTab, "m_HCSettingsTab");
            this.m_HCSettingsTab.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(26)))), ((int)(((byte)(26)))), ((int)(((byte)(26)))));
            this.m_HCSettingsTab.Controls.Add(this.m_HCSettingsScrollPanel);
            this.m_HCSettingsTab.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_HCSettingsTab.Image = null;
            this.m_HCSettingsTab.Name = "m_HCSettingsTab";
            this.m_HCSettingsTab.ToolTipText = ((string)(null));
            // 
            // m_HCSettingsScrollPanel
            // 
            resources.ApplyResources(this.m_HCSettingsScrollPanel, "m_HCSettingsScrollPanel");
            this.m_HCSettingsScrollPanel.Controls.Add(this.m_ProgramListDescriptionLabel);
            this.m_HCSettingsScrollPanel.Controls.Add(this.m_ProgramListButton);
            this.m_HCSettingsScrollPanel.Controls.Add(this.m_ProgramListLabel);
            this.m_HCSettingsScrollPanel.Name = "m_HCSettingsScrollPanel";
            // 
            // m_ProgramListDescriptionLabel
            // 
            resources.ApplyResources(this.m_ProgramListDescriptionLabel, "m_ProgramListDescriptionLabel");
            this.m_ProgramListDescriptionLabel.Name = "m_ProgramListDescriptionLabel";
            // 
            // m_ProgramListButton
            // 
            resources.ApplyResources(this.m_ProgramListButton, "m_ProgramListButton");
            this.m_ProgramListButton.Name = "m_ProgramListButton";
            this.m_ProgramListButton.UseVisualStyleBackColor = true;
            this.m_ProgramListButton.Click += new System.EventHandler(this.m_ProgramListButton_Click_1);
            // 
            // m_ProgramListLabel
            // 
            resources.ApplyResources(this.m_ProgramListLabel, "m_ProgramListLabel");
            this.m_ProgramListLabel.BackColor = System.Drawing.Color.Transparent;
            this.m_ProgramListLabel.Name = "m_ProgramListLabel";
            // 
            // HomeCenterSettingsForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.m_MainTab);
            this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.Name = "HomeCenterSettingsForm";
            this.m_MainTab.ResumeLayout(false);
            this.m_ServiceTabPage.ResumeLayout(false);
            this.m_ServiceScrollPanel.ResumeLayout(false);
            this.m_ServiceScrollPanel.PerformLayout();
            this.m_HCSettingsTab.ResumeLayout(false);
            this.m_HCSettingsScrollPanel.ResumeLayout(false);
            this.m_HCSettingsScrollPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// `m_ServicePanel` is the region host; the other controls are plain designer layout.
        /// </summary>
        private System.Windows.Forms.TableLayoutPanel m_ServicePanel;
        private CommonControls.TabPages m_HCSettingsTab;
        private System.Windows.Forms.Panel m_ServiceScrollPanel;
        private CommonControls.TabPages m_ServiceTabPage;
        private CommonControls.TabControlPanel m_MainTab;
        private System.Windows.Forms.Panel m_HCSettingsScrollPanel;
        private System.Windows.Forms.Label m_ProgramListDescriptionLabel;
        private CommonControls.Button.CustomButton m_ProgramListButton;
        private System.Windows.Forms.Label m_ProgramListLabel;
        #endregion
    }
}
