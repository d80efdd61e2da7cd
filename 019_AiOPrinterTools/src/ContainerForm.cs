/*
 * Hosts the application's main window, which hands its heading, workspace and navigation panels to
 * the region manager as the named regions "HeadRegion", "WorkspaceRegion" and "BottomRegion", and
 * reads the views placed there back lazily through the strip properties. Callers switch content
 * through Show, which swaps the current control in the workspace region, re-adds the workspace
 * view, lays out the three strips and then reveals the new control, while ShowHomeForm resets
 * everything to the home state. Window size and position come from saved settings clamped against
 * the screen, are scaled down to the screen when the minimum does not fit, and are saved again
 * when the form closes. Calls that can arrive from other threads are marshalled onto the UI thread
 * first.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Forms;
using AiOPrinterTools.Properties;
using CommonControls.Forms;
using CommonControls.Scroll;
using Inkjet.Core;
using Inkjet.Core.Regions;
using Inkjet.Diagnostics.Logging;
using Inkjet.Windows;

namespace AiOPrinterTools
{
    [System.ComponentModel.DesignerCategory("form")]
    public partial class ContainerForm : BlackFadeForm, IWindowManager
    {
        /// <summary>
        /// Filled once in the constructor and used only there to create the three regions; every
        /// other method looks the service up again through ServiceLocator.
        /// </summary>
        private IRegionManager m_RegionManager;

        private readonly Size m_MinimumClientSize = new Size(935,677);
        private HeadingForm m_HeadingForm;
        private const int BorderWidth = 0;
        /// <summary>
        /// Starts as an empty placeholder control so the first assignment to CurrentMainForm has a
        /// non-null old control to hide and remove from the workspace region.
        /// </summary>
        private Control m_CurrentMainForm = new Control();
        private WorkspaceForm m_WorkspaceForm;
        private NavigationForm m_NavigationForm;

        private readonly Size m_MinimumFormSize = new Size(951,708);
        private InternalScrollbars m_Scrollbars;

        public IHeadingStrip HeadingStrip
        {
            get
            {
                // Resolved on first read from the first view in "HeadRegion"; it stays null if
                // that view is not a HeadingForm, and SetFormSizeLocation, ShowHomeForm and
                // InitializeChildForm use the field directly, so this getter must have run with a
                // view in place before any of them.
                if (m_HeadingForm == null)
                {
                    var regionManager = ServiceLocator.Current.GetService<IRegionManager>();
                    m_HeadingForm = regionManager.Regions["HeadRegion"].Views[0] as HeadingForm;
                }
                return m_HeadingForm;
            }
        }

        public INavigationStrip NavigationStrip
        {
            get
            {
                // Filled the same way from "BottomRegion"; m_NavigationForm stays null until this
                // getter has been read, and the layout and home methods rely on the field being
                // set.
                if (m_NavigationForm == null)
                {
                    var regionManager = ServiceLocator.Current.GetService<IRegionManager>();
                    m_NavigationForm = regionManager.Regions["BottomRegion"].Views[0] as NavigationForm;
                }
                return m_NavigationForm;
            }
        }

        private WorkspaceForm WorkspaceForm
        {
            get
            {
                if (m_WorkspaceForm == null)
                {
                    var regionManager = ServiceLocator.Current.GetService<IRegionManager>();
                    m_WorkspaceForm = regionManager.Regions["WorkspaceRegion"].Views[0] as WorkspaceForm;
                }
                return m_WorkspaceForm;
            }
        }

        private Control CurrentMainForm
        {
            get { return m_CurrentMainForm; }
            set
            {
                // Assigning the control that is already current does nothing, so a repeated Show
                // of the same control neither re-lays out nor re-shows it.
                if (m_CurrentMainForm == value)
                {
                    return;
                }

                SuspendLayout();

                Control oldForm = CurrentMainForm;
                oldForm.Hide();

                m_CurrentMainForm = value;
                // The incoming control stays hidden while the old one is removed from the region,
                // the workspace view is re-added and the sizes are reset, and it is shown only
                // after that layout is done.
                m_CurrentMainForm.Hide();

                var regionManager = ServiceLocator.Current.GetService<IRegionManager>();
                var workspaceRegion = regionManager.Regions["WorkspaceRegion"];
                workspaceRegion.Remove(oldForm);

                SetupMainForm();
                SetFormSizeLocation();
                m_CurrentMainForm.Show();
                ResumeLayout(true);
            }
        }

        public ContainerForm()
        {
            InitializeComponent();

            // Regions are created only when the service is registered; the strip and workspace
            // getters later index these regions by name and assume they exist.
            m_RegionManager = ServiceLocator.Current.GetService<IRegionManager>();
            
            if (m_RegionManager != null)
            {
                m_RegionManager.CreateRegion(m_WorkspacePanel, "WorkspaceRegion");
                m_RegionManager.CreateRegion(m_HeadPanel, "HeadRegion");
                m_RegionManager.CreateRegion(m_NavigationPanel, "BottomRegion");
            }

            InitializeMinimumFormSize();
            InitializeContainerSizeLocation();
            InitializeScrollBars();
            Icon = Resources.AiO;

            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
        }

        private void m_HeadingForm_HCHelpButtonClicked(object sender, EventArgs e)
        {
            ShowMainFormHelp();
        }

        private void InitializeContainerSizeLocation()
        {
            MinimumSize = MinimumFormSize;
            Point location = Settings.Default.ContainerFormLocation;
            // Closing while maximized saves (-1, -1), which fails both tests here, so the window
            // is centred; any saved coordinate of zero or more is restored as is.
            if ( location.X >= 0 || location.Y >= 0 )
            {
                StartPosition = FormStartPosition.Manual;
                Location = Settings.Default.ContainerFormLocation;
            }
            else
            {
                StartPosition = FormStartPosition.CenterScreen;
            }

            Size size = Settings.Default.ContainerFormSize;
            //Added this condition to initialize the GUI size according to the screen size.
            int hscreen = Screen.PrimaryScreen.WorkingArea.Width;
            int iscreen = Screen.PrimaryScreen.WorkingArea.Height;
            // When the minimum fits the working area, a saved size is used only if it is at least
            // the minimum and strictly smaller than the screen bounds; the (-1, -1) saved for a
            // maximized window fails this and falls back to MinimumFormSize.
            if (MinimumFormSize.Width <= hscreen && MinimumFormSize.Height <= iscreen)
            {
                if (size.Width >= MinimumFormSize.Width && size.Height >= MinimumFormSize.Height && size.Width < MaxmumFormSize.Width && size.Height < MaxmumFormSize.Height)
                {
                    Size = size;
                }
                else
                {
                    Size = MinimumFormSize;
                }
            }
            else
            {
                // Otherwise the minimum's aspect ratio is kept: the width that fits the working
                // height less 15 pixels is tried first, and if it is not narrower than the screen,
                // the width is fitted instead and the height is derived from it.
                int decrement = 15;
                int w = (iscreen - decrement) * MinimumFormSize.Width / MinimumFormSize.Height;
                int h = (hscreen - decrement) * MinimumFormSize.Height / MinimumFormSize.Width;
                if ( w < hscreen ) 
                {
                    Size = new Size(w, iscreen - decrement);
                }
                else
                {
                    Size = new Size(hscreen - decrement, h);
                }
            }
        }

        private void InitializeMinimumFormSize()
        {
            AutoScroll = false;
            // Scrolling is left to the root panel, whose scroll minimum is the minimum client
            // size, so content below that size scrolls instead of shrinking.
            m_RootPanel.AutoScrollMinSize = MinimumClientSize;
        }

        public Form MainForm
        {
            get { return this; }
        }

        public Size MinimumClientSize
        {
            get
            {
                return m_MinimumClientSize;
            }
        }

        public Size MinimumFormSize
        {
            get
            {
                // Returned unchanged only when it is strictly smaller than the working area in
                // both dimensions; otherwise it is shrunk to fit by ResizeForm while keeping its
                // aspect ratio.
                if (m_MinimumFormSize.Height < Screen.PrimaryScreen.WorkingArea.Height && m_MinimumFormSize.Width < Screen.PrimaryScreen.WorkingArea.Width)
                {
                    return m_MinimumFormSize;
                }
                else
                {
                    return ResizeForm(m_MinimumFormSize, new Size(Screen.PrimaryScreen.WorkingArea.Width, Screen.PrimaryScreen.WorkingArea.Height));
                }
            }
        }

        public Size MaxmumFormSize
        {
            get
            {
                // Uses the full screen bounds rather than the working area, so it includes the
                // space taken by the taskbar.
                return new Size(Screen.PrimaryScreen.Bounds.Width, Screen.PrimaryScreen.Bounds.Height); 
            }
        }

        private void SetupMainForm()
        {
            var regionManager = ServiceLocator.Current.GetService<IRegionManager>();
            var workspaceRegion = regionManager.Regions["WorkspaceRegion"];
            // The workspace view is added only if absent, so calling this both from the
            // CurrentMainForm setter and from ShowHomeForm never adds it twice.
            if (!workspaceRegion.Views.Contains(WorkspaceForm))
            {
                workspaceRegion.Add( WorkspaceForm );
            }
            workspaceRegion.Activate(WorkspaceForm);

            WorkspaceForm.TabIndex = 0;
            WorkspaceForm.TabStop = true;
            WorkspaceForm.Dock = DockStyle.Fill;
        }

        private void SetFormSizeLocation()
        {
            MinimumSize = MinimumFormSize;

            // Sizes are computed from the client size but never below the minimum client size; the
            // workspace panel gets whatever height is left between the heading and navigation
            // strips.
            int width = Math.Max(ClientSize.Width, MinimumClientSize.Width);
            int height = Math.Max(ClientSize.Height, MinimumClientSize.Height);
            var size = new Size(width, height);

            m_HeadingForm.Size = new Size(size.Width, m_HeadingForm.Height);

            int expectedWidth = size.Width;
            m_NavigationForm.Size = new Size(expectedWidth, m_NavigationForm.Height);
            // The width is assigned again if the first Size assignment did not leave the
            // navigation strip at the expected width.
            if (m_NavigationForm.Width != expectedWidth)
            {
                m_NavigationForm.Width = size.Width;
            }

            m_WorkspacePanel.Size = new Size(size.Width, size.Height - m_NavigationForm.Height - m_HeadingForm.Height);

            m_HeadingForm.Location = new Point(0, 0);
            m_WorkspacePanel.Location = new Point(0, m_HeadingForm.Height);
            m_NavigationForm.Location = new Point(0, m_HeadingForm.Height + m_CurrentMainForm.Height);
        }

        public void Show(Control form)
        {
            if (form == null)
            {
                throw new ArgumentNullException("form");
            }

            // Called from another thread, it re-enters itself synchronously on the UI thread
            // through Invoke and returns once that call has finished.
            if (InvokeRequired)
            {
                MethodInvoker method = () => Show(form);
                Invoke(method);
                return;
            }

            CurrentMainForm = form;

            // Focus goes to the heading strip, then to the accept button if one is set and it is a
            // Control.
            ActiveControl = m_HeadingForm;

            if (AcceptButton != null)
            {
                var ctrl = AcceptButton as Control;
                if (ctrl != null)
                {
                    ctrl.Focus();
                }
            }
        }

        public void ShowHomeForm()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(ShowHomeForm));
                return;
            }

            // The workflow page is reset before the workspace is switched in, and accept and
            // cancel buttons are cleared so keys bound to the previous page no longer fire.
            if (WorkspaceForm.WorkflowPageContent != null)
            {
                WorkspaceForm.WorkflowPageContent.Reset();
            }
            WorkspaceForm.OnFormSwitchedIn();

            AcceptButton = null;
            CancelButton = null;

            SetSelectPrinterState(true);

            // Passing null for all three clears the navigation strip's actions on the home page.
            m_NavigationForm.SetActions(null, null, null);

            SetupMainForm();
            ActiveControl = m_HeadingForm;

            m_HeadingForm.NavigateText = WorkspaceForm.NavigateText;
            m_HeadingForm.NavigatePictureName = WorkspaceForm.NavigatePictureName;
            m_HeadingForm.AtHome = true;

            m_HeadingForm.HelpId = "8";
            m_NavigationForm.EnableSelectPrinter = true;
        }

        public void EnableUI()
        {
            SetUIEnable(true);
        }

        public void DisableUI()
        {
            SetUIEnable(false);
        }

        private void SetUIEnable(bool enable)
        {
            if (InvokeRequired)
            {
                MethodInvoker method = () => SetUIEnable(enable);
                Invoke(method);
                return;
            }

            // Disabling the form disables all its child controls with it; like Show, this marshals
            // itself onto the UI thread when needed.
            Enabled = enable;
        }

        private void ContainerForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            var workbench = ServiceLocator.Current.GetService<IWorkBench>();
            // Closing is cancelled when the workbench reports that not every workflow could be
            // ended; with no workbench registered the form closes normally.
            if (workbench != null && !workbench.EndAllWorkflows())
            {
                e.Cancel = true;
            }
        }

        private void ContainerForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // A help request already handled by a child control is left alone.
            if (hlpevent.Handled)
            {
                return;
            }
            ShowMainFormHelp();
        }

        private void ShowMainFormHelp()
        {
            // An empty help id, including the case where the heading strip is not resolved yet,
            // opens the help table of contents instead of a topic.
            string helpID = m_HeadingForm != null ? m_HeadingForm.HelpId : string.Empty;

            var helpManager = ServiceLocator.Current.GetService<IHelpFileManager>();
            if (helpManager == null)
            {
                return;
            }
            try
            {
                if (string.IsNullOrEmpty(helpID))
                {
                    helpManager.OpenHelpTableOfContent();
                }
                else
                {
                    helpManager.OpenHelp(helpID);
                }
            }
            catch (FileNotFoundException ex)
            {
                string message = string.Format(Resources.FailToOpenHelpFileWithFilename, ex.FileName);
                LoggerManager.Write(ex, message, LogLevel.Error, this);
                MessageForm.Show(message, "<<VELNETOAiOPrinterTools>>", MessageBoxButtons.OK, Resources.AiO);
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogLevel.Error, this);
            }            
        }

        private void SetSelectPrinterState(bool enable)
        {
        }

        private void ContainerForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            bool maximized = WindowState == FormWindowState.Maximized;
            Settings.Default.IsContainerFormMaximized = maximized;
            // For a maximized window the location and size are stored as (-1, -1) so that the next
            // start centres the window at the minimum size, and only the maximized flag is
            // restored in OnLoad.
            if (!maximized)
            {
                Settings.Default.ContainerFormLocation = Location;
                Settings.Default.ContainerFormSize = Size;
            }
            else
            {
                Settings.Default.ContainerFormLocation = new Point(-1, -1);
                Settings.Default.ContainerFormSize = new Size(-1, -1);
            }

            Settings.Default.Save();
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // The background is drawn across the whole form size, offset by the root panel's
            // scroll position, with the image scaled relative to the minimum client size.
            BackgroundDrawer.Draw(e.Graphics, Width, Height, m_RootPanel.AutoScrollPosition, m_MinimumClientSize);
        }

        private void InitializeScrollBars()
        {
            m_Scrollbars = new InternalScrollbars(m_RootPanel);
        }

        private void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e)
        {
            Size maxSize = MaxmumFormSize;

            if (maxSize.Width > m_MinimumClientSize.Width && maxSize.Height > m_MinimumClientSize.Height)
            {
                MinimumSize = m_MinimumFormSize;

                if (Size.Width < m_MinimumFormSize.Width || Size.Height < m_MinimumFormSize.Height)
                {
                    Size = m_MinimumFormSize;
                }
            }

            if (MinimumSize.Width > MaxmumFormSize.Width || MinimumSize.Height > MaxmumFormSize.Height)
            {
                MinimumSize = ResizeForm(m_MinimumFormSize, new Size(Screen.PrimaryScreen.WorkingArea.Width, Screen.PrimaryScreen.WorkingArea.Height));
                Size = new Size(Screen.PrimaryScreen.WorkingArea.Width, Screen.PrimaryScreen.WorkingArea.Height);
            }
        }

        private Size ResizeForm(Size originalSize, Size targetSize)
        {
            // The defaults of 1 are what is returned when a target dimension is 15 pixels or less,
            // and an aspect ratio of 1 is used when either height is zero.
            int width = 1;
            int height = 1;
            double aspectRatioOriginal = 1;
            double aspectRatioTarget = 1;

            if (originalSize.Height > 0 && targetSize.Height > 0)
            {
                aspectRatioOriginal = (double)originalSize.Width / originalSize.Height;
                aspectRatioTarget = (double)targetSize.Width / targetSize.Height;
            }

            // The limiting axis is fitted to the target less 15 pixels and the other axis is
            // scaled to keep the original ratio; for 951 x 708 into 1280 x 680 the target is
            // wider, so the height becomes 665 and the width 665 * 951 / 708 = 893.
            if (aspectRatioOriginal >= aspectRatioTarget)
            {
                width = targetSize.Width - 15 > 0 ? targetSize.Width - 15 : width;
                if (originalSize.Width > 0)
                {
                    height = width * originalSize.Height / originalSize.Width;
                }
            }
            else
            {
                height = targetSize.Height - 15 > 0 ? targetSize.Height - 15 : height;
                if (originalSize.Height > 0)
                {
                    width = height * originalSize.Width / originalSize.Height;
                }
            }

            return new Size(width, height);
        }

        protected override void OnLoad(EventArgs e)
        {
            // The saved maximized state is applied after the base load, and the home page is shown
            // last so it is laid out in the final window state.
            base.OnLoad(e);

            if (Settings.Default.IsContainerFormMaximized)
            {
                WindowState = FormWindowState.Maximized;
            }

            ShowHomeForm();
        }

        /// <summary>
        /// Uses the strip fields directly, so HeadingStrip and NavigationStrip must have been read
        /// first; each call adds another help-button handler.
        /// </summary>
        public void InitializeChildForm()
        {
            m_HeadingForm.TabIndex = 3;
            m_HeadingForm.TabStop = false;
            m_HeadingForm.Anchor = ( ( AnchorStyles.Top | AnchorStyles.Left ) | AnchorStyles.Right );
            m_HeadingForm.HCHelpButtonClicked += m_HeadingForm_HCHelpButtonClicked;

            m_NavigationForm.TabIndex = 1;
            m_NavigationForm.TabStop = true;
            m_NavigationForm.Anchor = ( ( AnchorStyles.Bottom | AnchorStyles.Left ) | AnchorStyles.Right );

            m_WorkspacePanel.TabIndex = 0;
            m_WorkspacePanel.TabStop = true;
            m_WorkspacePanel.Anchor = ( ( ( AnchorStyles.Top | AnchorStyles.Bottom ) | AnchorStyles.Left ) | AnchorStyles.Right );
        }
    }
}
