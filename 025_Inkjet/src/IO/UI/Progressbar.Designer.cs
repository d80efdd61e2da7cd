namespace Inkjet.IO.UI
{
    partial class ProgressBar
    {
        private System.ComponentModel.IContainer components = null;
        private CommonControls.Button.CustomButton bt_cancel;
        private System.Windows.Forms.Label lb_saving;
        private CommonControls.ProgressBar.CustomProgressBar pb_bar;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProgressBar));
            this.lb_saving = new System.Windows.Forms.Label();
            this.bt_cancel = new CommonControls.Button.CustomButton();
            this.pb_bar = new CommonControls.ProgressBar.CustomProgressBar();
            this.SuspendLayout();
            // 
            // lb_saving
            // 
            this.lb_saving.AccessibleDescription = null;
            this.lb_saving.AccessibleName = null;
            resources.ApplyResources(this.lb_saving, "lb_saving");
            this.lb_saving.BackColor = System.Drawing.Color.Transparent;
            this.lb_saving.ForeColor = System.Drawing.Color.FromArgb(198, 196, 196);
            this.lb_saving.Name = "lb_saving";
            // 
            // bt_cancel
            // 
            this.bt_cancel.AccessibleDescription = null;
            this.bt_cancel.AccessibleName = null;
            resources.ApplyResources(this.bt_cancel, "bt_cancel");
            this.bt_cancel.BackgroundImage = null;
            this.bt_cancel.ButtonStyle = CommonControls.Button.ButtonStyle.Black;
            this.bt_cancel.Name = "bt_cancel";
            this.bt_cancel.UseVisualStyleBackColor = true;
            this.bt_cancel.Click += new System.EventHandler(this.bt_cancel_Click);
            // 
            // pb_bar
            // 
            this.pb_bar.AccessibleDescription = null;
            this.pb_bar.AccessibleName = null;
            resources.ApplyResources(this.pb_bar, "pb_bar");
            this.pb_bar.BackgroundDrawMethod = CommonControls.ProgressBar.DrawMethod.Stretch;
            this.pb_bar.BackgroundImage = null;
            this.pb_bar.BackgroundLeadingSize = 0;
            this.pb_bar.BackgroundTrailingSize = 0;
            this.pb_bar.Font = null;
            this.pb_bar.ForeColor = System.Drawing.SystemColors.ControlText;
            this.pb_bar.ForegroundDrawMethod = CommonControls.ProgressBar.DrawMethod.Tile;
            this.pb_bar.ForegroundLeadingSize = 0;
            this.pb_bar.ForegroundTrailingSize = 0;
            this.pb_bar.Marquee = CommonControls.ProgressBar.MarqueeStyle.Continuous;
            this.pb_bar.MarqueeWidth = 10;
            this.pb_bar.Maximum = 100;
            this.pb_bar.Minimum = 0;
            this.pb_bar.Name = "pb_bar";
            this.pb_bar.OverlayDrawMethod = CommonControls.ProgressBar.DrawMethod.Tile;
            this.pb_bar.OverlayLeadingSize = 4;
            this.pb_bar.OverlayTrailingSize = 4;
            this.pb_bar.Type = CommonControls.ProgressBar.BarType.Progress;
            this.pb_bar.Value = 0;
            // 
            // ProgressBar
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.FromArgb(43, 43, 43);
            this.BackgroundImage = null;
            this.Controls.Add(this.pb_bar);
            this.Controls.Add(this.bt_cancel);
            this.Controls.Add(this.lb_saving);
            this.Font = null;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = null;
            this.ShowInTaskbar = false;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProgressBar";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ProgressBar_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }

    partial class CancelForm
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lb_text;
        private CommonControls.Button.CustomButton bt_ok;
        private CommonControls.Button.CustomButton bt_cancel;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CancelForm));
            this.lb_text = new System.Windows.Forms.Label();
            this.bt_ok = new CommonControls.Button.CustomButton();
            this.bt_cancel = new CommonControls.Button.CustomButton();
            this.SuspendLayout();
            // 
            // lb_text
            // 
            this.lb_text.AccessibleDescription = null;
            this.lb_text.AccessibleName = null;
            resources.ApplyResources(this.lb_text, "lb_text");
            this.lb_text.BackColor = System.Drawing.Color.Transparent;
            this.lb_text.ForeColor = System.Drawing.Color.FromArgb(198, 196, 196);
            this.lb_text.Name = "lb_text";
            // 
            // bt_ok
            // 
            this.bt_ok.AccessibleDescription = null;
            this.bt_ok.AccessibleName = null;
            resources.ApplyResources(this.bt_ok, "bt_ok");
            this.bt_ok.BackgroundImage = null;
            this.bt_ok.ButtonStyle = CommonControls.Button.ButtonStyle.Black;
            this.bt_ok.Name = "bt_ok";
            this.bt_ok.UseVisualStyleBackColor = true;
            this.bt_ok.Click += new System.EventHandler(this.bt_ok_Click);
            // 
            // bt_cancel
            // 
            this.bt_cancel.AccessibleDescription = null;
            this.bt_cancel.AccessibleName = null;
            resources.ApplyResources(this.bt_cancel, "bt_cancel");
            this.bt_cancel.BackgroundImage = null;
            this.bt_cancel.ButtonStyle = CommonControls.Button.ButtonStyle.Black;
            this.bt_cancel.Name = "bt_cancel";
            this.bt_cancel.UseVisualStyleBackColor = true;
            this.bt_cancel.Click += new System.EventHandler(this.bt_cancel_Click);
            // 
            // CancelForm
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.FromArgb(43, 43, 43);
            this.BackgroundImage = null;
            this.Controls.Add(this.bt_cancel);
            this.Controls.Add(this.bt_ok);
            this.Controls.Add(this.lb_text);
            this.Font = null;
            this.ForeColor = System.Drawing.Color.FromArgb(212, 212, 212);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = null;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CancelForm";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CancelForm_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
