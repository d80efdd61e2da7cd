using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Inkjet.Diagnostics.Logging;
using Inkjet.Windows;
using Inkjet.Localization;
using TorraTo.Properties;
using TorraTo.TORTAZAForm;
using Inkjet.Utilities;

namespace TorraTo
{
    /// <summary>
    /// Main window of the firmware update wizard started by the installer (TORTAZA style): a
    /// heading strip, a steps panel, a navigation strip and one swappable main panel. Built
    /// like EVRERAContainerForm; whether release notes exist is given by the caller.
    /// </summary>
    [DesignerCategory("form")]
    public class TORTAZAContainerForm : Form, IWindowManager
    {
        private TORTAZAHeadingForm m_HeadingForm;
        private TORTAZAFirmwareAvailableForm m_HomeForm;
        private TORTAZANavigateForm m_NavigateForm;
        private TORTAZAStepsForm m_StepsForm;
        private const int BORDER_WIDTH=0;
        private Control m_CurrentMainForm;
        private bool m_Closed = false;
        private IContainer components = null;

        private readonly bool m_HasReleaseNotes;

        public TORTAZAContainerForm(bool hasReleaseNotes)
        {
            m_HasReleaseNotes = hasReleaseNotes;
            InitializeComponent();
            Inkjet.Utilities.Window.SetActive(Handle);
            // Kept on top only until the window is first shown, so it opens in front of other
            // windows.
            TopMost=true;
            SetupChildForms();
            SetupFormsLocation();
            Icon=TorraTo.Properties.Resources.AiO;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(TORTAZAContainerForm));
            this.SuspendLayout();
            // 
            // TORTAZAContainerForm
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            this.AutoScaleMode = AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.BackColor = Color.FromArgb(26, 26, 26);
            this.BackgroundImage = TorraTo.Properties.Resources.TORTAZABackground;
            this.ForeColor = Color.Black;
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TORTAZAContainerForm";
            this.Shown += new EventHandler(this.ContainerForm_Shown);
            this.FormClosed += new FormClosedEventHandler(this.TORTAZASetupUtilityForm_FormClosed);
            this.FormClosing += new FormClosingEventHandler(this.ContainerForm_FormClosing);
            this.ResumeLayout(false);
        }

        #endregion

        private void SetupChildForms()
        {
            m_HeadingForm = new TORTAZAHeadingForm();
            Controls.Add(m_HeadingForm);
            m_HeadingForm.TabIndex = 2;
            m_HeadingForm.TabStop = false;
            m_HeadingForm.Show();
            m_HeadingForm.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);

            m_NavigateForm = new TORTAZANavigateForm();
            Controls.Add(m_NavigateForm);
            m_NavigateForm.Show();
            m_NavigateForm.TabIndex = 1;
            m_NavigateForm.TabStop = true;
            m_NavigateForm.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);

            m_StepsForm = new TORTAZAStepsForm();
            Controls.Add(m_StepsForm);
            m_StepsForm.TabIndex = 3;
            m_StepsForm.TabStop = false;
            m_StepsForm.Show();
            m_StepsForm.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom);


            m_HomeForm = new TORTAZAFirmwareAvailableForm();
            Controls.Add(m_HomeForm);
            m_HomeForm.Show();
            m_HomeForm.TabIndex = 0;
            m_HomeForm.TabStop = true;
            m_HomeForm.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom);
            m_CurrentMainForm = m_HomeForm;
        }

        private void SetupMainForm() {
            Controls.Add(CurrentMainForm);
            CurrentMainForm.TabIndex = 0;
            CurrentMainForm.TabStop = true;
            CurrentMainForm.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom);
        }

        /// <summary>
        /// Stacks the heading strip, then the steps and main panels, then the navigation strip at
        /// the bottom. The main panel starts at the steps panel's right edge.
        /// </summary>
        private void SetupFormsLocation()
        {
            m_HeadingForm.Location = new Point(0, 0);
            m_HeadingForm.Size = new Size(ClientSize.Width, m_HeadingForm.Height);

            m_StepsForm.Location = new Point(0, m_HeadingForm.Height);
            m_StepsForm.Size = new Size(m_StepsForm.Width, ClientSize.Height - m_HeadingForm.Height - m_NavigateForm.Height);

            m_CurrentMainForm.Location = new Point(m_StepsForm.Width, m_HeadingForm.Height);
            m_CurrentMainForm.Size = new Size(ClientSize.Width - m_StepsForm.Width, ClientSize.Height - m_HeadingForm.Height - m_NavigateForm.Height);

            m_NavigateForm.Location = new Point(0, ClientSize.Height - m_NavigateForm.Height);
            m_NavigateForm.Size = new Size(ClientSize.Width, m_NavigateForm.Height);

        }

        #region IWindowManager Members

        private Control CurrentMainForm
        {
            get
            {
                return m_CurrentMainForm;
            }
            // Hides the old panel, then lays out the new one before showing it, so it never
            // appears at a stale position.
            set {
                m_CurrentMainForm.Hide();
                m_CurrentMainForm = value;
                m_CurrentMainForm.Hide();
                SetupMainForm();
                SetupFormsLocation();
                m_CurrentMainForm.Show();
            }
        }

        public bool HasReleaseNotes
        {
            get { return m_HasReleaseNotes; }
        }

        public bool ErrorExists
        {
            get { return m_HomeForm.ErrorExists; }
        }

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
        /// Marshals onto the UI thread, because the device worker reports progress from a
        /// background thread.
        /// </summary>
        public void Show(Control form)
        {
            if (form == null)
            {
                throw new ArgumentNullException("form");
            }
            if (InvokeRequired)
            {
                MethodInvoker method = delegate()
                {
                    Show(form);
                };
                Invoke(method);
                return;
            }

            CurrentMainForm = form;
            Refresh();
        }

        public void ShowHomeForm()
        {
            if (InvokeRequired)
            {
                MethodInvoker method = delegate()
                {
                    ShowHomeForm();
                };
                Invoke(method);
                return;
            }
            m_NavigateForm.SetActions(new List<INavigateAction>(), null, null);
            CurrentMainForm = m_HomeForm;
            // Requires the home form to be a WorkflowForm; otherwise the cast gives null and this
            // line throws.
            m_HeadingForm.NavigateText = (CurrentMainForm as WorkflowForm).NavigateText;
        }

        public void EnableUI()
        {
        }

        public void DisableUI()
        {
        }


        #endregion

        private void ContainerForm_Shown(object sender, EventArgs e)
        {
            TopMost = false;
        }

        /// <summary>
        /// Asks for confirmation unless the window is already closed or a finished page is showing.
        /// </summary>
        private void ContainerForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (m_Closed)
            {
                return;
            }
            if (IsFinishedForm())
            {
                return;
            }
            DialogResult confirm_exit_result = TORTAZAConfirmDlg.Create().ShowDlg(this);
            if (confirm_exit_result != DialogResult.OK)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// The firmware-available page counts as finished only while no update has been started.
        /// </summary>
        private bool IsFinishedForm()
        {
            if (m_CurrentMainForm is TORTAZAUpdateCompleteForm)
            {
                return true;
            }
            if (m_CurrentMainForm is TORTAZAUpdateFailedForm)
            {
                return true;
            }
            if (m_CurrentMainForm is TORTAZAFirmwareAvailableForm)
            {
                if (((TORTAZAFirmwareAvailableForm)m_CurrentMainForm).UpdateFW)
                {
                    return false;
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// Runs its teardown only once. The workflow is ended before the download folder is
        /// cleared.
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
            DownloadFolderManager.ClearDownloadFolder();
        }
    }
}
