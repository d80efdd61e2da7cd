/*
 * Builds a four-page video workflow: Browse, Playback, Edit and Finish. The constructor creates
 * the pages with their navigation commands and limits the included media categories. Start sets
 * the media source to video, loads packages, attaches each page's content from the service locator
 * by key, and then starts the base workflow at its default page or at a named one. Cancel and
 * Finish may ask for confirmation while the tray holds unsent images. On Yes they end the base
 * workflow, release images, empty both the default tray and the "VideoTray" tray, and force a
 * garbage collection.
 */
using System;
using Inkjet.Core;
using Inkjet.Core.Media;
using Inkjet.Core.Workflow;
using Inkjet.HomeCenter.Properties;
using Inkjet.HomeCenter.Winform;
using Inkjet.Core.Tray;
using Inkjet.Core.Packages;
using GUIResources = Inkjet.HomeCenter.Properties.Resources;
using System.Windows.Forms;
using Inkjet.Core.Navigation;
using Inkjet.Diagnostics;
using Inkjet.Diagnostics.Logging;

namespace Inkjet.HomeCenter.Workflow
{
    /// <summary>
    /// Define the video printing workflow.
    /// </summary>
    internal class VideoPrintingWorkflow : WorkflowBase
    {
        /// <summary>
        /// Warning message type.
        /// </summary>
        private enum WarningType : int
        {
            Reserved = 0,
            ConnectPrinter = 1,
            ClickToUnlock = 2,
        }

        #region Workflow page variables

        /// <summary>
        /// Workflow browse page.
        /// </summary>
        private WorkflowPage m_BrowsePage;

        /// <summary>
        /// Workflow video printing page.
        /// </summary>
        private WorkflowPage m_VideoPrintingPage;

        /// <summary>
        /// Workflow edit page.
        /// </summary>
        private WorkflowPage m_EditPage;

        /// <summary>
        /// Workflow finish page.
        /// </summary>
        private WorkflowPage m_FinishPage;

        #endregion

        #region Construct

        /// <summary>
        /// Initializes a new instance of the <see cref="VideoPrintingWorkflow"/> class.
        /// </summary>
        public VideoPrintingWorkflow()
        {
            InitializePages();

            // Categories set after the pages are built; video sources plus disc and external
            // storage.
            IncludedCategories = new Categories[] 
            { 
                Categories.VideoAll,
                Categories.Video,      
                Categories.OnDisc,
                Categories.ExternalStorage
            };
        }

        #endregion

        #region Initialize pages

        /// <summary>
        /// Initializes the pages.
        /// </summary>
        private void InitializePages()
        {
            /* Browse page */
            InitializeBrowsePage();

            /* Playback page */
            InitializePlaybackPage();

            /* Edit page */
            InitializeEditPage();

            /* Finish page */
            InitializeFinishPage();
        }

        /// <summary>
        /// Initializes the browse page.
        /// </summary>
        private void InitializeBrowsePage()
        {
            // "Browse" is the target of the LocateCommand on every later page, so renaming this
            // page breaks those jumps.
            m_BrowsePage = new WorkflowPage("Browse");
            m_BrowsePage.NeedTray = true;
            m_BrowsePage.DisplayName = GUIResources.BrowseVideoPageDisplayName;

            // Each command is added to NavigateCommands and also stored in its typed slot on the
            // page, so the same object serves both roles.
            NavigateCommand backCommand = new BackCommand();
            backCommand.Text = GUIResources.Back;
            m_BrowsePage.NavigateCommands.Add(backCommand);
            m_BrowsePage.BackCommand = (BackCommand)backCommand;

            NavigateCommand nextCommand = new NextCommand();
            nextCommand.Text = GUIResources.Next;
            m_BrowsePage.NavigateCommands.Add(nextCommand);
            m_BrowsePage.NextCommand = (NextCommand)nextCommand;

            NavigateCommand cancelCommand = new CancelCommand();
            cancelCommand.Text = GUIResources.Cancel;
            m_BrowsePage.NavigateCommands.Add(cancelCommand);
            m_BrowsePage.CancelCommand = (CancelCommand)cancelCommand;

            // Help topic identifiers are plain strings per page: Browse 2, Playback 7, Edit 6,
            // Finish 14.
            m_BrowsePage.HelpID = "2";

            Pages.Add(m_BrowsePage);
        }

        /// <summary>
        /// Initializes the playback page.
        /// </summary>
        private void InitializePlaybackPage()
        {
            m_VideoPrintingPage = new WorkflowPage("Playback");
            m_VideoPrintingPage.NeedTray = true;
            m_VideoPrintingPage.DisplayName = GUIResources.VideoPageDisplayName;

            // Lets the user return straight to the Browse page to pick more videos, in addition to
            // stepping Back.
            NavigateCommand locateCommand = new LocateCommand("Browse");
            locateCommand.Text = GUIResources.SelectMoreVideos;
            m_VideoPrintingPage.NavigateCommands.Add(locateCommand);

            NavigateCommand backCommand = new BackCommand();
            backCommand.Text = GUIResources.Back;
            m_VideoPrintingPage.NavigateCommands.Add(backCommand);
            m_VideoPrintingPage.BackCommand = (BackCommand)backCommand;

            NavigateCommand nextCommand = new NextCommand();
            nextCommand.Text = GUIResources.Next;
            m_VideoPrintingPage.NavigateCommands.Add(nextCommand);
            m_VideoPrintingPage.NextCommand = (NextCommand)nextCommand;

            NavigateCommand cancelCommand = new CancelCommand();
            cancelCommand.Text = GUIResources.Cancel;
            m_VideoPrintingPage.NavigateCommands.Add(cancelCommand);
            m_VideoPrintingPage.CancelCommand = (CancelCommand)cancelCommand;

            m_VideoPrintingPage.HelpID = "7";
            Pages.Add(m_VideoPrintingPage);
        }

        /// <summary>
        /// Initializes the edit page.
        /// </summary>
        private void InitializeEditPage()
        {
            m_EditPage = new WorkflowPage("Edit");
            m_EditPage.NeedTray = true;
            m_EditPage.DisplayName = GUIResources.EditPageDisplayName;

            NavigateCommand locateCommand = new LocateCommand("Browse");
            locateCommand.Text = GUIResources.SelectMore;
            m_EditPage.NavigateCommands.Add(locateCommand);

            NavigateCommand backCommand = new BackCommand();
            backCommand.Text = GUIResources.Back;
            m_EditPage.NavigateCommands.Add(backCommand);
            m_EditPage.BackCommand = (BackCommand)backCommand;

            NavigateCommand nextCommand = new NextCommand();
            nextCommand.Text = GUIResources.Next;
            m_EditPage.NavigateCommands.Add(nextCommand);
            m_EditPage.NextCommand = (NextCommand)nextCommand;

            NavigateCommand cancelCommand = new CancelCommand();
            cancelCommand.Text = GUIResources.Cancel;
            m_EditPage.NavigateCommands.Add(cancelCommand);
            m_EditPage.CancelCommand = (CancelCommand)cancelCommand;
            m_EditPage.HelpID = "6";
            Pages.Add(m_EditPage);
        }

        /// <summary>
        /// Initializes the finish page.
        /// </summary>
        private void InitializeFinishPage()
        {
            m_FinishPage = new WorkflowPage("Finish");
            m_FinishPage.NeedTray = true;
            m_FinishPage.DisplayName = GUIResources.FinishPageDisplayName;

            NavigateCommand locateCommand = new LocateCommand("Browse");
            locateCommand.Text = GUIResources.SelectMore;
            m_FinishPage.NavigateCommands.Add(locateCommand);

            NavigateCommand backCommand = new BackCommand();
            backCommand.Text = GUIResources.Back;
            m_FinishPage.NavigateCommands.Add(backCommand);
            m_FinishPage.BackCommand = (BackCommand)backCommand;

            NavigateCommand nextCommand = new NextCommand();
            nextCommand.Text = GUIResources.Next;
            // Next is disabled on Finish, the last page, so there is nowhere further to go.
            nextCommand.Enabled = false;
            m_FinishPage.NavigateCommands.Add(nextCommand);
            m_FinishPage.NextCommand = (NextCommand)nextCommand;

            // One FinishCommand fills both the cancel and finish slots, so this page has no
            // separate Cancel button.
            NavigateCommand finishCommand = new FinishCommand();
            finishCommand.Text = GUIResources.Done;
            m_FinishPage.NavigateCommands.Add(finishCommand);
            m_FinishPage.CancelCommand = (FinishCommand)finishCommand;
            m_FinishPage.FinishCommand = (FinishCommand)finishCommand;

            m_FinishPage.HelpID = "14";
            Pages.Add(m_FinishPage);
        }

        #endregion

        #region Check hardware availability

        /// <summary>
        /// Checks the workflow page's availability.
        /// </summary>
        /// <returns>If all availability check pass.</returns>
        private bool CheckAvailablity()
        {
            // Returns true unconditionally, so with this body Start never throws the not-available
            // exception.
            return true;
        }


        #endregion

        #region Operations

        /// <summary>
        /// Starts the specified page name.
        /// </summary>
        /// <param name="pageName">Name of the page.</param>
        public override void Start(string pageName)
        {
            // The media source is set to video before packages are loaded and content is attached.
            MediaCenter mc = ServiceLocator.Current.GetService<MediaCenter>();
            mc.SourceMedia = SourceMediaType.Video;

            // 初始化分类器
            LoadPackageByCategory();

            if (!CheckAvailablity())
            {
                throw new Exception("Video printing workflow is not Available.");
            }

            // Page content is fetched by string key at each start and replaces whatever content
            // the page held before.
            IWorkflowPageContent content = ServiceLocator.Current.GetService<IWorkflowPageContent>("BrowsePageContain");
            m_BrowsePage.Content = content;

            content = ServiceLocator.Current.GetService<IWorkflowPageContent>("VideoPrintingPageContain");
            m_VideoPrintingPage.Content = content;

            content = ServiceLocator.Current.GetService<IWorkflowPageContent>("EditPageContain");
            m_EditPage.Content = content;

            content = ServiceLocator.Current.GetService<IWorkflowPageContent>("FinishPageContain");
            m_FinishPage.Content = content;

            // A null name starts the base workflow at its default page; Start() without arguments
            // reaches here this way.
            if (pageName == null)
            {
                base.Start();
            }
            else
            {
                base.Start(pageName);
            }
        }

        /// <summary>
        /// Starts this instance.
        /// </summary>
        public override void Start()
        {
            Start(null);
        }

        /// <summary>
        /// Cancels this instance.
        /// </summary>
        public override void Cancel()
        {
            // A plain Cancel is not forced, so the confirmation prompt can still appear.
            Cancel(false);
        }

        public override void Cancel(bool forceCancel)
        {
            IMediaElementTray currentTray = ServiceLocator.Current.GetService<IMediaElementTray>();
            // Defaults to Yes, so a forced cancel, a null tray or an empty tray cancels with no
            // prompt.
            DialogResult dlgResult = DialogResult.Yes;

            if (!forceCancel && currentTray.MediaElements != null && currentTray.MediaElements.Count > 0)
            {
                if (CurrentPage == m_FinishPage)//当finish页面点击cancel按钮,当所有图片已经发送成功,不提示cancle editing.
                {
                    // Stops at the first Image element not yet sent; one prompt covers all of
                    // them.
                    foreach (MediaElement element in currentTray.MediaElements)
                    {
                        if (element is Image && !(element as Image).Sent)
                        {
                            dlgResult = BasicWorkflowOperation.BringToFrontMessageForm(GUIResources.CancelEditingText, "<<ProductName>>", MessageBoxButtons.YesNo);
                            break;
                        }
                    }
                }
                else
                {
                    // On any page other than Finish, a non-empty tray always prompts, whatever the
                    // sent state.
                    dlgResult = BasicWorkflowOperation.BringToFrontMessageForm(GUIResources.CancelEditingText, "<<ProductName>>", MessageBoxButtons.YesNo);
                }
            }
            IHeaderService hs = ServiceLocator.Current.GetService<IHeaderService>();
            if (dlgResult == DialogResult.Yes)
            {
                // After confirmation, the base workflow is cancelled first, then image resources
                // are released before the tray is emptied.
                base.Cancel();

                BasicWorkflowOperation.ReleaseMediaElementImage(currentTray.MediaElements);

                currentTray.RemoveAll();

                // The named "VideoTray" is a separate service from the default tray and is emptied
                // too if it is registered.
                IMediaElementTray tray = ServiceLocator.Current.GetService<IMediaElementTray>("VideoTray");
                if (tray != null)
                {
                    tray.RemoveAll();
                }

                // Collect, wait for finalizers, and collect again, so objects freed by finalizers
                // of the released images are reclaimed as well.
                GC.Collect();
                GC.WaitForPendingFinalizers();
                GC.Collect();
            }
        }

        /// <summary>
        /// Finishes this instance.
        /// </summary>
        public override void Finish()
        {
            // Starts as Yes, so finishing goes ahead without a prompt when no unsent image is
            // found.
            DialogResult result = DialogResult.Yes;

            IMediaElementTray mediaElementTray = ServiceLocator.Current.GetService<IMediaElementTray>();
            if (mediaElementTray != null && mediaElementTray.MediaElements != null)
            {
                foreach (MediaElement element in mediaElementTray.MediaElements)
                {
                    // Only an Image element whose Sent is false triggers the finish prompt; other
                    // element types never do.
                    if (element is Image && !(element as Image).Sent)
                    {
                        result = BasicWorkflowOperation.BringToFrontMessageForm(GUIResources.FinishEditingText, "<<ProductName>>", MessageBoxButtons.YesNo);
                        break;
                    }
                }
            }

            if (result == DialogResult.Yes)
            {
                // The same cleanup as Cancel follows: finish the base workflow, release images,
                // and empty both trays before the forced collection.
                base.Finish();
                BasicWorkflowOperation.ReleaseMediaElementImage(mediaElementTray.MediaElements);
                mediaElementTray.RemoveAll();
                IMediaElementTray tray = ServiceLocator.Current.GetService<IMediaElementTray>("VideoTray");
                if (tray != null)
                {
                    tray.RemoveAll();
                }


                GC.Collect();
                GC.WaitForPendingFinalizers();
                GC.Collect();
            }
        }

        #endregion
    }
}
