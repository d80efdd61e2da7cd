/*
 * Hosts the main window: a black, double-buffered form whose scrollable root panel holds four
 * panels, which are registered with the region manager as named regions for other code to fill.
 * The constructor builds the controls and fixes the minimum client and form sizes. It restores the
 * saved location and size within the screen limits, wires the scroll bars and events, and creates
 * the handle early. Sizes follow the primary screen: MinimumFormSize and ResizeForm shrink the
 * fixed minimum in proportion when it does not fit, and the display-settings handler applies this
 * again when the screen changes. On closing the form cancels workflows, and once closed it saves
 * its window state to the settings that the next start reads back.
 */
#region using declarations

using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using CommonControls;
using CommonControls.Forms;
using CommonControls.Scroll;
using Inkjet.Core;
using Inkjet.Core.Navigation;
using Inkjet.Core.Regions;
using Inkjet.Core.Workflow;
using IHelpFileManager = AiOPrinterTools.IHelpFileManager;
using Inkjet.Automation;
using Microsoft.Win32;
using Inkjet.Diagnostics.Logging;
#endregion

namespace Inkjet.HomeCenter.Winform
{
    /// <summary>
    /// Summary description for ContainerForm.
    /// </summary>
    [DesignerCategory("form")]
    public class ContainerForm : BlackFadeForm, IScrollManager
    {
        #region Private Fields

        #region Child Panels
        /// <summary>
        /// Fixed client-area minimum. It becomes the root panel's AutoScrollMinSize, so the panel
        /// scrolls instead of squeezing its content below 935x677, and it is also passed to the
        /// background drawer.
        /// </summary>
        readonly Size m_MinimumClientSize;
        /// <summary>
        /// Fixed outer minimum (951x708) before any fitting to the screen; MinimumFormSize and
        /// ResizeForm derive the effective limit from it.
        /// </summary>
        readonly Size m_MinimumFormSize;

        private IContainer components;
        private Panel m_RootPanel;
        private SinglePanel m_NavigationPanel;
        private SinglePanel m_HeadPanel;
        private TableLayoutPanel m_TableLayoutPanel;
        private SinglePanel m_WorkspacePanel;
        private SinglePanel m_TrayPanel;
        #endregion Child Panels

        /// <summary>
        /// Resolved from the service locator before InitializeComponent runs, but the panels are
        /// registered with it as regions only after they exist.
        /// </summary>
        IRegionManager m_RegionManager;
        IAsyncResult m_InvokeResult;
        InternalScrollbars m_Scrollbars;

        #endregion Private Fields

        #region Private Properties

        private IAsyncResult InvokeResult
        {
            get
            {
                return m_InvokeResult;
            }
        }

        #endregion Private Properties

        #region Public Properties

        /// <summary>
        /// Gets MinimumFormSize.
        /// </summary>
        public Size MinimumFormSize
        {
            // The fixed minimum is used only when it is strictly smaller than the primary working
            // area in both width and height; otherwise a proportional fit from ResizeForm is
            // returned.
            get
            {
                Size size = m_MinimumFormSize;
                //when the minmun size smaller than screen,we support the size is the m_MinimumFormSize;
                if (size.Height < Screen.PrimaryScreen.WorkingArea.Height && m_MinimumFormSize.Width < Screen.PrimaryScreen.WorkingArea.Width)
                {
                    return m_MinimumFormSize;
                }
                else
                {
                    //when the minimun size is not smaller than the screen size, resize the minimun size proportionately
                    return ResizeForm(m_MinimumFormSize, new Size(Screen.PrimaryScreen.WorkingArea.Width, Screen.PrimaryScreen.WorkingArea.Height));
                }
            }
        }

        /// <summary>
        /// Gets MaxmumFormSize.
        /// </summary>
        public Size MaxmumFormSize
        {
            get
            {
                // Uses the full screen bounds, not the working area, so the taskbar is inside this
                // upper limit.
                Rectangle rect = Screen.PrimaryScreen.Bounds;
                return new Size(rect.Width, Screen.PrimaryScreen.Bounds.Height);
            }
        }

        /// <summary>
        /// Gets MinimumClientSize.
        /// </summary>
        public Size MinimumClientSize
        {
            get
            {
                return m_MinimumClientSize;
            }
        }
        #endregion Public Properties

        #region Constructors

        /// <summary>
        /// HomeCenter.Winform.ContainerForm Constructor.
        /// </summary>
        public ContainerForm()
        {
            m_MinimumClientSize = new Size(935, 677);
            m_MinimumFormSize = new Size(951, 708);

            m_RegionManager = ServiceLocator.Current.GetService<IRegionManager>();

            // Must run first, because the steps after it use m_RootPanel and the panels it
            // creates.
            InitializeComponent();
            //when I adjust the size between the resolution1920*1080 and 1024*768
            //The form should adjust the width and height proportionately.
            InitializeMinimumFormSize();
            InitilizeSettings();

            InitializeScrollBars();

            // These names are the keys under which other code places content into the four panels.
            m_RegionManager.CreateRegion(m_WorkspacePanel, "WorkspaceRegion");
            m_RegionManager.CreateRegion(m_TrayPanel, "PictureTrayRegion");
            m_RegionManager.CreateRegion(m_HeadPanel, "HeadRegion");
            m_RegionManager.CreateRegion(m_NavigationPanel, "BottomRegion");

            FormClosing += new FormClosingEventHandler(ContainerForm_FormClosing);
            HelpRequested += new HelpEventHandler(ContainerForm_HelpRequested);

            // must init handle, because in runtime mode, the Parent container does not show before
            // formManager register it. and there is always an exception thrown by after use 
            // dispatcher.CheckAccess. so use this.CreateHandle() to init the handle first.
            CreateHandle();

            Icon = CommonControls.Properties.Resources.AiO;
        }

        #endregion Constructors

        #region Protected Methods

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion Protected Methods

        #region Private Methods

        /// <summary>
        /// These helpers write to Logger with ContainerForm as the source type.
        /// </summary>
        public static void Log(Exception ex)
        {
            Logger.Log(typeof(ContainerForm), ex);
        }
        public static void Log(string message)
        {
            Logger.Log(typeof(ContainerForm), message);
        }
        public static void Log(string message, int succ) // 1-succ; 0: fail
        {
            Logger.Log(typeof(ContainerForm), message, succ);
        }

        /// <summary>
        /// Applies the saved size and location, then subscribes to display changes and to
        /// FormClosed, where those settings are written back.
        /// </summary>
        private void InitilizeSettings()
        {
            InitializeContainerSizeLocation();
            // SystemEvents raises static events, so the handler keeps a reference to this form for
            // as long as it stays subscribed.
            SystemEvents.DisplaySettingsChanged += new EventHandler(SystemEvents_DisplaySettingsChanged);
            FormClosed += new FormClosedEventHandler(ContainerForm_FormClosed);
        }
        /// <summary>
        /// if the MaxmumFormSize  increased when dpi adjusted , the MinimumFormSize should be adjusted
        /// </summary>
        void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e)
        {
            // First restores the fixed minimum when the screen bounds exceed the minimum client
            // size, and grows the form if it is now below that minimum.
            if (MaxmumFormSize.Width > m_MinimumClientSize.Width && MaxmumFormSize.Height > m_MinimumClientSize.Height)
            {
                MinimumSize = m_MinimumFormSize;
                if (Size.Width < m_MinimumFormSize.Width || Size.Height < m_MinimumFormSize.Height)
                    Size = m_MinimumFormSize;
            }
            // If the minimum still does not fit the screen bounds, it is shrunk in proportion to
            // the working area, and the form is sized to fill the working area.
            if (MinimumSize.Width > MaxmumFormSize.Width || MinimumSize.Height > MaxmumFormSize.Height)
            {
                MinimumSize = ResizeForm(m_MinimumFormSize, new Size(Screen.PrimaryScreen.WorkingArea.Width, Screen.PrimaryScreen.WorkingArea.Height));
                Size = new Size(Screen.PrimaryScreen.WorkingArea.Width, Screen.PrimaryScreen.WorkingArea.Height);
            }
        }
        /// <summary>
        /// Initialize the form size ,when read the settings.Default.containerisformsize ,we should consider the minimunsize
        /// </summary>
        private void InitializeContainerSizeLocation()
        {
            // MinimumFormSize is already fitted to the screen, so the checks below compare the
            // saved values against the effective minimum.
            MinimumSize = MinimumFormSize;

            Point point = Properties.Settings.Default.ContainerFormLocation;
            // The (-1,-1) written after a maximized close fails this test, so the form is
            // centered. A point with either coordinate non-negative is applied as it is.
            if (point.X >= 0 || point.Y >= 0)
            {
                this.StartPosition = FormStartPosition.Manual;
                Location = point;
            }
            else
            {
                this.StartPosition = FormStartPosition.CenterScreen;
            }

            Size size = Properties.Settings.Default.ContainerFormSize;

            int WidthscreenSize, HeightscreenSize, margin, formMaxHeight, formMaxWidth;

            WidthscreenSize = Screen.PrimaryScreen.WorkingArea.Width;
            HeightscreenSize = Screen.PrimaryScreen.WorkingArea.Height;

            // With a 15-pixel margin the aspect ratio of the minimum is kept: formMaxHeight holds
            // the width that matches the working height less the margin, and formMaxWidth holds
            // the height that matches the working width less the margin.
            if (MinimumFormSize.Width > WidthscreenSize || MinimumFormSize.Height > HeightscreenSize)
            {
                margin = 15;

                formMaxHeight = (HeightscreenSize - margin) * MinimumFormSize.Width / MinimumFormSize.Height;
                formMaxWidth = (WidthscreenSize - margin) * MinimumFormSize.Height / MinimumFormSize.Width;

                // If that width fits the screen, the height is the limit; otherwise the width is.
                if (formMaxHeight < WidthscreenSize)
                {
                    Size = new Size(formMaxHeight, HeightscreenSize - margin);
                }
                else
                {
                    Size = new Size(WidthscreenSize - margin, formMaxWidth);
                }
            }
            else
            {
                // The saved size is used only if it lies between MinimumFormSize inclusive and
                // MaxmumFormSize exclusive in both dimensions. The (-1,-1) saved after a maximized
                // close is below the minimum, so it yields MinimumFormSize.
                if (size.Width < MinimumFormSize.Width || size.Height < MinimumFormSize.Height ||
                    size.Width >= MaxmumFormSize.Width || size.Height >= MaxmumFormSize.Height)
                {
                    Size = MinimumFormSize;
                }
                else
                {
                    Size = size;
                }
            }

        }
        private void InitializeMinimumFormSize()
        {
            // Form-level autoscroll is off. Scrolling is done by the root panel, which gets the
            // client minimum and the InternalScrollbars.
            AutoScroll = false;
            m_RootPanel.AutoScrollMinSize = MinimumClientSize;
        }

        private void InitializeScrollBars()
        {
            m_Scrollbars = new InternalScrollbars(m_RootPanel);
        }

        private void ContainerForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // Skips opening help when a child control has already handled the request.
            if (hlpevent.Handled)
                return;

            ShowMainFormHelp();
        }

        private void ContainerForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // If no workbench service is registered, closing goes ahead.
            IWorkBench workBench = ServiceLocator.Current.GetService<IWorkBench>();
            if (workBench == null)
                return;
            workBench.CancelAllWorkflows();

            // A workflow that is still current after the cancel request keeps the window open.
            if (workBench.CurrentWorkflow != null)
            {
                e.Cancel = true;
            }
        }

        private void ContainerForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // When maximized, (-1,-1) markers are stored instead of the bounds. At startup these
            // give centered placement at the minimum size.
            bool isMaximized = WindowState == FormWindowState.Maximized;
            Properties.Settings.Default.IsContainerFormMaximized = isMaximized;

            if (!isMaximized)
            {
                Properties.Settings.Default.ContainerFormLocation = Location;
                Properties.Settings.Default.ContainerFormSize = Size;
            }
            else
            {
                Properties.Settings.Default.ContainerFormLocation = new Point(-1, -1);
                Properties.Settings.Default.ContainerFormSize = new Size(-1, -1);
            }


            // Without this call the changed values last only for the current run.
            Properties.Settings.Default.Save();
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // Base is not called, so BackgroundDrawer paints the whole background. It is offset by
            // the root panel's scroll position so that it moves with the scrolled content.
            BackgroundDrawer.Draw(e.Graphics, Width, Height, m_RootPanel.AutoScrollPosition, m_MinimumClientSize);
        }


        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
        }
        protected override bool ProcessDialogKey(Keys keyData)
        {
            return base.ProcessDialogKey(keyData);
        }

        /// <summary>
        /// Show The Main Windoew help
        /// </summary>
        private void ShowMainFormHelp()
        {
            // "1" is the help ID used when no page is current. A current page with an empty HelpID
            // opens the table of contents instead.
            string id = "1";
            INavigationService navService = ServiceLocator.Current.GetService<INavigationService>();

            if (navService.CurrentWorkflow != null && navService.CurrentWorkflow.CurrentPage != null)
            {
                id = navService.CurrentWorkflow.CurrentPage.HelpID;
            }

            IHelpFileManager hlpManager = ServiceLocator.Current.GetService<IHelpFileManager>();

            try
            {
                if (string.IsNullOrEmpty(id))
                {
                    hlpManager.OpenHelpTableOfContent();
                }
                else
                {
                    hlpManager.OpenHelp(id);
                }

            }
            catch (Exception ex)
            {
                // Errors from the help manager are logged at level 3 and not rethrown.
                LoggerManager.Write(ex, 3, this);
            }
        }
        /// <summary>
        /// when the machine use the resolution 1920*1080 ,we need to resize the form proportionately.
        /// </summary>
        /// <param name="originalSize">the original form size</param>
        /// <param name="targetSize">the resolution of the machine</param>
        /// <returns></returns>
        private Size ResizeForm(Size originalSize, Size targetSize)
        {
            // Starting from 1x1 and scales of 1 means zero or negative input sizes still give a
            // non-zero result and never divide by zero.
            int width = 1, height = 1;
            double originalScale = 1;
            double targetScale = 1;

            if (originalSize.Height > 0 && targetSize.Height > 0)
            {
                originalScale = (double)originalSize.Width / (double)originalSize.Height;
                targetScale = (double)targetSize.Width / (double)targetSize.Height;
            }
            // Fits the limiting side, keeping a 15-pixel margin: a wider-or-equal original is
            // fitted by width, otherwise by height. Example: 951x708 into 1024x600 gives scales
            // 1.343 < 1.707, so the height is 585 and the width is 585*951/708 = 785 after integer
            // division, giving 785x585. Into 800x768 the width is 785 and the height is
            // 785*708/951 = 584.
            if (originalScale >= targetScale)
            {
                width = (targetSize.Width - 15) > 0 ? (targetSize.Width - 15) : width;
                if (originalSize.Width > 0)
                {
                    height = width * originalSize.Height / originalSize.Width;
                }
            }
            else
            {
                //resize the height,the width is a variable which stands the new width
                height = (targetSize.Height - 15) > 0 ? (targetSize.Height - 15) : height;
                if (originalSize.Height > 0)
                {
                    width = height * originalSize.Width / originalSize.Height;
                }
            }
            //get the new size
            return new Size(width, height);
        }

        /// <summary>
        /// Layout is suspended while the panels are nested: the root holds the table, navigation
        /// and head panels, and the table holds the workspace in row 0 and the tray in row 1.
        /// Sizes, docking and other properties come from the form's resources.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ContainerForm));
            m_RootPanel = new Panel();
            m_TableLayoutPanel = new TableLayoutPanel();
            m_TrayPanel = new SinglePanel();
            m_WorkspacePanel = new SinglePanel();
            m_NavigationPanel = new SinglePanel();
            m_HeadPanel = new SinglePanel();
            m_RootPanel.SuspendLayout();
            m_TableLayoutPanel.SuspendLayout();
            SuspendLayout();
            // 
            // m_RootPanel
            // 
            resources.ApplyResources(m_RootPanel, "m_RootPanel");
            m_RootPanel.BackColor = Color.Transparent;
            m_RootPanel.Controls.Add(m_TableLayoutPanel);
            m_RootPanel.Controls.Add(m_NavigationPanel);
            m_RootPanel.Controls.Add(m_HeadPanel);
            m_RootPanel.MinimumSize = new Size(12, 12);
            m_RootPanel.Name = "m_RootPanel";
            // 
            // m_TableLayoutPanel
            // 
            resources.ApplyResources(m_TableLayoutPanel, "m_TableLayoutPanel");
            m_TableLayoutPanel.Controls.Add(m_TrayPanel, 0, 1);
            m_TableLayoutPanel.Controls.Add(m_WorkspacePanel, 0, 0);
            m_TableLayoutPanel.Name = "m_TableLayoutPanel";
            // 
            // m_TrayPanel
            // 
            resources.ApplyResources(m_TrayPanel, "m_TrayPanel");
            m_TrayPanel.Name = "m_TrayPanel";
            // 
            // m_WorkspacePanel
            // 
            resources.ApplyResources(m_WorkspacePanel, "m_WorkspacePanel");
            m_WorkspacePanel.Name = "m_WorkspacePanel";
            // 
            // m_NavigationPanel
            // 
            resources.ApplyResources(m_NavigationPanel, "m_NavigationPanel");
            m_NavigationPanel.Name = "m_NavigationPanel";
            // 
            // m_HeadPanel
            // 
            resources.ApplyResources(m_HeadPanel, "m_HeadPanel");
            m_HeadPanel.Name = "m_HeadPanel";
            // 
            // ContainerForm
            // 
            AutoScaleMode = AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            BackColor = Color.Black;
            Controls.Add(m_RootPanel);
            DoubleBuffered = true;
            Name = "ContainerForm";
            m_RootPanel.ResumeLayout(false);
            m_TableLayoutPanel.ResumeLayout(false);
            ResumeLayout(false);
        }
        #endregion Private Methods

        #region IScrollManager Members
        /// <summary>
        /// AutoScrollPosition is reported as negative offsets once the content has been scrolled.
        /// </summary>
        public Point GetScrollBarPosition()
        {
            return m_RootPanel.AutoScrollPosition;
        }

        #endregion IScrollManager Members

    }
}
