namespace Inkjet._3DPrinting
{
    partial class Processing3DImageScreen
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Processing3DImageScreen));
            this.m_CancelButton = new CommonControls.Button.CustomButton();
            this.m_OKButton = new CommonControls.Button.CustomButton();
            this.m_CreatingPairsAnd3DPictureLabel = new System.Windows.Forms.Label();
            this.m_XPairsFoundLabel = new System.Windows.Forms.Label();
            this.m_3DPrintingDialogPictureBox = new System.Windows.Forms.PictureBox();
            this.m_WaitingPicture = new System.Windows.Forms.PictureBox();
            this.m_ProcessingProgressLabel = new System.Windows.Forms.Label();
            this.m_MoreInfoLabel = new System.Windows.Forms.Label();
            this.m_ClickHereLabel = new System.Windows.Forms.LinkLabel();
            this.m_CancelLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.m_3DPrintingDialogPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WaitingPicture)).BeginInit();
            this.SuspendLayout();
            // 
            // m_CancelButton
            // 
            this.m_CancelButton.ButtonStyle = CommonControls.Button.ButtonStyle.Button95x30;
            resources.ApplyResources(this.m_CancelButton, "m_CancelButton");
            this.m_CancelButton.Name = "m_CancelButton";
            this.m_CancelButton.UseVisualStyleBackColor = true;
            this.m_CancelButton.Click += new System.EventHandler(this.m_CancelButton_Click);
            // 
            // m_OKButton
            // 
            this.m_OKButton.ButtonStyle = CommonControls.Button.ButtonStyle.Button95x30;
            resources.ApplyResources(this.m_OKButton, "m_OKButton");
            this.m_OKButton.Name = "m_OKButton";
            this.m_OKButton.UseVisualStyleBackColor = true;
            this.m_OKButton.Click += new System.EventHandler(this.m_OKButton_Click);
            // 
            // m_CreatingPairsAnd3DPictureLabel
            // 
            resources.ApplyResources(this.m_CreatingPairsAnd3DPictureLabel, "m_CreatingPairsAnd3DPictureLabel");
            this.m_CreatingPairsAnd3DPictureLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(198)))), ((int)(((byte)(196)))), ((int)(((byte)(196)))));
            this.m_CreatingPairsAnd3DPictureLabel.Name = "m_CreatingPairsAnd3DPictureLabel";
            // 
            // m_XPairsFoundLabel
            // 
            resources.ApplyResources(this.m_XPairsFoundLabel, "m_XPairsFoundLabel");
            this.m_XPairsFoundLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(198)))), ((int)(((byte)(196)))), ((int)(((byte)(196)))));
            this.m_XPairsFoundLabel.Name = "m_XPairsFoundLabel";
            // 
            // m_3DPrintingDialogPictureBox
            // 
            this.m_3DPrintingDialogPictureBox.Image = global::Inkjet._3DPrinting.Properties.Resources.Create3DPicturesfordialogs;
            resources.ApplyResources(this.m_3DPrintingDialogPictureBox, "m_3DPrintingDialogPictureBox");
            this.m_3DPrintingDialogPictureBox.Name = "m_3DPrintingDialogPictureBox";
            this.m_3DPrintingDialogPictureBox.TabStop = false;
            // 
            // m_WaitingPicture
            // 
            this.m_WaitingPicture.Image = global::Inkjet._3DPrinting.Properties.Resources.Waiting;
            resources.ApplyResources(this.m_WaitingPicture, "m_WaitingPicture");
            this.m_WaitingPicture.InitialImage = null;
            this.m_WaitingPicture.Name = "m_WaitingPicture";
            this.m_WaitingPicture.TabStop = false;
            // 
            // m_ProcessingProgressLabel
            // 
            resources.ApplyResources(this.m_ProcessingProgressLabel, "m_ProcessingProgressLabel");
            this.m_ProcessingProgressLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(198)))), ((int)(((byte)(196)))), ((int)(((byte)(196)))));
            this.m_ProcessingProgressLabel.Name = "m_ProcessingProgressLabel";
            // 
            // m_MoreInfoLabel
            // 
            resources.ApplyResources(this.m_MoreInfoLabel, "m_MoreInfoLabel");
            this.m_MoreInfoLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(198)))), ((int)(((byte)(196)))), ((int)(((byte)(196)))));
            this.m_MoreInfoLabel.Name = "m_MoreInfoLabel";
            // 
            // m_ClickHereLabel
            // 
            this.m_ClickHereLabel.ActiveLinkColor = System.Drawing.Color.White;
            resources.ApplyResources(this.m_ClickHereLabel, "m_ClickHereLabel");
            this.m_ClickHereLabel.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(102)))), ((int)(((byte)(204)))));
            this.m_ClickHereLabel.Name = "m_ClickHereLabel";
            this.m_ClickHereLabel.TabStop = true;
            this.m_ClickHereLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.m_ClickHereLabel_LinkClicked);
            // 
            // m_CancelLabel
            // 
            resources.ApplyResources(this.m_CancelLabel, "m_CancelLabel");
            this.m_CancelLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(198)))), ((int)(((byte)(196)))), ((int)(((byte)(196)))));
            this.m_CancelLabel.Name = "m_CancelLabel";
            // 
            // Processing3DImageScreen
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.m_ClickHereLabel);
            this.Controls.Add(this.m_MoreInfoLabel);
            this.Controls.Add(this.m_CancelLabel);
            this.Controls.Add(this.m_CreatingPairsAnd3DPictureLabel);
            this.Controls.Add(this.m_ProcessingProgressLabel);
            this.Controls.Add(this.m_3DPrintingDialogPictureBox);
            this.Controls.Add(this.m_WaitingPicture);
            this.Controls.Add(this.m_XPairsFoundLabel);
            this.Controls.Add(this.m_OKButton);
            this.Controls.Add(this.m_CancelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Processing3DImageScreen";
            ((System.ComponentModel.ISupportInitialize)(this.m_3DPrintingDialogPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WaitingPicture)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private CommonControls.Button.CustomButton m_CancelButton;
        private CommonControls.Button.CustomButton m_OKButton;
        private System.Windows.Forms.Label m_CreatingPairsAnd3DPictureLabel;
        private System.Windows.Forms.Label m_XPairsFoundLabel;
        private System.Windows.Forms.PictureBox m_WaitingPicture;
        private System.Windows.Forms.PictureBox m_3DPrintingDialogPictureBox;
        private System.Windows.Forms.Label m_ProcessingProgressLabel;
        private System.Windows.Forms.Label m_MoreInfoLabel;
        private System.Windows.Forms.LinkLabel m_ClickHereLabel;
        private System.Windows.Forms.Label m_CancelLabel;
    }
}
