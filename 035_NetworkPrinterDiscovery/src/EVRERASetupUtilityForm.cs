/*
 * Hosts the setup utility's main window, which stacks a heading strip at the top, a steps panel on
 * the left, a swappable main panel beside it and a navigation strip at the bottom. It implements
 * IWindowManager so workflows can swap the main panel, reach the heading and navigation strips and
 * return to the home panel. All panel swaps go through the CurrentMainForm setter, which hides the
 * old panel, adds the new one and recomputes the layout. On Shown it starts USB discovery, and on
 * closing it asks the workbench to end every workflow, cancelling the close if that fails.
 */
namespace NetworkPrinterDiscovery
{
    using Inkjet.Diagnostics.Logging;
    using Inkjet.Hardware;
    using Inkjet.Localization;
    using Inkjet.Utilities;
    using Inkjet.Windows;
    using TorraTo.TORTAZAForm;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Reflection;
    using System.Windows.Forms;
    using LocalizeString = NetworkPrinterDiscovery.Properties.Resources;

    [DesignerCategory("form")]
    public class EVRERASetupUtilityForm : Form, IWindowManager
    {
        /// <summary>
        /// The four child panels are created with the form. The home panel is the first main panel,
        /// and ShowHomeForm returns to it.
        /// </summary>
        private TORTAZAHeadingForm m_HeadingForm = new TORTAZAHeadingForm();
        private ChoosePrinterModelForm m_HomeForm = new ChoosePrinterModelForm();
        private TORTAZANavigateForm m_NavigateForm = new TORTAZANavigateForm();
        private EVRERAStepsForm m_StepsForm = new EVRERAStepsForm();

        public EVRERASetupUtilityForm()
        {
            this.InitializeComponent();
            // Reading Handle forces the window handle to be created, so the window can be
            // activated and made topmost before it is shown. ContainerForm_Shown clears TopMost
            // again.
            Window.SetActive(this.Handle);
            this.TopMost = true;

            // SetupChildForms must run first because SetupFormsLocation reads CurrentMainForm,
            // which stays null until SetupChildForms assigns it.
            SetupChildForms();
            this.SetupFormsLocation();
            this.Icon = LocalizeString.AiO;
        }

        /// <summary>
        /// Both methods return fixed values that do not depend on any state of the form.
        /// </summary>
        public bool NeedLaunchFwUpdater()
        {
            return true;
        }

        public string GetInstalledPrinterName()
        {
            return "Velneto ESP 5200 Series AIO";
        }

        private void SetupChildForms()
        {
            // Tab order is home 0, navigate 1, heading 2 and steps 3. The heading and steps panels
            // are left out of tabbing.
            this.Controls.Add(m_HeadingForm);
            m_HeadingForm.TabIndex = 2;
            m_HeadingForm.TabStop = false;
            m_HeadingForm.Show();
            m_HeadingForm.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

            this.Controls.Add(m_NavigateForm);
            m_NavigateForm.Show();
            m_NavigateForm.TabIndex = 1;
            m_NavigateForm.TabStop = true;
            m_NavigateForm.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

            this.Controls.Add(m_StepsForm);
            m_StepsForm.TabIndex = 3;
            m_StepsForm.TabStop = false;
            m_StepsForm.Show();
            m_StepsForm.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

            this.Controls.Add(m_HomeForm);
            m_HomeForm.Show();
            m_HomeForm.TabIndex = 0;
            m_HomeForm.TabStop = true;
            m_HomeForm.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

            // The field is set directly, not through the property, because the setter hides the
            // previous panel and there is no previous panel yet.
            m_CurrentMainForm = m_HomeForm;
        }

        private void SetupMainForm()
        {
            this.Controls.Add(this.CurrentMainForm);
            this.CurrentMainForm.TabIndex = 0;
            this.CurrentMainForm.TabStop = true;
            this.CurrentMainForm.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        }

        private void SetupFormsLocation()
        {
            m_HeadingForm.Location = new Point(0, 0);
            m_HeadingForm.Size = new Size(this.ClientSize.Width, m_HeadingForm.Height);

            m_StepsForm.Location = new Point(0, m_HeadingForm.Height);
            m_StepsForm.Size = new Size(m_StepsForm.Width,
                this.ClientSize.Height - m_HeadingForm.Height - m_NavigateForm.Height);

            // The main panel sits right of the steps panel, with a 30-pixel right margin and a
            // 15-pixel bottom margin. For example, with an 800x600 client area, a heading of 80,
            // navigation of 60 and a steps width of 200, the main panel lands at (200,80) with
            // size 570x445, and navigation starts at y=540.
            CurrentMainForm.Location = new Point(m_StepsForm.Width, m_HeadingForm.Height);
            CurrentMainForm.Size = new Size(this.ClientSize.Width - m_StepsForm.Width - 30,
                this.ClientSize.Height - m_HeadingForm.Height - m_NavigateForm.Height - 15);

            m_NavigateForm.Location = new Point(0, this.ClientSize.Height - m_NavigateForm.Height);
            m_NavigateForm.Size = new Size(this.ClientSize.Width, m_NavigateForm.Height);
        }

        private const int m_BorderWidth = 0;

        #region Private Fields

        private System.ComponentModel.IContainer components;
        private Control m_CurrentMainForm;
        private bool m_Closed;

        #endregion

        #region Private Properties

        private System.Windows.Forms.Control CurrentMainForm
        {
            get { return m_CurrentMainForm; }
            // The previous panel is hidden, then the new one is hidden while it is added, anchored
            // and laid out, and only then shown. This keeps it from appearing at a stale position
            // or size. The backing field must already be non-null.
            set
            {
                m_CurrentMainForm.Hide();
                m_CurrentMainForm = value;
                m_CurrentMainForm.Hide();
                SetupMainForm();
                SetupFormsLocation();
                m_CurrentMainForm.Show();
            }
        }
        #endregion

        #region IWindowManager Implementation
        public INavigationStrip NavigationStrip
        {
            get { return m_NavigateForm; }
        }
        public IHeadingStrip HeadingStrip
        {
            get { return m_HeadingForm; }
        }
        public Form MainForm
        {
            get { return this; }
        }
        /// <summary>
        /// A call from a worker thread is re-run on the UI thread through a blocking Invoke, so the
        /// panel swap always happens on the thread that owns the form.
        /// </summary>
        public void Show(Control form)
        {
            if (form == null)
            {
                throw new ArgumentNullException("form");
            }
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(delegate() { Show(form); }));
                return;
            }

            CurrentMainForm = form;
            this.Refresh();
        }
        public void ShowHomeForm()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(delegate() { this.ShowHomeForm(); }));
                return;
            }

            // The navigation actions are cleared with an empty list so that buttons left over from
            // the previous workflow do not stay on the home panel.
            m_NavigateForm.SetActions(new System.Collections.Generic.List<INavigateAction>(), null, null);
            CurrentMainForm = m_HomeForm;
            
            // The home panel is read as a WorkflowForm so its NavigateText can be copied to the
            // heading strip.
            m_HeadingForm.NavigateText = (CurrentMainForm as WorkflowForm).NavigateText;
        }

        /// <summary>
        /// Both methods have empty bodies, so enabling and disabling the UI has no effect on this
        /// window.
        /// </summary>
        public void EnableUI()
        {
        }
        public void DisableUI()
        {
        }
        #endregion

        #region Overrides
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Designer
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(EVRERASetupUtilityForm));
            this.SuspendLayout();
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            this.AutoScaleMode = AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.BackColor = Color.FromArgb(26, 26, 26);
            this.BackgroundImage = LocalizeString.EVRERA;
            this.ForeColor = Color.Black;
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EVRERASetupUtilityForm";
            this.Shown += new EventHandler(this.ContainerForm_Shown);
            this.FormClosed += new FormClosedEventHandler(this.TORTAZASetupUtilityForm_FormClosed);
            this.FormClosing += new FormClosingEventHandler(this.ContainerForm_FormClosing);
            this.ResumeLayout(false);
        }
        #endregion

        #region Private Method Implementation                
        /// <summary>
        /// TopMost is dropped once the window is shown, so it comes to the front on first show
        /// without staying above other windows. USB discovery starts only if the service provider
        /// has a USBDiscoveryManager registered.
        /// </summary>
        private void ContainerForm_Shown(object sender, EventArgs e)
        {
            this.TopMost = false;
            USBDiscoveryManager usbManager = ApplicationManager.ServiceProvider.GetService(
                typeof(USBDiscoveryManager)) as USBDiscoveryManager;
            if (usbManager != null)
            {
                usbManager.Initialize();
            }
        }
        /// <summary>
        /// Once FormClosed has run, the workbench is not asked again. Otherwise the close is
        /// cancelled when EndAllWorkflows returns false, and it goes ahead when no IWorkBench is
        /// registered.
        /// </summary>
        private void ContainerForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (m_Closed)
            {
                return;
            }

            IWorkBench wk = ApplicationManager.ServiceProvider.GetService(typeof(IWorkBench)) as IWorkBench;
            if (wk != null)
            {
                e.Cancel = !wk.EndAllWorkflows();
            }
        }
        /// <summary>
        /// m_Closed is set before the workflow is terminated, so closing events raised during
        /// termination return early.
        /// </summary>
        private void TORTAZASetupUtilityForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (m_Closed)
            {
                return;
            }
            m_Closed = true;

            ServiceProvider serviceProvider = (ServiceProvider)ApplicationManager.ServiceProvider;
            IWorkBench workbench = serviceProvider.GetService<IWorkBench>();
            workbench.TerminateCurrentWorkflow();
        }
        #endregion
    }
}
