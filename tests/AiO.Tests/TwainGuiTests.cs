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
            Thread ui = new Thread(() => MainForm.Main()) { IsBackground = true };
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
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

        /// <summary>Runs a control's click handler on the window's thread, as a click does.</summary>
        public void Click(string a_handler, object a_on = null)
        {
            object on = a_on ?? Form;
            MethodInfo method = on.GetType().GetMethod(a_handler, BindingFlags.NonPublic | BindingFlags.Instance);
            Form.Invoke((Action)(() => method.Invoke(on, new object[] { this, EventArgs.Empty })));
        }

        public string Stage { get { return (string)Form.Invoke((Func<string>)(() => Get<object>("m_stageCurrent").ToString())); } }

        public int Count(string a_command) { lock (Driver.Log) return Driver.Log.Count(c => c == a_command); }

        public void Dispose()
        {
            Form.BeginInvoke((Action)Application.ExitThread);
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
            TwainSession.Wait(() => s.Driver.Value("documenttype") == "photo", "documenttype photo");
            s.Form.Invoke((Action)(() => s.Get<RadioButton>("m_driverimageradiobuttonDocument").PerformClick()));
            TwainSession.Wait(() => s.Driver.Value("documenttype") == "textwithgraphics", "documenttype back to document");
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
            TwainSession.Wait(() => s.Driver.Windows.Count() == 2, "a second window");
            Assert.Equal("4800x7200", s.Driver.Value("imagewidth") + "x" + s.Driver.Value("imageheight"));
            s.Click("m_driverimagebuttonRotateSelection_Click");
            TwainSession.Wait(() => s.Driver.Value("imagewidth") == "7200" && s.Driver.Value("imageheight") == "4800", "the window turned");
            s.Click("m_driverimagebuttonWindowDelete_Click");
            TwainSession.Wait(() => s.Driver.Windows.Count() == 1, "the window deleted");
        }

        [Fact]
        public void SelectionWindow_CoveringTheBed_IsNotTurned()
        {
            ToStage("Preview");
            Assert.Single(s.Driver.Windows);
            int before = s.Count("setvalue");
            s.Click("m_driverimagebuttonRotateSelection_Click");
            Thread.Sleep(1000);
            // Turned, 14040 wide would leave the 10200-wide bed.
            Assert.Equal(before, s.Count("setvalue"));
            Assert.Equal("10200", s.Driver.Value("imagewidth"));
        }

        [Fact]
        public void Scan_WritesEachWindowAtTheChosenResolution()
        {
            int pages = s.Driver.Pages;
            s.Click("m_driverbuttonScan_Click");
            TwainSession.Wait(() => s.Driver.Pages == pages + 1 && s.Stage == "Basic", "the page");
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
            s.Click("m_driverbuttonScan_Click");
            ScanningForm progress = s.Get<ScanningForm>("m_scanningform");
            TwainSession.Wait(() => (bool)s.Form.Invoke((Func<bool>)(() => progress.Visible)), "the progress window");
            s.Click("btnCancel_Click", progress);
            TwainSession.Wait(() => s.Count("requestscancancel") == clears + 1, "the cancel");
            TwainSession.Wait(() => !(bool)s.Form.Invoke((Func<bool>)(() => progress.Visible)), "the progress window to close");
            Assert.Equal(pages, s.Driver.Pages);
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
    }
}
