/*
 * Collapsible side panel that hosts the send-to-Google-Docs panel and answers the manager's edit
 * login request. Expanding it refreshes the inner panel, runs SessionCheck on the shared manager,
 * which may show the login dialog through LoginNeededInEdit, then refreshes the panel again to
 * show the result.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Inkjet.Core;
using Inkjet.Utilities;

namespace Inkjet.GoogleDoc
{
    internal class GoogleDocsCollapsiblePanel : CommonControls.Panel.CollapsiblePanel
    {
        private SendToGoogleDocPanel m_SendToPanel;
        private GoogleDocManager m_GoogleDocManager = GoogleDocManager.Instance;

        public GoogleDocsCollapsiblePanel()
        {
            m_SendToPanel = new SendToGoogleDocPanel();
            m_SendToPanel.Dock = DockStyle.None;
            m_SendToPanel.Anchor = AnchorStyles.Top | AnchorStyles.Left;

            string googleDocs = Properties.Resources.UploadToGoogleDocs;
            Text = googleDocs;
            ForeColor = Color.FromArgb(unchecked((int)0x00B5B5B5));
            Font = new Font("Arial", 12F, FontStyle.Bold, GraphicsUnit.Pixel);
            Icon = Properties.Resources.SendToGoogleDocIcon;
            IconDisabled = Properties.Resources.SendToGoogleDocIconDisabled;
            Dock = DockStyle.None;
            Anchor = AnchorStyles.Top | AnchorStyles.Left;
            ContentPanelHeight = m_SendToPanel.Height;

            ContentPanel.AutoSize = true;
            ContentPanel.Controls.Add(m_SendToPanel);

            ExpandedChanged += m_CollapsiblePanel_ExpandedChanged;
            m_GoogleDocManager.LoginNeededInEdit += m_GoogleDocManager_LoginNeeded;
        }

        /// <summary>
        /// Unsubscribes from the singleton, which outlives this panel and would otherwise keep
        /// calling into a disposed control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (m_GoogleDocManager != null)
            {
                m_GoogleDocManager.LoginNeededInEdit -= m_GoogleDocManager_LoginNeeded;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Shows the login dialog at the inner panel's screen position; any result other than OK
        /// throws, which NewSession logs and reports as false, so SessionCheck and the pending
        /// upload stop.
        /// </summary>
        private void m_GoogleDocManager_LoginNeeded(object sender, EventArgs e)
        {
            using (GoogleDocLoginForm googleDocLoginForm = new GoogleDocLoginForm())
            {
                if (m_SendToPanel != null)
                {
                    googleDocLoginForm.Location = m_SendToPanel.PointToScreen(m_SendToPanel.Location);
                    googleDocLoginForm.StartPosition = FormStartPosition.Manual;
                }
                DialogResult dialogResult = Window.ShowDialog(googleDocLoginForm);
                if (DialogResult.OK != dialogResult)
                {
                    throw new Exception("Cancel login");
                }
                m_SendToPanel.UpdatePanel();
            }
        }

        private void m_CollapsiblePanel_ExpandedChanged(object sender, EventArgs e)
        {
            if (Expanded)
            {
                m_SendToPanel.UpdatePanel();
                // The wait cursor is set and the main form repainted before SessionCheck, which
                // can block on network calls.
                Cursor.Current = Cursors.WaitCursor;
                Control control = ServiceLocator.Current.GetService<Control>("MainForm");
                if (control != null)
                {
                    control.Refresh();
                }
                if (m_GoogleDocManager != null)
                {
                    m_GoogleDocManager.SessionCheck();
                    m_SendToPanel.UpdatePanel();
                }
            }
        }
    }
}
