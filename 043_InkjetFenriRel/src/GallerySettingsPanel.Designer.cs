using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Inkjet.FenriRel.Properties;

namespace Inkjet.FenriRel
{
    /// <summary>
    /// User control for the gallery settings panel
    /// </summary>
    public partial class GallerySettingsPanel
    {
        #region Component Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(GallerySettingsPanel));
            this.GalleryLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.m_ServiceGrayLine2 = new System.Windows.Forms.PictureBox();
            this.m_GalleryConfiguredPanel = new System.Windows.Forms.Panel();
            this.m_GalleryChangeLabel = new System.Windows.Forms.Label();
            this.m_GalleryChangeButton = new CommonControls.Button.CustomButton();
            this.m_GalleryRemoveLabel = new System.Windows.Forms.Label();
            this.m_GalleryRemoveButton = new CommonControls.Button.CustomButton();
            this.m_GalleryInconfiguredPanel = new System.Windows.Forms.Panel();
            this.m_GallerySetupLabel = new System.Windows.Forms.Label();
            this.m_GallerySetupButton = new CommonControls.Button.CustomButton();
            this.m_GalleryTitlePanel = new System.Windows.Forms.Panel();
            this.m_GalleryLocalePanel = new System.Windows.Forms.Panel();
            this.m_GalleryUsRadioButton = new CommonControls.RadioButton.CustomRadioButton();
            this.m_GalleryEuRadioButton = new CommonControls.RadioButton.CustomRadioButton();
            this.m_ShowGalleryCheckbox = new CommonControls.CheckBox.CustomCheckBox();
            this.m_GalleryLabel = new System.Windows.Forms.Label();
            this.m_GalleryIcon = new System.Windows.Forms.PictureBox();
            this.GalleryLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_ServiceGrayLine2)).BeginInit();
            this.m_GalleryConfiguredPanel.SuspendLayout();
            this.m_GalleryInconfiguredPanel.SuspendLayout();
            this.m_GalleryTitlePanel.SuspendLayout();
            this.m_GalleryLocalePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_GalleryIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // GalleryLayoutPanel
            // 
            resources.ApplyResources(this.GalleryLayoutPanel, "GalleryLayoutPanel");
            this.GalleryLayoutPanel.Controls.Add(this.m_ServiceGrayLine2, 0, 3);
            this.GalleryLayoutPanel.Controls.Add(this.m_GalleryConfiguredPanel, 0, 2);
            this.GalleryLayoutPanel.Controls.Add(this.m_GalleryInconfiguredPanel, 0, 1);
            this.GalleryLayoutPanel.Controls.Add(this.m_GalleryTitlePanel, 0, 0);
            this.GalleryLayoutPanel.Name = "GalleryLayoutPanel";
            // 
            // m_ServiceGrayLine2
            // 
            resources.ApplyResources(this.m_ServiceGrayLine2, "m_ServiceGrayLine2");
            this.m_ServiceGrayLine2.Image = global::Inkjet.FenriRel.Properties.Resources.FooterLine;
            this.m_ServiceGrayLine2.Name = "m_ServiceGrayLine2";
            this.m_ServiceGrayLine2.TabStop = false;
            // 
            // m_GalleryConfiguredPanel
            // 
            this.m_GalleryConfiguredPanel.BackColor = System.Drawing.Color.Transparent;
            this.m_GalleryConfiguredPanel.Controls.Add(this.m_GalleryChangeLabel);
            this.m_GalleryConfiguredPanel.Controls.Add(this.m_GalleryChangeButton);
            this.m_GalleryConfiguredPanel.Controls.Add(this.m_GalleryRemoveLabel);
            this.m_GalleryConfiguredPanel.Controls.Add(this.m_GalleryRemoveButton);
            resources.ApplyResources(this.m_GalleryConfiguredPanel, "m_GalleryConfiguredPanel");
            this.m_GalleryConfiguredPanel.Name = "m_GalleryConfiguredPanel";
            // 
            // m_GalleryChangeLabel
            // 
            resources.ApplyResources(this.m_GalleryChangeLabel, "m_GalleryChangeLabel");
            this.m_GalleryChangeLabel.Name = "m_GalleryChangeLabel";
            // 
            // m_GalleryChangeButton
            // 
            resources.ApplyResources(this.m_GalleryChangeButton, "m_GalleryChangeButton");
            this.m_GalleryChangeButton.Name = "m_GalleryChangeButton";
            this.m_GalleryChangeButton.UseVisualStyleBackColor = true;
            this.m_GalleryChangeButton.Click += new System.EventHandler(this.m_GalleryChangeButton_Click);
            // 
            // m_GalleryRemoveLabel
            // 
            resources.ApplyResources(this.m_GalleryRemoveLabel, "m_GalleryRemoveLabel");
            this.m_GalleryRemoveLabel.Name = "m_GalleryRemoveLabel";
            // 
            // m_GalleryRemoveButton
            // 
            resources.ApplyResources(this.m_GalleryRemoveButton, "m_GalleryRemoveButton");
            this.m_GalleryRemoveButton.Name = "m_GalleryRemoveButton";
            this.m_GalleryRemoveButton.UseVisualStyleBackColor = true;
            this.m_GalleryRemoveButton.Click += new System.EventHandler(this.m_GalleryRemoveButton_Click);
            // 
            // m_GalleryInconfiguredPanel
            // 
            this.m_GalleryInconfiguredPanel.BackColor = System.Drawing.Color.Transparent;
            this.m_GalleryInconfiguredPanel.Controls.Add(this.m_GallerySetupLabel);
            this.m_GalleryInconfiguredPanel.Controls.Add(this.m_GallerySetupButton);
            resources.ApplyResources(this.m_GalleryInconfiguredPanel, "m_GalleryInconfiguredPanel");
            this.m_GalleryInconfiguredPanel.Name = "m_GalleryInconfiguredPanel";
            // 
            // m_GallerySetupLabel
            // 
            resources.ApplyResources(this.m_GallerySetupLabel, "m_GallerySetupLabel");
            this.m_GallerySetupLabel.Name = "m_GallerySetupLabel";
            // 
            // m_GallerySetupButton
            // 
            resources.ApplyResources(this.m_GallerySetupButton, "m_GallerySetupButton");
            this.m_GallerySetupButton.Name = "m_GallerySetupButton";
            this.m_GallerySetupButton.UseVisualStyleBackColor = true;
            this.m_GallerySetupButton.Click += new System.EventHandler(this.m_GallerySetupButton_Click);
            // 
            // m_GalleryTitlePanel
            // 
            this.m_GalleryTitlePanel.BackColor = System.Drawing.Color.Transparent;
            this.m_GalleryTitlePanel.Controls.Add(this.m_GalleryLocalePanel);
            this.m_GalleryTitlePanel.Controls.Add(this.m_ShowGalleryCheckbox);
            this.m_GalleryTitlePanel.Controls.Add(this.m_GalleryLabel);
            this.m_GalleryTitlePanel.Controls.Add(this.m_GalleryIcon);
            resources.ApplyResources(this.m_GalleryTitlePanel, "m_GalleryTitlePanel");
            this.m_GalleryTitlePanel.Name = "m_GalleryTitlePanel";
            // 
            // m_GalleryLocalePanel
            // 
            this.m_GalleryLocalePanel.Controls.Add(this.m_GalleryUsRadioButton);
            this.m_GalleryLocalePanel.Controls.Add(this.m_GalleryEuRadioButton);
            resources.ApplyResources(this.m_GalleryLocalePanel, "m_GalleryLocalePanel");
            this.m_GalleryLocalePanel.Name = "m_GalleryLocalePanel";
            // 
            // m_GalleryUsRadioButton
            // 
            resources.ApplyResources(this.m_GalleryUsRadioButton, "m_GalleryUsRadioButton");
            this.m_GalleryUsRadioButton.BackColor = System.Drawing.Color.Transparent;
            this.m_GalleryUsRadioButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_GalleryUsRadioButton.Name = "m_GalleryUsRadioButton";
            this.m_GalleryUsRadioButton.TabStop = true;
            this.m_GalleryUsRadioButton.UseVisualStyleBackColor = true;
            this.m_GalleryUsRadioButton.CheckedChanged += new System.EventHandler(this.m_GalleryUsRadioButton_CheckedChanged);
            // 
            // m_GalleryEuRadioButton
            // 
            resources.ApplyResources(this.m_GalleryEuRadioButton, "m_GalleryEuRadioButton");
            this.m_GalleryEuRadioButton.BackColor = System.Drawing.Color.Transparent;
            this.m_GalleryEuRadioButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_GalleryEuRadioButton.Name = "m_GalleryEuRadioButton";
            this.m_GalleryEuRadioButton.TabStop = true;
            this.m_GalleryEuRadioButton.UseVisualStyleBackColor = true;
            this.m_GalleryEuRadioButton.CheckedChanged += new System.EventHandler(this.m_GalleryEuRadioButton_CheckedChanged);
            // 
            // m_ShowGalleryCheckbox
            // 
            resources.ApplyResources(this.m_ShowGalleryCheckbox, "m_ShowGalleryCheckbox");
            this.m_ShowGalleryCheckbox.BackColor = System.Drawing.Color.Transparent;
            this.m_ShowGalleryCheckbox.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_ShowGalleryCheckbox.ForeColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(77)))), ((int)(((byte)(77)))), ((int)(((byte)(77)))));
            this.m_ShowGalleryCheckbox.Name = "m_ShowGalleryCheckbox";
            this.m_ShowGalleryCheckbox.UseVisualStyleBackColor = true;
            this.m_ShowGalleryCheckbox.CheckedChanged += new System.EventHandler(this.m_ShowGalleryCheckbox_CheckedChanged);
            // 
            // m_GalleryLabel
            // 
            resources.ApplyResources(this.m_GalleryLabel, "m_GalleryLabel");
            this.m_GalleryLabel.Name = "m_GalleryLabel";
            // 
            // m_GalleryIcon
            // 
            resources.ApplyResources(this.m_GalleryIcon, "m_GalleryIcon");
            this.m_GalleryIcon.Name = "m_GalleryIcon";
            this.m_GalleryIcon.TabStop = false;
            // 
            // GallerySettingsPanel
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.GalleryLayoutPanel);
            this.Name = "GallerySettingsPanel";
            this.GalleryLayoutPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_ServiceGrayLine2)).EndInit();
            this.m_GalleryConfiguredPanel.ResumeLayout(false);
            this.m_GalleryConfiguredPanel.PerformLayout();
            this.m_GalleryInconfiguredPanel.ResumeLayout(false);
            this.m_GalleryInconfiguredPanel.PerformLayout();
            this.m_GalleryTitlePanel.ResumeLayout(false);
            this.m_GalleryTitlePanel.PerformLayout();
            this.m_GalleryLocalePanel.ResumeLayout(false);
            this.m_GalleryLocalePanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_GalleryIcon)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        
        private TableLayoutPanel GalleryLayoutPanel;
        private Panel m_GalleryTitlePanel;
        private Panel m_GalleryLocalePanel;
        private CommonControls.RadioButton.CustomRadioButton m_GalleryUsRadioButton;
        private CommonControls.RadioButton.CustomRadioButton m_GalleryEuRadioButton;
        private CommonControls.CheckBox.CustomCheckBox m_ShowGalleryCheckbox;
        private Label m_GalleryLabel;
        private PictureBox m_GalleryIcon;
        private Panel m_GalleryConfiguredPanel;
        private Label m_GalleryChangeLabel;
        private CommonControls.Button.CustomButton m_GalleryChangeButton;
        private Label m_GalleryRemoveLabel;
        private CommonControls.Button.CustomButton m_GalleryRemoveButton;
        private Panel m_GalleryInconfiguredPanel;
        private Label m_GallerySetupLabel;
        private CommonControls.Button.CustomButton m_GallerySetupButton;
        private PictureBox m_ServiceGrayLine2;
    }
}
