using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using CommonControls.Button;
using Inkjet.Core;
using Inkjet.Utilities;
using CommonControls.Properties;

namespace CommonControls.Forms
{
    using Panel = System.Windows.Forms.Panel;
    using Button = System.Windows.Forms.Button;

    /// <summary>
    ///     Similar in most respects to a standard system messagebox,
    ///     except this implementation is black themed.
    /// </summary>
    [DesignerCategory("form")]
    public sealed partial class MessageForm : BlackFadeForm
    {
        #region - Public Static Methods -

        /// <summary>
        /// 	Displays a dialog box using the specified content and the default icon.
        /// </summary>
        /// <param name="content">The text to display in the dialog box.</param>
        public static DialogResult Show(string content)
        {
            return Show(null, content, string.Empty);
        }

        /// <summary>
        /// 	Displays a dialog box using the specified content and the icon passed to the form.
        /// </summary>
        /// <param name="content">The text to display in the dialog box.</param>
        /// <param name="icon">The icon to display in the top right corner</param>
        public static DialogResult Show(string content, Icon icon)
        {
            return Show(null, content, string.Empty, icon);
        }

        /// <summary>
        /// 	Displays a dialog box using the specified content and caption.
        /// </summary>
        /// <param name="content">The text to display in the dialog box.</param>
        /// <param name="caption">The text to display in the title background.</param>
        public static DialogResult Show(string content, string caption)
        {
            return Show(null, content, caption);
        }

        /// <summary>
        /// 	Displays a dialog box using the specified content, caption and icon passed to the form.
        /// </summary>
        /// <param name="content">The text to display in the dialog box.</param>
        /// <param name="caption">The text to display in the title background.</param>
        /// <param name="icon">The icon to display in the top right corner</param>
        public static DialogResult Show(string content, string caption, Icon icon)
        {
            return Show(null, content, caption, icon);
        }

        /// <summary>
        /// 	Displays a dialog box using the owner and specified content.
        /// </summary>
        /// <param name="owner">The dialog box's parent window.</param>
        /// <param name="content">The text to display in the dialog box.</param>
        public static DialogResult Show(IWin32Window owner, string content)
        {
            return Show(owner, content, string.Empty);
        }

        /// <summary>
        /// 	Displays a dialog box using the owner and specified content and icon.
        /// </summary>
        /// <param name="owner">The dialog box's parent window.</param>
        /// <param name="content">The text to display in the dialog box.</param>
        /// <param name="icon">The icon to display in the top right corner.</param>
        public static DialogResult Show(IWin32Window owner, string content, Icon icon)
        {
            return Show(owner, content, string.Empty, icon);
        }

        /// <summary>
        /// 	Displays a dialog box using the owner and specified content and form title caption.
        /// </summary>
        /// <param name="owner">The dialog box's parent window</param>
        /// <param name="content">The text to display in the dialog box.</param>
        /// <param name="caption">The text to display in the title background.</param>
        public static DialogResult Show(IWin32Window owner, string content, string caption)
        {
            return Show(owner, content, caption, MessageBoxButtons.OK, MessageFormDefaultButton.Default);
        }

        /// <summary>
        /// 	Displays a dialog box using the owner, specified content, form title caption and icon.
        /// </summary>
        /// <param name="owner">The dialog box's parent window</param>
        /// <param name="content">The text to display in the dialog box.</param>
        /// <param name="caption">The text to display in the title background.</param>
        /// <param name="icon">The icon to display in the top right corner.</param>
        public static DialogResult Show(IWin32Window owner, string content, string caption, Icon icon)
        {
            return Show(owner, content, caption, MessageBoxButtons.OK, MessageFormDefaultButton.Default, icon);
        }

        /// <summary>
        /// 	Displays a dialog box using the specified content, form title caption and message box buttons.
        /// </summary>
        /// <param name="content">The text to display in the dialog box.</param>
        /// <param name="caption">The text to display in the title background.</param>
        /// <param name="messageBoxButtons">Which message boxed buttons to display.</param>
        public static DialogResult Show(string content, string caption, MessageBoxButtons messageBoxButtons)
        {
            return Show(null, content, caption, messageBoxButtons, MessageFormDefaultButton.Default);
        }

        /// <summary>
        /// 	Displays a dialog box using the specified content, form title caption, message box buttons and icon.
        /// </summary>
        /// <param name="content">The text to display in the dialog box.</param>
        /// <param name="caption">The text to display in the title background.</param>
        /// <param name="messageBoxButtons">Which message boxed buttons to display.</param>
        /// <param name="icon">The icon to display in the top right corner.</param>
        public static DialogResult Show(string content, string caption, MessageBoxButtons messageBoxButtons, Icon icon)
        {
            return Show(null, content, caption, messageBoxButtons, MessageFormDefaultButton.Default, icon);
        }

        /// <summary>
        /// 	Displays a dialog box using the owner, specified content, form title caption and message box buttons.
        /// </summary>
        /// <param name="owner">The dialog box's parent window.</param>
        /// <param name="content">The text to display in the dialog box.</param>
        /// <param name="caption">The text to display in the title background.</param>
        /// <param name="messageBoxButtons">Which message boxed buttons to display.</param>
        public static DialogResult Show(IWin32Window owner, string content, string caption, MessageBoxButtons messageBoxButtons)
        {
            return Show(owner, content, caption, messageBoxButtons, MessageFormDefaultButton.Default);
        }

        /// <summary>
        /// 	Displays a dialog box using the owner, specified content, form title caption, message box buttons and icon.
        /// </summary>
        /// <param name="owner">The dialog box's parent window.</param>
        /// <param name="content">The text to display in the dialog box.</param>
        /// <param name="caption">The text to display in the title background.</param>
        /// <param name="messageBoxButtons">Which message boxed buttons to display.</param>
        /// <param name="icon">The icon to display in the top right corner.</param>
        public static DialogResult Show(IWin32Window owner, string content, string caption, MessageBoxButtons messageBoxButtons, Icon icon)
        {
            return Show(owner, content, caption, messageBoxButtons, MessageFormDefaultButton.Default, icon);
        }

        /// <summary>
        /// 	Displays a dialog box using the specified content, form title caption,message box buttons and default button.
        /// </summary>
        /// <param name="content">The text to display in the dialog box.</param>
        /// <param name="caption">The text to display in the title background.</param>
        /// <param name="messageBoxButtons">Which message boxed buttons to display.</param>
        /// <param name="defaultButton">The default message box button.</param>
        public static DialogResult Show(string content, string caption, MessageBoxButtons messageBoxButtons, MessageFormDefaultButton defaultButton)
        {
            return Show(null, content, caption, messageBoxButtons, defaultButton, false, null);
        }

        /// <summary>
        /// 	Displays a dialog box using the specified content, form title caption,message box buttons, default button and icon
        /// </summary>
        /// <param name="content">The text to display in the dialog box.</param>
        /// <param name="caption">The text to display in the title background.</param>
        /// <param name="messageBoxButtons">Which message boxed buttons to display.</param>
        /// <param name="defaultButton">The default message box button.</param>
        /// <param name="icon">The icon to display in the top right corner</param>
        public static DialogResult Show(string content, string caption, MessageBoxButtons messageBoxButtons, MessageFormDefaultButton defaultButton, Icon icon)
        {
            return Show(null, content, caption, messageBoxButtons, defaultButton, false, icon);
        }

        /// <summary>
        /// 	Displays a dialog box using the owner, specified content, form title caption,message box buttons and default button.
        /// </summary>
        /// <param name="owner">The dialog box's parent window.</param>
        /// <param name="content">The text to display in the dialog box.</param>
        /// <param name="caption">The text to display in the title background.</param>
        /// <param name="messageBoxButtons">Which message boxed buttons to display.</param>
        /// <param name="defaultButton">The default message box button.</param>
        public static DialogResult Show(IWin32Window owner, string content, string caption, MessageBoxButtons messageBoxButtons, MessageFormDefaultButton defaultButton)
        {
            return Show(owner, content, caption, messageBoxButtons, defaultButton, false, null);
        }

        /// <summary>
        /// 	Displays a dialog box using the owner, specified content, form title caption,message box buttons, default button and icon.
        /// </summary>
        /// <param name="owner">The dialog box's parent window.</param>
        /// <param name="content">The text to display in the dialog box.</param>
        /// <param name="caption">The text to display in the title background.</param>
        /// <param name="messageBoxButtons">Which message boxed buttons to display.</param>
        /// <param name="defaultButton">The default message box button.</param>
        /// <param name="icon">The icon to display in the top right corner</param>
        public static DialogResult Show(IWin32Window owner, string content, string caption, MessageBoxButtons messageBoxButtons, MessageFormDefaultButton defaultButton, Icon icon)
        {
            return Show(owner, content, caption, messageBoxButtons, defaultButton, false, icon);
        }

        /// <summary>
        /// 	Displays a dialog box using the specified content, form title caption,message box buttons, default button and topmost state.
        /// </summary>
        /// <param name="content">The text to display in the dialog box.</param>
        /// <param name="caption">The text to display in the title background.</param>
        /// <param name="messageBoxButtons">Which message boxed buttons to display.</param>
        /// <param name="defaultButton">The default message box button.</param>
        /// <param name="isTopMost">Indicate whether the message box should be in topmost state.</param>
        public static DialogResult Show(string content, string caption, MessageBoxButtons messageBoxButtons, MessageFormDefaultButton defaultButton, bool isTopMost)
        {
            return Show(null, content, caption, messageBoxButtons, defaultButton, isTopMost, null);
        }

        /// <summary>
        /// 	Displays a dialog box using the specified content, form title caption,message box buttons, default button, topmost state and icon.
        /// </summary>
        /// <param name="content">The text to display in the dialog box.</param>
        /// <param name="caption">The text to display in the title background.</param>
        /// <param name="messageBoxButtons">Which message boxed buttons to display.</param>
        /// <param name="defaultButton">The default message box button.</param>
        /// <param name="isTopMost">Indicate whether the message box should be in topmost state.</param>
        /// <param name="icon">The icon to display in the top right corner</param>
        public static DialogResult Show(string content, string caption, MessageBoxButtons messageBoxButtons, MessageFormDefaultButton defaultButton, bool isTopMost, Icon icon)
        {
            return Show(null, content, caption, messageBoxButtons, defaultButton, isTopMost, icon);
        }

        /// <summary>
        /// 	Displays a dialog box using the specifed owner, specified content, form title caption,message box buttons, default button and topmost state.
        /// </summary>
        /// <param name="owner">The dialog box's parent window.</param>
        /// <param name="content">The text to display in the dialog box.</param>
        /// <param name="caption">The text to display in the title background.</param>
        /// <param name="messageBoxButtons">Which message boxed buttons to display.</param>
        /// <param name="defaultButton">The default message box button.</param>
        /// <param name="isTopMost">Indicate whether the message box should be in topmost state.</param>
        /// <param name="icon">The icon to display in the top right corner</param>
        public static DialogResult Show(IWin32Window owner, string content, string caption, MessageBoxButtons messageBoxButtons, MessageFormDefaultButton defaultButton, bool isTopMost, Icon icon)
        {
            // Builds the form with every option applied before any layout step runs, so ResizeForm
            // measures the real message text and the button lookups see the chosen button set.
            MessageForm messageForm = new MessageForm
                {
                    m_MessageLabel =
                        {
                            Text = content
                        },
                    Text = caption,
                    m_DefaultButton = defaultButton,
                    m_MessageBoxButtons = messageBoxButtons,
                    TopMost = isTopMost,
                    Icon = icon ?? DefaultIcon
                };
            // The steps run in this order because sizing the label fires m_MessageLabel_Resize,
            // which resizes the whole form, and the panel and default or cancel button choices all
            // read m_MessageBoxButtons set just above.
            messageForm.ResizeForm();
            messageForm.SetButtonPanelVisible();
            messageForm.SetDefaultButton();
            messageForm.SetCancelButton();
            // With no owner given, the active window or the process main window is used, so the
            // dialog still centres on the application when a caller passes null.
            if (owner == null)
            {
                owner = GetFormOwner();
            }
            // Without any owner form there is nothing to centre on, so Windows picks the location
            // instead.
            messageForm.StartPosition = owner != null ? FormStartPosition.CenterParent : FormStartPosition.WindowsDefaultLocation;
            // When the process has no main window yet, the dialog shows in the taskbar so it can
            // still be found; otherwise it stays grouped under the application.
            messageForm.ShowInTaskbar = Process.GetCurrentProcess().MainWindowHandle == IntPtr.Zero;
            // Hands the open dialog to the jump manager so it can reach the modal instance while
            // it is shown.
            if (m_JumpManager != null && messageForm != null)
                m_JumpManager.DialogInstance = messageForm;
            DialogResult result = Window.ShowDialog(messageForm, owner);
            // A close by Escape, Alt+F4 or the title bar gives the button set's default, so a
            // caller never sees whatever result the close produced. Decided once the dialog is
            // gone: Mono closes the form as soon as a button sets DialogResult, before its Click.
            if (!messageForm.m_DialogResultSet && messageForm.m_DefaultDialogResult.ContainsKey(messageBoxButtons))
            {
                result = messageForm.m_DefaultDialogResult[messageBoxButtons];
            }
            return result;
        }

        /// <summary>
        /// Process-wide icon used whenever a Show overload gets a null icon; null assignments are
        /// ignored, so this never becomes null through the setter.
        /// </summary>
        public static Icon DefaultIcon
        {
            get { return m_DefaultIcon; }
            set
            {
                if (value == null || m_DefaultIcon == value)
                {
                    return;
                }
                m_DefaultIcon = value;
            }
        }

        [DllImport("user32.dll", CallingConvention = CallingConvention.Winapi)]
        private static extern IntPtr GetActiveWindow();

        #endregion

        #region - Private Static Fields And Constants -
        /// <summary>
        /// Shared across all message forms; changing DefaultIcon affects every later dialog.
        /// </summary>
        private static Icon m_DefaultIcon = Resources.AiO;
        private const MessageBoxButtons DefaultButtonSettings = MessageBoxButtons.OK;
        /// <summary>
        /// Replaced by the service locator's instance in the constructor when one is registered, so
        /// this default only applies when no locator is available.
        /// </summary>
        private static JumpManager m_JumpManager = new JumpManager();
        /// <summary>
        /// Left and top margin in pixels for the message label; the resize handler adds twice this
        /// (30) to the label width.
        /// </summary>
        private const int WhiteSpaceWidth = 15;
        #endregion

        #region - Private Fields -
        /// <summary>
        /// These maps are keyed by button set; only OK, YesNo, RetryCancel and OKCancel are filled,
        /// so any other MessageBoxButtons value falls back to the YesNo panel and gets no default,
        /// cancel or close result.
        /// </summary>
        private readonly Dictionary<MessageBoxButtons, Panel> m_ButtonPanels = new Dictionary<MessageBoxButtons, Panel>();
        private readonly Dictionary<MessageBoxButtons, Button[]> m_Buttons = new Dictionary<MessageBoxButtons, Button[]>();
        private readonly Dictionary<MessageBoxButtons, Button> m_DefaultButtons = new Dictionary<MessageBoxButtons, Button>();
        private readonly Dictionary<MessageBoxButtons, Button> m_CancelButtons = new Dictionary<MessageBoxButtons, Button>();
        private readonly Dictionary<MessageBoxButtons, DialogResult> m_DefaultDialogResult = new Dictionary<MessageBoxButtons, DialogResult>();
        private readonly Panel m_DefaultButtonPanel;
        private MessageFormDefaultButton m_DefaultButton;

        private MessageBoxButtons m_MessageBoxButtons;

        /// <summary>
        /// Set only when one of the dialog buttons is clicked; on FormClosed it tells a button
        /// choice apart from closing by Escape or the title bar.
        /// </summary>
        private bool m_DialogResultSet;

        #endregion

        #region - Constructor -
        private MessageForm()
        {
            InitializeComponent();
            // Runs on every construction, so the static jump manager is re-read from the locator
            // each time a dialog is shown.
            if (ServiceLocator.Current != null)
            {
                m_JumpManager = ServiceLocator.Current.GetService<JumpManager>();
            }
            if (m_JumpManager != null)
                m_JumpManager.isModelForm = true;
            // Fallback panel for button sets that have no entry in m_ButtonPanels.
            m_DefaultButtonPanel = m_YesNoPanel;
            InitializeButtonPanelsMap();
            InitializeDefaultButtonsMap();
            InitializeButtonsMap();
            InitializeDefaultDialogResultMap();
            InitializeCancelButtonsMap();
            Icon = DefaultIcon;
        }
        #endregion

        #region - Initialize Forms Methods -

        private void InitializeButtonPanelsMap()
        {
            m_ButtonPanels.Add(MessageBoxButtons.OK, m_OKPanel);
            m_ButtonPanels.Add(MessageBoxButtons.YesNo, m_YesNoPanel);
            m_ButtonPanels.Add(MessageBoxButtons.RetryCancel, m_RetryCancelPanel);
            m_ButtonPanels.Add(MessageBoxButtons.OKCancel, m_OKCancelPanel);
        }

        private void InitializeDefaultDialogResultMap()
        {
            m_DefaultDialogResult.Add(MessageBoxButtons.OK, DialogResult.OK);
            // Result used when the dialog closes without a button click: YesNo reports No and the
            // cancel-capable sets report Cancel, much like a negative answer.
            m_DefaultDialogResult.Add(MessageBoxButtons.YesNo, DialogResult.No);
            m_DefaultDialogResult.Add(MessageBoxButtons.RetryCancel, DialogResult.Cancel);
            m_DefaultDialogResult.Add(MessageBoxButtons.OKCancel, DialogResult.Cancel);
        }

        private void InitializeCancelButtonsMap()
        {
            m_CancelButtons.Add(MessageBoxButtons.OK, m_OKButton);
            // The cancel button is what Escape presses; YesNo maps it to No, and OK maps it to OK
            // because that is the only button.
            m_CancelButtons.Add(MessageBoxButtons.YesNo, m_NoButton);
            m_CancelButtons.Add(MessageBoxButtons.RetryCancel, m_CancelButton);
            m_CancelButtons.Add(MessageBoxButtons.OKCancel, m_CancelButton2);
        }

        private void InitializeDefaultButtonsMap()
        {
            m_DefaultButtons.Add(MessageBoxButtons.OK, m_OKButton);
            // With MessageFormDefaultButton.Default, YesNo focuses No so that pressing Enter does
            // not confirm by accident.
            m_DefaultButtons.Add(MessageBoxButtons.YesNo, m_NoButton);
            m_DefaultButtons.Add(MessageBoxButtons.RetryCancel, m_RetryButton);
            m_DefaultButtons.Add(MessageBoxButtons.OKCancel, m_OKButton2);
        }

        private void InitializeButtonsMap()
        {
            // Order in each array defines the button index used by SetDefaultButton: value 1 picks
            // the first entry, 2 the second.
            m_Buttons.Add(MessageBoxButtons.OK, new Button[] { m_OKButton });
            m_Buttons.Add(MessageBoxButtons.YesNo, new Button[] { m_YesButton, m_NoButton });
            m_Buttons.Add(MessageBoxButtons.RetryCancel, new Button[] { m_RetryButton, m_CancelButton });
            m_Buttons.Add(MessageBoxButtons.OKCancel, new Button[] { m_OKButton2, m_CancelButton2 });
        }

        #endregion

        #region - Private Methods -

        /// <summary>
        /// 	Sets the form's label size, so that all the text inside the form will be showed.
        /// </summary>
        private void ResizeForm()
        {
            SizeF measureSize;
            using (Graphics graphics = m_MessageLabel.CreateGraphics())
            {
                // Height is left unbounded so MeasureText reports the full wrapped height. Setting
                // the label size below fires m_MessageLabel_Resize, which grows the form to fit.
                Size size = new Size(m_MessageLabel.Width, int.MaxValue);
                measureSize = TextRenderer.MeasureText(graphics, m_MessageLabel.Text, m_MessageLabel.Font, size, TextFormatFlags.WordBreak);
            }
            // Rounds up so the last line of text is never clipped; for example a measured 41.2
            // becomes 42.
            Size newSize = new Size(m_MessageLabel.Width, (int)Math.Ceiling(measureSize.Height));
            m_MessageLabel.Size = newSize;
        }

        /// <summary>
        /// Only the matching panel is shown, which assumes all panels start hidden in the
        /// resources.
        /// </summary>
        private void SetButtonPanelVisible()
        {
            Panel buttonPanel = m_DefaultButtonPanel;
            if (m_ButtonPanels.ContainsKey(m_MessageBoxButtons))
            {
                buttonPanel = m_ButtonPanels[m_MessageBoxButtons];
            }
            buttonPanel.Show();
        }

        private void SetCancelButton()
        {
            if (m_CancelButtons.ContainsKey(m_MessageBoxButtons))
            {
                CancelButton = m_CancelButtons[m_MessageBoxButtons];
            }
        }

        private void SetDefaultButton()
        {
            Button defaultButton = null;
            switch (m_DefaultButton)
            {
                case MessageFormDefaultButton.Default:
                    if (m_DefaultButtons.ContainsKey(m_MessageBoxButtons))
                    {
                        defaultButton = m_DefaultButtons[m_MessageBoxButtons];
                    }
                    break;
                case MessageFormDefaultButton.None:
                    break;
                default:
                    if (m_Buttons.ContainsKey(m_MessageBoxButtons))
                    {
                        Button[] buttons = m_Buttons[m_MessageBoxButtons];
                        if (buttons.Length > 0)
                        {
                            // Explicit default-button values count from 1, so value 2 on YesNo
                            // picks No. A value outside the set's range falls back to the first
                            // button and never throws.
                            int buttonIndex = (int)m_DefaultButton - 1;
                            if (buttonIndex >= 0 && buttonIndex < buttons.Length)
                            {
                                defaultButton = buttons[buttonIndex];
                            }
                            else
                            {
                                defaultButton = buttons[0];
                            }
                        }
                    }
                    break;
            }

            // Tab index 0 gives the chosen button first focus. With no default chosen, every
            // button in the panel loses its tab stop, so none of them takes focus on open.
            if (defaultButton != null)
            {
                defaultButton.TabIndex = 0;
            }
            else
            {
                if (m_ButtonPanels.ContainsKey(m_MessageBoxButtons))
                {
                    Panel buttonPanel = m_ButtonPanels[m_MessageBoxButtons];
                    foreach (Control panelControl in buttonPanel.Controls)
                    {
                        panelControl.TabStop = false;
                    }
                }
            }
        }

        /// <summary>
        /// Returns null when neither the active window nor the main window belongs to a WinForms
        /// Form in this process, for example a native or other-thread window.
        /// </summary>
        private static Form GetFormOwner()
        {
            IntPtr mainActiveWindowPtr = GetActiveWindow();
            Form mainForm = null;
            if (mainActiveWindowPtr != IntPtr.Zero)
            {
                Form tempMainForm = Control.FromHandle(mainActiveWindowPtr) as Form;
                if (tempMainForm != null)
                {
                    mainForm = tempMainForm;
                }
            }
            if (mainForm == null)
            {
                IntPtr mainWindowPtr = Process.GetCurrentProcess().MainWindowHandle;
                mainForm = mainWindowPtr != IntPtr.Zero ? Control.FromHandle(mainWindowPtr) as Form : null;
            }
            return mainForm;
        }
        #endregion

        #region - Event Handler -
        private void m_MessageLabel_Resize(object sender, EventArgs e)
        {
            m_MessageLabel.Location = new Point(WhiteSpaceWidth, WhiteSpaceWidth);
            // The 30 pixels are left and right margins of 15 each. The 45 pixels are the two
            // 15-pixel margins plus 15 more around the button row, which uses the Yes button
            // height as the height of every button.
            Size sizeFormToLabel = new Size(m_MessageLabel.Width + 30, m_MessageLabel.Height + m_YesButton.Height + 45);
            // Adds the non-client size (border and caption), taken as current Size minus
            // ClientSize, so that the client area comes out exactly as sizeFormToLabel.
            Size = new Size(Width + sizeFormToLabel.Width - ClientSize.Width, Height + sizeFormToLabel.Height - ClientSize.Height);
        }

        private void DialogResultButton_Click(object sender, EventArgs e)
        {
            m_DialogResultSet = true;
        }

        /// <summary>
        /// Clears the jump manager's modal flag on every close, including closes by button click.
        /// </summary>
        private void MessageForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (m_JumpManager != null)
                m_JumpManager.isModelForm = false;
        }
        #endregion
    }
}
