namespace CommonControls.PrintLayout
{
    partial class DocumentViewer
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.m_SplitContainer = new System.Windows.Forms.SplitContainer();
            this.m_BorderPanel = new System.Windows.Forms.Panel();
            this.m_PageViewer = new CommonControls.PrintLayout.PageViewer();
            this.m_PageMarkPanel = new System.Windows.Forms.Panel();
            this.m_PageMarkLabel = new System.Windows.Forms.Label();
            this.m_PreviousPageButton = new CommonControls.Button.BitmapButton();
            this.m_NextPageButton = new CommonControls.Button.BitmapButton();
            this.m_SplitContainer.Panel1.SuspendLayout();
            this.m_SplitContainer.Panel2.SuspendLayout();
            this.m_SplitContainer.SuspendLayout();
            this.m_BorderPanel.SuspendLayout();
            this.m_PageMarkPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_SplitContainer
            // 
            this.m_SplitContainer.BackColor = System.Drawing.Color.Transparent;
            this.m_SplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_SplitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.m_SplitContainer.IsSplitterFixed = true;
            this.m_SplitContainer.Location = new System.Drawing.Point(0, 0);
            this.m_SplitContainer.Name = "m_SplitContainer";
            this.m_SplitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // m_SplitContainer.Panel1
            // 
            this.m_SplitContainer.Panel1.BackColor = System.Drawing.Color.Transparent;
            this.m_SplitContainer.Panel1.Controls.Add(this.m_BorderPanel);
            // 
            // m_SplitContainer.Panel2
            // 
            this.m_SplitContainer.Panel2.BackColor = System.Drawing.Color.Transparent;
            this.m_SplitContainer.Panel2.Controls.Add(this.m_PageMarkPanel);
            this.m_SplitContainer.Size = new System.Drawing.Size(417, 290);
            this.m_SplitContainer.SplitterDistance = 261;
            this.m_SplitContainer.TabIndex = 0;
            // 
            // m_BorderPanel
            // 
            this.m_BorderPanel.BackColor = System.Drawing.Color.Transparent;
            this.m_BorderPanel.Controls.Add(this.m_PageViewer);
            this.m_BorderPanel.Location = new System.Drawing.Point(46, 18);
            this.m_BorderPanel.Name = "m_BorderPanel";
            this.m_BorderPanel.Size = new System.Drawing.Size(316, 226);
            this.m_BorderPanel.TabIndex = 1;
            // 
            // m_PageViewer
            // 
            this.m_PageViewer.AccessibleName = "print preview";
            this.m_PageViewer.AccessibleRole = System.Windows.Forms.AccessibleRole.Window;
            this.m_PageViewer.BackColor = System.Drawing.Color.Transparent;
            this.m_PageViewer.Location = new System.Drawing.Point(44, 41);
            this.m_PageViewer.Name = "m_PageViewer";
            this.m_PageViewer.Size = new System.Drawing.Size(205, 107);
            this.m_PageViewer.TabIndex = 0;
            // 
            // m_PageMarkPanel
            // 
            this.m_PageMarkPanel.Controls.Add(this.m_PageMarkLabel);
            this.m_PageMarkPanel.Controls.Add(this.m_PreviousPageButton);
            this.m_PageMarkPanel.Controls.Add(this.m_NextPageButton);
            this.m_PageMarkPanel.Location = new System.Drawing.Point(108, 3);
            this.m_PageMarkPanel.Name = "m_PageMarkPanel";
            this.m_PageMarkPanel.Size = new System.Drawing.Size(200, 26);
            this.m_PageMarkPanel.TabIndex = 50;
            // 
            // m_PageMarkLabel
            // 
            this.m_PageMarkLabel.BackColor = System.Drawing.Color.Transparent;
            this.m_PageMarkLabel.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.m_PageMarkLabel.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.m_PageMarkLabel.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_PageMarkLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_PageMarkLabel.Location = new System.Drawing.Point(29, 4);
            this.m_PageMarkLabel.Name = "m_PageMarkLabel";
            this.m_PageMarkLabel.Size = new System.Drawing.Size(143, 18);
            this.m_PageMarkLabel.TabIndex = 47;
            this.m_PageMarkLabel.Text = "Page 1 of 1";
            this.m_PageMarkLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // m_PreviousPageButton
            // 
            this.m_PreviousPageButton.BackColor = System.Drawing.Color.Transparent;
            this.m_PreviousPageButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.m_PreviousPageButton.DisabledBitmap = CommonControls.Properties.Resources.PreviousPageDisabled;
            this.m_PreviousPageButton.DownBitmap = null;
            this.m_PreviousPageButton.Font = new System.Drawing.Font("Arial", 10F);
            this.m_PreviousPageButton.ForeColorDisabled = System.Drawing.Color.Black;
            this.m_PreviousPageButton.ForeColorDown = System.Drawing.Color.Black;
            this.m_PreviousPageButton.ForeColorHover = System.Drawing.Color.Black;
            this.m_PreviousPageButton.HighlightBitmap = null;
            this.m_PreviousPageButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_PreviousPageButton.Location = new System.Drawing.Point(2, 3);
            this.m_PreviousPageButton.Name = "m_PreviousPageButton";
            this.m_PreviousPageButton.ShowFocusRectangle = true;
            this.m_PreviousPageButton.ShowTooltip = true;
            this.m_PreviousPageButton.Size = new System.Drawing.Size(21, 20);
            this.m_PreviousPageButton.TabIndex = 48;
            this.m_PreviousPageButton.TabStop = false;
            this.m_PreviousPageButton.TooltipText = "Previous Page";
            this.m_PreviousPageButton.UpBitmap = CommonControls.Properties.Resources.PreviousPage;
            this.m_PreviousPageButton.UseVisualStyleBackColor = false;
            this.m_PreviousPageButton.Click += new System.EventHandler(this.m_PreviousPageButton_Click);
            // 
            // m_NextPageButton
            // 
            this.m_NextPageButton.BackColor = System.Drawing.Color.Transparent;
            this.m_NextPageButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.m_NextPageButton.DisabledBitmap = CommonControls.Properties.Resources.NextPageDisabled;
            this.m_NextPageButton.DownBitmap = null;
            this.m_NextPageButton.Font = new System.Drawing.Font("Arial", 10F);
            this.m_NextPageButton.ForeColorDisabled = System.Drawing.Color.Black;
            this.m_NextPageButton.ForeColorDown = System.Drawing.Color.Black;
            this.m_NextPageButton.ForeColorHover = System.Drawing.Color.Black;
            this.m_NextPageButton.HighlightBitmap = null;
            this.m_NextPageButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_NextPageButton.Location = new System.Drawing.Point(172, 3);
            this.m_NextPageButton.Name = "m_NextPageButton";
            this.m_NextPageButton.ShowFocusRectangle = true;
            this.m_NextPageButton.ShowTooltip = true;
            this.m_NextPageButton.Size = new System.Drawing.Size(21, 20);
            this.m_NextPageButton.TabIndex = 49;
            this.m_NextPageButton.TabStop = false;
            this.m_NextPageButton.TooltipText = "Next Page";
            this.m_NextPageButton.UpBitmap = CommonControls.Properties.Resources.NextPage;
            this.m_NextPageButton.UseVisualStyleBackColor = false;
            this.m_NextPageButton.Click += new System.EventHandler(this.m_NextPageButton_Click);
            // 
            // DocumentViewer
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.m_SplitContainer);
            this.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.Name = "DocumentViewer";
            this.Size = new System.Drawing.Size(417, 290);
            this.Load += new System.EventHandler(this.DocumentViewer_Load);
            this.m_SplitContainer.Panel1.ResumeLayout(false);
            this.m_SplitContainer.Panel2.ResumeLayout(false);
            this.m_SplitContainer.ResumeLayout(false);
            this.m_BorderPanel.ResumeLayout(false);
            this.m_PageMarkPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.SplitContainer m_SplitContainer;
        private System.Windows.Forms.Label m_PageMarkLabel;
        private CommonControls.Button.BitmapButton m_NextPageButton;
        private CommonControls.Button.BitmapButton m_PreviousPageButton;
        private CommonControls.PrintLayout.PageViewer m_PageViewer;
        private System.Windows.Forms.Panel m_PageMarkPanel;
        private System.Windows.Forms.Panel m_BorderPanel;
    }
}
