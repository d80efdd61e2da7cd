using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Inkjet.Core;
using Inkjet.Hardware;
using NetworkPrinterDiscovery.Utility;
using NetworkPrinterDiscovery.Workflow;

namespace NetworkPrinterDiscovery.PNFForms
{
    /// <summary>
    /// Printer choice for troubleshooting: an installed printer is checked over the network; "not in the list" connects it by USB first (and removes that USB printer afterwards).
    /// </summary>
    public class ChoosePrinterForPNFForm : WorkflowForm
    {
        private Label m_TitleLabel;
        private Label m_MessageLabel;
        private ListBox m_PrinterListBox;
        private const string NotListed = "My printer is not in the list";

        public ChoosePrinterForPNFForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Raised with true once a printer is chosen.
        /// </summary>
        public event EventHandler<BoolFlagEventArgs> NextEnableHandler;

        public override void LoadParameters()
        {
            base.LoadParameters();
            m_PrinterListBox.Items.Clear();
            foreach (AiOPrinter printer in DiscoveryUtility.GetAllInstalledVelnetoPrinters())
            {
                m_PrinterListBox.Items.Add(printer);
            }
            m_PrinterListBox.Items.Add(NotListed);
            RaiseNextEnable(false);
        }

        /// <summary>
        /// Stores the chosen printer as the one to troubleshoot.
        /// </summary>
        public override void SaveParameters()
        {
            StoreChosenPrinter();
            WorkflowContext.SetParameter<LastNoPrinterDetectedPageParameter>(0, new LastNoPrinterDetectedPageParameter(LastNoPrinterDetectedPage.ChoosePrinter4PNF));
            base.SaveParameters();
        }

        /// <summary>
        /// The workflow's Next reads the chosen printer before the page saves, so it is stored as
        /// soon as it is chosen (with its queue as the installed printer the later checks use).
        /// </summary>
        private void StoreChosenPrinter()
        {
            AiOPrinter printer = m_PrinterListBox.SelectedItem as AiOPrinter;
            TroubleshootPrinterParameter parameter = printer != null
                ? new TroubleshootPrinterParameter(false, printer.PrinterName, printer.SerialNumber, printer.ModelName)
                : new TroubleshootPrinterParameter(true, string.Empty, string.Empty, string.Empty);
            WorkflowContext.SetParameter<TroubleshootPrinterParameter>(0, parameter);
            if (printer != null)
            {
                // The workflow's network checks read the chosen queue as the installed printer.
                IDictionary<string, object> properties = new Dictionary<string, object>();
                properties["DriverInstance"] = printer.PrinterName;
                WorkflowContext.SetParameter<InstalledPrinterParam>(0, new InstalledPrinterParam(properties));
            }
        }

        private void m_PrinterListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_PrinterListBox.SelectedIndex >= 0)
            {
                StoreChosenPrinter();
            }
            RaiseNextEnable(m_PrinterListBox.SelectedIndex >= 0);
        }

        private void RaiseNextEnable(bool flag)
        {
            if (NextEnableHandler != null)
            {
                NextEnableHandler(this, new BoolFlagEventArgs(flag));
            }
        }

        private void InitializeComponent()
        {
            this.m_TitleLabel = new Label();
            this.m_MessageLabel = new Label();
            this.m_PrinterListBox = new ListBox();
            this.SuspendLayout();
            // 
            // m_TitleLabel
            // 
            this.m_TitleLabel.Dock = DockStyle.Top;
            this.m_TitleLabel.Font = new Font(this.Font.FontFamily, 12F, FontStyle.Bold);
            this.m_TitleLabel.ForeColor = Color.FromArgb(189, 188, 188);
            this.m_TitleLabel.Height = 40;
            this.m_TitleLabel.Name = "m_TitleLabel";
            this.m_TitleLabel.Text = "Which printer do you want to set up?";
            // 
            // m_MessageLabel
            // 
            this.m_MessageLabel.Dock = DockStyle.Top;
            this.m_MessageLabel.ForeColor = Color.FromArgb(189, 188, 188);
            this.m_MessageLabel.Height = 80;
            this.m_MessageLabel.Name = "m_MessageLabel";
            this.m_MessageLabel.Text = "Choose the printer from the list, or choose the last entry if it is not listed.";
            // 
            // m_PrinterListBox
            // 
            this.m_PrinterListBox.Dock = DockStyle.Fill;
            this.m_PrinterListBox.Name = "m_PrinterListBox";
            this.m_PrinterListBox.SelectedIndexChanged += new EventHandler(this.m_PrinterListBox_SelectedIndexChanged);
            // 
            // ChoosePrinterForPNFForm
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.Controls.Add(this.m_PrinterListBox);
            this.Controls.Add(this.m_MessageLabel);
            this.Controls.Add(this.m_TitleLabel);
            this.Name = "ChoosePrinterForPNFForm";
            this.Size = new Size(560, 300);
            this.ResumeLayout(false);
        }
    }
}
