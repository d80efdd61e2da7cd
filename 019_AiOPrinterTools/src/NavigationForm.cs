/*
 * Runs a strip of navigation buttons bound to INavigateAction objects, next to a footer that shows
 * the current printer's connection state. SetActions passes through ArrangeNavigateButtons, which
 * reuses a pool of hidden buttons, binds the actions to them in reverse order and sets tab order,
 * then points the parent form's Accept and Cancel buttons at the matching buttons.
 * m_ButtonActionList links each bound button to its action and is used by clicks, state changes
 * and default-button lookups. Printer events from the hardware manager in ServiceLocator and
 * resize or load all lead to RefreshConnectionState, which moves to the UI thread and calls
 * SetConnectionStatus; that shortens the printer name to fit the space left of the buttons.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using CommonControls;
using CommonControls.Button;
using Inkjet.Core;
using Inkjet.Diagnostics.Logging;
using Inkjet.Hardware;
using Inkjet.Utilities;
using Inkjet.Windows;
using Inkjet.Windows.Action;
using Button = System.Windows.Forms.Button;

namespace AiOPrinterTools
{
    public partial class NavigationForm : UserControl, INavigationStrip
    {
        /// <summary>
        /// Gap in pixels kept between the end of the status text and the left edge of the buttons
        /// when computing the status text's maximum width.
        /// </summary>
        private const int StatusLinkButtonMinDistance = 40;
        /// <summary>
        /// Number of buttons created up front; the pool only ever grows from this size.
        /// </summary>
        private const int InitialButtonCount = 4;
        private const int MinimumButtonWidth = 65;
        private const int RightMostButtonRightPadding = 9;

        /// <summary>
        /// Padding order is left, top, right, bottom; BindAction uses each side here wherever the
        /// action's own padding is zero on that side.
        /// </summary>
        private static readonly Padding DefaultButtonPadding = new Padding(2, 1, 3, 0);

        /// <summary>
        /// Rebuilt on every SetActions; holds one entry per bound action, in the order the actions
        /// were given.
        /// </summary>
        private readonly List<ButtonActionMap> m_ButtonActionList = new List<ButtonActionMap>();
        private readonly List<Button> m_ButtonPool = new List<Button>(InitialButtonCount);
        private readonly ToolTip m_ToolTip = new ToolTip();
        /// <summary>
        /// Guards m_SuspendNavigateAction so that checking and setting it in DoNavigateButtonAction
        /// happen as one step.
        /// </summary>
        private readonly object m_ObjectLock = new object();
        /// <summary>
        /// Stays null when no hardware manager or printer collection was found, and then
        /// RefreshConnectionState does nothing.
        /// </summary>
        private AiOPrinters m_AiOPrinters;
        private bool m_SuspendNavigateAction;

        /// <summary>
        /// Gets the right border left point.
        /// </summary>
        private int RightPartLeftPoint
        {
            // Returns the x position, in this control's coordinates, of the leftmost bound button,
            // starting from Width as an upper bound. Example: Width 500, buttons at Left 300 and
            // 380 inside a panel at Left 10 gives 310.
            get
            {
                // Before the handle exists, button positions mean nothing, so 0 is returned.
                if (!Created)
                {
                    return 0;
                }

                var buttonWidth = Width;
                if (m_ButtonActionList.Count == 0)
                {
                    // With no actions bound, no button limits the space, so a fixed 2 is used as
                    // the offset.
                    buttonWidth = 2;
                }
                else
                {
                    foreach (var buttonActionMap in m_ButtonActionList)
                    {
                        var button = buttonActionMap.Button;
                        if (button != null)
                        {
                            buttonWidth = Math.Min(buttonWidth, button.Left);
                        }
                    }
                }

                return buttonWidth + m_FlowLayoutPanel.Left;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [suspend action].
        /// </summary>
        /// <value>
        /// <c>true</c> if [suspend action]; otherwise, <c>false</c>.
        /// </value>
        protected bool SuspendNavigateAction
        {
            // The lock is the same one DoNavigateButtonAction already holds; Monitor locks are
            // re-entrant, so this does not block there.
            get { lock (m_ObjectLock) return m_SuspendNavigateAction; }

            set { lock (m_ObjectLock) m_SuspendNavigateAction = value; }
        }

        public NavigationForm()
        {
            // Order matters: the designer controls must exist before CreateNavigateButton adds
            // pooled buttons to m_FlowLayoutPanel.
            InitializeComponent();
            InitializeText();
            SubscribeHardwareEvents();
            InitializeButtonPool();
            // Unhooks the printer events on exit as well as in Dispose, because the printer
            // collection can outlive this control.
            Application.ApplicationExit += Application_ApplicationExit;
        }

        private void InitializeText()
        {
        }

        private void InitializeButtonPool()
        {
            for (var j = 0; j < InitialButtonCount; j++)
            {
                var button = CreateNavigateButton();
                // Gives the pool a descending tab order (4, 3, 2, 1), the same scheme
                // UpdateButtonSequence applies later.
                button.TabIndex = InitialButtonCount - j;
                m_ButtonPool.Add(button);
            }
        }

        /// <summary>
        /// Replaces all bound actions; a null list counts as empty and hides every button. The
        /// accept and cancel actions must be items of the list, compared by Contains, or an
        /// ArgumentException is thrown before any change is made.
        /// </summary>
        public void SetActions(IList<INavigateAction> actions, INavigateAction acceptAction, INavigateAction cancelAction)
        {
            if (actions == null)
            {
                actions = new List<INavigateAction>();
            }

            if (acceptAction != null && !actions.Contains(acceptAction))
            {
                throw new ArgumentException(@"acceptAction is not contained in the action list.", "acceptAction");
            }

            if (cancelAction != null && !actions.Contains(cancelAction))
            {
                throw new ArgumentException(@"cancelAction is not contained in the action list.", "cancelAction");
            }

            // Layout is suspended so that rebinding, resizing and margin changes cause one layout
            // pass instead of one per button.
            SuspendLayout();
            ArrangeNavigateButtons(actions);
            SetDefaultActions(acceptAction, cancelAction);
            ResumeLayout(true);
            RefreshConnectionState();
            Refresh();
        }

        public bool EnableSelectPrinter
        {
            get { return m_ChoosePrinterLink.Enabled; }

            set
            {
                if (m_ChoosePrinterLink == null) return;
                m_ChoosePrinterLink.Enabled = value;
            }
        }

        /// <summary>
        /// Buttons can move on resize, which changes the width left for the status text, so the
        /// text is shortened again.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            RefreshConnectionState();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            RefreshConnectionState();
        }

        /// <summary>
        /// Order is required: the list is cleared and the pool sized before binding, and the
        /// sequence is set after binding, so tab order and child order match the new bindings.
        /// </summary>
        private void ArrangeNavigateButtons(IList<INavigateAction> actions)
        {
            m_FlowLayoutPanel.SuspendLayout();
            ArrangeButtonList(actions.Count);
            BindActions(actions);
            UpdateButtonSequence();
            m_FlowLayoutPanel.ResumeLayout(true);
            RefreshConnectionState();
        }

        /// <summary>
        /// Unhooks the old actions first so an old action raising ActionStateChanged cannot enable
        /// or disable a reused button.
        /// </summary>
        private void ArrangeButtonList(int actionCount)
        {
            foreach (var buttonActionMap in m_ButtonActionList)
            {
                buttonActionMap.Action.ActionStateChanged -= OnActionStateChanged;
                buttonActionMap.Button.Tag = null;
            }

            m_ButtonActionList.Clear();

            if (actionCount > m_ButtonPool.Count)
            {
                var appendCount = actionCount - m_ButtonPool.Count;
                for (var i = 0; i < appendCount; i++)
                {
                    var button = CreateNavigateButton();
                    m_ButtonPool.Add(button);
                }

                // New buttons were appended at the end of the flow panel, so child order and tab
                // order are rebuilt for the whole pool.
                UpdateButtonTabIndex();
            }

            // Unused buttons are only hidden, not removed or disposed, so they can be reused by a
            // later SetActions.
            for (var i = actionCount; i < m_ButtonPool.Count; i++)
            {
                m_ButtonPool[i].Visible = false;
            }
        }

        /// <summary>
        /// Actions are bound in reverse: with 3 actions, action 0 goes to pool[2], action 1 to
        /// pool[1] and action 2 to pool[0].
        /// </summary>
        private void BindActions(IList<INavigateAction> actions)
        {
            for (var i = 0; i < actions.Count; i++)
            {
                var navigateButton = m_ButtonPool[actions.Count - i - 1];
                var action = actions[i];
                BindAction(navigateButton, action);
            }

            // pool[0] holds the last action, or no action when the list is empty; the pool never
            // has fewer than 4 buttons, so index 0 always exists. Margin is a struct, so it is
            // copied, changed and assigned back.
            var rightMostMargin = m_ButtonPool[0].Margin;
            rightMostMargin.Right = RightMostButtonRightPadding;
            m_ButtonPool[0].Margin = rightMostMargin;
        }

        private void BindAction(Button navigateButton, INavigateAction action)
        {
            action.ActionStateChanged += OnActionStateChanged;
            // The width is reset on each bind, because a reused button may still have the width it
            // had for an earlier action.
            navigateButton.Width = MinimumButtonWidth;
            navigateButton.Text = action.Text;
            navigateButton.Enabled = action.Enabled;
            navigateButton.Visible = true;
            navigateButton.Tag = action;
            var margin = new Padding();
            var actionPadding = action.Padding;
            // A side can't be forced to zero through the action's padding, since zero means use
            // the default. Example: action padding (0, 5, 0, 0) gives margin (2, 5, 3, 0).
            margin.Top = actionPadding.Top == 0 ? DefaultButtonPadding.Top : actionPadding.Top;
            margin.Bottom = actionPadding.Bottom == 0 ? DefaultButtonPadding.Bottom : actionPadding.Bottom;
            margin.Left = actionPadding.Left == 0 ? DefaultButtonPadding.Left : actionPadding.Left;
            margin.Right = actionPadding.Right == 0 ? DefaultButtonPadding.Right : actionPadding.Right;
            navigateButton.Margin = margin;
            m_ButtonActionList.Add(new ButtonActionMap(navigateButton, action));
        }

        /// <summary>
        /// Creates the navigate button.
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "WindowsFormLayout ")]
        private Button CreateNavigateButton()
        {
            // Buttons start hidden; BindAction makes them visible only while an action is bound.
            var button = new CustomButton
                         {
                             ButtonStyle = ButtonStyle.GreenButton,
                             ForeColor = Color.FromArgb(189, 188, 188),
                             TabStop = true,
                             AutoSize = true,
                             Visible = false
                         };
            // All pooled buttons share one click handler, which finds the action through the
            // button's Tag.
            button.Click += NavigateButton_Click;
            m_FlowLayoutPanel.Controls.Add(button);
            return button;
        }

        /// <summary>
        /// Sets tab index to pool size minus position and puts each button at the child index equal
        /// to its pool index. Example with a pool of 4 and 3 actions: action 0 on pool[2] gets tab
        /// 2, action 2 on pool[0] gets tab 4, and the hidden pool[3] gets tab 1.
        /// </summary>
        private void UpdateButtonSequence()
        {
            for (var i = 0; i < m_ButtonPool.Count; i++)
            {
                m_ButtonPool[i].TabIndex = m_ButtonPool.Count - i;
                m_FlowLayoutPanel.Controls.SetChildIndex(m_ButtonPool[i], i);
            }
        }

        /// <summary>
        /// Without a ParentForm nothing is set. The accept button is left unchanged when
        /// acceptAction is null, while the cancel button is always replaced, and set to null when
        /// cancelAction is null.
        /// </summary>
        private void SetDefaultActions(INavigateAction acceptAction, INavigateAction cancelAction)
        {
            if (acceptAction != null && ParentForm != null)
            {
                var button = GetNavigationButton(acceptAction);
                ParentForm.AcceptButton = button;
            }

            if (ParentForm != null)
            {
                ParentForm.CancelButton = GetNavigationButton(cancelAction);
            }
        }

        private void DoNavigateButtonAction(Button button)
        {
            // The check and the set happen under one lock, so a second click that arrives while an
            // action is running returns here and is ignored. The flag is cleared again when this
            // method leaves, whether or not an action ran.
            lock (m_ObjectLock)
            {
                if (SuspendNavigateAction)
                {
                    return;
                }

                SuspendNavigateAction = true;
            }

            try
            {
                // Only CustomAction instances run here; a Tag of any other INavigateAction type,
                // or a null Tag, leaves the click doing nothing.
                var action = button.Tag as CustomAction;
                if (action == null)
                {
                    return;
                }

                action.DoActionWithNoWorkflow();
            }
            finally
            {
                SuspendNavigateAction = false;
            }
        }

        private void RefreshConnectionState()
        {
            // Invoke is only used once the handle exists, since it needs a handle to marshal the
            // call to the UI thread.
            if (Created && InvokeRequired)
            {
                Invoke(new MethodInvoker(RefreshConnectionState));
                return;
            }

            if (m_AiOPrinters == null)
            {
                return;
            }
            var currentPrinter = m_AiOPrinters.CurrentPrinter;
            // Counts installed printers separately from the current one, so the footer can tell
            // "no printer installed" apart from "installed but disconnected".
            var anyPrinterInstalled = m_AiOPrinters.InstalledPrinters.Count !=0;
            var connectionStatus = currentPrinter != null && currentPrinter.ConnectionStatus == ConnectionStatus.Connected;
            var printerNameText = currentPrinter != null ? currentPrinter.PrinterName : string.Empty;

            SetConnectionStatus(anyPrinterInstalled, connectionStatus, printerNameText);
        }

        private void UpdateButtonTabIndex()
        {
            for (var i = 0; i < m_ButtonPool.Count; i++)
            {
                m_ButtonPool[i].TabIndex = m_ButtonPool.Count - i;
                m_FlowLayoutPanel.Controls.SetChildIndex(m_ButtonPool[i], i);
            }
        }

        private void SubscribeHardwareEvents()
        {
            // The hardware manager is looked up once, in the constructor; if it is missing, the
            // footer is never updated.
            var hardwareManager = ServiceLocator.Current.GetService(typeof(IHardwareManager)) as IHardwareManager;
            if (hardwareManager == null || hardwareManager.AiOPrinters == null)
            {
                return;
            }

            m_AiOPrinters = hardwareManager.AiOPrinters;
            m_AiOPrinters.CurrentPrinterChanged += m_ConnectedPrinters_CurrentPrinterChanged;
            // All three events go to one handler, which reads the whole state again, so event
            // order doesn't matter.
            m_AiOPrinters.PrinterStatusChanged += m_ConnectedPrinters_CurrentPrinterChanged;
            m_AiOPrinters.PrinterPropertyChanged += m_ConnectedPrinters_CurrentPrinterChanged;
        }

        private void UnsubscribeHardwareEvents()
        {
            if (m_AiOPrinters == null)
            {
                return;
            }

            m_AiOPrinters.CurrentPrinterChanged -= m_ConnectedPrinters_CurrentPrinterChanged;
            m_AiOPrinters.PrinterStatusChanged -= m_ConnectedPrinters_CurrentPrinterChanged;
            m_AiOPrinters.PrinterPropertyChanged -= m_ConnectedPrinters_CurrentPrinterChanged;
        }

        /// <summary>
        /// Returns at once before the handle exists; later calls from OnLoad and OnResize bring the
        /// footer up to date.
        /// </summary>
        private void SetConnectionStatus(bool installed, bool connected, string printerName)
        {
            if (!Created)
            {
                return;
            }

            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(() =>
                                        SetConnectionStatus(installed, connected, printerName)
                ));
                return;
            }

            // The connected image needs both flags; an installed but unconnected printer, or no
            // printer at all, shows the disconnected image.
            m_ConnectPictureBox.Image = installed && connected
                ? Properties.Resources.Connected
                : Properties.Resources.Disconnected;
            m_ConnectionStatusLink.Visible = installed;
            m_SeparatorPictureBox.Visible = installed;
            m_ChoosePrinterLink.Text = installed ? Properties.Resources.SelectPrinterText : Properties.Resources.NoPrinterInstalledText;
            if (installed)
            {
                var statusStringFormat = connected ? Properties.Resources.ConnectedPrinterText : Properties.Resources.DisconnectedPrinterText;
                var statusText = string.Format(statusStringFormat, printerName);
                string shortText = statusText;
                try
                {
                    // Width available for the status text: space left of the buttons, minus the
                    // minimum gap, the link's x offset through its two parent panels, and the
                    // separator and select-printer link that follow it. Example: 310 - 40 - 30 - 2
                    // - 80 = 158.
                    var maxWidth = RightPartLeftPoint - StatusLinkButtonMinDistance
                        - (m_ConnectionStatusLink.Left + m_StatusFlowLayoutPanel.Left + m_ConnectStateFlowlayoutPanel.Left)
                        - m_SeparatorPictureBox.Width - m_ChoosePrinterLink.Width;
                    // With no room at all, the full text is kept rather than being cut down to
                    // nothing.
                    if (maxWidth > 0)
                    {
                        shortText = string.Format(statusStringFormat, printerName);
                        var textSize = TextRenderer.MeasureText(shortText, m_ConnectionStatusLink.Font);
                        if (textSize.Width >= maxWidth)
                        {
                            // Trimming begins two characters short and drops two more per pass
                            // before measuring, each time adding "...". Example: "ABCDEFGH" is
                            // tried as "ABCD..." first, then "AB...". A name shorter than two
                            // characters makes Substring throw, and the catch shows the full text.
                            var name = printerName.Substring(0, printerName.Length - 2);
                            while (textSize.Width > maxWidth && name.Length > 0)
                            {
                                name = name.Substring(0, Math.Max(0, name.Length - 2));
                                shortText = string.Format(statusStringFormat, name + "...");
                                textSize = TextRenderer.MeasureText(shortText, m_ConnectionStatusLink.Font);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    LoggerManager.Write(ex, LogLevels.Error, this);
                    shortText = statusText;
                }
                m_ConnectionStatusLink.Text = shortText;
                // The tooltip always carries the untrimmed text, so a shortened name can still be
                // read in full.
                m_ToolTip.SetToolTip(m_ConnectionStatusLink, statusText);
            }
            else
            {
                // With no printer installed, the status link is hidden, so its tooltip is removed.
                m_ToolTip.RemoveAll();
            }
        }

        private Button GetNavigationButton(INavigateAction action)
        {
            for (var i = 0; i < m_ButtonActionList.Count; i++)
            {
                var buttonActionMap = m_ButtonActionList[i];
                // Actions are compared by reference; the first matching entry wins.
                if (buttonActionMap.Action == action)
                {
                    return buttonActionMap.Button;
                }
            }
            return null;
        }

        private void OnActionStateChanged(object sender, ActionStateChangedEventArgs args)
        {
            // Only events sent by an INavigateAction are handled; the first button bound to that
            // action takes the new Enabled value.
            var action = sender as INavigateAction;
            if (action == null)
            {
                return;
            }

            for (var i = 0; i < m_ButtonActionList.Count; i++)
            {
                var buttonActionMap = m_ButtonActionList[i];
                if (buttonActionMap.Action == action)
                {
                    buttonActionMap.Button.Enabled = args.Enabled;
                    return;
                }
            }
        }

        private void m_ConnectedPrinters_CurrentPrinterChanged(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                // Calls itself again on the UI thread with the same arguments, because settings
                // and controls are changed below.
                Invoke(new EventHandler(m_ConnectedPrinters_CurrentPrinterChanged), new[] { sender, e });
                return;
            }

            RefreshConnectionState();
            // Saves the current printer's identifier, or an empty string when there is none, and
            // writes settings on every printer event, including status and property changes.
            var printerIdentifier = m_AiOPrinters.CurrentPrinter != null ? m_AiOPrinters.CurrentPrinter.Identifier : string.Empty;
            Properties.Settings.Default.LastConnectedPrinter = printerIdentifier;
            Properties.Settings.Default.Save();
		}

        private void m_ChoosePrinterLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            using (var selectPrinterForm = new SelectPrinterForm())
            {
                // The dialog is modal and disposed as soon as it closes; any printer change it
                // makes shows up here through the printer events.
                Window.ShowDialog(selectPrinterForm);
            }
        }

        private void m_ConnectionStatusLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (m_AiOPrinters.CurrentPrinter == null)
            {
                return;
            }

            try
            {
                // The SDK is chosen by the printer's driver name; any error from choosing it,
                // selecting the printer or showing the status monitor is logged and does not reach
                // the user.
                var sdk = SDKService.Select(m_AiOPrinters.CurrentPrinter.DriverName);
                sdk.SelectPrinter(m_AiOPrinters.CurrentPrinter.PrinterName);
                sdk.ShowStatusMonitor();
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogLevels.Error, this);
            }                       
        }

        private void Application_ApplicationExit(object sender, EventArgs e)
        {
            UnsubscribeHardwareEvents();
        }

        private void NavigateButton_Click(object sender, EventArgs e)
        {
            if (!(sender is Button))
            {
                return;
            }

            DoNavigateButtonAction(sender as Button);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Unhooks the printer events whether or not disposing is true, so the shared printer
            // collection stops calling into this control.
            UnsubscribeHardwareEvents();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Immutable pair of a pooled button and the action bound to it; it lives only in
        /// m_ButtonActionList and is replaced, not changed, when actions are rebound.
        /// </summary>
        private struct ButtonActionMap
        {
            private readonly INavigateAction m_Action;
            private readonly Button m_Button;

            internal ButtonActionMap(Button button, INavigateAction action)
            {
                m_Button = button;
                m_Action = action;
            }

            public Button Button
            {
                get { return m_Button; }
            }

            public INavigateAction Action
            {
                get { return m_Action; }
            }
        }
    }
}
