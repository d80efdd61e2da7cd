/*
 * Holds the home screen's list of commands and tracks which one is current. The constructor fills
 * Commands with eleven commands in a fixed order, each built around a private handler and most
 * carrying an image, and then makes the print command current. Handlers either start a named
 * workflow on the IWorkBench service or call the IVelnetoAiO service. Both services are fetched
 * from ServiceLocator at the moment the command runs. Static Log overloads send messages and
 * exceptions to the shared logger, tagged with this type.
 */
using System;
using System.Runtime.InteropServices;
using Inkjet.Core;
using Inkjet.Core.Workflow;
using Inkjet.Core.Statistics;
using Inkjet.Diagnostics.Logging;
using Inkjet.Automation;

namespace Inkjet.Home
{
    public class HomePresentationModel
    {
        //Commands property should be read-only. Use read only collection, AddRange and Clear method to allow user update.
        public ObservableObjectCollection<HomeCommand> Commands { get; private set; }

        #region Initialization
        public HomePresentationModel()
        {
            // Must exist before InitializeCommands runs, because that method adds to it.
            Commands = new ObservableObjectCollection<HomeCommand>();
            InitializeCommands();
        }
        #endregion

        #region Current Command
        /// <summary>
        /// Raised only when CurrentCommand moves to a different reference; the sender is this model
        /// and the args are empty.
        /// </summary>
        public event EventHandler CurrentCommandChanged;

        private HomeCommand m_CurrentCommand;
        public HomeCommand CurrentCommand
        {
            get
            {
                return m_CurrentCommand;
            }
            set
            {
                // This is a reference comparison, so assigning the same command again, or null
                // when it is already null, returns without raising the event.
                if (m_CurrentCommand == value)
                {
                    return;
                }

                m_CurrentCommand = value;
                // The null check covers the no-subscriber case. The assignment made inside the
                // constructor always takes this path, since no handler can be attached before
                // construction ends.
                if (CurrentCommandChanged != null)
                {
                    CurrentCommandChanged(this, EventArgs.Empty);
                }
            }
        }


        #endregion

        #region Diagnostic Logging
        /// <summary>
        /// Static, so callers need no instance; every overload tags the entry with this type rather
        /// than with the caller's type.
        /// </summary>
        public static void Log(Exception ex)
        {
            Logger.Log(typeof(HomePresentationModel), ex);
        }
        public static void Log(string message)
        {
            Logger.Log(typeof(HomePresentationModel), message);
        }
        /// <summary>
        /// succ is handed to the logger unchanged.
        /// </summary>
        public static void Log(string message, int succ)
        {
            Logger.Log(typeof(HomePresentationModel), message, succ);
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// The order of the Add calls sets each command's index in Commands: print 0, video 1, 3D
        /// 2, scan 3, templates 4, tools 5, printer tools 6, tips 7, order supplies 8, cloud
        /// printing 9, photo cards 10.
        /// </summary>
        private void InitializeCommands()
        {
            HomeCommand printCommand = new HomeCommand(OnPrintCommand);
            printCommand.Image = Properties.Resources.HomePrintUp;
            Commands.Add(printCommand);

            HomeCommand videoCommand = new HomeCommand(OnVideoCommand);
            videoCommand.Image = Properties.Resources.PrintfromVideo;
            Commands.Add(videoCommand);

            HomeCommand threeDCommand = new HomeCommand(On3DPrintingCommand);
            threeDCommand.Image = Properties.Resources.Create3DPictures;
            Commands.Add(threeDCommand);

            HomeCommand scanCommand = new HomeCommand(OnScanCommand);
            scanCommand.Image = Properties.Resources.HomeScanUp;
            Commands.Add(scanCommand);

            HomeCommand templatesCommand = new HomeCommand(OnTemplatesCommand);
            // Added without an image, unlike the other commands.
            Commands.Add(templatesCommand);

            HomeCommand toolsCommand = new HomeCommand(OnToolsCommand);
            toolsCommand.Image = Properties.Resources.HomeToolsDocumentUp;
            Commands.Add(toolsCommand);

            HomeCommand printerCommand = new HomeCommand(OnPrinterToolsCommand);
            printerCommand.Image = Properties.Resources.HomePrinterToolsUp;
            Commands.Add(printerCommand);

            HomeCommand tipsCommand = new HomeCommand(OnTipsProjectCenterCommand);
            tipsCommand.Image = Properties.Resources.HomeTipProjectCenterUp;
            Commands.Add(tipsCommand);

            HomeCommand orderCommand = new HomeCommand(OnOrderSuppliesCommand);
            orderCommand.Image = Properties.Resources.HomeOrderUp;
            Commands.Add(orderCommand);

            HomeCommand cloudSetupCommand = new HomeCommand(OnCloudPrintingCommand);
            cloudSetupCommand.Image = Properties.Resources.HomeOrderUp;
            Commands.Add(cloudSetupCommand);

            HomeCommand createPhotoCards = new HomeCommand(OnCreatePhotoCards);
            createPhotoCards.Image = Properties.Resources.HomeOrderUp;
            Commands.Add(createPhotoCards);

            // Runs last, so the print command is already in the list when it becomes current.
            CurrentCommand = printCommand;
        }

        private void OnPrintCommand()
        {
            // Looked up on each click rather than cached, so a workbench registered after this
            // model was built is still found; when none is registered, the command does nothing.
            IWorkBench bench = ServiceLocator.Current.GetService<IWorkBench>();
            if (bench == null) return;

            // The workflow is chosen by name; the other workbench handlers differ only in this
            // string.
            bench.StartWorkflow("Edit");
        }


        private void OnVideoCommand()
        {
            IWorkBench bench = ServiceLocator.Current.GetService<IWorkBench>();
            if (bench == null) return;

            bench.StartWorkflow("VideoPrinting");
        }

        private void On3DPrintingCommand()
        {
            IWorkBench bench = ServiceLocator.Current.GetService<IWorkBench>();
            if (bench == null) return;

            bench.StartWorkflow("ThreeDPrinting");
        }

        private void OnScanCommand()
        {
            IWorkBench bench = ServiceLocator.Current.GetService<IWorkBench>();
            if (bench == null) return;

            bench.StartWorkflow("Scan");
        }

        private void OnTemplatesCommand()
        {
        }

        private void OnToolsCommand()
        {
            IWorkBench bench = ServiceLocator.Current.GetService<IWorkBench>();
            if (bench == null) return;

            bench.StartWorkflow("Tools");
        }
            
        private void OnPrinterToolsCommand()
        {
            IVelnetoAiO aioHandler = ServiceLocator.Current.GetService<IVelnetoAiO>();
            // Passes false here; the cloud-printing command calls the same method with true.
            aioHandler.OpenPrintTools(false);
        }

        private void OnTipsProjectCenterCommand()
        {
            IVelnetoAiO aioHandler = ServiceLocator.Current.GetService<IVelnetoAiO>();
            aioHandler.OpenTipAndProjectCenter();
        }

        private void OnOrderSuppliesCommand()
        {
            IVelnetoAiO aioHandler = ServiceLocator.Current.GetService<IVelnetoAiO>();
            aioHandler.OpenOrderSupplies();

            // Statistics are recorded only after the supplies window has opened. Any failure here
            // is logged at medium priority instead of propagating, so counting cannot stop the
            // command.
            try
            {
                DataCollector collector = new DataCollector();
                // Adds one to the order-supplies menu counter each time the command runs.
                collector.IncreateDataField(StatisticsDataType.NumberTimesOrderSuppliesMenu, 1);
            }
            catch (Exception exp)
            {
                LoggerManager.Write(exp, LogPriority.Medium, this);
            }

            
        }

        private void OnCloudPrintingCommand()
        {
            IVelnetoAiO aioHandler = ServiceLocator.Current.GetService<IVelnetoAiO>();
            aioHandler.OpenPrintTools(true);

        }

        private void OnCreatePhotoCards()
        {
            IVelnetoAiO aioHandler = ServiceLocator.Current.GetService<IVelnetoAiO>();
            aioHandler.CreatePhotoCards();
        }

        #region Native Methods
        /// <summary>
        /// Win32 window helpers; SW_RESTORE and SW_SHOWMINIMIZED are ShowWindow show-command
        /// values.
        /// </summary>
        [DllImport("user32.dll")]
        static extern int ShowWindow(IntPtr hWnd, int nCmdShow);

        private const int SW_RESTORE = 9;
        private const int SW_SHOWMINIMIZED = 2;

        [DllImport("user32.dll")]
        private static extern int SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        private static extern int IsIconic(IntPtr hWnd);
        
                
        /// <summary>
        /// Values match the Win32 VirtualAlloc allocation types and combine bitwise, for example
        /// MEM_COMMIT | MEM_RESERVE = 0x3000.
        /// </summary>
        enum MemoryAllocationType : uint
        {
            MEM_COMMIT = 0x1000,
            MEM_RESERVE = 0x2000,
            MEM_RESET = 0X80000,
        }

        /// <summary>
        /// Win32 page-protection values, passed as VirtualAlloc's flProtect argument.
        /// </summary>
        private enum MemoryProtection : uint
        {
            PAGE_EXECUTE = 0x10,
            PAGE_EXECUTE_READ = 0x20,
            PAGE_EXECUTE_READWRITE = 0x40,
            PAGE_EXECUTE_WRITECOPY = 0x80,
            PAGE_NOACCESS = 0x01,
            PAGE_READONLY = 0x02,
            PAGE_READWRITE = 0x04,
            PAGE_WRITECOPY = 0x08
        }

        /// <summary>
        /// Win32 free-type values, passed as VirtualFree's dwFreeType argument.
        /// </summary>
        private enum MemoryFreeType : uint
        {
            MEM_DECOMMIT = 0x4000,
            MEM_RELEASE = 0x8000,
        }

        [DllImport("kernel32.dll", SetLastError = true)]
        static extern IntPtr VirtualAlloc(IntPtr lpAddress, UIntPtr dwSize, MemoryAllocationType flAllocationType, MemoryProtection flProtect);

        [DllImport("kernel32.dll", SetLastError = true)]
        static extern bool VirtualFree(IntPtr lpAddress, UIntPtr dwSize, MemoryFreeType dwFreeType);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool SetDllDirectory(string lpPathName);

        /// <summary>
        /// Binds explicitly to the Unicode export, so strings are marshalled as UTF-16; nSize is
        /// the capacity of lpDst in characters.
        /// </summary>
        [DllImport("Kernel32.dll", EntryPoint =
             "ExpandEnvironmentStringsW",
              CharSet = CharSet.Unicode, ExactSpelling = true)]
        private static extern uint ExpandEnvironmentStrings(
            string lpSrc, System.Text.StringBuilder lpDst, int nSize);
        #endregion
        #endregion
    }
}
