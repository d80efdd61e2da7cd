// Stand-in for: the WMI providers of root\cimv2 behind System.Management, for the classes the code
// queries. Each answers from local state:
//   Win32_Service          the service-manager stand-in's files ($AIO_SERVICES_DIR, default
//                          ~/.local/share/Velneto AiO/Services; state 1 stopped, 4 running); a
//                          start mode set by ChangeStartMode is kept in its sub-folder StartMode/
//   Win32_Process          /proc (GetOwner: the owner of the process; root is SYSTEM)
//   Win32_Printer, Win32_TCPIPPrinterPort
//                          the spooler stand-in's file $AIO_SPOOLER_DIR/spooler.txt (default
//                          ~/.aio-standin/spooler): its printer lines and its network (8) port lines
//   Win32_USBControllerDevice, Win32_PnPEntity
//                          the connected USB devices: one PnP device id a line in
//                          $AIO_DEVICES_DIR/usb.txt (default ~/.aio-standin/devices/usb.txt), e.g.
//                          USB\VID_0x1A2B&PID_0x5250\SN0001
//   Win32_DiskDrive, Win32_DiskPartition, Win32_LogicalDisk
//                          a memory card: while $AIO_MEMORY_CARD names a folder, each USB device
//                          of usb.txt holds a card whose disk carries the device's serial number
//                          and whose logical disk is that folder (Mono has no drive letters)
//   Win32_QuickFixEngineering  none (no Windows updates here)
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;

namespace System.Management
{
    internal static class Provider
    {
        private static readonly string Home = Environment.GetEnvironmentVariable("HOME") ?? "/tmp";

        private static string Folder(string variable, string fallback)
        {
            string dir = Environment.GetEnvironmentVariable(variable);
            return string.IsNullOrEmpty(dir) ? fallback : dir;
        }

        private static string ServicesDir { get { return Folder("AIO_SERVICES_DIR", Path.Combine(Home, ".local/share/Velneto AiO/Services")); } }

        private static string SpoolerFile { get { return Path.Combine(Folder("AIO_SPOOLER_DIR", Path.Combine(Home, ".aio-standin/spooler")), "spooler.txt"); } }

        private static ManagementObject Make(string className, string key, params object[] nameValues)
        {
            Dictionary<string, object> values = new Dictionary<string, object>();
            for (int i = 0; i < nameValues.Length; i += 2) values[(string)nameValues[i]] = nameValues[i + 1];
            ManagementObject o = new ManagementObject(className, values);
            o.Path = new ManagementPath(ManagementPath.For(className, key, Convert.ToString(values[key])));
            return o;
        }

        internal static List<ManagementObject> Instances(string className)
        {
            switch (className.ToLowerInvariant())
            {
                case "win32_service":
                    return !Directory.Exists(ServicesDir) ? new List<ManagementObject>() : Directory.GetFiles(ServicesDir).Select(Service).ToList();
                case "win32_process":
                    return Directory.GetDirectories("/proc").Select(Path.GetFileName).Where(d => d.All(char.IsDigit)).Select(Process).Where(p => p != null).ToList();
                case "win32_printer":
                    // PrinterPaperNames is always null here. WMI gives the printer's paper names
                    // as a string array.
                    return Spooler().Where(l => l[0] == "printer").Select(l => Make("Win32_Printer", "DeviceID", "DeviceID", l[1], "Name", l[1], "DriverName", Field(l, 2), "PortName", Field(l, 3),
                        "Default", Spooler().Any(d => d[0] == "default" && Field(d, 1) == l[1]), "PrinterPaperNames", null)).ToList();
                case "win32_tcpipprinterport":
                    // Every network port reads as raw (Protocol 1) with SNMP off, and Put keeps
                    // neither value. WMI reports what the port is actually set to.
                    return Spooler().Where(l => l[0] == "port" && (int.TryParse(Field(l, 2), out int flags) && (flags & 8) != 0)).Select(l => Make("Win32_TCPIPPrinterPort", "Name", "Name", l[1],
                        "HostAddress", Field(l, 3) != "" ? Field(l, 3) : Field(l, 4), "PortNumber", uint.TryParse(Field(l, 5), out uint port) ? port : 9100u, "Protocol", 1u, "SNMPEnabled", false)).ToList();
                case "win32_pnpentity":
                    return UsbDevices().Select(id => Make("Win32_PnPEntity", "DeviceID", "DeviceID", id, "PNPDeviceID", id, "Name", id)).ToList();
                case "win32_usbcontrollerdevice":
                    // Every device hangs off one fixed controller path, whereas WMI names the
                    // controller each device is attached to.
                    return UsbDevices().Select(id => new ManagementObject("Win32_USBControllerDevice", new Dictionary<string, object>
                    {
                        { "Antecedent", ManagementPath.For("Win32_USBController", "DeviceID", @"PCI\VEN_0000&DEV_0000\0") },
                        { "Dependent", ManagementPath.For("Win32_PnPEntity", "DeviceID", id) },
                    })).ToList();
                case "win32_diskdrive":
                    return Cards().Select(c => Make("Win32_DiskDrive", "DeviceID", "DeviceID", @"\\.\PHYSICALDRIVE" + c.Key, "Index", (uint)c.Key, "InterfaceType", "USB",
                        "MediaType", "Removable Media", "PNPDeviceID", @"USBSTOR\DISK&VEN_VELNETO&PROD_CARD_READER\" + c.Value + "&0")).ToList();
                case "win32_diskpartition":
                    return Cards().Select(c => Make("Win32_DiskPartition", "DeviceID", "DeviceID", "Disk #" + c.Key + ", Partition #0", "DiskIndex", (uint)c.Key)).ToList();
                case "win32_logicaldisk":
                    return Cards().Select(c => Make("Win32_LogicalDisk", "DeviceID", "DeviceID", Card, "Name", Card, "DriveType", 2u)).ToList();
                case "win32_quickfixengineering":
                    return new List<ManagementObject>();
            }
            throw new ManagementException(ManagementStatus.InvalidClass, "Invalid class: " + className);
        }

        internal static ManagementObject Get(ManagementPath path)
        {
            string key = path.KeyValue;
            ManagementObject found = key == null ? null : Instances(path.ClassName).FirstOrDefault(o => string.Equals(o.Path.KeyValue, key, StringComparison.OrdinalIgnoreCase));
            if (found == null) throw new ManagementException(ManagementStatus.NotFound, "Not found: " + path.RelativePath);
            return found;
        }

        internal static List<ManagementObject> Associators(ManagementPath path, string assocClass)
        {
            ManagementObject source = Get(path);
            switch (assocClass.ToLowerInvariant())
            {
                case "win32_diskdrivetodiskpartition":
                    return Instances("Win32_DiskPartition").Where(p => Equals(p["DiskIndex"], source["Index"])).ToList();
                case "win32_logicaldisktopartition":
                    return Instances("Win32_LogicalDisk").Skip((int)(uint)source["DiskIndex"] - 1).Take(1).ToList();
            }
            throw new ManagementException(ManagementStatus.InvalidClass, "Invalid association class: " + assocClass);
        }

        internal static IEnumerable<string> Parameters(string className, string method, IDictionary<string, object> target)
        {
            // Method names match case-sensitively here, although WMI matches them regardless of
            // case.
            if (className.Equals("Win32_Service", StringComparison.OrdinalIgnoreCase) && method == "ChangeStartMode") return new[] { "StartMode" };
            if (className.Equals("Win32_Process", StringComparison.OrdinalIgnoreCase) && method == "GetOwner") return new string[0];
            throw new ManagementException(ManagementStatus.InvalidMethod, "Invalid method: " + className + "." + method);
        }

        internal static Dictionary<string, object> Invoke(ManagementObject target, string method, IDictionary<string, object> input)
        {
            Parameters(target.ClassName, method, target.Values);
            if (method == "GetOwner")
            {
                string[] owner = Owner(Convert.ToString(target["Handle"]));
                return new Dictionary<string, object> { { "ReturnValue", owner == null ? 2u : 0u }, { "User", owner?[0] }, { "Domain", owner?[1] } };
            }
            string mode = Convert.ToString(input.TryGetValue("StartMode", out object m) ? m : null);
            string[] modes = { "Boot", "System", "Automatic", "Manual", "Disabled" };
            if (!modes.Contains(mode, StringComparer.OrdinalIgnoreCase)) return new Dictionary<string, object> { { "ReturnValue", 21u } };
            string dir = Path.Combine(ServicesDir, "StartMode");
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, Convert.ToString(target["Name"])), mode.Equals("Automatic", StringComparison.OrdinalIgnoreCase) ? "Auto" : mode);
            return new Dictionary<string, object> { { "ReturnValue", 0u } };
        }

        /// <summary>Creates or updates a Win32_TCPIPPrinterPort: a network port line of the spooler file.</summary>
        internal static void Put(ManagementObject o)
        {
            if (!o.ClassName.Equals("Win32_TCPIPPrinterPort", StringComparison.OrdinalIgnoreCase))
                throw new ManagementException(ManagementStatus.Failed, "Put is not supported for " + o.ClassName);
            string name = Convert.ToString(o["Name"]), host = Convert.ToString(o["HostAddress"]);
            List<string[]> lines = Spooler().Where(l => !(l[0] == "port" && l[1].Equals(name, StringComparison.OrdinalIgnoreCase))).ToList();
            lines.Add(new[] { "port", name, "8", host, IPAddress.TryParse(host, out IPAddress ip) ? host : "", Convert.ToString(o["PortNumber"], CultureInfo.InvariantCulture) });
            SaveSpooler(lines);
            o.Path = new ManagementPath(ManagementPath.For(o.ClassName, "Name", name));
        }

        /// <summary>Deletes a printer or a network port from the spooler file.</summary>
        internal static void Delete(ManagementObject o)
        {
            string name = Convert.ToString(o["Name"]);
            string kind = o.ClassName.Equals("Win32_Printer", StringComparison.OrdinalIgnoreCase) ? "printer" : o.ClassName.Equals("Win32_TCPIPPrinterPort", StringComparison.OrdinalIgnoreCase) ? "port" : null;
            if (kind == null) throw new ManagementException(ManagementStatus.Failed, "Delete is not supported for " + o.ClassName);
            List<string[]> lines = Spooler();
            if (!lines.Any(l => l[0] == kind && l[1].Equals(name, StringComparison.OrdinalIgnoreCase))) throw new ManagementException(ManagementStatus.NotFound, "Not found: " + name);
            SaveSpooler(lines.Where(l => !((l[0] == kind || (kind == "printer" && l[0] == "default")) && l[1].Equals(name, StringComparison.OrdinalIgnoreCase))).ToList());
        }

        private static ManagementObject Service(string file)
        {
            string name = Path.GetFileName(file);
            string first = File.ReadAllText(file).Trim().Split('\n')[0].Trim();
            string modeFile = Path.Combine(ServicesDir, "StartMode", name);
            // States 5 and 6 read as Stopped here. The service manager behind WMI reports them as
            // Continue Pending and Pause Pending.
            string state = first == "4" ? "Running" : first == "2" ? "Start Pending" : first == "3" ? "Stop Pending" : first == "7" ? "Paused" : "Stopped";
            return Make("Win32_Service", "Name", "Name", name, "DisplayName", name, "State", state, "Started", state == "Running",
                "StartMode", File.Exists(modeFile) ? File.ReadAllText(modeFile).Trim() : "Auto");
        }

        private static ManagementObject Process(string pid)
        {
            try
            {
                string comm = File.ReadAllText("/proc/" + pid + "/comm").Trim();
                return Make("Win32_Process", "Handle", "Handle", pid, "ProcessId", uint.Parse(pid), "Name", comm);
            }
            catch (IOException) { return null; }
            catch (UnauthorizedAccessException) { return null; }
        }

        /// <summary>{ user, domain } of a process: the user of its real uid (root stands for SYSTEM).</summary>
        private static string[] Owner(string pid)
        {
            string uid;
            try { uid = File.ReadAllLines("/proc/" + pid + "/status").First(l => l.StartsWith("Uid:")).Split(new[] { '\t', ' ' }, StringSplitOptions.RemoveEmptyEntries)[1]; }
            catch (IOException) { return null; }
            if (uid == "0") return new[] { "SYSTEM", "NT AUTHORITY" };
            string[] user = File.ReadAllLines("/etc/passwd").Select(l => l.Split(':')).FirstOrDefault(f => f.Length > 2 && f[2] == uid);
            return new[] { user != null ? user[0] : uid, Environment.MachineName };
        }

        private static string Field(string[] line, int i) { return i < line.Length ? line[i] : ""; }

        /// <summary>The spooler file's lines; with no file, the stand-in spooler's first state.</summary>
        private static List<string[]> Spooler()
        {
            string[] lines = File.Exists(SpoolerFile) ? File.ReadAllLines(SpoolerFile)
                : new[] { "printer|Velneto AiO 5250|Velneto AiO 5250|USB001|SN0001", "port|USB001|0", "default|Velneto AiO 5250" };
            return lines.Where(l => l.Trim() != "").Select(l => l.Split('|')).ToList();
        }

        private static void SaveSpooler(List<string[]> lines)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(SpoolerFile));
            File.WriteAllLines(SpoolerFile, lines.Select(l => string.Join("|", l)).ToArray());
        }

        private static List<string> UsbDevices()
        {
            string file = Path.Combine(Folder("AIO_DEVICES_DIR", Path.Combine(Home, ".aio-standin/devices")), "usb.txt");
            return File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Trim()).Where(l => l != "").ToList() : new List<string>();
        }

        private static string Card { get { return Environment.GetEnvironmentVariable("AIO_MEMORY_CARD"); } }

        /// <summary>Disk number (1, 2, ...) and serial number of each card: one in each USB device while $AIO_MEMORY_CARD is a folder.</summary>
        private static List<KeyValuePair<int, string>> Cards()
        {
            if (string.IsNullOrEmpty(Card) || !Directory.Exists(Card)) return new List<KeyValuePair<int, string>>();
            return UsbDevices().Select((id, i) => new KeyValuePair<int, string>(i + 1, id.Substring(id.LastIndexOf('\\') + 1))).ToList();
        }
    }
}
