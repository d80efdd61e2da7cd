/*
 * Tells the user that the chosen printer cannot use WiFi, with the printer's name put into the
 * main label. On leaving, it records USB as the connection type for the steps that follow in the
 * workflow.
 */
using NetworkPrinterDiscovery.PNFActions;
using NetworkPrinterDiscovery.Workflow;
using System.Windows.Forms;
namespace NetworkPrinterDiscovery.PNFForms
{

    public partial class PrinterNotSupportWiFiForm : WorkflowForm
    {

        public PrinterNotSupportWiFiForm()
        {
            InitializeComponent();
        }

        public override void LoadParameters()
        {
            base.LoadParameters();

            // The designer text of m_MainLabel is a format string whose argument 0 becomes the
            // printer name; without the parameter the text is left as it is.
            TroubleshootPrinterParameter param = this.Workflow.Context.GetParameter<TroubleshootPrinterParameter>(0);

            if (param != null)
            {
                m_MainLabel.Text = string.Format(m_MainLabel.Text, param.PrinterName);
            }
        }

        public override void SaveParameters()
        {
            // Stored in slot 0 before base.SaveParameters runs.
            ConnectionTypeParameter param = new ConnectionTypeParameter(Utility.ConnectinoType.USB);
            this.Workflow.Context.SetParameter(typeof(ConnectionTypeParameter), 0, param); 
            base.SaveParameters();
        }

        private void m_HelpLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            PNFUtility.OpenPNFHelpLink();
        }
    }
}
