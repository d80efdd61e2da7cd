namespace Inkjet.Flickr
{
    partial class WebBrowserForm
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            m_WebBrowser = new System.Windows.Forms.WebBrowser();
            SuspendLayout();
            // 
            // m_WebBrowser
            // 
            m_WebBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            m_WebBrowser.Location = new System.Drawing.Point(0, 0);
            m_WebBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            m_WebBrowser.Name = "m_WebBrowser";
            m_WebBrowser.Size = new System.Drawing.Size(794, 568);
            m_WebBrowser.TabIndex = 0;
            m_WebBrowser.Navigated += m_WebBrowser_Navigated;
            // 
            // WebBrowserForm
            // 
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            ClientSize = new System.Drawing.Size(794, 568);
            Controls.Add(m_WebBrowser);
            Font = new System.Drawing.Font("Arial", 9f);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "WebBrowserForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.WebBrowser m_WebBrowser;
    }
}
