using System;
using System.Windows.Forms;
using System.Drawing;
using CommonControls.TextBox;
using CommonControls.Button;
using Inkjet.Tools.Properties;
using CommonControls.Forms;

namespace Inkjet.Tools
{
    [System.ComponentModel.DesignerCategory("form")]
    public partial class ApplicationForm : CommonControls.Forms.BlackFadeForm
    {
        string m_OriginalNickName;
        private const int MaxNickNameLength = 32;

        public ApplicationForm(string TitleBarText, string ApplicationName, string Nickname)
        {
            this.InitializeComponent();
            this.Text = TitleBarText;
            this.m_NickNameTextBox.Text = Nickname;
            this.m_AppNameLabel.Text = ApplicationName;
            // Kept untrimmed so OK can tell whether the user changed the nickname.
            m_OriginalNickName = Nickname;

            // Load icon.
            this.Icon = CommonControls.Properties.Resources.AiO;
        }

        #region Event Handlers

        private void m_CancelButton_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void m_OkButton_Click(object sender, EventArgs e)
        {
            string currentNickname = this.m_NickNameTextBox.Text.TrimStart().TrimEnd();

            // An unchanged nickname is accepted even when it is longer than MaxNickNameLength. A
            // changed one closes the dialog only at 32 characters or fewer, so a new 33-character
            // nickname shows the warning and leaves the dialog open.
            if (String.Equals(m_OriginalNickName, currentNickname) || currentNickname.Length <= MaxNickNameLength)
            {
                this.DialogResult = DialogResult.OK;
                this.Close();

            }
            else if (currentNickname.Length > MaxNickNameLength)
            {
                MessageForm.Show(Resources.NickNameMaxCharacters, Resources.HomeCenterWarning, MessageBoxButtons.OK);
            }
           
        }

        private void m_NickNameTextBox_TextChanged(object sender, EventArgs e)
        {
            // Do not allow empty nicknames.
            if (this.m_NickNameTextBox.Text.Trim().Length > 0)
            {
                m_OkButton.Enabled = true;
            }
            else
            {
                m_OkButton.Enabled = false;
            }
        }

        private void m_NickNameTextBox_KeyDown(object sender, KeyEventArgs e)
        {
        }



        #endregion

        /// <summary>
        /// Gets the nickname
        /// </summary>
        public string Nickname
        {
            get
            {
                // Trimmed the same way as the OK check, so callers read the value that was
                // validated.
                return this.m_NickNameTextBox.Text.TrimStart().TrimEnd();
            }
        }
    }
}
