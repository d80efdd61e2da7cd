/*
 * Shows a modal error dialog with a message, a formatted error code and an optional link on the
 * black frame. Every public ShowErrorMessage overload funnels into the seven-argument one. That
 * overload creates a private instance and fills its texts, then sizes the message label, whose
 * Resize handler grows the form to fit. It then uses dictionaries keyed by MessageBoxButtons to
 * pick which button panel to show and which buttons act as default and cancel. The constructor
 * must fill those dictionaries before the setters run. If the dialog closes without a button
 * click, a per-layout fallback DialogResult is applied.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Diagnostics;
using Inkjet.Diagnostics.Logging;
using CommonControls.Button;
using Inkjet.Utilities;
using CommonControls.Properties;

namespace CommonControls.Forms
{
    using Panel = System.Windows.Forms.Panel;
    using Label = System.Windows.Forms.Label;
    using Button = System.Windows.Forms.Button;

    /// <summary>
    /// 系统错误消息对话框(使用系统默认字体)
    /// </summary>
    [System.ComponentModel.DesignerCategory("form")]
    public sealed class SysDefaultFontErrorMessageForm : BlackFadeForm
    {
        #region const and readonly field

        private const MessageBoxButtons DefaultButtonSettings = MessageBoxButtons.OK;

        /// <summary>
        /// These maps all share the same keys: OK, YesNo, RetryCancel and OKCancel. Each setter
        /// first checks ContainsKey, so a layout that is not mapped simply gets no panel, default
        /// or cancel button from them.
        /// </summary>
        private readonly Dictionary<MessageBoxButtons, Panel> m_ButtonPanels = new Dictionary<MessageBoxButtons, Panel>();
        private readonly Dictionary<MessageBoxButtons, Button[]> m_Buttons = new Dictionary<MessageBoxButtons, Button[]>();
        private readonly Dictionary<MessageBoxButtons, Button> m_DefaultButtons = new Dictionary<MessageBoxButtons, Button>();
        private readonly Dictionary<MessageBoxButtons, Button> m_CancelButtons = new Dictionary<MessageBoxButtons, Button>();
        private readonly Dictionary<MessageBoxButtons, DialogResult> m_DefaultDialogResult = new Dictionary<MessageBoxButtons, DialogResult>();
        private readonly Panel m_DefaultButtonPanel;
        private const int WhiteSpaceWidth = 15;

        #endregion

        #region field

        private MessageFormDefaultButton m_DefaultButton;
        private MessageBoxButtons m_MessageBoxButtons;
        /// <summary>
        /// This is set by any result button's Click handler. MessageForm_FormClosed reads it to
        /// tell a button close from any other close.
        /// </summary>
        private bool m_DialogResultSet;
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Label m_MessageLabel;
        private CommonControls.Button.CustomButton m_YesButton;
        private CommonControls.Button.CustomButton m_NoButton;
        private CommonControls.Button.CustomButton m_OKButton;
        private System.Windows.Forms.Panel m_YesNoPanel;
        private System.Windows.Forms.Panel m_OKPanel;
        private System.Windows.Forms.Label m_ErrorCodeLabel;
        private System.Windows.Forms.Panel m_RetryCancelPanel;
        private CommonControls.Button.CustomButton m_RetryButton;
        private CommonControls.Button.CustomButton m_CancelButton;
        private Panel m_OKCancelPanel;
        private CustomButton m_OKButton2;
        private CustomButton m_CancelButton2;
        private System.Windows.Forms.LinkLabel m_ErrorURLLink;

        #endregion

        #region constructor

        private SysDefaultFontErrorMessageForm()
            : base()
        {
            // InitializeComponent has to run first because the maps store references to the
            // designer-created buttons and panels. Filling the maps earlier would store nulls.
            InitializeComponent();
            // The Yes/No panel is the fallback that SetButtonPanelVisible shows for a layout with
            // no entry in m_ButtonPanels.
            m_DefaultButtonPanel = m_YesNoPanel;
            InitializeButtonPanelsMap();
            InitializeDefaultButtonsMap();
            InitializeButtonsMap();
            InitializeDefaultDialogResultMap();
            InitializeCancelButtonsMap();
            // Each instance takes whatever DefaultIcon holds at construction. ShowErrorMessage
            // then overrides it with the caller's icon when one is given.
            Icon = DefaultIcon;
        }
        #endregion

        #region internal static field

        private static Icon m_DefaultIcon = Resources.AiO;

        #endregion

        #region public properties
        public static Icon DefaultIcon
        {
            get
            {
                return m_DefaultIcon;
            }
            set
            {
                // Null and unchanged values are ignored, so once the resource icon is loaded the
                // getter keeps returning the last non-null icon assigned.
                if (null == value || m_DefaultIcon == value)
                {
                    return;
                }
                m_DefaultIcon = value;
            }
        }

        #endregion

        private void SetControlFont(Control control)
        {
            if (control is Label || control is CustomButton)
            {
                // Font.Size is in the font's own unit. If the original font was in points, the
                // same number is reused here as a pixel size.
                float fontSize = control.Font.Size;
                control.Font = new Font(Control.DefaultFont.Name, fontSize, FontStyle.Regular, GraphicsUnit.Pixel);
            }
        }

        /// <summary>
        /// 只支持系统字体的设置
        /// </summary>
        private void InitializeControlFont()
        {
            // Only one level is searched: direct children of the form, plus the direct children of
            // panels. Controls nested deeper keep their fonts.
            foreach (Control control in Controls)
            {
                if (control is Panel)
                {
                    foreach (Control subControl in control.Controls)
                    {
                        SetControlFont(subControl);
                    }
                }
                else
                {
                    SetControlFont(control);
                }
            }
        }

        #region init map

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
            // These are the results applied when the dialog closes without a button click. Yes/No
            // falls back to No, and Retry/Cancel and OK/Cancel fall back to Cancel.
            m_DefaultDialogResult.Add(MessageBoxButtons.YesNo, DialogResult.No);
            m_DefaultDialogResult.Add(MessageBoxButtons.RetryCancel, DialogResult.Cancel);
            m_DefaultDialogResult.Add(MessageBoxButtons.OKCancel, DialogResult.Cancel);
        }

        private void InitializeCancelButtonsMap()
        {
            // For the OK layout the single OK button is both the cancel button and the default, so
            // Esc and Enter lead to the same result.
            m_CancelButtons.Add(MessageBoxButtons.OK, this.m_OKButton);
            m_CancelButtons.Add(MessageBoxButtons.YesNo, this.m_NoButton);
            m_CancelButtons.Add(MessageBoxButtons.RetryCancel, this.m_CancelButton);
            m_CancelButtons.Add(MessageBoxButtons.OKCancel, this.m_CancelButton2);
        }

        private void InitializeDefaultButtonsMap()
        {
            m_DefaultButtons.Add(MessageBoxButtons.OK, this.m_OKButton);
            m_DefaultButtons.Add(MessageBoxButtons.YesNo, this.m_NoButton);
            m_DefaultButtons.Add(MessageBoxButtons.RetryCancel, this.m_RetryButton);
            m_DefaultButtons.Add(MessageBoxButtons.OKCancel, this.m_OKButton2);
        }

        private void InitializeButtonsMap()
        {
            m_Buttons.Add(MessageBoxButtons.OK, new Button[] { this.m_OKButton });
            // Array order sets the button numbering that SetDefaultButton uses for non-Default
            // choices. The first entry is the fallback.
            m_Buttons.Add(MessageBoxButtons.YesNo, new Button[] { this.m_YesButton, this.m_NoButton });
            m_Buttons.Add(MessageBoxButtons.RetryCancel, new Button[] { this.m_RetryButton, this.m_CancelButton });
            m_Buttons.Add(MessageBoxButtons.OKCancel, new Button[] { this.m_OKButton2, this.m_CancelButton2 });
        }

        #endregion

        #region show message functions

        public static void ShowErrorMessage(string content, string caption, string errorCode, string errorUrl)
        {
            ShowErrorMessage(null, content, caption, errorCode, errorUrl, false, null);
        }

        public static void ShowErrorMessage(string content, string caption, string errorCode, string errorUrl, Icon icon)
        {
            ShowErrorMessage(null, content, caption, errorCode, errorUrl, false, icon);
        }

        public static void ShowErrorMessage(IWin32Window owner, string content, string caption, string errorCode)
        {
            ShowErrorMessage(owner, content, caption, errorCode, string.Empty, false, null);
        }

        public static void ShowErrorMessage(IWin32Window owner, string content, string caption, string errorCode, string errorUrl)
        {
            ShowErrorMessage(owner, content, caption, errorCode, errorUrl, false, null);
        }

        public static void ShowErrorMessage(IWin32Window owner, string content, string caption, string errorCode, string errorUrl, Icon icon)
        {
            ShowErrorMessage(owner, content, caption, errorCode, errorUrl, false, icon);
        }

        public static void ShowErrorMessage(IWin32Window owner, string content, string caption, string errorCode, Icon icon)
        {
            ShowErrorMessage(owner, content, caption, errorCode, string.Empty, false, icon);
        }

        [DllImport("user32.dll")]
        static extern IntPtr GetActiveWindow();

        public static void ShowErrorMessage(IWin32Window owner, string content, string caption, string errorCode, string errorUrl,
            bool topMost, Icon icon)
        {
            var form = new SysDefaultFontErrorMessageForm();
            form.m_MessageLabel.Text = content;
            form.Text = caption;
            form.m_DefaultButton = MessageFormDefaultButton.Button1;
            // This path always uses the OK layout with the first button as default, so only the OK
            // panel and its button are set up here.
            form.m_MessageBoxButtons = MessageBoxButtons.OK;
            // The error code label's resource text is used as a composite format string, so its
            // placeholder receives errorCode. If the text has no placeholder it is left unchanged,
            // and stray braces would make string.Format throw.
            form.m_ErrorCodeLabel.Text = string.Format(form.m_ErrorCodeLabel.Text, errorCode);
            form.m_ErrorCodeLabel.Show();
            form.m_ErrorURLLink.Show();
            form.ErrorURL = errorUrl;
            if (string.IsNullOrEmpty(errorUrl))
            {
                // With no URL, the link text stays visible but its clickable area is empty, so
                // there is nothing to click.
                form.m_ErrorURLLink.LinkArea = new LinkArea(0, 0);
            }
            form.TopMost = topMost;
            form.Icon = icon ?? DefaultIcon;
            // Resizing the label here raises its Resize event, which sizes the form before it is
            // shown.
            form.ResizeForm();
            form.SetButtonPanelVisible();
            form.SetDefaultButton();
            form.SetCancelButton();
            if (null == owner)
            {
                // When no owner is given, the owner is taken from the active window, or otherwise
                // from the process main window. If neither maps to a Form, it stays null and the
                // dialog centres on the screen.
                owner = GetFormOwner();
            }
            form.StartPosition = null != owner
                ? FormStartPosition.CenterParent
                : FormStartPosition.CenterScreen;
            // The dialog gets a taskbar entry only when the process has no main window. In that
            // case nothing else would let the user find it.
            form.ShowInTaskbar = Process.GetCurrentProcess().MainWindowHandle == IntPtr.Zero;
            Window.ShowDialog(form, owner);
            return;
        }

        #endregion

        public string ErrorURL { get; set; }

        private void ResizeForm()
        {
            SizeF sf;
            using (Graphics g = m_MessageLabel.CreateGraphics())
            {
                // The current label width limits the text and the height is unbounded, so
                // WordBreak wraps the text at the label width. Only the height changes. For
                // example, text that wraps to three 15-pixel lines gives a 45-pixel-high label.
                Size maxSize = new Size(m_MessageLabel.Width, int.MaxValue);
                sf = TextRenderer.MeasureText(g, m_MessageLabel.Text, m_MessageLabel.Font,
                    maxSize, TextFormatFlags.WordBreak);
            }
            Size size = new Size(m_MessageLabel.Width, (int)Math.Ceiling(sf.Height));
            m_MessageLabel.Size = size;
        }

        private void SetButtonPanelVisible()
        {
            Panel panel = m_DefaultButtonPanel;
            if (m_ButtonPanels.ContainsKey(m_MessageBoxButtons))
            {
                // Only the chosen panel is made visible here. Layouts without a map entry fall
                // back to the Yes/No panel.
                panel = m_ButtonPanels[m_MessageBoxButtons];
            }
            panel.Show();
        }

        private void SetCancelButton()
        {
            if (m_CancelButtons.ContainsKey(m_MessageBoxButtons))
            {
                this.CancelButton = m_CancelButtons[m_MessageBoxButtons];
            }
        }

        private void SetDefaultButton()
        {
            Button button = null;
            MessageFormDefaultButton defaultButton = m_DefaultButton;
            MessageBoxButtons messageBoxButtons = m_MessageBoxButtons;
            // Default takes the layout's mapped default button, and None chooses no button. Any
            // other value is decremented and used as an index into the layout's button array, with
            // out-of-range results falling back to the first button. For example, a decremented
            // value of 1 on the two-button Yes/No layout picks No.
            switch (defaultButton)
            {
                case MessageFormDefaultButton.Default:
                    if (m_DefaultButtons.ContainsKey(messageBoxButtons))
                    {
                        button = m_DefaultButtons[messageBoxButtons];
                    }
                    break;
                case MessageFormDefaultButton.None:
                    break;
                default:
                    {
                        if (m_Buttons.ContainsKey(messageBoxButtons))
                        {
                            Button[] buttons = m_Buttons[messageBoxButtons];
                            if (buttons.Length > 0)
                            {
                                --defaultButton;
                                if ((int)defaultButton >= 0 && (int)defaultButton < buttons.Length)
                                {
                                    button = buttons[(int)defaultButton];
                                }
                                else
                                {
                                    button = buttons[0];
                                }
                            }
                        }
                        break;
                    }
            }
            if (null != button)
            {
                // TabIndex 0 puts the chosen button first in its panel's tab order.
                button.TabIndex = 0;
            }
            else
            {
                if (m_ButtonPanels.ContainsKey(m_MessageBoxButtons))
                {
                    Panel panel = m_ButtonPanels[m_MessageBoxButtons];
                    // When no default button is chosen, every control in the layout's panel loses
                    // its tab stop, so Tab never lands on a button.
                    foreach (Control c in panel.Controls)
                    {
                        c.TabStop = false;
                    }
                }
            }
        }

        private static Form GetFormOwner()
        {
            // GetActiveWindow returns the active window attached to the calling thread.
            // Control.FromHandle only yields a Form for windows created by this process's Windows
            // Forms code, and otherwise returns null.
            IntPtr hwnd = GetActiveWindow();
            Form owner = null;
            if (IntPtr.Zero != hwnd)
            {
                Form form = Control.FromHandle(hwnd) as Form;
                if (null != form)
                {
                    owner = form;
                }
            }
            if (null == owner)
            {
                IntPtr iptrCurForm = Process.GetCurrentProcess().MainWindowHandle;
                owner = (IntPtr.Zero != iptrCurForm) ? Control.FromHandle(iptrCurForm) as Form : null;
            }
            return owner;
        }

        private void m_MessageLabel_Resize(object sender, EventArgs e)
        {
            // The label sits at a 15-pixel margin. The desired client area adds 30 to the label
            // width (15 on each side) and, to the label height, adds the button height, 45 pixels
            // and the error code label height. The outer size changes by the difference from the
            // current client size, which keeps the border thickness. For example, a 300x45 label,
            // a 25-pixel button and a 15-pixel code label give a 330x130 client area. A 346x150
            // form whose client area is 330x119 becomes 346x161.
            m_MessageLabel.Location = new Point(WhiteSpaceWidth, WhiteSpaceWidth + 0);
            Size messageLabelWhiteSpace = new Size(m_MessageLabel.Width + 30,
                m_MessageLabel.Height + m_YesButton.Height + 45 + m_ErrorCodeLabel.Height);
            Size = new Size(this.Width + messageLabelWhiteSpace.Width - ClientSize.Width,
                this.Height + messageLabelWhiteSpace.Height - ClientSize.Height);
        }

        private void DialogResultButton_Click(object sender, EventArgs e)
        {
            // Every result button shares this handler. Their DialogResult properties already carry
            // the result, so only the flag is recorded.
            m_DialogResultSet = true;
        }

        private void MessageForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // A close from a button keeps that button's result. Any other close, such as the
            // frame's close button, gets the layout's fallback result from m_DefaultDialogResult.
            if (m_DialogResultSet)
            {
                return;
            }
            if (m_DefaultDialogResult.ContainsKey(m_MessageBoxButtons))
            {
                DialogResult = m_DefaultDialogResult[m_MessageBoxButtons];
            }
        }

        private void m_ErrorLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // Any exception from opening the URL is logged at Error level and does not
                // propagate out of the click handler.
                WebUtility.OpenURL(ErrorURL);
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogLevel.Error, this);
            }
        }
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer component container before the base form releases its own
            // resources.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
			ComponentResourceManager resources = new ComponentResourceManager(typeof(SysDefaultFontErrorMessageForm));
			m_MessageLabel = new System.Windows.Forms.Label();
			m_YesButton = new CommonControls.Button.CustomButton();
			m_NoButton = new CommonControls.Button.CustomButton();
			m_OKButton = new CommonControls.Button.CustomButton();
			m_YesNoPanel = new System.Windows.Forms.Panel();
			m_OKPanel = new System.Windows.Forms.Panel();
			m_ErrorCodeLabel = new System.Windows.Forms.Label();
			m_RetryCancelPanel = new System.Windows.Forms.Panel();
			m_RetryButton = new CommonControls.Button.CustomButton();
			m_CancelButton = new CommonControls.Button.CustomButton();
			m_OKCancelPanel = new System.Windows.Forms.Panel();
			m_OKButton2 = new CommonControls.Button.CustomButton();
			m_CancelButton2 = new CommonControls.Button.CustomButton();
			m_ErrorURLLink = new System.Windows.Forms.LinkLabel();
			m_YesNoPanel.SuspendLayout();
			m_OKPanel.SuspendLayout();
			m_RetryCancelPanel.SuspendLayout();
			m_OKCancelPanel.SuspendLayout();
			SuspendLayout();
			resources.ApplyResources(m_MessageLabel, "m_MessageLabel");
			m_MessageLabel.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
			m_MessageLabel.Name = "m_MessageLabel";
			m_MessageLabel.Resize += new System.EventHandler(m_MessageLabel_Resize);
			resources.ApplyResources(m_YesButton, "m_YesButton");
			m_YesButton.ButtonStyle = CommonControls.Button.ButtonStyle.Gray;
			m_YesButton.DialogResult = System.Windows.Forms.DialogResult.Yes;
			m_YesButton.Name = "m_YesButton";
			m_YesButton.UseVisualStyleBackColor = false;
			m_YesButton.Click += new System.EventHandler(DialogResultButton_Click);
			resources.ApplyResources(m_NoButton, "m_NoButton");
			m_NoButton.ButtonStyle = CommonControls.Button.ButtonStyle.Gray;
			m_NoButton.DialogResult = System.Windows.Forms.DialogResult.No;
			m_NoButton.Name = "m_NoButton";
			m_NoButton.UseVisualStyleBackColor = false;
			m_NoButton.Click += new System.EventHandler(DialogResultButton_Click);
			resources.ApplyResources(m_OKButton, "m_OKButton");
			m_OKButton.ButtonStyle = CommonControls.Button.ButtonStyle.Gray;
			m_OKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			m_OKButton.Name = "m_OKButton";
			m_OKButton.UseVisualStyleBackColor = false;
			m_OKButton.Click += new System.EventHandler(DialogResultButton_Click);
			resources.ApplyResources(m_YesNoPanel, "m_YesNoPanel");
			m_YesNoPanel.Controls.Add(m_YesButton);
			m_YesNoPanel.Controls.Add(m_NoButton);
			m_YesNoPanel.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
			m_YesNoPanel.Name = "m_YesNoPanel";
			resources.ApplyResources(m_OKPanel, "m_OKPanel");
			m_OKPanel.Controls.Add(m_OKButton);
			m_OKPanel.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
			m_OKPanel.Name = "m_OKPanel";
			resources.ApplyResources(m_ErrorCodeLabel, "m_ErrorCodeLabel");
			m_ErrorCodeLabel.BackColor = System.Drawing.Color.Transparent;
			m_ErrorCodeLabel.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
			m_ErrorCodeLabel.Name = "m_ErrorCodeLabel";
			m_ErrorCodeLabel.TabStop = true;
			resources.ApplyResources(m_RetryCancelPanel, "m_RetryCancelPanel");
			m_RetryCancelPanel.Controls.Add(m_RetryButton);
			m_RetryCancelPanel.Controls.Add(m_CancelButton);
			m_RetryCancelPanel.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
			m_RetryCancelPanel.Name = "m_RetryCancelPanel";
			resources.ApplyResources(m_RetryButton, "m_RetryButton");
			m_RetryButton.ButtonStyle = CommonControls.Button.ButtonStyle.Gray;
			m_RetryButton.DialogResult = System.Windows.Forms.DialogResult.Retry;
			m_RetryButton.Name = "m_RetryButton";
			m_RetryButton.UseVisualStyleBackColor = false;
			m_RetryButton.Click += new System.EventHandler(DialogResultButton_Click);
			resources.ApplyResources(m_CancelButton, "m_CancelButton");
			m_CancelButton.ButtonStyle = CommonControls.Button.ButtonStyle.Gray;
			m_CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			m_CancelButton.Name = "m_CancelButton";
			m_CancelButton.UseVisualStyleBackColor = false;
			m_CancelButton.Click += new System.EventHandler(DialogResultButton_Click);
			resources.ApplyResources(m_OKCancelPanel, "m_OKCancelPanel");
			m_OKCancelPanel.Controls.Add(m_OKButton2);
			m_OKCancelPanel.Controls.Add(m_CancelButton2);
			m_OKCancelPanel.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
			m_OKCancelPanel.Name = "m_OKCancelPanel";
			resources.ApplyResources(m_OKButton2, "m_OKButton2");
			m_OKButton2.ButtonStyle = CommonControls.Button.ButtonStyle.Gray;
			m_OKButton2.DialogResult = System.Windows.Forms.DialogResult.OK;
			m_OKButton2.Name = "m_OKButton2";
			m_OKButton2.UseVisualStyleBackColor = false;
			m_OKButton2.Click += new System.EventHandler(DialogResultButton_Click);
			resources.ApplyResources(m_CancelButton2, "m_CancelButton2");
			m_CancelButton2.ButtonStyle = CommonControls.Button.ButtonStyle.Gray;
			m_CancelButton2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			m_CancelButton2.Name = "m_CancelButton2";
			m_CancelButton2.UseVisualStyleBackColor = false;
			m_CancelButton2.Click += new System.EventHandler(DialogResultButton_Click);
			m_ErrorURLLink.ActiveLinkColor = System.Drawing.Color.FromArgb(0, 96, 253);
			resources.ApplyResources(m_ErrorURLLink, "m_ErrorURLLink");
			m_ErrorURLLink.BackColor = System.Drawing.Color.Transparent;
			m_ErrorURLLink.ForeColor = System.Drawing.Color.FromArgb(0, 96, 253);
			m_ErrorURLLink.LinkColor = System.Drawing.Color.FromArgb(0, 96, 253);
			m_ErrorURLLink.Name = "m_ErrorURLLink";
			m_ErrorURLLink.TabStop = true;
			m_ErrorURLLink.VisitedLinkColor = System.Drawing.Color.FromArgb(0, 96, 253);
			m_ErrorURLLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(m_ErrorLinkLabel_LinkClicked);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			BackColor = System.Drawing.Color.FromArgb(43, 43, 43);
			resources.ApplyResources(this, "$this");
			Controls.Add(m_ErrorURLLink);
			Controls.Add(m_ErrorCodeLabel);
			Controls.Add(m_MessageLabel);
			Controls.Add(m_YesNoPanel);
			Controls.Add(m_OKPanel);
			Controls.Add(m_OKCancelPanel);
			Controls.Add(m_RetryCancelPanel);
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "SysDefaultFontErrorMessageForm";
			ShowInTaskbar = false;
			FormClosed += new System.Windows.Forms.FormClosedEventHandler(MessageForm_FormClosed);
			m_YesNoPanel.ResumeLayout(false);
			m_YesNoPanel.PerformLayout();
			m_OKPanel.ResumeLayout(false);
			m_OKPanel.PerformLayout();
			m_RetryCancelPanel.ResumeLayout(false);
			m_RetryCancelPanel.PerformLayout();
			m_OKCancelPanel.ResumeLayout(false);
			m_OKCancelPanel.PerformLayout();
			ResumeLayout(false);
			PerformLayout();
        }
        #endregion
    }
}
