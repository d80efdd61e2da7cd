/*
 * A workflow page that lists the installed printers and asks a yes/no question, storing the answer
 * in the workflow context. LoadParameters subscribes to USB-connect events from
 * USBDiscoveryManager, fetches NetworkPrinterDiscoveryManager and fills the list. Each installed
 * printer is matched by name against the network printers reported by the manager to find its IP
 * address. Picking a radio button enables the Next action and writes
 * AllInstalledPrintersParameter. A USB device arriving while subscribed stores the device and
 * jumps to InstallingDriverForm. SaveParameters records a USB connection type if a device was
 * seen, then unsubscribes; Dispose unsubscribes as well.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Inkjet.Configuration;
using Inkjet.Diagnostics.Logging;
using Inkjet.Hardware;
using Inkjet.Localization;
using Inkjet.Windows;
using NetworkPrinterDiscovery.Utility;
using NetworkPrinterDiscovery.Workflow;
using HardwareNetworkPrinter = Inkjet.Hardware.NetworkPrinter;


namespace NetworkPrinterDiscovery
{
	public class AllInstalledPrintersForm : WorkflowForm
	{
		private System.ComponentModel.IContainer components = null;

		///<summary>
		///Clean up any resources being used.
		///</summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			// Unsubscribing here too means the USB service's event no longer holds a reference to
			// this form after disposal.
			UnsbscribeUSBConnectEvent();
			base.Dispose(disposing);
		}

		///<summary>
		///Required method for Designer support - do not modify
		///the contents of this method with the code editor.
		///</summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AllInstalledPrintersForm));
			this.m_PrinterNameColumn = new CommonControls.ListView.CustomColumn();
			this.m_PrinterModelColumn = new CommonControls.ListView.CustomColumn();
			this.m_ConnectionTypeColumn = new CommonControls.ListView.CustomColumn();
			this.m_IPAddressColumn = new CommonControls.ListView.CustomColumn();
			this.m_StatusColumn = new CommonControls.ListView.CustomColumn();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.m_YesRadioButton = new CommonControls.RadioButton.CustomRadioButton();
			this.m_NoRadioButton = new CommonControls.RadioButton.CustomRadioButton();
			this.panel1 = new System.Windows.Forms.Panel();
			this.m_AllInstalledPrinterList = new NetworkPrinterDiscovery.InstalledPrinterList();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_PrinterNameColumn
			// 
			this.m_PrinterNameColumn.MinimumWidth = 20;
			resources.ApplyResources(this.m_PrinterNameColumn, "m_PrinterNameColumn");
			// 
			// m_PrinterModelColumn
			// 
			this.m_PrinterModelColumn.MinimumWidth = 20;
			resources.ApplyResources(this.m_PrinterModelColumn, "m_PrinterModelColumn");
			// 
			// m_ConnectionTypeColumn
			// 
			this.m_ConnectionTypeColumn.MinimumWidth = 20;
			resources.ApplyResources(this.m_ConnectionTypeColumn, "m_ConnectionTypeColumn");
			// 
			// m_IPAddressColumn
			// 
			this.m_IPAddressColumn.MinimumWidth = 20;
			resources.ApplyResources(this.m_IPAddressColumn, "m_IPAddressColumn");
			// 
			// m_StatusColumn
			// 
			this.m_StatusColumn.MinimumWidth = 20;
			resources.ApplyResources(this.m_StatusColumn, "m_StatusColumn");
			// 
			// label1
			// 
			this.label1.AccessibleDescription = null;
			this.label1.AccessibleName = null;
			resources.ApplyResources(this.label1, "label1");
			this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
			this.label1.Name = "label1";
			// 
			// label2
			// 
			this.label2.AccessibleDescription = null;
			this.label2.AccessibleName = null;
			resources.ApplyResources(this.label2, "label2");
			this.label2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
			this.label2.Name = "label2";
			// 
			// m_YesRadioButton
			// 
			this.m_YesRadioButton.AccessibleDescription = null;
			this.m_YesRadioButton.AccessibleName = null;
			resources.ApplyResources(this.m_YesRadioButton, "m_YesRadioButton");
			this.m_YesRadioButton.BackColor = System.Drawing.Color.Transparent;
			this.m_YesRadioButton.BackgroundImage = null;
			this.m_YesRadioButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
			this.m_YesRadioButton.Name = "m_YesRadioButton";
			this.m_YesRadioButton.TabStop = true;
			this.m_YesRadioButton.UseVisualStyleBackColor = true;
			this.m_YesRadioButton.CheckedChanged += new System.EventHandler(this.OnRadioButtonCheckedChanged);
			// 
			// m_NoRadioButton
			// 
			this.m_NoRadioButton.AccessibleDescription = null;
			this.m_NoRadioButton.AccessibleName = null;
			resources.ApplyResources(this.m_NoRadioButton, "m_NoRadioButton");
			this.m_NoRadioButton.BackColor = System.Drawing.Color.Transparent;
			this.m_NoRadioButton.BackgroundImage = null;
			this.m_NoRadioButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
			this.m_NoRadioButton.Name = "m_NoRadioButton";
			this.m_NoRadioButton.TabStop = true;
			this.m_NoRadioButton.UseVisualStyleBackColor = true;
			this.m_NoRadioButton.CheckedChanged += new System.EventHandler(this.OnRadioButtonCheckedChanged);
			// 
			// panel1
			// 
			this.panel1.AccessibleDescription = null;
			this.panel1.AccessibleName = null;
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.BackgroundImage = null;
			this.panel1.Controls.Add(this.m_YesRadioButton);
			this.panel1.Controls.Add(this.m_NoRadioButton);
			this.panel1.Font = null;
			this.panel1.Name = "panel1";
			// 
			// m_AllInstalledPrinterList
			// 
			this.m_AllInstalledPrinterList.AccessibleDescription = null;
			this.m_AllInstalledPrinterList.AccessibleName = null;
			resources.ApplyResources(this.m_AllInstalledPrinterList, "m_AllInstalledPrinterList");
			this.m_AllInstalledPrinterList.BackColor = System.Drawing.Color.White;
			this.m_AllInstalledPrinterList.BackgroundImage = null;
			this.m_AllInstalledPrinterList.Font = null;
			this.m_AllInstalledPrinterList.Name = "m_AllInstalledPrinterList";
			// 
			// AllInstalledPrintersForm
			// 
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			resources.ApplyResources(this, "$this");
			this.BackColor = System.Drawing.Color.Transparent;
			this.BackgroundImage = null;
			this.Controls.Add(this.m_AllInstalledPrinterList);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Name = "AllInstalledPrintersForm";
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		public AllInstalledPrintersForm(IWorkflow workflow)
			: base(workflow)
		{
			InitializeComponent();
			m_AllInstalledPrinterList.InstalledPrinters.Clear();
			// The handler is already wired by InitializeComponent, so this check raises
			// OnRadioButtonCheckedChanged and records "No" (false) as the default answer.
			m_NoRadioButton.Checked = true;
		}

		public override void LoadParameters()
		{
			base.LoadParameters();
			// Reset on every visit so a detection from an earlier visit does not set a USB
			// connection type at save.
			m_IsUSBDetected = false;
			RegisterUSBConnectEvent();

			// The manager is required; a missing service stops loading with an ArgumentException
			// before the list is built.
			m_NetworkDiscoveryManager = ((ServiceProvider)ApplicationManager.ServiceProvider).GetService<NetworkPrinterDiscoveryManager>();
			if (m_NetworkDiscoveryManager == null)
			{
				throw new ArgumentException("Show all installed printers Form: m_NetworkDiscoveryManager is null");
			}
			BindPrintersToListView();
		}

		public override void SaveParameters()
		{
			base.SaveParameters();
			// usb connection
			if (m_IsUSBDetected)
			{
				// Written only when a USB device arrived during this page; otherwise the context's
				// connection type is left as it was.
				ConnectionTypeParameter connectionTypeParameter = new ConnectionTypeParameter(ConnectinoType.USB);
				WorkflowContext.SetParameter<ConnectionTypeParameter>(0, connectionTypeParameter);
			}

			// After saving, further USB arrivals no longer reach OnUSBDeviceConnected and cannot
			// navigate away.
			UnsbscribeUSBConnectEvent();
		}

		public override void OnFormSwitchedIn()
		{
			base.OnFormSwitchedIn();

			if (this.ParentForm != null)
			{
				this.ParentForm.Shown += new EventHandler(ParentForm_Shown);
			}
		}

		void ParentForm_Shown(object sender, EventArgs e)
		{
		}

		private void RegisterUSBConnectEvent()
		{
			// The service is looked up once and reused, so later subscribe and unsubscribe calls
			// target the same instance.
			if (m_USBManager == null)
			{
				m_USBManager = ApplicationManager.ServiceProvider.GetService(typeof(USBDiscoveryManager)) as USBDiscoveryManager;
			}

			m_USBManager.USBDeviceConnected += new USBDiscoveryManager.USBDeviceConnectedHandler(OnUSBDeviceConnected);
		}

		private void UnsbscribeUSBConnectEvent()
		{
			if (m_USBManager != null)
			{
				// A new delegate for the same method and instance compares equal, so this removes
				// the handler added in RegisterUSBConnectEvent; with no prior subscription it has
				// no effect.
				m_USBManager.USBDeviceConnected -= new USBDiscoveryManager.USBDeviceConnectedHandler(OnUSBDeviceConnected);
			}
		}

		private static string GetShortName(string modelName)
		{
			return ProductResourceService.Instance.GetString(modelName);
		}

		private static Bitmap GetPrinterImage(string printerModelName)
		{
			return DiscoveryUtility.GetModelImage(printerModelName);
		}

		private void BindPrintersToListView()
		{
			// Cleared first because LoadParameters runs on each visit and would otherwise append
			// duplicate rows.
			m_AllInstalledPrinterList.InstalledPrinters.Clear();
			List<HardwareNetworkPrinter> entryFromDeviceList = new List<HardwareNetworkPrinter>();

			try
			{
				// If this fails, the error is logged and the list stays empty, so every printer is
				// still listed but no network printer gets an IP address.
				entryFromDeviceList = m_NetworkDiscoveryManager.GetNetworkPrinters(true);
                LoggerManager.Write(@"Found Newton pritners from DeviceList.xml, total number: " + entryFromDeviceList.Count, LoggerPriority.High, LogCategory.Error, this);
			}
			catch (DiscoveryServiceException)
			{
				LoggerManager.Default.WriteLog("DallaTro service not installed or not running", LoggerPriority.Highest, LogCategory.Error, this);
			}
			catch (FileNotFoundException)
			{
				LoggerManager.Default.WriteLog("DeviceList.xml not found", LoggerPriority.Highest, LogCategory.Error, this);
			}
			catch (Exception ex)
			{
				LoggerManager.Write(ex, LoggerPriority.High, this);
			}

			List<AiOPrinter> aiOPrinters = DiscoveryUtility.GetAllInstalledVelnetoPrinters();
			foreach (AiOPrinter printer in aiOPrinters)
			{
				HardwareNetworkPrinter networkPrinter = null;
				// USB printers skip the lookup and always get an empty IP.
				if (printer.ConnectionType != ConnectionType.USB)
				{
					networkPrinter = DiscoveryUtility.GetNetworkPrinter(printer.PrinterName, entryFromDeviceList);
				}

				string ipAddress = (networkPrinter != null ? networkPrinter.IPAddress : string.Empty);
				string connectionType = (printer.ConnectionType == ConnectionType.USB
													? Properties.Resources.USBType
													: Properties.Resources.NetworkType);

				InstalledPrinter installedPrinter = new InstalledPrinter();
				installedPrinter.IP = ipAddress;

				installedPrinter.Name = printer.PrinterName;
				installedPrinter.ConnectType = connectionType;

				// Printers without a model configuration are left out of the list entirely.
				if (printer.ModelConfiguration != null)
				{
					string modelName = printer.ModelConfiguration.Name;
					installedPrinter.ShortName = GetShortName(modelName);
					installedPrinter.Image = GetPrinterImage(modelName);
					m_AllInstalledPrinterList.InstalledPrinters.Add(installedPrinter);
				}
			}

		}

		private void OnRadioButtonCheckedChanged(object sender, EventArgs e)
		{
			// Either choice enables Next and records the answer; only when neither is checked is
			// Next disabled and the parameter left unchanged.
			if (m_YesRadioButton.Checked)
			{
				UpdateNextButton(true);
				UpdateContextParameter(true);
			}
			else if (m_NoRadioButton.Checked)
			{
				UpdateNextButton(true);
				UpdateContextParameter(false);
			}
			else
			{
				UpdateNextButton(false);
			}
		}

		private void OnUSBDeviceConnected(USBDiscoveryManager.Device connectedDevice)
		{
			// Read by SaveParameters to store ConnectinoType.USB when the page is left.
			this.m_IsUSBDetected = true;

			InstallingDeviceParameter connetedDeviceParameter = new InstallingDeviceParameter(connectedDevice);
			// Stored before navigating, so the device is already in the context when the workflow
			// moves to InstallingDriverForm.
			WorkflowContext.SetParameter<InstallingDeviceParameter>(0, connetedDeviceParameter);

			NavigateTo(typeof(InstallingDriverForm));
		}

		private void UpdateContextParameter(bool hasInstalled)
		{
			AllInstalledPrintersParameter parameter = new AllInstalledPrintersParameter(hasInstalled);
			// The answer always goes into slot 0, replacing any earlier answer.
			WorkflowContext.SetParameter<AllInstalledPrintersParameter>(0, parameter);
		}

		/// <summary>
		/// Sets Enabled on the navigate action at index 1, treated as Next by the radio handler;
		/// does nothing when the form has no navigate actions.
		/// </summary>
		private void UpdateNextButton(bool enable)
		{
			if (NavigateActions.Count > 0)
			{
				NavigateActions[1].Enabled = enable;
			}
		}

		private void AllInstalledPrintersForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			UnsbscribeUSBConnectEvent();
		}

        private CommonControls.ListView.CustomColumn m_PrinterNameColumn;
        private CommonControls.ListView.CustomColumn m_PrinterModelColumn;
        private CommonControls.ListView.CustomColumn m_ConnectionTypeColumn;
        private CommonControls.ListView.CustomColumn m_IPAddressColumn;
        private CommonControls.ListView.CustomColumn m_StatusColumn;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private CommonControls.RadioButton.CustomRadioButton m_YesRadioButton;
        private CommonControls.RadioButton.CustomRadioButton m_NoRadioButton;
        private System.Windows.Forms.Panel panel1;
        private InstalledPrinterList m_AllInstalledPrinterList;
        private USBDiscoveryManager m_USBManager;
		/// <summary>
		/// Set by OnUSBDeviceConnected, reset in LoadParameters and read in SaveParameters.
		/// </summary>
		private bool m_IsUSBDetected;
		private NetworkPrinterDiscoveryManager m_NetworkDiscoveryManager;

	}
}
