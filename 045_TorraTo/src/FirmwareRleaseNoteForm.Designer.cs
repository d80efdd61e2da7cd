namespace TorraTo
{
    partial class FirmwareRleaseNoteForm
    {
        /// <summary>
        /// Vairable that required by Windows Form Designer
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.RichTextBox richTextBox1;
        private CommonControls.Button.CustomButton customButtonCancel;
        private CommonControls.Button.CustomButton customButtonNext;
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// Clean all resourcese be in use
        /// </summary>
        /// <param name="disposing"></param>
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
        /// Require method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FirmwareRleaseNoteForm));
            this.richTextBox1 = new System.Windows.Forms.RichTextBox();
            this.customButtonCancel = new CommonControls.Button.CustomButton();
            this.customButtonNext = new CommonControls.Button.CustomButton();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // richTextBox1
            // 
            resources.ApplyResources(this.richTextBox1, "richTextBox1");
            this.richTextBox1.Name = "richTextBox1";
            // 
            // customButtonCancel
            // 
            resources.ApplyResources(this.customButtonCancel, "customButtonCancel");
            this.customButtonCancel.Name = "customButtonCancel";
            this.customButtonCancel.UseVisualStyleBackColor = true;
            this.customButtonCancel.Click += new System.EventHandler(this.customButtonCancel_Click);
            // 
            // customButtonNext
            // 
            resources.ApplyResources(this.customButtonNext, "customButtonNext");
            this.customButtonNext.Name = "customButtonNext";
            this.customButtonNext.UseVisualStyleBackColor = true;
            this.customButtonNext.Click += new System.EventHandler(this.customButtonNext_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.label1.Name = "label1";
            // 
            // FirmwareRleaseNoteForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Black;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.customButtonNext);
            this.Controls.Add(this.customButtonCancel);
            this.Controls.Add(this.richTextBox1);
            this.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FirmwareRleaseNoteForm";
            this.ResumeLayout(false);
        }
        #endregion
    }
}
