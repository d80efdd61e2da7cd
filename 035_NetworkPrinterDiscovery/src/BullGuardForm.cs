/*
 * A fixed-size dialog shows resource-loaded text labels under a heading strip and offers two
 * buttons. Continue closes the dialog with DialogResult.OK. Open calls
 * BullGuardUtility.OpenBullGuard and leaves the dialog open. The form also acts as its own
 * IWindowManager, so callers can enable or disable it, or ask it to refresh from any thread
 * through Show. The constructor's order matters: the designer layout sets ClientSize first, then
 * the heading strip is added and stretched to that width.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using CommonControls.Button;
using Inkjet.Windows;
using CommonControls.Forms;
using Inkjet.Hardware;
using CommonControls;
using Inkjet.Utilities;
using NetworkPrinterDiscovery.Utility;

namespace NetworkPrinterDiscovery
{
    [DesignerCategory("form")]
    public class BullGuardForm: BlackFadeForm, IWindowManager
    {
        private IContainer components;
        private HeadingForm m_HeadingForm = null;
        private Label m_GuidLable;
        private Label m_GuidStepLable1;
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private CustomButton m_ContinueButton;
        private CustomButton m_OpenButton;
        private Label label5;        

        #region Constructor

        public BullGuardForm()
        {
            // Created first so SetupChildForms and SetupFormsLocation have an instance to add and
            // size.
            m_HeadingForm = new HeadingForm();
            InitializeComponent();
            // Reading Handle creates the native window if it does not exist yet.
            Window.SetActive(Handle);
            SetupChildForms();
            // Runs after InitializeComponent because ClientSize only takes its final value once
            // the designer resources are applied.
            SetupFormsLocation();
            // Must come after InitializeComponent, which sets Icon to null and would otherwise
            // clear this assignment.
            Icon = Properties.Resources.NetworkDiscovery;
        }

        #endregion

        #region IWindowManager interface

        /// <summary>
        /// Gets the main form shown in the calling application.
        /// </summary>
        public Form MainForm
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// Refreshes this form on the UI thread.
        /// </summary>
        /// <param name="form">The form to show.</param>
        public void Show(Control form)
        {
            // The form argument is only checked for null; the method always refreshes this form.
            if (form == null)
            {
                throw new ArgumentNullException("form");
            }

            // On a worker thread, Invoke runs the same call synchronously on the UI thread, which
            // then takes the Refresh path below.
            if (InvokeRequired)
            {
                MethodInvoker showDelegate = delegate()
                {
                    Show(form);
                };

                Invoke(showDelegate);
                return;
            }

            Refresh();
        }

        /// <summary>
        ///  This form has no home form to show.
        /// </summary>
        public void ShowHomeForm()
        {
        }

        /// <summary>
        /// Enables the UI.
        /// </summary>
        public void EnableUI()
        {
            Enabled = true;
        }

        /// <summary>
        /// Disables the UI.
        /// </summary>
        public void DisableUI()
        {
            Enabled = false;
        }

        #endregion

        #region Help functions of Window Manager

        /// <summary>
        /// Adjust the display location of child forms.
        /// </summary>
        private void SetupFormsLocation()
        {
            m_HeadingForm.Location = new Point(0, 0);
            // Only the width is taken from the client area; the heading keeps its own height. The
            // anchor set in SetupChildForms keeps it stretched if the form is resized.
            m_HeadingForm.Size = new Size(ClientSize.Width, m_HeadingForm.Height);
        }

        /// <summary>
        /// Prepares child forms to be show.
        /// </summary>
        private void SetupChildForms()
        {
            this.Controls.Add(m_HeadingForm);
            m_HeadingForm.TabIndex = 2;
            m_HeadingForm.TabStop = false;
            m_HeadingForm.Show();
            m_HeadingForm.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        }

        #endregion

        #region Event Handler

        private void m_ContinueButton_Click(object sender, EventArgs e)
        {
            // Setting DialogResult closes a modal dialog by itself; Close also covers the case
            // where the form was shown modelessly.
            DialogResult = DialogResult.OK;
            this.Close();
        }

        private void m_OpenButton_Click(object sender, EventArgs e)
        {
            // The dialog stays open, so the user can still press Continue afterwards.
            BullGuardUtility.OpenBullGuard();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BullGuardForm));
            m_GuidLable = new System.Windows.Forms.Label();
            m_GuidStepLable1 = new System.Windows.Forms.Label();
            label1 = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            label3 = new System.Windows.Forms.Label();
            label4 = new System.Windows.Forms.Label();
            m_ContinueButton = new CommonControls.Button.CustomButton();
            m_OpenButton = new CommonControls.Button.CustomButton();
            label5 = new System.Windows.Forms.Label();
            SuspendLayout();
            // 
            // m_GuidLable
            // 
            resources.ApplyResources(m_GuidLable, "m_GuidLable");
            m_GuidLable.BackColor = System.Drawing.Color.Transparent;
            m_GuidLable.Name = "m_GuidLable";
            // 
            // m_GuidStepLable1
            // 
            resources.ApplyResources(m_GuidStepLable1, "m_GuidStepLable1");
            m_GuidStepLable1.BackColor = System.Drawing.Color.Transparent;
            m_GuidStepLable1.Name = "m_GuidStepLable1";
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.BackColor = System.Drawing.Color.Transparent;
            label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.BackColor = System.Drawing.Color.Transparent;
            label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(label3, "label3");
            label3.BackColor = System.Drawing.Color.Transparent;
            label3.Name = "label3";
            // 
            // label4
            // 
            resources.ApplyResources(label4, "label4");
            label4.BackColor = System.Drawing.Color.Transparent;
            label4.Name = "label4";
            // 
            // m_ContinueButton
            // 
            resources.ApplyResources(m_ContinueButton, "m_ContinueButton");
            m_ContinueButton.ButtonStyle = CommonControls.Button.ButtonStyle.Blue;
            m_ContinueButton.Name = "m_ContinueButton";
            m_ContinueButton.UseVisualStyleBackColor = true;
            m_ContinueButton.Click += new System.EventHandler(m_ContinueButton_Click);
            // 
            // m_OpenButton
            // 
            resources.ApplyResources(m_OpenButton, "m_OpenButton");
            m_OpenButton.ButtonStyle = CommonControls.Button.ButtonStyle.Blue;
            m_OpenButton.Name = "m_OpenButton";
            m_OpenButton.UseVisualStyleBackColor = true;
            m_OpenButton.Click += new System.EventHandler(m_OpenButton_Click);
            // 
            // label5
            // 
            resources.ApplyResources(label5, "label5");
            label5.BackColor = System.Drawing.Color.Transparent;
            label5.Name = "label5";
            // 
            // BullGuardForm
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(26)))), ((int)(((byte)(26)))), ((int)(((byte)(26)))));
            BackgroundImage = global::NetworkPrinterDiscovery.Properties.Resources.BullGuardBackground;
            Controls.Add(label5);
            Controls.Add(m_OpenButton);
            Controls.Add(m_ContinueButton);
            Controls.Add(label4);
            Controls.Add(label3);
            Controls.Add(label2);
            Controls.Add(label1);
            Controls.Add(m_GuidStepLable1);
            Controls.Add(m_GuidLable);
            ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            Icon = null;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "BullGuardForm";
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion

    }
}
