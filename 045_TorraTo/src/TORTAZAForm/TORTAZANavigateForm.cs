using System;
using System.Collections.Generic;
using Inkjet.Windows;
using System.Windows.Forms;

namespace TorraTo.TORTAZAForm
{
    /// <summary>
    /// Summary description for TORTAZANavigateForm.
    /// </summary>
    public class TORTAZANavigateForm : System.Windows.Forms.UserControl, INavigationStrip
    {
        // Required designer variable.
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Button m_BackButton;
        private System.Windows.Forms.Button m_NextButton;
        private System.Windows.Forms.Button m_CancelButton;

        // Collection action button mappings for callback processing.
        private readonly List<TORTAZANavigateForm.ButtonActionMap> m_ButtonActionList
            = new List<ButtonActionMap>();

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TORTAZANavigateForm));
            this.m_BackButton = new System.Windows.Forms.Button();
            this.m_NextButton = new System.Windows.Forms.Button();
            this.m_CancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // m_BackButton
            // 
            this.m_BackButton.AccessibleDescription = null;
            this.m_BackButton.AccessibleName = null;
            resources.ApplyResources(this.m_BackButton, "m_BackButton");
            this.m_BackButton.BackColor = System.Drawing.SystemColors.Control;
            this.m_BackButton.BackgroundImage = null;
            this.m_BackButton.ForeColor = System.Drawing.SystemColors.ControlText;
            this.m_BackButton.Name = "m_BackButton";
            this.m_BackButton.UseVisualStyleBackColor = false;
            // 
            // m_NextButton
            // 
            this.m_NextButton.AccessibleDescription = null;
            this.m_NextButton.AccessibleName = null;
            resources.ApplyResources(this.m_NextButton, "m_NextButton");
            this.m_NextButton.BackColor = System.Drawing.SystemColors.Control;
            this.m_NextButton.BackgroundImage = null;
            this.m_NextButton.ForeColor = System.Drawing.SystemColors.ControlText;
            this.m_NextButton.Name = "m_NextButton";
            this.m_NextButton.UseVisualStyleBackColor = false;
            // 
            // m_CancelButton
            // 
            this.m_CancelButton.AccessibleDescription = null;
            this.m_CancelButton.AccessibleName = null;
            resources.ApplyResources(this.m_CancelButton, "m_CancelButton");
            this.m_CancelButton.BackColor = System.Drawing.SystemColors.Control;
            this.m_CancelButton.BackgroundImage = null;
            this.m_CancelButton.DialogResult = DialogResult.Cancel;
            this.m_CancelButton.ForeColor = System.Drawing.SystemColors.ControlText;
            this.m_CancelButton.Name = "m_CancelButton";
            this.m_CancelButton.UseVisualStyleBackColor = false;
            this.m_CancelButton.Click += new System.EventHandler(this.m_CancelButton_Click);
            // 
            // TORTAZANavigateForm
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.Transparent;
            this.BackgroundImage = null;
            this.Controls.Add(this.m_CancelButton);
            this.Controls.Add(this.m_NextButton);
            this.Controls.Add(this.m_BackButton);
            this.ForeColor = System.Drawing.SystemColors.ControlText;
            this.Name = "TORTAZANavigateForm";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TORTAZANavigateForm"/> class.
        /// </summary>
        public TORTAZANavigateForm()
        {
            //
            // Required for Windows.Forms Designer support
            //
            this.InitializeComponent();
            // Only Back and Next are routed through the action map. Exit keeps its own Click
            // handler, so a click on it never navigates its mapped action.
            m_BackButton.Click += OnButtonClick;
            m_NextButton.Click += OnButtonClick;
        }

        #endregion

        public bool EnableSelectPrinter
        {
            get
            {
                return true;
            }
            set
            {
            }
        }

        #region INavigationStrip Members


        /// <summary>
        /// Gets the next button control.
        /// </summary>
        /// <value>The next button.</value>
        public Button NextButton
        {
            get
            {
                return m_NextButton;
            }
        }

        public Button ExitButton
        {
            get
            {
                return m_CancelButton;
            }
        }

        /// <summary>
        /// Exit closes the application's main form directly instead of going through the workbench.
        /// The cast assumes the registered provider is a ServiceProvider.
        /// </summary>
        private void m_CancelButton_Click(object sender, EventArgs e)
        {
            ServiceProvider svcProvider = (ServiceProvider)ApplicationManager.ServiceProvider;
            IWindowManager wm = svcProvider.GetService<IWindowManager>();
            var win = wm.MainForm;
            win.Close();
        }

        /// <summary>
        /// Sets the navigation actions.
        /// </summary>
        /// <param name="actions">List of actions returned by the IWorkBench.NavigateActions method.</param>
        /// <param name="acceptAction">The action to invoke when hitting the ok/accept button.</param>
        /// <param name="cancelAction">The action to invoke when hitting the cancel button.</param>
        public void SetActions(IList<INavigateAction> actions,
            INavigateAction acceptAction, INavigateAction cancelAction)
        {
            // Re-enters through a synchronous Invoke on the UI thread, then returns so the body
            // runs once, on the control's thread.
            if (this.InvokeRequired)
            {
                MethodInvoker del = delegate {
                    SetActions(actions, acceptAction, cancelAction);
                };
                this.Invoke(del);
                return;
            }

            // Exactly three actions are expected, in the order Back, Next, Exit. Null or any other
            // count throws before any state is touched.
            if (actions == null || actions.Count != 3)
            {
                throw new ArgumentNullException("actions");
            }

            // Actions from an earlier call stay subscribed, but they find no entry in the map
            // after this, so their state changes are ignored.
            m_ButtonActionList.Clear();

            // off the bat set these buttons as "default" (the model changes the text and enabled properties in some cases)
            actions[0].ActionStateChanged += OnActionStateChanged;
            m_BackButton.Text = actions[0].Text;
            m_BackButton.Enabled = actions[0].Enabled;

            actions[1].ActionStateChanged += OnActionStateChanged;
            m_NextButton.Text = actions[1].Text;
            m_NextButton.Enabled = actions[1].Enabled;

            actions[2].ActionStateChanged += OnActionStateChanged;
            m_CancelButton.Text = actions[2].Text;
            m_CancelButton.Enabled = actions[2].Enabled;

            // Map entries are searched in this order, and both lookups stop at the first match.
            m_ButtonActionList.Add(new ButtonActionMap(m_BackButton, actions[0]));
            m_ButtonActionList.Add(new ButtonActionMap(m_NextButton, actions[1]));
            m_ButtonActionList.Add(new ButtonActionMap(m_CancelButton, actions[2]));

            // The strip must already be hosted on a form, since ParentForm is used unchecked. When
            // Next is enabled, Enter advances and Escape exits. Otherwise Enter and Escape both go
            // to Exit, and Exit takes focus.
            if (m_NextButton.Enabled)
            {
                this.ParentForm.AcceptButton = m_NextButton;
                this.ParentForm.CancelButton = ExitButton;
                this.ParentForm.ActiveControl = m_NextButton;
            }
            else //special case for exit only users
            {
                this.ParentForm.AcceptButton = ExitButton;
                this.ParentForm.CancelButton = ExitButton;
                this.ParentForm.ActiveControl = ExitButton;
            }
        }
        #endregion

        /// <summary>
        /// Called when button clicked: pass to the workbench to do thr appropriate thing.
        /// </summary>
        /// <param name="sender">object that sent message.</param>
        /// <param name="e">event arguments.</param>
        private void OnButtonClick(object sender, EventArgs e)
        {
            if (!(sender is Button))
                return;

            DoNavigateButtonAction(sender as Button);
        }

        /// <summary>
        /// Called when the [action state changed].
        /// </summary>
        /// <param name="sender">object requesting action.</param>
        /// <param name="args">The <see cref="System.EventArgs"/>
        /// instance containing the event data.</param>
        private void OnActionStateChanged(object sender, ActionStateChangedEventArgs args)
        {
            // only interested in NavigateActions...
            INavigateAction action = sender as INavigateAction;
            // Events from senders that are not INavigateAction are ignored.
            if (action == null)
                return;

            // check the map for corresponding button
            foreach(ButtonActionMap map in m_ButtonActionList)
            {
                // Matching is by reference, so only the exact action objects passed to SetActions
                // update a button.
                if (map.Action == action)
                {
                    map.Button.Enabled = args.Enabled;
                    map.Button.Text = args.Text;
                    break;
                }
            }
        }

        /// <summary>
        /// Does the navigate button action.
        /// </summary>
        /// <param name="button">The button.</param>
        private void DoNavigateButtonAction(Button button)
        {
            // check the map for corresponding Action
            foreach (ButtonActionMap map in m_ButtonActionList)
            {
                // A click before SetActions, or on an unmapped button, does nothing.
                if (map.Button == button)
                {
                    System.IServiceProvider svcProvider =
                        ApplicationManager.ServiceProvider;
                    // A workbench must be registered. The as-cast gives null for any other service
                    // type.
                    IWorkBench bench = svcProvider.GetService(typeof(
                        IWorkBench)) as IWorkBench;
                    bench.Navigate(map.Action);
                    break;
                }
            }
        }

        /// <summary>
        /// ButtonActionMap
        /// </summary>
        private struct ButtonActionMap
        {

            #region Member Variables

            /// <summary>
            /// Button control.
            /// </summary>
            private readonly Button m_Button;

            /// <summary>
            /// Assocaite action.
            /// </summary>
            private readonly INavigateAction m_Action;

            #endregion

            #region Constructors

            /// <summary>
            /// Initializes a new instance of the <see cref="ButtonActionMap"/> struct.
            /// </summary>
            /// <param name="button">The button.</param>
            /// <param name="action">The action.</param>
            internal ButtonActionMap(Button button, INavigateAction action)
            {
                m_Button = button;
                m_Action = action;
            }

            #endregion

            #region Public Properties

            /// <summary>
            /// Gets the button.
            /// </summary>
            /// <value>The button.</value>
            public Button Button
            {
                get
                {
                    return m_Button;
                }
            }

            /// <summary>
            /// Gets the action.
            /// </summary>
            /// <value>The action.</value>
            public INavigateAction Action
            {
                get
                {
                    return m_Action;
                }
            }
            #endregion
        }


    }
}
