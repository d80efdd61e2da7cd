namespace AiOPrinterTools
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    using CommonControls.Button;
    using CommonControls.Forms;
    using Inkjet.Core;
    using Inkjet.Utilities;

    /// <summary>
    /// The message form that announces an available firmware update.
    /// </summary>
    [DesignerCategory("form")]
    public sealed partial class FWUpdateAvailableMessageForm : BlackFadeForm
    {
        /// <summary>
        /// This is shared by every instance and is applied in the constructor through DefaultIcon.
        /// </summary>
        private static Icon m_DefaultIcon = Properties.Resources.AiO;

        private const MessageBoxButtons DefaultButtonSettings = MessageBoxButtons.OK;
        /// <summary>
        /// This is shared by all instances. Each construction replaces it with the service-located
        /// instance, and if the lookup returns null it stays null for later dialogs.
        /// </summary>
        private static JumpManager m_JumpManager = new JumpManager();

        /// <summary>
        /// The space on each side of the message label.
        /// </summary>
        private const int WhiteSpaceWidth = 15;

        /// <summary>
        /// This is the fallback panel shown for any button set that has no entry in m_ButtonPanels.
        /// </summary>
        private readonly Panel m_DefaultButtonPanel;
        private MessageFormDefaultButton m_DefaultButton;
        private MessageBoxButtons m_MessageBoxButtons;
        /// <summary>
        /// Every map is keyed by button set. Only RetryCancel is registered, because the Update
        /// button returns Retry.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<MessageBoxButtons, System.Windows.Forms.Panel> m_ButtonPanels;
        private readonly System.Collections.Generic.Dictionary<MessageBoxButtons, System.Windows.Forms.Button[]> m_Buttons;
        private readonly System.Collections.Generic.Dictionary<MessageBoxButtons, System.Windows.Forms.Button> m_DefaultButtons;
        private readonly System.Collections.Generic.Dictionary<MessageBoxButtons, System.Windows.Forms.Button> m_CancelButtons;
        private readonly System.Collections.Generic.Dictionary<MessageBoxButtons, System.Windows.Forms.DialogResult> m_DefaultDialogResult;

        /// <summary>
        /// This is private, so instances are created only through Show.
        /// </summary>
        private FWUpdateAvailableMessageForm()
        {
            this.m_ButtonPanels = new System.Collections.Generic.Dictionary<MessageBoxButtons, System.Windows.Forms.Panel>();
            this.m_Buttons = new System.Collections.Generic.Dictionary<MessageBoxButtons, System.Windows.Forms.Button[]>();
            this.m_DefaultButtons = new System.Collections.Generic.Dictionary<MessageBoxButtons, System.Windows.Forms.Button>();
            this.m_CancelButtons = new System.Collections.Generic.Dictionary<MessageBoxButtons, System.Windows.Forms.Button>();
            this.m_DefaultDialogResult = new System.Collections.Generic.Dictionary<MessageBoxButtons, System.Windows.Forms.DialogResult>();

            this.InitializeComponent();

            // ServiceLocator.Current may be unset, for example in the designer. In that case the
            // statically created manager is kept.
            if (ServiceLocator.Current != null)
            {
                m_JumpManager = ServiceLocator.Current.GetService<JumpManager>();
            }


            if (m_JumpManager != null)
            {
                // This is set on every construction while a dialog of this form is being built.
                m_JumpManager.isModelForm = true;
            }

            // The Update/Cancel panel is the only panel, so it is shown whichever button set is
            // requested.
            this.m_DefaultButtonPanel = this.m_UpdateCancelPanel;

            // The maps must be filled before Show calls SetButtonPanelVisible, SetDefaultButton
            // and SetCancelButton.
            this.InitializeButtonPanelsMap();
            this.InitializeDefaultButtonsMap();
            this.InitializeButtonsMap();
            this.InitializeDefaultDialogResultMap();
            this.InitializeCancelButtonsMap();

            this.Icon = DefaultIcon;
        }

        /// <summary>
        /// Gets the default icon that should be used for the form if the Icon property is not set.
        /// </summary>
        public static Icon DefaultIcon
        {
            get
            {
                return m_DefaultIcon;
            }

            set
            {
                // A null value or the same icon leaves the shared default unchanged.
                if (value == null || m_DefaultIcon == value)
                {
                    return;
                }

                m_DefaultIcon = value;
            }
        }

        /// <summary>
        /// Initializes the map of used button panels.
        /// </summary>
        private void InitializeButtonPanelsMap()
        {
            this.m_ButtonPanels.Add(MessageBoxButtons.RetryCancel, this.m_UpdateCancelPanel);
        }

        /// <summary>
        /// Initializes the map of default dialog results.
        /// </summary>
        private void InitializeDefaultDialogResultMap()
        {
            this.m_DefaultDialogResult.Add(MessageBoxButtons.RetryCancel, DialogResult.Cancel);
        }

        /// <summary>
        /// Initializes the map of cancel buttons.
        /// </summary>
        private void InitializeCancelButtonsMap()
        {
            this.m_CancelButtons.Add(MessageBoxButtons.RetryCancel, this.m_CancelButton);
        }

        /// <summary>
        /// Initializes the map of default buttons.
        /// </summary>
        private void InitializeDefaultButtonsMap()
        {
            this.m_DefaultButtons.Add(MessageBoxButtons.RetryCancel, this.m_UpdateButton);
        }

        /// <summary>
        /// Initializes the map of buttons.
        /// </summary>
        private void InitializeButtonsMap()
        {
            // The array order defines the 1-based positions used by SetDefaultButton: Update is 1
            // and Cancel is 2.
            this.m_Buttons.Add(
                MessageBoxButtons.RetryCancel,
                new Button[]
                    {
                        this.m_UpdateButton,
                        this.m_CancelButton
                    });
        }

        /// <summary>
        /// Shows the message form.
        /// </summary>
        /// <param name="content">The message to display.</param>
        public static DialogResult Show(string content)
        {
            // Every overload funnels into the seven-argument Show. A missing caption becomes
            // empty, a missing owner is null, and isTopMost is false.
            return Show(null, content, string.Empty);
        }

        /// <summary>
        /// Shows the message form.
        /// </summary>
        /// <param name="content">The message to display.</param>
        /// <param name="icon">The icon that must be shown with the message.</param>
        public static DialogResult Show(string content, Icon icon)
        {
            return Show(null, content, string.Empty, icon);
        }

        /// <summary>
        /// Shows the message form.
        /// </summary>
        /// <param name="content">The message to display.</param>
        /// <param name="caption">The caption of the message.</param>
        public static DialogResult Show(string content, string caption)
        {
            return Show(null, content, caption);
        }

        /// <summary>
        /// Shows the message form.
        /// </summary>
        /// <param name="content">The message to display.</param>
        /// <param name="caption">The caption of the message.</param>
        /// <param name="icon">The icon that must be shown with the message.</param>
        public static DialogResult Show(string content, string caption, Icon? icon)
        {
            return Show(null, content, caption, icon);
        }

        /// <summary>
        /// Shows the message form.
        /// </summary>
        /// <param name="owner">The owner of the form.</param>
        /// <param name="content">The message to display.</param>
        public static DialogResult Show(IWin32Window owner, string content)
        {
            return Show(owner, content, string.Empty);
        }

        /// <summary>
        /// Shows the message form.
        /// </summary>
        /// <param name="owner">The owner of the form.</param>
        /// <param name="content">The message to display.</param>
        /// <param name="icon">The icon that must be shown with the message.</param>
        public static DialogResult Show(IWin32Window owner, string content, Icon icon)
        {
            return Show(owner, content, string.Empty, icon);
        }

        /// <summary>
        /// Shows the message form.
        /// </summary>
        /// <param name="owner">The owner of the form.</param>
        /// <param name="content">The message to display.</param>
        /// <param name="caption">The caption of the message.</param>
        public static DialogResult Show(IWin32Window owner, string content, string caption)
        {
            // Overloads without a button set use OK. OK has no map entries, so the default panel
            // is shown with no default or cancel button assigned.
            return Show(
                owner,
                content,
                caption,
                MessageBoxButtons.OK,
                MessageFormDefaultButton.Default);
        }

        /// <summary>
        /// Shows the message form.
        /// </summary>
        /// <param name="owner">The owner of the form.</param>
        /// <param name="content">The message to display.</param>
        /// <param name="caption">The caption of the message.</param>
        /// <param name="icon">The icon that must be shown with the message.</param>
        public static DialogResult Show(IWin32Window owner, string content, string caption, System.Drawing.Icon? icon)
        {
            return Show(
                owner,
                content,
                caption,
                MessageBoxButtons.OK,
                MessageFormDefaultButton.Default,
                icon);
        }

        /// <summary>
        /// Shows the message form.
        /// </summary>
        /// <param name="content">The message to display.</param>
        /// <param name="caption">The caption of the message.</param>
        /// <param name="messageBoxButtons">The buttons set configuration for the form.</param>
        public static DialogResult Show(string content, string caption, MessageBoxButtons messageBoxButtons)
        {
            return Show(
                null,
                content,
                caption,
                messageBoxButtons,
                MessageFormDefaultButton.Default);
        }

        /// <summary>
        /// Shows the message form.
        /// </summary>
        /// <param name="content">The message to display.</param>
        /// <param name="caption">The caption of the message.</param>
        /// <param name="messageBoxButtons">The buttons set configuration for the form.</param>
        /// <param name="icon">The icon that must be shown with the message.</param>
        public static DialogResult Show(string content, string caption, MessageBoxButtons messageBoxButtons, Icon icon)
        {
            return Show(
                null,
                content,
                caption,
                messageBoxButtons,
                MessageFormDefaultButton.Default,
                icon);
        }

        /// <summary>
        /// Shows the message form.
        /// </summary>
        /// <param name="owner">The owner of the form.</param>
        /// <param name="content">The message to display.</param>
        /// <param name="caption">The caption of the message.</param>
        /// <param name="messageBoxButtons">The buttons set configuration for the form.</param>
        public static DialogResult Show(
            IWin32Window owner,
            string content,
            string caption,
            MessageBoxButtons messageBoxButtons)
        {
            return Show(
                owner,
                content,
                caption,
                messageBoxButtons,
                MessageFormDefaultButton.Default);
        }

        /// <summary>
        /// Shows the message form.
        /// </summary>
        /// <param name="owner">The owner of the form.</param>
        /// <param name="content">The message to display.</param>
        /// <param name="caption">The caption of the message.</param>
        /// <param name="messageBoxButtons">The buttons set configuration for the form.</param>
        /// <param name="icon">The icon that must be shown with the message.</param>
        public static DialogResult Show(
            IWin32Window? owner,
            string content,
            string caption,
            MessageBoxButtons messageBoxButtons,
            System.Drawing.Icon? icon)
        {
            return Show(
                owner,
                content,
                caption,
                messageBoxButtons,
                MessageFormDefaultButton.Default,
                icon);
        }

        /// <summary>
        /// Shows the message form.
        /// </summary>
        /// <param name="content">The message to display.</param>
        /// <param name="caption">The caption of the message.</param>
        /// <param name="messageBoxButtons">The buttons set configuration for the form.</param>
        /// <param name="defaultButton">The default button of the form.</param>
        public static DialogResult Show(
            string content,
            string caption,
            MessageBoxButtons messageBoxButtons,
            MessageFormDefaultButton defaultButton)
        {
            return Show(
                null,
                content,
                caption,
                messageBoxButtons,
                defaultButton,
                false,
                null);
        }

        /// <summary>
        /// Shows the message form.
        /// </summary>
        /// <param name="content">The message to display.</param>
        /// <param name="caption">The caption of the message.</param>
        /// <param name="messageBoxButtons">The buttons set configuration for the form.</param>
        /// <param name="defaultButton">The default button of the form.</param>
        /// <param name="icon">The icon that must be shown with the message.</param>
        public static DialogResult Show(
            string content,
            string caption,
            MessageBoxButtons messageBoxButtons,
            MessageFormDefaultButton defaultButton,
            Icon icon)
        {
            return Show(
                null,
                content,
                caption,
                messageBoxButtons,
                defaultButton,
                false,
                icon);
        }

        /// <summary>
        /// Shows the message form.
        /// </summary>
        /// <param name="owner">The owner of the form.</param>
        /// <param name="content">The message to display.</param>
        /// <param name="caption">The caption of the message.</param>
        /// <param name="messageBoxButtons">The buttons set configuration for the form.</param>
        /// <param name="defaultButton">The default button of the form.</param>
        public static DialogResult Show(
            IWin32Window owner,
            string content,
            string caption,
            MessageBoxButtons messageBoxButtons,
            MessageFormDefaultButton defaultButton)
        {
            return Show(
                owner,
                content,
                caption,
                messageBoxButtons,
                defaultButton,
                false,
                null);
        }

        /// <summary>
        /// Shows the message form.
        /// </summary>
        /// <param name="owner">The owner of the form.</param>
        /// <param name="content">The message to display.</param>
        /// <param name="caption">The caption of the message.</param>
        /// <param name="messageBoxButtons">The buttons set configuration for the form.</param>
        /// <param name="defaultButton">The default button of the form.</param>
        /// <param name="icon">The icon that must be shown with the message.</param>
        public static DialogResult Show(
            IWin32Window? owner,
            string content,
            string caption,
            MessageBoxButtons messageBoxButtons,
            MessageFormDefaultButton defaultButton,
            Icon? icon)
        {
            return Show(
                owner,
                content,
                caption,
                messageBoxButtons,
                defaultButton,
                false,
                icon);
        }

        /// <summary>
        /// Shows the message form.
        /// </summary>
        /// <param name="content">The message to display.</param>
        /// <param name="caption">The caption of the message.</param>
        /// <param name="messageBoxButtons">The buttons set configuration for the form.</param>
        /// <param name="defaultButton">The default button of the form.</param>
        /// <param name="isTopMost">If true, the form will be top-most.</param>
        public static DialogResult Show(
            string content,
            string caption,
            MessageBoxButtons messageBoxButtons,
            MessageFormDefaultButton defaultButton,
            bool isTopMost)
        {
            return Show(
                null,
                content,
                caption,
                messageBoxButtons,
                defaultButton,
                isTopMost,
                null);
        }

        /// <summary>
        /// Shows the message form.
        /// </summary>
        /// <param name="content">The message to display.</param>
        /// <param name="caption">The caption of the message.</param>
        /// <param name="messageBoxButtons">The buttons set configuration for the form.</param>
        /// <param name="defaultButton">The default button of the form.</param>
        /// <param name="isTopMost">If true, the form will be top-most.</param>
        /// <param name="icon">The icon that must be shown with the message.</param>
        public static DialogResult Show(
            string content,
            string caption,
            MessageBoxButtons messageBoxButtons,
            MessageFormDefaultButton defaultButton,
            bool isTopMost,
            Icon? icon)
        {
            return Show(
                null,
                content,
                caption,
                messageBoxButtons,
                defaultButton,
                isTopMost,
                icon);
        }

        /// <summary>
        /// Shows the message form.
        /// </summary>
        /// <param name="owner">The owner of the form.</param>
        /// <param name="content">The message to display.</param>
        /// <param name="caption">The caption of the message.</param>
        /// <param name="messageBoxButtons">The buttons set configuration for the form.</param>
        /// <param name="defaultButton">The default button of the form.</param>
        /// <param name="isTopMost">If true, the form will be top-most.</param>
        /// <param name="icon">The icon that must be shown with the message.</param>
        public static DialogResult Show(
            IWin32Window? owner,
            string content,
            string caption,
            MessageBoxButtons messageBoxButtons,
            MessageFormDefaultButton defaultButton,
            bool isTopMost,
            Icon? icon)
        {
            // The object initializer sets the button set and default-button fields before the Set*
            // calls below read them. Reordering would make those calls read the defaults.
            FWUpdateAvailableMessageForm form = new FWUpdateAvailableMessageForm
            {
                Text = caption,
                m_DefaultButton = defaultButton,
                m_MessageBoxButtons = messageBoxButtons,
                TopMost = isTopMost
            };

            if (icon != null)
            {
                form.Icon = icon;
            }

            form.SetButtonPanelVisible();
            form.SetDefaultButton();
            form.SetCancelButton();

            if (owner == null)
            {
                // With no owner given, the active form or the main form of this process is used.
                owner = GetFormOwner();
            }

            // The dialog centres on the owner when there is one, and on the screen otherwise.
            form.StartPosition = owner != null ? FormStartPosition.CenterParent : FormStartPosition.CenterScreen;
            // When the process has no main window, the dialog appears in the taskbar so the user
            // can still reach it.
            form.ShowInTaskbar = Process.GetCurrentProcess().MainWindowHandle == System.IntPtr.Zero;
            if (m_JumpManager != null && form != null)
            {
                m_JumpManager.DialogInstance = form;
            }

            return Window.ShowDialog(form, owner);
        }

        /// <summary>
        /// Resizes the message label to the message content.
        /// </summary>
        private void ResizeForm()
        {
            //
            //  The size is computed according to the message content.
            //
            SizeF textSize;
            using (Graphics g = this.m_MessageLabel.CreateGraphics())
            {
                // The height is int.MaxValue so that only the label width limits word wrapping.
                Size proposedSize = new Size(this.m_MessageLabel.Width, int.MaxValue);
                textSize = TextRenderer.MeasureText(
                    g,
                    this.m_MessageLabel.Text,
                    this.m_MessageLabel.Font,
                    proposedSize,
                    TextFormatFlags.WordBreak);
            }

            //
            //  Make the size occupy an entire line.
            //
            Size size = new Size(this.m_MessageLabel.Width, (int)Math.Ceiling(textSize.Height));
            this.m_MessageLabel.Size = size;
        }

        /// <summary>
        /// Sets the visibility of the buttons panel.
        /// </summary>
        private void SetButtonPanelVisible()
        {
            // A button set with no entry falls back to the default panel rather than showing
            // nothing.
            Panel panelToShow = this.m_DefaultButtonPanel;
            if (this.m_ButtonPanels.ContainsKey(this.m_MessageBoxButtons))
            {
                panelToShow = this.m_ButtonPanels[this.m_MessageBoxButtons];
            }

            panelToShow.Show();
        }

        /// <summary>
        /// Sets the cancel button of the form.
        /// </summary>
        private void SetCancelButton()
        {
            // Without an entry, CancelButton is left unset, so Esc does not close the form.
            if (this.m_CancelButtons.ContainsKey(this.m_MessageBoxButtons))
            {
                this.CancelButton = this.m_CancelButtons[this.m_MessageBoxButtons];
            }
        }

        /// <summary>
        /// Sets the default button of the form.
        /// </summary>
        private void SetDefaultButton()
        {
            Button? defaultButton = null;
            MessageFormDefaultButton defaultButtonIndex = this.m_DefaultButton;
            MessageBoxButtons buttonSet = this.m_MessageBoxButtons;
            // None means no default button. Default takes the mapped button. Any other value is
            // read as a 1-based position in the button array.
            switch (this.m_DefaultButton)
            {
                case MessageFormDefaultButton.None:
                    break;
                case MessageFormDefaultButton.Default:
                    if (this.m_DefaultButtons.ContainsKey(buttonSet))
                    {
                        defaultButton = this.m_DefaultButtons[buttonSet];
                    }
                    break;
                default:
                    if (this.m_Buttons.ContainsKey(buttonSet))
                    {
                        Button[] buttons = this.m_Buttons[buttonSet];
                        if (buttons.Length > 0)
                        {
                            // This converts the 1-based position to a 0-based index. For example,
                            // 2 selects buttons[1] (Cancel). Out-of-range values fall back to the
                            // first button.
                            defaultButtonIndex--;

                            if (defaultButtonIndex >= 0 && (int)defaultButtonIndex < buttons.Length)
                            {
                                defaultButton = buttons[(int)defaultButtonIndex];
                            }
                            else
                            {
                                defaultButton = buttons[0];
                            }
                        }
                    }

                    break;
            }

            if (defaultButton != null)
            {
                // TabIndex 0 makes this button the first to take focus.
                defaultButton.TabIndex = 0;
            }
            else if (this.m_ButtonPanels.ContainsKey(this.m_MessageBoxButtons))
            {
                Panel panel = this.m_ButtonPanels[this.m_MessageBoxButtons];
                foreach (Control control in panel.Controls)
                {
                    control.TabStop = false;
                }
            }
        }

#pragma warning disable SA1400 // Access modifiers should be declared
        [DllImport("user32.dll")]
        private static extern IntPtr GetActiveWindow();
#pragma warning restore SA1400 // Access modifiers should be declared

        /// <summary>
        /// Try to get the foreground window <see cref="System.Windows.Forms.Form"/>.
        /// </summary>
        /// <returns>A <see cref="System.Windows.Forms.Form"/> object in case of success, <c>null</c> otherwise.</returns>
        private static Form? GetFormOwner()
        {
            Form? owner = null;

            // GetActiveWindow returns the active window of the calling thread. Only a Form of this
            // process is accepted as owner.
            IntPtr hWND = GetActiveWindow();
            if (hWND != IntPtr.Zero)
            {
                if (Control.FromHandle(hWND) is Form form)
                {
                    owner = form;
                }
            }

            if (owner == null)
            {
                // If there is no such active form, the process main window is used. The result is
                // null if it is missing or is not a Form.
                IntPtr hMainWindowHandle = System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle;
                owner = hMainWindowHandle != IntPtr.Zero ? Control.FromHandle(hMainWindowHandle) as Form : null;
            }

            return owner;
        }

        /// <summary>
        /// Handles the Resize event of the MessageLabel control by resizing the form to fit the message label and the buttons.
        /// </summary>
        private void m_MessageLabel_Resize(object sender, EventArgs e)
        {
            // The label sits 15 px from the top-left corner. The client area is the label width +
            // 30 wide, and the label height + button height + 45 tall (margins above, between and
            // below). For example, a 300x40 label with a 30 px button gives a 330x115 client area.
            this.m_MessageLabel.Location = new Point(WhiteSpaceWidth, WhiteSpaceWidth);
            Size extraPadding = new Size(this.m_MessageLabel.Width + 2 * WhiteSpaceWidth, this.m_MessageLabel.Height + this.m_UpdateButton.Height + 3 * WhiteSpaceWidth);
            // The client size is turned into the window size by adding the border and caption
            // difference, Width - ClientSize.Width.
            this.Size = new Size(
                this.Width + extraPadding.Width - this.ClientSize.Width,
                this.Height + extraPadding.Height - this.ClientSize.Height);
        }
    }
}
