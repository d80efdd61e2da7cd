using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing.Printing;

using Inkjet.Windows;
using Inkjet.Windows.Workflow;
using Inkjet.Hardware;
using Inkjet.Diagnostics;
using Inkjet.Diagnostics.Logging;
using NetworkPrinterDiscovery.Workflow;
using NetworkPrinterDiscovery.PNFActions;

namespace NetworkPrinterDiscovery.PNFForms
{
    public partial class ConnectUSBCableForm : WorkflowForm
    {
        /// <summary>
        /// Set and subscribed in LoadParameters and unsubscribed in SaveParameters, so a USB
        /// connect only navigates while this page is between those two calls.
        /// </summary>
        private USBDiscoveryManager m_UsbDiscoveryManager;

        private event EventHandler m_NextEnabled;
        /// <summary>
        /// Raised after every radio button click so the host can re-check whether Next may be
        /// enabled. The accessors lock on this instance so concurrent add and remove calls run one
        /// at a time.
        /// </summary>
        public event EventHandler NextEnabled
        {
            add
            {
                lock (this)
                {
                    m_NextEnabled += value;
                }
            }

            remove
            {
                lock (this)
                {
                    m_NextEnabled -= value;
                }
            }
        }

        public ConnectUSBCableForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Extracts parameters, if any, known to this form from the Workflow Context.
        /// </summary>
        public override void LoadParameters()
        {
            base.LoadParameters();

            HasUSBCableParameter param = this.Workflow.Context.GetParameter<HasUSBCableParameter>(WorkflowContext.Current);

            if (param != null)
            {
                // When the saved answer is false, this only unchecks the Have button and leaves
                // the No button as it is.
                m_HaveUSBRadioButton.Checked = param.HasUSBCable;
            }

            // Get a hold of the USB discovery Manager instance
            m_UsbDiscoveryManager = ApplicationManager.ServiceProvider.GetService(typeof(USBDiscoveryManager)) as USBDiscoveryManager;

            // Register with the USB discovery manager for notification when a printer is connected
            m_UsbDiscoveryManager.USBDeviceConnected += new USBDiscoveryManager.USBDeviceConnectedHandler(m_UsbDiscoveryManager_USBDeviceConnected);
        }

        /// <summary>
        /// Saves parameters known to this form, and which the form has access to, to the Workflow.
        /// </summary>
        public override void SaveParameters()
        {
            // Removing with a new delegate works because delegates with the same target and method
            // compare equal.
            if (m_UsbDiscoveryManager != null)
            {
                // Release any resources that we have acquired
                m_UsbDiscoveryManager.USBDeviceConnected -= new USBDiscoveryManager.USBDeviceConnectedHandler(m_UsbDiscoveryManager_USBDeviceConnected);
            }

            PNFWorkflowParameter param = new PNFWorkflowParameter(false);
            Workflow.Context.SetParameter(typeof(PNFWorkflowParameter), WorkflowContext.Current, param);

            // Save all the installed printers to workflow while entered this dialog in case
            // we need to get one of these printers as the installed printer when installation completes.                

            List<string> printers = new List<string>();
            // This is a snapshot of printer names taken as the page is left. If no printers are
            // installed, an empty list is stored.
            foreach (string s in PrinterSettings.InstalledPrinters)
            {
                printers.Add(s);
            }

            LastConnectPrintersParameter llparam = new LastConnectPrintersParameter(printers);
            this.Workflow.Context.SetParameter<LastConnectPrintersParameter>(WorkflowContext.Current, llparam);

            base.SaveParameters();
        }

        private void m_NoUSBRadioButton_Click(object sender, EventArgs e)
        {
            UpdateHasUSBCableParameter();
        }

        private void m_HaveUSBRadioButton_Click(object sender, EventArgs e)
        {            
            UpdateHasUSBCableParameter();
        }        

        /// <summary>
        /// Update the Has USB Cable Parameter and enable or disable the Next button based on
        /// the value of radio button selection.
        /// </summary>
        private void UpdateHasUSBCableParameter()
        {
            // Both buttons sit in the same container and so are mutually exclusive. Reading only
            // the Have button gives the answer for either click.
            bool haveUSBCable = m_HaveUSBRadioButton.Checked;
            HasUSBCableParameter param = new HasUSBCableParameter(haveUSBCable);
            this.Workflow.Context.SetParameter<HasUSBCableParameter>(WorkflowContext.Current, param);
            
            // With no subscribers the event field is null.
            if (m_NextEnabled != null)
                m_NextEnabled(this, EventArgs.Empty);
        }

        /// <summary>
        /// USB connect notification
        /// </summary>
        /// <param name="connecteddevice"></param>
        private void m_UsbDiscoveryManager_USBDeviceConnected(USBDiscoveryManager.Device connecteddevice)
        {
            LoggerManager.Write("Got device model: [" + connecteddevice.Model + "] connected.", 3, LogCategory.General, this);

            // Save the Installing Device Parameter.
            InstallingDeviceParameter installingDeviceParameter = new InstallingDeviceParameter(connecteddevice);
            WorkflowContext.SetParameter<InstallingDeviceParameter>(WorkflowContext.Current, installingDeviceParameter);

            // Save the information to Connected Printers parameter.
            TroubleshootPrinterParameter connectedPrinter = Workflow.Context.GetParameter<TroubleshootPrinterParameter>(WorkflowContext.Current);
            // An existing parameter is updated in place so its other fields are kept. Otherwise a
            // new one is built with an empty string in the remaining field.
            if (connectedPrinter != null)
            {
                connectedPrinter.ModelName = connecteddevice.Model;
                connectedPrinter.SerialNum = connecteddevice.SerialNumber;
            }
            else
            {
                connectedPrinter = new TroubleshootPrinterParameter(true, string.Empty, connecteddevice.SerialNumber, connecteddevice.Model);
            }
            // Written back in both branches so that a newly created instance is stored.
            Workflow.Context.SetParameter(typeof(TroubleshootPrinterParameter), WorkflowContext.Current, connectedPrinter);
            
            // Moves on as soon as a device connects, without waiting for Next or a radio answer.
            NavigateTo(typeof(TORTAZAGatherInfoForm));
        }

        /// <summary>
        /// Link to help
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_HelpLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            PNFUtility.OpenPNFHelpLink();
        }
    }
}
