/*
 * Builds a step-by-step wizard on top of AbstractWorkflow for installing a printer driver and for
 * troubleshooting a printer that was not found. The constructor registers each page with AddForm,
 * and gives each one Back, Next and Cancel actions in that order. Some actions jump straight to a
 * page by type, and some call a handler in this class. Start chooses the entry page and resets the
 * persisted troubleshooting counters. The handlers read parameters from the shared Context that
 * pages, background actions or earlier handlers stored, write new ones (connection type, last
 * no-printer page, the PNF flag), and then call LocateAction for the next page. Start must run
 * before any driver check, because it sets the legacy-driver flag.
 */
using System;
using System.Windows.Forms;
using System.ServiceProcess;
using SPPrinterSDKLib;

using Inkjet.Windows;
using Inkjet.Core;
using Inkjet.Windows.Action;
using Inkjet.Configuration;
using Inkjet.Localization;
using Inkjet.Hardware;
using Inkjet.Diagnostics.Logging;

using NetworkPrinterDiscovery.Properties;
using NetworkPrinterDiscovery.Workflow;
using NetworkPrinterDiscovery.PNFActions;
using NetworkPrinterDiscovery.PNFForms;
using NetworkPrinterDiscovery.PNFForms.KBIPNFForms;
using NetworkPrinterDiscovery.Utility;


namespace NetworkPrinterDiscovery
{
    public class EVRERAInstallWorkflow : AbstractWorkflow
    {
        /// <summary>
        /// Set only in Start, from the "is legacy driver installed" entry of the installed-printer
        /// properties. It keeps its default of false when that parameter or its property bag is
        /// missing. CheckTheDriverOfPrinterHandler reads it to decide whether a legacy model may go
        /// on to connection type or driver installation, or must stop at the no-driver page.
        /// </summary>
        private bool isLegacyDriverInstalled;

        /// <summary>
        /// Registers every page before Start runs. Start and CheckTheDriverOfPrinterHandler cast
        /// CurrentFormName values to indices into NavigatableForms and into CurrentFormIndex, so
        /// this order of registration has to stay in step with that enum. Moving a call can make
        /// those indices point at a different page. The calls from InitializeConnectUSBCableForm on
        /// set up the troubleshooting pages, which the search and progress actions reach through
        /// their outcome maps.
        /// </summary>
        public EVRERAInstallWorkflow()
        {
            this.InstallAllInstalledPrintersForm();
            this.InstallAlreadyInstalledForm();
            this.InstallChoosePrinterModelForm();
            this.InstallConnectionTypeForm();
            this.InstallSearchForm();
            this.InstallInstallingDriverForm();
            this.InstallInstalledForm();
            this.InstallNoUSBConnectionDetectedForm();
            this.InstallNoNetworkConnectionDetectedForm();
            this.InstallVPNForm();
            this.InitializeConnectUSBCableForm();
            this.InitializeNoUSBCableForm();
            this.InitializeConnectUSBGuideForm();
            this.InitializeGatherInfoForm();
            this.InitializePrinterPCDiffNetworkForm();
            this.InitializeRemoveUSBGuidForm();
            this.InitializeWiFiFireWallForm();
            this.InitializeThroubleshootingFailedForm();
            this.InitializeUnableCompleteForm();
            this.InitializeChoosePrinterForPNFForm();
            this.InitializeGeneralProgressForm();
            this.InitializePrinterNotSupportToolForm();
            this.InitializePrinterNotSupportWiFiForm();
            this.InitializeUnableCompleteForm();
            this.InstallSelectVelnetoPrinterForm();
            this.InstallFailedForm();
            this.InstallNoDriverDetected();
        }

        /// <summary>
        /// Picks the first page, resets the troubleshooting counters, then hands off to the base
        /// workflow. The legacy-driver flag is taken from the properties the workflow is handed;
        /// a legacy model without that driver is led to the no-driver page.
        /// </summary>
        public override bool Start()
        {
            // check installed legacy driver
            InstalledPrinterParam installedPrinter = Context.GetParameter<InstalledPrinterParam>(Workflow.Parameters.InstalledPrinter);
            // Both the parameter and its property bag are checked before use. If either is absent,
            // the flag is left unchanged and only an error is logged. The driver check later
            // treats that as "no legacy driver installed".
            if (installedPrinter != null && installedPrinter.Properties != null)
            {
                // The property value is unboxed directly to bool. The entry under this key must
                // therefore hold a boolean, not a string or a nullable value.
                isLegacyDriverInstalled = (bool)installedPrinter.Properties[DiscoveryUtility.ISLEGACYDRVIVERINSTALLED];
                if (!isLegacyDriverInstalled)
                {
                    LoggerManager.Default.WriteLog("There is no legacy driver!",LogType.Debug, LogCategory.Desktop, this);
                }
                else
                {
                    LoggerManager.Default.WriteLog("Legacy driver has been installed!", LogType.Debug, LogCategory.Desktop, this);
                }
            }
            else
            {
                LoggerManager.Default.WriteLog("Can not get the model name.", LogType.Error, LogCategory.Desktop, this);
            }

            // A Velneto printer that is already installed decides the entry page. Those users
            // start on the list of installed printers, and everyone else starts at model
            // selection.
            bool isVelnetoPrinterInstalled = DiscoveryUtility.HasInstalledVelnetoPrinter();
            if (isVelnetoPrinterInstalled)
            {
                // The installed-printer list becomes page one. Back on model selection is switched
                // on so that users who continue from that list to model selection can return to
                // it.
                CurrentFormIndex = (int)CurrentFormName.AllInstalledPrintersForm; 
                NavigatableForms[(int)CurrentFormName.ChoosePrinterModelForm].NavigateActions[(int)NavigateActionEnum.Back].Enabled = true;
            }
            else
            {
                // Model selection becomes page one, so its Back is switched off. The only page it
                // could lead back to is the installed-printer list, which these users never saw.
                CurrentFormIndex = (int)CurrentFormName.ChoosePrinterModelForm;
                NavigatableForms[(int)CurrentFormName.ChoosePrinterModelForm].NavigateActions[(int)NavigateActionEnum.Back].Enabled = false;
            }

            //  reset hardware troubleshooting record
            Properties.Settings.Default.PNFFailedCount = 0;
            Properties.Settings.Default.NotSupportToolFailedCount = 0;
            Properties.Settings.Default.NoEthernetPrinterCound = 0;
            Properties.Settings.Default.Save();

            // The entry page and the counters are set before the hand-off, so the base workflow
            // begins on the page chosen above. Its result is returned unchanged.
            return base.Start();
        }

        /// <summary>
        /// Asks the user to confirm before the wizard is cancelled. While troubleshooting is
        /// active, the dedicated troubleshooting warning is shown; otherwise the generic confirm
        /// dialog is shown. Both dialogs use the window that hosts the current page as their owner.
        /// </summary>
        public override bool Cancel()
        {
            // The PNF flag is set to true when the gather-info action completes and back to false
            // by the firewall page's Back handler. If the parameter was never stored, it is null,
            // and the generic confirm path is taken.
            PNFWorkflowParameter pnfPara = Context.GetParameter<PNFWorkflowParameter>(Workflow.Parameters.PNFWorkflow);

            if (pnfPara != null && pnfPara.IsTroubleshooting)
            {
                DialogResult result = PNFForms.KBIPNFForms.TORTAZACancelPNFWarningForm.ShowDlg(CurrentForm.Form.Parent as Form);

                // The && short-circuits, so base.Cancel runs only after the user presses OK. Any
                // other dialog result returns false, and the wizard stays on the current page.
                return result == DialogResult.OK && base.Cancel();
            }
            else
            {
                DialogResult result = TORTAZAConfirmDlg.ShowDlg(CurrentForm.Form.Parent as Form);

                return result == DialogResult.OK && base.Cancel();
            }
        }

        #region Install TORTAZAAllInstalledPrintersForm
        /// <summary>
        /// Sets up the list of already installed printers. Back starts disabled because this page
        /// can be the first one. Next calls AllInstalledPrintersHandler, which picks the next page
        /// from what the list reports.
        /// </summary>
        private void InstallAllInstalledPrintersForm()
        {
            TORTAZAAllInstalledPrintersForm form = new TORTAZAAllInstalledPrintersForm(this);

            INavigateAction back = new ReceedAction();
            back.Text = Resources.Back;
            back.Enabled = false;

            INavigateAction next = new CustomAction(new CustomeActionDelegate(this.AllInstalledPrintersHandler));
            next.Text = Resources.Next;
            next.Enabled = true;

            INavigateAction cancel = new CancelAction();
            cancel.Text = Resources.Cancel;
            cancel.Enabled = true;

            // Actions are added as back, next, cancel. Start reaches Back on another page through
            // NavigateActionEnum.Back as an index, so every page here keeps this order.
            form.NavigateActions.Add(back);
            form.NavigateActions.Add(next);
            form.NavigateActions.Add(cancel);

            form.NavigateText = Resources.C4UKBIHeadingText;

            this.AddForm(form);
        }

        /// <summary>
        /// Chooses between the already-installed page and model selection, based on whether the
        /// list reported an installed printer.
        /// </summary>
        private void AllInstalledPrintersHandler()
        {
            Type toFormType = null;

            // The result is used without a null check. The list page must store its
            // AllInstalledPrinters parameter before Next can be pressed.
            AllInstalledPrintersParameter paraPreviousForm = Context.GetParameter<AllInstalledPrintersParameter>(Workflow.Parameters.AllInstalledPrinters);
            bool hasInstalledPrinter = paraPreviousForm.HasInstalled;

            if (hasInstalledPrinter)
            {
                // Navigate to "Already Installed Form"
                toFormType = typeof(AlreadyInstalledForm);
            }
            else
            {
                // Navigate to "Choose Printer Model Form"
                toFormType = typeof(TORTAZAChoosePrinterModelForm);
            }

            LocateAction locateToForm = new LocateAction(toFormType);
            Navigate(locateToForm);
        }
        #endregion

        #region Install AlreadyInstalledForm
        /// <summary>
        /// Sets up the page shown when the printer is already installed. Back jumps by type to the
        /// installed-printer list. Next is a FinishAction, so pressing it ends the wizard even
        /// though its label reads Next.
        /// </summary>
        private void InstallAlreadyInstalledForm()
        {
            AlreadyInstalledForm alreadyInstalledForm = new AlreadyInstalledForm();

            INavigateAction backAction = new LocateAction(typeof(TORTAZAAllInstalledPrintersForm));
            backAction.Text = Resources.Back;
            backAction.Enabled = true;

            INavigateAction finishAction = new FinishAction();
            finishAction.Text = Resources.Next;
            finishAction.Enabled = true;

            INavigateAction cancelAction = new CancelAction();
            cancelAction.Text = Resources.Cancel;
            cancelAction.Enabled = true;

            alreadyInstalledForm.NavigateActions.Add(backAction);
            alreadyInstalledForm.NavigateActions.Add(finishAction);
            alreadyInstalledForm.NavigateActions.Add(cancelAction);

            alreadyInstalledForm.NavigateText = Resources.C4UKBIHeadingText;

            this.AddForm(alreadyInstalledForm);
        }
        #endregion

        #region Install ChoosePrinterForm
        /// <summary>
        /// Sets up model selection. Back jumps by type to the installed-printer list, and Start
        /// switches it on or off depending on the entry page. Next starts disabled, and no handler
        /// in this class enables it. Once it is enabled, it runs the shared driver check, which
        /// reads the chosen model from the SelectPrinterModel parameter.
        /// </summary>
        private void InstallChoosePrinterModelForm()
        {
            TORTAZAChoosePrinterModelForm choosePrinterForm = new TORTAZAChoosePrinterModelForm();

            INavigateAction back = new LocateAction(typeof(TORTAZAAllInstalledPrintersForm));
            back.Text = Resources.Back;
            back.Enabled = false;

            INavigateAction next = new CustomAction(new CustomeActionDelegate(this.CheckTheDriverOfPrinterHandler));
            next.Text = Resources.Next;
            next.Enabled = false;

            INavigateAction cancel = new CancelAction();
            cancel.Text = Resources.Cancel;
            cancel.Enabled = true;

            choosePrinterForm.NavigateActions.Add(back);
            choosePrinterForm.NavigateActions.Add(next);
            choosePrinterForm.NavigateActions.Add(cancel);

            choosePrinterForm.NavigateText = Resources.C4UKBIHeadingText;

            this.AddForm(choosePrinterForm);
        }
        #endregion

        #region Install ConnectionTypeForm
        /// <summary>
        /// Sets up the connection-type choice using the generic ReceedAction and ProceedAction
        /// steps, not jumps by type. Other handlers in this class return here by type as a
        /// fallback.
        /// </summary>
        private void InstallConnectionTypeForm()
        {
            TORTAZAChooseConnectTypeForm connectionForm = new TORTAZAChooseConnectTypeForm();

            INavigateAction back = new ReceedAction();
            back.Text = Resources.Back;
            back.Enabled = true;

            INavigateAction next = new ProceedAction();
            next.Text = Resources.Next;
            next.Enabled = true;

            INavigateAction cancel = new CancelAction();
            cancel.Text = Resources.Cancel;
            cancel.Enabled = true;

            connectionForm.NavigateActions.Add(back);
            connectionForm.NavigateActions.Add(next);
            connectionForm.NavigateActions.Add(cancel);

            connectionForm.NavigateText = Resources.C4UKBIHeadingText;

            this.AddForm(connectionForm);
        }
        #endregion

        #region Install SearchForm
        /// <summary>
        /// Sets up the search page. Back and Next are disabled, so the user can only cancel while
        /// the search runs. The attached SearchingAction decides where to go from its outcome map.
        /// </summary>
        private void InstallSearchForm()
        {
            TORTAZASearchingForm searchForm = new TORTAZASearchingForm();

            INavigateAction back = new ReceedAction();
            back.Text = Resources.Back;
            back.Enabled = false;

            INavigateAction next = new ProceedAction();
            next.Text = Resources.Next;
            next.Enabled = false;

            INavigateAction cancel = new CancelAction();
            cancel.Text = Resources.Cancel;
            cancel.Enabled = true;

            searchForm.NavigateActions.Add(back);
            searchForm.NavigateActions.Add(next);
            searchForm.NavigateActions.Add(cancel);

            searchForm.NavigateText = Resources.C4UKBIHeadingText;

            // Setup the action for search page. Once the it has been finished, then navigate to corresponding page
            SearchingAction action = new SearchingAction();
            // Each entry maps a search outcome to the page type shown for it. An outcome with no
            // entry here has no page to go to from this search.
            action.NavigateFormsDic.Add(SearchingNavigateType.InstallingDriver, typeof(TORTAZAInstallingDriverForm));
            action.NavigateFormsDic.Add(SearchingNavigateType.SelectVelnetoPrinter, typeof(TORTAZASelectVelnetoPrinterForm));
            action.NavigateFormsDic.Add(SearchingNavigateType.Firewall, typeof(PNFForms.KBIPNFForms.TORTAZAWiFiFirewallForm));
            action.NavigateFormsDic.Add(SearchingNavigateType.ChoosePrinter4PNF, typeof(PNFForms.KBIPNFForms.TORTAZAChoosePrinterForPNFForm));
            action.NavigateFormsDic.Add(SearchingNavigateType.TroubleshootingFailed, typeof(PNFForms.KBIPNFForms.TORTAZATroubleshootingFailedForm));
            action.NavigateFormsDic.Add(SearchingNavigateType.NoNetworkConnectionDetected, typeof(TORTAZANoNetworkConnectionDetectedForm));
            action.NavigateFormsDic.Add(SearchingNavigateType.GeneralProgress, typeof(TORTAZAGeneralProgressForm));

            searchForm.Action = action;

            this.AddForm(searchForm);
        }
        #endregion

        #region Install InstallingDriverForm
        /// <summary>
        /// All three actions, Cancel included, start disabled while the driver installs. None of
        /// them is enabled in this class, so leaving this page depends on the page itself.
        /// </summary>
        private void InstallInstallingDriverForm()
        {
            TORTAZAInstallingDriverForm installingDriverForm = new TORTAZAInstallingDriverForm();

            INavigateAction back = new ReceedAction();
            back.Text = Resources.Back;
            back.Enabled = false;

            INavigateAction next = new ProceedAction();
            next.Text = Resources.Next;
            next.Enabled = false;

            INavigateAction cancel = new CancelAction();
            cancel.Text = Resources.Cancel;
            cancel.Enabled = false;

            installingDriverForm.NavigateActions.Add(back);
            installingDriverForm.NavigateActions.Add(next);
            installingDriverForm.NavigateActions.Add(cancel);

            installingDriverForm.NavigateText = Resources.C4UKBIHeadingText;

            this.AddForm(installingDriverForm);
        }
        #endregion

        #region Install InstalledForm
        /// <summary>
        /// Sets up the success page. Only Next, a FinishAction, is enabled, so the user can neither
        /// go back nor cancel once installation has finished.
        /// </summary>
        private void InstallInstalledForm()
        {
            InstalledForm installedForm = new InstalledForm();

            INavigateAction back = new ReceedAction();
            back.Text = Resources.Back;
            back.Enabled = false;

            INavigateAction next = new FinishAction();
            next.Text = Resources.Next;
            next.Enabled = true;

            INavigateAction cancel = new CancelAction();
            cancel.Text = Resources.Cancel;
            cancel.Enabled = false;

            installedForm.NavigateActions.Add(back);
            installedForm.NavigateActions.Add(next);
            installedForm.NavigateActions.Add(cancel);

            installedForm.NavigateText = Resources.C4UKBIHeadingText;

            this.AddForm(installedForm);
        }
        #endregion
        #region Install TORTAZASelectVelnetoPrinterForm
        /// <summary>
        /// Sets up the page for picking a found printer. Back jumps to connection type. Next runs
        /// the shared driver check; because the current page is not model selection, that check
        /// takes the model from the InstallingDevice parameter and leads to driver installation, or
        /// to the no-driver page for a legacy model without its driver.
        /// </summary>
        private void InstallSelectVelnetoPrinterForm()
        {
            TORTAZASelectVelnetoPrinterForm tortaZaConnectionForm = new TORTAZASelectVelnetoPrinterForm();

            INavigateAction back = new LocateAction(typeof(TORTAZAChooseConnectTypeForm));
            back.Text = Resources.Back;
            back.Enabled = true;

            INavigateAction next = new CustomAction(new CustomeActionDelegate(this.CheckTheDriverOfPrinterHandler));
            next.Text = Resources.Next;
            next.Enabled = false;

            INavigateAction cancel = new CancelAction();
            cancel.Text = Resources.Cancel;
            cancel.Enabled = true;

            tortaZaConnectionForm.NavigateActions.Add(back);
            tortaZaConnectionForm.NavigateActions.Add(next);
            tortaZaConnectionForm.NavigateActions.Add(cancel);

            tortaZaConnectionForm.NavigateText = Resources.C4UKBIHeadingText;

            this.AddForm(tortaZaConnectionForm);
        }
        #endregion

        #region Install NoUSBConnectionDetectedForm
        /// <summary>
        /// Sets up the page shown when no USB device is found. Next returns by type to the search
        /// page for another attempt. The map entry lets the page go straight to driver
        /// installation.
        /// </summary>
        private void InstallNoUSBConnectionDetectedForm()
        {
            NoUSBConnectionDetectedForm nouSBConnectionForm = new NoUSBConnectionDetectedForm();

            INavigateAction back = new LocateAction(typeof(TORTAZAChooseConnectTypeForm));
            back.Text = Resources.Back;
            back.Enabled = true;

            INavigateAction next = new LocateAction(typeof(TORTAZASearchingForm));
            next.Text = Resources.Next;
            next.Enabled = true;

            INavigateAction cancel = new CancelAction();
            cancel.Text = Resources.Cancel;
            cancel.Enabled = true;

            nouSBConnectionForm.NavigateActions.Add(back);
            nouSBConnectionForm.NavigateActions.Add(next);
            nouSBConnectionForm.NavigateActions.Add(cancel);

            nouSBConnectionForm.NavigateText = Resources.C4UKBIHeadingText;

            nouSBConnectionForm.NavigateFormsDic.Add(SearchingNavigateType.InstallingDriver, typeof(TORTAZAInstallingDriverForm));

            this.AddForm(nouSBConnectionForm);
        }
        #endregion

        #region Install NoNetworkConnectionDetectedForm
        /// <summary>
        /// Sets up the page shown when no network printer is found. Back returns to connection type
        /// and Next re-runs the search. The map gives the page two more targets: the general
        /// progress page and the search page.
        /// </summary>
        private void InstallNoNetworkConnectionDetectedForm()
        {
            TORTAZANoNetworkConnectionDetectedForm noNetworkConnectForm = new TORTAZANoNetworkConnectionDetectedForm();

            INavigateAction back = new LocateAction(typeof(TORTAZAChooseConnectTypeForm));
            back.Text = Resources.Back;
            back.Enabled = true;

            INavigateAction next = new LocateAction(typeof(TORTAZASearchingForm));
            next.Text = Resources.Next;
            next.Enabled = true; ;

            INavigateAction cancel = new CancelAction();
            cancel.Text = Resources.Cancel;
            cancel.Enabled = true;

            noNetworkConnectForm.NavigateActions.Add(back);
            noNetworkConnectForm.NavigateActions.Add(next);
            noNetworkConnectForm.NavigateActions.Add(cancel);

            noNetworkConnectForm.NavigateText = Resources.C4UKBIHeadingText;

            noNetworkConnectForm.NavigateFormsDic.Add(SearchingNavigateType.GeneralProgress, typeof(TORTAZAGeneralProgressForm));
            noNetworkConnectForm.NavigateFormsDic.Add(SearchingNavigateType.SearchingPrinter, typeof(TORTAZASearchingForm));

            this.AddForm(noNetworkConnectForm);
        }
        #endregion

        #region Install VPNForm
        /// <summary>
        /// Sets up the VPN notice. Back returns by type to the troubleshooting firewall page, and
        /// Next re-runs the search.
        /// </summary>
        private void InstallVPNForm()
        {
            VPNForm vpnForm = new VPNForm();

            INavigateAction back = new LocateAction(typeof(PNFForms.KBIPNFForms.TORTAZAWiFiFirewallForm));
            back.Text = Resources.Back;
            back.Enabled = true;

            INavigateAction next = new LocateAction(typeof(TORTAZASearchingForm));
            next.Text = Resources.Next;
            next.Enabled = true; ;

            INavigateAction cancel = new CancelAction();
            cancel.Text = Resources.Cancel;
            cancel.Enabled = true;

            vpnForm.NavigateActions.Add(back);
            vpnForm.NavigateActions.Add(next);
            vpnForm.NavigateActions.Add(cancel);

            vpnForm.NavigateText = Resources.C4UKBIHeadingText;

            vpnForm.NavigateFormsDic.Add(SearchingNavigateType.SearchingPrinter, typeof(TORTAZASearchingForm));
            
            this.AddForm(vpnForm);
        }
        #endregion

        #region Install FailedForm
        /// <summary>
        /// Sets up the failure page. Like the success page, it allows only Finish; Back and Cancel
        /// are disabled.
        /// </summary>
        private void InstallFailedForm()
        {
            FailedForm failedForm = new FailedForm();

            INavigateAction back = new ReceedAction();
            back.Text = Resources.Back;
            back.Enabled = false;

            INavigateAction next = new FinishAction();
            next.Text = Resources.Next;
            next.Enabled = true;

            INavigateAction cancel = new CancelAction();
            cancel.Text = Resources.Cancel;
            cancel.Enabled = false;

            failedForm.NavigateActions.Add(back);
            failedForm.NavigateActions.Add(next);
            failedForm.NavigateActions.Add(cancel);

            failedForm.NavigateText = Resources.C4UKBIHeadingText;

            this.AddForm(failedForm);
        }
        #endregion


        /// <summary>
        /// Chooses a Back target from the stored connection type. USB leads to the no-USB page.
        /// Otherwise, the VPN page is chosen when a VPN was detected, and PNFForms.WiFiFirewallForm
        /// when it was not.
        /// </summary>
        private void NoNetworkFinalPageBackHandler()
        {
            ConnectionTypeParameter paraCurrForm = Context.GetParameter<ConnectionTypeParameter>(Workflow.Parameters.ConnectionForm);
            // The connection-type parameter is used without a null check, so it must have been
            // stored before this runs.
            ConnectinoType connType = paraCurrForm.ConnType;

            Type targetFormType;

            if (connType == ConnectinoType.USB)
            {
                targetFormType = typeof(NoUSBConnectionDetectedForm);
            }
            else
            {
                VPNDetectedParameter voltronVPNPara = Context.GetParameter<VPNDetectedParameter>(Workflow.Parameters.VoltronVPN);
                // A missing VPN parameter counts as no VPN, which selects the firewall page.
                bool isVPN = voltronVPNPara != null && voltronVPNPara.IsVPN;

                targetFormType = isVPN ? typeof(VPNForm) :
                    typeof(PNFForms.WiFiFirewallForm);
            }

            LocateAction locateTargetForm = new LocateAction(targetFormType);
            this.Navigate(locateTargetForm);
        }
        #region Install PNFWorkFlow
        /// <summary>
        /// Sets up the page asking the user to connect a USB cable. Back runs ConnectUSBCableBack,
        /// which chooses its target from the last recorded no-printer page. Next runs
        /// ConnectUSBCableNextDelegate.
        /// </summary>
        private void InitializeConnectUSBCableForm()
        {
            TORTAZAConnectUSBCableForm connectUSBCableForm = new TORTAZAConnectUSBCableForm();

            INavigateAction back = new CustomAction(new CustomeActionDelegate(this.ConnectUSBCableBack));
            back.Text = Resources.Back;
            back.Enabled = true;

            INavigateAction nextAction = new CustomAction(new CustomeActionDelegate(this.ConnectUSBCableNextDelegate));
            nextAction.Text = Resources.Next;
            nextAction.Enabled = false;

            INavigateAction cancelAction = new CancelAction();
            cancelAction.Text = Resources.Cancel;
            cancelAction.Enabled = true;

            connectUSBCableForm.NavigateActions.Add(back);
            connectUSBCableForm.NavigateActions.Add(nextAction);
            connectUSBCableForm.NavigateActions.Add(cancelAction);

            connectUSBCableForm.NavigateText = Resources.C4UKBIHeadingText;

            // The lambda captures this particular nextAction, so the page's NextEnabled event
            // enables the Next button on this page. Nothing here disables it again afterwards.
            connectUSBCableForm.NextEnabled += (object sender, EventArgs e) => { nextAction.Enabled = true; };

            this.AddForm(connectUSBCableForm);
        }

        /// <summary>
        /// Sets up the page for users without a USB cable. Back returns to the cable page. Next
        /// finishes the wizard, and Cancel is disabled.
        /// </summary>
        private void InitializeNoUSBCableForm()
        {
            NoUSBCableForm noUSBCableForm = new NoUSBCableForm();

            INavigateAction back = new LocateAction(typeof(TORTAZAConnectUSBCableForm));
            back.Text = Resources.Back;
            back.Enabled = true;
            INavigateAction nextAction = new FinishAction();
            nextAction.Text = Resources.Next;
            nextAction.Enabled = true;

            INavigateAction cancel = new CancelAction();
            cancel.Text = Resources.Cancel;
            cancel.Enabled = false;

            noUSBCableForm.NavigateActions.Add(back);
            noUSBCableForm.NavigateActions.Add(nextAction);
            noUSBCableForm.NavigateActions.Add(cancel);

            noUSBCableForm.NavigateText = Resources.C4UKBIHeadingText;

            this.AddForm(noUSBCableForm);
        }

        /// <summary>
        /// Sets up the USB connection guide. Next starts disabled and jumps to the gather-info page
        /// by type. The GatherInfo map entry lets the page go there on its own.
        /// </summary>
        private void InitializeConnectUSBGuideForm()
        {
            ConnectUSBGuideForm connectGuideForm = new ConnectUSBGuideForm();

            INavigateAction back = new LocateAction(typeof(TORTAZAConnectUSBCableForm));
            back.Text = Resources.Back;
            back.Enabled = true;

            INavigateAction nextAction = new LocateAction(typeof(TORTAZAGatherInfoForm));
            nextAction.Text = Resources.Next;
            nextAction.Enabled = false;

            INavigateAction cancel = new CancelAction();
            cancel.Text = Resources.Cancel;
            cancel.Enabled = true;

            connectGuideForm.NavigateActions.Add(back);
            connectGuideForm.NavigateActions.Add(nextAction);
            connectGuideForm.NavigateActions.Add(cancel);

            connectGuideForm.NavigateText = Resources.C4UKBIHeadingText;

            connectGuideForm.NavigateFormsDic.Add(SearchingNavigateType.GatherInfo, typeof(TORTAZAGatherInfoForm));

            this.AddForm(connectGuideForm);
        }

        /// <summary>
        /// Sets up the page that installs the driver and collects printer information. All actions
        /// are disabled while InstallAndCollectInfoAction runs. Where the wizard goes next is
        /// decided entirely by the completion handler subscribed below.
        /// </summary>
        private void InitializeGatherInfoForm()
        {
            TORTAZAGatherInfoForm gatherInfoForm = new TORTAZAGatherInfoForm();

            INavigateAction back = new ReceedAction();
            back.Text = Resources.Back;
            back.Enabled = false;

            INavigateAction next = new ReceedAction();
            next.Text = Resources.Next;
            next.Enabled = false;

            INavigateAction cancel = new CancelAction();
            cancel.Text = Resources.Cancel;
            cancel.Enabled = false;

            gatherInfoForm.NavigateActions.Add(back);
            gatherInfoForm.NavigateActions.Add(next);
            gatherInfoForm.NavigateActions.Add(cancel);

            gatherInfoForm.NavigateText = Resources.C4UKBIHeadingText;

            InstallAndCollectInfoAction action = new InstallAndCollectInfoAction();

            gatherInfoForm.Action = action;
            // Subscribed once, here in the constructor. When the action completes,
            // installAndCollectInfoAction_DoActionCompleted sets the PNF flag and picks the next
            // page from the Wi-Fi and PNF support results.
            action.DoActionCompleted += new EventHandler<DoActionCompletedEventArgs>(installAndCollectInfoAction_DoActionCompleted);

            this.AddForm(gatherInfoForm);
        }

        /// <summary>
        /// Sets up the page that says the printer and the PC are on different networks. Next is
        /// enabled at once and runs PrinterPcDiffNetworkNextDelegate, which checks the network
        /// state again.
        /// </summary>
        private void InitializePrinterPCDiffNetworkForm()
        {
            TORTAZAPrinterPcDiffNetworkForm printer_PCNetworkForm = new TORTAZAPrinterPcDiffNetworkForm();

            INavigateAction back = new ReceedAction();
            back.Text = Resources.Back;
            back.Enabled = false;

            INavigateAction next = new CustomAction(new CustomeActionDelegate(PrinterPcDiffNetworkNextDelegate));
            next.Text = Resources.Next;
            next.Enabled = true;

            INavigateAction cancel = new CancelAction();
            cancel.Text = Resources.Cancel;
            cancel.Enabled = true;

            printer_PCNetworkForm.NavigateActions.Add(back);
            printer_PCNetworkForm.NavigateActions.Add(next);
            printer_PCNetworkForm.NavigateActions.Add(cancel);

            printer_PCNetworkForm.NavigateText = Resources.C4UKBIHeadingText;

            this.AddForm(printer_PCNetworkForm);
        }

        /// <summary>
        /// Sets up the guide for removing the USB cable. Next finishes the wizard, and
        /// RemovePrinterAction is attached to the page.
        /// </summary>
        private void InitializeRemoveUSBGuidForm()
        {
            RemoveUSBGuidForm removeUSBGuidFormm = new RemoveUSBGuidForm();

            INavigateAction back = new ReceedAction();
            back.Text = Resources.Back;
            back.Enabled = false;

            INavigateAction nextAction = new FinishAction();
            nextAction.Text = Resources.Next;
            nextAction.Enabled = false;

            INavigateAction cancel = new CancelAction();
            cancel.Text = Resources.Cancel;
            cancel.Enabled = true;

            removeUSBGuidFormm.NavigateActions.Add(back);
            removeUSBGuidFormm.NavigateActions.Add(nextAction);
            removeUSBGuidFormm.NavigateActions.Add(cancel);

            removeUSBGuidFormm.NavigateText = Resources.C4UKBIHeadingText;
            // The page's flag drives Next in both directions: true enables it and false disables
            // it again.
            removeUSBGuidFormm.NextEnableHandler += new EventHandler<BoolFlagEventArgs>((sender, eventArgs) =>
            {
                nextAction.Enabled = eventArgs.Flag;
            });

            RemovePrinterAction action = new RemovePrinterAction();
            removeUSBGuidFormm.Action = action;

            this.AddForm(removeUSBGuidFormm);
        }

        /// <summary>
        /// Sets up the Wi-Fi firewall page. Both Back and Next run handlers here: Back leaves
        /// troubleshooting mode, and Next may add a firewall rule before the search runs again.
        /// </summary>
        private void InitializeWiFiFireWallForm()
        {
            TORTAZAWiFiFirewallForm wiFiFirewallForm = new TORTAZAWiFiFirewallForm();

            INavigateAction back = new CustomAction(new CustomeActionDelegate(this.WiFiFirewallBackDelegate));
            back.Text = Resources.Back;
            back.Enabled = true;

            INavigateAction next = new CustomAction(new CustomeActionDelegate(WiFiFirewallNextDelegate));
            next.Text = Resources.Next;
            next.Enabled = true;

            INavigateAction cancel = new CancelAction();
            cancel.Text = Resources.Cancel;
            cancel.Enabled = true;

            wiFiFirewallForm.NavigateActions.Add(back);
            wiFiFirewallForm.NavigateActions.Add(next);
            wiFiFirewallForm.NavigateActions.Add(cancel);

            wiFiFirewallForm.NavigateText = Resources.C4UKBIHeadingText;

            this.AddForm(wiFiFirewallForm);
        }

        /// <summary>
        /// Sets up the page shown when troubleshooting fails. Next starts disabled and, when
        /// enabled, runs TroubleshootFailedNextDelegate. That handler either repeats the Wi-Fi
        /// checks or finishes as a USB install.
        /// </summary>
        private void InitializeThroubleshootingFailedForm()
        {
            TORTAZATroubleshootingFailedForm hardwareFailedForm = new TORTAZATroubleshootingFailedForm();

            INavigateAction back = new ReceedAction();
            back.Text = Resources.Back;
            back.Enabled = false;

            INavigateAction nextAction = new CustomAction(new CustomeActionDelegate(TroubleshootFailedNextDelegate));
            nextAction.Text = Resources.Next;
            nextAction.Enabled = false;

            INavigateAction cancel = new CancelAction();
            cancel.Text = Resources.Cancel;
            cancel.Enabled = true;

            hardwareFailedForm.NavigateActions.Add(back);
            hardwareFailedForm.NavigateActions.Add(nextAction);
            hardwareFailedForm.NavigateActions.Add(cancel);

            hardwareFailedForm.NavigateText = Resources.C4UKBIHeadingText;
            // As on the USB-removal page, the page's flag turns Next on or off.
            hardwareFailedForm.NextEnableChanged += new EventHandler<BoolFlagEventArgs>((sender, eventArgs) =>
            {
                nextAction.Enabled = eventArgs.Flag;
            });

            this.AddForm(hardwareFailedForm);
        }

        /// <summary>
        /// Sets up the page that says the task could not be completed. Next jumps by type to the
        /// failure page, which only allows Finish.
        /// </summary>
        private void InitializeUnableCompleteForm()
        {
            UnableCompleteForm unableCompoleteForm = new UnableCompleteForm();

            INavigateAction back = new ReceedAction();
            back.Text = Resources.Back;
            back.Enabled = false;

            INavigateAction nextAction = new LocateAction(typeof(FailedForm));
            nextAction.Text = Resources.Next;
            nextAction.Enabled = true;

            INavigateAction cancel = new CancelAction();
            cancel.Text = Resources.Cancel;
            cancel.Enabled = true;

            unableCompoleteForm.NavigateActions.Add(back);
            unableCompoleteForm.NavigateActions.Add(nextAction);
            unableCompoleteForm.NavigateActions.Add(cancel);

            unableCompoleteForm.NavigateText = Resources.C4UKBIHeadingText;

            this.AddForm(unableCompoleteForm);
        }

        /// <summary>
        /// Sets up the page for choosing which printer to troubleshoot. Next runs
        /// ChoosePNFPrinterNextDelegate and is enabled or disabled by the page's flag.
        /// </summary>
        private void InitializeChoosePrinterForPNFForm()
        {
            TORTAZAChoosePrinterForPNFForm choosePrinterPNFForm = new TORTAZAChoosePrinterForPNFForm();

            INavigateAction back = new ReceedAction();
            back.Text = Resources.Back;
            back.Enabled = false;

            INavigateAction nextAction = new CustomAction(new CustomeActionDelegate(this.ChoosePNFPrinterNextDelegate));
            nextAction.Enabled = false;
            nextAction.Text = Resources.Next;

            INavigateAction cancel = new CancelAction();
            cancel.Text = Resources.Cancel;
            cancel.Enabled = true;

            choosePrinterPNFForm.NavigateActions.Add(back);
            choosePrinterPNFForm.NavigateActions.Add(nextAction);
            choosePrinterPNFForm.NavigateActions.Add(cancel);

            choosePrinterPNFForm.NavigateText = Resources.C4UKBIHeadingText;

            choosePrinterPNFForm.NextEnableHandler += (sender, args) =>
            {
                nextAction.Enabled = args.Flag;
            };

            this.AddForm(choosePrinterPNFForm);
        }

        /// <summary>
        /// Sets up the general progress page. All actions are disabled while GeneralSearchAction
        /// runs. Its outcome map also covers the USB cable, not-supported-tool and
        /// different-network pages, which the plain search map does not.
        /// </summary>
        private void InitializeGeneralProgressForm()
        {
            TORTAZAGeneralProgressForm generalProgressForm = new TORTAZAGeneralProgressForm();

            INavigateAction back = new ReceedAction();
            back.Text = Resources.Back;
            back.Enabled = false;

            INavigateAction next = new ReceedAction();
            next.Text = Resources.Next;
            next.Enabled = false;

            INavigateAction cancel = new CancelAction();
            cancel.Text = Resources.Cancel;
            cancel.Enabled = false;

            generalProgressForm.NavigateActions.Add(back);
            generalProgressForm.NavigateActions.Add(next);
            generalProgressForm.NavigateActions.Add(cancel);

            generalProgressForm.NavigateText = Resources.C4UKBIHeadingText;

            GeneralSearchAction action = new GeneralSearchAction();

            // Each GeneralSearchAction outcome maps to one page type.
            // CheckPcPrinterSameNetworkDelegate, PrinterPcDiffNetworkNextDelegate and
            // NotSupportToolFormNext all send the wizard here after recording a last-page marker.
            action.NavigateFormsDic.Add(SearchingNavigateType.Firewall, typeof(TORTAZAWiFiFirewallForm));
            action.NavigateFormsDic.Add(SearchingNavigateType.InstallingDriver, typeof(TORTAZAInstallingDriverForm));
            action.NavigateFormsDic.Add(SearchingNavigateType.SelectVelnetoPrinter, typeof(TORTAZASelectVelnetoPrinterForm));
            action.NavigateFormsDic.Add(SearchingNavigateType.ChoosePrinter4PNF, typeof(TORTAZAChoosePrinterForPNFForm));
            action.NavigateFormsDic.Add(SearchingNavigateType.TroubleshootingFailed, typeof(TORTAZATroubleshootingFailedForm));
            action.NavigateFormsDic.Add(SearchingNavigateType.ConnectUSBCabel, typeof(TORTAZAConnectUSBCableForm));
            action.NavigateFormsDic.Add(SearchingNavigateType.PrinterNotSupportTool, typeof(TORTAZAPrinterNotSupportToolForm));
            action.NavigateFormsDic.Add(SearchingNavigateType.PrinterPcDifferentNetwork, typeof(TORTAZAPrinterPcDiffNetworkForm));

            generalProgressForm.Action = action;

            this.AddForm(generalProgressForm);
        }

        /// <summary>
        /// Sets up the page shown when the printer does not support the PNF tool. Next is enabled
        /// once by the page's NextEnabled event. It then either continues troubleshooting or
        /// finishes as a USB install.
        /// </summary>
        private void InitializePrinterNotSupportToolForm()
        {
            TORTAZAPrinterNotSupportToolForm printerNotSuppForm = new TORTAZAPrinterNotSupportToolForm();

            INavigateAction back = new ReceedAction();
            back.Text = Resources.Back;
            back.Enabled = false;

            INavigateAction nextAction = new CustomAction(new CustomeActionDelegate(this.NotSupportToolFormNext));
            nextAction.Text = Resources.Next;
            nextAction.Enabled = false;

            INavigateAction cancel = new CancelAction();
            cancel.Text = Resources.Cancel;
            cancel.Enabled = true;

            printerNotSuppForm.NavigateActions.Add(back);
            printerNotSuppForm.NavigateActions.Add(nextAction);
            printerNotSuppForm.NavigateActions.Add(cancel);

            printerNotSuppForm.NavigateText = Resources.C4UKBIHeadingText;

            printerNotSuppForm.NextEnabled += (sender, e) => { nextAction.Enabled = true; };

            this.AddForm(printerNotSuppForm);
        }

        /// <summary>
        /// Sets up the page shown when the printer lacks Wi-Fi. Its Next is enabled at once and
        /// runs the shared driver check. Since this page is not model selection, that check leads
        /// to driver installation, or to the no-driver page.
        /// </summary>
        private void InitializePrinterNotSupportWiFiForm()
        {
            PrinterNotSupportWiFiForm printerNotSuppWiFiForm = new PrinterNotSupportWiFiForm();

            INavigateAction back = new ReceedAction();
            back.Text = Resources.Back;
            back.Enabled = false;

            INavigateAction nextAction = new CustomAction(new CustomeActionDelegate(this.CheckTheDriverOfPrinterHandler));// Installing driver
            nextAction.Text = Resources.Next;
            nextAction.Enabled = true;

            INavigateAction cancel = new CancelAction();
            cancel.Text = Resources.Cancel;
            cancel.Enabled = true;

            printerNotSuppWiFiForm.NavigateActions.Add(back);
            printerNotSuppWiFiForm.NavigateActions.Add(nextAction);
            printerNotSuppWiFiForm.NavigateActions.Add(cancel);

            printerNotSuppWiFiForm.NavigateText = Resources.C4UKBIHeadingText;

            this.AddForm(printerNotSuppWiFiForm);
        }

        /// <summary>
        /// Shared Next handler for model selection, Velneto selection and the no-Wi-Fi page.
        /// Legacy models without a legacy driver go to the no-driver page. All other models go to
        /// connection type when coming from model selection, and to driver installation otherwise.
        /// </summary>
        void CheckTheDriverOfPrinterHandler()
        {
            // Both values stay unset until the branches below fill them. modelName starts as an
            // empty string, so a missing model reaches the legacy check as "" rather than null.
            Type toFormType = null;
            string modelName = "";
            // The model source depends on the current page. Model selection, or a workflow not yet
            // started (index -1), reads the user's chosen model. The Velneto selection and
            // no-Wi-Fi pages read the model of the network printer being installed.
            if (CurrentFormIndex == (int)CurrentFormName.ChoosePrinterModelForm ||   //Handle Choose Printer Model Page Next Operation
                CurrentFormIndex == -1)                                    // "-1" means the workflow isn't initialized 
            {
                SelectPrinterModelParameter installModelPara = Context.GetParameter<SelectPrinterModelParameter>(Workflow.Parameters.SelectPrinterModel);
                // The parameter is used without a null check, so model selection must have stored
                // it before Next is pressed.
                modelName = installModelPara.SelectPrinterModel;
            }
            else                                                            //Handle the other pages' Next Operation
            {
                InstallingNetworkDeviceParamter networkPrinterPara = Context.GetParameter<InstallingNetworkDeviceParamter>(Workflow.Parameters.InstallingDevice);
                modelName = networkPrinterPara.NetworkPrinter.Model;
            }

            // An empty model is only logged. Evaluation continues with the empty name.
            if (string.IsNullOrEmpty(modelName))
            {
                LoggerManager.Default.WriteLog("Model name does not exist.", LogType.Debug, LogCategory.Desktop, this);
            }

            // Worked case: a legacy model while isLegacyDriverInstalled is false goes to
            // NoDriverDetectedForm from any page. With the flag true, or for a non-legacy model,
            // the model-selection page leads to connection type and any other page leads to driver
            // installation.
            if (DiscoveryUtility.IsLegacyPrinter(modelName))
            {
                if (isLegacyDriverInstalled)
                {
                    if (CurrentFormIndex == (int)CurrentFormName.ChoosePrinterModelForm || CurrentFormIndex == -1)
                    {
                        toFormType = typeof(TORTAZAChooseConnectTypeForm);
                    }
                    else
                    {
                        toFormType = typeof(TORTAZAInstallingDriverForm);
                    }
                } 
                else
                {
                    toFormType = typeof(NoDriverDetectedForm);
                }
                
            }
            else
            {
                if (CurrentFormIndex == (int)CurrentFormName.ChoosePrinterModelForm || CurrentFormIndex == -1)
                {
                    toFormType = typeof(TORTAZAChooseConnectTypeForm);
                }
                else
                {
                    toFormType = typeof(TORTAZAInstallingDriverForm);
                }
            }

            // The target is always set by one of the branches above, so the jump always has a page
            // type.
            LocateAction locateAction = new LocateAction(toFormType);
            Navigate(locateAction);

        }

        /// <summary>
        /// Sets up the no-driver page with only Back and Done, with no Cancel action. Done finishes
        /// the wizard but starts disabled, and no handler in this class enables it.
        /// </summary>
        private void InstallNoDriverDetected()
        {
            NoDriverDetectedForm noDriverDetectedForm = new NoDriverDetectedForm();

            INavigateAction back = new CustomAction(new CustomeActionDelegate(this.NoDriverDetectedFormBackHandler));
            back.Text = Resources.Back;
            back.Enabled = true;

            INavigateAction nextAction = new FinishAction();
            nextAction.Text = Resources.Done;
            nextAction.Enabled = false;

            noDriverDetectedForm.NavigateActions.Add(back);
            noDriverDetectedForm.NavigateActions.Add(nextAction);
            noDriverDetectedForm.NavigateText = Resources.C4UKBIHeadingText;

            this.AddForm(noDriverDetectedForm);
        }

        /// <summary>
        /// Back returns to whichever page opened the no-driver page, since the driver
        /// check can be reached from several pages.
        /// </summary>
        private void NoDriverDetectedFormBackHandler()
        {
            // Starts as null and is set only when PreviousForm is one of the three pages that run
            // the driver check.
            Type targetType = null;

            if (this.PreviousForm is TORTAZAChoosePrinterModelForm)
            {
                targetType = typeof(TORTAZAChoosePrinterModelForm);
            }
            else if (PreviousForm is TORTAZASelectVelnetoPrinterForm)
            {
                targetType = typeof(TORTAZASelectVelnetoPrinterForm);
            }
            else if (PreviousForm is PrinterNotSupportWiFiForm)
            {
                targetType = typeof(PrinterNotSupportWiFiForm);
            }

            LocateAction locateAction = new LocateAction(targetType);
            Navigate(locateAction);
        }
        /// <summary>
        /// Runs after troubleshooting has confirmed support for Wi-Fi and PNF. It reads the
        /// printer's "DriverInstance" name, checks whether TCP connections exist and whether the
        /// printer is on Wi-Fi, and stores the Wi-Fi result. When both checks pass, it hands off to
        /// the same-network check; otherwise it goes to the different-network page.
        /// </summary>
        private void CheckPrinterWiFiConnectionDelegate()
        {
            InstalledPrinterParam printerParam = Context.GetParameter(typeof(InstalledPrinterParam), Workflow.Parameters.InstalledPrinter) as InstalledPrinterParam;
            // Without the installed-printer parameter, there is no printer name to check. The
            // method logs and returns without navigating, so the wizard stays on the current page.
            if (printerParam == null)
            {
                LoggerManager.Write("Target printer parameter can not be null", LogType.Debug, LogCategory.Debug, this);
                return;
            }
            bool isTcpIpInstalled = Win32.HasTcpConnections();
            string printerName = printerParam.Properties["DriverInstance"] as string;
            bool isPrinterWiFiConnected = PNFUtility.IsPrinterConnectedToWiFi(printerName);

            // Save the PrinterConnectedWiFiParameter
            PrinterConnectedWiFiParameter wifiPara = new PrinterConnectedWiFiParameter(isPrinterWiFiConnected);
            // The Wi-Fi result is stored before the branch, so it is in Context on both paths.
            Context.SetParameter(typeof(PrinterConnectedWiFiParameter), Workflow.Parameters.PrinterConnectedWiFi, wifiPara);

            // Worked case: TCP present and printer on Wi-Fi leads to the same-network check. TCP
            // present but no Wi-Fi, or no TCP at all, falls through to the different-network page.
            if (isTcpIpInstalled)
            {
                if (isPrinterWiFiConnected)
                {
                    CheckPcPrinterSameNetworkDelegate();
                    return;
                }
            }

            LocateAction locateToForm = new LocateAction(typeof(TORTAZAPrinterPcDiffNetworkForm));
            locateToForm.DoAction(this);
        }
        /// <summary>
        /// Decides where Next on the cable page goes, based on whether the user has a USB cable.
        /// </summary>
        private void ConnectUSBCableNextDelegate()
        {
            INavigateAction locateAction;

            HasUSBCableParameter param = Context.GetParameter<HasUSBCableParameter>(Workflow.Parameters.HasUSBCable);
            // A missing parameter counts as no cable, which leads to the no-cable page.
            if (param != null && param.HasUSBCable)
            {
                locateAction = new LocateAction(typeof(ConnectUSBGuideForm));
            }
            else
            {
                locateAction = new LocateAction(typeof(NoUSBCableForm));
            }
            locateAction.DoAction(this);
        }
        /// <summary>
        /// Called only when TCP and Wi-Fi are both present. It decides whether the wizard continues
        /// to the general progress page or stops at the different-network page.
        /// </summary>
        private void CheckPcPrinterSameNetworkDelegate()
        {
            // Check whether the printer and the PC are on the same network.
            bool isPrinterPcSameNetwork = IsPrinterPcSameNetwork();
            INavigateAction locateToForm;

            if (isPrinterPcSameNetwork)
            {
                // On a shared network, the connection is recorded as Wi-Fi and the last page as
                // PrinterPcSameNetwork before the progress page runs its search.
                // ConnectUSBCableBack has no case for PrinterPcSameNetwork, so Back from the cable
                // page falls back to connection type.
                ConnectionTypeParameter connTypePara = new ConnectionTypeParameter(ConnectinoType.WiFi);
                Context.SetParameter(typeof(ConnectionTypeParameter), Workflow.Parameters.ConnectionForm, connTypePara);

                LastNoPrinterDetectedPageParameter lastNoPrinterPage = new LastNoPrinterDetectedPageParameter(LastNoPrinterDetectedPage.PrinterPcSameNetwork);
                Context.SetParameter(typeof(LastNoPrinterDetectedPageParameter), Workflow.Parameters.LastNoPrinterDetectedPage, lastNoPrinterPage);

                locateToForm = new LocateAction(typeof(TORTAZAGeneralProgressForm));
            }
            else
            {
                locateToForm = new LocateAction(typeof(TORTAZAPrinterPcDiffNetworkForm));
            }

            locateToForm.DoAction(this);
        }
        /// <summary>
        /// Returns whether the printer's host connection is on the PC's network, looked up by the
        /// installed printer's "DriverInstance" name.
        /// </summary>
        private bool IsPrinterPcSameNetwork()
        {
            InstalledPrinterParam installedPara = Context.GetParameter(typeof(InstalledPrinterParam), Workflow.Parameters.InstalledPrinter) as InstalledPrinterParam;
            // A missing parameter gives false, which callers treat as "different network".
            if (installedPara == null)
            {
                LoggerManager.Write("Target printer parameter can not be null", LogType.Debug, LogCategory.Debug, this);
                return false;
            }

            string printerName = installedPara.Properties["DriverInstance"] as string;
            // An empty or missing name throws ArgumentNullException. Neither caller in this class
            // catches it, so the exception leaves the navigation handler.
            if (string.IsNullOrEmpty(printerName))
            {
                throw new ArgumentNullException("printerName", "can not be null or empty.");
            }
            bool isSameNetwork = PNFUtility.IsPrinterHostConnectSameNetwork(printerName);

            return isSameNetwork;
        }
        /// <summary>
        /// Decides where troubleshooting goes after a printer has been chosen.
        /// </summary>
        private void ChoosePNFPrinterNextDelegate()
        {
            INavigateAction locateAction;

            TroubleshootPrinterParameter installModelPara = Context.GetParameter<TroubleshootPrinterParameter>(Workflow.Parameters.TroubleshootPrinter);

            // The troubleshoot parameter is used without a null check. NeedRemove sends the user
            // to the USB cable page; otherwise, the connection is recorded as Wi-Fi and the wizard
            // goes to gather info.
            if (installModelPara.NeedRemove)
            {
                locateAction = new LocateAction(typeof(TORTAZAConnectUSBCableForm));
            }
            else
            {
                ConnectionTypeParameter connTypePara = new ConnectionTypeParameter(ConnectinoType.WiFi);
                Context.SetParameter<ConnectionTypeParameter>(Workflow.Parameters.ConnectionForm, connTypePara);
                locateAction = new LocateAction(typeof(TORTAZAGatherInfoForm));
            }

            Navigate(locateAction);
        }
        private void ConnectUSBCableBack()
        {
            // Fist is the default when no page has been recorded yet, so a first visit returns to
            // connection type.
            LastNoPrinterDetectedPage lastPage = LastNoPrinterDetectedPage.Fist;

            LastNoPrinterDetectedPageParameter paraLastPage = Context.GetParameter<LastNoPrinterDetectedPageParameter>(Workflow.Parameters.LastNoPrinterDetectedPage);
            if (paraLastPage != null)
            {
                lastPage = paraLastPage.LastNoPrinterDetectedPage;
            }

            Type targetFormType = null;
            // Worked case: marker FirewallPage first stores Wi-Fi as the connection type, so the
            // firewall page sees the network path, and then returns to it. VPNPage and
            // ChoosePrinter4PNF return to their own pages.
            if (lastPage == LastNoPrinterDetectedPage.Fist)
            {
                targetFormType = typeof(TORTAZAChooseConnectTypeForm);
            }
            else if (lastPage == LastNoPrinterDetectedPage.FirewallPage)
            {
                ConnectionTypeParameter connTypePara = new ConnectionTypeParameter(ConnectinoType.WiFi);
                Context.SetParameter<ConnectionTypeParameter>(Workflow.Parameters.ConnectionForm, connTypePara);
                targetFormType = typeof(PNFForms.KBIPNFForms.TORTAZAWiFiFirewallForm);
            }
            else if (lastPage == LastNoPrinterDetectedPage.VPNPage)
            {
                targetFormType = typeof(VPNForm);
            }
            else if (lastPage == LastNoPrinterDetectedPage.ChoosePrinter4PNF)
            {
                targetFormType = typeof(TORTAZAChoosePrinterForPNFForm);
            }
            else
            {
                // Values not listed here are logged, and Back returns to connection type.
                LoggerManager.Write(string.Format("The workflow has no defination of the LastPage={0}for back actio of ConnectUSBCableForm.", lastPage),LogType.Debug, LogCategory.Desktop, this);
                targetFormType = typeof(TORTAZAChooseConnectTypeForm);
            }

            INavigateAction locateAction = new LocateAction(targetFormType);
            locateAction.DoAction(this);
        }
        /// <summary>
        /// Back from the firewall page leaves troubleshooting mode. The PNF flag is set to false
        /// first, so a later Cancel shows the generic confirm dialog and not the troubleshooting
        /// warning.
        /// </summary>
        private void WiFiFirewallBackDelegate()
        {
            PNFWorkflowParameter pnfPara = new PNFWorkflowParameter(false);
            Context.SetParameter(typeof(PNFWorkflowParameter), Workflow.Parameters.PNFWorkflow, pnfPara);

            TroubleshootPrinterParameter troubleShootPara = Context.GetParameter<TroubleshootPrinterParameter>(Workflow.Parameters.TroubleshootPrinter);
            Type toFormType = null;
            // A stored troubleshoot printer means the user came through the troubleshooting
            // printer choice, so Back returns there. Otherwise, the wizard returns to connection
            // type.
            if (troubleShootPara != null)
            {
                toFormType = typeof(TORTAZAChoosePrinterForPNFForm);
            }
            else
            {
                // Save the last printer page for "Back" operation on ConnectUSBCableForm
                LastNoPrinterDetectedPageParameter lastPrinterPageParameter = new LastNoPrinterDetectedPageParameter(LastNoPrinterDetectedPage.Fist);
                Context.SetParameter(typeof(LastNoPrinterDetectedPageParameter), Workflow.Parameters.LastNoPrinterDetectedPage, lastPrinterPageParameter);

                // Navigate to previous page
                toFormType = typeof(TORTAZAChooseConnectTypeForm);
            }

            INavigateAction locateAction = new LocateAction(toFormType);
            locateAction.DoAction(this);
        }
        /// <summary>
        /// Next on the not-supported-tool page either continues troubleshooting or gives up and
        /// finishes as a USB install.
        /// </summary>
        private void NotSupportToolFormNext()
        {
            TroubleshootContinueParameter continuePara = Context.GetParameter<TroubleshootContinueParameter>(Workflow.Parameters.TroubleshootContinue);

            // A missing continue parameter counts as "do not continue", which leads to the success
            // page.
            if (continuePara != null && continuePara.NeedContinueTroubleshoot)
            {
                // Save the last printer page for "Back" operation of Hardware Troubleshooting
                LastNoPrinterDetectedPageParameter lastPrinterPageParameter = new LastNoPrinterDetectedPageParameter(LastNoPrinterDetectedPage.PrinterNotSupportTool);
                Context.SetParameter(typeof(LastNoPrinterDetectedPageParameter), Workflow.Parameters.LastNoPrinterDetectedPage, lastPrinterPageParameter);

                INavigateAction locateAction = new LocateAction(typeof(TORTAZAGeneralProgressForm));
                locateAction.DoAction(this);
            }
            else
            {
                NaviagateToInstalledForm();
            }
        }

        /// <summary>
        /// Runs when InstallAndCollectInfoAction completes on the gather-info page. The checks run
        /// in order: Wi-Fi support, then PNF support, then the printer's live Wi-Fi and network
        /// state. The first check that fails decides the page.
        /// </summary>
        void installAndCollectInfoAction_DoActionCompleted(object sender, DoActionCompletedEventArgs e)
        {
            // Marks troubleshooting as active, so Cancel shows the troubleshooting warning from
            // now on.
            PNFWorkflowParameter pnfPara = new PNFWorkflowParameter(true);
            Context.SetParameter(typeof(PNFWorkflowParameter), Workflow.Parameters.PNFWorkflow, pnfPara);

            // Both support parameters are used without null checks, so the action must have stored
            // them before it signals completion.
            bool supportWiFi = Context.GetParameter<PrinterSupportWiFiParameter>(Workflow.Parameters.PrinterSupportWiFi).SupportWiFi;
            if (!supportWiFi)
            {
                Type printerNotSupportWiFiFormType = typeof(PNFForms.PrinterNotSupportWiFiForm);
                INavigateAction locateToPrinterNotSupportWiFiForm = new LocateAction(printerNotSupportWiFiFormType);
                locateToPrinterNotSupportWiFiForm.DoAction(this);
                return;
            }

            // Worked case: a printer that supports Wi-Fi but not PNF reaches this point and goes
            // to the not-supported-tool page without any network check.
            bool supportPNF = Context.GetParameter<PrinterSupportPNFParameter>(Workflow.Parameters.PrinterSupportPNF).SupportPNF;
            if (!supportPNF)
            {
                Type printerNotSupportToolType = typeof(PNFForms.KBIPNFForms.TORTAZAPrinterNotSupportToolForm);
                INavigateAction locateToPrinterNotSupportToolForm = new LocateAction(printerNotSupportToolType);
                locateToPrinterNotSupportToolForm.DoAction(this);
                return;
            }

            CheckPrinterWiFiConnectionDelegate();
        }

        /// <summary>
        /// Next on the different-network page checks Wi-Fi and network membership again. Both
        /// outcomes go to the general progress page; they differ only in the connection type and
        /// the last-page marker they record.
        /// </summary>
        private void PrinterPcDiffNetworkNextDelegate()
        {
            InstalledPrinterParam installedPara = Context.GetParameter(typeof(InstalledPrinterParam), Workflow.Parameters.InstalledPrinter) as InstalledPrinterParam;
            if (installedPara == null)
            {
                LoggerManager.Write("Target printer parameter can not be null", LogType.Debug, LogCategory.Debug, this);
                return;
            }
            string printerName = installedPara.Properties["DriverInstance"] as string;
            bool isPrinterWiFiConnected = PNFUtility.IsPrinterConnectedToWiFi(printerName);
            // Unlike CheckPrinterWiFiConnectionDelegate, the same-network check runs before the
            // TCP and Wi-Fi results are known. An empty printer name therefore throws here even
            // when Wi-Fi is off.
            bool isPrintPcSameNetwork = IsPrinterPcSameNetwork();

            // Save the PrinterConnectedWiFiParameter
            PrinterConnectedWiFiParameter wifiPara = new PrinterConnectedWiFiParameter(isPrinterWiFiConnected);
            Context.SetParameter(typeof(PrinterConnectedWiFiParameter), Workflow.Parameters.PrinterConnectedWiFi, wifiPara);

            bool isTcpIpInstalled = Win32.HasTcpConnections();
            // All three checks must pass. Worked case: TCP present, printer on Wi-Fi, but on
            // another network records PritnerPcDiffNetwork and leaves the connection type
            // unchanged.
            if (isTcpIpInstalled && isPrinterWiFiConnected && isPrintPcSameNetwork)
            {
                // Save the connection type 
                ConnectionTypeParameter connTypePara = new ConnectionTypeParameter(ConnectinoType.WiFi);
                Context.SetParameter(typeof(ConnectionTypeParameter), Workflow.Parameters.ConnectionForm, connTypePara);

                LastNoPrinterDetectedPageParameter lastNoPrinterPage = new LastNoPrinterDetectedPageParameter(LastNoPrinterDetectedPage.PrinterPcSameNetwork);
                Context.SetParameter(typeof(LastNoPrinterDetectedPageParameter), Workflow.Parameters.LastNoPrinterDetectedPage, lastNoPrinterPage);
            }
            else
            {
                LastNoPrinterDetectedPageParameter lastNoPrinterPage = new LastNoPrinterDetectedPageParameter(LastNoPrinterDetectedPage.PritnerPcDiffNetwork);
                Context.SetParameter(typeof(LastNoPrinterDetectedPageParameter), Workflow.Parameters.LastNoPrinterDetectedPage, lastNoPrinterPage);
            }

            INavigateAction locateGeneralProgressForm = new LocateAction(typeof(TORTAZAGeneralProgressForm));
            locateGeneralProgressForm.DoAction(this);
        }
        /// <summary>
        /// Next on the troubleshooting-failed page either repeats the Wi-Fi checks or finishes as a
        /// USB install.
        /// </summary>
        private void TroubleshootFailedNextDelegate()
        {
            TroubleshootContinueParameter continuePara = Context.GetParameter<TroubleshootContinueParameter>(Workflow.Parameters.TroubleshootContinue);

            // A missing continue parameter counts as "do not continue".
            if (continuePara != null && continuePara.NeedContinueTroubleshoot)
            {
                CheckPrinterWiFiConnectionDelegate();
            }
            else
            {
                NaviagateToInstalledForm();
            }
        }
        /// <summary>
        /// Finishes troubleshooting by recording a USB connection and the device being installed,
        /// then going to the success page. The success page's Finish then uses these parameters.
        /// </summary>
        private void NaviagateToInstalledForm()
        {
            // Save the connection type as "USB", for the later "Finish" button handler
            ConnectionTypeParameter connTypePara = new ConnectionTypeParameter(ConnectinoType.USB);
            Context.SetParameter(typeof(ConnectionTypeParameter), Workflow.Parameters.ConnectionForm, connTypePara);

            // Save the install device parameter
            TroubleshootPrinterParameter installedModelPara = Context.GetParameter<TroubleshootPrinterParameter>(Workflow.Parameters.TroubleshootPrinter);
            // Without a troubleshoot printer, the InstallingDevice parameter is left as it was,
            // and the wizard still goes to the success page.
            if (installedModelPara != null)
            {
                USBDiscoveryManager.Device installedDevice = new USBDiscoveryManager.Device();

                // Only the model and serial number are copied from the troubleshooting choice.
                installedDevice.Model = installedModelPara.ModelName;
                installedDevice.SerialNumber = installedModelPara.SerialNum;

                InstallingDeviceParameter installDevicePara = new InstallingDeviceParameter(installedDevice);
                Context.SetParameter(typeof(InstallingDeviceParameter), Workflow.Parameters.InstallingDevice, installDevicePara);
            }

            INavigateAction locateInstalledForm = new LocateAction(typeof(InstalledForm));
            locateInstalledForm.DoAction(this);


            
        }
        /// <summary>
        /// Next on the firewall page re-runs the search. When the stored CheckFirewall parameter
        /// asks for it, a Windows Firewall exception for the setup utility is added first.
        /// </summary>
        private void WiFiFirewallNextDelegate()
        {
            CheckFirewallParameter checkFirewallPara = Context.GetParameter<CheckFirewallParameter>(Workflow.Parameters.CheckFirewall);
            // A missing parameter skips the firewall change and goes straight back to searching.
            if (checkFirewallPara != null && checkFirewallPara.NeedChecking)
            {
                PNFUtility.AllowSetupUtilityThroughWinFirewall();
            }

            INavigateAction locateAction = new LocateAction(typeof(TORTAZASearchingForm));
            locateAction.DoAction(this);
        }
        #endregion
    }
}
