/*
 * Runs one administrative command chosen by the first command-line argument. Main hands all
 * arguments to AdminUtility.Run, which lowercases the first one, looks it up in a table the
 * constructor fills, and calls the matching operation with the remaining arguments. The firewall
 * and service operations read a subcommand and then a list of items, and each item runs in its own
 * try, so one failure is printed and logged while the later items still run. The hardware scan
 * walks the device setup classes through cfgmgr32 and setupapi until it reaches a present USB or
 * USBPRINT class, then asks the root device node to re-enumerate. Usage text is printed only while
 * the ShowUsage setting is true.
 */
using System;
using System.IO;
using System.Windows.Forms;

using Inkjet.Diagnostics.Logging;
using Inkjet.Utilities;

namespace Inkjet.AdminUtility
{
    class Program
    {
        static void Main(string[] args)
        {
            AdminUtility adminUtility = new AdminUtility();
            adminUtility.Run(args);
        }
    }

    sealed class AdminUtility
    {
        /// <summary>
        /// CR_* are Configuration Manager return codes. EnumerateClasses compares the result of
        /// CM_Enumerate_Classes against them to tell the end of the class list apart from errors.
        /// </summary>
        const int CR_SUCCESS = 0x00000000;
        const int CR_NO_SUCH_VALUE = 0x00000025;
        const int CR_INVALID_DATA = 0x0000001F;
        /// <summary>
        /// DIGCF_PRESENT limits SetupDiGetClassDevsA to devices that are present.
        /// ScanForHardwareChange also passes it as the flags for CM_Reenumerate_DevNode.
        /// </summary>
        const int DIGCF_PRESENT = 0x00000002;
        const int DIOCR_INSTALLER = 0x00000001;
        const int MAXIMUM_ALLOWED = 0x02000000;

        [System.Runtime.InteropServices.DllImport("cfgmgr32.dll")]
        static extern ulong CM_Locate_DevNode(ref IntPtr DevInst, string pDeviceID, int ulFlags);

        [System.Runtime.InteropServices.DllImport("cfgmgr32.dll")]
        static extern ulong CM_Reenumerate_DevNode(IntPtr pdnDevInst, int ulFlags);

        [System.Runtime.InteropServices.DllImport("cfgmgr32.dll")]
        public static extern uint CM_Enumerate_Classes(uint ClassIndex, ref Guid ClassGuid, uint Params);

        [System.Runtime.InteropServices.DllImport("setupapi.dll")]
        public static extern bool SetupDiClassNameFromGuidA(ref Guid ClassGuid, System.Text.StringBuilder ClassName, uint ClassNameSize, ref uint RequiredSize);

        [System.Runtime.InteropServices.DllImport("setupapi.dll")]
        static extern bool SetupDiDestroyDeviceInfoList(IntPtr DeviceInfoSet);

        [System.Runtime.InteropServices.DllImport("setupapi.dll")]
        static extern IntPtr SetupDiOpenClassRegKeyExA(ref Guid ClassGuid, uint samDesired, Int32 Flags, IntPtr MachineName, uint Reserved);

        [System.Runtime.InteropServices.DllImport("advapi32.dll")]
        static extern uint RegQueryValueA(IntPtr KeyClass, uint SubKey, [System.Runtime.InteropServices.Out] System.Text.StringBuilder ClassDescription, ref uint sizeB);

        [System.Runtime.InteropServices.DllImport("setupapi.dll")]
        static extern IntPtr SetupDiGetClassDevsA(ref Guid ClassGuid, uint Enumerator, IntPtr hwndParent, uint Flags);

        /// <summary>
        /// Every operation has this shape. It receives the arguments that follow the operation
        /// name, with the name itself already removed.
        /// </summary>
        delegate void AdminOperationDelegate(string[] args);

        /// <summary>
        /// Maps lowercase operation names to handlers. Keys must stay lowercase, because Run
        /// lowercases the user's input before the lookup.
        /// </summary>
        readonly System.Collections.Generic.IDictionary<string, AdminOperationDelegate> m_AdminOperations = new System.Collections.Generic.Dictionary<string, AdminOperationDelegate>();

        public AdminUtility()
        {
            InitializeAdminOperations();
        }

        void InitializeAdminOperations()
        {
            m_AdminOperations["firewall"] = FirewallOperation;
            m_AdminOperations["service"] = ServiceOperation;
            m_AdminOperations["scanforhardwarechange"] = ScanForHardwareChange;
        }

        /// <summary>
        /// With no arguments, or with an unknown operation name, this prints usage and returns.
        /// Otherwise it runs the operation, and any exception that escapes is written to the
        /// console and the log instead of ending the process.
        /// </summary>
        public void Run(string[] args)
        {
            if (args.Length == 0)
            {
                ShowApplicationUsage();

                return;
            }

            // Builds the operation's argument list from args[1..]. For { "Service", "start",
            // "Spooler" } the operation receives { "start", "Spooler" }.
            var parameters = new string[(args.Length - 1)];
            System.Array.Copy(args, 1, parameters, 0, args.Length - 1);

            // Lowercasing makes operation names case-insensitive, so "Firewall" and "FIREWALL"
            // both match the "firewall" key.
            string ActionParam = args[0].ToLower();

            // On a miss, TryGetValue leaves op at null, and the next check catches that.
            AdminOperationDelegate op; m_AdminOperations.TryGetValue(ActionParam, out op);
            if (op == null)
            {
                ShowApplicationUsage();

                return;
            }

            try
            {
                op(parameters);
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex);
                LoggerManager.Write(ex, LogLevel.Error, this);
            }
        }

        /// <summary>
        /// Expects a subcommand followed by at least one item. "add" takes name/path pairs and
        /// "remove" takes names. Any other subcommand matches no case and does nothing.
        /// </summary>
        void FirewallOperation(string[] args)
        {
            if (args.Length < 2)
            {
                ShowFirewallOperationUsage();

                return;
            }

            string ActionParam = args[0].ToLower();

            // The outer try covers creating the FwManager. The inner try blocks keep one failing
            // application from stopping the rest.
            try
            {
                Evdelix.Utilities.FwManager FW = new Evdelix.Utilities.FwManager();

                switch (ActionParam)
                {
                    case "add":
                        if (args.Length < 3)
                        {
                            ShowFirewallOperationUsage();

                            return;
                        }

                        // Steps through name/path pairs and stops before an unpaired last name.
                        // With { "add", "A", "a.exe", "B" }, only (A, a.exe) is processed, because
                        // at i = 3 the check 4 < 4 fails.
                        for (int i = 1; i + 1 < args.Length; i += 2)
                        {
                            try
                            {
                                string AppName = args[i];
                                string AppPath = args[i + 1];
                                // An application whose path does not exist is reported, logged and
                                // skipped, and the loop goes on to the next pair.
                                if (!File.Exists(AppPath))
                                {
                                    System.Console.WriteLine("File not found.");
                                    LoggerManager.Write("File not found : " + AppPath, LogLevel.Error, LogCategory.Cleared, this);

                                    continue;
                                }

                                FW.AddApplication(AppName, AppPath);
                            }
                            catch (Exception ex)
                            {
                                System.Console.WriteLine(ex);
                                LoggerManager.Write(ex, LogLevel.Error, this);
                            }
                        }
                        break;
                    case "remove":
                        // Each argument after "remove" is a separate application name to remove.
                        for (int i = 1; i < args.Length;  i++)
                        {
                            try
                            {
                                string AppName = args[i];

                                FW.RemoveApplication(AppName);
                            }
                            catch (Exception ex)
                            {
                                System.Console.WriteLine(ex);
                                LoggerManager.Write(ex, LogLevel.Error, this);
                            }
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex);
                LoggerManager.Write(ex, LogLevel.Error, this);
            }
        }

        /// <summary>
        /// Expects "start", "stop" or "restart" followed by one or more service names. Each name is
        /// handled on its own with ServiceUtility's default timeout. An unknown subcommand prints
        /// the service usage.
        /// </summary>
        void ServiceOperation(string[] args)
        {
            if (args.Length < 2)
            {
                ShowServiceOperationUsage();

                return;
            }

            string ActionParam = args[0].ToLower();

            try
            {
                switch (ActionParam)
                {
                    case "start":
                        for (int i = 1; i < args.Length; i++)
                        {
                            try
                            {
                                string ServiceName = args[i];
                                ServiceUtility.StartService(ServiceName, ServiceUtility.DefaultTimeOut);
                            }
                            catch (Exception ex)
                            {
                                System.Console.WriteLine(ex);
                                LoggerManager.Write(ex, LogLevel.Error, this);
                            }
                        }
                        break;
                    case "stop":
                        for (int i = 1; i < args.Length; i++)
                        {
                            try
                            {
                                string ServiceName = args[i];
                                ServiceUtility.StopService(ServiceName, ServiceUtility.DefaultTimeOut);
                            }
                            catch (Exception ex)
                            {
                                System.Console.WriteLine(ex);
                                LoggerManager.Write(ex, LogLevel.Error, this);
                            }
                        }
                        break;
                    case "restart":
                        for (int i = 1; i < args.Length; i++)
                        {
                            try
                            {
                                string ServiceName = args[i];
                                ServiceUtility.RestartService(ServiceName, ServiceUtility.DefaultTimeOut);
                            }
                            catch (Exception ex)
                            {
                                System.Console.WriteLine(ex);
                                LoggerManager.Write(ex, LogLevel.Error, this);
                            }
                        }
                        break;
                    // Unlike FirewallOperation, this switch shows usage for an unrecognised
                    // subcommand.
                    default:
                        ShowServiceOperationUsage();
                        break;
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex);
                LoggerManager.Write(ex, LogLevel.Error, this);
            }
        }

        /// <summary>
        /// Finds the first setup class that EnumerateClasses reports as present and whose name is
        /// USB or USBPRINT, ignoring case. Then it asks the device tree to re-enumerate from the
        /// root node. If the class list runs out first, it returns without re-enumerating.
        /// </summary>
        void ScanForHardwareChange(string[] args)
        {
            string DeviceName = null;
            IntPtr DevInst = IntPtr.Zero;
            // A null device ID makes CM_Locate_DevNode return the root node of the device tree,
            // and that node is the one re-enumerated later.
            CM_Locate_DevNode(ref DevInst, DeviceName, 0);

            string sClassName = string.Empty;
            System.Text.StringBuilder sClassDecription = new System.Text.StringBuilder(string.Empty);
            bool present = false;
            uint ClassIndex = 0;
            int Result;
            // The index advances after every result except end-of-list. Error codes (-2, -3),
            // absent classes and classes with other names all move on to the next index.
            do
            {
                Result = EnumerateClasses(ClassIndex, out sClassName, sClassDecription, out present);
                if (Result == -1)
                {
                    return;
                }
                else
                {
                    ClassIndex += 1;
                }
            }
            while (Result < -1 || !present || !(sClassName.ToUpper() == "USB" || sClassName.ToUpper() == "USBPRINT"));
            CM_Reenumerate_DevNode(DevInst, DIGCF_PRESENT);
        }

        /// <summary>
        /// Returns -1 when the class index is past the end of the list, -2 for CR_INVALID_DATA, -3
        /// for any other failure, and CR_SUCCESS (0) otherwise. devicePresent becomes true only
        /// when both the device info list and the class registry key open successfully.
        /// </summary>
        static int EnumerateClasses(uint classIndex, out string className, System.Text.StringBuilder classDescription, out bool devicePresent)
        {
            IntPtr hODevInfo;
            uint ulResult;
            System.Text.StringBuilder classNameBuffer = new System.Text.StringBuilder("");
            uint iSizeB = 0;
            Guid Guid = System.Guid.Empty;
            ulResult = CM_Enumerate_Classes(classIndex, ref Guid, 0);
            className = string.Empty;
            devicePresent = false;
            if ( ulResult == CR_INVALID_DATA)
            {
                return -2;
            }
            else if (ulResult == CR_NO_SUCH_VALUE)
            {
                return -1;
            }
            else if (ulResult != CR_SUCCESS)
            {
                return -3;
            }
            // The first call asks for the name with a zero-size buffer, only to learn the required
            // size in iSizeB. The second call, made only when that size is nonzero, fills a buffer
            // of that size.
            classNameBuffer.Capacity = 0;
            SetupDiClassNameFromGuidA(ref Guid, classNameBuffer, iSizeB, ref iSizeB);
            if (iSizeB > 0)
            {
                classNameBuffer.Capacity = (int)iSizeB;
                SetupDiClassNameFromGuidA(ref Guid, classNameBuffer, iSizeB, ref iSizeB);
            }
            hODevInfo = SetupDiGetClassDevsA(ref Guid, 0, IntPtr.Zero, DIGCF_PRESENT);
            // A handle equal to -1 means the device list could not be opened. The class still
            // counts as a success, with its name but with devicePresent false.
            if (hODevInfo.ToInt64() == -1)
            {
                devicePresent = false;
                className = classNameBuffer.ToString();

                return CR_SUCCESS;
            }

            // DIOCR_INSTALLER opens the installer key of the class. A -1 handle is treated like
            // the failed device list above.
            IntPtr hClassKey = SetupDiOpenClassRegKeyExA(ref Guid, MAXIMUM_ALLOWED, DIOCR_INSTALLER, IntPtr.Zero, 0);
            if (hClassKey.ToInt32() == -1)
            {
                devicePresent = false;
                className = classNameBuffer.ToString();

                return CR_SUCCESS;
            }

            uint descriptionSize = 1000;
            System.Text.StringBuilder ResultStr = new System.Text.StringBuilder("");
            classDescription.Capacity = 1000;
            // Reads the key's default value into classDescription, with a buffer of up to 1000
            // characters.
            uint queryResult = RegQueryValueA(hClassKey, 0, classDescription, ref descriptionSize);
            if (queryResult != 0)
                classDescription = new System.Text.StringBuilder("");
            SetupDiDestroyDeviceInfoList(hODevInfo);
            className = classNameBuffer.ToString();
            devicePresent = true;

            return CR_SUCCESS;
        }

        /// <summary>
        /// Prints the list of top-level operations, using the executable's file name as the command
        /// name. When ShowUsage is false it prints nothing.
        /// </summary>
        public void ShowApplicationUsage()
        {
            if (!Properties.Settings.Default.ShowUsage)
            {
                return;
            }

            System.Console.WriteLine("The syntax of this command is:");
            System.Console.WriteLine();
            System.Console.WriteLine();

            string AppName = Path.GetFileName(Application.ExecutablePath);
            System.Console.WriteLine("{0} [Firewall | Service | ScanForHardwareChange]", AppName);
            System.Console.WriteLine();
        }

        /// <summary>
        /// Shows the firewall syntax, including that only Add takes a file path.
        /// </summary>
        public void ShowFirewallOperationUsage()
        {
            if (!Properties.Settings.Default.ShowUsage)
            {
                return;
            }

            System.Console.WriteLine("The syntax of this command is:");
            System.Console.WriteLine();
            System.Console.WriteLine();

            string AppName = Path.GetFileName(Application.ExecutablePath);
            System.Console.WriteLine("{0} Firewall [Add | Remove] [ApplicationName] [FilePath]", AppName);
            System.Console.WriteLine();
            System.Console.WriteLine("FilePath is only needed for Add operation.");
            System.Console.WriteLine();
        }

        /// <summary>
        /// Shows the service syntax. Like the other usage methods, it prints nothing when ShowUsage
        /// is false.
        /// </summary>
        public void ShowServiceOperationUsage()
        {
            if (!Properties.Settings.Default.ShowUsage)
            {
                return;
            }

            System.Console.WriteLine("The syntax of this command is:");
            System.Console.WriteLine();
            System.Console.WriteLine();

            string AppName = Path.GetFileName(Application.ExecutablePath);
            System.Console.WriteLine("{0} Service [Start | Stop | Restart] [ServiceName]", AppName);
            System.Console.WriteLine();
        }
    }
}
