/*
 * Workflow page that reports the outcome stored in the VEP workflow parameter. LoadParameters
 * reads that parameter and, depending on its error code, shows the one matching link label filled
 * with port details, or hides the page and finishes the workflow. The link labels open support
 * pages whose addresses come from product resources, and the test button moves the workflow on to
 * KBIVEPProcessingForm.
 */
using System;
using System.Windows.Forms;

using Inkjet.Diagnostics.Logging;
using Inkjet.Localization;
using Inkjet.Utilities;
using Inkjet.Windows;
using NetworkPrinterDiscovery.Workflow;

namespace NetworkPrinterDiscovery
{
    public partial class KBIVEPForm : WorkflowForm
    {
        public KBIVEPForm(IWorkflow workflow) : base(workflow)
        {                        
            InitializeComponent();
            // Link handlers are attached here rather than in the designer file, where only the
            // test button's Click is wired.
            m_VEPError4102LinkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(m_VEPError4102LinkLabel_Click);
            m_VEPError4103LinkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(m_VEPError4103LinkLabel_Click);
            m_VEPError4104LinkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(m_VEPError4104LinkLabel_Click); 
        }

        private void m_VEPError4104LinkLabel_Click(object sender, EventArgs e)
        {
            // The address is read from product resources at click time, so changing that resource
            // changes the target without touching this form.
            WebUtility.OpenURL(ProductResourceService.Instance.GetString("AiODownloadsUrl"));
        }

        private void m_VEPError4103LinkLabel_Click(object sender, EventArgs e)
        {
            // The 4103 and 4102 links open the same troubleshooting address.
            WebUtility.OpenURL(ProductResourceService.Instance.GetString("TroubleshootUrl"));
        }

        private void m_VEPError4102LinkLabel_Click(object sender, EventArgs e)
        {
            WebUtility.OpenURL(ProductResourceService.Instance.GetString("TroubleshootUrl"));
        }

        public override void LoadParameters()
        {
            // Null when no VEPParameter is stored in this slot or the stored value has another
            // type; the outer else handles that case.
            VEPParameter param = WorkflowContext.GetParameter(typeof(VEPParameter), (int)WorkflowParameters.VEP) as VEPParameter; 
            if (param != null)
            {
                // e3400 ends the workflow straight away; this check stands apart from the chain
                // below.
                if (param.VEPError == VEPError.e3400)
                {
                    LoggerManager.Default.WriteLog("3400 VEP Error, Command not understood...VEP workflow cancel.", LoggerSettings.Default.ProductLogCategory, this);
                    Workflow.Finish();
                }
                if (param.VEPError == VEPError.e4102)
                {
                    // The designer text serves as a format string whose {0} receives the port; the
                    // label's text is overwritten, so the placeholder no longer exists after the
                    // first call.
                    this.m_VEPError4102LinkLabel.Text = string.Format(this.m_VEPError4102LinkLabel.Text, param.ErrorPort.ToString());
                    this.m_VEPError4102LinkLabel.Show();
                    this.m_VEPError4103LinkLabel.Hide();
                    this.m_VEPError4104LinkLabel.Hide();                    
                    LoggerManager.Default.WriteLog("4102, VEP Error, No host detected!", LoggerSettings.Default.ProductLogCategory, this);
                }
                else if (param.VEPError == VEPError.e4103)
                {
                    // Passes the port for both {0} and {1}, so this label's text can show it
                    // twice.
                    this.m_VEPError4103LinkLabel.Text = string.Format(this.m_VEPError4103LinkLabel.Text, param.ErrorPort.ToString(), param.ErrorPort.ToString()); 
                    this.m_VEPError4103LinkLabel.Show();
                    this.m_VEPError4102LinkLabel.Hide();
                    this.m_VEPError4104LinkLabel.Hide();
                    LoggerManager.Default.WriteLog("4103, VEP Error, Time out!", LoggerSettings.Default.ProductLogCategory, this);
                }
                else if (param.VEPError == VEPError.e4104)
                {
                    // The 4104 text takes no port and is shown as designed.
                    this.m_VEPError4104LinkLabel.Show();
                    this.m_VEPError4102LinkLabel.Hide();
                    this.m_VEPError4103LinkLabel.Hide();
                    LoggerManager.Default.WriteLog("4104, VEP Error, EKCap not set!", LoggerSettings.Default.ProductLogCategory, this);
                }
                else if (param.VEPError == VEPError.e4101)
                {
                    // Success hides the whole page and finishes the workflow without showing any
                    // link; it is logged under the debug category rather than the product one.
                    this.Hide();
                    LoggerManager.Default.WriteLog("VEP sucess", LoggerSettings.Default.DebugLogCategory, this);
                    Workflow.Finish();
                }
                else
                {
                    // Any other code hides all three links and ends the workflow.
                    this.m_VEPError4102LinkLabel.Hide();
                    this.m_VEPError4103LinkLabel.Hide();
                    this.m_VEPError4104LinkLabel.Hide();
                    Workflow.Finish();
                }
            }
            else
            {
                // Without a parameter nothing is hidden or finished; the labels keep their
                // designer visibility.
                LoggerManager.Default.WriteLog("Fail to load VEP parameters",LoggerSettings.Default.ProductLogCategory,this);
            }            
            // Runs on every path, after the labels are set.
            base.LoadParameters();
            
        }

        private void m_TestButton_Click(object sender, EventArgs e)
        {
            NavigateTo(typeof(KBIVEPProcessingForm));
        }
    }
}
