namespace Inkjet.GoogleDoc {
    partial class GoogleDocsSettingsPanel {
        /// <summary> 
        /// Variable del diseñador requerida.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Limpiar los recursos que se estén utilizando.
        /// </summary>
        /// <param name="disposing">true si los recursos administrados se deben desechar; false en caso contrario.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }

            m_GoogleDocManager.LoginNeededInSetting -= m_GoogleDocManager_LoginNeeded;
            
            base.Dispose(disposing);
        }

        #region Código generado por el Diseñador de componentes

        /// <summary> 
        /// Método necesario para admitir el Diseñador. No se puede modificar
        /// el contenido de este método con el editor de código.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GoogleDocsSettingsPanel));
            this.PicasaLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.m_ServiceGrayLine = new System.Windows.Forms.PictureBox();
            this.m_ConfiguredPanel = new System.Windows.Forms.Panel();
            this.m_ChangeLabel = new System.Windows.Forms.Label();
            this.m_ChangeButton = new CommonControls.Button.CustomButton();
            this.m_GoogleDocsRemoveLabel = new System.Windows.Forms.Label();
            this.m_RemoveButton = new CommonControls.Button.CustomButton();
            this.m_InconfiguredPanel = new System.Windows.Forms.Panel();
            this.m_GoogleDocsSetupLabel = new System.Windows.Forms.Label();
            this.m_SetupButton = new CommonControls.Button.CustomButton();
            this.m_TitlePanel = new System.Windows.Forms.Panel();
            this.m_GoogleDocsLabel = new System.Windows.Forms.Label();
            this.m_PicasaIcon = new System.Windows.Forms.PictureBox();
            this.PicasaLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_ServiceGrayLine)).BeginInit();
            this.m_ConfiguredPanel.SuspendLayout();
            this.m_InconfiguredPanel.SuspendLayout();
            this.m_TitlePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_PicasaIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // PicasaLayoutPanel
            // 
            resources.ApplyResources(this.PicasaLayoutPanel, "PicasaLayoutPanel");
            this.PicasaLayoutPanel.Controls.Add(this.m_ServiceGrayLine, 0, 3);
            this.PicasaLayoutPanel.Controls.Add(this.m_ConfiguredPanel, 0, 2);
            this.PicasaLayoutPanel.Controls.Add(this.m_InconfiguredPanel, 0, 1);
            this.PicasaLayoutPanel.Controls.Add(this.m_TitlePanel, 0, 0);
            this.PicasaLayoutPanel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.PicasaLayoutPanel.Name = "PicasaLayoutPanel";
            // 
            // m_ServiceGrayLine
            // 
            resources.ApplyResources(this.m_ServiceGrayLine, "m_ServiceGrayLine");
            this.m_ServiceGrayLine.Image = global::Inkjet.GoogleDoc.Properties.Resources.FooterLine;
            this.m_ServiceGrayLine.Name = "m_ServiceGrayLine";
            this.m_ServiceGrayLine.TabStop = false;
            // 
            // m_ConfiguredPanel
            // 
            this.m_ConfiguredPanel.BackColor = System.Drawing.Color.Transparent;
            this.m_ConfiguredPanel.Controls.Add(this.m_ChangeLabel);
            this.m_ConfiguredPanel.Controls.Add(this.m_ChangeButton);
            this.m_ConfiguredPanel.Controls.Add(this.m_GoogleDocsRemoveLabel);
            this.m_ConfiguredPanel.Controls.Add(this.m_RemoveButton);
            resources.ApplyResources(this.m_ConfiguredPanel, "m_ConfiguredPanel");
            this.m_ConfiguredPanel.Name = "m_ConfiguredPanel";
            // 
            // m_ChangeLabel
            // 
            resources.ApplyResources(this.m_ChangeLabel, "m_ChangeLabel");
            this.m_ChangeLabel.Name = "m_ChangeLabel";
            // 
            // m_ChangeButton
            // 
            resources.ApplyResources(this.m_ChangeButton, "m_ChangeButton");
            this.m_ChangeButton.Name = "m_ChangeButton";
            this.m_ChangeButton.UseVisualStyleBackColor = false;
            this.m_ChangeButton.Click += new System.EventHandler(this.m_ChangeButton_Click);
            // 
            // m_GoogleDocsRemoveLabel
            // 
            resources.ApplyResources(this.m_GoogleDocsRemoveLabel, "m_GoogleDocsRemoveLabel");
            this.m_GoogleDocsRemoveLabel.Name = "m_GoogleDocsRemoveLabel";
            // 
            // m_RemoveButton
            // 
            resources.ApplyResources(this.m_RemoveButton, "m_RemoveButton");
            this.m_RemoveButton.Name = "m_RemoveButton";
            this.m_RemoveButton.UseVisualStyleBackColor = false;
            this.m_RemoveButton.Click += new System.EventHandler(this.m_RemoveButton_Click);
            // 
            // m_InconfiguredPanel
            // 
            this.m_InconfiguredPanel.BackColor = System.Drawing.Color.Transparent;
            this.m_InconfiguredPanel.Controls.Add(this.m_GoogleDocsSetupLabel);
            this.m_InconfiguredPanel.Controls.Add(this.m_SetupButton);
            resources.ApplyResources(this.m_InconfiguredPanel, "m_InconfiguredPanel");
            this.m_InconfiguredPanel.Name = "m_InconfiguredPanel";
            // 
            // m_GoogleDocsSetupLabel
            // 
            resources.ApplyResources(this.m_GoogleDocsSetupLabel, "m_GoogleDocsSetupLabel");
            this.m_GoogleDocsSetupLabel.Name = "m_GoogleDocsSetupLabel";
            // 
            // m_SetupButton
            // 
            resources.ApplyResources(this.m_SetupButton, "m_SetupButton");
            this.m_SetupButton.Name = "m_SetupButton";
            this.m_SetupButton.UseVisualStyleBackColor = false;
            this.m_SetupButton.Click += new System.EventHandler(this.m_SetupButton_Click);
            // 
            // m_TitlePanel
            // 
            this.m_TitlePanel.BackColor = System.Drawing.Color.Transparent;
            this.m_TitlePanel.Controls.Add(this.m_GoogleDocsLabel);
            this.m_TitlePanel.Controls.Add(this.m_PicasaIcon);
            resources.ApplyResources(this.m_TitlePanel, "m_TitlePanel");
            this.m_TitlePanel.Name = "m_TitlePanel";
            // 
            // m_GoogleDocsLabel
            // 
            resources.ApplyResources(this.m_GoogleDocsLabel, "m_GoogleDocsLabel");
            this.m_GoogleDocsLabel.Name = "m_GoogleDocsLabel";
            // 
            // m_PicasaIcon
            // 
            resources.ApplyResources(this.m_PicasaIcon, "m_PicasaIcon");
            this.m_PicasaIcon.Name = "m_PicasaIcon";
            this.m_PicasaIcon.TabStop = false;
            // 
            // GoogleDocsSettingsPanel
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.PicasaLayoutPanel);
            this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.Name = "GoogleDocsSettingsPanel";
            this.PicasaLayoutPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_ServiceGrayLine)).EndInit();
            this.m_ConfiguredPanel.ResumeLayout(false);
            this.m_ConfiguredPanel.PerformLayout();
            this.m_InconfiguredPanel.ResumeLayout(false);
            this.m_InconfiguredPanel.PerformLayout();
            this.m_TitlePanel.ResumeLayout(false);
            this.m_TitlePanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_PicasaIcon)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel PicasaLayoutPanel;
        private System.Windows.Forms.Panel m_TitlePanel;
        private System.Windows.Forms.Label m_GoogleDocsLabel;
        private System.Windows.Forms.PictureBox m_PicasaIcon;
        private System.Windows.Forms.PictureBox m_ServiceGrayLine;
        private System.Windows.Forms.Panel m_ConfiguredPanel;
        private System.Windows.Forms.Label m_ChangeLabel;
        private CommonControls.Button.CustomButton m_ChangeButton;
        private System.Windows.Forms.Label m_GoogleDocsRemoveLabel;
        private CommonControls.Button.CustomButton m_RemoveButton;
        private System.Windows.Forms.Panel m_InconfiguredPanel;
        private System.Windows.Forms.Label m_GoogleDocsSetupLabel;
        private CommonControls.Button.CustomButton m_SetupButton;

    }
}
