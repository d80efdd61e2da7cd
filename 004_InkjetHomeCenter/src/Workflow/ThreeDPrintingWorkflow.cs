/*
 * Defines a two-page workflow for 3D printing, Browse then Finish, in which both pages show the
 * media tray and carry navigation commands. Start resets the media source, loads packages and
 * attaches page contents fetched from the service locator by name, then hands over to the base
 * workflow. Cancel and Finish both ask for confirmation when the tray holds images not yet marked
 * as sent. On a yes they end the workflow through the base class, release the tray's images, empty
 * the tray and force a garbage collection.
 */
#region Using directives

using System;
using System.Windows.Forms;
using Inkjet.HomeCenter.Properties;
using Inkjet.Core;
using Inkjet.Core.Workflow;
using Inkjet.Core.Navigation;
using Inkjet.Core.Media;
using Inkjet.Core.Media._3DPrinting;
using Inkjet.Core.Tray;
using Inkjet.Core.Packages;
#endregion

namespace Inkjet.HomeCenter.Workflow
{
    /// <summary>
    /// Create a 3D picture by choosing 3D pictures
    /// </summary>
    internal class ThreeDPrintingWorkflow : WorkflowBase
    {
        /// <summary>
        /// Both pages are created once in the constructor; their Content is replaced on every
        /// Start.
        /// </summary>
        WorkflowPage m_BrowsePage;
        WorkflowPage m_FinishPage;
        /// <summary>
        /// Constructor
        /// </summary>
        public ThreeDPrintingWorkflow()
        {
            InitializePages();

            // The list holds three entries, one of them the enum's default value.
            IncludedCategories = new[] { Categories.ThreeDPrinting, default(Categories), Categories.ThirdParty };
        }

        /// <summary>
        /// Initialize all the workflow pages for create a 3D print page workflow
        /// </summary>
        private void InitializePages()
        {
            InitializeBrowsePage();
            InitializeFinishPage();
        }

        /// <summary>
        /// Initialize the browse page.
        /// </summary>
        private void InitializeBrowsePage()
        {
            m_BrowsePage = new WorkflowPage("Browse");
            m_BrowsePage.NeedTray = true;
            m_BrowsePage.DisplayName = Resources.Browse3DImagePairsDisplayName;

            NavigateCommand backCommand = new BackCommand();
            backCommand.Text = Resources.Back;
            m_BrowsePage.NavigateCommands.Add(backCommand);
            m_BrowsePage.BackCommand = backCommand;

            // Next on the browse page is a CustomCommand built with null, unlike the NextCommand
            // on the finish page.
            NavigateCommand nextCommand = new CustomCommand(null);
            nextCommand.Text = Resources.Next;
            m_BrowsePage.NavigateCommands.Add(nextCommand);
            m_BrowsePage.NextCommand = nextCommand;

            NavigateCommand cancelCommand = new CancelCommand();
            cancelCommand.Text = Resources.Cancel;
            m_BrowsePage.NavigateCommands.Add(cancelCommand);
            m_BrowsePage.CancelCommand = cancelCommand;
            // The main window's help handler reads this ID while this page is current.
            m_BrowsePage.HelpID = "11";

            Pages.Add(m_BrowsePage);
        }

        private void MediaElementTray_OverFlowMaxNumber(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Initialize the finish page.
        /// </summary>
        private void InitializeFinishPage()
        {
            m_FinishPage = new WorkflowPage("Finish");
            m_FinishPage.NeedTray = true;
            m_FinishPage.DisplayName = Resources.FinishPageDisplayName;

            NavigateCommand backCommand = new BackCommand();
            backCommand.Text = Resources.Back;
            m_FinishPage.NavigateCommands.Add(backCommand);
            m_FinishPage.BackCommand = backCommand;

            NavigateCommand nextCommand = new NextCommand();
            nextCommand.Text = Resources.Next;
            // This is the last page, so Next stays disabled.
            nextCommand.Enabled = false;
            m_FinishPage.NavigateCommands.Add(nextCommand);
            m_FinishPage.NextCommand = nextCommand;

            NavigateCommand finishCommand = new FinishCommand();
            finishCommand.Text = Resources.Done;
            m_FinishPage.NavigateCommands.Add(finishCommand);
            // The same Done command object serves as both the cancel command and the finish
            // command of this page.
            m_FinishPage.CancelCommand = finishCommand;
            m_FinishPage.FinishCommand = finishCommand;
            m_FinishPage.HelpID = "14";

            Pages.Add(m_FinishPage);
        }

        /// <summary>
        /// Start to create a 3dPrint photo.
        /// </summary>
        public override void Start(string pageName)
        {
            MediaCenter mediaCenter = ServiceLocator.Current.GetService<MediaCenter>();
            // The media source is reset before packages are loaded and contents are bound.
            mediaCenter.SourceMedia = SourceMediaType.EK_WFS_DEVICE_NONE;

            LoadPackageByCategory();

            // Contents are looked up by these string keys on every Start and attached before
            // base.Start shows a page.
            IWorkflowPageContent browsePage = ServiceLocator.Current.GetService<IWorkflowPageContent>("BrowsePageContain");
            m_BrowsePage.Content = browsePage;
            IWorkflowPageContent finishPage = ServiceLocator.Current.GetService<IWorkflowPageContent>("FinishPageContain");
            m_FinishPage.Content = finishPage;

            // Null selects the base class's default start; otherwise the named page is opened.
            if (pageName != null)
                base.Start(pageName);
            else
                base.Start();
        }

        public override void Start()
        {
            Start(null);
        }

        /// <summary>
        /// Cancel creating a 3d photo workflow.
        /// </summary>
        public override void Cancel()
        {
            Cancel(false);
        }

        public override void Cancel(bool forceCancel)
        {
            IMediaElementTray tray = ServiceLocator.Current.GetService<IMediaElementTray>();
            DialogResult result = DialogResult.Yes;
            // A forced cancel, or an empty tray, skips the prompt, so the result stays Yes and the
            // cancel goes ahead at once.
            if (!forceCancel && tray.MediaElements != null && tray.MediaElements.Count > 0)
            {
                // On the finish page the prompt appears only if some Image in the tray is not yet
                // Sent; on the browse page any tray content prompts.
                if (CurrentPage == m_FinishPage)
                {
                    foreach (MediaElement media in tray.MediaElements)
                    {
                        if (media is Image && !((Image)media).Sent)
                        {
                            result = BasicWorkflowOperation.BringToFrontMessageForm(Resources.CancelEditingText, "<<ProductName>>", MessageBoxButtons.YesNo);
                            break;
                        }
                    }
                }
                else
                {
                    result = BasicWorkflowOperation.BringToFrontMessageForm(Resources.CancelEditingText, "<<ProductName>>", MessageBoxButtons.YesNo);
                }
            }

            IHeaderService header = ServiceLocator.Current.GetService<IHeaderService>();
            // On No nothing changes and the workflow stays open.
            if (result == DialogResult.Yes)
            {
                I3DPrintingService threeDPrintingService = ServiceLocator.Current.GetService<I3DPrintingService>();

                // The tray limits are lifted before the base cancel, so the tray is no longer
                // capped once this workflow ends.
                tray.IsCapacityActive = false;
                tray.MaxNumber = Int32.MaxValue;
                base.Cancel();
                BasicWorkflowOperation.ReleaseMediaElementImage(tray.MediaElements);
                tray.RemoveAll();

                // Collect, wait for finalizers, then collect again: the second pass reclaims
                // objects whose finalizers ran after the first pass.
                GC.Collect();
                GC.WaitForPendingFinalizers();
                GC.Collect();
            }
        }

        /// <summary>
        /// Finish creating a 3d photo workflow.
        /// </summary>
        public override void Finish()
        {
            DialogResult result = DialogResult.Yes;
            IMediaElementTray tray = ServiceLocator.Current.GetService<IMediaElementTray>();
            // Without a tray or its elements the check is skipped and the result stays Yes.
            if (tray != null && tray.MediaElements != null)
            {
                foreach (MediaElement media in tray.MediaElements)
                {
                    if (media is Image && !((Image)media).Sent)
                    {
                        result = BasicWorkflowOperation.BringToFrontMessageForm(Resources.FinishEditingText, "<<ProductName>>", MessageBoxButtons.YesNo);
                        break;
                    }
                }
            }
            if (result == DialogResult.Yes)
            {
                // base.Finish runs before the images are released and the tray is emptied.
                base.Finish();
                BasicWorkflowOperation.ReleaseMediaElementImage(tray.MediaElements);
                tray.RemoveAll();

                GC.Collect();
                GC.WaitForPendingFinalizers();
                GC.Collect();
            }
        }
    }
}
