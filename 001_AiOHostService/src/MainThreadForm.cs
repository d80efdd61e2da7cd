using System;
using System.Windows.Forms;

namespace AiOHostService
{
    /// <summary>
    /// The host's main thread: a window that is never shown, whose message loop runs the
    /// dialogs scan-to opens and which checks every few seconds whether the idle host should exit.
    /// </summary>
    public class MainThreadForm : Form
    {
        private static MainThreadForm m_Instance;
        private readonly System.Threading.Timer m_ExitTimer;
        private const int CheckExitInterval = 5000;

        public static MainThreadForm Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = new MainThreadForm();
                }
                return m_Instance;
            }
        }

        private MainThreadForm()
        {
            ShowInTaskbar = false;
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.Manual;
            Text = "AiOHostService";

            // A pool timer hands each check to the window's thread: a Windows Forms timer does not
            // tick under Mono for a window that is never shown, so the idle host never exited.
            m_ExitTimer = new System.Threading.Timer(state =>
            {
                if (IsHandleCreated)
                {
                    BeginInvoke(new EventHandler(ExitTimer_Tick), this, EventArgs.Empty);
                }
            }, null, CheckExitInterval, CheckExitInterval);
        }

        /// <summary>
        /// True while a window the host opened (a save dialog, the statistics form) is still open.
        /// </summary>
        public bool IsInServicing()
        {
            foreach (Form form in Application.OpenForms)
            {
                if (form != this)
                {
                    return true;
                }
            }
            return false;
        }

        protected override void SetVisibleCore(bool value)
        {
            if (!IsHandleCreated)
            {
                CreateHandle();
            }
            base.SetVisibleCore(false);
        }

        private void ExitTimer_Tick(object sender, EventArgs e)
        {
            AiOHostService.CheckNeedExit();
        }
    }
}
