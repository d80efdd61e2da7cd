/*
 * Shows the result of a VEP check on a workflow page and offers help links. LoadParameters reads
 * the VEPParameter from the workflow context. Depending on its error code, it shows one of three
 * link labels or raises CloseVEPForm so the owner can leave the page. The test button, wired in
 * the designer, moves the workflow to VEPProcessingForm.
 */
using System;
using System.Text;
using System.Data;
using System.Windows.Forms;

using Inkjet.Utilities;
using NetworkPrinterDiscovery.Workflow;
using Inkjet.Windows;
using Inkjet.Diagnostics.Logging;
using Inkjet.Localization;

namespace NetworkPrinterDiscovery
{
    public partial class VEPForm : WorkflowForm
    {
        /// <summary>
        /// A public delegate field rather than an event; it is invoked with this form as sender and
        /// null EventArgs, so handlers must not read e.
        /// </summary>
        public EventHandler CloseVEPForm;

        public VEPForm(IWorkflow workflow) : base(workflow)
        {
            InitializeComponent();

            // The link handlers are attached after InitializeComponent, which creates the labels.
            m_VEPError4102LinkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(m_VEPError4102LinkLabel_Click);
            m_VEPError4103LinkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(m_VEPError4103LinkLabel_Click);
            m_VEPError4104LinkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(m_VEPError4104LinkLabel_Click);
        }

        void m_VEPError4104LinkLabel_Click(object sender, EventArgs e)
        {
            WebUtility.OpenURL(ProductResourceService.Instance.GetString("AiODownloadsUrl"));
        }

        void m_VEPError4103LinkLabel_Click(object sender, EventArgs e)
        {
            // The 4103 and 4102 links both open the URL stored under TroubleshootUrl.
            WebUtility.OpenURL(ProductResourceService.Instance.GetString("TroubleshootUrl"));
        }

        void m_VEPError4102LinkLabel_Click(object sender, EventArgs e)
        {
            WebUtility.OpenURL(ProductResourceService.Instance.GetString("TroubleshootUrl"));
        }

        public override void LoadParameters()
        {
            // Takes the VEPParameter at index 0; if it is absent or of another type, only a log
            // line is written and the labels keep their designer state.
            VEPParameter parameter = WorkflowContext.GetParameter(typeof(VEPParameter), 0) as VEPParameter;
            if (parameter != null)
            {
                // This check starts the chain below, so a 3400 error raises CloseVEPForm once.
                if (parameter.VEPError == VEPError.e3400)
                {
                    LoggerManager.Default.WriteLog("3400 VEP Error, Command not understood...VEP workflow cancel.", (int)LoggingLevel.debug, LogCategory.Application, this);
                    if (CloseVEPForm != null)
                        CloseVEPForm(this, null);
                }
                else if (parameter.VEPError == VEPError.e4102)
                {
                    // The resource text is a format string whose {0} receives the ErrorPort value.
                    m_VEPError4102LinkLabel.Text = string.Format(m_VEPError4102LinkLabel.Text, parameter.ErrorPort.ToString());

                    m_VEPError4102LinkLabel.Show();
                    m_VEPError4103LinkLabel.Hide();
                    m_VEPError4104LinkLabel.Hide();
                    LoggerManager.Default.WriteLog("4102, VEP Error, No host detected!", (int)LoggingLevel.debug, LogCategory.Application, this);
                }
                else if (parameter.VEPError == VEPError.e4103)
                {
                    // Both {0} and {1} receive the same ErrorPort text.
                    m_VEPError4103LinkLabel.Text = string.Format(m_VEPError4103LinkLabel.Text, parameter.ErrorPort.ToString(), parameter.ErrorPort.ToString());

                    // Moves the link start by how far the ErrorPort text exceeds four characters:
                    // 6 characters shift it 2 to the right, 3 characters shift it 1 to the left,
                    // and 4 leave it as is.
                    int IPAddressLength = parameter.ErrorPort.ToString().Length - 4;
                    if (IPAddressLength != 0)
                    {
                        // LinkArea is a struct, so a copy is changed and then assigned back.
                        LinkArea linkArea = m_VEPError4103LinkLabel.LinkArea;

                        linkArea.Start += IPAddressLength;
                        m_VEPError4103LinkLabel.LinkArea = linkArea;
                    }

                    m_VEPError4103LinkLabel.Show();
                    m_VEPError4102LinkLabel.Hide();
                    m_VEPError4104LinkLabel.Hide();
                    LoggerManager.Default.WriteLog("4103, VEP Error, Time out!", (int)LoggingLevel.debug, LogCategory.Application, this);
                }
                else if (parameter.VEPError == VEPError.e4104)
                {
                    m_VEPError4104LinkLabel.Show();
                    m_VEPError4102LinkLabel.Hide();
                    m_VEPError4103LinkLabel.Hide();
                    LoggerManager.Default.WriteLog("4104, VEP Error, EKCap not set!", (int)LoggingLevel.debug, LogCategory.Application, this);
                }
                else if (parameter.VEPError == VEPError.e4101)
                {
                    // 4101 is logged as success at info level and closes the page, as 3400 does.
                    LoggerManager.Default.WriteLog("VEP sucess", (int)LoggingLevel.info, LogCategory.Application, this);
                    if (CloseVEPForm != null)
                        CloseVEPForm(this, null);
                }
                else
                {
                    // Any other code hides all three links and closes the page without a log line.
                    m_VEPError4102LinkLabel.Hide();
                    m_VEPError4103LinkLabel.Hide();
                    m_VEPError4104LinkLabel.Hide();

                    if (CloseVEPForm != null)
                        CloseVEPForm(this, null);
                }
            }
            else
                LoggerManager.Default.WriteLog("Fail to load VEP parameters", (int)LoggingLevel.debug, LogCategory.Application, this);

            // Runs in every case, including after CloseVEPForm has been raised.
            base.LoadParameters();
        }

        private void m_TestButton_Click(object sender, EventArgs e)
        {
            NavigateTo(typeof(VEPProcessingForm));
        }
    }
}
