using System;
using System.Drawing;
using System.Windows.Forms;
using Facebook;

namespace Inkjet.Facebook
{
    /// <summary>
    /// Sign-in dialog for the Facebook application; FacebookOAuthResult holds the outcome once the
    /// dialog closes (null when the user cancelled).
    /// </summary>
    public class FacebookLoginDialog : Form
    {
        private readonly string m_AppId;
        private readonly string[] m_ExtendedPermissions;
        private readonly TextBox m_AccountTextBox;
        private readonly Label m_ErrorLabel;

        public FacebookLoginDialog(string appId, string[] extendedPermissions, bool logout)
        {
            m_AppId = appId;
            m_ExtendedPermissions = extendedPermissions;

            Text = "Facebook";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;
            ClientSize = new Size(320, 115);

            var accountLabel = new Label { Text = "Email or phone:", Location = new Point(12, 15), AutoSize = true };
            m_AccountTextBox = new TextBox { Location = new Point(12, 35), Width = 296 };
            m_ErrorLabel = new Label { Location = new Point(12, 58), Size = new Size(296, 14), ForeColor = Color.Red };
            var loginButton = new Button { Text = "Log In", Location = new Point(152, 80) };
            // Cancel closes the dialog through its DialogResult alone. FacebookOAuthResult then
            // keeps what the last Log In attempt left, or null if there was none.
            var cancelButton = new Button { Text = "Cancel", Location = new Point(233, 80), DialogResult = DialogResult.Cancel };
            loginButton.Click += OnLoginClick;
            Controls.AddRange(new Control[] { accountLabel, m_AccountTextBox, m_ErrorLabel, loginButton, cancelButton });
            // Enter signs in and Esc cancels.
            AcceptButton = loginButton;
            CancelButton = cancelButton;
        }

        public FacebookOAuthResult FacebookOAuthResult { get; private set; }

        private void OnLoginClick(object sender, EventArgs e)
        {
            // A new client is made for each attempt, so each click replaces the previous result.
            var oauthClient = new FacebookOAuthClient { AppId = m_AppId };
            FacebookOAuthResult = oauthClient.Login(m_AccountTextBox.Text.Trim(), m_ExtendedPermissions);
            // As the sign-in page does, a refused sign-in is shown and the dialog stays open.
            if (FacebookOAuthResult.IsSuccess)
                DialogResult = DialogResult.OK;
            else
                m_ErrorLabel.Text = FacebookOAuthResult.ErrorDescription;
        }
    }
}
