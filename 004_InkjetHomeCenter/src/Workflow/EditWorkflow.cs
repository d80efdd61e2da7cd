/*
 * Defines a three-page browse, edit and finish workflow over media held in a shared tray. The
 * constructor builds the pages and their navigation commands once. Start clears the source media,
 * loads packages, and attaches page content looked up from the service locator before handing off
 * to the base start. Cancel and Finish may ask the user to confirm when the tray holds unsent
 * images; on confirmation they end the workflow, release the tray's image data, empty the tray and
 * force garbage collection.
 */
using System;
using System.Windows.Forms;
using Inkjet.HomeCenter.Properties;
using Inkjet.Core;
using Inkjet.Core.Navigation;
using Inkjet.Utilities;
using Inkjet.Core.Workflow;
using Inkjet.Core.Tray;
using Inkjet.Core.Media;
using Inkjet.Core.Packages;
namespace Inkjet.HomeCenter.Workflow
{
    internal class EditWorkflow : WorkflowBase
    {
        /// <summary>
        /// Kept as fields so Start can attach content to each page and Cancel can test whether the
        /// current page is the finish page.
        /// </summary>
        private WorkflowPage m_BrowsePage = null;
        private WorkflowPage m_EditPage = null;
        private WorkflowPage m_FinishPage = null;

        public EditWorkflow()
            : base()
        {
            // Pages are added to the base Pages list in the order Browse, Edit, Finish, so each
            // initializer must run once and in this sequence to keep that order.
            InitializePages();

            // Categories this workflow covers; Start calls LoadPackageByCategory after this has
            // been set.
            this.IncludedCategories = new Categories[] { Categories.Edit, Categories.Print, Categories.Correction };
        }

        private void InitializePages()
        {
            InitializeBrowsePage();
            InitializeEditPage();
            InitializeFinishPage();
        }

        private void InitializeBrowsePage()
        {
            // This page name is the same string passed to LocateCommand on the edit and finish
            // pages, so renaming it means changing those commands too.
            m_BrowsePage = new WorkflowPage("Browse");
            m_BrowsePage.NeedTray = true;
            m_BrowsePage.DisplayName = Resources.BrowsePageDisplayName;

            NavigateCommand backPage = new BackCommand();
            backPage.Text = Resources.Back;
            m_BrowsePage.NavigateCommands.Add(backPage);
            // Each command is both added to NavigateCommands and assigned to its own slot, so the
            // same object is reachable as a list item and as BackCommand.
            m_BrowsePage.BackCommand = backPage;

            NavigateCommand nextPage = new NextCommand();
            nextPage.Text = Resources.Next;
            m_BrowsePage.NavigateCommands.Add(nextPage);
            m_BrowsePage.NextCommand = nextPage;

            NavigateCommand cancelPage = new CancelCommand();
            cancelPage.Text = Resources.Cancel;
            m_BrowsePage.NavigateCommands.Add(cancelPage);
            m_BrowsePage.CancelCommand = cancelPage;
            
            m_BrowsePage.HelpID = "100";

            this.Pages.Add(m_BrowsePage);
        }

        private void InitializeEditPage()
        {
            m_EditPage = new WorkflowPage("Edit");
            m_EditPage.NeedTray = true;
            m_EditPage.DisplayName = Resources.EditPageDisplayName;

            // Lets the user jump straight back to the browse page to add items, without stepping
            // back page by page.
            NavigateCommand selectMore = new LocateCommand("Browse");
            selectMore.Text = Resources.SelectMore;
            m_EditPage.NavigateCommands.Add(selectMore);

            NavigateCommand backPage = new BackCommand();
            backPage.Text = Resources.Back;
            m_EditPage.NavigateCommands.Add(backPage);
            m_EditPage.BackCommand = backPage;

            NavigateCommand nextPage = new NextCommand();
            nextPage.Text = Resources.Next;
            m_EditPage.NavigateCommands.Add(nextPage);
            m_EditPage.NextCommand = nextPage;

            NavigateCommand cancelPage = new CancelCommand();
            cancelPage.Text = Resources.Cancel;
            m_EditPage.NavigateCommands.Add(cancelPage);
            m_EditPage.CancelCommand = cancelPage;

            m_EditPage.HelpID = "6";

            this.Pages.Add(m_EditPage);
        }

        private void InitializeFinishPage()
        {
            m_FinishPage = new WorkflowPage("Finish");
            m_FinishPage.NeedTray = true;
            m_FinishPage.DisplayName = Resources.FinishPageDisplayName;
            
            NavigateCommand selectMore = new LocateCommand("Browse");
            selectMore.Text = Resources.SelectMore;
            m_FinishPage.NavigateCommands.Add(selectMore);

            NavigateCommand backPage = new BackCommand();
            backPage.Text = Resources.Back;
            m_FinishPage.NavigateCommands.Add(backPage);
            m_FinishPage.BackCommand = backPage;

            NavigateCommand nextPage = new NextCommand();
            nextPage.Text = Resources.Next;
            // Next is listed but disabled, since this is the last page.
            nextPage.Enabled = false;
            m_FinishPage.NavigateCommands.Add(nextPage);
            m_FinishPage.NextCommand = nextPage;

            NavigateCommand finishPage = new FinishCommand();
            finishPage.Text = Resources.Done;
            m_FinishPage.NavigateCommands.Add(finishPage);
            // The single Done command fills both the cancel and finish slots, so this page offers
            // no separate Cancel button.
            m_FinishPage.CancelCommand = finishPage;
            m_FinishPage.FinishCommand = finishPage;

            m_FinishPage.HelpID = "14";

            this.Pages.Add(m_FinishPage);
        }

        public override void Start(string pageName)
        {
            MediaCenter mediaCenter = ServiceLocator.Current.GetService<MediaCenter>();
            // Resets the media source on every start, before packages and page content are loaded.
            mediaCenter.SourceMedia = SourceMediaType.None;

            // load package
            this.LoadPackageByCategory();

            // Page content is resolved by string key on every Start, replacing any content set by
            // an earlier run.
            var browsePageContainer = ServiceLocator.Current.GetService<IWorkflowPageContent>("BrowsePageContain");
            this.m_BrowsePage.Content = browsePageContainer;

            var editPageContainer = ServiceLocator.Current.GetService<IWorkflowPageContent>("EditPageContain");
            this.m_EditPage.Content = editPageContainer;

            var finishPageContainer = ServiceLocator.Current.GetService<IWorkflowPageContent>("FinishPageContain");
            this.m_FinishPage.Content = finishPageContainer;
            
            // A null name calls the parameterless base Start; any other name, such as "Finish",
            // goes to base.Start(pageName).
            if(pageName == null)
            {
                base.Start();
            }
            else
            {
                base.Start(pageName);
            }
        }

        public override void Start()
        {
            // Routes through Start(string) so the content setup above also runs for a
            // parameterless start.
            this.Start(null);
        }

        public override void Cancel()
        {
            // A non-forced cancel, so the confirmation rules below apply.
            this.Cancel(false);
        }

        public override void Cancel(bool forceCancel)
        {
            IMediaElementTray tray = ServiceLocator.Current.GetService<IMediaElementTray>();

            DialogResult result = DialogResult.Yes;
            
            // No prompt when forced or when the tray is null or empty; result stays Yes and the
            // workflow is cancelled directly.
            if (forceCancel == false && tray.MediaElements != null && tray.MediaElements.Count > 0)
            {
                // On the finish page only an unsent Image triggers the prompt: two images both
                // with Sent true leave result at Yes and cancel without asking. On any other page,
                // any tray element triggers it.
                if (this.CurrentPage == m_FinishPage)
                {
                    foreach (Core.Media.MediaElement mediaElement in tray.MediaElements)
                    {
                        if (mediaElement is Core.Media.Image && (mediaElement as Core.Media.Image).Sent == false)
                        {
                            result = BasicWorkflowOperation.BringToFrontMessageForm(Resources.CancelEditingText, "<<ProductName>>",
                                MessageBoxButtons.YesNo);

                            break;
                        }
                    }
                }
                else
                {
                    result = BasicWorkflowOperation.BringToFrontMessageForm(Resources.CancelEditingText, "<<ProductName>>",
                        MessageBoxButtons.YesNo);
                }
            }
            
            IHeaderService header = ServiceLocator.Current.GetService<IHeaderService>();

            // Answering No leaves the workflow and the tray untouched.
            if (result == DialogResult.Yes)
            {
                base.Cancel();
                BasicWorkflowOperation.ReleaseMediaElementImage(tray.MediaElements);
                tray.RemoveAll();
                // Collecting, waiting for finalizers, then collecting again also reclaims objects
                // that become free only once their finalizers have run after the first pass.
                GC.Collect();
                GC.WaitForPendingFinalizers();
                GC.Collect();
            }
        }

        public override void Finish()
        {

            DialogResult result = DialogResult.Yes;

            IMediaElementTray tray = ServiceLocator.Current.GetService<IMediaElementTray>();
            // Unlike Cancel, Finish prompts on every page, but only when at least one Image in the
            // tray has Sent false; the loop stops at the first such image so the user is asked
            // once.
            if (tray != null && tray.MediaElements != null)
            {
                foreach (Core.Media.MediaElement mediaElement in tray.MediaElements)
                {
                    if (mediaElement is Core.Media.Image && (mediaElement as Core.Media.Image).Sent == false)
                    {

                        result = BasicWorkflowOperation.BringToFrontMessageForm(Resources.FinishEditingText, "<<ProductName>>",
                        MessageBoxButtons.YesNo);
                        break;
                    }
                }
            }
            
            if (result == DialogResult.Yes)
            {
                // The base finish runs before the tray is released and cleared, the same order
                // Cancel uses.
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
