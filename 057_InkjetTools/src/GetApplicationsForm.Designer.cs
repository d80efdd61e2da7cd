namespace Inkjet.Tools
{
    partial class GetApplicationsForm
    {
        /// <summary>
        /// Designer variable used to keep track of non-visual components.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Disposing resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Initialize the form's controls.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GetApplicationsForm));
            this.m_ProgramsTreeView = new CommonControls.List.TreeList();
            this.m_BrowseButton = new CommonControls.Button.CustomButton();
            this.m_AddButton = new CommonControls.Button.CustomButton();
            this.m_RemoveButton = new CommonControls.Button.CustomButton();
            this.m_OKButton = new CommonControls.Button.CustomButton();
            this.m_CancelButton = new CommonControls.Button.CustomButton();
            this.m_MoveDownButton = new CommonControls.Button.BitmapButton();
            this.m_MoveUpButton = new CommonControls.Button.BitmapButton();
            this.customGroupBox1 = new CommonControls.GroupBox.CustomGroupBox();
            this.m_SelectedProgramsListView = new CommonControls.ListBox.CustomListBox();
            this.customGroupBox2 = new CommonControls.GroupBox.CustomGroupBox();
            this.m_MainLabel = new System.Windows.Forms.Label();
            this.customGroupBox1.SuspendLayout();
            this.customGroupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_ProgramsTreeView
            // 
            resources.ApplyResources(this.m_ProgramsTreeView, "m_ProgramsTreeView");
            this.m_ProgramsTreeView.BackColor = System.Drawing.Color.FromArgb(43, 43, 43);
            this.m_ProgramsTreeView.EnableDeselection = true;
            this.m_ProgramsTreeView.EnableKeyboardNavigation = true;
            this.m_ProgramsTreeView.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_ProgramsTreeView.Name = "m_ProgramsTreeView";
            this.m_ProgramsTreeView.SelectedTextColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_ProgramsTreeView.TabStop = false;
            this.m_ProgramsTreeView.SelectedNodeChanged += new System.EventHandler(this.m_ProgramsTreeView_SelectedNodeChanged);
            // 
            // m_BrowseButton
            // 
            this.m_BrowseButton.ButtonStyle = CommonControls.Button.ButtonStyle.Dark;
            resources.ApplyResources(this.m_BrowseButton, "m_BrowseButton");
            this.m_BrowseButton.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_BrowseButton.Name = "m_BrowseButton";
            this.m_BrowseButton.UseVisualStyleBackColor = true;
            this.m_BrowseButton.Click += new System.EventHandler(this.m_BrowseButton_Click);
            // 
            // m_AddButton
            // 
            resources.ApplyResources(this.m_AddButton, "m_AddButton");
            this.m_AddButton.ForeColor = System.Drawing.Color.Black;
            this.m_AddButton.Name = "m_AddButton";
            this.m_AddButton.UseVisualStyleBackColor = true;
            this.m_AddButton.Click += new System.EventHandler(this.m_AddButton_Click);
            // 
            // m_RemoveButton
            // 
            resources.ApplyResources(this.m_RemoveButton, "m_RemoveButton");
            this.m_RemoveButton.ForeColor = System.Drawing.Color.Black;
            this.m_RemoveButton.Name = "m_RemoveButton";
            this.m_RemoveButton.UseVisualStyleBackColor = true;
            this.m_RemoveButton.Click += new System.EventHandler(this.m_RemoveButton_Click);
            // 
            // m_OKButton
            // 
            this.m_OKButton.ButtonStyle = CommonControls.Button.ButtonStyle.Dark;
            resources.ApplyResources(this.m_OKButton, "m_OKButton");
            this.m_OKButton.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_OKButton.Name = "m_OKButton";
            this.m_OKButton.UseVisualStyleBackColor = true;
            this.m_OKButton.Click += new System.EventHandler(this.m_OKButton_Click);
            // 
            // m_CancelButton
            // 
            this.m_CancelButton.ButtonStyle = CommonControls.Button.ButtonStyle.Dark;
            this.m_CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.m_CancelButton, "m_CancelButton");
            this.m_CancelButton.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_CancelButton.Name = "m_CancelButton";
            this.m_CancelButton.UseVisualStyleBackColor = true;
            this.m_CancelButton.Click += new System.EventHandler(this.m_CancelButton_Click);
            // 
            // m_MoveDownButton
            // 
            this.m_MoveDownButton.DisabledBitmap = Properties.Resources.MoveDownGray;
            this.m_MoveDownButton.DownBitmap = Properties.Resources.MoveDownGray;
            resources.ApplyResources(this.m_MoveDownButton, "m_MoveDownButton");
            this.m_MoveDownButton.HighlightBitmap = null;
            this.m_MoveDownButton.Name = "m_MoveDownButton";
            this.m_MoveDownButton.ShowTooltip = true;
            this.m_MoveDownButton.TabStop = false;
            this.m_MoveDownButton.UpBitmap = Properties.Resources.MoveDown;
            this.m_MoveDownButton.UseVisualStyleBackColor = true;
            this.m_MoveDownButton.Click += new System.EventHandler(this.m_MoveDownButton_Click);
            // 
            // m_MoveUpButton
            // 
            this.m_MoveUpButton.DisabledBitmap = Properties.Resources.MoveUpGray;
            this.m_MoveUpButton.DownBitmap = Properties.Resources.MoveUpGray;
            resources.ApplyResources(this.m_MoveUpButton, "m_MoveUpButton");
            this.m_MoveUpButton.HighlightBitmap = null;
            this.m_MoveUpButton.Name = "m_MoveUpButton";
            this.m_MoveUpButton.ShowTooltip = true;
            this.m_MoveUpButton.TabStop = false;
            this.m_MoveUpButton.UpBitmap = Properties.Resources.MoveUp;
            this.m_MoveUpButton.UseVisualStyleBackColor = true;
            this.m_MoveUpButton.Click += new System.EventHandler(this.m_MoveUpButton_Click);
            // 
            // customGroupBox1
            // 
            this.customGroupBox1.Controls.Add(this.m_SelectedProgramsListView);
            resources.ApplyResources(this.customGroupBox1, "customGroupBox1");
            this.customGroupBox1.Name = "customGroupBox1";
            // 
            // m_SelectedProgramsListView
            // 
            resources.ApplyResources(this.m_SelectedProgramsListView, "m_SelectedProgramsListView");
            this.m_SelectedProgramsListView.BackColor = System.Drawing.Color.FromArgb(43, 43, 43);
            this.m_SelectedProgramsListView.ForeColor = System.Drawing.Color.FromArgb(186, 189, 189);
            this.m_SelectedProgramsListView.MultiSelect = true;
            this.m_SelectedProgramsListView.Name = "m_SelectedProgramsListView";
            this.m_SelectedProgramsListView.TextStartPoint = new System.Drawing.Point(10, 2);
            this.m_SelectedProgramsListView.TopItem = null;
            this.m_SelectedProgramsListView.DoubleClick += new System.EventHandler(this.m_SelectedProgramsListView_DoubleClick);
            // 
            // customGroupBox2
            // 
            this.customGroupBox2.Controls.Add(this.m_ProgramsTreeView);
            resources.ApplyResources(this.customGroupBox2, "customGroupBox2");
            this.customGroupBox2.Name = "customGroupBox2";
            // 
            // m_MainLabel
            // 
            resources.ApplyResources(this.m_MainLabel, "m_MainLabel");
            this.m_MainLabel.Name = "m_MainLabel";
            // 
            // GetApplicationsForm
            // 
            this.AcceptButton = this.m_OKButton;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(43, 43, 43);
            this.CancelButton = this.m_CancelButton;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.m_MainLabel);
            this.Controls.Add(this.customGroupBox2);
            this.Controls.Add(this.customGroupBox1);
            this.Controls.Add(this.m_MoveDownButton);
            this.Controls.Add(this.m_MoveUpButton);
            this.Controls.Add(this.m_CancelButton);
            this.Controls.Add(this.m_OKButton);
            this.Controls.Add(this.m_RemoveButton);
            this.Controls.Add(this.m_AddButton);
            this.Controls.Add(this.m_BrowseButton);
            this.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GetApplicationsForm";
            this.ShowInTaskbar = false;
            this.customGroupBox1.ResumeLayout(false);
            this.customGroupBox2.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private CommonControls.List.TreeList m_ProgramsTreeView;
        private CommonControls.Button.CustomButton m_BrowseButton;
        private CommonControls.Button.CustomButton m_AddButton;
        private CommonControls.Button.CustomButton m_RemoveButton;
        private CommonControls.Button.CustomButton m_OKButton;
        private CommonControls.Button.CustomButton m_CancelButton;
        private CommonControls.Button.BitmapButton m_MoveUpButton;
        private CommonControls.Button.BitmapButton m_MoveDownButton;
        private CommonControls.GroupBox.CustomGroupBox customGroupBox1;
        private CommonControls.ListBox.CustomListBox m_SelectedProgramsListView;
        private CommonControls.GroupBox.CustomGroupBox customGroupBox2;
        private System.Windows.Forms.Label m_MainLabel;
    }
}
