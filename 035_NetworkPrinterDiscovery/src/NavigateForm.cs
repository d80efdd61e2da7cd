using Inkjet.Windows;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using CommonControls.Button;

namespace NetworkPrinterDiscovery
{
    /// <summary>
    /// Back, next and exit buttons of the wizard. Back and next run their mapped action through the
    /// workbench. Exit closes the main form.
    /// </summary>
    public class NavigateForm : UserControl, INavigationStrip
    {
        /// <summary>
        /// Pairs a button with the action it represents. Both fields are references, so copies made
        /// by foreach still point at the same button and action.
        /// </summary>
        struct ButtonActionMap
        {
            readonly private Button m_Button;
            readonly private INavigateAction m_Action;

            public Button Button
            {
                get { return m_Button; }
            }

            public INavigateAction Action
            {
                get { return m_Action; }
            }

            internal ButtonActionMap(Button button, INavigateAction action)
            {
                m_Button = button;
                m_Action = action;
            }
        }

        private IContainer components;
        private CustomButton m_BackButton;
        private CustomButton m_NextButton;
        private CustomButton m_CancelButton;
        readonly List<ButtonActionMap> m_ButtonActionList = new List<ButtonActionMap>();
        
        public NavigateForm()
        {
            InitializeComponent();
            m_BackButton.Click += new EventHandler(OnButtonClick);
            m_NextButton.Click += new EventHandler(OnButtonClick);
            // Exit is not routed through OnButtonClick. Clicking it never navigates to a mapped
            // action; it only closes the main form or exits.
            m_CancelButton.Click += new EventHandler(m_CancelButton_Click);
        }

        #region INavigationStrip members

        /// <summary>
        /// Gets the accept button - Next button for wizard workflow.
        /// </summary>
        public Button NextButton
        {
            get
            {
                return m_NextButton;
            }

        }


        /// <summary>
        /// Gets the cancel button - Exit button for wizard workflow.
        /// </summary>
        public Button ExitButton
        {
            get
            {
                return m_CancelButton;
            }

        }

        /// <summary>
        /// Handle the m_CancelButton click event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_CancelButton_Click(object sender, EventArgs e)
        {
            IServiceProvider servcliceProvider = ApplicationManager.ServiceProvider;
            IWindowManager windowManage = (IWindowManager)servcliceProvider.GetService(typeof(IWindowManager));
            // If no window manager or main form is available, the whole application exits instead.
            if (windowManage != null && windowManage.MainForm != null)
            {
                Form mainForm = windowManage.MainForm;
                mainForm.Close();
            }
            else
            {
                Application.Exit();
            }
        }

        /// <summary>
        /// Set the three physical navigation actions onto the given three buttons.
        /// </summary>
        /// <param name="actions"> The collection of INavigateAction, make sure navigateInfo has the correct order.</param>
        /// <param name="acceptAction"> The INavigateAction that will be mapped to accept button. </param>
        /// <param name="cancelAction"> The INavigateAction that will be mapped to cancel button. </param>
        /// <remarks> This method handles multithreading. </remarks>
        public void SetActions(IList<INavigateAction> actions,
                                       INavigateAction acceptAction,
                                         INavigateAction cancelAction)
        {
            // Re-enters on the UI thread and returns, so the null check and all button updates
            // below run only on the UI thread.
            if (this.InvokeRequired)
            {
                System.Windows.Forms.MethodInvoker setActionsDelegate = delegate()
                {
                    SetActions(actions, acceptAction, cancelAction);
                };

                this.Invoke(setActionsDelegate);

                return;
            }

            if (actions == null)
            {
                throw new ArgumentNullException("actions");
            }

            // Rebuilding the map means later state changes and clicks only find the actions of the
            // latest call.
            m_ButtonActionList.Clear();

            // The first action is mapped to the back button
            actions[0].ActionStateChanged += OnActionStateChanged;
            // actions must hold at least two entries, in the order back, next, optional exit.
            // ParentForm must be set, since it is used below.
            m_BackButton.Text = actions[0].Text;
            m_BackButton.Enabled = actions[0].Enabled;

            // The second action is mapped to the continue button.
            actions[1].ActionStateChanged += OnActionStateChanged;
            m_NextButton.Text = actions[1].Text;
            m_NextButton.Enabled = actions[1].Enabled;
            // Enter on the parent form clicks Next.
            ParentForm.AcceptButton = m_NextButton;

            // Store button-action map in the list
            m_ButtonActionList.Add(new ButtonActionMap(m_BackButton, actions[0]));
            m_ButtonActionList.Add(new ButtonActionMap(m_NextButton, actions[1]));
            // With any count other than three, the exit button keeps its previous text and state
            // and is not mapped.
            if (actions.Count == 3)
            {
                // The third action is mapped to the exit button
                actions[2].ActionStateChanged += OnActionStateChanged;
                m_CancelButton.Text = actions[2].Text;
                m_CancelButton.Enabled = actions[2].Enabled;
                m_ButtonActionList.Add(new ButtonActionMap(m_CancelButton, actions[2]));
            }

            // Set the buttons' status
            if (m_NextButton.Enabled)
            {
                // Esc on the parent form always clicks Exit. The branches differ only in where
                // focus starts: on Next if it is enabled, otherwise on Exit.
                ParentForm.CancelButton = ExitButton;
                ParentForm.ActiveControl = m_NextButton;
            }
            else
            {
                ParentForm.CancelButton = ExitButton;
                ParentForm.ActiveControl = ExitButton;
            }

        }

        #endregion 

        /// <summary>
        ///  In case that the tagets forms need to disable the "select printer" button.
        /// </summary>
        public bool EnableSelectPrinter
        {
            // Always reports true, and assigning it throws NotSupportedException.
            get { return true; }
            set { throw new NotSupportedException() ;}
        }
        #region Event handling

        /// <summary>
        /// Fired when a button has been clicked.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnButtonClick(object sender, EventArgs e)
        {
            if ((sender as Button) == null)
            {
                return;
            }
            // Invoke navigate actions
            DoNavigateButtonAction(sender as Button);
        }

        /// <summary>
        /// Fired when an INavigate action state has been changed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void OnActionStateChanged(object sender, ActionStateChangedEventArgs args)
        {
            INavigateAction action = sender as INavigateAction;
            if (action == null)
            {
                return;
            }
            foreach (ButtonActionMap item in m_ButtonActionList)
            {
                // Matches by reference and updates only the first button mapped to the action.
                if (object.ReferenceEquals(item.Action, action))
                {
                    item.Button.Enabled = args.Enabled;
                    item.Button.Text = args.Text;
                    break;
                }
            }
        }


        #endregion

        #region helper functions

        /// <summary>
        /// Implement the action which is invoked by the given button.
        /// </summary>
        /// <param name="button"></param>
        private void DoNavigateButtonAction(Button button)
        {
            foreach (ButtonActionMap map in m_ButtonActionList)
            {
                // Only back and next can reach here, since Exit is not wired to OnButtonClick.
                if (object.ReferenceEquals(map.Button, button))
                {
                    // Invoke the action
                    IServiceProvider serviceProvider = ApplicationManager.ServiceProvider;
                    // An IWorkBench service must be registered; otherwise workBench is null when
                    // Navigate is called.
                    IWorkBench workBench = serviceProvider.GetService(typeof(IWorkBench)) as IWorkBench;
                    workBench.Navigate(map.Action);
                    break;
                }
            }
        }
        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region "Windows Form Designer generated code"

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NavigateForm));
            m_BackButton = new CommonControls.Button.CustomButton();
            m_NextButton = new CommonControls.Button.CustomButton();
            m_CancelButton = new CommonControls.Button.CustomButton();
            SuspendLayout();
            // 
            // m_BackButton
            // 
            resources.ApplyResources(m_BackButton, "m_BackButton");
            m_BackButton.ButtonStyle = CommonControls.Button.ButtonStyle.Blue;
            m_BackButton.Name = "m_BackButton";
            m_BackButton.UseVisualStyleBackColor = true;
            // 
            // m_NextButton
            // 
            resources.ApplyResources(m_NextButton, "m_NextButton");
            m_NextButton.ButtonStyle = CommonControls.Button.ButtonStyle.Blue;
            m_NextButton.Name = "m_NextButton";
            m_NextButton.UseVisualStyleBackColor = true;
            // 
            // m_CancelButton
            // 
            resources.ApplyResources(m_CancelButton, "m_CancelButton");
            m_CancelButton.ButtonStyle = CommonControls.Button.ButtonStyle.Blue;
            m_CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            m_CancelButton.Name = "m_CancelButton";
            m_CancelButton.UseVisualStyleBackColor = true;
            // 
            // NavigateForm
            // 
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            BackColor = System.Drawing.Color.Transparent;
            Controls.Add(m_CancelButton);
            Controls.Add(m_NextButton);
            Controls.Add(m_BackButton);
            Name = "NavigateForm";
            ResumeLayout(false);
        }
        #endregion
    }
}
