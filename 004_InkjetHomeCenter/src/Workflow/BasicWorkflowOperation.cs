using System.Windows.Forms;
using CommonControls.Forms;
using Inkjet.Core;
using Inkjet.Core.Tray;

namespace Inkjet.HomeCenter.Workflow
{
    /// <summary>
    /// Operations the home center workflows share when they are cancelled or finished.
    /// </summary>
    internal static class BasicWorkflowOperation
    {
        /// <summary>
        /// Brings the main window to the front, then asks the question over it.
        /// </summary>
        public static DialogResult BringToFrontMessageForm(string text, string caption, MessageBoxButtons buttons)
        {
            Form mainForm = ServiceLocator.Current.GetService<Control>("MainForm") as Form;
            if (mainForm != null)
            {
                if (mainForm.WindowState == FormWindowState.Minimized)
                {
                    mainForm.WindowState = FormWindowState.Normal;
                }
                mainForm.Activate();
            }

            return MessageForm.Show(text, caption, buttons);
        }

        /// <summary>
        /// Drops the full-size bitmaps the tray's images hold in memory.
        /// </summary>
        public static void ReleaseMediaElementImage(IMediaElementCollection mediaElements)
        {
            if (mediaElements == null)
            {
                return;
            }

            foreach (Core.Media.MediaElement element in mediaElements)
            {
                Core.Media.Image image = element as Core.Media.Image;
                if (image != null)
                {
                    image.Bitmap = null;
                }
            }
        }
    }
}
