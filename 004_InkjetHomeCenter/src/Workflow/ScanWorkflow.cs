using System;
using System.Windows.Forms;
using Inkjet.HomeCenter.Properties;
using Inkjet.Core;
using Inkjet.Core.Navigation;
using Inkjet.Core.Workflow;
using Inkjet.Core.Tray;
using Inkjet.Core.Packages;

namespace Inkjet.HomeCenter.Workflow
{
    /// <summary>
    /// Scan workflow: the scan pages of the scan package (ScanNoImage, ScanPreview, FixScan), then
    /// the Edit and Finish pages it shares with EditWorkflow.
    /// </summary>
    internal class ScanWorkflow : WorkflowBase
    {
        private WorkflowPage m_ScanNoImagePage = null;
        private WorkflowPage m_ScanPreviewPage = null;
        private WorkflowPage m_FixScanPage = null;
        private WorkflowPage m_EditPage = null;
        private WorkflowPage m_FinishPage = null;

        public ScanWorkflow()
            : base()
        {
            // Created and added to Pages in this order, so the scan pages come before Edit and
            // Finish.
            m_ScanNoImagePage = CreateScanPage("ScanNoImage", "4");
            m_ScanPreviewPage = CreateScanPage("ScanPreview", "4");
            m_FixScanPage = CreateScanPage("FixScan", "4");
            m_EditPage = CreatePage("Edit", Resources.EditPageDisplayName, "6", true);
            m_FinishPage = CreatePage("Finish", Resources.FinishPageDisplayName, "14", false);

            this.IncludedCategories = new Categories[] { Categories.Scan, Categories.Edit, Categories.Print, Categories.Correction };
        }

        /// <summary>
        /// The scan package drives Next on its pages through a CustomCommand whose action it sets.
        /// </summary>
        private WorkflowPage CreateScanPage(string name, string helpId)
        {
            WorkflowPage page = new WorkflowPage(name);
            page.DisplayName = Resources.ScanPageDisplayName;
            page.HelpID = helpId;

            // Scan pages get no Back command and do not ask for the tray, unlike the pages from
            // CreatePage.
            NavigateCommand nextPage = new CustomCommand(null);
            nextPage.Text = Resources.Next;
            page.NavigateCommands.Add(nextPage);
            page.NextCommand = nextPage;

            NavigateCommand cancelPage = new CancelCommand();
            cancelPage.Text = Resources.Cancel;
            page.NavigateCommands.Add(cancelPage);
            page.CancelCommand = cancelPage;

            this.Pages.Add(page);
            return page;
        }

        private WorkflowPage CreatePage(string name, string displayName, string helpId, bool hasNext)
        {
            WorkflowPage page = new WorkflowPage(name);
            page.NeedTray = true;
            page.DisplayName = displayName;
            page.HelpID = helpId;

            // Start("Edit") (pictures handed over by the scan service) disables the page's Back.
            NavigateCommand backPage = new BackCommand();
            backPage.Text = Resources.Back;
            page.NavigateCommands.Add(backPage);
            page.BackCommand = backPage;

            NavigateCommand nextPage = new NextCommand();
            nextPage.Text = Resources.Next;
            // On the Finish page Next is still added but disabled, and the Done command takes the
            // Cancel slot below.
            nextPage.Enabled = hasNext;
            page.NavigateCommands.Add(nextPage);
            page.NextCommand = nextPage;

            if (hasNext)
            {
                NavigateCommand cancelPage = new CancelCommand();
                cancelPage.Text = Resources.Cancel;
                page.NavigateCommands.Add(cancelPage);
                page.CancelCommand = cancelPage;
            }
            else
            {
                NavigateCommand finishPage = new FinishCommand();
                finishPage.Text = Resources.Done;
                page.NavigateCommands.Add(finishPage);
                // The same FinishCommand serves as the page's cancel action, so cancelling on the
                // last page runs Done.
                page.CancelCommand = finishPage;
                page.FinishCommand = finishPage;
            }

            this.Pages.Add(page);
            return page;
        }

        public override void Start(string pageName)
        {
            this.LoadPackageByCategory();

            // Contents are fetched by registered name on every Start, after the packages are
            // loaded; each key must match its registration exactly.
            m_ScanNoImagePage.Content = ServiceLocator.Current.GetService<IWorkflowPageContent>("ScanNoImagePageContain");
            m_ScanPreviewPage.Content = ServiceLocator.Current.GetService<IWorkflowPageContent>("ScaPreviewPageContain");
            m_FixScanPage.Content = ServiceLocator.Current.GetService<IWorkflowPageContent>("ScanFixPageContain");
            m_EditPage.Content = ServiceLocator.Current.GetService<IWorkflowPageContent>("EditPageContain");
            m_FinishPage.Content = ServiceLocator.Current.GetService<IWorkflowPageContent>("FinishPageContain");

            // Null starts at the base's default page; a name starts at that page.
            if (pageName == null)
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
            // Goes through Start(string) so packages and contents load on both paths.
            this.Start(null);
        }

        public override void Cancel()
        {
            this.Cancel(false);
        }

        /// <summary>
        /// Scanned pictures still in the tray are given up only after the user agrees.
        /// </summary>
        public override void Cancel(bool forceCancel)
        {
            IMediaElementTray tray = ServiceLocator.Current.GetService<IMediaElementTray>();

            DialogResult result = DialogResult.Yes;
            // forceCancel, a null list or an empty tray skip the question and cancel at once.
            if (forceCancel == false && tray.MediaElements != null && tray.MediaElements.Count > 0)
            {
                result = BasicWorkflowOperation.BringToFrontMessageForm(Resources.CancelScanEditing, "<<ProductName>>",
                    MessageBoxButtons.YesNo);
            }

            // No leaves the workflow running and the tray as it was.
            if (result == DialogResult.Yes)
            {
                base.Cancel();
                BasicWorkflowOperation.ReleaseMediaElementImage(tray.MediaElements);
                tray.RemoveAll();
                // Collect, run pending finalizers, collect again: objects freed by those
                // finalizers are reclaimed too, so released images leave memory now.
                GC.Collect();
                GC.WaitForPendingFinalizers();
                GC.Collect();
            }
        }

        public override void Finish()
        {
            IMediaElementTray tray = ServiceLocator.Current.GetService<IMediaElementTray>();

            // With no tray or no elements, finish without asking.
            DialogResult result = DialogResult.Yes;
            if (tray != null && tray.MediaElements != null)
            {
                foreach (Core.Media.MediaElement mediaElement in tray.MediaElements)
                {
                    // Only an Image not yet sent triggers the question, asked once at the first
                    // one found.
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
                base.Finish();
                // base.Finish runs even without a tray; only the release needs one.
                if (tray != null)
                {
                    BasicWorkflowOperation.ReleaseMediaElementImage(tray.MediaElements);
                    tray.RemoveAll();
                }
            }
        }
    }
}
