using System.Windows.Forms;

using CommonControls.Forms;

namespace AiOHostService.Scan
{
    /// <summary>
    /// Tells the user where scan-to-file put the files: the message, then the folder.
    /// </summary>
    public class ConfirmForm
    {
        public static DialogResult Show(IWin32Window owner, string content, string folderPath, string caption, MessageBoxButtons buttons)
        {
            return MessageForm.Show(owner, content + "\r\n" + folderPath, caption, buttons);
        }
    }
}
