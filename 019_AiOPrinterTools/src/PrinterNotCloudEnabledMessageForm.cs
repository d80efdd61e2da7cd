#region Using Directives

using Inkjet.Core;

using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Inkjet.Utilities;
using System.Collections.Generic;
using Inkjet.Configuration;
using Inkjet.Localization;
using CommonControls.Forms;

#endregion

namespace AiOPrinterTools
{
    /// <summary>
    /// Modal dark-themed dialog with a link label and a checkbox. Show returns the clicked button
    /// and, through isChecked, the checkbox state read after the dialog closes. Only
    /// MessageBoxButtons.OKCancel has entries in the button maps.
    /// </summary>
    [DesignerCategory("form")]
    public sealed class PrinterNotCloudEnabledMessageForm : BlackFadeForm
    {
        #region Constants
        /// <summary>
        /// Default message box button settings.
        /// </summary>
        private const MessageBoxButtons DefaultButtonSettings = MessageBoxButtons.OK;

        /// <summary>
        /// Indicate the width of the white space.
        /// </summary>
        private const int WhiteSpaceWidth = 15;
        #endregion
        #region Fields

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.LinkLabel m_MessageLabel;
        private CommonControls.CheckBox.CustomCheckBox m_CheckBox;
        private System.Windows.Forms.Panel m_OKCancelPanel;
        private CommonControls.Button.CustomButton m_CancelButton2;
        private CommonControls.Button.CustomButton m_OKButton2;
        /// <summary>
        /// The default message button panel.
        /// </summary>
        private readonly Panel m_DefaultButtonPanel;

        /// <summary>
        /// A collection of button panels.
        /// </summary>
        private readonly Dictionary<MessageBoxButtons, Panel> m_ButtonPanels;

        /// <summary>
        /// A collection of buttons.
        /// </summary>
        private readonly Dictionary<MessageBoxButtons, Button[]> m_Buttons;

        /// <summary>
        /// A collection of default buttons.
        /// </summary>
        private readonly Dictionary<MessageBoxButtons, Button> m_DefaultButtons;

        /// <summary>
        /// A collection of cancel buttons.
        /// </summary>
        private readonly Dictionary<MessageBoxButtons, Button> m_CancelButtons;

        /// <summary>
        /// A collection of default dialog results.
        /// </summary>
        private readonly Dictionary<MessageBoxButtons, DialogResult> m_DefaultDialogResult;

        /// <summary>
        /// Shared by every instance. The constructor copies it into each form's Icon, so a change
        /// affects only dialogs created after it.
        /// </summary>
        private static Icon m_DefaultIcon = global::AiOPrinterTools.Properties.Resources.AiO;

        private MessageFormDefaultButton m_DefaultButton;
        private MessageBoxButtons m_MessageBoxButtons;

        /// <summary>
        /// Static and shared by all dialogs. Each constructor replaces it with the service-locator
        /// instance when a locator exists. If that lookup returns null, the field stays null for
        /// every later Show, which is why both uses are guarded.
        /// </summary>
        private static JumpManager m_JumpManager = new JumpManager();

        #endregion
        #region Win32 API Declaration
        /// <summary>
        /// To get the active window.
        /// </summary>
        /// <returns> The handle to the active window. </returns>
        [DllImport("user32.dll")]
        private static extern IntPtr GetActiveWindow();
        #endregion
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrinterNotCloudEnabledMessageForm));
            this.m_MessageLabel = new System.Windows.Forms.LinkLabel();
            this.m_CheckBox = new CommonControls.CheckBox.CustomCheckBox();
            this.m_OKCancelPanel = new System.Windows.Forms.Panel();
            this.m_CancelButton2 = new CommonControls.Button.CustomButton();
            this.m_OKButton2 = new CommonControls.Button.CustomButton();
            this.m_OKCancelPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_MessageLabel
            // 
            resources.ApplyResources(this.m_MessageLabel, "m_MessageLabel");
            this.m_MessageLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(187)))), ((int)(((byte)(187)))));
            this.m_MessageLabel.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(96)))), ((int)(((byte)(253)))));
            this.m_MessageLabel.Name = "m_MessageLabel";
            this.m_MessageLabel.TabStop = true;
            this.m_MessageLabel.UseCompatibleTextRendering = true;
            this.m_MessageLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.m_MessageLabel_LinkClicked);
            // 
            // m_CheckBox
            // 
            resources.ApplyResources(this.m_CheckBox, "m_CheckBox");
            this.m_CheckBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.m_CheckBox.Checked = true;
            this.m_CheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.m_CheckBox.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(187)))), ((int)(((byte)(187)))));
            this.m_CheckBox.ForeColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(77)))), ((int)(((byte)(77)))), ((int)(((byte)(77)))));
            this.m_CheckBox.Name = "m_CheckBox";
            this.m_CheckBox.UseVisualStyleBackColor = false;
            // 
            // m_OKCancelPanel
            // 
            resources.ApplyResources(this.m_OKCancelPanel, "m_OKCancelPanel");
            this.m_OKCancelPanel.Controls.Add(this.m_CancelButton2);
            this.m_OKCancelPanel.Controls.Add(this.m_OKButton2);
            this.m_OKCancelPanel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_OKCancelPanel.Name = "m_OKCancelPanel";
            // 
            // m_CancelButton2
            // 
            resources.ApplyResources(this.m_CancelButton2, "m_CancelButton2");
            this.m_CancelButton2.ButtonStyle = CommonControls.Button.ButtonStyle.GreenBlackButton;
            this.m_CancelButton2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_CancelButton2.Name = "m_CancelButton2";
            this.m_CancelButton2.UseVisualStyleBackColor = false;
            // 
            // m_OKButton2
            // 
            resources.ApplyResources(this.m_OKButton2, "m_OKButton2");
            this.m_OKButton2.ButtonStyle = CommonControls.Button.ButtonStyle.GreenBlackButton;
            this.m_OKButton2.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_OKButton2.Name = "m_OKButton2";
            this.m_OKButton2.UseVisualStyleBackColor = false;
            // 
            // $this
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.m_OKCancelPanel);
            this.Controls.Add(this.m_CheckBox);
            this.Controls.Add(this.m_MessageLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PrinterNotCloudEnabledMessageForm";
            this.ShowInTaskbar = false;
            this.m_OKCancelPanel.ResumeLayout(false);
            this.m_OKCancelPanel.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        #region Properties
        /// <summary>
        /// Get or set the form icon image. This is a static property.
        /// </summary>
        public static Icon DefaultIcon
        {
            get
            {
                return m_DefaultIcon;
            }
            set
            {
                // Null is ignored, so DefaultIcon keeps a non-null value only if the resource icon
                // it starts with is non-null.
                if ((value == null) || (m_DefaultIcon == value))
                    return;

                m_DefaultIcon = value;
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="PrinterNotCloudEnabledMessageForm"/> class.
        /// </summary>
        private PrinterNotCloudEnabledMessageForm()
        {
            // The readonly maps must be created here, before the Initialize*Map calls below fill
            // them.
            m_ButtonPanels = new Dictionary<MessageBoxButtons, Panel>();
            m_Buttons = new Dictionary<MessageBoxButtons, Button[]>();
            m_DefaultButtons = new Dictionary<MessageBoxButtons, Button>();
            m_CancelButtons = new Dictionary<MessageBoxButtons, Button>();
            m_DefaultDialogResult = new Dictionary<MessageBoxButtons, DialogResult>();

            // Must run before the maps are filled and before m_DefaultButtonPanel is taken. The
            // panel and buttons stored in them are created here and are null until then.
            InitializeComponent();

            // The static manager is overwritten on every construction, not only the first.
            if (ServiceLocator.Current != null)
                m_JumpManager = ServiceLocator.Current.GetService<JumpManager>();
            // The flag is set on the shared manager and is never reset in this class.
            if (m_JumpManager != null)
                m_JumpManager.isModelForm = true;
            // Fallback panel for any MessageBoxButtons value without its own entry. It is the
            // OK/Cancel panel, the only one this form has.
            m_DefaultButtonPanel = m_OKCancelPanel;

            // Initialize the collections.
            InitializeButtonPanelsMap();
            // These calls can run in any order among themselves. All of them need the controls
            // from InitializeComponent.
            InitializeDefaultButtonsMap();
            InitializeButtonsMap();
            InitializeDefaultDialogResultMap();
            InitializeCancelButtonsMap();

            // Set the application icon.
            this.Icon = DefaultIcon;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Initialize the <see cref="m_ButtonPanels"/>.
        /// </summary>
        private void InitializeButtonPanelsMap()
        {
            // OKCancel is the only key. Every other value, including the MessageBoxButtons.OK
            // passed by the overloads without a buttons argument, falls back to the default panel
            // and gets no default or cancel button mapping.
            m_ButtonPanels.Add(MessageBoxButtons.OKCancel, m_OKCancelPanel);
        }

        /// <summary>
        /// Initialize the <see cref="m_DefaultDialogResult"/>.
        /// </summary>
        private void InitializeDefaultDialogResultMap()
        {
            m_DefaultDialogResult.Add(MessageBoxButtons.OKCancel, DialogResult.Cancel);
        }

        /// <summary>
        /// Initialize the <see cref="m_CancelButtons"/>.
        /// </summary>
        private void InitializeCancelButtonsMap()
        {
            // This entry becomes the form's CancelButton, so Escape closes the dialog with
            // DialogResult.Cancel.
            m_CancelButtons.Add(MessageBoxButtons.OKCancel, this.m_CancelButton2);
        }

        /// <summary>
        /// Initialize the <see cref="m_DefaultButtons"/>.
        /// </summary>
        private void InitializeDefaultButtonsMap()
        {
            // Used when defaultButton is DefaultDialogResult. OK becomes the first tab stop.
            m_DefaultButtons.Add(MessageBoxButtons.OKCancel, this.m_OKButton2);
        }

        /// <summary>
        /// Initialize the <see cref="m_Buttons"/>.
        /// </summary>
        private void InitializeButtonsMap()
        {
            // Array order defines the positions that MessageFormDefaultButton values select:
            // position 0 is OK and position 1 is Cancel.
            m_Buttons.Add(MessageBoxButtons.OKCancel, new Button[] { this.m_OKButton2, this.m_CancelButton2 });
        }
        #endregion

        #region Show Methods
        /// <summary>
        /// Displays a message box in front of the specified object and with the specified text.
        /// </summary>
        /// <param name="content"> The text to display in the message box. </param>
        /// <returns> One of the <see cref="DialogResult"/> values. </returns>
        /// <exception cref="InvalidOperationException"> Indicate if the calling thread cannot access the underlying UI element. </exception>
        public static DialogResult Show(string content, out bool isChecked)
        {
            // Every overload ends in the eight-argument Show. Missing arguments become a null
            // owner, an empty caption, OK buttons, DefaultDialogResult, not topmost and a null
            // icon.
            return Show(null, content, string.Empty, out isChecked);
        }

        /// <summary>
        /// Displays a message box in front of the specified object and with the specified text.
        /// </summary>
        /// <param name="content"> The text to display in the message box. </param>
        /// <param name="icon"> One of the <see cref="Icon"/> icon.</param>
        /// <returns> One of the <see cref="DialogResult"/> values. </returns>
        /// <exception cref="InvalidOperationException"> Indicate if the calling thread cannot access the underlying UI element. </exception>
        public static DialogResult Show(string content, Icon icon, out bool isChecked)
        {
            return Show(null, content, string.Empty, icon, out isChecked);
        }

        /// <summary>
        /// Displays a message box in front of the specified object and with the specified text.
        /// </summary>
        /// <param name="content"> The text to display in the message box. </param>
        /// <param name="caption"> The caption of the message box. </param>
        /// <returns> One of the <see cref="DialogResult"/> values. </returns>
        /// <exception cref="InvalidOperationException"> Indicate if the calling thread cannot access the underlying UI element. </exception>
        public static DialogResult Show(string content, string caption, out bool isChecked)
        {
            return Show(null, content, caption, out isChecked);
        }

        /// <summary>
        /// Displays a message box in front of the specified object and with the specified text.
        /// </summary>
        /// <param name="content"> The text to display in the message box. </param>
        /// <param name="caption"> The caption of the message box. </param>
        /// <param name="icon"> One of the <see cref="Icon"/> icon.</param>
        /// <returns> One of the <see cref="DialogResult"/> values. </returns>
        /// <exception cref="InvalidOperationException"> Indicate if the calling thread cannot access the underlying UI element. </exception>
        public static DialogResult Show(string content, string caption, Icon icon, out bool isChecked)
        {
            return Show(null, content, caption, icon, out isChecked);
        }

        /// <summary>
        /// Displays a message box in front of the specified object and with the specified text.
        /// </summary>
        /// <param name="owner"> The owner window. </param>
        /// <param name="content"> The text to display in the message box. </param>
        /// <returns> One of the <see cref="DialogResult"/> values. </returns>
        /// <exception cref="InvalidOperationException"> Indicate if the calling thread cannot access the underlying UI element. </exception>
        public static DialogResult Show(IWin32Window owner, string content, out bool isChecked)
        {
            return Show(owner, content, string.Empty, out isChecked);
        }

        /// <summary>
        /// Displays a message box in front of the specified object and with the specified text.
        /// </summary>
        /// <param name="owner"> The owner window. </param>
        /// <param name="content"> The text to display in the message box. </param>
        /// <param name="icon"> One of the <see cref="Icon"/> icon.</param>
        /// <returns> One of the <see cref="DialogResult"/> values. </returns>
        /// <exception cref="InvalidOperationException"> Indicate if the calling thread cannot access the underlying UI element. </exception>
        public static DialogResult Show(IWin32Window owner, string content, Icon icon, out bool isChecked)
        {
            return Show(owner, content, string.Empty, icon, out isChecked);
        }

        /// <summary>
        /// Displays a message box in front of the specified object and with the specified text.
        /// </summary>
        /// <param name="owner"> The owner window. </param>
        /// <param name="content"> The text to display in the message box. </param>
        /// <param name="caption"> The caption of the message box. </param>
        /// <returns> One of the <see cref="DialogResult"/> values. </returns>
        /// <exception cref="InvalidOperationException"> Indicate if the calling thread cannot access the underlying UI element. </exception>
        public static DialogResult Show(IWin32Window owner, string content, string caption, out bool isChecked)
        {
            // With MessageBoxButtons.OK no map has an entry. The OK/Cancel panel is still shown,
            // but no default button or CancelButton is assigned and the tab order is left
            // unchanged.
            return Show(owner, content, caption, MessageBoxButtons.OK, MessageFormDefaultButton.DefaultDialogResult, out isChecked);
        }

        /// <summary>
        /// Displays a message box in front of the specified object and with the specified text.
        /// </summary>
        /// <param name="owner"> The owner window. </param>
        /// <param name="content"> The text to display in the message box. </param>
        /// <param name="caption"> The caption of the message box. </param>
        /// <param name="icon"> One of the <see cref="Icon"/> icon.</param>
        /// <returns> One of the <see cref="DialogResult"/> values. </returns>
        /// <exception cref="InvalidOperationException"> Indicate if the calling thread cannot access the underlying UI element. </exception>
        public static DialogResult Show(IWin32Window owner, string content, string caption, Icon icon, out bool isChecked)
        {
            return Show(owner, content, caption, MessageBoxButtons.OK, MessageFormDefaultButton.DefaultDialogResult, out isChecked);
        }

        /// <summary>
        /// Displays a message box in front of the specified object and with the specified text.
        /// </summary>
        /// <param name="content"> The text to display in the message box. </param>
        /// <param name="caption"> The caption of the message box. </param>
        /// <param name="messageBoxButtons"> 
        /// One of the <see cref="MessageBoxButtons"/> enumeration values that specifies which buttons to display in the message box.
        /// </param>
        /// <returns> 
        /// One of the <see cref="DialogResult"/> values that specifies which button was clicked by the user. 
        /// The default value is <c>DialogResult.Cancel</c>.
        /// </returns>
        /// <exception cref="InvalidOperationException"> Indicate if the calling thread cannot access the underlying UI element. </exception>
        public static DialogResult Show(string content, string caption, MessageBoxButtons messageBoxButtons, out bool isChecked)
        {
            return Show(null, content, caption, messageBoxButtons, MessageFormDefaultButton.DefaultDialogResult, out isChecked);
        }

        /// <summary>
        /// Displays a message box in front of the specified object and with the specified text.
        /// </summary>
        /// <param name="content"> The text to display in the message box. </param>
        /// <param name="caption"> The caption of the message box. </param>
        /// <param name="messageBoxButtons"> 
        /// One of the <see cref="MessageBoxButtons"/> enumeration values that specifies which buttons to display in the message box.
        /// </param>
        /// <param name="icon"> One of the <see cref="Icon"/> icon.</param>
        /// <returns> 
        /// One of the <see cref="DialogResult"/> values that specifies which button was clicked by the user. 
        /// The default value is <c>DialogResult.Cancel</c>.
        /// </returns>
        /// <exception cref="InvalidOperationException"> Indicate if the calling thread cannot access the underlying UI element. </exception>
        public static DialogResult Show(string content, string caption, MessageBoxButtons messageBoxButtons, Icon icon, out bool isChecked)
        {
            return Show(null, content, caption, messageBoxButtons, MessageFormDefaultButton.DefaultDialogResult, icon, out isChecked);
        }

        /// <summary>
        /// Displays a message box in front of the specified object and with the specified text.
        /// </summary>
        /// <param name="owner"> The owner window. </param>
        /// <param name="content"> The text to display in the message box. </param>
        /// <param name="caption"> The caption of the message box. </param>
        /// <param name="messageBoxButtons"> 
        /// One of the <see cref="MessageBoxButtons"/> enumeration values that specifies which buttons to display in the message box.
        /// </param>
        /// <returns> 
        /// One of the <see cref="DialogResult"/> values that specifies which button was clicked by the user. 
        /// The default value is <c>DialogResult.Cancel</c>.
        /// </returns>
        /// <exception cref="InvalidOperationException"> Indicate if the calling thread cannot access the underlying UI element. </exception>
        public static DialogResult Show(IWin32Window owner, string content, string caption, MessageBoxButtons messageBoxButtons, out bool isChecked)
        {
            return Show(owner, content, caption, messageBoxButtons, MessageFormDefaultButton.DefaultDialogResult, out isChecked);
        }

        /// <summary>
        /// Displays a message box in front of the specified object and with the specified text.
        /// </summary>
        /// <param name="owner"> The owner window. </param>
        /// <param name="content"> The text to display in the message box. </param>
        /// <param name="caption"> The caption of the message box. </param>
        /// <param name="messageBoxButtons"> 
        /// One of the <see cref="MessageBoxButtons"/> enumeration values that specifies which buttons to display in the message box.
        /// </param>
        /// <param name="icon"> One of the <see cref="Icon"/> icon.</param>
        /// <returns> 
        /// One of the <see cref="DialogResult"/> values that specifies which button was clicked by the user. 
        /// The default value is <c>DialogResult.Cancel</c>.
        /// </returns>
        /// <exception cref="InvalidOperationException"> Indicate if the calling thread cannot access the underlying UI element. </exception>
        public static DialogResult Show(IWin32Window owner, string content, string caption, MessageBoxButtons messageBoxButtons, Icon icon, out bool isChecked)
        {
            return Show(owner, content, caption, messageBoxButtons, MessageFormDefaultButton.DefaultDialogResult, icon, out isChecked);
        }

        /// <summary>
        /// Displays a message box in front of the specified object and with the specified text.
        /// </summary>
        /// <param name="content"> The text to display in the message box. </param>
        /// <param name="caption"> The caption of the message box. </param>
        /// <param name="messageBoxButtons"> 
        /// One of the <see cref="MessageBoxButtons"/> enumeration values that specifies which buttons to display in the message box.
        /// </param>
        /// <param name="defaultButton"> 
        /// One of the <see cref="MessageFormDefaultButton"/> enumeration values that specifies the default button for a message box. 
        /// The default value is <c>MessageFormDefaultButton.DefaultDialogResult</c>.
        /// </param>
        /// <returns> 
        /// One of the <see cref="DialogResult"/> values that specifies which button was clicked by the user. 
        /// The default value is <c>DialogResult.Cancel</c>.
        /// </returns>
        /// <exception cref="InvalidOperationException"> Indicate if the calling thread cannot access the underlying UI element. </exception>
        public static DialogResult Show(string content, string caption, MessageBoxButtons messageBoxButtons, MessageFormDefaultButton defaultButton, out bool isChecked)
        {
            // Overloads without isTopMost always pass false.
            return Show(null, content, caption, messageBoxButtons, defaultButton, false, null, out isChecked);
        }

        /// <summary>
        /// Displays a message box in front of the specified object and with the specified text.
        /// </summary>
        /// <param name="content"> The text to display in the message box. </param>
        /// <param name="caption"> The caption of the message box. </param>
        /// <param name="messageBoxButtons"> 
        /// One of the <see cref="MessageBoxButtons"/> enumeration values that specifies which buttons to display in the message box.
        /// </param>
        /// <param name="defaultButton"> 
        /// One of the <see cref="MessageFormDefaultButton"/> enumeration values that specifies the default button for a message box. 
        /// The default value is <c>MessageFormDefaultButton.DefaultDialogResult</c>.
        /// </param>
        /// <param name="icon"> One of the <see cref="Icon"/> icon.</param>
        /// <returns> 
        /// One of the <see cref="DialogResult"/> values that specifies which button was clicked by the user. 
        /// The default value is <c>DialogResult.Cancel</c>.
        /// </returns>
        /// <exception cref="InvalidOperationException"> Indicate if the calling thread cannot access the underlying UI element. </exception>
        public static DialogResult Show(string content, string caption, MessageBoxButtons messageBoxButtons, MessageFormDefaultButton defaultButton, Icon icon, out bool isChecked)
        {
            return Show(null, content, caption, messageBoxButtons, defaultButton, false, icon, out isChecked);
        }

        /// <summary>
        /// Displays a message box in front of the specified object and with the specified text.
        /// </summary>
        /// <param name="owner"> The owner window. </param>
        /// <param name="content"> The text to display in the message box. </param>
        /// <param name="caption"> The caption of the message box. </param>
        /// <param name="messageBoxButtons"> 
        /// One of the <see cref="MessageBoxButtons"/> enumeration values that specifies which buttons to display in the message box.
        /// </param>
        /// <param name="defaultButton"> 
        /// One of the <see cref="MessageFormDefaultButton"/> enumeration values that specifies the default button for a message box. 
        /// The default value is <c>MessageFormDefaultButton.DefaultDialogResult</c>.
        /// </param>
        /// <returns> 
        /// One of the <see cref="DialogResult"/> values that specifies which button was clicked by the user. 
        /// The default value is <c>DialogResult.Cancel</c>.
        /// </returns>
        /// <exception cref="InvalidOperationException"> Indicate if the calling thread cannot access the underlying UI element. </exception>
        public static DialogResult Show(IWin32Window owner, string content, string caption, MessageBoxButtons messageBoxButtons, MessageFormDefaultButton defaultButton, out bool isChecked)
        {
            return Show(owner, content, caption, messageBoxButtons, defaultButton, false, null, out isChecked);
        }

        /// <summary>
        /// Displays a message box in front of the specified object and with the specified text.
        /// </summary>
        /// <param name="owner"> The owner window. </param>
        /// <param name="content"> The text to display in the message box. </param>
        /// <param name="caption"> The caption of the message box. </param>
        /// <param name="messageBoxButtons"> 
        /// One of the <see cref="MessageBoxButtons"/> enumeration values that specifies which buttons to display in the message box.
        /// </param>
        /// <param name="defaultButton"> 
        /// One of the <see cref="MessageFormDefaultButton"/> enumeration values that specifies the default button for a message box. 
        /// The default value is <c>MessageFormDefaultButton.DefaultDialogResult</c>.
        /// </param>
        /// <param name="icon"> One of the <see cref="Icon"/> icon.</param>   
        /// <returns> 
        /// One of the <see cref="DialogResult"/> values that specifies which button was clicked by the user. 
        /// The default value is <c>DialogResult.Cancel</c>.
        /// </returns>
        /// <exception cref="InvalidOperationException"> Indicate if the calling thread cannot access the underlying UI element. </exception>
        public static DialogResult Show(IWin32Window owner, string content, string caption, MessageBoxButtons messageBoxButtons, MessageFormDefaultButton defaultButton, Icon icon, out bool isChecked)
        {
            return Show(owner, content, caption, messageBoxButtons, defaultButton, false, icon, out isChecked);
        }

        /// <summary>
        /// Displays a message box in front of the specified object and with the specified text.
        /// </summary>
        /// <param name="content"> The text to display in the message box. </param>
        /// <param name="caption"> The caption of the message box. </param>
        /// <param name="messageBoxButtons"> 
        /// One of the <see cref="MessageBoxButtons"/> enumeration values that specifies which buttons to display in the message box.
        /// </param>
        /// <param name="defaultButton"> 
        /// One of the <see cref="MessageFormDefaultButton"/> enumeration values that specifies the default button for a message box. 
        /// The default value is <c>MessageFormDefaultButton.DefaultDialogResult</c>.
        /// </param>
        /// <param name="isTopMost"> 
        /// <c>true</c> if the message box should always be above every other windows on the desktop; otherwise, <c>false</c>.
        /// </param>
        /// <returns> 
        /// One of the <see cref="DialogResult"/> values that specifies which button was clicked by the user. 
        /// The default value is <c>DialogResult.Cancel</c>.
        /// </returns>
        /// <exception cref="InvalidOperationException"> Indicate if the calling thread cannot access the underlying UI element. </exception>
        public static DialogResult Show(string content, string caption, MessageBoxButtons messageBoxButtons, MessageFormDefaultButton defaultButton, bool isTopMost, out bool isChecked)
        {
            return Show(null, content, caption, messageBoxButtons, defaultButton, isTopMost, null, out isChecked);
        }

        /// <summary>
        /// Displays a message box in front of the specified object and with the specified text.
        /// </summary>
        /// <param name="content"> The text to display in the message box. </param>
        /// <param name="caption"> The caption of the message box. </param>
        /// <param name="messageBoxButtons"> 
        /// One of the <see cref="MessageBoxButtons"/> enumeration values that specifies which buttons to display in the message box.
        /// </param>
        /// <param name="defaultButton"> 
        /// One of the <see cref="MessageFormDefaultButton"/> enumeration values that specifies the default button for a message box. 
        /// The default value is <c>MessageFormDefaultButton.DefaultDialogResult</c>.
        /// </param>
        /// <param name="isTopMost"> 
        /// <c>true</c> if the message box should always be above every other windows on the desktop; otherwise, <c>false</c>.
        /// </param>
        /// <param name="icon"> One of the <see cref="Icon"/> icon.</param>
        /// <returns> 
        /// One of the <see cref="DialogResult"/> values that specifies which button was clicked by the user. 
        /// The default value is <c>DialogResult.Cancel</c>.
        /// </returns>
        /// <exception cref="InvalidOperationException"> Indicate if the calling thread cannot access the underlying UI element. </exception>
        public static DialogResult Show(string content, string caption, MessageBoxButtons messageBoxButtons, MessageFormDefaultButton defaultButton, bool isTopMost, Icon icon, out bool isChecked)
        {
            return Show(null, content, caption, messageBoxButtons, defaultButton, isTopMost, icon, out isChecked);
        }

        /// <summary>
        /// Displays a message box in front of the specified object and with the specified text.
        /// </summary>
        /// <param name="owner"> The owner window. </param>
        /// <param name="content"> The text to display in the message box. </param>
        /// <param name="caption"> The caption of the message box. </param>
        /// <param name="messageBoxButtons"> 
        /// One of the <see cref="MessageBoxButtons"/> enumeration values that specifies which buttons to display in the message box.
        /// </param>
        /// <param name="defaultButton"> 
        /// One of the <see cref="MessageFormDefaultButton"/> enumeration values that specifies the default button for a message box. 
        /// The default value is <c>MessageFormDefaultButton.DefaultDialogResult</c>.
        /// </param>
        /// <param name="isTopMost"> 
        /// <c>true</c> if the message box should always be above every other windows on the desktop; otherwise, <c>false</c>.
        /// </param>
        /// <param name="icon"> One of the <see cref="Icon"/> icon.</param>
        /// <returns> 
        /// One of the <see cref="DialogResult"/> values that specifies which button was clicked by the user. 
        /// The default value is <c>DialogResult.Cancel</c>.
        /// </returns>
        /// <exception cref="InvalidOperationException"> Indicate if the calling thread cannot access the underlying UI element. </exception>
        public static DialogResult Show(IWin32Window owner, string content, string caption, MessageBoxButtons messageBoxButtons,
            MessageFormDefaultButton defaultButton, bool isTopMost, Icon icon, out bool isChecked)
        {
            // The object initializer runs right after the constructor. The fields it sets must be
            // in place before the Set* calls below, which read m_DefaultButton and
            // m_MessageBoxButtons.
            PrinterNotCloudEnabledMessageForm messageForm = new PrinterNotCloudEnabledMessageForm
            {
                // Set the variable.                
                Text = caption,
                m_DefaultButton = defaultButton,
                m_MessageBoxButtons = messageBoxButtons,
                TopMost = isTopMost
            };

            // Set the user interface of the message form.
            messageForm.SetButtonPanelVisible();
            // The default button only changes tab order or tab stops. Enter is not bound through
            // AcceptButton in this class.
            messageForm.SetDefaultButton();
            // Assigns CancelButton only for mapped button sets. Otherwise Escape is not tied to a
            // button.
            messageForm.SetCancelButton();
            // A null owner is resolved from the active window, then from the process main window.
            // It can still be null after both.
            if (owner == null)
            {
                owner = GetFormOwner();
            }
            // CenterParent only has a parent to center on when an owner was found. Otherwise the
            // dialog is centered on the screen.
            messageForm.StartPosition = owner != null ? FormStartPosition.CenterParent : FormStartPosition.CenterScreen;
            // Update the main form.
            messageForm.ShowInTaskbar = (Process.GetCurrentProcess().MainWindowHandle == IntPtr.Zero);
            // Get the result of the message form.
            if (m_JumpManager != null && messageForm != null)
                m_JumpManager.DialogInstance = messageForm;
            // Blocks until the dialog closes. The form is not disposed here, so its checkbox can
            // still be read afterwards.
            DialogResult result = Inkjet.Utilities.Window.ShowDialog(messageForm, owner);
            // The designer starts the checkbox ticked, so this is true unless the user unticked
            // it. It is reported for every result, including Cancel and closing through the title
            // bar.
            isChecked = messageForm.m_CheckBox.Checked;
            return result;
        }

        #endregion

        #region Methods
        /// <summary>
        /// Adjusts <see cref="m_MessageLabel"/> size to display all characters.
        /// </summary>
        private void ResizeForm()
        {
            // Measure the preferred label content size.
            SizeF retMsgText;
            // The Graphics object is disposed as soon as the measurement is done.
            using (Graphics graph = this.m_MessageLabel.CreateGraphics())
            {
                // Width stays fixed and height is unbounded, so WordBreak wraps the text and only
                // the height grows.
                Size proposedSize = new Size(this.m_MessageLabel.Width, int.MaxValue);
                retMsgText = TextRenderer.MeasureText(graph, this.m_MessageLabel.Text,
                    this.m_MessageLabel.Font, proposedSize, TextFormatFlags.WordBreak);
            }
            // Update the label size.
            this.m_MessageLabel.Size = new Size(this.m_MessageLabel.Width, (int)Math.Ceiling(retMsgText.Height));
        }

        /// <summary>
        /// Determines the button panel that should be displayed.
        /// </summary>
        private void SetButtonPanelVisible()
        {
            Panel buttonPanel = this.m_DefaultButtonPanel;
            if (this.m_ButtonPanels.ContainsKey(this.m_MessageBoxButtons))
            {
                buttonPanel = this.m_ButtonPanels[this.m_MessageBoxButtons];
            }
            buttonPanel.Show();
        }

        /// <summary>
        /// Determines the cancel button of the form.
        /// </summary>
        private void SetCancelButton()
        {
            if (this.m_CancelButtons.ContainsKey(this.m_MessageBoxButtons))
            {
                this.CancelButton = this.m_CancelButtons[this.m_MessageBoxButtons];
            }
        }

        /// <summary>
        /// Determines the default button of the form.
        /// </summary>
        private void SetDefaultButton()
        {
            Button defaultButton = null;
            MessageFormDefaultButton currMsgFormDefaultButton = this.m_DefaultButton;
            MessageBoxButtons currMsgBoxBtn = this.m_MessageBoxButtons;

            // Unassigned leaves defaultButton null, which removes tab stops from the mapped panel
            // below.
            switch (currMsgFormDefaultButton)
            {
                case MessageFormDefaultButton.Unassigned:
                    {
                        break;
                    }
                case MessageFormDefaultButton.DefaultDialogResult:
                    {
                        if (this.m_DefaultButtons.ContainsKey(currMsgBoxBtn))
                        {
                            defaultButton = this.m_DefaultButtons[currMsgBoxBtn];
                        }
                        break;
                    }
                // Any other value is treated as a 1-based button position.
                default:
                    {
                        if (this.m_Buttons.ContainsKey(currMsgBoxBtn))
                        {
                            Button[] dialogButtons = this.m_Buttons[currMsgBoxBtn];
                            if (dialogButtons.Length > 0)
                            {
                                // Minus one to make MessageFormDefaultButton Index Compatible with array index.
                                currMsgFormDefaultButton -= 1;
                                // Example: a value of 2 becomes index 1, which is Cancel in the
                                // OK/Cancel array. A value of 1 becomes index 0, which is OK. An
                                // out-of-range value falls back to the first button.
                                if ((currMsgFormDefaultButton >= 0) && ((int)currMsgFormDefaultButton < dialogButtons.Length))
                                {
                                    defaultButton = dialogButtons[(int)currMsgFormDefaultButton];
                                }
                                else
                                {
                                    defaultButton = dialogButtons[0];
                                }
                            }
                        }
                        break;
                    }
            }

            // With no default button, every control in the mapped panel loses its tab stop, so Tab
            // never lands on a button. For unmapped button sets nothing changes.
            if (defaultButton != null)
            {
                // Put the default button first in the tab order.
                defaultButton.TabIndex = 0;
            }
            else if (this.m_ButtonPanels.ContainsKey(m_MessageBoxButtons))
            {
                Panel buttonPanel = this.m_ButtonPanels[this.m_MessageBoxButtons];
                foreach (Control ctrl in buttonPanel.Controls)
                {
                    ctrl.TabStop = false;
                }
            }
        }

        /// <summary>
        /// Get the form which is suitable to be the owner of this form.
        /// </summary>
        /// <returns> The form which is suitable to be the owner of this form. </returns>
        private static Form GetFormOwner()
        {
            // The active window can belong to another thread or be a non-WinForms window.
            // FromHandle then returns null, and the main-window fallback is tried.
            IntPtr handle = GetActiveWindow();
            Form owner = null;
            if (handle != IntPtr.Zero)
            {
                Form activeForm = Control.FromHandle(handle) as Form;

                if (activeForm != null)
                {
                    owner = activeForm;
                }
            }
            if (owner == null)
            {
                // MainWindowHandle is IntPtr.Zero when the process has no visible main window. In
                // that case the owner stays null.
                IntPtr mainWindowHandle = Process.GetCurrentProcess().MainWindowHandle;
                owner = mainWindowHandle == IntPtr.Zero ? null : Control.FromHandle(mainWindowHandle) as Form;
            }
            return owner;
        }

        private void m_MessageLabel_Resize(object sender, EventArgs e)
        {
            // Update the message label and buttons' position.
            this.m_MessageLabel.Location = new Point(WhiteSpaceWidth, WhiteSpaceWidth);

            // The content size is the label plus a 15-pixel margin on each side horizontally, and
            // the label plus the button plus two margins and 15 extra pixels vertically. Example:
            // a 300x80 label and a 30-pixel-high button give 330 x (80 + 30 + 30 + 15) = 330 x
            // 155.
            Size adjustedSize = new Size(this.m_MessageLabel.Width + 30, this.m_MessageLabel.Height + m_OKButton2.Height + 2 * WhiteSpaceWidth + 15);

            // Adjust the form size.
            this.Size = new Size(this.Width + adjustedSize.Width - this.ClientSize.Width,
                this.Height + adjustedSize.Height - this.ClientSize.Height);
        }
        #endregion

        private void m_MessageLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The link target comes from product configuration. A missing key yields an empty
            // string, which is passed on to OpenURL as it is.
            Inkjet.Utilities.WebUtility.OpenURL(ProductConfigService.Instance.GetStringValue("CloudPrintingProxy", string.Empty));
        }
    }
}
