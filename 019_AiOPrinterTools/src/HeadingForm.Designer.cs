namespace AiOPrinterTools
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using Inkjet.Windows;

    using Properties;

    partial class HeadingForm
    {
        /// <summary> Required designer variable.</summary>
        private System.ComponentModel.IContainer components = null;
        private CommonControls.Button.BitmapButton m_HelpButton;
        private Label m_NavigateTextLabel;
        private PictureBox m_NavigatePicture;
        private PictureBox m_VerticalLine;

        private static readonly System.Drawing.Point HomeNavigateTextLocation = new Point(127, 23);
        private static readonly System.Drawing.Point WorkflowNavigateTextLocation = new Point(127, 23);

        private static readonly System.Drawing.Point HomeNavigatePictureLocation = new Point(28, 21);
        private static readonly System.Drawing.Point WorkflowNavigatePictureLocation = new Point(28, 21);

        private static readonly System.Drawing.Size HomeNavigatePictureSize = new Size(82,22);
        private static readonly System.Drawing.Size WorkflowNavigatePictureSize = new Size(82, 22);

        /// <summary> Clean up any resources being used.</summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing && (components != null) ) components.Dispose();
            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HeadingForm));
            this.m_NavigateTextLabel = new System.Windows.Forms.Label();
            this.m_NavigatePicture = new System.Windows.Forms.PictureBox();
            this.m_VerticalLine = new System.Windows.Forms.PictureBox();
            this.m_HelpButton = new CommonControls.Button.BitmapButton();
            ((System.ComponentModel.ISupportInitialize)(this.m_NavigatePicture)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_VerticalLine)).BeginInit();
            this.SuspendLayout();
            resources.ApplyResources(this.m_NavigateTextLabel, "m_NavigateTextLabel");
            this.m_NavigateTextLabel.BackColor = System.Drawing.Color.Transparent;
            this.m_NavigateTextLabel.ForeColor = System.Drawing.Color.White;
            this.m_NavigateTextLabel.Name = "m_NavigateTextLabel";
            resources.ApplyResources(this.m_NavigatePicture, "m_NavigatePicture");
            this.m_NavigatePicture.BackColor = System.Drawing.Color.Transparent;
            this.m_NavigatePicture.Image = global::AiOPrinterTools.Properties.Resources.Velneto;
            this.m_NavigatePicture.Name = "m_NavigatePicture";
            this.m_NavigatePicture.TabStop = false;
            this.m_VerticalLine.BackColor = System.Drawing.Color.Transparent;
            this.m_VerticalLine.Image = global::AiOPrinterTools.Properties.Resources.HeadVerticalLine;
            resources.ApplyResources(this.m_VerticalLine, "m_VerticalLine");
            this.m_VerticalLine.Name = "m_VerticalLine";
            this.m_VerticalLine.TabStop = false;
            resources.ApplyResources(this.m_HelpButton, "m_HelpButton");
            this.m_HelpButton.BackColor = System.Drawing.Color.Transparent;
            this.m_HelpButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.m_HelpButton.DisabledBitmap = null;
            this.m_HelpButton.DownBitmap = global::AiOPrinterTools.Properties.Resources.HelpHighlighted;
            this.m_HelpButton.HighlightBitmap = global::AiOPrinterTools.Properties.Resources.HelpHighlighted;
            this.m_HelpButton.Name = "m_HelpButton";
            this.m_HelpButton.ShowTooltip = true;
            this.m_HelpButton.TabStop = false;
            this.m_HelpButton.UpBitmap = global::AiOPrinterTools.Properties.Resources.Help;
            this.m_HelpButton.UseVisualStyleBackColor = false;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.m_VerticalLine);
            this.Controls.Add(this.m_NavigatePicture);
            this.Controls.Add(this.m_NavigateTextLabel);
            this.Controls.Add(this.m_HelpButton);
            this.Name = "HeadingForm";
            ((System.ComponentModel.ISupportInitialize)(this.m_NavigatePicture)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_VerticalLine)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        private static readonly Font HomeNavigateTextFont     = new Font("Arial", 19.25f, GraphicsUnit.Pixel);
        private static readonly Font WorkflowNavigateTextFont = new Font("Arial", 19.25f, GraphicsUnit.Pixel);
    } // class HeadingForm

} // namespace AiOPrinterTools
