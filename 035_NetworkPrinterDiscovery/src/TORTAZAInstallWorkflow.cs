/*
 * Builds and runs a printer-install wizard. The constructor creates each page, gives it Back, Next
 * and Cancel actions, and registers it with the base workflow. Handlers then choose the next page
 * from parameters kept in the shared Context at slot 0. Start reads the installed-printer
 * parameter, notes the chosen model and whether a legacy driver is present, and picks the first
 * page by whether DiscoveryUtility reports an installed Velneto printer. Search and progress pages
 * carry maps from each outcome to a page type. Custom handlers check the printer's Wi-Fi, network
 * and driver state before moving on, and Cancel asks the user to confirm first.
 */
using Inkjet.Configuration.AiO;
using Inkjet.Diagnostics.Logging;
using Inkjet.Hardware;
using Inkjet.Windows;
using Inkjet.Core;
using Inkjet.Windows.Action;
using NetworkPrinterDiscovery.PNFActions;
using NetworkPrinterDiscovery.PNFForms;
using NetworkPrinterDiscovery.PNFForms.KBIPNFForms;
using NetworkPrinterDiscovery.Properties;
using NetworkPrinterDiscovery.Utility;
using NetworkPrinterDiscovery.Workflow;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace NetworkPrinterDiscovery
{
    /// <summary>
    /// Almost every page's NavigateActions list holds Back at position 0, Next at position 1 and
    /// Cancel at position 2. NoDriverDetectedForm has only Back and Next. Start depends on position
    /// 0 being Back when it toggles the connection-type page's Back button.
    /// </summary>
    public class TORTAZAInstallWorkflow : AbstractWorkflow
    {
        /// <summary>
        /// Set in Start from the installed-printer properties. Read by AllInstalledPrintersHandler
        /// and CheckTheDriverOfPrinterHandler to send a legacy printer without a legacy driver to
        /// NoDriverDetectedForm.
        /// </summary>
        bool isLegacyDriverInstalled = false;
        /// <summary>
        /// Computed in Start from the selected model name. Only AllInstalledPrintersHandler reads
        /// it; CheckTheDriverOfPrinterHandler looks up legacy status again from the network
        /// printer's own model.
        /// </summary>
        bool isLegacyPrinter;
        public TORTAZAInstallWorkflow()
        {
            // The order of these calls fixes each page's index. Start uses index 0 (the
            // installed-printers page) and index 2 (the connection-type page), so adding or moving
            // a call above InstallConnectionTypeForm shifts those indexes.
            InstallAllInstalledPrintersForm();
            InstallAlreadyInstalledForm();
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
            InstallNoDriverDetected();
        }

        /// <summary>
        /// Prepares the per-run state before the base workflow starts. It copies the first selected
        /// model name into a SelectPrinterModelParameter, caches the legacy flags, chooses the
        /// starting page and Back state, and zeroes the persisted failure counters.
        /// </summary>
        public override bool Start()
        {
            InstalledPrinterParam installedPrinterParam = Context.GetParameter<InstalledPrinterParam>(0);
            if (installedPrinterParam != null && installedPrinterParam.Properties != null)
            {
                // The "as" cast gives null when the entry is not a List<string>. In that case, or
                // when the list is empty, no model parameter is written here. Only the first name
                // is used when several are listed.
                List<string> printerNames = installedPrinterParam.Properties["SelectedPrinterModelName"] as List<string>;
                if (printerNames != null && printerNames.Count > 0)
                {
                    SelectPrinterModelParameter selectPrinterModelParameter = new SelectPrinterModelParameter(printerNames[0]);
                    Context.SetParameter<SelectPrinterModelParameter>(0, selectPrinterModelParameter);
                }
                // The property is unboxed straight to bool. The value stays in the field for the
                // rest of the run, because later handlers compare it against the printer's legacy
                // status.
                isLegacyDriverInstalled = (bool)installedPrinterParam.Properties[DiscoveryUtility.ISLEGACYDRVIVERINSTALLED];
                if (!isLegacyDriverInstalled)
                {
                    LoggerManager.Default.WriteLog("There is no legacy driver!" , LogLevels.Debug, LogCategory.Task, this);
                }
                else
                {
                    LoggerManager.Default.WriteLog("Legacy driver has been installed!", LogLevels.Debug, LogCategory.Task, this);
                }
            }
            else
            {
                LoggerManager.Default.WriteLog("Can not get the model name.", LogLevels.Error, LogCategory.Task, this);
            }
            //Check the printer family is legacy
            string modelName = Context.GetParameter<SelectPrinterModelParameter>(0).SelectPrinterModel;
            isLegacyPrinter = DiscoveryUtility.IsLegacyPrinter(modelName);
            // The answer chooses the first page. With an installed printer the wizard opens on the
            // installed-printers list. Without one it skips straight to the connection-type page.
            bool hasInstalledVelnetoPrinter = DiscoveryUtility.HasInstalledVelnetoPrinter();
            if (hasInstalledVelnetoPrinter)
            {
                // Index 0 is TORTAZAAllInstalledPrintersForm, the first page added in the
                // constructor.
                CurrentFormIndex = 0;
                // With the forms registered in constructor order, index 2 is
                // TORTAZAChooseConnectTypeForm and its first action is Back. Back is enabled only when
                // the wizard starts on the installed-printers page, so the user can never go back
                // past the first page shown.
                NavigatableForms[2].NavigateActions[0].Enabled = true;
            }
            else
            {
                // Index 2 skips the installed-printers and already-installed pages.
                CurrentFormIndex = 2;
                NavigatableForms[2].NavigateActions[0].Enabled = false;
            }

            // These three persisted counters are reset and saved together, so each run of the
            // wizard starts counting from zero.
            Settings.Default.PNFFailedCount = 0;
            Settings.Default.NotSupportToolFailedCount = 0;
            Settings.Default.NoEthernetPrinterCound = 0;
            Settings.Default.Save();

            // Called last, after the starting index and Back state are in place. Its result
            // becomes Start's result.
            return base.Start();
        }

        /// <summary>
        /// Returns false to keep the wizard open when the user does not confirm with OK. The
        /// troubleshooting flag decides which confirmation dialog is shown.
        /// installAndCollectInfoAction_DoActionCompleted sets that flag to true and
        /// WiFiFirewallBackDelegate sets it to false.
        /// </summary>
        public override bool Cancel()
        {
            PNFWorkflowParameter pnfWorkflowParam = Context.GetParameter<PNFWorkflowParameter>(0);
            if (pnfWorkflowParam != null && pnfWorkflowParam.IsTroubleshooting)
            {
                // The dialog is owned by the window that hosts the current page. The "as" cast
                // yields null when that parent is not a Form.
                Form parentForm = CurrentForm.Form.Parent as Form;
                DialogResult dlg = PNFForms.KBIPNFForms.TORTAZACancelPNFWarningForm.ShowDlg(parentForm);
                if (dlg == DialogResult.OK)
                {
                    return base.Cancel();
                }
                else
                {
                    return false;
                }
            }
            else
            {
                Form parentForm = CurrentForm.Form.Parent as Form;
                DialogResult dlg = TORTAZAConfirmDlg.ShowDlg(parentForm);
                if (dlg == DialogResult.OK)
                {
                    return base.Cancel();
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// First page of the normal path. Back is disabled because nothing comes before it. Next
        /// runs AllInstalledPrintersHandler rather than simply moving forward, because the next
        /// page depends on install state.
        /// </summary>
        private void InstallAllInstalledPrintersForm()
        {
            TORTAZAAllInstalledPrintersForm form = new TORTAZAAllInstalledPrintersForm(this);
            INavigateAction receedAction = new ReceedAction();
            receedAction.Text = Resources.Back;
            receedAction.Enabled = false;
            INavigateAction customAction = new CustomAction(AllInstalledPrintersHandler);
            customAction.Text = Resources.Next;
            customAction.Enabled = true;
            INavigateAction cancelAction = new CancelAction();
            cancelAction.Text = Resources.Cancel;
            cancelAction.Enabled = true;
            form.NavigateActions.Add(receedAction);
            form.NavigateActions.Add(customAction);
            form.NavigateActions.Add(cancelAction);
            form.NavigateText = Resources.C4UKBIHeadingText;
            base.AddForm(form);
        }

        /// <summary>
        /// Chooses the page after the installed-printers list. An installed printer goes to
        /// AlreadyInstalledForm. Otherwise the legacy flags from Start decide between the
        /// connection-type page and NoDriverDetectedForm.
        /// </summary>
        private void AllInstalledPrintersHandler()
        {
            Type formType = null;
            // AllInstalledPrintersParameter at slot 0 is dereferenced without a null check, so it
            // must be in the Context before Next is pressed.
            var param = Context.GetParameter<AllInstalledPrintersParameter>(0);
            bool hasInstalledPrinter = param.HasInstalled;
            if (hasInstalledPrinter)
            {
                formType = typeof(AlreadyInstalledForm);
            }
            else if(isLegacyDriverInstalled && isLegacyPrinter || !isLegacyPrinter)
            {
                // The test reads as (legacy driver installed and legacy printer) or not a legacy
                // printer, because && binds tighter than ||. Example: a non-legacy printer always
                // comes here. A legacy printer comes here only when a legacy driver is installed,
                // and otherwise falls to NoDriverDetectedForm.
                formType = typeof(TORTAZAChooseConnectTypeForm);
            }
            else
            {
              formType = typeof(NoDriverDetectedForm);
            }
            LocateAction action = new LocateAction(formType);
            Navigate(action);
        }

        /// <summary>
        /// Back returns explicitly to the installed-printers page instead of stepping back. Next is
        /// a FinishAction labelled Next, so this page ends the workflow.
        /// </summary>
        private void InstallAlreadyInstalledForm()
        {
            AlreadyInstalledForm form = new AlreadyInstalledForm();
            INavigateAction receedAction = new LocateAction(typeof(TORTAZAAllInstalledPrintersForm));
            receedAction.Text = Resources.Back;
            receedAction.Enabled = true;
            INavigateAction customAction = new FinishAction();
            customAction.Text = Resources.Next;
            customAction.Enabled = true;
            INavigateAction cancelAction = new CancelAction();
            cancelAction.Text = Resources.Cancel;
            cancelAction.Enabled = true;
            form.NavigateActions.Add(receedAction);
            form.NavigateActions.Add(customAction);
            form.NavigateActions.Add(cancelAction);
            form.NavigateText = Resources.C4UKBIHeadingText;
            base.AddForm(form);
        }

        /// <summary>
        /// Next starts disabled and, when pressed, runs ChoosePrinterModelHandler, which always
        /// leads to NoDriverDetectedForm.
        /// </summary>
        private void InstallChoosePrinterModelForm()
        {
            TORTAZAChoosePrinterModelForm form = new TORTAZAChoosePrinterModelForm();
            INavigateAction receedAction = new LocateAction(typeof(TORTAZAAllInstalledPrintersForm));
            receedAction.Text = Resources.Back;
            receedAction.Enabled = false;
            INavigateAction customAction = new CustomAction(ChoosePrinterModelHandler);
            customAction.Text = Resources.Next;
            customAction.Enabled = false;
            INavigateAction cancelAction = new CancelAction();
            cancelAction.Text = Resources.Cancel;
            cancelAction.Enabled = true;
            form.NavigateActions.Add(receedAction);
            form.NavigateActions.Add(customAction);
            form.NavigateActions.Add(cancelAction);
            form.NavigateText = Resources.C4UKBIHeadingText;
            base.AddForm(form);
        }

        private void ChoosePrinterModelHandler()
        {
            Type formType = typeof(NoDriverDetectedForm);
            LocateAction action = new LocateAction(formType);
            Navigate(action);
        }

        /// <summary>
        /// Back targets the installed-printers page by type. Its Enabled value set here is
        /// overwritten in Start, which disables Back when the wizard begins on this page.
        /// </summary>
        private void InstallConnectionTypeForm()
        {
            TORTAZAChooseConnectTypeForm form = new TORTAZAChooseConnectTypeForm();
            INavigateAction receedAction = new LocateAction(typeof(TORTAZAAllInstalledPrintersForm));
            receedAction.Text = Resources.Back;
            receedAction.Enabled = true;
            INavigateAction customAction = new ProceedAction();
            customAction.Text = Resources.Next;
            customAction.Enabled = true;
            INavigateAction cancelAction = new CancelAction();
            cancelAction.Text = Resources.Cancel;
            cancelAction.Enabled = true;
            form.NavigateActions.Add(receedAction);
            form.NavigateActions.Add(customAction);
            form.NavigateActions.Add(cancelAction);
            form.NavigateText = Resources.C4UKBIHeadingText;
            base.AddForm(form);
        }

        /// <summary>
        /// Back and Next are both disabled, so the user can only cancel while searching. The
        /// SearchingAction picks the next page by looking up its outcome in NavigateFormsDic.
        /// </summary>
        private void InstallSearchForm()//TORTAZASearchingForm for pnf network
        {
            TORTAZASearchingForm form = new TORTAZASearchingForm();
            INavigateAction receedAction = new ReceedAction();
            receedAction.Text = Resources.Back;
            receedAction.Enabled = false;
            INavigateAction customAction = new ProceedAction();
            customAction.Text = Resources.Next;
            customAction.Enabled = false;
            INavigateAction cancelAction = new CancelAction();
            cancelAction.Text = Resources.Cancel;
            cancelAction.Enabled = true;
            form.NavigateActions.Add(receedAction);
            form.NavigateActions.Add(customAction);
            form.NavigateActions.Add(cancelAction);
            form.NavigateText = Resources.C4UKBIHeadingText;
            SearchingAction action = new SearchingAction();
            // Each entry maps a search outcome to the page shown for it. An outcome without an
            // entry here has no page in this map.
            action.NavigateFormsDic.Add(SearchingNavigateType.InstallingDriver, typeof(TORTAZAInstallingDriverForm));
            action.NavigateFormsDic.Add(SearchingNavigateType.SelectVelnetoPrinter, typeof(TORTAZASelectVelnetoPrinterForm));
            action.NavigateFormsDic.Add(SearchingNavigateType.Firewall, typeof(PNFForms.KBIPNFForms.TORTAZAWiFiFirewallForm));
            action.NavigateFormsDic.Add(SearchingNavigateType.ChoosePrinter4PNF, typeof(PNFForms.KBIPNFForms.TORTAZAChoosePrinterForPNFForm));
            action.NavigateFormsDic.Add(SearchingNavigateType.TroubleshootingFailed, typeof(PNFForms.KBIPNFForms.TORTAZATroubleshootingFailedForm));
            action.NavigateFormsDic.Add(SearchingNavigateType.NoNetworkConnectionDetected, typeof(TORTAZANoNetworkConnectionDetectedForm));
            action.NavigateFormsDic.Add(SearchingNavigateType.GeneralProgress, typeof(PNFForms.KBIPNFForms.TORTAZAGeneralProgressForm));
            form.Action = action;
            base.AddForm(form);
        }

        /// <summary>
        /// All three buttons start disabled, so the user cannot step back, forward or cancel from
        /// the navigation bar while the driver installs.
        /// </summary>
        private void InstallInstallingDriverForm()
        {
            TORTAZAInstallingDriverForm form = new TORTAZAInstallingDriverForm();
            INavigateAction receedAction = new ReceedAction();
            receedAction.Text = Resources.Back;
            receedAction.Enabled = false;
            INavigateAction customAction = new ProceedAction();
            customAction.Text = Resources.Next;
            customAction.Enabled = false;
            INavigateAction cancelAction = new CancelAction();
            cancelAction.Text = Resources.Cancel;
            cancelAction.Enabled = false;
            form.NavigateActions.Add(receedAction);
            form.NavigateActions.Add(customAction);
            form.NavigateActions.Add(cancelAction);
            form.NavigateText = Resources.C4UKBIHeadingText;
            base.AddForm(form);
        }

        /// <summary>
        /// A finish-only page. Next ends the workflow, while Back and Cancel are disabled.
        /// </summary>
        private void InstallInstalledForm()
        {
            InstalledForm form = new InstalledForm();
            INavigateAction receedAction = new ReceedAction();
            receedAction.Text = Resources.Back;
            receedAction.Enabled = false;
            INavigateAction finishAction = new FinishAction();
            finishAction.Text = Resources.Next;
            finishAction.Enabled = true;
            INavigateAction cancelAction = new CancelAction();
            cancelAction.Text = Resources.Cancel;
            cancelAction.Enabled = false;
            form.NavigateActions.Add(receedAction);
            form.NavigateActions.Add(finishAction);
            form.NavigateActions.Add(cancelAction);
            form.NavigateText = Resources.C4UKBIHeadingText;
            base.AddForm(form);
        }

        /// <summary>
        /// Next starts disabled and runs CheckTheDriverOfPrinterHandler, which checks the chosen
        /// network printer's driver before installing. Back returns by type to the connection-type
        /// page.
        /// </summary>
        private void InstallSelectVelnetoPrinterForm()
        {
            TORTAZASelectVelnetoPrinterForm form = new TORTAZASelectVelnetoPrinterForm();
            LocateAction receedAction = new LocateAction(typeof(TORTAZAChooseConnectTypeForm));
            receedAction.Text = Resources.Back;
            receedAction.Enabled = true;
            INavigateAction customAction = new CustomAction(CheckTheDriverOfPrinterHandler);
            customAction.Text = Resources.Next;
            customAction.Enabled = false;
            CancelAction cancelAction = new CancelAction();
            cancelAction.Text = Resources.Cancel;
            cancelAction.Enabled = true;
            form.NavigateActions.Add(receedAction);
            form.NavigateActions.Add(customAction);
            form.NavigateActions.Add(cancelAction);
            form.NavigateText = Resources.C4UKBIHeadingText;
            base.AddForm(form);
        }

        /// <summary>
        /// Next retries by locating the search page again. The page's own map sends an
        /// InstallingDriver outcome to the driver install page.
        /// </summary>
        private void InstallNoUSBConnectionDetectedForm()
        {
            NoUSBConnectionDetectedForm form = new NoUSBConnectionDetectedForm();
            INavigateAction receedAction = new LocateAction(typeof(TORTAZAChooseConnectTypeForm));
            receedAction.Text = Resources.Back;
            receedAction.Enabled = true;
            INavigateAction customAction = new LocateAction(typeof(TORTAZASearchingForm));
            customAction.Text = Resources.Next;
            customAction.Enabled = true;
            INavigateAction cancelAction = new CancelAction();
            cancelAction.Text = Resources.Cancel;
            cancelAction.Enabled = true;
            form.NavigateActions.Add(receedAction);
            form.NavigateActions.Add(customAction);
            form.NavigateActions.Add(cancelAction);
            form.NavigateText = Resources.C4UKBIHeadingText;
            form.NavigateFormsDic.Add(SearchingNavigateType.InstallingDriver, typeof(TORTAZAInstallingDriverForm));
            base.AddForm(form);
        }

        /// <summary>
        /// Next retries the search. The map covers two outcomes: GeneralProgress leads to the
        /// general progress page, and SearchingPrinter leads back to the search page.
        /// </summary>
        private void InstallNoNetworkConnectionDetectedForm()
        {
            TORTAZANoNetworkConnectionDetectedForm form = new TORTAZANoNetworkConnectionDetectedForm();
            INavigateAction receedAction = new LocateAction(typeof(TORTAZAChooseConnectTypeForm));
            receedAction.Text = Resources.Back;
            receedAction.Enabled = true;
            INavigateAction customAction = new LocateAction(typeof(TORTAZASearchingForm));
            customAction.Text = Resources.Next;
            customAction.Enabled = true;
            INavigateAction cancelAction = new CancelAction();
            cancelAction.Text = Resources.Cancel;
            cancelAction.Enabled = true;
            form.NavigateActions.Add(receedAction);
            form.NavigateActions.Add(customAction);
            form.NavigateActions.Add(cancelAction);
            form.NavigateText = Resources.C4UKBIHeadingText;
            form.NavigateFormsDic.Add(SearchingNavigateType.GeneralProgress, typeof(PNFForms.KBIPNFForms.TORTAZAGeneralProgressForm));
            form.NavigateFormsDic.Add(SearchingNavigateType.SearchingPrinter, typeof(TORTAZASearchingForm));
            base.AddForm(form);
        }

        /// <summary>
        /// Back returns to the Wi-Fi firewall page and Next retries the search. SearchingPrinter is
        /// the only outcome in this page's map.
        /// </summary>
        private void InstallVPNForm()
        {
            VPNForm form = new VPNForm();
            LocateAction receedAction = new LocateAction(typeof(PNFForms.KBIPNFForms.TORTAZAWiFiFirewallForm));
            receedAction.Text = Resources.Back;
            receedAction.Enabled = true;
            LocateAction customAction = new LocateAction(typeof(TORTAZASearchingForm));
            customAction.Text = Resources.Next;
            customAction.Enabled = true;
            INavigateAction cancelAction = new CancelAction();
            cancelAction.Text = Resources.Cancel;
            cancelAction.Enabled = true;
            form.NavigateActions.Add(receedAction);
            form.NavigateActions.Add(customAction);
            form.NavigateActions.Add(cancelAction);
            form.NavigateText = Resources.C4UKBIHeadingText;
            form.NavigateFormsDic.Add(SearchingNavigateType.SearchingPrinter, typeof(TORTAZASearchingForm));
            base.AddForm(form);
        }

        /// <summary>
        /// Chooses a Back target from the stored connection type. USB goes to
        /// NoUSBConnectionDetectedForm. Any other type goes to VPNForm when a VPN was detected and
        /// to WiFiFirewallForm otherwise. A ConnectionTypeParameter must be at slot 0, while a
        /// missing VPN parameter counts as no VPN.
        /// </summary>
        private void NoNetworkFinalPageBackHandler()
        {
            ConnectionTypeParameter connectionTypeParam = Context.GetParameter<ConnectionTypeParameter>(0);
            ConnectinoType connType = connectionTypeParam.ConnType;
            Type formType;
            if (connType == ConnectinoType.USB)
            {
                formType = typeof(NoUSBConnectionDetectedForm);
            }
            else
            {
                VPNDetectedParameter vpnParam = Context.GetParameter<VPNDetectedParameter>(0);
                bool isVPN = vpnParam != null ? vpnParam.IsVPN : false;
                formType = isVPN ? typeof(VPNForm) : typeof(PNFForms.WiFiFirewallForm);
            }
            LocateAction action = new LocateAction(formType);
            Navigate(action);
        }

        /// <summary>
        /// Terminal failure page. Only Finish (labelled Next) is enabled.
        /// </summary>
        private void InstallFailedForm()
        {
            FailedForm failedForm = new FailedForm();
            ReceedAction receedAction = new ReceedAction();
            receedAction.Text = Resources.Back;
            receedAction.Enabled = false;
            INavigateAction finishAction = new FinishAction();
            finishAction.Text = Resources.Next;
            finishAction.Enabled = true;
            CancelAction cancelAction = new CancelAction();
            cancelAction.Text = Resources.Cancel;
            cancelAction.Enabled = false;
            failedForm.NavigateActions.Add(receedAction);
            failedForm.NavigateActions.Add(finishAction);
            failedForm.NavigateActions.Add(cancelAction);
            failedForm.NavigateText = Resources.C4UKBIHeadingText;
            base.AddForm(failedForm);
        }

        /// <summary>
        /// Has only Back and Done, with no Cancel action. Done starts disabled. Back runs
        /// NoDriverDetectedBackHandler, which moves only when the user arrived from the Velneto
        /// selection page.
        /// </summary>
        private void InstallNoDriverDetected()
        {
            NoDriverDetectedForm form = new NoDriverDetectedForm();
            INavigateAction receedAction = new CustomAction(NoDriverDetectedBackHandler);
            receedAction.Text = Resources.Back;
            receedAction.Enabled = true;
            INavigateAction finishAction = new FinishAction();
            finishAction.Text = Resources.Done;
            finishAction.Enabled = false;
            form.NavigateActions.Add(receedAction);
            form.NavigateActions.Add(finishAction);
            form.NavigateText = Resources.C4UKBIHeadingText;
            base.AddForm(form);
        }

        #region WIFI Troubleshooting Guide
        /// <summary>
        /// Next starts disabled. The lambda below enables it the first time the form raises
        /// NextEnabled and never turns it off again.
        /// </summary>
        private void InitializeConnectUSBCableForm()
        {
            TORTAZAConnectUSBCableForm form = new TORTAZAConnectUSBCableForm();

            // Back goes through ConnectUSBCableBack, which returns to whichever page last recorded
            // a LastNoPrinterDetectedPage marker.
            INavigateAction receedAction = new CustomAction(ConnectUSBCableBack);
            receedAction.Text = Resources.Back;
            receedAction.Enabled = true;

            INavigateAction nextAction = new CustomAction(ConnectUSBCableNextDelegate);
            nextAction.Text = Resources.Next;
            nextAction.Enabled = false;

            INavigateAction cancelAction = new CancelAction();
            cancelAction.Text = Resources.Cancel;
            cancelAction.Enabled = true;

            form.NavigateActions.Add(receedAction);
            form.NavigateActions.Add(nextAction);
            form.NavigateActions.Add(cancelAction);
            form.NavigateText = Resources.C4UKBIHeadingText;
            form.NextEnabled += (object sender, EventArgs e) =>
            {
                nextAction.Enabled = true;
            };
            base.AddForm(form);
        }

        /// <summary>
        /// Dead-end page when no USB cable is available. Next finishes the workflow and Cancel is
        /// disabled.
        /// </summary>
        private void InitializeNoUSBCableForm()
        {
            NoUSBCableForm form = new NoUSBCableForm();

            INavigateAction receedAction = new LocateAction(typeof(PNFForms.KBIPNFForms.TORTAZAConnectUSBCableForm));
            receedAction.Text = Resources.Back;
            receedAction.Enabled = true;
            INavigateAction nextAction = new FinishAction();
            nextAction.Text = Resources.Next;
            nextAction.Enabled = true;
            INavigateAction cancelAction = new CancelAction();
            cancelAction.Text = Resources.Cancel;
            cancelAction.Enabled = false;
            form.NavigateActions.Add(receedAction);
            form.NavigateActions.Add(nextAction);
            form.NavigateActions.Add(cancelAction);
            form.NavigateText = Resources.C4UKBIHeadingText;
            base.AddForm(form);
        }

        /// <summary>
        /// Next to the info-gathering page starts disabled and nothing here enables it. The
        /// GatherInfo entry in the page's map names the same page.
        /// </summary>
        private void InitializeConnectUSBGuideForm()
        {
            ConnectUSBGuideForm form = new ConnectUSBGuideForm();

            INavigateAction receedAction = new LocateAction(typeof(PNFForms.KBIPNFForms.TORTAZAConnectUSBCableForm));
            receedAction.Text = Resources.Back;
            receedAction.Enabled = true;

            INavigateAction nextAction = new LocateAction(typeof(PNFForms.KBIPNFForms.TORTAZAGatherInfoForm));
            nextAction.Text = Resources.Next;
            nextAction.Enabled = false;

            INavigateAction cancelAction = new CancelAction();
            cancelAction.Text = Resources.Cancel;
            cancelAction.Enabled = true;
            form.NavigateActions.Add(receedAction);
            form.NavigateActions.Add(nextAction);
            form.NavigateActions.Add(cancelAction);
            form.NavigateText = Resources.C4UKBIHeadingText;
            form.NavigateFormsDic.Add(SearchingNavigateType.GatherInfo, typeof(PNFForms.KBIPNFForms.TORTAZAGatherInfoForm));
            base.AddForm(form);
        }

        /// <summary>
        /// Every button is disabled while InstallAndCollectInfoAction runs. The page leaves only
        /// through the action's DoActionCompleted event, which this method subscribes once at
        /// construction.
        /// </summary>
        private void InitializeGatherInfoForm()
        {
            TORTAZAGatherInfoForm form = new TORTAZAGatherInfoForm();

            INavigateAction receedAction = new ReceedAction();
            receedAction.Text = Resources.Back;
            receedAction.Enabled = false;

            INavigateAction nextAction = new ReceedAction();
            nextAction.Text = Resources.Next;
            nextAction.Enabled = false;

            INavigateAction cancelAction = new CancelAction();
            cancelAction.Text = Resources.Cancel;
            cancelAction.Enabled = false;

            form.NavigateActions.Add(receedAction);
            form.NavigateActions.Add(nextAction);
            form.NavigateActions.Add(cancelAction);
            form.NavigateText = Resources.C4UKBIHeadingText;
            InstallAndCollectInfoAction installAndCollectInfoAction = new InstallAndCollectInfoAction();
            form.Action = installAndCollectInfoAction;
            installAndCollectInfoAction.DoActionCompleted += installAndCollectInfoAction_DoActionCompleted;
            base.AddForm(form);
        }

        /// <summary>
        /// Back is disabled. Next re-runs the Wi-Fi and same-network checks in
        /// PrinterPcDiffNetworkNextDelegate, so the user can fix the network and press Next to
        /// retry.
        /// </summary>
        private void InitializePrinterPCDiffNetworkForm()
        {
            TORTAZAPrinterPcDiffNetworkForm form = new TORTAZAPrinterPcDiffNetworkForm();

            INavigateAction receedAction = new ReceedAction();
            receedAction.Text = Resources.Back;
            receedAction.Enabled = false;

            INavigateAction nextAction = new CustomAction(PrinterPcDiffNetworkNextDelegate);
            nextAction.Text = Resources.Next;
            nextAction.Enabled = true;

            INavigateAction cancelAction = new CancelAction();
            cancelAction.Text = Resources.Cancel;
            cancelAction.Enabled = true;

            form.NavigateActions.Add(receedAction);
            form.NavigateActions.Add(nextAction);
            form.NavigateActions.Add(cancelAction);
            form.NavigateText = Resources.C4UKBIHeadingText;
            base.AddForm(form);
        }

        /// <summary>
        /// Unlike the one-way NextEnabled pages, NextEnableHandler carries a flag, so the form can
        /// both enable and disable Finish. RemovePrinterAction is the page's work action.
        /// </summary>
        private void InitializeRemoveUSBGuidForm()
        {
            RemoveUSBGuidForm form = new RemoveUSBGuidForm();

            INavigateAction receedAction = new ReceedAction();
            receedAction.Text = Resources.Back;
            receedAction.Enabled = false;

            INavigateAction nextAction = new FinishAction();
            nextAction.Text = Resources.Next;
            nextAction.Enabled = false;

            INavigateAction cancelAction = new CancelAction();
            cancelAction.Text = Resources.Cancel;
            cancelAction.Enabled = true;

            form.NavigateActions.Add(receedAction);
            form.NavigateActions.Add(nextAction);
            form.NavigateActions.Add(cancelAction);
            form.NavigateText = Resources.C4UKBIHeadingText;
            form.NextEnableHandler += (object sender, BoolFlagEventArgs eventArgs) =>
            {
                nextAction.Enabled = eventArgs.Flag;
            };
            RemovePrinterAction removePrinterAction = new RemovePrinterAction();
            form.Action = removePrinterAction;
            base.AddForm(form);
        }

        /// <summary>
        /// Both Back and Next are custom. Back also clears the troubleshooting flag, and Next may
        /// add a firewall rule before searching again.
        /// </summary>
        private void InitializeWiFiFireWallForm()
        {
            TORTAZAWiFiFirewallForm form = new TORTAZAWiFiFirewallForm();

            INavigateAction receedAction = new CustomAction(WiFiFirewallBackDelegate);
            receedAction.Text = Resources.Back;
            receedAction.Enabled = true;

            INavigateAction nextAction = new CustomAction(WiFiFirewallNextDelegate);
            nextAction.Text = Resources.Next;
            nextAction.Enabled = true;

            INavigateAction cancelAction = new CancelAction();
            cancelAction.Text = Resources.Cancel;
            cancelAction.Enabled = true;

            form.NavigateActions.Add(receedAction);
            form.NavigateActions.Add(nextAction);
            form.NavigateActions.Add(cancelAction);
            form.NavigateText = Resources.C4UKBIHeadingText;
            base.AddForm(form);
        }

        /// <summary>
        /// Next follows the form's NextEnableChanged flag in both directions. Pressing it either
        /// restarts the Wi-Fi check or ends at the installed page.
        /// </summary>
        private void InitializeThroubleshootingFailedForm()
        {
            TORTAZATroubleshootingFailedForm form = new TORTAZATroubleshootingFailedForm();

            INavigateAction receedAction = new ReceedAction();
            receedAction.Text = Resources.Back;
            receedAction.Enabled = false;

            INavigateAction nextAction = new CustomAction(TroubleshootFailedNextDelegate);
            nextAction.Text = Resources.Next;
            nextAction.Enabled = false;

            INavigateAction cancelAction = new CancelAction();
            cancelAction.Text = Resources.Cancel;
            cancelAction.Enabled = true;

            form.NavigateActions.Add(receedAction);
            form.NavigateActions.Add(nextAction);
            form.NavigateActions.Add(cancelAction);
            form.NavigateText = Resources.C4UKBIHeadingText;
            form.NextEnableChanged += (object sender, BoolFlagEventArgs eventArgs) =>
            {
                nextAction.Enabled = eventArgs.Flag;
            };
            base.AddForm(form);
        }

        /// <summary>
        /// Next jumps to the failure page by type. Back is disabled.
        /// </summary>
        private void InitializeUnableCompleteForm()
        {
            UnableCompleteForm form = new UnableCompleteForm();

            INavigateAction receedAction = new ReceedAction();
            receedAction.Text = Resources.Back;
            receedAction.Enabled = false;

            INavigateAction nextAction = new LocateAction(typeof(FailedForm));
            nextAction.Text = Resources.Next;
            nextAction.Enabled = true;

            INavigateAction cancelAction = new CancelAction();
            cancelAction.Text = Resources.Cancel;
            cancelAction.Enabled = true;

            form.NavigateActions.Add(receedAction);
            form.NavigateActions.Add(nextAction);
            form.NavigateActions.Add(cancelAction);
            form.NavigateText = Resources.C4UKBIHeadingText;
            base.AddForm(form);
        }

        /// <summary>
        /// Next is driven by the form's NextEnableHandler flag. Its handler sends the user to USB
        /// cable setup or to info gathering, depending on NeedRemove.
        /// </summary>
        private void InitializeChoosePrinterForPNFForm()
        {
            TORTAZAChoosePrinterForPNFForm form = new TORTAZAChoosePrinterForPNFForm();

            INavigateAction receedAction = new ReceedAction();
            receedAction.Text = Resources.Back;
            receedAction.Enabled = false;

            INavigateAction nextAction = new CustomAction(ChoosePNFPrinterNextDelegate);
            nextAction.Enabled = false;
            nextAction.Text = Resources.Next;

            INavigateAction cancelAction = new CancelAction();
            cancelAction.Text = Resources.Cancel;
            cancelAction.Enabled = true;

            form.NavigateActions.Add(receedAction);
            form.NavigateActions.Add(nextAction);
            form.NavigateActions.Add(cancelAction);
            form.NavigateText = Resources.C4UKBIHeadingText;
            form.NextEnableHandler += (object sender, BoolFlagEventArgs args) =>
            {
                nextAction.Enabled = args.Flag;
            };
            base.AddForm(form);
        }

        /// <summary>
        /// A progress page with every button disabled. Its GeneralSearchAction has a wider outcome
        /// map than the search page, including USB cable, unsupported-tool and different-network
        /// outcomes.
        /// </summary>
        private void InitializeGeneralProgressForm()
        {
            TORTAZAGeneralProgressForm form = new TORTAZAGeneralProgressForm();

            INavigateAction receedAction = new ReceedAction();
            receedAction.Text = Resources.Back;
            receedAction.Enabled = false;

            INavigateAction nextAction = new ReceedAction();
            nextAction.Text = Resources.Next;
            nextAction.Enabled = false;

            INavigateAction cancelAction = new CancelAction();
            cancelAction.Text = Resources.Cancel;
            cancelAction.Enabled = false;

            form.NavigateActions.Add(receedAction);
            form.NavigateActions.Add(nextAction);
            form.NavigateActions.Add(cancelAction);
            form.NavigateText = Resources.C4UKBIHeadingText;
            GeneralSearchAction action = new GeneralSearchAction();
            action.NavigateFormsDic.Add(SearchingNavigateType.Firewall, typeof(PNFForms.KBIPNFForms.TORTAZAWiFiFirewallForm));
            action.NavigateFormsDic.Add(SearchingNavigateType.InstallingDriver, typeof(TORTAZAInstallingDriverForm));
            action.NavigateFormsDic.Add(SearchingNavigateType.SelectVelnetoPrinter, typeof(TORTAZASelectVelnetoPrinterForm));
            action.NavigateFormsDic.Add(SearchingNavigateType.ChoosePrinter4PNF, typeof(PNFForms.KBIPNFForms.TORTAZAChoosePrinterForPNFForm));
            action.NavigateFormsDic.Add(SearchingNavigateType.TroubleshootingFailed, typeof(PNFForms.KBIPNFForms.TORTAZATroubleshootingFailedForm));
            action.NavigateFormsDic.Add(SearchingNavigateType.ConnectUSBCabel, typeof(PNFForms.KBIPNFForms.TORTAZAConnectUSBCableForm));
            action.NavigateFormsDic.Add(SearchingNavigateType.PrinterNotSupportTool, typeof(PNFForms.KBIPNFForms.TORTAZAPrinterNotSupportToolForm));
            action.NavigateFormsDic.Add(SearchingNavigateType.PrinterPcDifferentNetwork, typeof(PNFForms.TORTAZAPrinterPcDiffNetworkForm));
            form.Action = action;
            base.AddForm(form);
        }

        /// <summary>
        /// Next is enabled once when the form raises NextEnabled. Its handler then either continues
        /// troubleshooting or finishes through NaviagateToInstalledForm.
        /// </summary>
        private void InitializePrinterNotSupportToolForm()
        {
            TORTAZAPrinterNotSupportToolForm form = new TORTAZAPrinterNotSupportToolForm();

            INavigateAction receedAction = new ReceedAction();
            receedAction.Text = Resources.Back;
            receedAction.Enabled = false;

            INavigateAction nextAction = new CustomAction(NotSupportToolFormNext);
            nextAction.Text = Resources.Next;
            nextAction.Enabled = false;

            INavigateAction cancelAction = new CancelAction();
            cancelAction.Text = Resources.Cancel;
            cancelAction.Enabled = true;

            form.NavigateActions.Add(receedAction);
            form.NavigateActions.Add(nextAction);
            form.NavigateActions.Add(cancelAction);
            form.NavigateText = Resources.C4UKBIHeadingText;
            form.NextEnabled += (object sender, EventArgs e) =>
            {
                nextAction.Enabled = true;
            };
            base.AddForm(form);
        }

        /// <summary>
        /// Next locates InstalledForm directly by type. Unlike NaviagateToInstalledForm, it sets no
        /// connection type or installing device first.
        /// </summary>
        private void InitializePrinterNotSupportWiFiForm()
        {
            PrinterNotSupportWiFiForm form = new PrinterNotSupportWiFiForm();

            INavigateAction receedAction = new ReceedAction();
            receedAction.Text = Resources.Back;
            receedAction.Enabled = false;

            INavigateAction nextAction = new LocateAction(typeof(InstalledForm));
            nextAction.Text = Resources.Next;
            nextAction.Enabled = true;

            INavigateAction cancelAction = new CancelAction();
            cancelAction.Text = Resources.Cancel;
            cancelAction.Enabled = true;

            form.NavigateActions.Add(receedAction);
            form.NavigateActions.Add(nextAction);
            form.NavigateActions.Add(cancelAction);
            form.NavigateText = Resources.C4UKBIHeadingText;
            base.AddForm(form);
        }

        /// <summary>
        /// Runs when info gathering finishes. It marks the run as troubleshooting, then checks
        /// Wi-Fi support before PNF support. The first unsupported check shows its explanation page
        /// and returns. Only when both are supported does it continue to the Wi-Fi connection
        /// check.
        /// </summary>
        void installAndCollectInfoAction_DoActionCompleted(object sender, DoActionCompletedEventArgs e)
        {
            // Writing true here makes Cancel show the troubleshooting warning instead of the plain
            // confirmation from now on.
            PNFWorkflowParameter pnfWorkflowParam = new PNFWorkflowParameter(true);
            Context.SetParameter(typeof(PNFWorkflowParameter), 0, pnfWorkflowParam);
            // Both support parameters are dereferenced without null checks, so the info-gathering
            // step must have stored them at slot 0.
            bool isSupportWiFi = Context.GetParameter<PrinterSupportWiFiParameter>(0).SupportWiFi;
            Type nextFormType;
            INavigateAction action;
            if (!isSupportWiFi)
            {
                nextFormType = typeof(PNFForms.PrinterNotSupportWiFiForm);
                action = new LocateAction(nextFormType);
                action.DoAction(this);
                return;
            }

            bool isSupportPNF = Context.GetParameter<PrinterSupportPNFParameter>(0).SupportPNF;
            if (!isSupportPNF)
            {
                nextFormType = typeof(PNFForms.KBIPNFForms.TORTAZAPrinterNotSupportToolForm);
                action = new LocateAction(nextFormType);
                action.DoAction(this);
                return;
            }

            CheckPrinterWiFiConnectionDelegate();
        }

        /// <summary>
        /// Stores whether the printer is on Wi-Fi, then needs both a TCP connection and Wi-Fi to go
        /// on to the same-network check. Example: TCP true and Wi-Fi false leads to the
        /// different-network page. A missing installed-printer parameter is logged, and the method
        /// returns without navigating.
        /// </summary>
        private void CheckPrinterWiFiConnectionDelegate()
        {
            InstalledPrinterParam targetPrinterPara = Context.GetParameter(typeof(InstalledPrinterParam), 0) as InstalledPrinterParam;
            if (targetPrinterPara == null)
            {
                LoggerManager.Write("Target printer parameter can not be null", LogLevels.Debug, default(LogCategory), this);
                return;
            }

            bool ishasTcpConn = Win32.HasTcpConnections();
            // DriverInstance is the printer name passed to the PNFUtility checks. The "as" cast
            // gives null when the entry is not a string.
            string printerName = targetPrinterPara.Properties["DriverInstance"] as string;
            bool isPrinterConnectedToWiFi = PNFUtility.IsPrinterConnectedToWiFi(printerName);
            PrinterConnectedWiFiParameter printerConnWifiParam = new PrinterConnectedWiFiParameter(isPrinterConnectedToWiFi);
            Context.SetParameter(typeof(PrinterConnectedWiFiParameter), 0, printerConnWifiParam);
            if (ishasTcpConn && isPrinterConnectedToWiFi)
            {
                CheckPcPrinterSameNetworkDelegate();
            }
            else
            {
                LocateAction onOrOtherNetwork = new LocateAction(typeof(PNFForms.TORTAZAPrinterPcDiffNetworkForm));
                onOrOtherNetwork.DoAction(this);
            }
        }

        /// <summary>
        /// A missing HasUSBCableParameter counts as no cable and leads to NoUSBCableForm.
        /// </summary>
        void ConnectUSBCableNextDelegate()
        {
            INavigateAction nextAction;
            HasUSBCableParameter hasUSBCableParam = Context.GetParameter<HasUSBCableParameter>(0);
            if (hasUSBCableParam != null && hasUSBCableParam.HasUSBCable)
            {
                nextAction = new LocateAction(typeof(PNFForms.ConnectUSBGuideForm));
            }
            else
            {
                nextAction = new LocateAction(typeof(PNFForms.NoUSBCableForm));
            }

            nextAction.DoAction(this);
        }

        /// <summary>
        /// On the same network, it records Wi-Fi as the connection type and PrinterPcSameNetwork as
        /// the last marker before opening general progress. Otherwise it shows the
        /// different-network page.
        /// </summary>
        void CheckPcPrinterSameNetworkDelegate()
        {
            bool isSameNetwork = IsPrinterPcSameNetwork();
            if (isSameNetwork)
            {
                ConnectionTypeParameter connetionTypeParam = new ConnectionTypeParameter(Utility.ConnectinoType.WiFi);
                Context.SetParameter(typeof(ConnectionTypeParameter), 0, connetionTypeParam);
                LastNoPrinterDetectedPageParameter lastPageParam = new LastNoPrinterDetectedPageParameter(LastNoPrinterDetectedPage.PrinterPcSameNetwork);
                Context.SetParameter(typeof(LastNoPrinterDetectedPageParameter), 0, lastPageParam);
                INavigateAction sameNetwork = new LocateAction(typeof(PNFForms.KBIPNFForms.TORTAZAGeneralProgressForm));
                sameNetwork.DoAction(this);
            }
            else
            {
                LocateAction differentNetwork = new LocateAction(typeof(PNFForms.TORTAZAPrinterPcDiffNetworkForm));
                differentNetwork.DoAction(this);
            }
        }

        /// <summary>
        /// Returns false when no installed-printer parameter exists, which callers treat as a
        /// different network. It throws ArgumentNullException when DriverInstance is null, empty or
        /// not a string. No caller in this class catches that exception.
        /// </summary>
        private bool IsPrinterPcSameNetwork()
        {
            InstalledPrinterParam targetPrinterPara = Context.GetParameter(typeof(InstalledPrinterParam), 0) as InstalledPrinterParam;
            if (targetPrinterPara == null)
            {
                LoggerManager.Write("Target printer parameter can not be null", LogLevels.Debug, default(LogCategory), this);
                return false;
            }

            string printerName = targetPrinterPara.Properties["DriverInstance"] as string;
            if (String.IsNullOrEmpty(printerName))
            {
                throw new ArgumentNullException("printerName", "can not be null or empty.");
            }
            bool isSameNetwork = PNFUtility.IsPrinterHostConnectSameNetwork(printerName);
            return isSameNetwork;
        }

        /// <summary>
        /// Expects a TroubleshootPrinterParameter at slot 0. A printer that needs removing goes to
        /// USB cable setup. Otherwise the connection type is set to Wi-Fi before info gathering
        /// starts.
        /// </summary>
        void ChoosePNFPrinterNextDelegate()
        {
            INavigateAction action;
            TroubleshootPrinterParameter targetPrinterParam = Context.GetParameter<TroubleshootPrinterParameter>(0);
            if (targetPrinterParam.NeedRemove)
            {
                action = new LocateAction(typeof(PNFForms.KBIPNFForms.TORTAZAConnectUSBCableForm));
            }
            else
            {
                ConnectionTypeParameter connectionTypeParam = new ConnectionTypeParameter(Utility.ConnectinoType.WiFi);
                Context.SetParameter<ConnectionTypeParameter>(0, connectionTypeParam);
                action = new LocateAction(typeof(PNFForms.KBIPNFForms.TORTAZAGatherInfoForm));
            }

            Navigate(action);
        }

        /// <summary>
        /// Maps the last recorded marker to a Back target. A missing parameter counts as Fist,
        /// which leads to the connection-type page. FirewallPage leads to the firewall page,
        /// VPNPage to VPNForm, and ChoosePrinter4PNF to the printer chooser.
        /// </summary>
        void ConnectUSBCableBack()
        {
            LastNoPrinterDetectedPage lastPage = LastNoPrinterDetectedPage.Fist;
            LastNoPrinterDetectedPageParameter lastPageParam = Context.GetParameter<LastNoPrinterDetectedPageParameter>(0);
            if (lastPageParam != null)
            {
                lastPage = lastPageParam.LastNoPrinterDetectedPage;
            }

            Type lastPageFormType = null;
            if (lastPage == LastNoPrinterDetectedPage.Fist)
            {
                lastPageFormType = typeof(TORTAZAChooseConnectTypeForm);
            }
            else if (lastPage == LastNoPrinterDetectedPage.FirewallPage)
            {
                // The firewall page belongs to the Wi-Fi path, so the connection type is reset to
                // Wi-Fi before returning to it.
                ConnectionTypeParameter connTypeParam = new ConnectionTypeParameter(ConnectinoType.WiFi);
                Context.SetParameter<ConnectionTypeParameter>(0, connTypeParam);
                lastPageFormType = typeof(PNFForms.KBIPNFForms.TORTAZAWiFiFirewallForm);
            }
            else if (lastPage == LastNoPrinterDetectedPage.VPNPage)
            {
                lastPageFormType = typeof(VPNForm);
            }
            else if(lastPage == LastNoPrinterDetectedPage.ChoosePrinter4PNF)
            {
                lastPageFormType = typeof(PNFForms.KBIPNFForms.TORTAZAChoosePrinterForPNFForm);
            }
            else
            {
                // An unmapped marker is logged, and Back falls back to the connection-type page.
                LoggerManager.Write("The workflow has no defination of the LastPage=" + lastPage + "for back actio of ConnectUSBCableForm.", LogLevels.Debug, LogCategory.Task, this);
                lastPageFormType = typeof(TORTAZAChooseConnectTypeForm);
            }

            LocateAction backAction = new LocateAction(lastPageFormType);
            backAction.DoAction(this);
        }

        /// <summary>
        /// Leaving the firewall page backwards ends troubleshooting mode, so Cancel goes back to
        /// the plain confirmation. If a troubleshoot printer was chosen, Back returns to the
        /// chooser. Otherwise the marker is reset to Fist, so a later ConnectUSBCableBack also
        /// lands on the connection-type page.
        /// </summary>
        void WiFiFirewallBackDelegate()
        {
            PNFWorkflowParameter pnfWorkflowParam = new PNFWorkflowParameter(false);
            Context.SetParameter(typeof(PNFWorkflowParameter), 0, pnfWorkflowParam);
            TroubleshootPrinterParameter targetPrinterParam = Context.GetParameter<TroubleshootPrinterParameter>(0);
            Type lastFormType = null;
            if (targetPrinterParam != null)
            {
                lastFormType = typeof(PNFForms.KBIPNFForms.TORTAZAChoosePrinterForPNFForm);
            }
            else
            {
                LastNoPrinterDetectedPageParameter lastNoPrinterDetectedPageParam = new LastNoPrinterDetectedPageParameter(LastNoPrinterDetectedPage.Fist);
                Context.SetParameter(typeof(LastNoPrinterDetectedPageParameter), 0, lastNoPrinterDetectedPageParam);
                lastFormType = typeof(TORTAZAChooseConnectTypeForm);
            }
            LocateAction backAction = new LocateAction(lastFormType); ;
            backAction.DoAction(this);
        }

        /// <summary>
        /// If troubleshooting should continue, it records PrinterNotSupportTool as the last marker
        /// and opens general progress. A missing continue parameter counts as not continuing and
        /// leads to the installed page.
        /// </summary>
        void NotSupportToolFormNext()
        {
            TroubleshootContinueParameter continueParam = Context.GetParameter<TroubleshootContinueParameter>(0);
            if (continueParam != null && continueParam.NeedContinueTroubleshoot)
            {
                LastNoPrinterDetectedPageParameter lastPageParam = new LastNoPrinterDetectedPageParameter(LastNoPrinterDetectedPage.PrinterNotSupportTool);
                Context.SetParameter(typeof(LastNoPrinterDetectedPageParameter), 0, lastPageParam);
                LocateAction nextAction = new LocateAction(typeof(PNFForms.KBIPNFForms.TORTAZAGeneralProgressForm));
                nextAction.DoAction(this);
            }
            else
            {
                NaviagateToInstalledForm();
            }
        }

        /// <summary>
        /// Re-runs the checks after the user has had a chance to change the network. Only TCP,
        /// printer Wi-Fi and same network all true set Wi-Fi and the PrinterPcSameNetwork marker;
        /// otherwise the marker is PritnerPcDiffNetwork. Both outcomes continue to general
        /// progress.
        /// </summary>
        void PrinterPcDiffNetworkNextDelegate()
        {
            InstalledPrinterParam targetPrinterParam = Context.GetParameter(typeof(InstalledPrinterParam), 0) as InstalledPrinterParam;
            if (targetPrinterParam == null)
            {
                LoggerManager.Write("Target printer parameter can not be null", LogLevels.Debug, default(LogCategory), this);
                return;
            }

            string printerName = targetPrinterParam.Properties["DriverInstance"] as string;
            bool isPrinterConnectedToWiFi = PNFUtility.IsPrinterConnectedToWiFi(printerName);
            // Evaluated before the TCP check, so it runs, and can throw on an empty
            // DriverInstance, even when there is no TCP connection. Example: TCP false and Wi-Fi
            // true still record the different-network marker.
            bool isPrinterPcSameNetwork = IsPrinterPcSameNetwork();
            PrinterConnectedWiFiParameter printerConnectedWiFiParam = new PrinterConnectedWiFiParameter(isPrinterConnectedToWiFi);
            Context.SetParameter(typeof(PrinterConnectedWiFiParameter), 0, printerConnectedWiFiParam);
            bool hasTcpConn = Win32.HasTcpConnections();
            if (hasTcpConn && isPrinterConnectedToWiFi != false && isPrinterPcSameNetwork != false)
            {
                ConnectionTypeParameter connectionTypeParam = new ConnectionTypeParameter(ConnectinoType.WiFi);
                Context.SetParameter(typeof(ConnectionTypeParameter), 0, connectionTypeParam);
                LastNoPrinterDetectedPageParameter lastNoPrinterDetectedPageParam = new LastNoPrinterDetectedPageParameter(LastNoPrinterDetectedPage.PrinterPcSameNetwork);
                Context.SetParameter(typeof(LastNoPrinterDetectedPageParameter), 0, lastNoPrinterDetectedPageParam);
            }
            else
            {
                LastNoPrinterDetectedPageParameter lastNoPrinterDetectedPageParam = new LastNoPrinterDetectedPageParameter(LastNoPrinterDetectedPage.PritnerPcDiffNetwork);
                Context.SetParameter(typeof(LastNoPrinterDetectedPageParameter), 0, lastNoPrinterDetectedPageParam);
            }
            LocateAction nextAction = new LocateAction(typeof(PNFForms.KBIPNFForms.TORTAZAGeneralProgressForm));
            nextAction.DoAction(this);
        }

        /// <summary>
        /// If troubleshooting continues, the whole Wi-Fi check from
        /// CheckPrinterWiFiConnectionDelegate runs again. Otherwise the run ends at the installed
        /// page through the USB setup in NaviagateToInstalledForm.
        /// </summary>
        void TroubleshootFailedNextDelegate()
        {
            TroubleshootContinueParameter continueParam = Context.GetParameter<TroubleshootContinueParameter>(0);
            if (continueParam != null && continueParam.NeedContinueTroubleshoot)
            {
                CheckPrinterWiFiConnectionDelegate();
            }
            else
            {
                NaviagateToInstalledForm();
            }
        }

        private void NaviagateToInstalledForm()
        {
            // The connection type is set to USB before the installed page is shown. The installing
            // device is built from the troubleshoot printer's model and serial number, when one was chosen.
            ConnectionTypeParameter connectionTypeParam = new ConnectionTypeParameter(ConnectinoType.USB);
            Context.SetParameter(typeof(ConnectionTypeParameter), 0, connectionTypeParam);
            TroubleshootPrinterParameter targetPrinterParam = Context.GetParameter<TroubleshootPrinterParameter>(0);
            // With no troubleshoot printer, no InstallingDeviceParameter is written here, so any
            // value already at slot 0 stays in place.
            if (targetPrinterParam != null)
            {
                USBDiscoveryManager.Device device = new USBDiscoveryManager.Device();
                device.Model = targetPrinterParam.ModelName;
                device.SerialNumber = targetPrinterParam.SerialNum;
                InstallingDeviceParameter installParam = new InstallingDeviceParameter(device);
                Context.SetParameter(typeof(InstallingDeviceParameter), 0, installParam);
            }
            LocateAction nextAction = new LocateAction(typeof(InstalledForm));
            nextAction.DoAction(this);
        }

        /// <summary>
        /// The firewall step runs only when a CheckFirewallParameter asks for it. The search page
        /// opens next in both cases.
        /// </summary>
        void WiFiFirewallNextDelegate()
        {
            CheckFirewallParameter checkFirewall = Context.GetParameter<CheckFirewallParameter>(0);
            if (checkFirewall != null && checkFirewall.NeedChecking)
            {
                PNFUtility.AllowSetupUtilityThroughWinFirewall();
            }
            INavigateAction nextAction = new LocateAction(typeof(TORTAZASearchingForm));
            nextAction.DoAction(this);
        }
        #endregion WIFI
        #region root
        /// <summary>
        /// Decides whether the network printer chosen on the Velneto selection page can be
        /// installed. A missing parameter is logged and the page stays open. A model with no family
        /// configuration counts as non-legacy. Example: a legacy family with no legacy driver
        /// installed leads to NoDriverDetectedForm, and any other combination leads to driver
        /// installation.
        /// </summary>
        void CheckTheDriverOfPrinterHandler()
        {
            Type formType=null;
            bool isLegacy = false; 
            InstallingNetworkDeviceParamter targetPrinterParam = Context.GetParameter<InstallingNetworkDeviceParamter>(0);
            if (targetPrinterParam == null)
            {
              
                LoggerManager.Default.WriteLog("InstallingNetworkDeviceParamter is null",LogLevels.Debug,LogCategory.Task,this);
                return;
            }
            FamilyMapElement family = ModelConfigurationHelper.GetFamilyConfigurationByModelName(targetPrinterParam.NetworkPrinter.Model);
            if (family != null)
                isLegacy = family.IsLegacy;
            if (isLegacy && !isLegacyDriverInstalled)
            {
                formType = typeof(NoDriverDetectedForm);
            }
            else
            {
                formType = typeof(TORTAZAInstallingDriverForm);
            }
            LocateAction action = new LocateAction(formType);
            action.DoAction(this);
           
        }


        /// <summary>
        /// Acts only when the previous page was the Velneto selection page; from any other page
        /// Back returns without navigating. It asks the discovery manager again for printers not
        /// yet configured. An empty list leads to the no-network page, and otherwise back to the
        /// selection page.
        /// </summary>
        void NoDriverDetectedBackHandler()
        {
            Type formType = null;
            if (PreviousForm is TORTAZASelectVelnetoPrinterForm)
            {
                var hostService = ApplicationManager.ServiceProvider.GetService<NetworkPrinterDiscoveryManager>();
                var printers = hostService.GetNotConfiguredNetworkPrinters(true);
                if (printers.Count == 0)
                {
                    formType = typeof(TORTAZANoNetworkConnectionDetectedForm);
                }
                else
                {
                    formType = typeof(TORTAZASelectVelnetoPrinterForm);
                }
            }
            else
            {
                return;
            }
            LocateAction action = new LocateAction(formType);
            Navigate(action);
        }
        #endregion
    }
}
