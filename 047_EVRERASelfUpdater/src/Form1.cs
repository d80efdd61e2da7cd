namespace EVRERASelfUpdater
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Progress window of the self-update: shows the main text while SelfUpdater copies the files,
    /// then closes.
    /// </summary>
    public class Form1 : Form
    {
        private readonly Label mainLabel;

        public Form1()
        {
            mainLabel = new Label();
            mainLabel.Dock = DockStyle.Fill;
            mainLabel.TextAlign = ContentAlignment.MiddleCenter;
            mainLabel.Text = Properties.Resources.MainText;
            Controls.Add(mainLabel);

            Text = Properties.Resources.MainText;
            ClientSize = new Size(360, 90);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            // Without a control box the user can't close the window while files are copied.
            ControlBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            Shown += Form1_Shown;
        }

        private void Form1_Shown(object sender, EventArgs e)
        {
            // Refresh paints the text first, because ExecuteInternal runs on the UI thread and no
            // painting happens until it returns.
            Refresh();
            SelfUpdater.ExecuteInternal();
            Close();
        }
    }
}
