using System;
using System.Windows.Forms;
using Inkjet.Windows;
using Inkjet.Core;
using Inkjet.Windows.Action;
using Inkjet.Diagnostics.Logging;
using NetworkPrinterDiscovery.Utility;
using NetworkPrinterDiscovery.Workflow;
using NetworkPrinterDiscovery.PNFActions;
using CommonControls.RadioButton;
using CommonControls.GroupBox;
using CommonControls.Button;
using NetworkPrinterDiscovery.Properties;

namespace NetworkPrinterDiscovery.PNFForms.KBIPNFForms
{
    public partial class TORTAZATroubleshootingFailedForm : WorkflowForm
    {
        #region Constructor and Memeber

        public TORTAZATroubleshootingFailedForm()
        {
            InitializeComponent();
        }

        private event EventHandler<BoolFlagEventArgs> m_NextEnableEvent;
        #endregion

        #region Overrides
        public override void LoadParameters()
        {
            base.LoadParameters();

            // The count is kept in user settings, so it carries over between runs. Each load of
            // this screen adds one failed attempt until MaxFailedCount is reached. With a maximum
            // of 3 and a stored 0, three loads save 1, 2 and 3, and the fourth load takes the else
            // branch.
            int failedCount = Properties.Settings.Default.PNFFailedCount;
            if (failedCount < Properties.Settings.Default.MaxFailedCount)
            {
                failedCount++;
                Properties.Settings.Default.PNFFailedCount = failedCount;
                Properties.Settings.Default.Save();
            }
            else
            {
                // Once the limit is reached the count is neither raised nor reset here. USB is
                // forced as the connection type and the wizard jumps straight to
                // UnableCompleteForm.
                ConnectionTypeParameter usbParam = new ConnectionTypeParameter(ConnectinoType.USB);
                this.Workflow.Context.SetParameter(typeof(ConnectionTypeParameter), 0, usbParam);
                INavigateAction action = new LocateAction(typeof(UnableCompleteForm));
                action.DoAction(this.Workflow);
            }
        }

        public override void SaveParameters()
        {
            if (m_UseUSBRadioButton.Checked)
            {
                ConnectionTypeParameter usbParam = new ConnectionTypeParameter(ConnectinoType.USB);
                this.Workflow.Context.SetParameter(typeof(ConnectionTypeParameter), 0, usbParam);

                // An existing parameter keeps its other values and only NeedRemove is cleared.
                // When none exists, a new one is built with empty strings.
                TroubleshootPrinterParameter troubleshootParam = this.Workflow.Context.GetParameter<TroubleshootPrinterParameter>(0);
                if (troubleshootParam != null)
                {
                    troubleshootParam.NeedRemove = false;
                }
                else
                {
                    troubleshootParam = new TroubleshootPrinterParameter(false, string.Empty, string.Empty, string.Empty);
                }
                this.Workflow.Context.SetParameter(typeof(TroubleshootPrinterParameter), 0, troubleshootParam);
            }

            // The base call comes after the parameters are set, so it sees the USB choice.
            base.SaveParameters();
        }
        #endregion

        #region Event

        public event EventHandler<BoolFlagEventArgs> NextEnableChanged
        {
            add { m_NextEnableEvent += value; }
            remove { m_NextEnableEvent -= value; }
        }

        private void m_ConnectAgainRadioButton_Click(object sender, EventArgs e)
        {
            // Either choice enables Next. Each click also records whether troubleshooting should
            // continue: true to retry, false for USB.
            OnNextEnableChange(true);
            UpdateTroubleshootContinuePara(true);
        }

        private void m_UseUSBRadioButton_Click(object sender, EventArgs e)
        {
            OnNextEnableChange(true);
            UpdateTroubleshootContinuePara(false);
        }
        #endregion

        #region Private Method
        private void OnNextEnableChange(bool enabled)
        {
            // The event is raised only when a handler has subscribed.
            if (m_NextEnableEvent != null)
                m_NextEnableEvent(this, new BoolFlagEventArgs(enabled));
        }

        private void UpdateTroubleshootContinuePara(bool needContinue)
        {
            TroubleshootContinueParameter parameter = new TroubleshootContinueParameter(needContinue);
            this.Workflow.Context.SetParameter(typeof(TroubleshootContinueParameter), 0, parameter);
        }
        #endregion

        private void m_HelpLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            PNFUtility.OpenPNFHelpLink();
        }

    }
}
