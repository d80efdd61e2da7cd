namespace AiOPrinterTools {
    using CommonControls.Forms;
    using Inkjet.Utilities;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using CommonControls.Button;

    /// <summary>
    /// Message box that shows message and a custom set of buttons that can specify.
    /// </summary>
    [DesignerCategory("form")]
    public sealed class ConnectToInternetMessageForm : BlackFadeForm {
        // Constants

        private const MessageBoxButtons DefaultButtonSettings = MessageBoxButtons.OK;
        private const int WhiteSpaceWidth = 15;

        // Static Fields

        private static Icon m_DefaultIcon = Properties.Resources.AiO;

        /// <summary>
        /// Gets or sets the default icon displayed for each new instance of
        /// the ConnectToInternetMessageForm class.  The default icon is the icon stored
        /// in Properties.Resources.AiO. Null values are ignored.
        /// </summary>
        public static Icon DefaultIcon {
            get {
                return m_DefaultIcon;
            }

            set {
                if ((value == null) || (m_DefaultIcon == value)) {
                    return;
                }

                m_DefaultIcon = value;
            }
        }

        // Instance Fields

        private readonly Dictionary<MessageBoxButtons, Panel> m_ButtonPanels;
        private readonly Dictionary<MessageBoxButtons, Button[]> m_Buttons;
        private readonly Dictionary<MessageBoxButtons, Button> m_DefaultButtons;
        private readonly Dictionary<MessageBoxButtons, Button> m_CancelButtons;
        private readonly Dictionary<MessageBoxButtons, DialogResult> m_DefaultDialogResult;
        private readonly Panel m_DefaultButtonPanel;
        private MessageFormDefaultButton m_DefaultButton;
        private MessageBoxButtons m_MessageBoxButtons;
        private static Inkjet.Core.JumpManager m_JumpManager = new Inkjet.Core.JumpManager();

        // Constructor

        private ConnectToInternetMessageForm() {
            m_ButtonPanels = new Dictionary<MessageBoxButtons, Panel>();
            m_Buttons = new Dictionary<MessageBoxButtons, Button[]>();
            m_DefaultButtons = new Dictionary<MessageBoxButtons, Button>();
            m_CancelButtons = new Dictionary<MessageBoxButtons, Button>();
            m_DefaultDialogResult = new Dictionary<MessageBoxButtons, DialogResult>();
            InitializeComponent();

            if (Inkjet.Core.ServiceLocator.Current != null) {
                m_JumpManager = Inkjet.Core.ServiceLocator.Current.GetService<Inkjet.Core.JumpManager>();
            }

            if (m_JumpManager != null) {
                m_JumpManager.isModelForm = true;
            }

            m_DefaultButtonPanel = m_OKPanel;
            InitializeButtonPanelsMap();
            InitializeDefaultButtonsMap();
            InitializeButtonsMap();
            InitializeDefaultDialogResultMap();
            InitializeCancelButtonsMap();

            // Initialize icon to tool's default.
            Icon = DefaultIcon;
        }

        // Static Methods

        [DllImport("user32.dll")]
        private static extern IntPtr GetActiveWindow();

        private void InitializeButtonPanelsMap() {
            m_ButtonPanels.Add(MessageBoxButtons.OK, m_OKPanel);
        }

        private void InitializeDefaultDialogResultMap() {
            m_DefaultDialogResult.Add(MessageBoxButtons.OK, DialogResult.OK);
        }

        private void InitializeCancelButtonsMap() {
            m_CancelButtons.Add(MessageBoxButtons.OK, m_OKButton);
        }

        private void InitializeDefaultButtonsMap() {
            m_DefaultButtons.Add(MessageBoxButtons.OK, m_OKButton);
        }

        private void InitializeButtonsMap() {
            m_Buttons.Add(MessageBoxButtons.OK, new[] { m_OKButton });
        }

        #region Show

        /// <summary>
        /// Shows message box with a message. An "OK" button is included with this message
        /// box. This message box will not have a parent and be centered relative to the screen.
        /// </summary>
        /// <param name="content">The message to display.</param>
        /// <returns>The dialog result.</returns>
        public static DialogResult Show(string content) {
            return Show(null, content, string.Empty);
        }

        /// <summary>
        /// Shows message box with a message and icon. An "OK" button is included with 
        /// this message box. This message box will not have a parent and be centered 
        /// relative to the screen.
        /// </summary>
        /// <param name="content">The message to display.</param>
        /// <param name="icon">The icon to display.</param>
        /// <returns>The dialog result.</returns>
        public static DialogResult Show(string content, Icon icon) {
            return Show(null, content, string.Empty, icon);
        }

        /// <summary>
        /// Shows message box with a message and caption. An "OK" button is included with 
        /// this message box. This message box will not have a parent and be centered 
        /// relative to the screen.
        /// </summary>
        /// <param name="content">The message to display.</param>
        /// <param name="caption">The caption to display.</param>
        /// <returns>The dialog result.</returns>
        public static DialogResult Show(string content, string caption) {
            return Show(null, content, caption);
        }

        /// <summary>
        /// Shows message box with a message, caption and icon. An "OK" button is included with 
        /// this message box. This message box will not have a parent and be centered 
        /// relative to the screen.
        /// </summary>
        /// <param name="content">The message to display.</param>
        /// <param name="caption">The caption to display.</param>
        /// <param name="icon">The icon to display.</param>
        /// <returns>The dialog result.</returns>
        public static DialogResult Show(string content, string caption, Icon icon) {
            return Show(null, content, caption, icon);
        }

        /// <summary>
        /// Shows message box with a message. An "OK" button is included with this message
        /// box. This message box will not have a parent and be centered relative to the screen.
        /// </summary>
        /// <param name="owner">The owner window.</param>
        /// <param name="content">The message to display.</param>
        /// <returns>The dialog result.</returns>
        public static DialogResult Show(IWin32Window owner, string content) {
            return Show(owner, content, string.Empty);
        }

        /// <summary>
        /// Shows message box with a message and icon. An "OK" button is included with 
        /// this message box. This message box will not have a parent and be centered 
        /// relative to the screen.
        /// </summary>
        /// <param name="owner">The owner window.</param>
        /// <param name="content">The message to display.</param>
        /// <param name="icon">The icon to display.</param>
        /// <returns>The dialog result.</returns>
        public static DialogResult Show(IWin32Window owner, string content, Icon icon) {
            return Show(owner, content, string.Empty, icon);
        }

        /// <summary>
        /// Shows message box with a message and caption. An "OK" button is included with 
        /// this message box. This message box will not have a parent and be centered 
        /// relative to the screen.
        /// </summary>
        /// <param name="owner">The owner window.</param>
        /// <param name="content">The message to display.</param>
        /// <param name="caption">The caption to display.</param>
        /// <returns>The dialog result.</returns>
        public static DialogResult Show(IWin32Window owner, string content, string caption) {
            return Show(owner, content, caption, MessageBoxButtons.OK, MessageFormDefaultButton.Default);
        }

        /// <summary>
        /// Shows message box with a message, caption and icon. An "OK" button is included with 
        /// this message box. This message box will not have a parent and be centered 
        /// relative to the screen.
        /// </summary>
        /// <param name="owner">The owner window.</param>
        /// <param name="content">The message to display.</param>
        /// <param name="caption">The caption to display.</param>
        /// <param name="icon">The icon to display.</param>
        /// <returns>The dialog result.</returns>
        public static DialogResult Show(IWin32Window owner, string content, string caption, Icon icon) {
            return Show(owner, content, caption, MessageBoxButtons.OK, MessageFormDefaultButton.Default);
        }

        /// <summary>
        /// Shows message box with a message, caption and custom sets of the buttons.
        /// This message box will not have a parent and be centered relative to the screen.
        /// </summary>
        /// <param name="content">The message to display.</param>
        /// <param name="caption">The caption to display.</param>
        /// <param name="messageBoxButtons">Buttons enumeration.</param>
        /// <returns>The dialog result.</returns>
        public static DialogResult Show(string content, string caption, MessageBoxButtons messageBoxButtons) {
            return Show(null, content, caption, messageBoxButtons, MessageFormDefaultButton.Default);
        }

        /// <summary>
        /// Shows message box with a message, caption and custom sets of the buttons.
        /// This message box will not have a parent and be centered relative to the screen.
        /// </summary>
        /// <param name="content">The message to display.</param>
        /// <param name="caption">The caption to display.</param>
        /// <param name="messageBoxButtons">Buttons enumeration.</param>
        /// <param name="icon">The icon to display.</param>
        /// <returns>The dialog result.</returns>
        public static DialogResult Show(string content, string caption, MessageBoxButtons messageBoxButtons, Icon icon) {
            return Show(null, content, caption, messageBoxButtons, MessageFormDefaultButton.Default, icon);
        }

        /// <summary>
        /// Shows message box with a message, caption and custom sets of the buttons.
        /// This message box will not have a parent and be centered relative to the screen.
        /// </summary>
        /// <param name="owner">The owner window.</param>
        /// <param name="content">The message to display.</param>
        /// <param name="caption">The caption to display.</param>
        /// <param name="messageBoxButtons">Buttons enumeration.</param>
        /// <returns>The dialog result.</returns>
        public static DialogResult Show(IWin32Window owner, string content, string caption, MessageBoxButtons messageBoxButtons) {
            return Show(owner, content, caption, messageBoxButtons, MessageFormDefaultButton.Default);
        }

        /// <summary>
        /// Shows message box with a message, caption and custom sets of the buttons.
        /// This message box will not have a parent and be centered relative to the screen.
        /// </summary>
        /// <param name="owner">The owner window.</param>
        /// <param name="content">The message to display.</param>
        /// <param name="caption">The caption to display.</param>
        /// <param name="messageBoxButtons">Buttons enumeration.</param>
        /// <param name="icon">The icon to display.</param>
        /// <returns>The dialog result.</returns>
        public static DialogResult Show(IWin32Window owner, string content, string caption, MessageBoxButtons messageBoxButtons, Icon icon) {
            return Show(owner, content, caption, messageBoxButtons, MessageFormDefaultButton.Default, icon);
        }

        /// <summary>
        /// Shows message box with a message, caption and custom sets of the buttons.
        /// This message box will not have a parent and be centered relative to the screen.
        /// </summary>
        /// <param name="content">The message to display.</param>
        /// <param name="caption">The caption to display.</param>
        /// <param name="messageBoxButtons">Buttons enumeration.</param>
        /// <param name="defaultButton">The default button to set as focused.</param>
        /// <returns>The dialog result.</returns>
        public static DialogResult Show(string content, string caption, MessageBoxButtons messageBoxButtons, MessageFormDefaultButton defaultButton) {
            return Show(null, content, caption, messageBoxButtons, defaultButton, false, null);
        }

        /// <summary>
        /// Shows message box with a message, caption and custom sets of the buttons.
        /// This message box will not have a parent and be centered relative to the screen.
        /// </summary>
        /// <param name="content">The message to display.</param>
        /// <param name="caption">The caption to display.</param>
        /// <param name="messageBoxButtons">Buttons enumeration.</param>
        /// <param name="defaultButton">The default button to set as focused.</param>
        /// <param name="icon">The icon to display.</param>
        /// <returns>The dialog result.</returns>
        public static DialogResult Show(string content, string caption, MessageBoxButtons messageBoxButtons, MessageFormDefaultButton defaultButton, Icon icon) {
            return Show(null, content, caption, messageBoxButtons, defaultButton, false, icon);
        }

        /// <summary>
        /// Shows message box with a message, caption and custom sets of the buttons.
        /// This message box will not have a parent and be centered relative to the screen.
        /// </summary>
        /// <param name="owner">The owner window.</param>
        /// <param name="content">The message to display.</param>
        /// <param name="caption">The caption to display.</param>
        /// <param name="messageBoxButtons">Buttons enumeration.</param>
        /// <param name="defaultButton">The default button to set as focused.</param>
        /// <returns>The dialog result.</returns>
        public static DialogResult Show(IWin32Window owner, string content, string caption, MessageBoxButtons messageBoxButtons, MessageFormDefaultButton defaultButton) {
            return Show(owner, content, caption, messageBoxButtons, defaultButton, false, null);
        }

        /// <summary>
        /// Shows message box with a message, caption and custom sets of the buttons.
        /// This message box will not have a parent and be centered relative to the screen.
        /// </summary>
        /// <param name="owner">The owner window.</param>
        /// <param name="content">The message to display.</param>
        /// <param name="caption">The caption to display.</param>
        /// <param name="messageBoxButtons">Buttons enumeration.</param>
        /// <param name="defaultButton">The default button to set as focused.</param>
        /// <param name="icon">The icon to display.</param>
        /// <returns>The dialog result.</returns>
        public static DialogResult Show(IWin32Window owner, string content, string caption, MessageBoxButtons messageBoxButtons, MessageFormDefaultButton defaultButton, Icon icon) {
            return Show(owner, content, caption, messageBoxButtons, defaultButton, false, icon);
        }

        /// <summary>
        /// Shows message box with a message, caption and custom sets of the buttons.
        /// This message box will not have a parent and be centered relative to the screen.
        /// </summary>
        /// <param name="content">The message to display.</param>
        /// <param name="caption">The caption to display.</param>
        /// <param name="messageBoxButtons">Buttons enumeration.</param>
        /// <param name="defaultButton">The default button to set as focused.</param>
        /// <param name="isTopMost">Determines whether this form is the top most form</param>
        /// <returns>The dialog result.</returns>
        public static DialogResult Show(string content, string caption, MessageBoxButtons messageBoxButtons, MessageFormDefaultButton defaultButton, bool isTopMost) {
            return Show(null, content, caption, messageBoxButtons, defaultButton, isTopMost, null);
        }

        /// <summary>
        /// Shows message box with a message, caption and custom sets of the buttons.
        /// This message box will not have a parent and be centered relative to the screen.
        /// </summary>
        /// <param name="content">The message to display.</param>
        /// <param name="caption">The caption to display.</param>
        /// <param name="messageBoxButtons">Buttons enumeration.</param>
        /// <param name="defaultButton">The default button to set as focused.</param>
        /// <param name="isTopMost">Determines whether this form is the top most form</param>
        /// <param name="icon">The icon to display.</param>
        /// <returns>The dialog result.</returns>
        public static DialogResult Show(string content, string caption, MessageBoxButtons messageBoxButtons, MessageFormDefaultButton defaultButton, bool isTopMost, Icon icon) {
            return Show(null, content, caption, messageBoxButtons, defaultButton, isTopMost, icon);
        }

        /// <summary>
        /// Shows message box with a message, caption and custom sets of the buttons.
        /// This message box will not have a parent and be centered relative to the screen.
        /// </summary>
        /// <param name="owner">The owner window.</param>
        /// <param name="content">The message to display.</param>
        /// <param name="caption">The caption to display.</param>
        /// <param name="messageBoxButtons">Buttons enumeration.</param>
        /// <param name="defaultButton">The default button to set as focused.</param>
        /// <param name="isTopMost">Determines whether this form is the top most form</param>
        /// <param name="icon">The icon to display.</param>
        /// <returns>The dialog result.</returns>
        public static DialogResult Show(IWin32Window owner, string content, string caption, MessageBoxButtons messageBoxButtons, MessageFormDefaultButton defaultButton, bool isTopMost, Icon icon) {
            var messageForm = new ConnectToInternetMessageForm {
                Text = caption,
                m_DefaultButton = defaultButton,
                m_MessageBoxButtons = messageBoxButtons,
                TopMost = isTopMost
            };
            messageForm.SetButtonPanelVisible();
            messageForm.SetDefaultButton();
            messageForm.SetCancelButton();
            if (owner == null) {
                owner = GetFormOwner();
            }

            messageForm.StartPosition = (owner != null)
                                            ? FormStartPosition.CenterParent
                                            : FormStartPosition.CenterScreen;

            messageForm.ShowInTaskbar = (Process.GetCurrentProcess().MainWindowHandle == IntPtr.Zero);

            if (m_JumpManager != null && messageForm != null) {
                m_JumpManager.DialogInstance = messageForm;
            }

            return Window.ShowDialog(messageForm, owner);
        }

        #endregion

        private void ResizeForm() {
            SizeF sizeText;
            using (Graphics graphics = m_MessageLabel.CreateGraphics()) {
                var contentSize = new Size(m_MessageLabel.Width, Int32.MaxValue);

                sizeText = TextRenderer.MeasureText(graphics, m_MessageLabel.Text, m_MessageLabel.Font, contentSize, TextFormatFlags.WordBreak);
            }
            var newSize = new Size(m_MessageLabel.Width, (int)Math.Ceiling(sizeText.Height));
            m_MessageLabel.Size = newSize;
        }

        private void SetButtonPanelVisible() {
            Panel panel = m_DefaultButtonPanel;
            if (m_ButtonPanels.ContainsKey(m_MessageBoxButtons))
                panel = m_ButtonPanels[m_MessageBoxButtons];
            panel.Show();
        }

        private void SetCancelButton() {
            if (m_CancelButtons.ContainsKey(m_MessageBoxButtons))
                CancelButton = m_CancelButtons[m_MessageBoxButtons];
        }

        private void SetDefaultButton() {
            Button defaultButton = null;
            MessageFormDefaultButton defaultButtonIndex = m_DefaultButton;
            MessageBoxButtons messageBoxButton = m_MessageBoxButtons;
            switch (defaultButtonIndex) {
                case MessageFormDefaultButton.NoDefault:
                    break;
                case MessageFormDefaultButton.Default:
                    if (m_DefaultButtons.ContainsKey(messageBoxButton))
                        defaultButton = m_DefaultButtons[messageBoxButton];
                    break;
                default:
                    if (m_Buttons.ContainsKey(messageBoxButton)) {
                        Button[] buttons = m_Buttons[messageBoxButton];
                        if (buttons.Length > 0) {
                            defaultButtonIndex--;
                            if ((int)defaultButtonIndex >= 0 && (int)defaultButtonIndex < buttons.Length) {
                                defaultButton = buttons[(int)defaultButtonIndex];
                            }
                            else {
                                defaultButton = buttons[0];
                            }
                        }
                    }
                    break;
            }
            if (defaultButton != null) {
                defaultButton.TabIndex = 0;
            }
            else {
                if (m_ButtonPanels.ContainsKey(m_MessageBoxButtons)) {
                    Panel panel = m_ButtonPanels[m_MessageBoxButtons];
                    foreach (Control control in panel.Controls) {
                        control.TabStop = false;
                    }
                }
            }
        }

        private static Form GetFormOwner() {
            IntPtr foregroundWindow = GetActiveWindow();
            Form formOwner = null;
            if (foregroundWindow != IntPtr.Zero) {
                var control = FromHandle(foregroundWindow) as Form;
                if (control != null)
                    formOwner = control;
            }
            if (formOwner == null) {
                IntPtr mainWindow = Process.GetCurrentProcess().MainWindowHandle;
                formOwner = mainWindow != IntPtr.Zero ? FromHandle(mainWindow) as Form : null;
            }
            return formOwner;
        }

        private void m_MessageLabel_Resize(object sender, EventArgs e) {
            m_MessageLabel.Location = new Point(WhiteSpaceWidth, WhiteSpaceWidth);
            var additionalSize = new Size(m_MessageLabel.Width + 30,
                m_MessageLabel.Height + m_OKButton.Height + 45);
            Size = new Size(Width + additionalSize.Width - ClientSize.Width,
                Height + additionalSize.Height - ClientSize.Height);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(ConnectToInternetMessageForm));
            this.m_MessageLabel = new System.Windows.Forms.LinkLabel();
            this.m_OKPanel = new System.Windows.Forms.Panel();
            this.m_OKButton = new CommonControls.Button.CustomButton();
            this.m_OKPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_MessageLabel
            // 
            resources.ApplyResources(this.m_MessageLabel, "m_MessageLabel");
            this.m_MessageLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(187)))), ((int)(((byte)(187)))));
            this.m_MessageLabel.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(96)))), ((int)(((byte)(253)))));
            this.m_MessageLabel.Name = "m_MessageLabel";
            // 
            // m_OKPanel
            // 
            resources.ApplyResources(this.m_OKPanel, "m_OKPanel");
            this.m_OKPanel.Controls.Add(this.m_OKButton);
            this.m_OKPanel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_OKPanel.Name = "m_OKPanel";
            // 
            // m_OKButton
            // 
            resources.ApplyResources(this.m_OKButton, "m_OKButton");
            this.m_OKButton.ButtonStyle = CommonControls.Button.ButtonStyle.BlackBackgroundButton;
            this.m_OKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_OKButton.Name = "m_OKButton";
            this.m_OKButton.UseVisualStyleBackColor = false;
            // 
            // ConnectToInternetMessageForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(43, 43, 43);
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.m_OKPanel);
            this.Controls.Add(this.m_MessageLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConnectToInternetMessageForm";
            this.ShowInTaskbar = false;
            this.m_OKPanel.ResumeLayout(false);
            this.m_OKPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        #region Private Members

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.LinkLabel m_MessageLabel;
        private System.Windows.Forms.Panel m_OKPanel;
        private CustomButton m_OKButton;

        #endregion Private Members
    }
}
