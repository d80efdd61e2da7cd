using CommonControls.Button;
using Inkjet.Configuration;
using Inkjet.HeaderBar.Winform.Properties;

namespace Inkjet.HeaderBar.Winform
{
    partial class HeaderBarView
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Components

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HeaderBarView));
            this.m_NavigateTextLabel = new System.Windows.Forms.Label();
            this.m_VerticalLine = new System.Windows.Forms.PictureBox();
            this.m_NavigatePicture = new System.Windows.Forms.PictureBox();
            this.m_HelpButton = new CommonControls.Button.BitmapButton();
            this.m_HomeButton = new CommonControls.Button.BitmapButton();
            ((System.ComponentModel.ISupportInitialize)(this.m_VerticalLine)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_NavigatePicture)).BeginInit();
            this.SuspendLayout();
            // 
            // m_NavigateTextLabel
            // 
            resources.ApplyResources(this.m_NavigateTextLabel, "m_NavigateTextLabel");
            this.m_NavigateTextLabel.BackColor = System.Drawing.Color.Transparent;
            this.m_NavigateTextLabel.ForeColor = System.Drawing.Color.White;
            this.m_NavigateTextLabel.Name = "m_NavigateTextLabel";
            // 
            // m_VerticalLine
            // 
            this.m_VerticalLine.BackColor = System.Drawing.Color.Transparent;
            this.m_VerticalLine.Image = global::Inkjet.HeaderBar.Winform.Properties.Resources.HeadVerticalLine;
            resources.ApplyResources(this.m_VerticalLine, "m_VerticalLine");
            this.m_VerticalLine.Name = "m_VerticalLine";
            this.m_VerticalLine.TabStop = false;
            // 
            // m_NavigatePicture
            // 
            resources.ApplyResources(this.m_NavigatePicture, "m_NavigatePicture");
            this.m_NavigatePicture.BackColor = System.Drawing.Color.Transparent;
            this.m_NavigatePicture.Image = global::Inkjet.HeaderBar.Winform.Properties.Resources.Velneto;
            this.m_NavigatePicture.Name = "m_NavigatePicture";
            this.m_NavigatePicture.TabStop = false;
            // 
            // m_HelpButton
            // 
            resources.ApplyResources(this.m_HelpButton, "m_HelpButton");
            this.m_HelpButton.BackColor = System.Drawing.Color.Transparent;
            this.m_HelpButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.m_HelpButton.DisabledBitmap = null;
            this.m_HelpButton.DownBitmap = global::Inkjet.HeaderBar.Winform.Properties.Resources.HelpDown;
            this.m_HelpButton.HighlightBitmap = global::Inkjet.HeaderBar.Winform.Properties.Resources.HelpHighlighted;
            this.m_HelpButton.Name = "m_HelpButton";
            this.m_HelpButton.ShowTooltip = true;
            this.m_HelpButton.TabStop = false;
            this.m_HelpButton.UpBitmap = global::Inkjet.HeaderBar.Winform.Properties.Resources.Help;
            this.m_HelpButton.UseVisualStyleBackColor = false;
            this.m_HelpButton.Click += new System.EventHandler(this.m_HelpButton_Click);
            // 
            // m_HomeButton
            // 
            resources.ApplyResources(this.m_HomeButton, "m_HomeButton");
            this.m_HomeButton.BackColor = System.Drawing.Color.Transparent;
            this.m_HomeButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.m_HomeButton.DisabledBitmap = null;
            this.m_HomeButton.DownBitmap = global::Inkjet.HeaderBar.Winform.Properties.Resources.HomeDown;
            this.m_HomeButton.HighlightBitmap = global::Inkjet.HeaderBar.Winform.Properties.Resources.HomeHighlighted;
            this.m_HomeButton.Name = "m_HomeButton";
            this.m_HomeButton.ShowTooltip = true;
            this.m_HomeButton.TabStop = false;
            this.m_HomeButton.UpBitmap = global::Inkjet.HeaderBar.Winform.Properties.Resources.Home;
            this.m_HomeButton.UseVisualStyleBackColor = false;
            this.m_HomeButton.Click += new System.EventHandler(this.m_HomeButton_Click);
            // 
            // HeaderBarView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.m_VerticalLine);
            this.Controls.Add(this.m_NavigatePicture);
            this.Controls.Add(this.m_NavigateTextLabel);
            this.Controls.Add(this.m_HelpButton);
            this.Controls.Add(this.m_HomeButton);
            this.Name = "HeaderBarView";
            ((System.ComponentModel.ISupportInitialize)(this.m_VerticalLine)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_NavigatePicture)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #endregion

        #region Fields

        private BitmapButton m_HelpButton;
        private BitmapButton m_HomeButton;
        private System.Windows.Forms.PictureBox m_VerticalLine;
        private System.Windows.Forms.PictureBox m_NavigatePicture;
        private System.Windows.Forms.Label m_NavigateTextLabel;

        private HeaderBarPresentationModel m_HeaderBarViewModel;

        #endregion
    }
}
