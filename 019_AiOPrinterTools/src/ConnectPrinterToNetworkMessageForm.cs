/*
 * Shows a modal, dark-styled dialog with an OK/Cancel button pair and a link label; clicking the
 * link either launches the locally installed print proxy executable or opens a configured setup
 * web page. Every public Show overload funnels into the seven-parameter Show, which builds a fresh
 * form, records caption, button set, default-button choice and topmost flag, then applies panel
 * visibility, default button and cancel button from lookup maps filled in the constructor. The
 * maps hold entries only for MessageBoxButtons.OKCancel, so other button sets fall back to the
 * OK/Cancel panel with no cancel button. A static JumpManager is shared by all instances: each
 * construction may replace it and marks it modal, and Show stores the new dialog on it before
 * showing it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;
using CommonControls.Button;
using Inkjet.Diagnostics.Logging;
using System.ServiceProcess;
using Inkjet.Configuration;
using Inkjet.Core;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Drawing;
using Inkjet.Utilities;


namespace AiOPrinterTools
{
    [DesignerCategory("form")]
    public sealed partial class ConnectPrinterToNetworkMessageForm : CommonControls.Forms.BlackFadeForm
    {
        /// <summary>
        /// Process-wide icon that the constructor applies to every form created afterwards; an icon
        /// passed to Show overrides it for that one dialog only. Setting null or the current icon
        /// is ignored, so this setter can never make it null.
        /// </summary>
        public static System.Drawing.Icon DefaultIcon
        {
            get
            {
                return m_DefaultIcon;
            }
            set
            {
                if (value == null || m_DefaultIcon == value)
                {
                    return;
                }
                m_DefaultIcon = value;
            }
        }
        /// <summary>
        /// Starts as the AiO icon from the project resources.
        /// </summary>
        private static System.Drawing.Icon m_DefaultIcon = global::AiOPrinterTools.Properties.Resources.AiO;
        
        #region Members

        private const MessageBoxButtons DefaultButtonSettings = MessageBoxButtons.OK;

        /// <summary>
        /// Lookup tables keyed by the requested button set; the Initialize*Map methods give each
        /// one a single OKCancel entry, and the Set* helpers fall back or do nothing when the
        /// requested set has no key.
        /// </summary>
        private readonly Dictionary<MessageBoxButtons, Panel> m_ButtonPanels;
        /// <summary>
        /// Buttons in position order; SetDefaultButton indexes this array, so OK is index 0 and
        /// Cancel is index 1.
        /// </summary>
        private readonly Dictionary<MessageBoxButtons, Button[]> m_Buttons;
        private readonly Dictionary<MessageBoxButtons, Button> m_DefaultButtons;

        private readonly Dictionary<MessageBoxButtons, Button> m_CancelButtons;



        private const int WhiteSpaceWidth = 15;

        private readonly Dictionary<MessageBoxButtons, DialogResult> m_DefaultDialogResult;
        /// <summary>
        /// Panel shown when the requested button set has no entry in m_ButtonPanels; the
        /// constructor points it at the OK/Cancel panel, so that panel is shown for every button
        /// set.
        /// </summary>
        private readonly Panel m_DefaultButtonPanel;


        /// <summary>
        /// Both this and m_MessageBoxButtons are assigned by Show after construction and before the
        /// Set* helpers run, which read them.
        /// </summary>
        private CommonControls.Forms.MessageFormDefaultButton m_DefaultButton;
        private MessageBoxButtons m_MessageBoxButtons;

        /// <summary>
        /// Shared by every instance; a constructor replaces it whenever a service locator exists,
        /// and it becomes null if the locator yields none, after which the constructor and Show
        /// skip it.
        /// </summary>
        private static JumpManager m_JumpManager = new JumpManager();

        /// <summary>
        /// Win32 call returning the active window attached to the calling thread's message queue,
        /// or zero if there is none; used by GetFormOwner.
        /// </summary>
        [DllImport("user32.dll")]
        static extern IntPtr GetActiveWindow();



        /// <summary>
        /// Private, so instances come only from Show. InitializeComponent must run before the maps
        /// are filled, because the maps store references to the designer-created panel and buttons,
        /// which are still null before it.
        /// </summary>
        private ConnectPrinterToNetworkMessageForm()
        {
            m_ButtonPanels = new Dictionary<MessageBoxButtons, Panel>();
            m_Buttons = new Dictionary<MessageBoxButtons, Button[]>();
            m_DefaultButtons = new Dictionary<MessageBoxButtons, Button>();
            m_CancelButtons = new Dictionary<MessageBoxButtons, Button>();

            m_DefaultDialogResult = new Dictionary<MessageBoxButtons, DialogResult>();

            InitializeComponent();
            // The latest lookup overwrites the static field, so it affects every instance, not
            // just this one.
            if (ServiceLocator.Current != null)
            {
                m_JumpManager = ServiceLocator.Current.GetService<JumpManager>();
            }

            if (m_JumpManager!= null)
            {
                m_JumpManager.isModelForm = true;
            }
          
            m_DefaultButtonPanel = m_OKCancelPanel;
            InitializeButtonPanelsMap();
            InitializeDefaultButtonsMap();
            InitializeButtonsMap();
            InitializeDefaultDialogResultMap();
            InitializeCancelButtonsMap();
            Icon = DefaultIcon;
        }

        #endregion

        #region Methods

        private void InitializeButtonPanelsMap()
        {
            m_ButtonPanels.Add(MessageBoxButtons.OKCancel, m_OKCancelPanel);
        }


        private void InitializeDefaultDialogResultMap()
        {
            m_DefaultDialogResult.Add(MessageBoxButtons.OKCancel, DialogResult.Cancel);
        }
        private void InitializeCancelButtonsMap()
        {
            m_CancelButtons.Add(MessageBoxButtons.OKCancel, m_CancelButton2);
        }


        private void InitializeDefaultButtonsMap()
        {
            m_DefaultButtons.Add(MessageBoxButtons.OKCancel, m_OKButton2);

        }

        private void InitializeButtonsMap()
        {
            m_Buttons.Add(MessageBoxButtons.OKCancel, new Button[] { m_OKButton2, m_CancelButton2 });

        }

        #region Show Method Overloads
        /// <summary>
        /// Every overload below forwards to the seven-parameter Show, filling omitted arguments
        /// with a null owner, an empty caption, MessageBoxButtons.OK,
        /// MessageFormDefaultButton.Custom, false for topmost and a null icon.
        /// </summary>
        public static DialogResult Show(string content)
        {
            return Show(null, content, string.Empty);
        }

        public static DialogResult Show(string content, Icon icon)
        {
            return Show(null, content, string.Empty, icon);
        }

        public static DialogResult Show(string content, string caption)
        {
            return Show(null, content, caption);
        }

        public static DialogResult Show(string content, string caption, Icon icon)
        {
            return Show(null, content, caption, icon);
        }
        public static DialogResult Show(IWin32Window owner, string content)
        {
            return Show(owner, content, string.Empty);
        }
        public static DialogResult Show(IWin32Window owner, string content, Icon icon)
        {
            return Show(owner, content, string.Empty, icon);
        }
        /// <summary>
        /// With MessageBoxButtons.OK no map entry matches: the OK/Cancel panel is still shown,
        /// CancelButton stays unset, no default button is chosen, and tab stops are left as they
        /// are because OK has no panel entry either.
        /// </summary>
        public static DialogResult Show(IWin32Window owner, string content, string caption)
        {
            return Show(owner, content, caption, MessageBoxButtons.OK, CommonControls.Forms.MessageFormDefaultButton.Custom);
        }
        public static DialogResult Show(IWin32Window owner, string content, string caption, Icon icon)
        {
            return Show(owner, content, caption, MessageBoxButtons.OK, CommonControls.Forms.MessageFormDefaultButton.Custom, icon);
        }

        public static DialogResult Show(string content, string caption, MessageBoxButtons messageBoxButtons)
        {
            return Show(null, content, caption, messageBoxButtons, CommonControls.Forms.MessageFormDefaultButton.Custom);
        }

        public static DialogResult Show(string content, string caption, MessageBoxButtons messageBoxButtons, Icon icon)
        {
            return Show(null, content, caption, messageBoxButtons, CommonControls.Forms.MessageFormDefaultButton.Custom, icon);
        }

        public static DialogResult Show(IWin32Window owner, string content, string caption,
            MessageBoxButtons messageBoxButtons)
        {
            return Show(owner, content, caption, messageBoxButtons, CommonControls.Forms.MessageFormDefaultButton.Custom);
        }

        public static DialogResult Show(IWin32Window owner, string content, string caption,
           MessageBoxButtons messageBoxButtons, Icon icon)
        {
            return Show(owner, content, caption, messageBoxButtons, CommonControls.Forms.MessageFormDefaultButton.Custom, icon);
        }

        public static DialogResult Show(string content, string caption,
            MessageBoxButtons messageBoxButtons, CommonControls.Forms.MessageFormDefaultButton defaultButton)
        {
            return Show(null, content, caption, messageBoxButtons, defaultButton, false, null);
        }

        public static DialogResult Show(string content, string caption,
           MessageBoxButtons messageBoxButtons, CommonControls.Forms.MessageFormDefaultButton defaultButton, Icon icon)
        {
            return Show(null, content, caption, messageBoxButtons, defaultButton, false, icon);
        }

        public static DialogResult Show(IWin32Window owner, string content, string caption,
            MessageBoxButtons messageBoxButtons, CommonControls.Forms.MessageFormDefaultButton defaultButton)
        {
            return Show(owner, content, caption, messageBoxButtons, defaultButton, false, null);
        }

        public static DialogResult Show(IWin32Window owner, string content, string caption,
          MessageBoxButtons messageBoxButtons, CommonControls.Forms.MessageFormDefaultButton defaultButton, Icon icon)
        {
            return Show(owner, content, caption, messageBoxButtons, defaultButton, false, icon);
        }

        public static DialogResult Show(string content, string caption,
          MessageBoxButtons messageBoxButtons, CommonControls.Forms.MessageFormDefaultButton defaultButton, bool isTopMost)
        {
            return Show(null, content, caption, messageBoxButtons, defaultButton, isTopMost, null);
        }

        public static DialogResult Show(string content, string caption,
         MessageBoxButtons messageBoxButtons, CommonControls.Forms.MessageFormDefaultButton defaultButton, bool isTopMost, Icon icon)
        {
            return Show(null, content, caption, messageBoxButtons, defaultButton, isTopMost, icon);
        }

        /// <summary>
        /// Builds a new form on every call and runs it modally, returning the DialogResult from
        /// Window.ShowDialog; through their designer settings OK closes with DialogResult.OK and
        /// Cancel with DialogResult.Cancel.
        /// </summary>
        public static DialogResult Show(IWin32Window owner, string content, string caption, MessageBoxButtons messageBoxButtons,
            CommonControls.Forms.MessageFormDefaultButton defaultButton, bool isTopMost, Icon icon)
        {
            ConnectPrinterToNetworkMessageForm frm = new ConnectPrinterToNetworkMessageForm();
            frm.Text = caption;
            frm.m_DefaultButton = defaultButton;
            frm.m_MessageBoxButtons = messageBoxButtons;
            frm.TopMost = isTopMost;
            // A null icon keeps the DefaultIcon set by the constructor.
            if (icon != null)
                frm.Icon = icon;
            

            // These helpers must run after m_MessageBoxButtons and m_DefaultButton are assigned
            // above, since each reads them.
            frm.SetButtonPanelVisible();
            frm.SetDefaultButton();
            frm.SetCancelButton();

            // Without an explicit owner the active or main form of this process is used; if
            // neither exists, owner stays null and the dialog centres on the screen instead of on
            // a parent.
            if (owner == null)
            {
                owner = GetFormOwner();
            }


            frm.StartPosition = (owner == null) ? FormStartPosition.CenterScreen : FormStartPosition.CenterParent;

            //since we do not have a main window if we click on notification icon,we have to set the showInTaskbar to false when we click on notification icon. 
            frm.ShowInTaskbar = (System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle == IntPtr.Zero);

            // frm is never null here; the check matters only for the static manager, which a
            // constructor may have set to null. The dialog is stored on it before the modal loop
            // starts.
            if (m_JumpManager != null && frm != null)
            {
                m_JumpManager.DialogInstance = frm;
            }
            return Window.ShowDialog(frm, owner);
        }

        #endregion

        #region Helper Methods
        private void ResizeForm()
        {
            SizeF stringSize;
            using (Graphics imageG = m_MessageLabel.CreateGraphics())
            {
                Size proposedSize = new Size(m_MessageLabel.Width, int.MaxValue);
                stringSize = TextRenderer.MeasureText(imageG, m_MessageLabel.Text, m_MessageLabel.Font, proposedSize, TextFormatFlags.WordBreak);
            }

            Size newSize = new Size(m_MessageLabel.Width, (int)Math.Ceiling(stringSize.Height));
            m_MessageLabel.Size = newSize;
        }

        /// <summary>
        /// Example: OKCancel finds its own entry; OK has none and falls back to
        /// m_DefaultButtonPanel, which is the same OK/Cancel panel.
        /// </summary>
        private void SetButtonPanelVisible()
        {
            Panel panelToShow = m_DefaultButtonPanel;
            if (m_ButtonPanels.ContainsKey(m_MessageBoxButtons))
            {
                panelToShow = m_ButtonPanels[m_MessageBoxButtons];
            }
            panelToShow.Show();
        }

        /// <summary>
        /// Setting the form's CancelButton makes Escape click that button; for button sets without
        /// an entry, CancelButton is left unset.
        /// </summary>
        private void SetCancelButton()
        {
            if (m_CancelButtons.ContainsKey(m_MessageBoxButtons))
            {
                CancelButton = m_CancelButtons[m_MessageBoxButtons];
            }
        }

        /// <summary>
        /// Chooses which button gets TabIndex 0: None picks nothing, Custom takes the
        /// m_DefaultButtons entry, and any other value is read as a one-based position into
        /// m_Buttons. When nothing is chosen, every control on the set's panel loses its tab stop;
        /// if the set has no panel entry, nothing changes.
        /// </summary>
        private void SetDefaultButton()
        {
            Button defaultButton = null;

            switch (m_DefaultButton)
            {
                case CommonControls.Forms.MessageFormDefaultButton.None:
                    break;
                case CommonControls.Forms.MessageFormDefaultButton.Custom:
                    if (m_DefaultButtons.ContainsKey(m_MessageBoxButtons))
                    {
                        defaultButton = m_DefaultButtons[m_MessageBoxButtons];
                    }
                    break;
                default:
                    if (m_Buttons.ContainsKey(m_MessageBoxButtons))
                    {
                        Button[] buttonGroup = m_Buttons[m_MessageBoxButtons];
                        if (buttonGroup.Length > 0)
                        {
                            // Shifts to a zero-based index. Example: a value whose integer is 2
                            // becomes 1 and selects Cancel; a result outside 0 to Length-1 falls
                            // to the else branch and selects OK.
                            m_DefaultButton -= 1; //FIRST should be 0 index
                            if ((int)m_DefaultButton >= 0 && (int)m_DefaultButton < buttonGroup.Length)
                            {
                                defaultButton = buttonGroup[(int)m_DefaultButton];
                            }

                            else
                            {
                                //default to first button
                                defaultButton = buttonGroup[0];
                            }
                        }
                    }
                    break;
            }
            if (defaultButton != null)
            {
                // Puts the chosen button first in its panel's tab order.
                defaultButton.TabIndex = 0;
            }
            else
            {
                //no default button, disable button tabstops
                if (m_ButtonPanels.ContainsKey(m_MessageBoxButtons))
                {
                    Panel buttonPanel = m_ButtonPanels[m_MessageBoxButtons];
                    foreach (Control control in buttonPanel.Controls)
                    {
                        control.TabStop = false;
                    }
                }
            }
        }
        /// <summary>
        /// Finds a WinForms Form to own the dialog, trying the thread's active window first and
        /// then the process main window. Control.FromHandle yields null for handles that are not
        /// WinForms controls in this process, so native windows are skipped, and the method returns
        /// null when both lookups fail.
        /// </summary>
        private static Form GetFormOwner()
        {
            IntPtr ptr = GetActiveWindow();

            Form ownerForm = null;

            if (ptr != IntPtr.Zero)
            {
                Form frm = Control.FromHandle(ptr) as Form;
                if (frm != null)
                {
                    ownerForm = frm;
                }
            }

            if (ownerForm == null)
            {
                IntPtr mainWindowHandle = System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle;
                ownerForm = (mainWindowHandle != IntPtr.Zero) ? Control.FromHandle(mainWindowHandle) as Form : null;

            }
            return ownerForm;
        }
        #endregion

        #region controls events
        private void m_MessageLabel_Resize(object sender, EventArgs e)
        {
            m_MessageLabel.Location = new Point(WhiteSpaceWidth, WhiteSpaceWidth);
            Size margin = new Size(m_MessageLabel.Width+30, m_MessageLabel.Height +m_OKButton2.Height+45);
            this.Size = new Size(this.Width + margin.Width - this.ClientSize.Width,
                                                this.Height + margin.Height - this.ClientSize.Height);
        }

        /// <summary>
        /// Any link area in the label starts the proxy flow; which link was clicked is not checked.
        /// </summary>
        private void m_MessageLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {          
            this.TakeToProxySetup();
        }

       
        private void m_MessageLabel2_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            WebUtility.OpenURL(ProductConfigService.Instance.GetStringValue("CloudPrintingProxyHelpUrl", string.Empty));
        }



        #endregion
        
        #region Private Methods
        /// <summary>
        /// Starts the proxy executable from its fixed install path when the proxy Windows service
        /// is registered, otherwise opens the setup page. A failure to start the process is logged
        /// at Fatal level and swallowed, so the dialog stays open and no fallback runs.
        /// </summary>
        private void TakeToProxySetup()
        {
            if (IsProxyInstalled())
            {
                try
                {
                    Process proc = new Process();
                    ProcessStartInfo startInfo = new ProcessStartInfo(@"C:\Program Files\Velneto\AiO\PrintProxy\GarmeBex.exe");
                    proc.StartInfo= startInfo;
                    proc.Start();
                }
                catch (Exception ex)
                {
                    LoggerManager.Write(ex, LoggerLevel.Fatal, this);
                }
            }
            else
            {
                TakeToProxySetupPage();
            }

            
        }
        /// <summary>
        /// Scans every installed service for an exact, case-sensitive name match and keeps looping
        /// after a hit; only registration is tested, not whether the service is running.
        /// </summary>
        private bool IsProxyInstalled()
        {
            ServiceController[] allServices = ServiceController.GetServices();
            bool isProxyServiceInstalled = false;
            foreach (ServiceController sc in allServices)
            {
                if (sc.ServiceName == "Velneto_Cloud_Print_Proxy_Service")
                    isProxyServiceInstalled = true;
            }
            return isProxyServiceInstalled;
        }
        /// <summary>
        /// The URL comes from the CloudPrintingProxy configuration key, with string.Empty passed as
        /// the fallback value.
        /// </summary>
        private void TakeToProxySetupPage()
        {
            WebUtility.OpenURL(ProductConfigService.Instance.GetStringValue("CloudPrintingProxy", string.Empty));
        }
        #endregion
        #endregion
    }
}
