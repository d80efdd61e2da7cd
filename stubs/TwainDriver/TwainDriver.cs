// Stands in for the native TWAIN driver (data source) that hosts twaingui.exe: the driver and
// its scanner can't be had here. Like the driver it listens on 127.0.0.1, starts twaingui.exe with
// GARTEDOR_UIIP/GARTEDOR_UIPORT set, hands out the task and data connections on request
// (getsocket), pushes uicreate, and answers the window's XML tasks: values, labels, accesses,
// choices and ranges come from a settings file; preview and scan read a picture file that stands
// for the glass (the whole bed) and scans are written as PNG files to an output folder.
// Each line typed on standard input is pushed to the window as the commands of one task (for
// trying the driver's dialogs and messages by hand).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security;
using System.Text;
using System.Threading;
using System.Xml;

namespace Stubs.TwainDriver
{
    public class Window
    {
        public string Id;
        public int X, Y, Width, Height, Angle;
    }

    public class Driver
    {
        const int PreviewDpi = 75;
        readonly string m_settingsFile, m_pictureFile, m_outDir;
        readonly XmlDocument m_settings = new XmlDocument();
        readonly List<Window> m_windows = new List<Window>();
        readonly HashSet<string> m_registered = new HashSet<string>();
        readonly object m_writeLock = new object();
        TcpListener m_negotiation, m_taskOut, m_taskIn, m_data;
        Socket m_sockTaskOut, m_sockTaskIn, m_sockData;
        Window m_current;
        long m_nextId = 1;
        int m_nextWindow = 1, m_pages;
        volatile bool m_cancel, m_done;
        bool m_deviceAsked;
        public string UIMode = "scan";
        public List<string> Log = new List<string>();

        public Driver(string a_settingsFile, string a_pictureFile, string a_outDir)
        {
            m_settingsFile = a_settingsFile; m_pictureFile = a_pictureFile; m_outDir = a_outDir;
            m_settings.Load(a_settingsFile);
            m_current = AddWindow(BedWidth, BedHeight);
        }

        public int BedWidth { get { return int.Parse(m_settings.DocumentElement.GetAttribute("bedwidth")); } }
        public int BedHeight { get { return int.Parse(m_settings.DocumentElement.GetAttribute("bedheight")); } }
        public IEnumerable<Window> Windows { get { return m_windows; } }
        public int Pages { get { return m_pages; } }
        public bool Done { get { return m_done; } }

        public static int Main(string[] a_args)
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            string settings = Arg(a_args, "--settings", Path.Combine(dir, "TwainDriver", "settings.xml"));
            string picture = Arg(a_args, "--picture", Path.Combine(dir, "TwainDriver", "picture.png"));
            string outDir = Arg(a_args, "--out", Path.Combine(Path.GetTempPath(), "twaindriver-scans"));
            string ui = Arg(a_args, "--ui", Path.Combine(dir, "twaingui.exe"));
            Driver driver = new Driver(settings, picture, outDir);
            driver.UIMode = Arg(a_args, "--uimode", "scan");
            int port = driver.Listen();
            Console.WriteLine("TwainDriver: negotiation on 127.0.0.1:" + port + ", scans go to " + outDir);
            ProcessStartInfo psi = new ProcessStartInfo(ui) { UseShellExecute = false };
            psi.EnvironmentVariables["GARTEDOR_UIIP"] = "127.0.0.1";
            psi.EnvironmentVariables["GARTEDOR_UIPORT"] = port.ToString();
            // The window's own services (logs, sync files) live under a folder four levels above
            // <logpath>/<uniquename>; the Unicode name leaves UI_LOGPATH logging to the caller.
            psi.EnvironmentVariables["KDS_OSSERVICESARGUMENTSUNICODE"] = "<arguments><uniquename>ui</uniquename><logpath>"
                + Path.Combine(Path.GetTempPath(), "twaindriver", "logs", "twain", "ui") + "</logpath><logmodel>ui</logmodel></arguments>";
            Process process = Process.Start(psi);
            new Thread(driver.ReadConsole) { IsBackground = true }.Start();
            driver.Serve();
            process.WaitForExit(10000);
            Console.WriteLine("TwainDriver: session ended, " + driver.Pages + " page(s) scanned");
            return 0;
        }

        static string Arg(string[] a_args, string a_name, string a_default)
        {
            int i = Array.IndexOf(a_args, a_name);
            return (i >= 0 && i + 1 < a_args.Length) ? a_args[i + 1] : a_default;
        }

        #region Connections
        /// <summary>Opens the four listeners and returns the negotiation port.</summary>
        public int Listen()
        {
            m_negotiation = Open(); m_taskOut = Open(); m_taskIn = Open(); m_data = Open();
            return ((IPEndPoint)m_negotiation.LocalEndpoint).Port;
        }

        static TcpListener Open()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            return listener;
        }

        /// <summary>Runs one session: negotiation, uicreate, then the window's tasks until it exits.</summary>
        public void Serve()
        {
            using (Socket negotiation = m_negotiation.AcceptSocket())
            {
                foreach (string task in ReadTasks(negotiation))
                {
                    XmlElement command = (XmlElement)Parse(task).FirstChild;
                    if (command.Name == "requestsocketclose") break;
                    string type = command["sockettype"].InnerText;
                    TcpListener listener = type == "taskuitodriver" ? m_taskOut : type == "taskdrivertoui" ? m_taskIn : m_data;
                    Send(negotiation, Build(m_nextId++, TaskId(task),
                        Cmd("reportsocket", "sockettype", type, "ipaddressv4", "127.0.0.1", "ipport", ((IPEndPoint)listener.LocalEndpoint).Port.ToString())
                        + Status("success")));
                    Socket socket = listener.AcceptSocket();
                    if (listener == m_taskOut) m_sockTaskOut = socket;
                    else if (listener == m_taskIn) m_sockTaskIn = socket;
                    else m_sockData = socket;
                }
            }
            Push(Cmd("uicreate", "uimode", UIMode, "modal", "false"));
            try
            {
                foreach (string task in ReadTasks(m_sockTaskOut))
                {
                    Handle(task);
                    if (m_done) break;
                }
            }
            catch (IOException) { }
            catch (SocketException) { }
            m_done = true;
        }

        void ReadConsole()
        {
            string line;
            while (!m_done && (line = Console.ReadLine()) != null)
            {
                if (line.Trim().Length > 0) Push(line);
            }
        }

        /// <summary>Splits the byte stream into tasks by each task's bytes='N' attribute.</summary>
        static IEnumerable<string> ReadTasks(Socket a_socket)
        {
            List<byte> held = new List<byte>();
            byte[] buffer = new byte[65536];
            while (true)
            {
                int count = a_socket.Receive(buffer);
                if (count <= 0) yield break;
                held.AddRange(buffer.Take(count));
                while (true)
                {
                    string head = Encoding.UTF8.GetString(held.Take(Math.Min(held.Count, 120)).ToArray());
                    int at = head.IndexOf("bytes='");
                    if (at < 0 || head.Length < at + 27) break;
                    int size = int.Parse(head.Substring(at + 7, 20));
                    if (held.Count < size) break;
                    yield return Encoding.UTF8.GetString(held.Take(size).ToArray());
                    held.RemoveRange(0, size);
                }
            }
        }

        static void Send(Socket a_socket, string a_task)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(a_task);
            a_socket.Send(bytes);
        }

        /// <summary>Sends a task on the driver-to-window connection, with optional raw data after it.</summary>
        void Reply(long a_reply, string a_commands, byte[] a_data = null)
        {
            lock (m_writeLock)
            {
                Send(m_sockTaskIn, Build(m_nextId++, a_reply, a_commands));
                if (a_data != null) m_sockData.Send(a_data);
            }
        }

        public void Push(string a_commands) { Reply(0, a_commands); }
        #endregion

        #region Task text
        /// <summary>Frames commands as one task; bytes counts the whole task in UTF-8.</summary>
        public static string Build(long a_id, long a_reply, string a_commands)
        {
            string head = "<task id='" + a_id.ToString("D20") + "' reply='" + a_reply.ToString("D20") + "' bytes='";
            string tail = "'>\n" + a_commands + "</task>";
            return head + (Encoding.UTF8.GetByteCount(head + tail) + 20).ToString("D20") + tail;
        }

        /// <summary>One command with name/value argument pairs.</summary>
        public static string Cmd(string a_name, params string[] a_pairs)
        {
            StringBuilder sb = new StringBuilder("\t<" + a_name + ">\n");
            for (int i = 0; i + 1 < a_pairs.Length; i += 2)
            {
                sb.Append("\t\t<" + a_pairs[i] + ">" + SecurityElement.Escape(a_pairs[i + 1]) + "</" + a_pairs[i] + ">\n");
            }
            return sb.Append("\t</" + a_name + ">\n").ToString();
        }

        static string Status(string a_status) { return Cmd("reportstatus", "status", a_status); }

        static XmlElement Parse(string a_task)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(a_task);
            return doc.DocumentElement;
        }

        static long TaskId(string a_task) { return long.Parse(Parse(a_task).GetAttribute("id")); }

        static IEnumerable<string> Args(XmlElement a_command, string a_name)
        {
            return a_command.ChildNodes.OfType<XmlElement>().Where(e => e.Name == a_name).Select(e => e.InnerText);
        }
        #endregion

        #region Settings
        XmlElement Setting(string a_id) { return (XmlElement)m_settings.SelectSingleNode("/driver/setting[@id='" + a_id + "']"); }

        public string Value(string a_id)
        {
            switch (a_id)
            {
                case "window": return m_current == null ? "" : m_current.Id;
                case "imageoffsetx": return m_current.X.ToString();
                case "imageoffsety": return m_current.Y.ToString();
                case "imagewidth": return m_current.Width.ToString();
                case "imageheight": return m_current.Height.ToString();
                case "imageskewangle": return m_current.Angle.ToString();
            }
            XmlElement setting = Setting(a_id);
            return setting == null ? null : setting.GetAttribute("value");
        }

        string Text(string a_id, string a_value)
        {
            XmlElement option = (XmlElement)Setting(a_id).SelectSingleNode("option[@value='" + a_value + "']");
            return option != null ? option.GetAttribute("text") : a_value;
        }

        /// <summary>Applies a value the window set; false when the setting or choice is unknown.</summary>
        public bool SetValue(string a_id, string a_value)
        {
            XmlElement setting = Setting(a_id);
            if (setting == null) return false;
            if (setting.SelectNodes("option").Count > 0 && setting.SelectSingleNode("option[@value='" + a_value + "']") == null) return false;
            int number;
            switch (a_id)
            {
                case "window":
                    Window window = m_windows.FirstOrDefault(w => w.Id == a_value);
                    if (window == null) return false;
                    m_current = window;
                    return true;
                case "imageoffsetx": if (!int.TryParse(a_value, out number)) return false; m_current.X = Clamp(setting, number); return true;
                case "imageoffsety": if (!int.TryParse(a_value, out number)) return false; m_current.Y = Clamp(setting, number); return true;
                case "imagewidth": if (!int.TryParse(a_value, out number)) return false; m_current.Width = Clamp(setting, number); return true;
                case "imageheight": if (!int.TryParse(a_value, out number)) return false; m_current.Height = Clamp(setting, number); return true;
                case "imageskewangle": if (!int.TryParse(a_value, out number)) return false; m_current.Angle = Clamp(setting, number); return true;
            }
            if (setting.HasAttribute("min"))
            {
                if (!int.TryParse(a_value, out number)) return false;
                a_value = Clamp(setting, number).ToString();
            }
            setting.SetAttribute("value", a_value);
            return true;
        }

        static int Clamp(XmlElement a_setting, int a_value)
        {
            return Math.Max(int.Parse(a_setting.GetAttribute("min")), Math.Min(int.Parse(a_setting.GetAttribute("max")), a_value));
        }

        /// <summary>Values (and undefines) for the ids asked.</summary>
        string ReportValues(IEnumerable<string> a_ids)
        {
            List<string> values = new List<string>(), undefined = new List<string>();
            foreach (string id in a_ids.Distinct())
            {
                string value = Value(id);
                if (value == null) { undefined.Add("id"); undefined.Add(id); continue; }
                values.AddRange(new[] { "id", id, "value", value, "text", Setting(id).SelectNodes("option").Count > 0 ? Text(id, value) : value });
            }
            return (values.Count > 0 ? Cmd("reportvalues", values.ToArray()) : "")
                + (undefined.Count > 0 ? Cmd("reportundefines", undefined.ToArray()) : "");
        }

        /// <summary>Everything the window registered: accesses, choices, ranges, values, windows, profiles.</summary>
        string ReportRegistered()
        {
            StringBuilder sb = new StringBuilder();
            List<string> accesses = new List<string>();
            foreach (string id in m_registered)
            {
                XmlElement setting = Setting(id);
                if (setting == null) continue;
                accesses.AddRange(new[] { "id", id, "access", setting.GetAttribute("access") });
                if (setting.SelectNodes("option").Count > 0)
                {
                    List<string> options = new List<string> { "id", id };
                    foreach (XmlElement option in setting.SelectNodes("option"))
                        options.AddRange(new[] { "value", option.GetAttribute("value"), "text", option.GetAttribute("text") });
                    sb.Append(Cmd("reportenum", options.ToArray()));
                }
                if (setting.HasAttribute("min"))
                {
                    sb.Append(Cmd("reportrange", "id", id, "rangemin", setting.GetAttribute("min"), "rangemax", setting.GetAttribute("max"),
                        "rangestep", setting.GetAttribute("step"), "rangedisable", setting.GetAttribute("min")));
                }
            }
            sb.Insert(0, Cmd("reportaccesses", accesses.ToArray()));
            sb.Append(ReportValues(m_registered));
            sb.Append(ReportWindows());
            List<string> profiles = new List<string>();
            foreach (XmlElement profile in m_settings.SelectNodes("/driver/profile"))
                foreach (string name in new[] { "value", "text", "readonly", "default", "profileid" })
                    profiles.AddRange(new[] { name, profile.GetAttribute(name) });
            return sb.Append(Cmd("reportprofiles", profiles.ToArray())).ToString();
        }

        string ReportWindows()
        {
            List<string> args = new List<string>();
            foreach (Window w in m_windows)
                args.AddRange(new[] { "windowid", w.Id, "imageoffsetx", w.X.ToString(), "imageoffsety", w.Y.ToString(), "imagewidth", w.Width.ToString(),
                    "imageheight", w.Height.ToString(), "imageskewangle", w.Angle.ToString() });
            return Cmd("reportwindows", args.ToArray());
        }

        /// <summary>A new selection window of the given size at the top left corner, made current.</summary>
        public Window AddWindow(int a_width, int a_height)
        {
            Window window = new Window { Id = (m_nextWindow++).ToString(), Width = Math.Min(a_width, BedWidth), Height = Math.Min(a_height, BedHeight) };
            m_windows.Add(window);
            return m_current = window;
        }

        /// <summary>Deletes the current window; the last one always stays.</summary>
        public bool DeleteWindow()
        {
            if (m_windows.Count < 2) return false;
            m_windows.Remove(m_current);
            m_current = m_windows[m_windows.Count - 1];
            return true;
        }
        #endregion

        #region Tasks from the window
        static readonly string[] WindowSettings = { "window", "imageoffsetx", "imageoffsety", "imagewidth", "imageheight", "imageskewangle" };

        /// <summary>Answers one task from the window; the reply carries reply = its id.</summary>
        public void Handle(string a_task)
        {
            long id = TaskId(a_task);
            foreach (XmlElement command in Parse(a_task).ChildNodes.OfType<XmlElement>())
            {
                lock (Log) Log.Add(command.Name);
                Console.WriteLine("<- " + command.Name + " " + string.Join(" ", command.ChildNodes.OfType<XmlElement>().Select(e => e.Name + "=" + e.InnerText)));
                switch (command.Name)
                {
                    case "getvalues":
                    case "get":
                        Reply(id, ReportValues(Args(command, "id")) + Status("success"));
                        break;
                    case "getlabels":
                        List<string> labels = new List<string>();
                        foreach (string label in Args(command, "labels").Distinct())
                        {
                            XmlElement known = (XmlElement)m_settings.SelectSingleNode("/driver/label[@id='" + label + "']");
                            labels.AddRange(new[] { "label", label, "text", known != null ? known.GetAttribute("text") : label.Replace('_', ' ') });
                        }
                        Reply(id, Cmd("reportlabels", labels.ToArray()) + Status("success"));
                        break;
                    case "register":
                        foreach (string setting in Args(command, "id")) m_registered.Add(setting);
                        Reply(id, Status("success"));
                        break;
                    case "getregistered":
                        Reply(id, ReportRegistered() + Status("success"));
                        break;
                    case "getallversions":
                        XmlElement versions = (XmlElement)m_settings.SelectSingleNode("/driver/versions");
                        Reply(id, Cmd("reportallversions", "driver", versions.GetAttribute("driver"), "firmwareadf", versions.GetAttribute("firmwareadf"),
                            "firmwareflatbed", versions.GetAttribute("firmwareflatbed"), "hippoadf", versions.GetAttribute("hippoadf"),
                            "hippoflatbed", versions.GetAttribute("hippoflatbed")) + Status("success"));
                        break;
                    case "getdeviceselection":
                        List<string> devices = new List<string>();
                        int index = 0;
                        foreach (XmlElement device in m_settings.SelectNodes("/driver/device"))
                            devices.AddRange(new[] { "deviceselection", (index++).ToString(), "text", device.GetAttribute("name"), "model", device.GetAttribute("model"),
                                "serialnumber", device.GetAttribute("serialnumber"), "connection", device.GetAttribute("connection") });
                        Reply(id, Cmd("reportdeviceselection", devices.ToArray()) + Status("success"));
                        break;
                    case "setvalue":
                        string setId = Args(command, "id").First();
                        bool ok = SetValue(setId, Args(command, "value").First());
                        Reply(id, ReportValues(Array.IndexOf(WindowSettings, setId) >= 0 ? WindowSettings : new[] { setId })
                            + (Array.IndexOf(WindowSettings, setId) >= 0 ? ReportWindows() : "") + Status(ok ? "success" : "fail"));
                        break;
                    case "windowadd":
                        XmlElement size = (XmlElement)Setting("newwindowsize").SelectSingleNode("option[@value='" + Value("newwindowsize") + "']");
                        AddWindow(int.Parse(size.GetAttribute("width")), int.Parse(size.GetAttribute("height")));
                        Reply(id, ReportWindows() + ReportValues(WindowSettings) + Status("success"));
                        break;
                    case "windowdelete":
                        bool deleted = DeleteWindow();
                        Reply(id, ReportWindows() + ReportValues(WindowSettings) + Status(deleted ? "success" : "fail"));
                        break;
                    case "requestpreview":
                        Preview(id);
                        break;
                    case "requestscan":
                        m_cancel = false;
                        new Thread(() => Scan(id)) { IsBackground = true }.Start();
                        break;
                    case "requestscancancel":
                        m_cancel = true;
                        Reply(id, Status("success"));
                        break;
                    case "requestok":
                    case "requestcancel":
                        // OK in a setup session keeps the settings, as the driver does for the
                        // application's "setup only" request.
                        if (command.Name == "requestok" && UIMode.StartsWith("setup")) m_settings.Save(m_settingsFile);
                        Reply(id, Status("success"));
                        Push(Cmd("uidestroy") + Cmd("uiexit"));
                        m_done = true;
                        break;
                    case "uivisible":
                        Reply(id, Status("success"));
                        // With several scanners connected the user picks one once the window is up.
                        if (m_settings.SelectNodes("/driver/device").Count > 1 && !m_deviceAsked)
                        {
                            m_deviceAsked = true;
                            Push(Cmd("dialogshow", "dialogtype", "deviceselection", "messagetype", "none", "buttons", "ok", "messagetimeout", "0", "text", ""));
                        }
                        break;
                    default:
                        // querysupport, requestpreviewnext/back/cancel, uiready,
                        // dialogcleared, messagecleared: nothing to do but confirm.
                        Reply(id, Status("success"));
                        break;
                }
            }
        }
        #endregion

        #region Picture
        int Dpi() { return int.Parse(Value("imageresolutionx").Split('_')[0]); }

        /// <summary>The whole bed at 75 dpi in the chosen colour mode, as the prescan.</summary>
        void Preview(long a_id)
        {
            Bitmap bed;
            if (!TryPicture(a_id, out bed)) return;
            using (bed)
            using (Bitmap preview = Render(bed, new Window { Width = BedWidth, Height = BedHeight }, PreviewDpi))
            {
                string format = Value("imageformat");
                byte[] data = Pack(preview, format);
                Reply(a_id, Cmd("reportimage", "cameraid", "flatbed", "compressionmode", "none", "imageformat", format,
                    "imagewidth", BedWidth.ToString(), "imageheight", BedHeight.ToString(), "imagesize", data.Length.ToString(),
                    "imageresolutionx", PreviewDpi + "_dpi", "blankimagecontent", "0") + ReportWindows() + ReportValues(WindowSettings) + Status("success"), data);
            }
        }

        /// <summary>Scans every window at the chosen resolution and mode into the output folder.</summary>
        void Scan(long a_id)
        {
            Bitmap bed;
            if (!TryPicture(a_id, out bed)) return;
            Push(Cmd("dialogshow", "dialogtype", "scanning", "messagetype", "none", "buttons", "cancel", "messagetimeout", "0", "text", ""));
            Push(Cmd("dialogupdate", "dialogtype", "scanning", "messagetype", "scanflatbed", "buttons", "cancel", "messagetimeout", "0", "text", "Scanning..."));
            Directory.CreateDirectory(m_outDir);
            int page = 0;
            using (bed)
            {
                foreach (Window window in m_windows.ToList())
                {
                    Thread.Sleep(1500);
                    if (m_cancel) break;
                    using (Bitmap image = Render(bed, window, Dpi()))
                    {
                        image.SetResolution(Dpi(), Dpi());
                        image.Save(Path.Combine(m_outDir, "scan_" + (++m_pages).ToString("D3") + ".png"), ImageFormat.Png);
                    }
                    page++;
                    Push(Cmd("notifydevicestatus", "id", "imagestransferred", "value", page.ToString(), "text", page.ToString()));
                }
            }
            Push(Cmd("dialogclear", "dialogtype", "scanning"));
            Reply(a_id, Status(m_cancel ? "cancel" : "success"));
        }

        /// <summary>Loads the picture; when it can't be read the window is told, as a paper error.</summary>
        bool TryPicture(long a_id, out Bitmap a_bitmap)
        {
            a_bitmap = null;
            try
            {
                a_bitmap = new Bitmap(m_pictureFile);
                return true;
            }
            catch (Exception exception)
            {
                Push(Cmd("dialogshow", "dialogtype", "message", "messagetype", "error", "buttons", "ok", "messagetimeout", "0",
                    "text", "No document on the glass."));
                Console.WriteLine("TwainDriver: can't read " + m_pictureFile + ": " + exception.Message);
                Reply(a_id, Status("fail"));
                return false;
            }
        }

        /// <summary>
        /// The part of the bed under a window (1200ths, turned by its skew in 1/10000 degree) at
        /// a_dpi, with sharpening, colour mode, contrast/threshold and inversion applied.
        /// </summary>
        public Bitmap Render(Bitmap a_bed, Window a_window, int a_dpi)
        {
            int width = Math.Max(1, (int)(a_window.Width * (a_dpi / 1200.0))), height = Math.Max(1, (int)(a_window.Height * (a_dpi / 1200.0)));
            Bitmap result = new Bitmap(width, height, PixelFormat.Format24bppRgb);
            double scale = a_dpi / 1200.0;
            using (Graphics g = Graphics.FromImage(result))
            {
                g.Clear(Color.White);
                g.InterpolationMode = InterpolationMode.HighQualityBilinear;
                g.TranslateTransform(width / 2f, height / 2f);
                g.RotateTransform(-a_window.Angle / 10000f);
                g.TranslateTransform((float)(-(a_window.X + a_window.Width / 2.0) * scale), (float)(-(a_window.Y + a_window.Height / 2.0) * scale));
                g.DrawImage(a_bed, 0, 0, (float)(BedWidth * scale), (float)(BedHeight * scale));
            }
            string format = Value("imageformat");
            int sharpen = Value("anselsharpenimage") == "high" ? 2 : Value("anselsharpenimage") == "normal" ? 1 : 0;
            double contrast = int.Parse(Value("contrast")) / 50.0;
            bool invert = Value("invertcolor") == "true";
            BitmapData bits = result.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
            byte[] pixels = new byte[bits.Stride * height];
            System.Runtime.InteropServices.Marshal.Copy(bits.Scan0, pixels, 0, pixels.Length);
            byte[] source = (byte[])pixels.Clone();
            long sum = 0;
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width * 3; x++)
                {
                    int i = y * bits.Stride + x;
                    if (sharpen > 0 && x >= 3 && x < (width - 1) * 3 && y > 0 && y < height - 1)
                    {
                        int around = source[i - 3] + source[i + 3] + source[i - bits.Stride] + source[i + bits.Stride];
                        pixels[i] = (byte)Math.Max(0, Math.Min(255, source[i] + sharpen * (4 * source[i] - around) / 4));
                    }
                    if (x % 3 == 2) sum += (pixels[i] + pixels[i - 1] + pixels[i - 2]) / 3;
                }
            int threshold = Value("binarizationmode") == "ithresholding" ? (int)(sum / ((long)width * height)) : int.Parse(Value("binarizationthreshold"));
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    int i = y * bits.Stride + x * 3;
                    if (format != "rgb_24")
                    {
                        int gray = (int)(0.114 * pixels[i] + 0.587 * pixels[i + 1] + 0.299 * pixels[i + 2]);
                        if (format == "bw") gray = (128 + (gray - 128) * contrast) >= threshold ? 255 : 0;
                        pixels[i] = pixels[i + 1] = pixels[i + 2] = (byte)gray;
                    }
                    if (invert) { pixels[i] ^= 255; pixels[i + 1] ^= 255; pixels[i + 2] ^= 255; }
                }
            System.Runtime.InteropServices.Marshal.Copy(pixels, 0, bits.Scan0, pixels.Length);
            result.UnlockBits(bits);
            return result;
        }

        /// <summary>Rows packed as the window reads them: R,G,B / one gray byte / 8 pixels a byte.</summary>
        public static byte[] Pack(Bitmap a_image, string a_format)
        {
            int width = a_image.Width, height = a_image.Height;
            int row = a_format == "rgb_24" ? width * 3 : a_format == "gray_8" ? width : (width + 7) / 8;
            byte[] data = new byte[row * height];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    Color c = a_image.GetPixel(x, y);
                    if (a_format == "rgb_24") { data[y * row + x * 3] = c.R; data[y * row + x * 3 + 1] = c.G; data[y * row + x * 3 + 2] = c.B; }
                    else if (a_format == "gray_8") data[y * row + x] = c.G;
                    else if (c.G >= 128) data[y * row + x / 8] |= (byte)(0x80 >> (x % 8));
                }
            return data;
        }
        #endregion
    }
}
