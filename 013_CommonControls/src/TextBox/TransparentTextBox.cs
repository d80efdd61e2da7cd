using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CommonControls.TextBox
{
    /// <summary>
    /// The text box inside the skinned text controls: its background may be see-through
    /// (<see cref="BackAlpha"/>), and it reports each paste after it happened so the owner can
    /// check the new text.
    /// </summary>
    [ToolboxItem(false)]
    public class TransparentTextBox : System.Windows.Forms.TextBox
    {
        private const int WM_PASTE = 0x0302;

        private bool m_PastePending;
        private string m_TextBeforePaste;

        public TransparentTextBox()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }

        /// <summary>
        /// Occurs after text was pasted into the box.
        /// </summary>
        public event EventHandler<PasteEventArgs> Pasted;

        /// <summary>
        /// Gets or sets the alpha (0-255) of the background colour.
        /// </summary>
        [DefaultValue(255)]
        public int BackAlpha
        {
            get { return BackColor.A; }
            set { BackColor = Color.FromArgb(Math.Max(0, Math.Min(255, value)), BackColor); }
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == (Keys.Control | Keys.V) || keyData == (Keys.Shift | Keys.Insert))
            {
                // The paste itself may run later (native edit control) or inside the base call;
                // either way the text change that follows is reported as the paste.
                m_PastePending = true;
                m_TextBeforePaste = Text;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_PASTE)
            {
                m_PastePending = true;
                m_TextBeforePaste = Text;
            }
            base.WndProc(ref m);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            if (m_PastePending)
            {
                m_PastePending = false;
                OnPasted(new PasteEventArgs(m_TextBeforePaste, GetClipboardText(), Text));
            }
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            // A paste that changed nothing leaves no pending state behind.
            m_PastePending = false;
            base.OnKeyUp(e);
        }

        protected virtual void OnPasted(PasteEventArgs e)
        {
            EventHandler<PasteEventArgs> handler = Pasted;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private static string GetClipboardText()
        {
            try
            {
                return Clipboard.GetText(TextDataFormat.Text);
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// The text before the paste, the clipboard text and the text after the paste.
        /// </summary>
        public class PasteEventArgs : EventArgs
        {
            public PasteEventArgs(string originalText, string clipboardText, string resultText)
            {
                OriginalText = originalText;
                ClipboardText = clipboardText;
                ResultText = resultText;
            }

            public string OriginalText { get; private set; }

            public string ClipboardText { get; private set; }

            public string ResultText { get; private set; }
        }
    }
}
