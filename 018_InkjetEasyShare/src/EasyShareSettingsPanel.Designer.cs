using T = global::Inkjet.EasyShare.Properties;

namespace Inkjet.EasyShare {
    partial class EasyShareSettingsPanel {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EasyShareSettingsPanel));
            this.EasyShareLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.m_ServiceGrayLine1 = new System.Windows.Forms.PictureBox();
            this.m_EasyShareTitlePanel = new System.Windows.Forms.Panel();
            this.m_ShowEasyShareCheckbox = new CommonControls.CheckBox.CustomCheckBox();
            this.m_EasyShareLabel = new System.Windows.Forms.Label();
            this.m_EasyShareIcon = new System.Windows.Forms.PictureBox();
            this.EasyShareLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_ServiceGrayLine1)).BeginInit();
            this.m_EasyShareTitlePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_EasyShareIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // EasyShareLayoutPanel
            // 
            resources.ApplyResources(this.EasyShareLayoutPanel, "EasyShareLayoutPanel");
            this.EasyShareLayoutPanel.Controls.Add(this.m_ServiceGrayLine1, 0, 1);
            this.EasyShareLayoutPanel.Controls.Add(this.m_EasyShareTitlePanel, 0, 0);
            this.EasyShareLayoutPanel.Name = "EasyShareLayoutPanel";
            // 
            // m_ServiceGrayLine1
            // 
            resources.ApplyResources(this.m_ServiceGrayLine1, "m_ServiceGrayLine1");
            this.m_ServiceGrayLine1.Image = T.Resources.FooterLine;
            this.m_ServiceGrayLine1.Name = "m_ServiceGrayLine1";
            this.m_ServiceGrayLine1.TabStop = false;
            // 
            // m_EasyShareTitlePanel
            // 
            resources.ApplyResources(this.m_EasyShareTitlePanel, "m_EasyShareTitlePanel");
            this.m_EasyShareTitlePanel.BackColor = System.Drawing.Color.Transparent;
            this.m_EasyShareTitlePanel.Controls.Add(this.m_ShowEasyShareCheckbox);
            this.m_EasyShareTitlePanel.Controls.Add(this.m_EasyShareLabel);
            this.m_EasyShareTitlePanel.Controls.Add(this.m_EasyShareIcon);
            this.m_EasyShareTitlePanel.Name = "m_EasyShareTitlePanel";
            // 
            // m_ShowEasyShareCheckbox
            // 
            resources.ApplyResources(this.m_ShowEasyShareCheckbox, "m_ShowEasyShareCheckbox");
            this.m_ShowEasyShareCheckbox.BackColor = System.Drawing.Color.Transparent;
            this.m_ShowEasyShareCheckbox.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_ShowEasyShareCheckbox.ForeColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(77)))), ((int)(((byte)(77)))), ((int)(((byte)(77)))));
            this.m_ShowEasyShareCheckbox.Name = "m_ShowEasyShareCheckbox";
            this.m_ShowEasyShareCheckbox.UseVisualStyleBackColor = true;
            this.m_ShowEasyShareCheckbox.CheckedChanged += new System.EventHandler(this.m_ShowEasyShareCheckbox_CheckedChanged);
            // 
            // m_EasyShareLabel
            // 
            resources.ApplyResources(this.m_EasyShareLabel, "m_EasyShareLabel");
            this.m_EasyShareLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_EasyShareLabel.Name = "m_EasyShareLabel";
            // 
            // m_EasyShareIcon
            // 
            resources.ApplyResources(this.m_EasyShareIcon, "m_EasyShareIcon");
            this.m_EasyShareIcon.Name = "m_EasyShareIcon";
            this.m_EasyShareIcon.TabStop = false;
            // 
            // EasyShareSettingsPanel
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.EasyShareLayoutPanel);
            this.Name = "EasyShareSettingsPanel";
            this.EasyShareLayoutPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_ServiceGrayLine1)).EndInit();
            this.m_EasyShareTitlePanel.ResumeLayout(false);
            this.m_EasyShareTitlePanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_EasyShareIcon)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel EasyShareLayoutPanel;
        private System.Windows.Forms.Panel m_EasyShareTitlePanel;
        private System.Windows.Forms.Label m_EasyShareLabel;
        private System.Windows.Forms.PictureBox m_EasyShareIcon;
        private System.Windows.Forms.PictureBox m_ServiceGrayLine1;
        private CommonControls.CheckBox.CustomCheckBox m_ShowEasyShareCheckbox;



    }
}
