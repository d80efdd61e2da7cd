using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Stubs.TwainDriver;
using Velneto.LorsaTix.OS.XmlTaskInterface;
using Velneto.LorsaTix.TwainGui;
using Velneto.LorsaTix.UI;
using Velneto.LorsaTix.UI.DriverForms;
using Xunit;

namespace AiO.Tests
{
    /// <summary>
    /// One twaingui session for the whole class: the stand-in driver runs in this process and
    /// MainForm.Main runs on its own STA thread, started the way the driver starts the program.
    /// The driver never drops its connections (the window's readers would end the process).
    /// </summary>
    public sealed class TwainSession : IDisposable
    {
        public readonly Driver Driver;
        public readonly MainForm Form;
        public readonly string OutDir = Path.Combine(Path.GetTempPath(), "twaingui-tests-" + Guid.NewGuid().ToString("N"));
        private readonly Thread m_Ui;

        public TwainSession()
        {
            string data = Path.Combine(Path.GetDirectoryName(typeof(Driver).Assembly.Location), "TwainDriver");
            Directory.CreateDirectory(OutDir);
            string settings = Path.Combine(OutDir, "settings.xml");
            File.Copy(Path.Combine(data, "settings.xml"), settings);
            Driver = new Driver(settings, Path.Combine(data, "picture.png"), OutDir);
            int port = Driver.Listen();
            Environment.SetEnvironmentVariable("GARTEDOR_UIIP", "127.0.0.1");
            Environment.SetEnvironmentVariable("GARTEDOR_UIPORT", port.ToString());
            Environment.SetEnvironmentVariable("KDS_OSSERVICESARGUMENTSUNICODE",
                "<arguments><uniquename>ui</uniquename><logpath>" + Path.Combine(OutDir, "logs", "twain", "ui") + "</logpath></arguments>");
            new Thread(Driver.Serve) { IsBackground = true }.Start();
            m_Ui = new Thread(() => MainForm.Main()) { IsBackground = true };
            m_Ui.SetApartmentState(ApartmentState.STA);
            m_Ui.Start();
            Wait(() => Driver.Log.Contains("uivisible"), "the window to show");
            Form = (MainForm)typeof(DriverFormBase).GetProperty("MainDriverForm", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        }

        public static void Wait(Func<bool> a_done, string a_what)
        {
            for (int i = 0; i < 300 && !a_done(); i++) Thread.Sleep(100);
            Assert.True(a_done(), "timed out waiting for " + a_what);
        }

        public T Get<T>(string a_field, object a_on = null)
        {
            object on = a_on ?? Form;
            return (T)on.GetType().GetField(a_field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(on);
        }

        /// <summary>
        /// Runs a control's click handler on the window's thread, as a click does, then waits
        /// until the driver has answered every task the window sent.
        /// </summary>
        public void Click(string a_handler, object a_on = null, bool a_settle = true)
        {
            object on = a_on ?? Form;
            MethodInfo method = on.GetType().GetMethod(a_handler, BindingFlags.NonPublic | BindingFlags.Instance);
            Form.Invoke((Action)(() => method.Invoke(on, new object[] { this, EventArgs.Empty })));
            if (a_settle) Settle(on);
        }

        public void Settle(object a_on = null)
        {
            FieldInfo pending = typeof(DriverFormBase).GetField("m_arraylistTaskEnableUser", BindingFlags.NonPublic | BindingFlags.Instance);
            Wait(() => (int)Form.Invoke((Func<int>)(() => ((ArrayList)pending.GetValue(Form)).Count + ((ArrayList)pending.GetValue(a_on ?? Form)).Count)) == 0, "the driver's answers");
        }

        public string Stage { get { return (string)Form.Invoke((Func<string>)(() => Get<object>("m_stageCurrent").ToString())); } }

        public int Count(string a_command) { lock (Driver.Log) return Driver.Log.Count(c => c == a_command); }

        public void Dispose()
        {
            // The program's process ends with its session; here the window's thread is ended and
            // waited for, so that no second thread pumps X events while later tests make windows
            // (libX11's input-method filters are not safe against that: the test host crashed).
            // ExitThread closes the windows; as Main's loop has no main form, Mono posts its quit to
            // the process's first window thread, so the quit goes to a window of this thread too.
            Form.Invoke((Action)(() =>
            {
                typeof(DriverFormBase).GetMethod("DisconnectFromDriver", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Form, null);
                Application.ExitThread();
                Control quit = new Control();
                quit.CreateControl();
                Type msg = typeof(Control).Assembly.GetType("System.Windows.Forms.Msg");
                typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUI").GetMethod("PostMessage", BindingFlags.Static | BindingFlags.NonPublic,
                    null, new[] { typeof(IntPtr), msg, typeof(IntPtr), typeof(IntPtr) }, null)
                    .Invoke(null, new object[] { quit.Handle, Enum.ToObject(msg, 0x0012), IntPtr.Zero, IntPtr.Zero });
            }));
            Assert.True(m_Ui.Join(20000), "the window's thread did not end");
            try { Directory.Delete(OutDir, true); } catch (IOException) { }
        }
    }

    public class TwainGuiTests : IClassFixture<TwainSession>
    {
        readonly TwainSession s;
        public TwainGuiTests(TwainSession a_session) { s = a_session; }

        void ToStage(string a_stage)
        {
            if (s.Stage != "Basic" && a_stage == "Basic")
            {
                s.Click("m_driverbuttonBack_Click");
                TwainSession.Wait(() => s.Stage == "Basic", "Basic");
            }
            if (s.Stage == "Basic" && a_stage == "Preview")
            {
                s.Click("m_driverbuttonNext_Click");
                TwainSession.Wait(() => s.Stage == "Preview", "Preview");
            }
        }

        [Fact]
        public void ScanWhatPhoto_IsSetInTheDriver()
        {
            ToStage("Basic");
            s.Form.Invoke((Action)(() => s.Get<RadioButton>("m_driverimageradiobuttonPhoto").PerformClick()));
            s.Settle();
            Assert.Equal("photo", s.Driver.Value("documenttype"));
            s.Form.Invoke((Action)(() => s.Get<RadioButton>("m_driverimageradiobuttonDocument").PerformClick()));
            s.Settle();
            Assert.Equal("textwithgraphics", s.Driver.Value("documenttype"));
        }

        [Fact]
        public void Next_ShowsThePrescanOfTheWholeBed()
        {
            ToStage("Basic");
            ToStage("Preview");
            Image image = (Image)s.Form.Invoke((Func<Image>)(() => s.Get<DriverPreviewControl>("m_driverpreviewcontrol").Image));
            // 10200 x 14040 1200ths of an inch at 75 dpi
            Assert.Equal(new Size(637, 877), image.Size);
            ToStage("Basic");
        }

        [Fact]
        public void SelectionWindow_AddedRotatedDeleted()
        {
            ToStage("Preview");
            s.Click("m_imagedriverbuttonWindowAdd_Click");
            Assert.Equal(2, s.Driver.Windows.Count());
            Assert.Equal("4800x7200", s.Driver.Value("imagewidth") + "x" + s.Driver.Value("imageheight"));
            s.Click("m_driverimagebuttonRotateSelection_Click");
            Assert.Equal("7200x4800", s.Driver.Value("imagewidth") + "x" + s.Driver.Value("imageheight"));
            s.Click("m_driverimagebuttonWindowDelete_Click");
            Assert.Single(s.Driver.Windows);
        }

        [Fact]
        public void SelectionWindow_CoveringTheBed_IsNotTurned()
        {
            ToStage("Preview");
            Assert.Single(s.Driver.Windows);
            int before = s.Count("setvalue");
            s.Click("m_driverimagebuttonRotateSelection_Click");
            // Turned, 14040 wide would leave the 10200-wide bed.
            Assert.Equal(before, s.Count("setvalue"));
            Assert.Equal("10200", s.Driver.Value("imagewidth"));
        }

        [Fact]
        public void SelectionWindow_TurnedPastTheBed_StopsAtTheLastAngleThatFits()
        {
            // A long thin window turned 45 degrees would leave a 200 x 100 bed; a smaller turn fits.
            float angle = (float)s.Form.Invoke((Func<float>)(() =>
            {
                using (Panel bed = new Panel { Size = new Size(200, 100) })
                {
                    return new SelectionFrame(bed, "1", new Rectangle(20, 40, 160, 20), 0).RotateTo(45);
                }
            }));
            Assert.InRange(angle, 1f, 44.9f);
        }

        [Fact]
        public void Scan_WritesEachWindowAtTheChosenResolution()
        {
            int pages = s.Driver.Pages;
            s.Click("m_driverbuttonScan_Click");
            Assert.Equal(pages + 1, s.Driver.Pages);
            Assert.Equal("Basic", s.Stage);
            using (Image page = Image.FromFile(Path.Combine(s.OutDir, "scan_" + (pages + 1).ToString("D3") + ".png")))
            {
                Assert.Equal(new Size(1700, 2340), page.Size);   // 8.5 x 11.7 in at 200 dpi
            }
        }

        [Fact]
        public void ScanCancel_FromTheProgressWindow_WritesNothing()
        {
            int pages = s.Driver.Pages;
            int clears = s.Count("requestscancancel");
            s.Click("m_driverbuttonScan_Click", null, false);
            ScanningForm progress = null;
            TwainSession.Wait(() => (bool)s.Form.Invoke((Func<bool>)(() => (progress = s.Get<ScanningForm>("m_scanningform")).Visible)), "the progress window");
            s.Click("btnCancel_Click", progress);
            Assert.Equal(clears + 1, s.Count("requestscancancel"));
            TwainSession.Wait(() => !(bool)s.Form.Invoke((Func<bool>)(() => progress.Visible)), "the progress window to close");
            s.Settle();
            Assert.Equal(pages, s.Driver.Pages);
        }

        [Fact]
        public void DeviceSelection_AskedByTheDriver_SetsTheChosenDevice()
        {
            int cleared = s.Count("dialogcleared");
            s.Driver.Push(Driver.Cmd("dialogshow", "dialogtype", "deviceselection", "messagetype", "none", "buttons", "ok", "messagetimeout", "0", "text", ""));
            DeviceSelectionForm form = s.Get<DeviceSelectionForm>("m_deviceselectionform");
            TwainSession.Wait(() => s.Driver.Log.Contains("getdeviceselection")
                && (int)s.Form.Invoke((Func<int>)(() => s.Get<ListView>("m_listview", form).Items.Count)) == 1, "the device list");
            s.Click("m_buttonOk_Click", form);
            TwainSession.Wait(() => s.Count("dialogcleared") == cleared + 1, "the dialog cleared");
            Assert.Equal("0", s.Driver.Value("deviceselection"));
        }

        [Fact]
        public void DriverMessage_ShownThenClearedByTheDriver()
        {
            FieldInfo shown = typeof(DriverFormBase).GetField("ms_messageshowform", BindingFlags.NonPublic | BindingFlags.Static);
            int cleared = s.Count("messagecleared");
            s.Driver.Push(Driver.Cmd("messageshow", "messagetype", "busy", "buttons", "ok", "messagetimeout", "0", "text", "Warming up", "clearbuttontext", "Close"));
            TwainSession.Wait(() => (bool)s.Form.Invoke((Func<bool>)(() => shown.GetValue(null) is Form f && f.Visible)), "the message");
            s.Driver.Push(Driver.Cmd("messageclear", "messagetype", "busy"));
            TwainSession.Wait(() => s.Count("messagecleared") == cleared + 1, "the message cleared");
            Assert.Null(shown.GetValue(null));
        }

        [Fact]
        public void Profiles_FromTheDriver_AreListed()
        {
            ArrayList profiles = (ArrayList)s.Form.Invoke((Func<ArrayList>)(() => s.Get<ArrayList>("m_arraylistProfiles")));
            Assert.Equal(new[] { "Default", "Photos 300 dpi" }, profiles.Cast<Profile>().Select(p => p.Text));
            Assert.True(profiles.Cast<Profile>().First().ReadOnly);
        }
    }

    public class TwainTaskTests
    {
        static ArrayList Args(params string[] a_pairs)
        {
            ArrayList list = new ArrayList();
            for (int i = 0; i < a_pairs.Length; i += 2) list.Add(new Argument { Name = a_pairs[i], Value = a_pairs[i + 1] });
            return list;
        }

        [Fact]
        public void Task_BytesCountTheWholeUtf8Text_AndParseBack()
        {
            Task task = new Task { TaskId = 7, ReplyId = 3 };
            Command command = new Command { Name = "setvalue", Arguments = Args("id", "mainform", "value", "Numériser") };
            task.Commands.Add(command);
            string text = XmlInterface.ConstructXmlTask(task);
            int at = text.IndexOf("bytes='") + 7;
            Assert.Equal(Encoding.UTF8.GetByteCount(text), int.Parse(text.Substring(at, 20)));

            Task parsed = XmlInterface.ParseXmlTask(text);
            Assert.Equal(7, parsed.TaskId);
            Assert.Equal(3, parsed.ReplyId);
            Command back = (Command)parsed.Commands[0];
            Assert.Equal("setvalue", back.Name);
            Assert.Equal("Numériser", ((Argument)back.Arguments[1]).Value);
        }

        [Fact]
        public void Task_WithoutIds_IsRefused()
        {
            Assert.Null(XmlInterface.ParseXmlTask("<task bytes='00000000000000000020'><uiexit/></task>"));
        }

        [Fact]
        public void Profiles_AHalfProfileRejectsTheList()
        {
            ArrayList args = Args("value", "a", "text", "A", "readonly", "false", "default", "true", "profileid", "1",
                                  "value", "b", "text", "B");
            Assert.Throws<ArgumentException>(() => new ReportProfilesArgs(args));
        }

        [Fact]
        public void DriverValue_ChecksTheRadioButton_WithoutEchoingItAsAUserChange()
        {
            DriverRadioButton plain = new DriverRadioButton { SettingName = "documenttype", ValueForChecked = "photo" };
            DriverImageRadioButton image = new DriverImageRadioButton { SettingName = "documenttype", ValueForChecked = "photo" };
            int echoed = 0;
            plain.SettingChanged += (o, e) => echoed++;
            image.SettingChanged += (o, e) => echoed++;
            plain.SetValue(new ValueItem { ID = "documenttype", Value = "photo" });
            image.SetValue(new ValueItem { ID = "documenttype", Value = "photo" });
            Assert.True(plain.Checked && image.Checked);
            Assert.Equal(0, echoed);
        }
    }
}
