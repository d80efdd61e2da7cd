using System;
using System.Drawing;
using System.Windows.Forms;

using Inkjet.Automation;

namespace AiOHostService
{
    /// <summary>
    /// Asked when the printer's transfer button is pressed on a model without a transfer-only
    /// button: import the photos into the home center, save them, or import them with the
    /// system's photo import. PrintTransferResult holds the choice when OK is returned.
    /// </summary>
    public class PrintTransferForm : Form
    {
        private readonly RadioButton m_PhotoTransferRadioButton = new RadioButton();
        private readonly RadioButton m_SaveTransferRadioButton = new RadioButton();
        private readonly RadioButton m_WiaTransferRadioButton = new RadioButton();
        /// <summary>
        /// Stays PrintTransfer unless OK is pressed, so after Cancel or closing the window the
        /// property still holds this value or whatever a caller set.
        /// </summary>
        private PrintTransferType m_PrintTransferResult = PrintTransferType.PrintTransfer;

        public PrintTransferForm()
        {
            Text = Properties.Resources.TransferStartButtonText;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;
            ClientSize = new Size(320, 150);

            m_PhotoTransferRadioButton.Text = "Transfer photos to Home Center";
            m_SaveTransferRadioButton.Text = "Save photos to the computer";
            m_WiaTransferRadioButton.Text = "Import photos with Windows";
            RadioButton[] choices = { m_PhotoTransferRadioButton, m_SaveTransferRadioButton, m_WiaTransferRadioButton };
            for (int i = 0; i < choices.Length; i++)
            {
                // Rows are 28 pixels apart: tops at 12, 40 and 68, each 24 high, so the last ends
                // at 92, above the buttons at 112.
                choices[i].Location = new Point(16, 12 + i * 28);
                choices[i].Size = new Size(290, 24);
                Controls.Add(choices[i]);
            }
            // All three share the form as parent, so they are one group and exactly one stays
            // checked from here on.
            m_PhotoTransferRadioButton.Checked = true;

            Button okButton = new Button();
            okButton.Text = "OK";
            okButton.DialogResult = DialogResult.OK;
            okButton.Location = new Point(144, 112);
            // Enter clicks the AcceptButton, so the choice is stored on Enter too, before
            // ShowDialog returns OK.
            okButton.Click += new EventHandler(OkButton_Click);
            Button cancelButton = new Button();
            cancelButton.Text = "Cancel";
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.Location = new Point(230, 112);
            Controls.Add(okButton);
            Controls.Add(cancelButton);
            AcceptButton = okButton;
            CancelButton = cancelButton;
        }

        public PrintTransferType PrintTransferResult
        {
            get { return m_PrintTransferResult; }
            set { m_PrintTransferResult = value; }
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            if (m_PhotoTransferRadioButton.Checked)
            {
                m_PrintTransferResult = PrintTransferType.PhotoTransfer;
            }
            else if (m_SaveTransferRadioButton.Checked)
            {
                m_PrintTransferResult = PrintTransferType.SaveTransfer;
            }
            else
            {
                // Reached when neither of the first two is checked, which leaves the third.
                m_PrintTransferResult = PrintTransferType.WiaTransfer;
            }
        }
    }
}
