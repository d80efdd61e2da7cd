/*
 * Shows a fixed message with a help link; InitializeComponent wires the link's LinkClicked to
 * m_HelpLink_LinkClicked, which leaves it to PNFUtility to open the help page.
 */
using System.Windows.Forms;
using Inkjet.Windows;

namespace NetworkPrinterDiscovery.PNFForms
{
    public partial class NoUSBCableForm : WorkflowForm
    {
        public NoUSBCableForm()
        {
            InitializeComponent();
        }

        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            PNFActions.PNFUtility.OpenPurchaseUSBCableLink();

        }

        private void m_HelpLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            PNFActions.PNFUtility.OpenPNFHelpLink();
        }
    }
}
