/*
 * Builds the printer-install wizard, chooses its first page and routes the user between pages. The
 * constructor creates every page and gives each one its Back, Next and Cancel actions, in that
 * order. Some pages go to a fixed form; others go to a handler here, or to a page action that
 * looks up the next form type in a dictionary. Handlers decide the route from parameters in the
 * shared Context, all kept in slot 0, and several write parameters back, such as the connection
 * type and the last no-printer page, for later handlers to read. Start depends on the order in
 * which the constructor adds the pages.
 */
using System;
using System.IO;
using NetworkPrinterDiscovery.Workflow;
using Inkjet.Windows;
using Inkjet.Core;
using Inkjet.Windows.Action;
using NetworkPrinterDiscovery.PNFForms;
using NetworkPrinterDiscovery.PNFActions;
using System.ServiceProcess;
using Inkjet.Hardware;
using Inkjet.Utilities;
using System.Collections.Generic;
using System.Diagnostics;
using Inkjet.Diagnostics.Logging;
using Inkjet.Configuration;
using Microsoft.Win32;
using NetworkPrinterDiscovery.Utility;
using NetworkPrinterDiscovery.Properties;
using System.Windows.Forms;

namespace NetworkPrinterDiscovery
{
    /// <summary>
    /// Wizard whose pages are built in the constructor and linked by LocateAction targets. Custom
    /// handlers branch on parameters kept in the workflow Context at slot 0.
    /// </summary>
    public class InstallWorkflow : AbstractWorkflow
    {
        /// <summary>
        /// Registration order matters. Start reaches the ChoosePrinterModelForm as form index 2, so
        /// it must stay the third form added here, after AllInstalledPrintersForm and
        /// AlreadyInstalledForm.
        /// </summary>
        public InstallWorkflow()
        {
            InstallAllInstalledPrintersForm();
            InstallAlreadyInstalledForm();
            InstallChoosePrinterModelForm();
            InstallConnectionTypeForm();
            InstallSearchForm();
            InstallInstallingDriverForm();
            InstallInstalledForm();
            InstallNoUSBConnectionDetectedForm();
            InstallNoNetworkConnectionDetectedForm();
            InstallVPNForm();
            InitializeConnectUSBCableForm();
            InitializeNoUSBCableForm();
            InitializeConnectUSBGuideForm();
            InitializeGatherInfoForm();
            InitializePrinterPCDiffNetworkForm();
            InitializeRemoveUSBGuidForm();
            InitializeWiFiFireWallForm();
            InitializeThroubleshootingFailedForm();
            InitializeUnableCompleteForm();
            InitializeChoosePrinterForPNFForm();
            InitializeGeneralProgressForm();
            InitializePrinterNotSupportToolForm();
            InitializePrinterNotSupportWiFiForm();
            InitializeUnableCompleteForm();
            InstallSelectVelnetoPrinterForm();
            InstallFailedForm();
            InitializeVEPForm();
            InstallVEPProcessingForm();
            InstallNoLegacyDriverForm();
        }

        /// <summary>
        /// Picks the first page from the installed-printer check. It also shows a blocking warning
        /// dialog when a detection utility reports a hit, and clears three persisted failure
        /// counters before the base class starts the flow.
        /// </summary>
        public override bool Start()
        {
            bool hasInstalledVelnetoPrinter = DiscoveryUtility.HasInstalledVelnetoPrinter();

            if (hasInstalledVelnetoPrinter)
            {
                // Index 2 is the third form the constructor adds, the ChoosePrinterModelForm, and
                // action 0 is its Back action. When a printer is already installed, the wizard
                // opens on the overview page and Back from model selection may return there.
                CurrentFormIndex = 0;
                NavigatableForms[2].NavigateActions[0].Enabled = true;
            }
            else
            {
                // With nothing installed, the overview page is skipped and Back on model selection
                // is disabled, since there is no earlier page to return to.
                CurrentFormIndex = 2;
                NavigatableForms[2].NavigateActions[0].Enabled = false;
            }
            //check if bullgaurd is installed.
            if (BullGuardUtility.IsBullGuardDetected())
            {
                BullGuardForm bullGuardForm = new BullGuardForm();
                // ShowDialog is modal, so Start does not continue until the user closes this
                // dialog.
                Window.ShowDialog(bullGuardForm);
            }

            // The counters are reset and saved on every Start, so counts from an earlier run of
            // the wizard never carry over.
            Settings.Default.PNFFailedCount = 0;
            Settings.Default.NotSupportToolFailedCount = 0;
            Settings.Default.NoEthernetPrinterCound = 0;
            Settings.Default.Save();

            return base.Start();
        }

        /// <summary>
        /// Asks for confirmation before the base class cancels. During troubleshooting the
        /// PNF-specific warning is shown in place of the ordinary confirm dialog, and the result is
        /// true only when the user confirmed and the base cancel succeeded.
        /// </summary>
        public override bool Cancel()
        {
            PNFWorkflowParameter pnfParameter = this.Context.GetParameter<PNFWorkflowParameter>(0);
            if (pnfParameter != null && pnfParameter.IsTroubleshooting)
            {
                // The dialog is owned by the wizard window that hosts the current page, found
                // through the page control's Parent.
                DialogResult result = NetworkPrinterDiscovery.PNFForms.CancelPNFWarningForm.ShowDlg(this.CurrentForm.Form.Parent as Form);

                // The && short-circuits, so base.Cancel runs only after the user answers OK. Any
                // other answer returns false and the wizard stays where it is.
                return result == DialogResult.OK && base.Cancel();
            }

            DialogResult dialogResult = ConfirmDlg.ShowDlg(CurrentForm.Form.Parent as Form);

            return dialogResult == DialogResult.OK && base.Cancel();
        }

        /// <summary>
        /// First page, listing the printers already present. The page receives this workflow, and
        /// its Next runs AllInstalledPrintersHandler so the page can steer the route.
        /// </summary>
        void InstallAllInstalledPrintersForm()
        {
            //Initialize the form
            AllInstalledPrintersForm allInstalledPrinterForm = new AllInstalledPrintersForm(this);
            //Define the navigate actions
            //Back action "?" no please click wizard help link
            INavigateAction receedAction = new ReceedAction();
            receedAction.Text = Resources.Back;
            // Back is disabled because this is the entry page when Start begins at index 0.
            receedAction.Enabled = false;

            //Next Action ">"
            INavigateAction nextAction = new CustomAction(new CustomeActionDelegate(AllInstalledPrintersHandler));
            nextAction.Text = Resources.Next;
            nextAction.Enabled = true;

            //Cancel Action
            INavigateAction cancelAction = new CancelAction();
            cancelAction.Text = Resources.Cancel;
            cancelAction.Enabled = true;

            allInstalledPrinterForm.NavigateActions.Add(receedAction);
            allInstalledPrinterForm.NavigateActions.Add(nextAction);
            allInstalledPrinterForm.NavigateActions.Add(cancelAction);

            allInstalledPrinterForm.NavigateText = Resources.HeadingText;
            AddForm(allInstalledPrinterForm);
        }

        void AllInstalledPrintersHandler()
        {
            //Here is the policy maker which page to navigate.This design is more flexible than hard code the next forms logical
            Type formType = null;
            // AllInstalledPrintersParameter must already be in the context when Next is clicked;
            // it is read without a null check. True leads to AlreadyInstalledForm, false to
            // ChoosePrinterModelForm.
            bool hasInstalled = this.Context.GetParameter<AllInstalledPrintersParameter>(0).HasInstalled;
            if (hasInstalled)
            {
                formType = typeof(AlreadyInstalledForm);
            }
            else
            {
                formType = typeof(ChoosePrinterModelForm);
            }

            LocateAction action = new LocateAction(formType);
            //Start the navigation
            Navigate(action);
        }

        /// <summary>
        /// Back from the legacy-driver page returns to whichever selection page came before it.
        /// Only ChoosePrinterModelForm is tested by type; every other previous page sends the user
        /// to SelectVelnetoPrinterForm.
        /// </summary>
        void InstallLegacyDriverBackHandler()
        {
            Type formType = null;
            if (this.PreviousForm is ChoosePrinterModelForm)
            {
                formType = typeof(ChoosePrinterModelForm);
            }
            else
            {
                formType = typeof(SelectVelnetoPrinterForm);
            }
            LocateAction action = new LocateAction(formType);
            //Start the navigation
            Navigate(action);
        }

        /// <summary>
        /// Runs the external driver installer named in the registry, waits for it to finish and
        /// maps its exit code to the next page. Missing registry data sends the user straight to
        /// FailedForm. An exception while launching returns the user to the selection page they
        /// came from.
        /// </summary>
        void InstallLegacyDriverNextHandler()
        {
            Type formType = null;
            // The key path is built from configuration. For example, a configured value of A\B
            // gives HKEY_LOCAL_MACHINE\A\B\ as the key passed to Registry.GetValue.
            string subKey = @"HKEY_LOCAL_MACHINE\" + ProductConfigService.Instance.GetStringValue("SoftwareInstallerRegKeyPath", string.Empty) + @"\";
            object value = Registry.GetValue(subKey, "InstallerPath", string.Empty);
            // Registry.GetValue returns null when the key itself is absent and the given default,
            // string.Empty, when only the value is missing. Both cases end up as an empty path and
            // go to FailedForm.
            string installerPath = (value == null) ? "" : value.ToString();
            if (string.IsNullOrEmpty(installerPath))
            {
                LoggerManager.Default.WriteLog("Can not find InstallerPath in Registry.", LogLevel.Error, LogCategory.Application, this); 
                Navigate(new LocateAction(typeof(FailedForm)));
                return;
            }
            // A path can be present in the registry while the file is gone, so the file is checked
            // separately before any process is started.
            if (!File.Exists(installerPath))
            {
                LoggerManager.Default.WriteLog("Installer.exe does not exists.", LogLevel.Error, LogCategory.Application, this); 
                Navigate(new LocateAction(typeof(FailedForm)));
                return;
            }
            value = Registry.GetValue(subKey, "InstallDrvCmdLine", string.Empty);
            string args = (value == null) ? "" : value.ToString();
            // An empty command line is treated as missing data and ends on FailedForm, just like a
            // missing installer path.
            if (string.IsNullOrEmpty(args))
            {
                LoggerManager.Default.WriteLog("Can not find InstallerPath in Registry.", LogLevel.Error, LogCategory.Application, this); 
                Navigate(new LocateAction(typeof(FailedForm)));
                return;
            }
            Form form=CurrentForm.Form.Parent as Form;
            int result = 0;
            try
            {
                //Save the current installed printers list 
                LastInstalledPrintersParameter lastInstalledPrintersParameter = new LastInstalledPrintersParameter(new List<string>());
                foreach (string s in System.Drawing.Printing.PrinterSettings.InstalledPrinters)
                {
                    lastInstalledPrintersParameter.PrinterList.Add(s);
                }
                // The list of printers present before the installer runs is stored in the context
                // at slot 0, where later pages can read it.
                CurrentForm.Workflow.Context.SetParameter<LastInstalledPrintersParameter>(0, lastInstalledPrintersParameter);

                // The wizard window is hidden while the installer runs. The finally block shows it
                // again on every exit from the try, including the catch path that returns early.
                form.Hide();

                Process compiler = new Process();
                compiler.StartInfo.FileName = installerPath;
                compiler.StartInfo.Arguments = args;

                compiler.Start();
                // WaitForExit blocks this thread until the installer process ends. Only after that
                // does ExitCode hold the installer's result.
                compiler.WaitForExit();
                result = compiler.ExitCode;
            }
            catch(Exception)
            {
                LoggerManager.Default.WriteLog("Some Exceptions happened when Installer is running.", LogLevel.Error, LogCategory.Application, this); 

                // After an exception, the route back repeats the Back handler's rule:
                // ChoosePrinterModelForm if it was the previous page, otherwise
                // SelectVelnetoPrinterForm.
                if (this.PreviousForm is ChoosePrinterModelForm)
                {
                    formType = typeof(ChoosePrinterModelForm);
                }
                else
                {
                    formType = typeof(SelectVelnetoPrinterForm);
                }
                Navigate(new LocateAction(formType));
                return;
            }
            finally
            {
                form.Show();
            }

                // The USB discovery service is fetched from the application service provider. It
                // is used only on the success path to look for the device by its serial number.
                USBDiscoveryManager usbDiscoveryManager = ApplicationManager.ServiceProvider.GetService<USBDiscoveryManager>();

            bool printerDiscovered = false;
              // Exit code 0 is success. With an InstallingDeviceParameter present, a serial number
              // that is already installed jumps to InstalledForm and otherwise to
              // InstallingDriverForm. Without that parameter, a run started from model selection
              // continues to ChooseConnectTypeForm.
              if (result == 0)//Installation completed successfully.
                {
            
                    InstallingDeviceParameter installingDeviceParameter = CurrentForm.Workflow.Context.GetParameter<InstallingDeviceParameter>(0);
                    if (installingDeviceParameter != null)
                    {
                        // The serial number comes from the InstallingDevice held in the parameter,
                        // so that device must be set whenever the parameter is.
                        printerDiscovered = usbDiscoveryManager.IsDeviceInstalled(installingDeviceParameter.InstallingDevice.SerialNumber);
                        if (printerDiscovered)
                        {
                            formType = typeof(InstalledForm);
                        }
                        else
                        {
                            formType = typeof(InstallingDriverForm);
                        }
                    }
                    else if (this.PreviousForm is ChoosePrinterModelForm)
                    {
                        formType=typeof(ChooseConnectTypeForm);
                    }
                    else
                    {
                        formType = typeof(InstallingDriverForm);
                    }
                }
                else if (result == -1) //Installation aborted by user. Likely a bootless installation
                {
                    // Exit code -1 sends the user back to the page they chose the printer on, so
                    // they can pick again.
                    if (this.PreviousForm is ChoosePrinterModelForm)
                    {
                        formType = typeof(ChoosePrinterModelForm);
                    }
                    else
                    {
                        formType = typeof(SelectVelnetoPrinterForm);
                    }
                }
                else
                {
                    //Installation unsuccessful, something has gone wrong.-
                    LoggerManager.Default.WriteLog("The return code is not defined.", LogLevel.Error, LogCategory.Application, this); 

                    // Any other exit code is logged and handled like -1: the user returns to the
                    // selection page they came from.
                    if (this.PreviousForm is ChoosePrinterModelForm)
                    {
                        formType = typeof(ChoosePrinterModelForm);
                    }
                    else
                    {
                        formType = typeof(SelectVelnetoPrinterForm);
                    }
                }



                LocateAction action = new LocateAction(formType);
                //Start the navigation
                Navigate(action);
            
        }

        /// <summary>
        /// Shared Next handler for ChoosePrinterModelForm and SelectVelnetoPrinterForm. It checks
        /// that a model name is present and then moves on: model selection goes to connection-type
        /// choice, and the Velneto-printer pick goes directly to InstallingDriverForm.
        /// </summary>
        void CheckTheDriverOfPrinterHandler()
        {
            Type formType = null;
            string modelName = string.Empty;
            // The model name comes from a different parameter depending on the page. Model
            // selection stores it in SelectPrinterModelParameter; the other page stores it on the
            // NetworkPrinter of InstallingNetworkDeviceParamter.
            if (this.CurrentForm is ChoosePrinterModelForm)
            {
                SelectPrinterModelParameter paramter = this.Context.GetParameter<SelectPrinterModelParameter>(0);
               modelName = paramter != null ? paramter.SelectPrinterModel : string.Empty;
            }
            else
            {
                InstallingNetworkDeviceParamter paramter = this.Context.GetParameter<InstallingNetworkDeviceParamter>(0);
                modelName = paramter != null ? paramter.NetworkPrinter.Model : string.Empty;
            }

            // A missing parameter and an empty name are treated the same way. Both are logged and
            // end in an ArgumentNullException thrown out of the Next click.
            if (string.IsNullOrEmpty(modelName))
            {
                LoggerManager.Default.WriteLog("Model name does not exist.", LogLevel.Error, LogCategory.Application, this); 
                throw new ArgumentNullException("modelName", "Model name does not exist.");
            }
            if (this.CurrentForm is ChoosePrinterModelForm)
            {
                formType = typeof(ChooseConnectTypeForm);
            }
            else
            {
                formType = typeof(InstallingDriverForm);
            }


            if (formType == null)
            {
                LoggerManager.Default.WriteLog("Variable formType is null.", LogLevel.Error, LogCategory.Application, this); 
            }

            LocateAction action = new LocateAction(formType);
            //Start the navigation
            Navigate(action);
        }

        /// <summary>
        /// Terminal page for a printer that is already installed. Back returns to the printer list
        /// and Done finishes the workflow.
        /// </summary>
        void InstallAlreadyInstalledForm()
        {
            AlreadyInstalledForm alreadyInstalledForm = new AlreadyInstalledForm();

            //Back action "?" no please click wizard help link
            INavigateAction receedAction = new LocateAction(typeof(AllInstalledPrintersForm));
            receedAction.Text = Resources.Back;
            receedAction.Enabled = true;

            //Next Action ">"
            INavigateAction nextAction = new FinishAction();
            nextAction.Text = Resources.Done;
            nextAction.Enabled = true;

            //Cancel Action
            INavigateAction cancelAction = new CancelAction();
            cancelAction.Text = Resources.Cancel;
            cancelAction.Enabled = true;

            alreadyInstalledForm.NavigateActions.Add(receedAction);
            alreadyInstalledForm.NavigateActions.Add(nextAction);
            alreadyInstalledForm.NavigateActions.Add(cancelAction);

            alreadyInstalledForm.NavigateText = Resources.HeadingText;
            AddForm(alreadyInstalledForm);
        }

        /// <summary>
        /// Model selection page. Back and Next both start disabled; Start re-enables Back only when
        /// an installed printer exists, and Next runs CheckTheDriverOfPrinterHandler.
        /// </summary>
        void InstallChoosePrinterModelForm()
        {
            ChoosePrinterModelForm choosePrinterModelType = new ChoosePrinterModelForm();

            INavigateAction receedAction =  new LocateAction(typeof(AllInstalledPrintersForm));
            receedAction.Text = Resources.Back;
            receedAction.Enabled = false;
          
            //Next Action ">"
            INavigateAction nextAction = new CustomAction(new CustomeActionDelegate(CheckTheDriverOfPrinterHandler));
            nextAction.Text = Resources.Next;
            nextAction.Enabled = false;

            //Cancel Action
            INavigateAction cancelAction = new CancelAction();
            cancelAction.Text = Resources.Cancel;
            cancelAction.Enabled = true;

            choosePrinterModelType.NavigateActions.Add(receedAction);
            choosePrinterModelType.NavigateActions.Add(nextAction);
            choosePrinterModelType.NavigateActions.Add(cancelAction);

            choosePrinterModelType.NavigateText = Resources.HeadingText;
            AddForm(choosePrinterModelType);
        }

        /// <summary>
        /// Connection-type choice uses the plain ReceedAction and ProceedAction, with no handler of
        /// its own, and all three buttons are enabled.
        /// </summary>
        void InstallConnectionTypeForm()
        {
            ChooseConnectTypeForm chooseConnectTypeForm = new ChooseConnectTypeForm();

            //Back action "?" no please click wizard help link
            INavigateAction receedAction = new ReceedAction();
            receedAction.Text = Resources.Back;
            receedAction.Enabled = true;

            //Next Action ">"
            INavigateAction nextAction = new ProceedAction();
            nextAction.Text = Resources.Next;
            nextAction.Enabled = true;

            //Cancel Action
            INavigateAction cancelAction = new CancelAction();
            cancelAction.Text = Resources.Cancel;
            cancelAction.Enabled = true;

            chooseConnectTypeForm.NavigateActions.Add(receedAction);
            chooseConnectTypeForm.NavigateActions.Add(nextAction);
            chooseConnectTypeForm.NavigateActions.Add(cancelAction);

            chooseConnectTypeForm.NavigateText = Resources.HeadingText;
            AddForm(chooseConnectTypeForm);
        }


        /// <summary>
        /// The search page leaves only Cancel active. Its SearchingAction holds seven entries
        /// mapping each SearchingNavigateType outcome to the form shown next, so that action
        /// chooses the route when the search ends.
        /// </summary>
        void InstallSearchForm()
        {
            SearchingForm searchForm = new SearchingForm();

            //Back action "?" no please click wizard help link
            INavigateAction receedAction = new ReceedAction();
            receedAction.Text = Resources.Back;
            receedAction.Enabled = false;

            //Next Action ">"
            INavigateAction nextAction = new ProceedAction();
            nextAction.Text = Resources.Next;
            nextAction.Enabled = false;

            //Cancel Action
            INavigateAction cancelAction = new CancelAction();
            cancelAction.Text = Resources.Cancel;
            cancelAction.Enabled = true;

            searchForm.NavigateActions.Add(receedAction);
            searchForm.NavigateActions.Add(nextAction);
            searchForm.NavigateActions.Add(cancelAction);

            searchForm.NavigateText = Resources.HeadingText;
            SearchingAction searchAction = new SearchingAction();
            searchAction.NavigateFormsDic.Add(SearchingNavigateType.InstallingDriver, typeof(InstallingDriverForm));
            searchAction.NavigateFormsDic.Add(SearchingNavigateType.SelectVelnetoPrinter, typeof(SelectVelnetoPrinterForm));
            searchAction.NavigateFormsDic.Add(SearchingNavigateType.Firewall, typeof(WiFiFirewallForm));
            searchAction.NavigateFormsDic.Add(SearchingNavigateType.ChoosePrinter4PNF, typeof(ChoosePrinterForPNFForm));
            searchAction.NavigateFormsDic.Add(SearchingNavigateType.TroubleshootingFailed, typeof(TroubleshootingFailedForm));
            searchAction.NavigateFormsDic.Add(SearchingNavigateType.NoNetworkConnectionDetected, typeof(NoNetworkConnectionDetectedForm));
            searchAction.NavigateFormsDic.Add(SearchingNavigateType.GeneralProgress, typeof(GeneralProgressForm));
            searchForm.Action = searchAction;
            AddForm(searchForm);
        }

        /// <summary>
        /// The driver installation page disables all three buttons, Cancel included, so the user
        /// cannot leave it by any button.
        /// </summary>
        void InstallInstallingDriverForm()
        {
            InstallingDriverForm installingDriverForm = new InstallingDriverForm();

            //Back action "?" no please click wizard help link
            INavigateAction receedAction = new ReceedAction();
            receedAction.Text = Resources.Back;
            receedAction.Enabled = false;

            //Next Action ">"
            INavigateAction nextAction = new ProceedAction();
            nextAction.Text = Resources.Next;
            nextAction.Enabled = false;

            //Cancel Action
            INavigateAction cancelAction = new CancelAction();
            cancelAction.Text = Resources.Cancel;
            cancelAction.Enabled = false;

            installingDriverForm.NavigateActions.Add(receedAction);
            installingDriverForm.NavigateActions.Add(nextAction);
            installingDriverForm.NavigateActions.Add(cancelAction);

            installingDriverForm.NavigateText = Resources.HeadingText;
            AddForm(installingDriverForm);
        }

        /// <summary>
        /// Success page: only Done is enabled, and it finishes the workflow.
        /// </summary>
        void InstallInstalledForm()
        {
            InstalledForm installedForm = new InstalledForm();

            //Back action "?" no please click wizard help link
            INavigateAction receedAction = new ReceedAction();
            receedAction.Text = Resources.Back;
            receedAction.Enabled = false;

            //Next Action ">"
            INavigateAction nextAction = new FinishAction();
            nextAction.Text = Resources.Done;
            nextAction.Enabled = true;

            //Cancel Action
            INavigateAction cancelAction = new CancelAction();
            cancelAction.Text = Resources.Cancel;
            cancelAction.Enabled = false;

            installedForm.NavigateActions.Add(receedAction);
            installedForm.NavigateActions.Add(nextAction);
            installedForm.NavigateActions.Add(cancelAction);

            installedForm.NavigateText = Resources.HeadingText;
            AddForm(installedForm);
        }

       

        /// <summary>
        /// Page for picking a detected Velneto printer. Back returns to connection-type choice.
        /// Next starts disabled and, once enabled, runs the shared CheckTheDriverOfPrinterHandler.
        /// </summary>
        void InstallSelectVelnetoPrinterForm()
        {
            SelectVelnetoPrinterForm selectVelnetoPrinterType = new SelectVelnetoPrinterForm();
            //Back action "?" no please click wizard help link
            INavigateAction receedAction = new LocateAction(typeof(ChooseConnectTypeForm));
            receedAction.Text = Resources.Back;
            receedAction.Enabled = true;

            //Next Action ">"
            INavigateAction nextAction = new CustomAction(new CustomeActionDelegate(CheckTheDriverOfPrinterHandler));
            nextAction.Text = Resources.Next;
            nextAction.Enabled = false;

            //Cancel Action
            INavigateAction cancelAction = new CancelAction();
            cancelAction.Text = Resources.Cancel;
            cancelAction.Enabled = true;

            selectVelnetoPrinterType.NavigateActions.Add(receedAction);
            selectVelnetoPrinterType.NavigateActions.Add(nextAction);
            selectVelnetoPrinterType.NavigateActions.Add(cancelAction);

            selectVelnetoPrinterType.NavigateText = Resources.HeadingText;
            AddForm(selectVelnetoPrinterType);
        }

        /// <summary>
        /// Shown when no USB connection is found. Next retries the search, and the page's own
        /// dictionary maps the InstallingDriver outcome to InstallingDriverForm.
        /// </summary>
        void InstallNoUSBConnectionDetectedForm()
        {
            NoUSBConnectionDetectedForm noUsbConnectionDetectedForm = new NoUSBConnectionDetectedForm();

            //Back action "?" no please click wizard help link
            INavigateAction receedAction = new LocateAction(typeof(ChooseConnectTypeForm));
            receedAction.Text = Resources.Back;
            receedAction.Enabled = true;

            //Next Action ">"
            INavigateAction nextAction = new LocateAction(typeof(SearchingForm));
            nextAction.Text = Resources.Next;
            nextAction.Enabled = true;

            //Cancel Action
            INavigateAction cancelAction = new CancelAction();
            cancelAction.Text = Resources.Cancel;
            cancelAction.Enabled = true;

            noUsbConnectionDetectedForm.NavigateActions.Add(receedAction);
            noUsbConnectionDetectedForm.NavigateActions.Add(nextAction);
            noUsbConnectionDetectedForm.NavigateActions.Add(cancelAction);

            noUsbConnectionDetectedForm.NavigateText = Resources.HeadingText;

            noUsbConnectionDetectedForm.NavigateFormsDic.Add(SearchingNavigateType.InstallingDriver, typeof(InstallingDriverForm));
            AddForm(noUsbConnectionDetectedForm);
        }

        /// <summary>
        /// Network counterpart of the USB page. Back returns to connection-type choice and Next
        /// retries the search.
        /// </summary>
        void InstallNoNetworkConnectionDetectedForm()
        {
            NoNetworkConnectionDetectedForm noNetworkConnectionDetectedForm = new NoNetworkConnectionDetectedForm();

            //Back action "?" no please click wizard help link
            INavigateAction receedAction = new LocateAction(typeof(ChooseConnectTypeForm));
            receedAction.Text = Resources.Back;
            receedAction.Enabled = true;

            //Next Action ">"
            INavigateAction nextAction = new LocateAction(typeof(SearchingForm));
            nextAction.Text = Resources.Next;
            nextAction.Enabled = true;

            //Cancel Action
            INavigateAction cancelAction = new CancelAction();
            cancelAction.Text = Resources.Cancel;
            cancelAction.Enabled = true;

            noNetworkConnectionDetectedForm.NavigateActions.Add(receedAction);
            noNetworkConnectionDetectedForm.NavigateActions.Add(nextAction);
            noNetworkConnectionDetectedForm.NavigateActions.Add(cancelAction);

            noNetworkConnectionDetectedForm.NavigateText = Resources.HeadingText;
            // The page's dictionary maps GeneralProgress and SearchingPrinter outcomes, so the
            // page can leave for the general progress page or for the search page.
            noNetworkConnectionDetectedForm.NavigateFormsDic.Add(SearchingNavigateType.GeneralProgress, typeof(GeneralProgressForm));
            noNetworkConnectionDetectedForm.NavigateFormsDic.Add(SearchingNavigateType.SearchingPrinter, typeof(SearchingForm));
            AddForm(noNetworkConnectionDetectedForm);
        }

        /// <summary>
        /// Shown when a VPN is detected. Back returns to the firewall page, and Next and the
        /// SearchingPrinter outcome both lead to the search page.
        /// </summary>
        void InstallVPNForm()
        {
            VPNForm vpnForm = new VPNForm();
            //Back action "?" no please click wizard help link
            INavigateAction receedAction = new LocateAction(typeof(WiFiFirewallForm));
            receedAction.Text = Resources.Back;
            receedAction.Enabled = true;

            //Next Action ">"
            INavigateAction nextAction = new LocateAction(typeof(SearchingForm));
            nextAction.Text = Resources.Next;
            nextAction.Enabled = true;

            //Cancel Action
            INavigateAction cancelAction = new CancelAction();
            cancelAction.Text = Resources.Cancel;
            cancelAction.Enabled = true;

            vpnForm.NavigateActions.Add(receedAction);
            vpnForm.NavigateActions.Add(nextAction);
            vpnForm.NavigateActions.Add(cancelAction);

            vpnForm.NavigateText = Resources.HeadingText;
            vpnForm.NavigateFormsDic.Add(SearchingNavigateType.SearchingPrinter, typeof(SearchingForm));
            AddForm(vpnForm);
        }

        /// <summary>
        /// Chooses the last help page to go back to from the connection type in the context. USB
        /// returns to NoUSBConnectionDetectedForm. WiFi, and any other value, returns to VPNForm
        /// when a VPN was flagged and to WiFiFirewallForm otherwise.
        /// </summary>
        void NoNetworkFinalPageBackHandler()
        {
            //This should navigate to last page.
            ConnectionTypeParameter parameter = this.Context.GetParameter<ConnectionTypeParameter>(0);
            Type formType;
            // ConnectionTypeParameter must already be set; reading ConnType does not check for
            // null.
            switch (parameter.ConnType)
            {
                case ConnectinoType.USB:
                    {
                        formType = typeof(NoUSBConnectionDetectedForm);
                        break;
                    }
                case ConnectinoType.WiFi:
                default:
                    {
                        VPNDetectedParameter vpnParameter =
                            this.Context.GetParameter<VPNDetectedParameter>(0);
                        // A missing VPNDetectedParameter counts as no VPN, which selects the
                        // firewall page.
                        bool isVPN = vpnParameter != null && vpnParameter.IsVPN;
                        formType = isVPN ? typeof(VPNForm) : typeof(WiFiFirewallForm);
                        break;
                    }
            }

            LocateAction action = new LocateAction(formType);
            //Start the navigation
            Navigate(action);
        }

        /// <summary>
        /// Failure end page: only Done is enabled, so the user can only finish the workflow from
        /// here.
        /// </summary>
        void InstallFailedForm()
        {
            FailedForm failedForm = new FailedForm();

            //Back action "?" no please click wizard help link
            INavigateAction receedAction = new ReceedAction();
            receedAction.Text = Resources.Back;
            receedAction.Enabled = false;

            //Next Action ">"
            INavigateAction nextAction = new FinishAction();
            nextAction.Text = Resources.Done;
            nextAction.Enabled = true;

            //Cancel Action
            INavigateAction cancelAction = new CancelAction();
            cancelAction.Text = Resources.Cancel;
            cancelAction.Enabled = false;

            failedForm.NavigateActions.Add(receedAction);
            failedForm.NavigateActions.Add(nextAction);
            failedForm.NavigateActions.Add(cancelAction);

            failedForm.NavigateText = Resources.HeadingText;
            AddForm(failedForm);
        }

        #region Printer nod found forms

        /// <summary>
        /// First page of the printer-not-found troubleshooting path. Back and Next both go through
        /// handlers. Next starts disabled and becomes enabled when the page raises NextEnabled.
        /// </summary>
        void InitializeConnectUSBCableForm()
        {
            ConnectUSBCableForm form = new ConnectUSBCableForm();

            //Back action "?" no please click wizard help link
            INavigateAction receedAction = new CustomAction(new CustomeActionDelegate(ConnectUSBCableBack));
            receedAction.Text = Resources.Back;
            receedAction.Enabled = true;

            //Next Action ">"
            INavigateAction nextAction = new CustomAction(new CustomeActionDelegate(ConnectUSBCableNextDelegate));
            nextAction.Text = Resources.Next;
            nextAction.Enabled = false;

            //Cancel Action
            INavigateAction cancelAction = new CancelAction();
            cancelAction.Text = Resources.Cancel;
            cancelAction.Enabled = true;

            form.NavigateActions.Add(receedAction);
            form.NavigateActions.Add(nextAction);
            form.NavigateActions.Add(cancelAction);
            form.NavigateText = Resources.HeadingText;

            // This handler only ever sets Enabled to true, so once the page raises the event Next
            // stays enabled for the rest of the workflow.
            form.NextEnabled += delegate(object sender, EventArgs args)
            {
                nextAction.Enabled = true;
            };
           
            AddForm(form);
        }

        /// <summary>
        /// Shown when the user has no USB cable. Its Next button is a FinishAction labelled Next,
        /// so it ends the workflow, and Cancel is disabled.
        /// </summary>
        void InitializeNoUSBCableForm()
        {
            NoUSBCableForm form = new NoUSBCableForm();

            //Back action "?" no please click wizard help link
            INavigateAction receedAction = new LocateAction(typeof(ConnectUSBCableForm));
            receedAction.Text = Resources.Back;
            receedAction.Enabled = true;

            //Next Action ">"
            INavigateAction nextAction = new FinishAction();
            nextAction.Text = Resources.Next;
            nextAction.Enabled = true;

            //Cancel Action
            INavigateAction cancelAction = new CancelAction();
            cancelAction.Text = Resources.Cancel;
            cancelAction.Enabled = false;

            form.NavigateActions.Add(receedAction);
            form.NavigateActions.Add(nextAction);
            form.NavigateActions.Add(cancelAction);
            form.NavigateText = Resources.HeadingText;

            AddForm(form);
        }

        /// <summary>
        /// USB connection guide. Next to GatherInfoForm starts disabled, and the page's dictionary
        /// gives the GatherInfo outcome the same target form.
        /// </summary>
        void InitializeConnectUSBGuideForm()
        {
            ConnectUSBGuideForm form = new ConnectUSBGuideForm();

            //Back action "?" no please click wizard help link
            INavigateAction receedAction = new LocateAction(typeof(ConnectUSBCableForm));
            receedAction.Text = Resources.Back;
            receedAction.Enabled = true;

            //Next Action ">"
            INavigateAction nextAction = new LocateAction(typeof(GatherInfoForm));
            nextAction.Text = Resources.Next;
            nextAction.Enabled = false;

            //Cancel Action
            INavigateAction cancelAction = new CancelAction();
            cancelAction.Text = Resources.Cancel;
            cancelAction.Enabled = true;

            form.NavigateActions.Add(receedAction);
            form.NavigateActions.Add(nextAction);
            form.NavigateActions.Add(cancelAction);
            form.NavigateText = Resources.HeadingText;
            form.NavigateFormsDic.Add(SearchingNavigateType.GatherInfo, typeof(GatherInfoForm));
            AddForm(form);
        }

        /// <summary>
        /// Gathering page with every button disabled. Leaving it depends on the attached
        /// InstallAndCollectInfoAction finishing.
        /// </summary>
        void InitializeGatherInfoForm()
        {
            GatherInfoForm form = new GatherInfoForm();

            //Back action "?" no please click wizard help link
            INavigateAction receedAction = new ReceedAction();
            receedAction.Text = Resources.Back;
            receedAction.Enabled = false;

            //Next Action ">"
            INavigateAction nextAction = new ReceedAction();
            nextAction.Text = Resources.Next;
            nextAction.Enabled = false;

            //Cancel Action
            INavigateAction cancelAction = new CancelAction();
            cancelAction.Text = Resources.Cancel;
            cancelAction.Enabled = false;

            form.NavigateActions.Add(receedAction);
            form.NavigateActions.Add(nextAction);
            form.NavigateActions.Add(cancelAction);
            form.NavigateText = Resources.HeadingText;
            InstallAndCollectInfoAction action = new InstallAndCollectInfoAction();
            form.Action = action;
            // When the action raises DoActionCompleted,
            // installAndCollectInfoAction_DoActionCompleted chooses the next page from the
            // capabilities the action reported.
            action.DoActionCompleted += new EventHandler<DoActionCompletedEventArgs>(installAndCollectInfoAction_DoActionCompleted);
            AddForm(form);
        }

        /// <summary>
        /// Shown when the printer and PC seem to be on different networks. Back is disabled, and
        /// Next re-checks the network state in PrinterPcDiffNetworkNextDelegate.
        /// </summary>
        void InitializePrinterPCDiffNetworkForm()
        {
            PrinterPcDiffNetworkForm form = new PrinterPcDiffNetworkForm();
            //Back action "?" no please click wizard help link
            INavigateAction receedAction = new ReceedAction();
            receedAction.Text = Resources.Back;
            receedAction.Enabled = false;

            //Next Action ">"
            INavigateAction nextAction = new CustomAction(new CustomeActionDelegate(PrinterPcDiffNetworkNextDelegate));
            nextAction.Text = Resources.Next;
            nextAction.Enabled = true;

            //Cancel Action
            INavigateAction cancelAction = new CancelAction();
            cancelAction.Text = Resources.Cancel;
            cancelAction.Enabled = true;

            form.NavigateActions.Add(receedAction);
            form.NavigateActions.Add(nextAction);
            form.NavigateActions.Add(cancelAction);

            form.NavigateText = Resources.HeadingText;
            AddForm(form);
        }

        /// <summary>
        /// Guide for removing the USB printer. Done starts disabled, and the page's
        /// RemovePrinterAction runs the removal.
        /// </summary>
        void InitializeRemoveUSBGuidForm()
        {
            RemoveUSBGuidForm form = new RemoveUSBGuidForm();
            //Back action "?" no please click wizard help link
            INavigateAction receedAction = new ReceedAction();
            receedAction.Text = Resources.Back;
            receedAction.Enabled = false;

            //Next Action ">"
            INavigateAction nextAction = new FinishAction();
            nextAction.Text = Resources.Done;
            nextAction.Enabled = false;



            //Cancel Action
            INavigateAction cancelAction = new CancelAction();
            cancelAction.Text = Resources.Cancel;
            cancelAction.Enabled = true;

            form.NavigateActions.Add(receedAction);
            form.NavigateActions.Add(nextAction);
            form.NavigateActions.Add(cancelAction);

            form.NavigateText = Resources.HeadingText;

            // Unlike the NextEnabled pages, this event carries a flag, so the page can turn Done
            // off again as well as on.
            form.NextEnableHandler += delegate(object sender, BoolFlagEventArgs eventArgs)
            {
                nextAction.Enabled = eventArgs.Flag;
            };

            PNFActions.RemovePrinterAction removeAction = new PNFActions.RemovePrinterAction();
            form.Action = removeAction;
            AddForm(form);
        }

        /// <summary>
        /// Firewall help page. Both Back and Next go through handlers that look at the
        /// troubleshooting state and the firewall choice.
        /// </summary>
        void InitializeWiFiFireWallForm()
        {
            WiFiFirewallForm form = new WiFiFirewallForm();
            //Back action "?" no please click wizard help link
            INavigateAction receedAction = new CustomAction(new CustomeActionDelegate(WiFiFirewallBackDelegate));
            receedAction.Text = Resources.Back;
            receedAction.Enabled = true;

            //Next Action ">"
            INavigateAction nextAction = new CustomAction(new CustomeActionDelegate(WiFiFirewallNextDelegate));
            nextAction.Text = Resources.Next;
            nextAction.Enabled = true;

            //Cancel Action
            INavigateAction cancelAction = new CancelAction();
            cancelAction.Text = Resources.Cancel;
            cancelAction.Enabled = true;

            form.NavigateActions.Add(receedAction);
            form.NavigateActions.Add(nextAction);
            form.NavigateActions.Add(cancelAction);

            form.NavigateText = Resources.HeadingText;

            AddForm(form);
        }

        /// <summary>
        /// Shown when troubleshooting fails. Next starts disabled and is switched on or off by the
        /// page's NextEnableChanged flag.
        /// </summary>
        void InitializeThroubleshootingFailedForm()
        {
            TroubleshootingFailedForm form = new TroubleshootingFailedForm();
            //Back action "?" no please click wizard help link
            INavigateAction receedAction = new ReceedAction();
            receedAction.Text = Resources.Back;
            receedAction.Enabled = false;

            //Next Action ">"
            INavigateAction nextAction = new CustomAction(new CustomeActionDelegate(TroubleshootFailedNextDelegate));
            nextAction.Text = Resources.Next;
            nextAction.Enabled = false;

            //Cancel Action
            INavigateAction cancelAction = new CancelAction();
            cancelAction.Text = Resources.Cancel;
            cancelAction.Enabled = true;

            form.NavigateActions.Add(receedAction);
            form.NavigateActions.Add(nextAction);
            form.NavigateActions.Add(cancelAction);
            form.NavigateText = Resources.HeadingText;
            form.NextEnableChanged += delegate(object sender, BoolFlagEventArgs eventArgs)
            {
                nextAction.Enabled = eventArgs.Flag;
            };
            AddForm(form);
        }

        /// <summary>
        /// Unable-to-complete page. Its only route forward is Next to FailedForm, since Back is
        /// disabled.
        /// </summary>
        void InitializeUnableCompleteForm()
        {
            UnableCompleteForm form = new UnableCompleteForm();
            //Back action "?" no please click wizard help link
            INavigateAction receedAction = new ReceedAction();
            receedAction.Text = Resources.Back;
            receedAction.Enabled = false;

            //Next Action ">"
            INavigateAction nextAction = new LocateAction(typeof(FailedForm));
            nextAction.Text = Resources.Next;
            nextAction.Enabled = true;

            //Cancel Action
            INavigateAction cancelAction = new CancelAction();
            cancelAction.Text = Resources.Cancel;
            cancelAction.Enabled = true;

            form.NavigateActions.Add(receedAction);
            form.NavigateActions.Add(nextAction);
            form.NavigateActions.Add(cancelAction);

            form.NavigateText = Resources.HeadingText;

            AddForm(form);
        }

        /// <summary>
        /// Page for choosing the printer to troubleshoot. Next follows the page's NextEnableHandler
        /// flag and runs ChoosePNFPrinterNextDelegate.
        /// </summary>
        void InitializeChoosePrinterForPNFForm()
        {
            ChoosePrinterForPNFForm form = new ChoosePrinterForPNFForm();
            //Back action "?" no please click wizard help link
            INavigateAction receedAction = new ReceedAction();
            receedAction.Text = Resources.Back;
            receedAction.Enabled = false;

            //Next Action ">"
            INavigateAction nextAction = new CustomAction(new CustomeActionDelegate(ChoosePNFPrinterNextDelegate));
            nextAction.Enabled = false;
            nextAction.Text = Resources.Next;

            //Cancel Action
            INavigateAction cancelAction = new CancelAction();
            cancelAction.Text = Resources.Cancel;
            cancelAction.Enabled = true;

            form.NavigateActions.Add(receedAction);
            form.NavigateActions.Add(nextAction);
            form.NavigateActions.Add(cancelAction);

            form.NavigateText = Resources.HeadingText;
            form.NextEnableHandler += delegate(object sender, BoolFlagEventArgs args)
            {
                nextAction.Enabled = args.Flag;
            };
            AddForm(form);
        }

        /// <summary>
        /// General progress page with every button disabled. Its GeneralSearchAction holds eight
        /// entries mapping search outcomes to forms, and leaving the page depends on that action.
        /// </summary>
        void InitializeGeneralProgressForm()
        {
            GeneralProgressForm form = new GeneralProgressForm();
            //Back action "?" no please click wizard help link
            INavigateAction receedAction = new ReceedAction();
            receedAction.Text = Resources.Back;
            receedAction.Enabled = false;

            //Next Action ">"
            INavigateAction nextAction = new ReceedAction();
            nextAction.Text = Resources.Next;
            nextAction.Enabled = false;

            //Cancel Action
            INavigateAction cancelAction = new CancelAction();
            cancelAction.Text = Resources.Cancel;
            cancelAction.Enabled = false;

            form.NavigateActions.Add(receedAction);
            form.NavigateActions.Add(nextAction);
            form.NavigateActions.Add(cancelAction);

            form.NavigateText = Resources.HeadingText;
            GeneralSearchAction searchAction = new GeneralSearchAction();
            searchAction.NavigateFormsDic.Add(SearchingNavigateType.Firewall, typeof(WiFiFirewallForm));
            searchAction.NavigateFormsDic.Add(SearchingNavigateType.InstallingDriver, typeof(InstallingDriverForm));
            searchAction.NavigateFormsDic.Add(SearchingNavigateType.SelectVelnetoPrinter, typeof(SelectVelnetoPrinterForm));
            searchAction.NavigateFormsDic.Add(SearchingNavigateType.ChoosePrinter4PNF, typeof(ChoosePrinterForPNFForm));
            searchAction.NavigateFormsDic.Add(SearchingNavigateType.TroubleshootingFailed, typeof(TroubleshootingFailedForm));
            searchAction.NavigateFormsDic.Add(SearchingNavigateType.ConnectUSBCabel, typeof(ConnectUSBCableForm));
            searchAction.NavigateFormsDic.Add(SearchingNavigateType.PrinterNotSupportTool, typeof(PrinterNotSupportToolForm));
            searchAction.NavigateFormsDic.Add(SearchingNavigateType.PrinterPcDifferentNetwork, typeof(PrinterPcDiffNetworkForm));
            form.Action = searchAction;
            AddForm(form);
        }

        /// <summary>
        /// Shown when the printer is not supported by the tool. Next starts disabled and is enabled
        /// permanently by the first NextEnabled event.
        /// </summary>
        void InitializePrinterNotSupportToolForm()
        {
            PrinterNotSupportToolForm form = new PrinterNotSupportToolForm();
            //Back action "?" no please click wizard help link
            INavigateAction receedAction = new ReceedAction();
            receedAction.Text = Resources.Back;
            receedAction.Enabled = false;

            //Next Action ">"
            INavigateAction nextAction = new CustomAction(new CustomeActionDelegate(NotSupportToolFormNext));
            nextAction.Text = Resources.Next;
            nextAction.Enabled = false;

            //Cancel Action
            INavigateAction cancelAction = new CancelAction();
            cancelAction.Text = Resources.Cancel;
            cancelAction.Enabled = true;

            form.NavigateActions.Add(receedAction);
            form.NavigateActions.Add(nextAction);
            form.NavigateActions.Add(cancelAction);
            form.NavigateText = Resources.HeadingText;

            form.NextEnabled += delegate(object sender, EventArgs args)
            {
                nextAction.Enabled = true;
            };

            AddForm(form);
        }

        /// <summary>
        /// Shown when the printer has no WiFi support. Next goes directly to InstalledForm.
        /// </summary>
        void InitializePrinterNotSupportWiFiForm()
        {
            PrinterNotSupportWiFiForm form = new PrinterNotSupportWiFiForm();
            //Back action "?" no please click wizard help link
            INavigateAction receedAction = new ReceedAction();
            receedAction.Text = Resources.Back;
            receedAction.Enabled = false;

            //Next Action ">"
            INavigateAction nextAction = new LocateAction(typeof(InstalledForm));
            nextAction.Text = Resources.Next;
            nextAction.Enabled = true;

            //Cancel Action
            INavigateAction cancelAction = new CancelAction();
            cancelAction.Text = Resources.Cancel;
            cancelAction.Enabled = true;

            form.NavigateActions.Add(receedAction);
            form.NavigateActions.Add(nextAction);
            form.NavigateActions.Add(cancelAction);

            form.NavigateText = Resources.HeadingText;

            AddForm(form);
        }

        void ConnectUSBCableNextDelegate()
        {
            //This method handles how to manipulate the workflow when user clicked next button.
            INavigateAction action;

            HasUSBCableParameter parameter = this.Context.GetParameter<HasUSBCableParameter>(0);
            // A missing HasUSBCableParameter counts as having no cable, so the user is sent to
            // NoUSBCableForm.
            if (parameter != null && parameter.HasUSBCable)
            {
                action = new LocateAction(typeof(ConnectUSBGuideForm));
            }
            else
            {
                action = new LocateAction(typeof(NoUSBCableForm));
            }
            action.DoAction(this);
        }

        /// <summary>
        /// Routes from the same-network test. Because IsPrinterPcSameNetwork returns false when the
        /// printer parameter is missing, that case also leads to PrinterPcDiffNetworkForm.
        /// </summary>
        void CheckPcPrinterSameNetworkDelegate()
        {
            //To verify whether the pc and printer is in different subnet. Set the result to spefic property.
            bool isSameNetwork = IsPrinterPcSameNetwork();
            INavigateAction action;
            if (isSameNetwork)
            {
                // On the same network the route is treated as WiFi. The last no-printer page is
                // set to PrinterPcSameNetwork so that later pages reading it know where the flow
                // came from.
                ConnectionTypeParameter parameter = new ConnectionTypeParameter(ConnectinoType.WiFi);
                this.Context.SetParameter(typeof(ConnectionTypeParameter), 0, parameter);

                LastNoPrinterDetectedPageParameter lastPageParam = new LastNoPrinterDetectedPageParameter(LastNoPrinterDetectedPage.PrinterPcSameNetwork);
                this.Context.SetParameter(typeof(LastNoPrinterDetectedPageParameter), 0, lastPageParam);

                action = new LocateAction(typeof(GeneralProgressForm));
            }
            else
            {
                action = new LocateAction(typeof(PrinterPcDiffNetworkForm));
            }

            action.DoAction(this);
        }

        /// <summary>
        /// Returns whether the printer and PC share a network. The printer is named by the
        /// DriverInstance entry of InstalledPrinterParam.
        /// </summary>
        bool IsPrinterPcSameNetwork()
        {
            InstalledPrinterParam param = this.Context.GetParameter(typeof(InstalledPrinterParam), 0) as InstalledPrinterParam;
            // A missing parameter is logged and reported as false rather than thrown, so callers
            // take the different-network route.
            if (param == null)
            {
                LoggerManager.Write("Target printer parameter can not be null", LogLevel.Error, LogCategory.Utility, this);
                return false;
            }
            // The cast with as yields null for a missing entry or a non-string value. An empty
            // name ends in ArgumentNullException.
            string printerName = param.Properties["DriverInstance"] as string;
            if (string.IsNullOrEmpty(printerName))
            {
                throw new ArgumentNullException("printerName", @"can not be null or empty.");
            }
            bool isPrinterPcSameNetwork = PNFUtility.IsPrinterHostConnectSameNetwork(printerName);

            return isPrinterPcSameNetwork;
        }

        /// <summary>
        /// Next from the troubleshooting printer choice. TroubleshootPrinterParameter must be
        /// present, because NeedRemove is read without a null check.
        /// </summary>
        void ChoosePNFPrinterNextDelegate()
        {
            //This method handles how to manipulate the workflow when user clicked next button in choose printer form.
            INavigateAction action;

            TroubleshootPrinterParameter parameter = this.Context.GetParameter<TroubleshootPrinterParameter>(0);
            // When the printer must be removed first, the flow restarts at the USB cable page.
            if (parameter.NeedRemove)
            {
                //This workflow involves this situation:
                //laste page->ChoosePrinterForPNFForm-(remove printer)->RemovingUSBGuid->remove->search-> not connection method-
                //->ConnectUSBCableForm
                action = new LocateAction(typeof(ConnectUSBCableForm));
            }
            else
            {
                // Otherwise the connection type is set to WiFi before gathering information, so
                // handlers that read it later take the network routes.
                ConnectionTypeParameter param = new ConnectionTypeParameter(ConnectinoType.WiFi);
                this.Context.SetParameter(typeof(ConnectionTypeParameter), 0, param);
                action = new LocateAction(typeof(GatherInfoForm));
            }
            Navigate(action);
        }

        /// <summary>
        /// Back from the USB cable page returns to whichever page last led here, as recorded in
        /// LastNoPrinterDetectedPageParameter.
        /// </summary>
        void ConnectUSBCableBack()
        {
            // Without the parameter the page stays Fist. Fist has no case below, so it is logged
            // and Back goes to connection-type choice.
            LastNoPrinterDetectedPage page = LastNoPrinterDetectedPage.Fist;

            // Get page from where this page was accessed
            LastNoPrinterDetectedPageParameter parameter =
                this.Context.GetParameter<LastNoPrinterDetectedPageParameter>(0);
            if (parameter != null)
            {
                page = parameter.LastNoPrinterDetectedPage;
            }

            Type formType = null;
            switch (page)
            {
                case LastNoPrinterDetectedPage.USBPage:
                {
                    // If the last page was USB, can only go back to connect type selection form
                    formType = typeof(ChooseConnectTypeForm);
                    break;
                }
                case LastNoPrinterDetectedPage.FirewallPage:
                {
                    // If the last page was firewall, can only go back to firewall form
                    ConnectionTypeParameter connectionTypeParameter = new ConnectionTypeParameter(ConnectinoType.WiFi);
                    // Going back to the firewall page also sets the connection type back to WiFi,
                    // so handlers that read the connection type later take the WiFi branch.
                    Context.SetParameter(typeof(ConnectionTypeParameter), 0, connectionTypeParameter);

                    formType = typeof(WiFiFirewallForm);
                    break;
                }
                case LastNoPrinterDetectedPage.VPNPage:
                {
                    formType = typeof(VPNForm);
                    break;
                }
                case LastNoPrinterDetectedPage.ChoosePrinter4PNF:
                {
                    formType = typeof(ChoosePrinterForPNFForm);
                    break;
                }
                // An unmapped last page is logged, and Back falls back to connect type selection.
                default:
                {
                    LoggerManager.Write(
                        "The workflow has no defination of the LastPage=" + page + "for back actio of ConnectUSBCableForm.",
                        LogLevel.Error, LogCategory.Application, this);
                    formType = typeof(ChooseConnectTypeForm);
                    break;
                }
            }

            LocateAction action = new LocateAction(formType);
            action.DoAction(this);
        }

        /// <summary>
        /// Back from the firewall page. It first replaces the PNF workflow parameter with one built
        /// from false, the counterpart of the true value stored when information gathering
        /// completes, and then picks the target page.
        /// </summary>
        void WiFiFirewallBackDelegate()
        {
            PNFWorkflowParameter pnfParameter = new PNFWorkflowParameter(false);
            Context.SetParameter(typeof(PNFWorkflowParameter), 0, pnfParameter);
            //This method handles how to manipulate the workflow when user clicked back button.
            TroubleshootPrinterParameter parameter = this.Context.GetParameter<TroubleshootPrinterParameter>(0);
            Type formType = null;
            // If a troubleshooting printer was chosen, Back returns to that choice page. Otherwise
            // the firewall page was reached from a failed search.
            if (parameter != null)
            {

                formType = typeof(ChoosePrinterForPNFForm);
            }
            else
            {
                // User come in FirewallForm from searching failed
                LastNoPrinterDetectedPageParameter lastPageParam = new LastNoPrinterDetectedPageParameter(LastNoPrinterDetectedPage.Fist);
                // The last page is set back to Fist, so a later Back from the USB cable page takes
                // the default route to connection-type choice.
                Context.SetParameter(typeof(LastNoPrinterDetectedPageParameter), 0, lastPageParam);

                formType = typeof(ChooseConnectTypeForm);
            }


            LocateAction action = new LocateAction(formType);
            action.DoAction(this);
        }

        /// <summary>
        /// Next from the not-supported page either keeps troubleshooting through the general
        /// progress page or ends as a USB install on InstalledForm. A missing
        /// TroubleshootContinueParameter takes the second route.
        /// </summary>
        void NotSupportToolFormNext()
        {
            TroubleshootContinueParameter contParam =
                Context.GetParameter<TroubleshootContinueParameter>(0);

            if (contParam != null && contParam.NeedContinueTroubleshoot)
            {

                // Recording PrinterNotSupportTool as the last page lets whatever runs next on the
                // progress page know where the flow came from.
                LastNoPrinterDetectedPageParameter lastPageParam = new LastNoPrinterDetectedPageParameter(LastNoPrinterDetectedPage.PrinterNotSupportTool);
                this.Context.SetParameter(typeof(LastNoPrinterDetectedPageParameter), 0, lastPageParam);

                LocateAction action = new LocateAction(typeof(GeneralProgressForm));
                action.DoAction(this);
            }
            else
            {
                NaviagateToInstalledForm();
            }
        }

        /// <summary>
        /// Runs when information gathering finishes and decides the next page. The checks run in
        /// order: WiFi support, then PNF support, then the live WiFi and network state.
        /// </summary>
        void installAndCollectInfoAction_DoActionCompleted(object sender, DoActionCompletedEventArgs e)
        {
            // The PNF parameter is set before any branch, so every route out of this handler has
            // it in the context.
            PNFWorkflowParameter parameter = new PNFWorkflowParameter(true);
            this.Context.SetParameter(typeof(PNFWorkflowParameter), 0, parameter);

            // PrinterSupportWiFiParameter and, further down, PrinterSupportPNFParameter must
            // already be in the context; both are read without null checks.
            bool wifi = this.Context.GetParameter<PrinterSupportWiFiParameter>(0).SupportWiFi;

            // A printer with neither WiFi nor PNF support reaches only PrinterNotSupportWiFiForm,
            // because the WiFi test comes first and returns early.
            if (!wifi)
            {
                Type formTyep = typeof(PrinterNotSupportWiFiForm);
                LocateAction actionPrinterNotSupportWiFiForm = new LocateAction(formTyep);
                actionPrinterNotSupportWiFiForm.DoAction(this);
                return;
            }
            bool pnf = this.Context.GetParameter<PrinterSupportPNFParameter>(0).SupportPNF;
            if (!pnf)
            {
                Type formTyep = typeof(PrinterNotSupportToolForm);
                LocateAction action_PrinterNotSupportToolForm = new LocateAction(formTyep);
                action_PrinterNotSupportToolForm.DoAction(this);
                return;
            }

            CheckPrinterWiFiConnectionDelegate();
        }

        /// <summary>
        /// Checks whether the PC reports TCP connections and whether the printer is on WiFi, stores
        /// the printer result, and routes on both. Both true goes on to the network comparison;
        /// anything else goes to the different-network page.
        /// </summary>
        void CheckPrinterWiFiConnectionDelegate()
        {
            //Check whether the printer use USb to wifi converter.
            //Check wehether pc in wifi mode.
            InstalledPrinterParam param = this.Context.GetParameter(typeof(InstalledPrinterParam), 0) as InstalledPrinterParam;
            // With no printer parameter the handler only logs and returns, so no navigation
            // happens and the current page stays on screen.
            if (param == null)
            {
                LoggerManager.Write("Target printer parameter can not be null", LogLevel.Error, LogCategory.Utility, this);
                return;
            }

            // Win32.HasTcpConnections is the only test of the PC's state here, and its result is
            // used as the WiFi-mode flag.
            bool IsWiFiMode = Win32.HasTcpConnections();

            string printerName = param.Properties["DriverInstance"] as string;
            bool isPrinterConnectedToWifi = PNFUtility.IsPrinterConnectedToWiFi(printerName);

            // The printer's WiFi state is stored before branching, so it is in the context on both
            // routes.
            PrinterConnectedWiFiParameter wifiParam = new PrinterConnectedWiFiParameter(isPrinterConnectedToWifi);
            this.Context.SetParameter(typeof(PrinterConnectedWiFiParameter), 0, wifiParam);

            if (IsWiFiMode && isPrinterConnectedToWifi)
            {
                CheckPcPrinterSameNetworkDelegate();
            }
            else
            {
                LocateAction action = new LocateAction(typeof(PrinterPcDiffNetworkForm));
                action.DoAction(this);
            }
        }

        /// <summary>
        /// Next from the different-network page re-runs the checks. Every outcome goes to the
        /// general progress page; only the recorded last page, and on success the connection type,
        /// differ.
        /// </summary>
        void PrinterPcDiffNetworkNextDelegate()
        {
            //This method handles how to manipulate the workflow when user clicked next button.
            InstalledPrinterParam param = this.Context.GetParameter(typeof(InstalledPrinterParam), 0) as InstalledPrinterParam;
            if (param == null)
            {
                LoggerManager.Write("Target printer parameter can not be null", LogLevel.Error, LogCategory.Utility, this);
                return;
            }

            string printerName = param.Properties["DriverInstance"] as string;
            bool isPrinterConnectedToWiFi = PNFUtility.IsPrinterConnectedToWiFi(printerName);
            // This call throws when the printer's DriverInstance entry is empty, before any
            // parameter is written.
            bool isSameNetwork = IsPrinterPcSameNetwork();

            PrinterConnectedWiFiParameter wifiParam = new PrinterConnectedWiFiParameter(isPrinterConnectedToWiFi);
            this.Context.SetParameter(typeof(PrinterConnectedWiFiParameter), 0, wifiParam);

            bool IsWiFiMode = Win32.HasTcpConnections();
            // All three checks must pass. For example, with TCP connections, a printer on WiFi but
            // a different network, the else branch records PritnerPcDiffNetwork and leaves the
            // connection type unchanged.
            if (IsWiFiMode && isPrinterConnectedToWiFi && isSameNetwork)
            {
                ConnectionTypeParameter connectionTypeParameter = new ConnectionTypeParameter(ConnectinoType.WiFi);
                this.Context.SetParameter(typeof(ConnectionTypeParameter), 0, connectionTypeParameter);

                LastNoPrinterDetectedPageParameter lastPageParam = new LastNoPrinterDetectedPageParameter(LastNoPrinterDetectedPage.PrinterPcSameNetwork);
                this.Context.SetParameter(typeof(LastNoPrinterDetectedPageParameter), 0, lastPageParam);


            }
            else
            {
                LastNoPrinterDetectedPageParameter lastPageParam = new LastNoPrinterDetectedPageParameter(LastNoPrinterDetectedPage.PritnerPcDiffNetwork);
                this.Context.SetParameter(typeof(LastNoPrinterDetectedPageParameter), 0, lastPageParam);

            }

            LocateAction locateAction = new LocateAction(typeof(GeneralProgressForm));


            locateAction.DoAction(this);
        }

        /// <summary>
        /// Next from the troubleshooting-failed page: continuing re-checks the printer's WiFi
        /// state, while a missing or false parameter ends as a USB install.
        /// </summary>
        void TroubleshootFailedNextDelegate()
        {
            //This method handles how to manipulate the workflow when user clicked next button.
            TroubleshootContinueParameter parameter = this.Context.GetParameter<TroubleshootContinueParameter>(0);

            if (parameter != null && parameter.NeedContinueTroubleshoot)
            {
                //check whether the printer is connect to internet.
                CheckPrinterWiFiConnectionDelegate();
            }
            else
            {
                NaviagateToInstalledForm();
            }
        }

        /// <summary>
        /// Ends troubleshooting as a USB install: the connection type becomes USB and a device is
        /// built from the troubleshooting model and serial number for the success page, when a
        /// troubleshooting printer was chosen.
        /// </summary>
        void NaviagateToInstalledForm()
        {
            ConnectionTypeParameter parameter = new ConnectionTypeParameter(ConnectinoType.USB);
            this.Context.SetParameter(typeof(ConnectionTypeParameter), 0, parameter);

            TroubleshootPrinterParameter trblParam = Context.GetParameter<TroubleshootPrinterParameter>(0);
            // Without a troubleshooting printer, no device is written, and any
            // InstallingDeviceParameter already in the context stays as it is for InstalledForm.
            if (trblParam != null)
            {
                USBDiscoveryManager.Device device = new USBDiscoveryManager.Device();
                device.Model = trblParam.ModelName;
                device.SerialNumber = trblParam.SerialNum;
                InstallingDeviceParameter printerParam = new InstallingDeviceParameter(device);
                this.Context.SetParameter(typeof(InstallingDeviceParameter), 0, printerParam);
            }

            LocateAction action = new LocateAction(typeof(InstalledForm));

            action.DoAction(this);
        }

        /// <summary>
        /// Next from the firewall page. It may add the setup utility to the Windows Firewall and
        /// then always returns to the search page.
        /// </summary>
        void WiFiFirewallNextDelegate()
        {
            //This method handles how to manipulate the workflow when user clicked next button.
            CheckFirewallParameter parameter = this.Context.GetParameter<CheckFirewallParameter>(0);

            // The firewall change is made only when the page set CheckFirewallParameter with
            // NeedChecking; a missing parameter skips it.
            if (parameter != null && parameter.NeedChecking)
            {
                PNFUtility.AllowSetupUtilityThroughWinFirewall();
            }

            LocateAction action = new LocateAction(typeof(SearchingForm));
            action.DoAction(this);
        }

        #endregion

        #region Veriet Printer

        /// <summary>
        /// Page that receives this workflow. Next goes to InstalledForm, and the page's
        /// CloseVEPForm event also goes there through the handler below.
        /// </summary>
        void InitializeVEPForm()
        {
            VEPForm form = new VEPForm(this);

            //Back action "?" no please click wizard help link
            INavigateAction receedAction = new ReceedAction();
            receedAction.Text = Resources.Back;
            receedAction.Enabled = false;

            //Next Action ">"
            INavigateAction nextAction = new LocateAction(typeof(InstalledForm));
            nextAction.Text = Resources.Next;
            nextAction.Enabled = true;

            //Cancel Action
            INavigateAction cancelAction = new CancelAction();
            cancelAction.Text = Resources.Cancel;
            cancelAction.Enabled = true;

            form.NavigateActions.Add(receedAction);
            form.NavigateActions.Add(nextAction);
            form.NavigateActions.Add(cancelAction);
            form.NavigateText = Resources.HeadingText;
            form.CloseVEPForm += CloseVEPForm;
            AddForm(form);
        }

        /// <summary>
        /// Processing page with only Cancel enabled. Its VEPProcessingAction maps the VEP outcome
        /// to VEPForm and PrinterInstalled to InstalledForm.
        /// </summary>
        void InstallVEPProcessingForm()
        {
            VEPProcessingForm vepProcessingType = new VEPProcessingForm();
            //Back action "?" no please click wizard help link
            INavigateAction receedAction = new ReceedAction();
            receedAction.Text = Resources.Back;
            receedAction.Enabled = false;

            //Next Action ">"
            INavigateAction nextAction = new ProceedAction();
            nextAction.Text = Resources.Next;
            nextAction.Enabled = false;

            //Cancel Action
            INavigateAction cancelAction = new CancelAction();
            cancelAction.Text = Resources.Cancel;
            cancelAction.Enabled = true;

            vepProcessingType.NavigateActions.Add(receedAction);
            vepProcessingType.NavigateActions.Add(nextAction);
            vepProcessingType.NavigateActions.Add(cancelAction);

            vepProcessingType.NavigateText = Resources.HeadingText;
            VEPProcessingAction vepAction = new VEPProcessingAction();
            vepAction.NavigateFormsDic.Add(SearchingNavigateType.VEP, typeof(VEPForm));
            vepAction.NavigateFormsDic.Add(SearchingNavigateType.PrinterInstalled, typeof(InstalledForm));
            vepProcessingType.Action = vepAction;
            AddForm(vepProcessingType);
        }

        /// <summary>
        /// Handles the close event of VEPForm by moving to InstalledForm, the same target as that
        /// page's Next button.
        /// </summary>
        private void CloseVEPForm(object sender, EventArgs args)
        {
            LocateAction action = new LocateAction(typeof(InstalledForm));

            action.DoAction(this);
        }

        /// <summary>
        /// Page shown when no legacy driver is found. Back returns to the selection page the user
        /// came from, and Next runs the registry-configured installer through
        /// InstallLegacyDriverNextHandler.
        /// </summary>
        void InstallNoLegacyDriverForm()
        {
            NoLegacyDriverDetectedForm noLegacyDriverDetectedForm = new NoLegacyDriverDetectedForm();

            //Back action "?" no please click wizard help link
            INavigateAction receedAction = new CustomAction(new CustomeActionDelegate(InstallLegacyDriverBackHandler));
            receedAction.Text = Resources.Back;
            receedAction.Enabled = true;

            //Next Action ">"
            INavigateAction nextAction = new CustomAction(new CustomeActionDelegate(InstallLegacyDriverNextHandler));
            nextAction.Text = Resources.Next;
            nextAction.Enabled = true;

            //Cancel Action
            INavigateAction cancelAction = new CancelAction();
            cancelAction.Text = Resources.Cancel;
            cancelAction.Enabled = true;

            noLegacyDriverDetectedForm.NavigateActions.Add(receedAction);
            noLegacyDriverDetectedForm.NavigateActions.Add(nextAction);
            noLegacyDriverDetectedForm.NavigateActions.Add(cancelAction);

            noLegacyDriverDetectedForm.NavigateText = Resources.HeadingText;
            
            AddForm(noLegacyDriverDetectedForm);
        }

        #endregion
    }
}
