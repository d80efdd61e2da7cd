namespace NetworkPrinterDiscovery
{
    partial class ConfirmDlg
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private global::System.Windows.Forms.Label label1;
        private global::System.Windows.Forms.Label label2;
        private global::CommonControls.Button.CustomButton m_Yes;
        private global::CommonControls.Button.CustomButton m_No;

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

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfirmDlg));
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.m_Yes = new CommonControls.Button.CustomButton();
            this.m_No = new CommonControls.Button.CustomButton();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            resources.ApplyResources(this.label1, "label1");
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.label1.Name = "label1";
            // 
            // label2
            // 
            this.label2.AccessibleDescription = null;
            this.label2.AccessibleName = null;
            resources.ApplyResources(this.label2, "label2");
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.label2.Name = "label2";
            // 
            // m_Yes
            // 
            this.m_Yes.AccessibleDescription = null;
            this.m_Yes.AccessibleName = null;
            resources.ApplyResources(this.m_Yes, "m_Yes");
            this.m_Yes.BackgroundImage = null;
            this.m_Yes.ButtonStyle = CommonControls.Button.ButtonStyle.Dark;
            this.m_Yes.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_Yes.Name = "m_Yes";
            this.m_Yes.UseVisualStyleBackColor = true;
            // 
            // m_No
            // 
            this.m_No.AccessibleDescription = null;
            this.m_No.AccessibleName = null;
            resources.ApplyResources(this.m_No, "m_No");
            this.m_No.BackgroundImage = null;
            this.m_No.ButtonStyle = CommonControls.Button.ButtonStyle.Dark;
            this.m_No.DialogResult = System.Windows.Forms.DialogResult.No;
            this.m_No.Name = "m_No";
            this.m_No.UseVisualStyleBackColor = true;
            // 
            // ConfirmDlg
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.FromArgb(43, 43, 43);
            this.BackgroundImage = null;
            this.CancelButton = this.m_No;
            this.Controls.Add(this.m_No);
            this.Controls.Add(this.m_Yes);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Font = null;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = null;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConfirmDlg";
            this.ShowInTaskbar = false;
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
