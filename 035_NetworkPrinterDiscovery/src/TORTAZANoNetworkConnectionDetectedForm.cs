using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using NextButton = Inkjet.Windows.Action.LocateAction;
using Logg = Inkjet.Diagnostics.Logging;
using Inkjet.Diagnostics.Logging;
using Inkjet.Windows;
using NetworkPrinterDiscovery.PNFActions;
using NetworkPrinterDiscovery.Properties;
using NetworkPrinterDiscovery.Utility;
using NetworkPrinterDiscovery.Workflow;
using CommonControls.Button;

namespace NetworkPrinterDiscovery
{
    public partial class TORTAZANoNetworkConnectionDetectedForm : WorkflowForm
    {
        /// <summary>
        /// The field starts as Ethernet, but the constructor switches it to WiFi, so WiFi is what
        /// applies when LoadParameters finds no ConnectionTypeParameter.
        /// </summary>
        private ConnectinoType m_ConnType = ConnectinoType.Ethernet;
        private string m_PrinterModel = string.Empty;
        private PNFActions.PcNetworkConnectionState m_PcConnectionState;
        private IList<string> m_SSIDList;
        private string m_CurrentNetWorkPassword = string.Empty;
        private bool m_DisplayPassword;
        private readonly string m_PcWiFiSsidLabelFormat;
        private readonly string m_PcEthernetWiFiSsidLabelFormat;
        private bool m_HackPassword;

        public TORTAZANoNetworkConnectionDetectedForm()
        {
            InitializeComponent();
            NavigateFormsDic = new Dictionary<SearchingNavigateType, Type>();
            m_ConnType = ConnectinoType.WiFi;
            m_PasswordButton.Text = Resources.ShowPassword;
            // Keep the designer label text as a format string before UpdateSSIDLabel overwrites
            // it. This must run after InitializeComponent, or the format is empty.
            m_PcEthernetWiFiSsidLabelFormat = m_PcEthernetWiFiLable.Text;
            m_PcWiFiSsidLabelFormat = m_PcWirelessLable.Text;
        }

        public Dictionary<SearchingNavigateType, Type> NavigateFormsDic { get; set; }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }

        public override void SaveParameters()
        {
            base.SaveParameters();
            // Records this page as the last "no printer" page so later steps can tell which page
            // they came from.
            var lastNoPrinterName = LastNoPrinterDetectedPage.NoNetworkConnectionDetected;
            var pageParameter = new LastNoPrinterDetectedPageParameter(lastNoPrinterName);
            WorkflowContext.SetParameter<LastNoPrinterDetectedPageParameter>(0, pageParameter);
        }

        public override void LoadParameters()
        {
            base.LoadParameters();
            var connActParam = WorkflowContext.GetParameter<ConnectionTypeParameter>(0);
            if (connActParam != null)
            {
                m_ConnType = connActParam.ConnType;
                if (m_ConnType == ConnectinoType.Ethernet)
                {
                    // NavigateFormsDic must hold a SearchingPrinter entry before LoadParameters
                    // runs, or this lookup throws. For a cabled connection, the second action
                    // becomes an enabled Next that goes to the printer search.
                    NavigateActions[1] = new NextButton(NavigateFormsDic[SearchingNavigateType.SearchingPrinter]);
                    NavigateActions[1].Enabled = true;
                    NavigateActions[1].Text = Resources.Next;
                }
            }
            var act = WorkflowContext.GetParameter<SelectPrinterModelParameter>(0);
            // A SelectPrinterModelParameter must be stored before this page loads, or this line
            // throws.
            m_PrinterModel = act.SelectPrinterModel;

            // Fills m_SSIDList through the out parameter. UpdateSSIDLabel needs it before
            // UpdatePanelState runs.
            m_PcConnectionState = PNFUtility.GetPcNetworkConnetionState(out m_SSIDList);

            // Each visit to the page starts with the password masked.
            m_DisplayPassword = false;
            // Order matters here. UpdatePanelState sets m_HackPassword through
            // UpdatePasswordPanel, and UpdatePasswordButtonText reads it.
            UpdatePanelState();
            UpdatePasswordButtonText();
        }

        private void UpdatePanelState()
        {
            if (m_ConnType == ConnectinoType.Ethernet)
            {
                m_EthernetInfoLabel1.Visible = true;
                m_EthernetInfoLabel2.Visible = true;
                m_WiFiInfoLabel.Visible = false;
                m_ConnectionPicture.Visible = true;
                m_PcEthernetLable.Visible = false;
                m_PcWirelessLable.Visible = false;
                m_PcEthernetWiFiLable.Visible = false;
                m_PasswordPanel.Visible = false;
                m_ConnectNetworkLabel.Visible = false;
            }
            else if (m_ConnType == ConnectinoType.WiFi)
            {
                m_EthernetInfoLabel1.Visible = false;
                m_EthernetInfoLabel2.Visible = false;
                m_WiFiInfoLabel.Visible = true;
                m_ConnectionPicture.Visible = false;
                // Only WiFi and EthernetWiFi show the password panel and the connect hint.
                // UpdatePasswordPanel can still hide the panel afterwards.
                switch (m_PcConnectionState)
                {
                    case PNFActions.PcNetworkConnectionState.None:
                        m_PcEthernetLable.Visible = false;
                        m_PcWirelessLable.Visible = false;
                        m_PcEthernetWiFiLable.Visible = false;
                        m_PasswordPanel.Visible = false;
                        m_ConnectNetworkLabel.Visible = false;
                        break;
                    case PNFActions.PcNetworkConnectionState.WiFi:
                        m_PcEthernetLable.Visible = false;
                        m_PcWirelessLable.Visible = true;
                        m_PcEthernetWiFiLable.Visible = false;
                        UpdateSSIDLabel(m_PcWirelessLable, m_PcWiFiSsidLabelFormat);
                        m_PasswordPanel.Visible = true;
                        UpdateWifiPassword(m_PasswordLabel);
                        m_ConnectNetworkLabel.Visible = true;
                        break;
                    case PNFActions.PcNetworkConnectionState.Ethernet:
                        m_PcEthernetLable.Visible = true;
                        m_PcWirelessLable.Visible = false;
                        m_PcEthernetWiFiLable.Visible = false;
                        m_PasswordPanel.Visible = false;
                        m_ConnectNetworkLabel.Visible = false;
                        break;
                    case PNFActions.PcNetworkConnectionState.EthernetWiFi:
                        m_PcEthernetLable.Visible = false;
                        m_PcWirelessLable.Visible = false;
                        m_PasswordPanel.Visible = true;
                        m_ConnectNetworkLabel.Visible = true;
                        m_PcEthernetWiFiLable.Visible = true;
                        UpdateSSIDLabel(m_PcEthernetWiFiLable, m_PcEthernetWiFiSsidLabelFormat);
                        break;

                    default:
                        break;
                }
            }
            UpdatePictureBox();
            // Runs for every state and re-reads the current password. It can only hide the
            // password panel, never show it.
            UpdatePasswordPanel();
        }

        private void UpdatePictureBox()
        {
            if (string.IsNullOrEmpty(m_PrinterModel))
            {
                Logg.LoggerManager.Write("The printer model is null.", Logg.LoggingLevel.Normal,
                                         Logg.LogCategory.Debug, this);
                return;
            }

            if (m_ConnType == ConnectinoType.Ethernet)
            {
                m_ConnectionPicture.Visible = true;
                m_ConnectionPicture.Image = DiscoveryUtility.GetEthernetDisplayImageByModelName(m_PrinterModel);
            }
            else
            {
                m_ConnectionPicture.Visible = false;
            }
        }

        private void UpdateWifiPassword(Label label)
        {
            var pwdForm = Resources.NetPassword;
            if (m_DisplayPassword)
            {
                // Shows an empty value when no password was read, so the label never holds a stale
                // value.
                label.Text = string.IsNullOrEmpty(m_CurrentNetWorkPassword) || !m_HackPassword
                    ? string.Format(pwdForm, string.Empty)
                    : string.Format(pwdForm, m_CurrentNetWorkPassword);
            }
            else
            {
                // A fixed mask, so the real length is never hinted.
                label.Text = string.Format(pwdForm, "******");
            }
            return;
        }

        private void UpdateSSIDLabel(Label label, string format)
        {
            string ssidStr = string.Empty;
            // Joins SSIDs as "a, b, c". An empty list gives an empty string.
            foreach (var item in m_SSIDList)
            {
                ssidStr += string.Format("{0}", item);
                if (m_SSIDList.IndexOf(item) != m_SSIDList.Count - 1)
                {
                    ssidStr += ", ";
                }
            }
            // Caps the list at 200 characters plus "...". For example, a 250-character list
            // becomes 203 characters.
            if (ssidStr.Length > 200)
            {
                ssidStr = ssidStr.Substring(0, 200);
                ssidStr += "...";
            }
            label.Text = string.Format(format, ssidStr);
        }

        private void UpdatePasswordButtonText()
        {
            // If no password was read, the button keeps the ShowPassword text set in the
            // constructor.
            if (m_HackPassword)
            {
                m_PasswordButton.Text = m_DisplayPassword ? Resources.HidePassword : Resources.ShowPassword;
            }
        }

        private void UpdatePasswordPanel()
        {
            m_HackPassword = PNFPasswordUtility.GetCurrentWiFiPassword(out m_CurrentNetWorkPassword);
        
            if (m_HackPassword)
            {
                UpdateWifiPassword(m_PasswordLabel);
            }
            else
            {
                m_PasswordPanel.Visible = false;
            }
        }

        #region  Events Listener
        private void m_HelpLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
        }

        private void m_HelpLink_Click(object sender, EventArgs e)
        {
            PNFUtility.OpenPNFHelpLink();
        }

        private void m_PasswordButton_Click(object sender, EventArgs e)
        {
            // Toggle first, then refresh both the button text and the label so they stay in step.
            m_DisplayPassword = !m_DisplayPassword;
            UpdatePasswordButtonText();
            UpdateWifiPassword(m_PasswordLabel);
        }
        #endregion

        private void m_HelpLink_LinkClicked_1(object sender, LinkLabelLinkClickedEventArgs e)
        {
            PNFUtility.OpenPNFHelpLink();
        }
    }
}
