// Stand-in for: the printer behind the vendor COM SDK (the in-process COM server whose
// PrinterSDK, PrinterStatus and StatusMonitorNotify objects 051 ComSDK drives through the
// SPPrinterSDKLib interfaces). Mono has no COM activation, so Install() registers it in
// Inkjet.Hardware.SDKService's SDK registry under "Tron": each ComSDK it hands out holds these
// objects where the COM ones would be. The printer's state lives in one key=value file
// (AIO_PRINTER_DIR, default ~/.aio-standin/printer/printer.txt): status fields, every setting
// set through Set*, firmware version; UpgradeFW reads the version from the firmware file.
namespace Stubs.Printer
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Reflection;
    using System.Runtime.Remoting;
    using System.Runtime.Remoting.Messaging;
    using System.Runtime.Remoting.Proxies;
    using System.Text;

    public static class PrinterSdkStandIn
    {
        private static readonly object s_Lock = new object();

        public static string StateFile
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("AIO_PRINTER_DIR");
                if (string.IsNullOrEmpty(dir))
                {
                    dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".aio-standin", "printer");
                }
                Directory.CreateDirectory(dir);
                return Path.Combine(dir, "printer.txt");
            }
        }

        /// <summary>The printer as it starts: the model of ProductSkuConfiguration.config, idle, on USB, firmware
        /// 1.0 of RBN version 65 ("A", the RBN of the stand-in feed).</summary>
        private static readonly string[] s_Defaults =
        {
            "state=1", "errNum=0", "printerName=Velneto AiO 5250", "driverName=Velneto AiO 5250", "errSeverity=0",
            "photoTrayInsertedFlag=0", "duplexerInstalledFlag=0", "docFeederInstalledFlag=1", "manualDuplexActiveFlag=0",
            "usbFlag=1", "blackInkLevel=60", "colorInkLevel=45", "lastKnownMediaWidthMm=216", "warningNum=0",
            "firmwareVer=100", "lastBtnPressTimeStamp=0", "modelName=Velneto AiO 5250", "deviceSerialNumStr=SN0001",
            "blackInkVerStr=B1", "colorInkVerStr=C1", "FWMajor=1", "FWMinor=0", "FWVerStr=1.0",
            "Setting.IPMethod=2", "IPAddress=127.0.0.1", "SubnetMask=255.0.0.0", "Gateway=127.0.0.1", "Setting.WirelessState=3", "Setting.WirelessSSID=standin",
            "Setting.CapRBNVer=65", "Setting.FriendlyName=Velneto AiO 5250",
        };

        public static Dictionary<string, string> Load()
        {
            lock (s_Lock)
            {
                Dictionary<string, string> state = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                foreach (string line in s_Defaults.Concat(File.Exists(StateFile) ? File.ReadAllLines(StateFile) : new string[0]))
                {
                    int eq = line.IndexOf('=');
                    if (eq > 0)
                    {
                        state[line.Substring(0, eq)] = line.Substring(eq + 1);
                    }
                }
                return state;
            }
        }

        public static void Save(string key, string value)
        {
            lock (s_Lock)
            {
                Dictionary<string, string> state = Load();
                state[key] = value;
                File.WriteAllLines(StateFile, state.Select(kv => kv.Key + "=" + kv.Value).ToArray());
            }
        }

        private static void Remove(Func<string, bool> which)
        {
            lock (s_Lock)
            {
                Dictionary<string, string> state = Load();
                File.WriteAllLines(StateFile, state.Where(kv => !which(kv.Key)).Select(kv => kv.Key + "=" + kv.Value).ToArray());
            }
        }

        /// <summary>
        /// A driver instance or port the SDK adds becomes a line of the spooler stand-in's file
        /// (stubs/native/winspool: AIO_SPOOLER_DIR/spooler.txt, which holds its one default
        /// printer until the file is first written).
        /// </summary>
        private static void AddToSpooler(string line)
        {
            string dir = Environment.GetEnvironmentVariable("AIO_SPOOLER_DIR");
            if (string.IsNullOrEmpty(dir))
            {
                dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".aio-standin", "spooler");
            }
            Directory.CreateDirectory(dir);
            string file = Path.Combine(dir, "spooler.txt");
            if (!File.Exists(file))
            {
                File.WriteAllLines(file, new[] { "printer|Velneto AiO 5250|Velneto AiO 5250|USB001|SN0001", "port|USB001|0", "default|Velneto AiO 5250" });
            }
            File.AppendAllText(file, line + Environment.NewLine);
        }

        /// <summary>
        /// Puts the stand-in behind SDKService's "Tron" entry.
        /// </summary>
        public static void Install()
        {
            Assembly aio = Assembly.Load("AiO");
            Type sdkService = aio.GetType("Inkjet.Hardware.SDKService", true);
            IDictionary registry = (IDictionary)sdkService.GetField("m_GetSdkDelegates", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            Type delegateType = sdkService.GetNestedType("GetSdkDelegate", BindingFlags.NonPublic);
            Type sdkInterface = aio.GetType("Inkjet.Hardware.IAiOSDK", true);
            MethodInfo create = typeof(PrinterSdkStandIn).GetMethod("CreateSdk", BindingFlags.NonPublic | BindingFlags.Static);
            registry["Tron"] = Expression.Lambda(delegateType, Expression.Convert(Expression.Call(create), sdkInterface)).Compile();
        }

        [ThreadStatic]
        private static object t_Sdk;

        /// <summary>
        /// One ComSDK per thread, as SDKService keeps them, wired the way its constructor wires
        /// the COM objects.
        /// </summary>
        private static object CreateSdk()
        {
            if (t_Sdk != null)
            {
                return t_Sdk;
            }

            Assembly aio = Assembly.Load("AiO");
            Type comSdk = aio.GetType("Inkjet.Hardware.ComSDK", true);
            object sdk = Activator.CreateInstance(comSdk);
            BindingFlags field = BindingFlags.NonPublic | BindingFlags.Instance;
            object status = new SdkProxy(aio.GetType("SPPrinterSDKLib.IPrinterStatus", true)).GetTransparentProxy();
            comSdk.GetField("m_IPrinterStatus", field).SetValue(sdk, status);
            comSdk.GetField("m_Icp", field).SetValue(sdk, new SdkProxy(typeof(System.Runtime.InteropServices.UCOMIConnectionPoint)).GetTransparentProxy());
            comSdk.GetMethod("RegisterConnection", field).Invoke(sdk, null);
            comSdk.GetField("m_StatusMonitorNotify", field).SetValue(sdk, new SdkProxy(aio.GetType("SPPrinterSDKLib.IStatusMonitorNotify", true)).GetTransparentProxy());
            comSdk.GetField("m_IPrinterCommand", field).SetValue(sdk, new SdkProxy(aio.GetType("SPPrinterSDKLib.IPrinterCommand", true)).GetTransparentProxy());
            comSdk.GetField("m_IUtilities", field).SetValue(sdk, new SdkProxy(aio.GetType("SPPrinterSDKLib.IUtilities", true)).GetTransparentProxy());
            t_Sdk = sdk;
            return sdk;
        }

        private static readonly string[] s_StatusFields =
        {
            "state", "errNum", "printerName", "driverName", "errSeverity", "photoTrayInsertedFlag", "duplexerInstalledFlag",
            "docFeederInstalledFlag", "manualDuplexActiveFlag", "usbFlag", "blackInkLevel", "colorInkLevel",
            "lastKnownMediaWidthMm", "warningNum", "firmwareVer", "lastBtnPressTimeStamp", "modelName",
            "deviceSerialNumStr", "blackInkVerStr", "colorInkVerStr",
        };

        /// <summary>
        /// A queue the SDK added on a network port (AddDriverInstance) reports the printer as
        /// reached over the network: its own name, usbFlag 0.
        /// </summary>
        public static string StatusXml(string queue)
        {
            Dictionary<string, string> state = Load();
            string queuePort;
            if (queue != null && state.TryGetValue("Queue." + queue, out queuePort) && queuePort.StartsWith("IP_"))
            {
                state["printerName"] = queue;
                state["usbFlag"] = "0";
            }
            StringBuilder xml = new StringBuilder("<PRNSDK><printerStatus>");
            foreach (string name in s_StatusFields)
            {
                xml.AppendFormat("<{0}>{1}</{0}>", name, System.Security.SecurityElement.Escape(state[name]));
            }
            return xml.Append("</printerStatus></PRNSDK>").ToString();
        }

        /// <summary>
        /// Answers every interface call by name: the named calls below, then Get*/Set* on the
        /// state file.
        /// </summary>
        private sealed class SdkProxy : RealProxy, IRemotingTypeInfo
        {
            private static int s_Cookie;

            [ThreadStatic]
            private static string t_Selected;

            public SdkProxy(Type type) : base(type)
            {
            }

            public string TypeName { get; set; }

            public bool CanCastTo(Type fromType, object o)
            {
                return fromType.IsInterface;
            }

            public override IMessage Invoke(IMessage msg)
            {
                IMethodCallMessage call = (IMethodCallMessage)msg;
                MethodInfo method = (MethodInfo)call.MethodBase;
                ParameterInfo[] parameters = method.GetParameters();
                object[] args = call.Args.ToArray();
                object result = null;
                try
                {
                    result = Answer(method.Name, parameters, args);
                }
                catch (Exception ex)
                {
                    return new ReturnMessage(ex, call);
                }
                return new ReturnMessage(result, args, args.Length, call.LogicalCallContext, call);
            }

            private static object Answer(string name, ParameterInfo[] parameters, object[] args)
            {
                Dictionary<string, string> state = Load();
                switch (name)
                {
                    case "FindConnectionPoint":
                        args[1] = new SdkProxy(typeof(System.Runtime.InteropServices.UCOMIConnectionPoint)).GetTransparentProxy();
                        return null;
                    case "Advise":
                        args[1] = System.Threading.Interlocked.Increment(ref s_Cookie);
                        return null;
                    case "SelectPrinter":
                        string printer = (string)args[0];
                        if (!string.Equals(printer, state["printerName"], StringComparison.OrdinalIgnoreCase) && !state.ContainsKey("Queue." + printer))
                        {
                            throw new System.Runtime.InteropServices.COMException("Not a printer of this SDK: " + printer);
                        }
                        t_Selected = printer;
                        return null;
                    case "GetStatus":
                        args[0] = StatusXml(t_Selected);
                        return null;
                    case "GetStatusMonitorExe":
                        args[0] = string.Empty;
                        return null;
                    case "ShowMaintenance":
                        // The status monitor opens on its maintenance page (nozzle check, cleaning,
                        // alignment run on the device from there): the state file records it.
                        Save("StatusMonitor", "maintenance|" + (t_Selected ?? state["printerName"]));
                        return null;
                    case "OrderSupplies":
                        // The SDK opens the printer's supplies order page: the state file records it.
                        Save("StatusMonitor", "ordersupplies|" + (t_Selected ?? state["printerName"]));
                        return null;
                    case "AddNetPort":
                        args[2] = "IP_" + args[0];
                        Save("Port." + args[2], (string)args[0]);
                        AddToSpooler(string.Format("port|{0}|8|{1}||{2}", args[2], args[0], args[1]));
                        return null;
                    case "AddDriverInstance":
                        Save("Queue." + args[0], args[3] + "|" + args[2]);
                        AddToSpooler(string.Format("printer|{0}|{1}|{2}|{3}", args[0], args[2], args[3], state["deviceSerialNumStr"]));
                        if ((bool)args[4])
                        {
                            AddToSpooler("default|" + args[0]);
                        }
                        return null;
                    case "GetFWVersion":
                        args[0] = uint.Parse(state["FWMajor"]);
                        args[1] = uint.Parse(state["FWMinor"]);
                        args[2] = state["FWVerStr"];
                        return null;
                    case "UpgradeFW":
                        // The firmware file names its version on its first line, "major.minor".
                        string version = File.ReadAllLines((string)args[0])[0].Trim();
                        string[] parts = version.Split('.');
                        Save("FWMajor", parts[0]);
                        Save("FWMinor", parts.Length > 1 ? parts[1] : "0");
                        Save("FWVerStr", version);
                        return null;
                    case "GetCapFWUpgrade":
                        args[0] = true;
                        return null;
                    case "SendCmd":
                        args[1] = Diagnostics(Encoding.ASCII.GetString((byte[])args[0]), state);
                        return null;
                    case "SetPing":
                        int executed = Convert.ToInt32(args[1]);
                        Save("PingExecuted", executed.ToString());
                        Save("PingSuccess", Ping(args[0]) ? executed.ToString() : "0");
                        return null;
                    case "GetNumOfPingExecuted":
                        args[0] = uint.Parse(Value(state, "PingExecuted", "0"));
                        return null;
                    case "GetNumOfPingSuccess":
                        args[0] = uint.Parse(Value(state, "PingSuccess", "0"));
                        return null;
                    case "GetAutoIPAddress":
                    case "GetDHCPIPAddress":
                    case "GetStaticIPAddress":
                        args[0] = System.Net.IPAddress.Parse(state["IPAddress"]).GetAddressBytes();
                        return null;
                    case "GetAutoIPSubnetMask":
                    case "GetDHCPSubnetMask":
                    case "GetStaticSubnetMask":
                        args[0] = AddressRecord(state["SubnetMask"]);
                        return null;
                    case "GetMDNSHostList":
                        // The hosts the printer hears announce themselves: on loopback, this computer.
                        Type hostType = Type.GetType("Inkjet.Hardware.BRADERIA5000HostNameStr, AiO", true);
                        string[] hosts = Value(state, "MDNSHosts", System.Net.Dns.GetHostName()).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                        Array list = Array.CreateInstance(hostType, hosts.Length);
                        for (int i = 0; i < hosts.Length; i++)
                        {
                            object host = Activator.CreateInstance(hostType);
                            hostType.GetField("HostName").SetValue(host, hosts[i]);
                            list.SetValue(host, i);
                        }
                        args[0] = list;
                        return null;
                    case "GetAutoIPDefaultGateway":
                    case "GetDHCPDefaultGateway":
                    case "GetStaticDefaultGateway":
                        args[0] = AddressRecord(state["Gateway"]);
                        return null;
                    case "RestoreDefaults":
                        // 0 restores every setting, 1 only the network (wireless and IP) ones.
                        bool networkOnly = Convert.ToInt32(args[0]) == 1;
                        Remove(key => key.StartsWith("Setting.") && (!networkOnly || key.StartsWith("Setting.Wireless") || key.Contains("IP")));
                        return null;
                    case "SetDeviceTime":
                        Save("DeviceTime", string.Join(" ", args.Take(5)));
                        return null;
                    case "GetQuickDialNumbers":
                        // The packed records SetQuickDialNumbers stored; until then the printer's empty list
                        // of 60 records of 94 zero bytes (type, 40-byte name, 50-byte number).
                        args[0] = Convert.FromBase64String(Value(state, "Setting.QuickDialNumbers", Convert.ToBase64String(new byte[60 * 94])));
                        return null;
                    case "GetQuickDialButtons":
                        // The buttons are one set of slots, read and written whole (the first 5) or one by one.
                        args[0] = Enumerable.Range(0, 5).SelectMany(i => Button(state, i)).ToArray();
                        return null;
                    case "SetQuickDialButtons":
                        for (int i = 0; i < 5; i++)
                        {
                            SaveButton(i, ((byte[])args[0]).Skip(i * 94).Take(94).ToArray());
                        }
                        return null;
                    case "GetQuickDialButton":
                        args[1] = Button(state, Convert.ToInt32(args[0]));
                        return null;
                    case "SetQuickDialButton":
                        SaveButton(Convert.ToInt32(args[0]), (byte[])args[1]);
                        return null;
                }

                // GetGCPConfigured hands its flag over by ref, the other getters as out.
                if (name.StartsWith("Get") && parameters.Length > 0 && parameters[0].ParameterType.IsByRef)
                {
                    Type type = parameters[0].ParameterType.GetElementType();
                    string key = "Setting." + name.Substring(3);
                    string text;
                    if (!state.TryGetValue(key, out text))
                    {
                        args[0] = type == typeof(string) ? string.Empty : (type.IsValueType ? Activator.CreateInstance(type) : null);
                    }
                    else
                    {
                        args[0] = type.IsEnum ? Enum.ToObject(type, long.Parse(text)) : (type == typeof(object) ? (object)Convert.FromBase64String(text) : Convert.ChangeType(text, type));
                    }
                    return null;
                }

                if (name.StartsWith("Set") && args.Length > 0)
                {
                    object value = args[0];
                    string text = value is byte[] ? Convert.ToBase64String((byte[])value) : (value is Enum ? Convert.ToInt64(value).ToString() : Convert.ToString(value));
                    Save("Setting." + name.Substring(3), text);
                    return null;
                }

                // Start, Stop, Lock/Unlock, SetPollingInterval, Unadvise, the other UI calls.
                return null;
            }

            /// <summary>
            /// A button given a number (at byte 44, after the type and the 40-byte name) holds a
            /// quick-dial number (type 1); one without is empty (type 0).
            /// </summary>
            private static void SaveButton(int index, byte[] record)
            {
                record = (byte[])record.Clone();
                record[0] = (byte)(record[44] != 0 ? 1 : 0);
                Save("Setting.QuickDialButton." + index, Convert.ToBase64String(record));
            }

            private static byte[] Button(Dictionary<string, string> state, int index)
            {
                return Convert.FromBase64String(Value(state, "Setting.QuickDialButton." + index, Convert.ToBase64String(new byte[94])));
            }

            private static string Value(Dictionary<string, string> state, string key, string fallback)
            {
                string text;
                return state.TryGetValue(key, out text) ? text : fallback;
            }

            /// <summary>
            /// A mask or gateway comes back as the SDK's address record (the callers cast it to
            /// BRADERIA5000IPAddrType); an address comes back as its bytes.
            /// </summary>
            private static object AddressRecord(string address)
            {
                Type type = Type.GetType("Inkjet.Hardware.BRADERIA5000IPAddrType, AiO", true);
                object record = Activator.CreateInstance(type);
                byte[] bytes = System.Net.IPAddress.Parse(address).GetAddressBytes();
                for (int i = 0; i < 4; i++)
                {
                    type.GetField("n" + (i + 1)).SetValue(record, bytes[i]);
                }
                return record;
            }

            private static bool Ping(object address)
            {
                try
                {
                    // ComSDK hands the address over as the struct's four bytes (n1 first).
                    Type type = address.GetType();
                    byte[] bytes = address as byte[] ?? new[] { "n1", "n2", "n3", "n4" }.Select(n => (byte)type.GetField(n).GetValue(address)).ToArray();
                    return new System.Net.NetworkInformation.Ping().Send(new System.Net.IPAddress(bytes), 1000).Status == System.Net.NetworkInformation.IPStatus.Success;
                }
                catch (Exception)
                {
                    return false;
                }
            }

            /// <summary>
            /// "SmartAgentData?": the 20-byte header (command echo, data length as four decimal
            /// digit bytes), the 16-byte record header, then fields: 2-byte field id, 2-byte
            /// length including those 4 bytes, the value.
            /// </summary>
            private static byte[] Diagnostics(string command, Dictionary<string, string> state)
            {
                // VEP: the printer's check that it reaches the PC; its result code (4101 passed)
                // and the blocked port, kept in the state file.
                if (command.StartsWith("VEP?"))
                {
                    return Encoding.ASCII.GetBytes(Value(state, "VEPResult", "4101"));
                }
                if (!command.StartsWith("SmartAgentData?"))
                {
                    throw new System.Runtime.InteropServices.COMException("Unsupported command " + command);
                }
                MemoryStream data = new MemoryStream();
                data.Write(new byte[16], 0, 16);
                WriteField(data, 2, Encoding.ASCII.GetBytes(state["deviceSerialNumStr"]));
                WriteField(data, 3, Encoding.ASCII.GetBytes(state["modelName"]));
                byte[] body = data.ToArray();
                byte[] header = new byte[20];
                Encoding.ASCII.GetBytes(command.PadRight(16).Substring(0, 16)).CopyTo(header, 0);
                string length = body.Length.ToString("0000");
                for (int i = 0; i < 4; i++)
                {
                    header[16 + i] = (byte)(length[i] - '0');
                }
                return header.Concat(body).ToArray();
            }

            private static void WriteField(Stream stream, ushort id, byte[] value)
            {
                stream.Write(BitConverter.GetBytes(id), 0, 2);
                stream.Write(BitConverter.GetBytes((ushort)(value.Length + 4)), 0, 2);
                stream.Write(value, 0, value.Length);
            }
        }
    }
}
