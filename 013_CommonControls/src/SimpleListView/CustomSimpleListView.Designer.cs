namespace CommonControls.SimpleListView
{
    partial class CustomSimpleListView
    {
        /// <summary>
        /// 必需的设计器变量
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源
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

        #region 组件设计器生成的代码

        private void InitializeComponent()
        {
            this.m_StandardHScrollBar = new System.Windows.Forms.HScrollBar();
            this.m_BlackHScrollBar = new CommonControls.Scroll.HScrollBar();
            this.m_StandardVScrollBar = new System.Windows.Forms.VScrollBar();
            this.m_BlackVScrollBar = new CommonControls.Scroll.VScrollBar();
            this.SuspendLayout();
            // 
            // m_StandardHScrollBar
            // 
            this.m_StandardHScrollBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_StandardHScrollBar.Location = new System.Drawing.Point(0, 283);
            this.m_StandardHScrollBar.Name = "m_StandardHScrollBar";
            this.m_StandardHScrollBar.Size = new System.Drawing.Size(300, 17);
            this.m_StandardHScrollBar.TabIndex = 0;
            this.m_StandardHScrollBar.Visible = false;
            // 
            // m_BlackHScrollBar
            // 
            this.m_BlackHScrollBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_BlackHScrollBar.Location = new System.Drawing.Point(0, 293);
            this.m_BlackHScrollBar.Name = "m_BlackHScrollBar";
            this.m_BlackHScrollBar.Size = new System.Drawing.Size(300, 7);
            this.m_BlackHScrollBar.TabIndex = 0;
            this.m_BlackHScrollBar.Visible = false;
            // 
            // m_StandardVScrollBar
            // 
            this.m_StandardVScrollBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_StandardVScrollBar.Location = new System.Drawing.Point(283, 0);
            this.m_StandardVScrollBar.Name = "m_StandardVScrollBar";
            this.m_StandardVScrollBar.Size = new System.Drawing.Size(17, 283);
            this.m_StandardVScrollBar.TabIndex = 1;
            this.m_StandardVScrollBar.Visible = false;
            // 
            // m_BlackVScrollBar
            // 
            this.m_BlackVScrollBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_BlackVScrollBar.Location = new System.Drawing.Point(293, 0);
            this.m_BlackVScrollBar.Name = "m_BlackVScrollBar";
            this.m_BlackVScrollBar.Size = new System.Drawing.Size(7, 293);
            this.m_BlackVScrollBar.TabIndex = 1;
            this.m_BlackVScrollBar.Visible = false;
            // 
            // CustomSimpleListView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "CustomSimpleListView";
            this.Size = new System.Drawing.Size(300, 300);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.HScrollBar m_StandardHScrollBar;
        private System.Windows.Forms.VScrollBar m_StandardVScrollBar;
        private CommonControls.Scroll.HScrollBar m_BlackHScrollBar;
        private CommonControls.Scroll.VScrollBar m_BlackVScrollBar;
    }
}
