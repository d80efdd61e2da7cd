/*
 * Dialog that shows an application name and lets the user edit its nickname. OK accepts the
 * trimmed text if it equals the original nickname or has at most MaxNickNameLength characters;
 * otherwise it warns and stays open. Cancel closes the dialog with DialogResult.Cancel, and after
 * OK callers read the trimmed result from Nickname.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Inkjet.Destination.UI
{
    [System.ComponentModel.DesignerCategory("form")]
    public partial class ApplicationForm : CommonControls.Forms.BlackFadeForm
    {
        /// <summary>
        /// Create a new form with the specified Title bar and card title text
        /// </summary>
        /// <param name="TitleBarText"></param>
        /// <param name="ApplicationName"></param>
        /// <param name="Nickname"></param>
        public ApplicationForm(string TitleBarText, string ApplicationName, string Nickname)
        {
            InitializeComponent();
            
            this.Text = TitleBarText;
            m_NickNameTextBox.Text = Nickname;
            m_AppNameLabel.Text = ApplicationName;
            // Kept so that an unchanged nickname is accepted even when it is longer than the
            // limit.
            m_OriginalNickName = Nickname;
            this.Icon = CommonControls.Properties.Resources.AiO;
        }

        private void m_CancelButton_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void m_OkButton_Click(object sender, EventArgs e)
        {
            string name = m_NickNameTextBox.Text.TrimStart().TrimEnd();
            // Example: a new 40-character name shows the warning and leaves the form open. The
            // original name, compared with the trimmed text, is accepted whatever its length.
            if (String.Equals(m_OriginalNickName, name) || name.Length <= MaxNickNameLength)
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            else
            {
                if ( name.Length > MaxNickNameLength )
                {
                    CommonControls.Forms.MessageForm.Show(Properties.Resources.NickNameMaxCharacters, "<<HomeCenterWarning>>", MessageBoxButtons.OK);

                    return;
                }
            }
        }

        private void m_NickNameTextBox_TextChanged(object sender, EventArgs e)
        {
            // OK is enabled only while the text contains a non-whitespace character, so a blank
            // nickname cannot be confirmed with the button.
            if (m_NickNameTextBox.Text.Trim().Length > 0)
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

        #region Public Property

        // the max length of db nickname
        private const int MaxNickNameLength = 32;

        /// <summary>
        /// Gets the nickname entered by the user.
        /// </summary>
        /// <value>The trimmed nickname.</value>
        public string Nickname
        {
            get
            {
                // Trims both ends of the text, matching the check in m_OkButton_Click.
                return m_NickNameTextBox.Text.TrimStart().TrimEnd();
            }
        }
        #endregion

        #region Private Property

        /// <summary>
        /// the original nick name
        /// </summary>
        private string m_OriginalNickName;

        #endregion
    }
}
