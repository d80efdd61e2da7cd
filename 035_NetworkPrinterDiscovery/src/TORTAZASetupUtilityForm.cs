using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using CommonControls.Forms;
using Inkjet.Hardware;
using Inkjet.Utilities;
using NetworkPrinterDiscovery.Properties;
using Inkjet.Windows;
using TorraTo.TORTAZAForm;

namespace NetworkPrinterDiscovery
{
    /// <summary>
    /// Main wizard window of the TORTAZA setup (a model given on the command line), the twin of
    /// ContainerForm with the TORTAZA heading, navigation and model pages. It stacks the heading strip on top, the current step in the middle and
    /// the navigation strip at the bottom. It acts as the IWindowManager that swaps steps in and
    /// out.
    /// </summary>
    [DesignerCategory("form")]
    public class TORTAZASetupUtilityForm : BlackFadeForm, IWindowManager 
    {
        private const int BORDER_WIDTH = 0;
        private TORTAZAHeadingForm m_HeadingForm;
        private TORTAZAChoosePrinterModelForm m_HomeForm;
        private Control m_CurrentMainForm;
        private TORTAZANavigateForm m_NavigateForm;
        /// <summary>
        /// Indents the step area 25 pixels from the left edge, with no vertical gap.
        /// </summary>
        private readonly Size m_MainFormOffsetSize;

        public TORTAZASetupUtilityForm() 
        {
            m_HeadingForm = new TORTAZAHeadingForm();
            m_HomeForm = new TORTAZAChoosePrinterModelForm();
            m_NavigateForm = new TORTAZANavigateForm();
            // Must be set before SetupFormsLocation runs, because that method reads it.
            m_MainFormOffsetSize = new Size(25, 0);

            InitializeComponent();

            // The window is activated and kept topmost until it is first shown.
            // ContainerForm_Shown clears TopMost again.
            Window.SetActive(this.Handle);
            this.TopMost = true;

            SetupChildForms();
            SetupFormsLocation();
            Icon = Resources.NetworkDiscovery;            
        }

        private void SetupChildForms()
        {
            Controls.Add(m_HeadingForm);
            m_HeadingForm.TabIndex = 2;
            m_HeadingForm.TabStop = false;
            m_HeadingForm.Show();
            m_HeadingForm.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;

            Controls.Add(m_NavigateForm);
            m_NavigateForm.Show();
            m_NavigateForm.TabIndex = 1;
            m_NavigateForm.TabStop = true;
            m_NavigateForm.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom;

            Controls.Add(m_HomeForm);
            m_HomeForm.Show();
            m_HomeForm.TabIndex = 0;
            m_HomeForm.TabStop = true;
            m_HomeForm.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top | AnchorStyles.Bottom;

            m_CurrentMainForm = m_HomeForm;
        }

        private void SetupMainForm()
        {
            Controls.Add(this.CurrentMainForm);
            CurrentMainForm.TabIndex = 0;
            CurrentMainForm.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top | AnchorStyles.Bottom;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The step area gets whatever height the heading and navigation strips leave over. The
        /// navigation strip is placed directly below that area, so the three parts fill the whole
        /// client area.
        /// </summary>
        private void SetupFormsLocation()
        {
            m_HeadingForm.Location = new Point(0, 0);
            m_HeadingForm.Size = new Size(ClientSize.Width, m_HeadingForm.Height);

            m_CurrentMainForm.Location = new Point(m_MainFormOffsetSize.Width, m_HeadingForm.Height + m_MainFormOffsetSize.Height);
            m_CurrentMainForm.Size = new Size(ClientSize.Width - m_MainFormOffsetSize.Width,
                ClientSize.Height - m_HeadingForm.Height - m_NavigateForm.Height - m_MainFormOffsetSize.Height);

            m_NavigateForm.Location = new Point(0, m_HeadingForm.Height + m_CurrentMainForm.Height + m_MainFormOffsetSize.Height);
            m_NavigateForm.Size = new Size(ClientSize.Width, m_NavigateForm.Height);
        }

        private Control CurrentMainForm
        {
            get
            {                
                return m_CurrentMainForm;
            }
            // Hides the old step and adds the new one, then lays it out before showing it, so it
            // never appears at its old location or size.
            set
            {
                m_CurrentMainForm.Hide();
                m_CurrentMainForm = value;
                m_CurrentMainForm.Hide();

                this.SetupMainForm();               
                SetupFormsLocation();

                m_CurrentMainForm.Show();
            }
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
        /// Can be called from any thread. A call from a worker thread is marshalled synchronously
        /// onto the UI thread.
        /// </summary>
        public void Show(Control form)
        {
            if (form == null) throw new ArgumentNullException("form");

            if (InvokeRequired)
            {
                MethodInvoker method = null;
                method = delegate { Show(form); };
                Invoke(method);
                return;
            }

            this.CurrentMainForm = form;

            Refresh();
        }

        public void ShowHomeForm()
        {
            if (InvokeRequired)
            {
                MethodInvoker method = null;
                method = delegate { ShowHomeForm(); };
                Invoke(method);
                return;
            }

            m_NavigateForm.SetActions(new List<INavigateAction>(), null, null);
            this.CurrentMainForm = m_HomeForm;
            // The home form must be a WorkflowForm; otherwise the cast yields null and this line
            // throws.
            m_HeadingForm.NavigateText = (this.CurrentMainForm as WorkflowForm).NavigateText;
        }

        public void EnableUI()
        {
        }

        public void DisableUI()
        {
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Rectangle ClientArea = new Rectangle(0, 0, this.Width, this.Height);

            // The gradient runs vertically from grey to near-black. With Factors {0, 1, 1} at
            // Positions {0, 0.28, 1}, it reaches full dark by 28% of the height and stays flat
            // below that.
            Color dark = Color.FromArgb(104,104,102);
            Color light = Color.FromArgb(26, 26, 26);

            LinearGradientBrush brush = new LinearGradientBrush(ClientArea, dark, light,
                 LinearGradientMode.Vertical);

            Blend blend = new Blend();

            blend.Factors = new float[] { 0.0F, 1F, 1F };
            blend.Positions = new float[] { 0.0F, 0.28F, 1F };
            brush.Blend = blend;

            g.FillRectangle(brush, ClientArea);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TORTAZASetupUtilityForm));
            this.SuspendLayout();
            // 
            // TORTAZASetupUtilityForm
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(26)))), ((int)(((byte)(26)))), ((int)(((byte)(26)))));
            this.BackgroundImage = null;
            this.Font = null;
            this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(26)))), ((int)(((byte)(26)))), ((int)(((byte)(26)))));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = null;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TORTAZASetupUtilityForm";
            this.Shown += new System.EventHandler(this.ContainerForm_Shown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ContainerForm_FormClosing);
            this.ResumeLayout(false);

        }

        private IContainer components;

        private void ContainerForm_Shown(object sender, EventArgs e)
        {
            this.TopMost = false;
            USBDiscoveryManager manager = ApplicationManager.ServiceProvider.GetService(typeof(USBDiscoveryManager)) as USBDiscoveryManager;
            if (manager != null)
            {
                manager.Initialize();
            }
        }

        /// <summary>
        /// Closing is cancelled when the workbench refuses to end all workflows. If no workbench is
        /// registered, the window always closes.
        /// </summary>
        private void ContainerForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            IWorkBench workBench = ApplicationManager.ServiceProvider.GetService(typeof(IWorkBench)) as IWorkBench;
            if (workBench != null)
            {
                e.Cancel = !workBench.EndAllWorkflows();
            }
        }
    }
}
