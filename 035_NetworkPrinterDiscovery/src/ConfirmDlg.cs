/*
 * Shows a modal confirmation dialog through a static entry point and lets other code close it.
 * ShowDlg builds a fresh dialog, stores it in a shared static field and shows it over the owner,
 * and HideDlg closes whichever dialog that field last held.
 */
using System.Windows.Forms;
using System.Drawing;
using Inkjet.Diagnostics;
using CommonControls.Forms;
using NetworkPrinterDiscovery.PNFActions;
using CommonControls.Button;

namespace NetworkPrinterDiscovery
{
    [System.ComponentModel.DesignerCategory("form")]
    public partial class ConfirmDlg : BlackFadeForm
    {
        /// <summary>
        /// Written by each ShowDlg call and read by HideDlg.
        /// </summary>
        private static ConfirmDlg m_ConfirmDlg;

        public ConfirmDlg()
        {
            InitializeComponent();

            // Load the resource image.
            this.Icon = Properties.Resources.NetworkDiscovery;
            
        }

        public static void HideDlg()
        {
            // Before the first ShowDlg call the field is null, so HideDlg does nothing.
            if (m_ConfirmDlg != null)
            {
                m_ConfirmDlg.Close();
            }
        }
          
       
        public static System.Windows.Forms.DialogResult ShowDlg(Form owner)
        {
            // A new instance on every call means the field always refers to the latest dialog
            // shown.
            m_ConfirmDlg = new ConfirmDlg();            
            return Inkjet.Utilities.Window.ShowDialog(m_ConfirmDlg, owner);
        }
    }
}
