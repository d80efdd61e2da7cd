using System;
using System.Collections.Generic;
using System.Windows.Forms;

using CommonControls.GroupBox;
using Inkjet.Diagnostics.Logging;
using Inkjet.Windows;
using Inkjet.Windows.Action;
using NetworkPrinterDiscovery.PNFActions;
using NetworkPrinterDiscovery.Utility;
using NetworkPrinterDiscovery.Workflow;
using NetworkPrinterDiscovery.Properties;
using CommonControls.Button;

namespace NetworkPrinterDiscovery.PNFForms
{
    public partial class TORTAZAPrinterPcDiffNetworkForm : WorkflowForm
    {

        #region Constructor and Memebr

        public TORTAZAPrinterPcDiffNetworkForm()
        {
            InitializeComponent();
            // The designer text is a format template. Later formatting always starts from this
            // copy, so a reload never formats text that was already filled in.
            m_PrinterSsidTextBackup = m_PrinterSsidLable.Text;
            m_PasswordButton.Text = Resources.ShowPassword;
        }

        bool m_PrinterHasWiFiConnection;
        PcNetworkConnectionState m_PcConnectState;
        IList<string> m_PcSsidList;
        bool m_DisplayPassword = false;
        string m_CurrentPrinter = string.Empty;
        bool m_HackPassword = false;
        string m_PrinterSsidTextBackup = string.Empty;
        string m_CurrentNetworkPassword = string.Empty;

        #endregion

        #region Overrides

        public override void LoadParameters()
        {
            base.LoadParameters();

            PrinterConnectedWiFiParameter printerConnectedWiFiParameter =
                this.Workflow.Context.GetParameter(typeof(PrinterConnectedWiFiParameter), 0) as PrinterConnectedWiFiParameter;
            if (null != printerConnectedWiFiParameter)
            {
                m_PrinterHasWiFiConnection = printerConnectedWiFiParameter.IsConnectedWiFi;
            }
            InstalledPrinterParam printerParam =
                this.Workflow.Context.GetParameter(typeof(InstalledPrinterParam), 0) as InstalledPrinterParam;
            if (null != printerParam)
            {
                m_CurrentPrinter = printerParam.Properties["DriverInstance"] as string;
            }

            // Later code indexes m_PcSsidList and reads its Count, so it is expected to be
            // non-null after this call.
            m_PcConnectState = PNFUtility.GetPcNetworkConnetionState(out m_PcSsidList);
            // The password starts hidden each time the screen is loaded.
            m_DisplayPassword = false;
            UpdateControlState();
            // This is true only when the current Wi-Fi password was read. It controls the password
            // panel and the button text. Only this flag is logged, not the password.
            m_HackPassword = PNFPasswordUtility.GetCurrentWiFiPassword(out m_CurrentNetworkPassword);
            LoggerManager.Write(string.Format("Get Current Password : {0} ", m_HackPassword.ToString()), LogLevel.Information, LogCategory.Default, this);

            UpdatePasswordButtonText();
            UpdatePasswordPanel();
        }

        #endregion

        #region Private Method
        private void UpdateControlState()
        {
            if (m_PcConnectState == PcNetworkConnectionState.WiFi || m_PcConnectState == PcNetworkConnectionState.EthernetWiFi)
            {
                // A Wi-Fi state with a single blank SSID is treated as having no Wi-Fi. WiFi
                // becomes NoConnection and EthernetWiFi becomes Ethernet.
                if (m_PcSsidList.Count == 1 && string.IsNullOrEmpty(m_PcSsidList[0].Trim()))            // if the ssid is empty, change the pc connection state
                {
                    m_PcConnectState = m_PcConnectState == PcNetworkConnectionState.WiFi ? PcNetworkConnectionState.NoConnection : PcNetworkConnectionState.Ethernet;
                    LoggerManager.Write("Because of the ssid is empty, change pc connection state to " + m_PcConnectState, LogLevel.Information, LogCategory.Default, this);
                }
            }

            LoggerManager.Write("PC Connection State is: " + m_PcConnectState, LogLevel.Information, LogCategory.Default, this);

            switch (m_PcConnectState)
            {
                case PcNetworkConnectionState.Ethernet:
                    m_PcSsidLable.Text = Resources.PcConnectEthernet;
                    break;
                case PcNetworkConnectionState.WiFi:
                    m_PcSsidLable.Text = UpdateSSIDLabel(Resources.PcConnectWiFi, m_PcSsidList);
                    break;
                case PcNetworkConnectionState.EthernetWiFi:
                    m_PcSsidLable.Text = UpdateSSIDLabel(Resources.PcConnectEthernetWiFi, m_PcSsidList);
                    break;
                default:
                    m_PcSsidLable.Text = Resources.HostNoTCPConnection;
                    break;
            }
            // Without a Wi-Fi connection on the printer, the SSID lookup is skipped.
            if (!m_PrinterHasWiFiConnection)
            {
                m_PrinterSsidLable.Text = Resources.PrinterNotConnectToWiFi;
            }
            else
            {

                string printerSSID = PNFUtility.GetPrinterSSID(m_CurrentPrinter);
                m_PrinterSsidLable.Text = UpdateSSIDLabel(m_PrinterSsidTextBackup, new List<string>() { printerSSID });
            }
        }

        private void UpdatePasswordPanel()
        {
            // The panel stays hidden when no password could be read, so the toggle button is
            // hidden with it.
            m_PasswordPanel.Visible = m_HackPassword;
            if (m_HackPassword)
            {
                UpdateWifiPassword(m_PasswordLabel);
            }
        }

        /// <summary>
        /// Joins the SSIDs with ", " and places the result into the {0} of the template. For
        /// example, {"A","B"} gives "A, B".
        /// </summary>
        private string UpdateSSIDLabel(string ssidLableText, IList<string> ssidList)
        {
            string ssidString = string.Empty;
            foreach (string ssid in ssidList)
            {
                ssidString += String.Format("{0}", ssid);
                if (ssidList.IndexOf(ssid) != ssidList.Count - 1)
                {
                    ssidString += ", ";
                }
            }

            // A joined string of 250 characters is cut to its first 200, and "..." is added, for
            // 203 in all.
            if(ssidString.Length > 200)
            {
                ssidString = ssidString.Substring(0, 200);
                ssidString += "...";
            }
            return String.Format(ssidLableText, ssidString);
        }
        #endregion

        private void m_HelpLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            PNFUtility.OpenPNFHelpLink();
        }

        private void m_PasswordButton_Click(object sender, EventArgs e)
        {
            m_DisplayPassword = !m_DisplayPassword;
            UpdatePasswordButtonText();
            UpdateWifiPassword(m_PasswordLabel);
        }

        private void UpdatePasswordButtonText()
        {
            if (m_HackPassword)
            {
                m_PasswordButton.Text = !m_DisplayPassword ? Resources.ShowPassword : Resources.HidePassword;
            }
        }

        private void UpdateWifiPassword(Label label)
        {
            // Any exception here is only logged, and the label keeps its previous text.
            try
            {
                string ssidPassword = Resources.SSIDPassword;

                if (m_DisplayPassword)
                {
                    // With no readable password or no SSID, both fields are shown empty rather
                    // than revealing anything.
                    if (string.IsNullOrEmpty(m_CurrentNetworkPassword) || !m_HackPassword || m_PcSsidList.Count == 0)
                    {
                        label.Text = string.Format(ssidPassword, "", "");
                    }
                    else
                    {
                        label.Text = String.Format(ssidPassword, m_PcSsidList[0], m_CurrentNetworkPassword);
                    }
                }
                else
                {
                    // With no SSID there is nothing to mask, so the label is left unchanged.
                    if (m_PcSsidList.Count == 0)
                    {
                        return;
                    }
                    // The masked form always shows six asterisks, whatever the password length.
                    // The first listed SSID is the one shown.
                    label.Text = String.Format(ssidPassword, m_PcSsidList[0], "******");
                }


            }
            catch (Exception)
            {
                LoggerManager.Write("UpdateWifiPassword error", LogLevel.Information, LogCategory.Exception, this);
            }
        }
    }
}
