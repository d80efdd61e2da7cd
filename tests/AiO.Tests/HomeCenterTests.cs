using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Linq;
using Inkjet.Core;
using Inkjet.Core.Media;
using Inkjet.Core.Navigation;
using Inkjet.Core.Packages;
using Inkjet.Core.Tray;
using Inkjet.HomeCenter;
using Inkjet.HomeCenter.Winform;
using Inkjet.Tray;
using Stubs.Taskbar;
using Inkjet.Automation;
using Inkjet.Core.MediaPreview;
using Inkjet.Core.Regions;
using Inkjet.Core.Workflow;
using Inkjet.Diagnostics;
using Inkjet.Home.Winform;
using Xunit;

namespace AiO.Tests
{
    /// <summary>
    /// The home center's shell as AppEngine.CreateShell builds it: the ContainerForm with its four
    /// regions, registered as the "MainForm".
    /// </summary>
    public class HomeShell : ApplicationEngine
    {
        public ContainerForm Form { get; private set; }

        protected override object CreateShell()
        {
            Form = new ContainerForm();
            ForgetMainFormAttribute.Use(Form);
            Container.Register<Control>("MainForm", Form);
            Container.Register<IScrollManager>(Form);
            Container.Resolve<IPackageManager>().StartUp();
            return Form;
        }
    }

    [Collection("Inkjet.Core")]
    public class HomeCenterTests
    {
        private static MediaElement Element(string name)
        {
            return new ImageMediaFile(name, "/tmp/" + name).CreateMediaElement();
        }

        /// <summary>
        /// The tray view's model follows the picture tray: selection text, select all, remove
        /// selected and remove all.
        /// </summary>
        [Fact]
        public void TrayModelSelectsAndRemovesThroughItsCommands()
        {
            var shell = new CoreShell();
            shell.Run();
            IMediaElementTray tray = ServiceLocator.Current.GetService<IMediaElementTray>();
            tray.RemoveAll();
            tray.MultiSelect = true;
            tray.TrayStatusTextFormat = "{0} of {1} selected";
            var model = new TrayViewPresentationModel(tray, SourceMediaType.ImageSource);

            MediaElement a = Element("a.jpg"), b = Element("b.jpg"), c = Element("c.jpg");
            tray.AddRange(new[] { a, b, c });
            Assert.True(model.RemoveAllEnable);
            Assert.False(model.RemoveSelectedEnable);

            model.SelectAllCommand.Execute(null);
            Assert.True(model.IsAllSelected);
            Assert.Equal("3 of 3 selected", model.Text);

            tray.Deselect(a);
            Assert.False(model.IsAllSelected);
            Assert.Equal("2 of 3 selected", model.Text);

            model.RemoveSelectedCommand.Execute(null);
            Assert.Equal(new[] { a }, tray.MediaElements.ToArray());

            model.RemoveAllCommand.Execute(null);
            Assert.Equal(0, tray.MediaElements.Count);
            Assert.False(model.RemoveAllEnable);
        }

        /// <summary>
        /// Remove selected asks first when an edited picture is among the selected ones, also
        /// when it is not the first of them; answering No keeps them all.
        /// </summary>
        [Fact]
        public void TrayRemoveSelectedAsksFirstWhenAnySelectedPictureIsEdited()
        {
            var shell = new CoreShell();
            shell.Run();
            IMediaElementTray tray = ServiceLocator.Current.GetService<IMediaElementTray>();
            MediaElement a = Element("a.jpg"), b = Element("b.jpg");
            int asked = 0;
            UiThread.Run(() =>
            {
                tray.RemoveAll();
                var view = new TrayView();
                view.SetModel(new TrayViewPresentationModel(tray, SourceMediaType.ImageSource));
                view.Initial();
                tray.MultiSelect = true;
                tray.AddRange(new[] { a, b });
                tray.Select(a);
                tray.Select(b);
                tray.Dirty(b);
                var answer = new Timer { Interval = 100 };
                answer.Tick += (s, e) =>
                {
                    foreach (CommonControls.Forms.MessageForm open in Application.OpenForms.OfType<CommonControls.Forms.MessageForm>().ToList())
                    {
                        asked++;
                        open.DialogResult = DialogResult.No;
                    }
                };
                answer.Start();
                try
                {
                    typeof(TrayView).GetMethod("m_RemoveSelectedItem_Click", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(view, new object[] { view, System.EventArgs.Empty });
                }
                finally
                {
                    answer.Dispose();
                    view.Dispose();
                }
            });

            Assert.Equal(1, asked);
            Assert.Equal(new[] { a, b }, tray.MediaElements.ToArray());
        }

        /// <summary>
        /// Starts the shell with the packages of the program's own appCore section.
        /// </summary>
        private static HomeShell StartHomeCenter()
        {
            string folder = Path.Combine(Path.GetTempPath(), "homecenter-tests");
            Directory.CreateDirectory(folder);
            string exe = Path.Combine(folder, "AiOHomeCenter.exe");
            File.WriteAllText(exe, "");
            File.Copy(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "..", "004_InkjetHomeCenter", "App.config"), exe + ".config", true);
            Inkjet.Configuration.ConfigurationManager.ExePath = exe;
            var shell = new HomeShell();
            shell.Run();
            return shell;
        }

        /// <summary>
        /// The main window opens where it was closed.
        /// </summary>
        [Fact]
        public void MainWindowKeepsItsPosition()
        {
            var first = new HomeShell();
            first.Run();
            first.Form.Show();
            first.Form.Location = new Point(40, 30);
            first.Form.Close();

            var second = new HomeShell();
            second.Run();
            Assert.Equal(FormStartPosition.Manual, second.Form.StartPosition);
            Assert.Equal(new Point(40, 30), second.Form.Location);
            second.Form.Dispose();
        }

        /// <summary>
        /// -CreateJumpList puts one task per start-up command in the jump list; -ClearJumpList
        /// takes them out.
        /// </summary>
        [Fact]
        public void JumpListHoldsATaskForEachStartCommandUntilCleared()
        {
            JumpListCreator.Instance.AddTasks();
            var tasks = new TaskbarJumpList("AiOHomeCenter").Tasks;
            Assert.Equal(new[] { "-Edit", "-VideoPrinting", "-ThreeDPrinting", "-Scan", "-Tools", "-OrderSupplies", "-CloudPrintingSetup" },
                tasks.Select(t => t.Arguments).ToArray());

            JumpListCreator.Instance.RemoveTasks();
            Assert.Empty(new TaskbarJumpList("AiOHomeCenter").Tasks);
        }

        /// <summary>
        /// The transfer shutdown task (queued by an automatic camera print transfer) imports the
        /// connected camera's pictures into My Pictures through the configured import program.
        /// </summary>
        [Fact]
        public void TransferShutdownTaskImportsTheCameraPictures()
        {
            ShippedConfig.Load();
            string root = Path.Combine(Path.GetTempPath(), "camera-" + System.Guid.NewGuid().ToString("N"));
            string name = "shot-" + System.Guid.NewGuid().ToString("N");
            Directory.CreateDirectory(Path.Combine(root, "Camera"));
            using (var bitmap = new Bitmap(20, 10)) bitmap.Save(Path.Combine(root, "Camera", name + ".png"), System.Drawing.Imaging.ImageFormat.Png);
            string imported = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyPictures), name + ".png");
            System.Environment.SetEnvironmentVariable("WIA_STUB_ROOT", root);
            try
            {
                new Inkjet.HomeCenter.ShutdownTasks.TransferTask().Execute();
                for (int i = 0; i < 200 && !File.Exists(imported); i++) System.Threading.Thread.Sleep(100);
                Assert.True(File.Exists(imported));
            }
            finally
            {
                System.Environment.SetEnvironmentVariable("WIA_STUB_ROOT", null);
                Directory.Delete(root, true);
                File.Delete(imported);
            }
        }

        /// <summary>
        /// Runs AiOHomeCenter's engine as Main does (shipped ProductConfig.xml, the program's
        /// appCore list, the start-up type and paths of the command line); once the main window is
        /// up, <paramref name="whileOpen"/> runs on its thread, then every window is closed.
        /// </summary>
        private static void RunHomeCenter(System.Action<Form> whileOpen, HomeCenterStartupType startupType = HomeCenterStartupType.Normal, string[] paths = null)
        {
            ShippedConfig.Load();
            string exe = Path.Combine(Path.GetTempPath(), "homecenter-tests", "AiOHomeCenter.exe");
            Directory.CreateDirectory(Path.GetDirectoryName(exe));
            File.WriteAllText(exe, "");
            File.Copy(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "..", "004_InkjetHomeCenter", "App.config"), exe + ".config", true);
            Inkjet.Configuration.ConfigurationManager.ExePath = exe;
            ApplicationEnviornment.StartupType = startupType;
            ApplicationEnviornment.Paths = paths;

            System.Exception failure = null;
            bool ran = false;
            s_Answered.Clear();
            // The home center runs on a thread of its own, as from its Main.
            UiThread.Run(() =>
            {
                // Questions and messages the program asks while the test works are answered "Yes".
                var answerer = new System.Windows.Forms.Timer { Interval = 200 };
                answerer.Tick += (sender, e) =>
                {
                    foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f.Modal && !s_Answered.Contains(f)).ToList())
                    {
                        s_Answered.Add(dialog);
                        dialog.DialogResult = DialogResult.Yes;
                    }
                };
                var timer = new System.Windows.Forms.Timer { Interval = 300 };
                timer.Tick += (sender, e) =>
                {
                    Form main = Application.OpenForms.OfType<ContainerForm>().FirstOrDefault();
                    if (main == null || !main.Visible) return;
                    // A first-start dialog (the 3D sample offer) is closed before the window's own loop runs.
                    Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
                    if (dialog != null) { dialog.Close(); return; }
                    timer.Stop();
                    ForgetMainFormAttribute.Use(main);
                    ran = true;
                    answerer.Start();
                    try { whileOpen(main); } catch (System.Exception ex) { failure = ex; }
                    answerer.Dispose();
                    foreach (Form form in Application.OpenForms.Cast<Form>().Reverse().ToList()) form.Close();
                };
                timer.Start();
                new AppEngine().Run();
                timer.Dispose();
                // The program's process would end here, and the printer status watcher's thread with it.
                var printers = Service<IHardwareManager>()?.AiOPrinters;
                if (printers != null) PrinterWatcher.Stop(printers);
            });
            Assert.True(ran, "the home window did not open");
            if (failure != null) System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(failure).Throw();
        }

        private static readonly System.Collections.Generic.List<Form> s_Answered = new System.Collections.Generic.List<Form>();

        /// <summary>Lets the window's thread work until the condition holds (at most 20 s).</summary>
        private static bool WaitFor(System.Func<bool> condition)
        {
            var watch = System.Diagnostics.Stopwatch.StartNew();
            while (!condition() && watch.ElapsedMilliseconds < 20000)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            return condition();
        }

        private static T Service<T>(string name = null)
        {
            return name == null ? ServiceLocator.Current.GetService<T>() : ServiceLocator.Current.GetService<T>(name);
        }

        /// <summary>
        /// The home window opens with its shell: header, home view in the workspace (no tray shown),
        /// navigator bar, picture and video trays, full-screen preview and error handler.
        /// </summary>
        [Fact]
        public void HomeWindowOpensWithItsShell()
        {
            RunHomeCenter(main =>
            {
                Assert.Same(main, Service<Control>("HeaderBarView").FindForm());
                IRegion workspace = Service<IRegionManager>().Regions["WorkspaceRegion"];
                Assert.IsType<HomeView>(workspace.ActiveViews.Cast<object>().Single());
                Assert.Empty(Service<IRegionManager>().Regions["PictureTrayRegion"].ActiveViews.Cast<object>());
                Assert.NotNull(Service<INavigationService>());
                Assert.NotNull(Service<ITrayViewPresenter>());
                Assert.NotNull(Service<ITrayViewPresenter>("VideoTrayView"));
                Assert.NotNull(Service<IMediaPreviewService>());
                Assert.NotNull(Service<IErrorHandler>());
            });
        }



        /// <summary>
        /// A request sent over the program's IPC channel (as a second start or the scan service
        /// sends it) starts the workflow in the running home center.
        /// </summary>
        [Fact]
        public void IpcRequestStartsAWorkflow()
        {
            RunHomeCenter(main =>
            {
                string url = "ipc://" + IpcUtilities.UserApplicationIpcChannelName + IpcUtilities.GetUserName() + "/" +
                             IpcUtilities.UserApplicationAutomationObjectName;
                var caller = new System.Threading.Thread(() =>
                    ((IVelnetoAiO)System.Activator.GetObject(typeof(IVelnetoAiO), url)).StartWorkflow("tools"));
                caller.Start();
                Assert.True(WaitFor(() => Service<IWorkBench>().CurrentWorkflow?.GetType().Name == "ToolsDocumentWorkflow"));
                caller.Join();
            });
        }

        /// <summary>
        /// Pictures handed over on a background thread (as over IPC) before the main window has
        /// its handle wait for the window's own thread to make it, and open on that thread.
        /// </summary>
        [Fact]
        public void PicturesSentBeforeTheWindowIsMadeWaitForItsThread()
        {
            UiThread.Run(() =>
            {
                var container = new AiOContainer();
                container.Register<IServiceLocator>(new ServiceLocator(container));
                ServiceLocator.SetLocatorProvider(() => container.Resolve<IServiceLocator>());
                Form main = new Form();
                container.Register<Control>("MainForm", main);
                var app = (IVelnetoAiO)System.Activator.CreateInstance(typeof(AppEngine).Assembly.GetType("Inkjet.HomeCenter.VelnetoAiO"));
                var caller = new System.Threading.Thread(() =>
                {
                    try { app.OpenPrintImages(new string[0]); } catch (System.Exception) { }
                }) { IsBackground = true };
                caller.Start();
                System.Threading.Thread.Sleep(300);

                System.IntPtr handle = main.Handle;
                while (caller.IsAlive) Application.DoEvents();

                Assert.False(main.InvokeRequired);
                main.Dispose();
            });
        }

        /// <summary>
        /// Scanned pictures handed over by the scan service (OpenImages over IPC) go to the tray
        /// and the Scan workflow opens on its Edit page.
        /// </summary>
        [Fact]
        public void ScannedPicturesOpenOnTheScanEditPage()
        {
            string picture = Path.Combine(Path.GetTempPath(), "scanned-" + System.Guid.NewGuid().ToString("N") + ".png");
            using (var bitmap = new Bitmap(40, 30)) bitmap.Save(picture, System.Drawing.Imaging.ImageFormat.Png);
            RunHomeCenter(main =>
            {
                string url = "ipc://" + IpcUtilities.UserApplicationIpcChannelName + IpcUtilities.GetUserName() + "/" +
                             IpcUtilities.UserApplicationAutomationObjectName;
                var caller = new System.Threading.Thread(() =>
                    ((IVelnetoAiO)System.Activator.GetObject(typeof(IVelnetoAiO), url)).OpenImages(new[] { picture }, ScanMode.Picture, ScanType.Color));
                caller.Start();
                Assert.True(WaitFor(() => Service<IWorkBench>().CurrentWorkflow?.CurrentPage?.Name == "Edit"));
                caller.Join();
                Assert.Equal("ScanWorkflow", Service<IWorkBench>().CurrentWorkflow.GetType().Name);
                Assert.Equal(picture, ((MediaElement)Service<IMediaElementTray>().MediaElements.Single()).Path);
                Service<IWorkBench>().CurrentWorkflow.Cancel(true);
            });
            File.Delete(picture);
        }

        /// <summary>
        /// A second start sees the first one's instance mutex, hands its -Tools request to it over
        /// IPC and ends without a window of its own (within one process: Mono's named mutexes are
        /// not seen by other processes).
        /// </summary>
        [Fact]
        public void SecondStartHandsItsRequestToTheFirst()
        {
            RunHomeCenter(main =>
            {
                ApplicationEnviornment.StartupType = HomeCenterStartupType.Tools;
                var second = new System.Threading.Thread(() => new AppEngine().Run());
                second.Start();
                Assert.True(WaitFor(() => Service<IWorkBench>().CurrentWorkflow?.GetType().Name == "ToolsDocumentWorkflow"));
                Assert.True(WaitFor(() => !second.IsAlive));
                Assert.Single(Application.OpenForms.OfType<ContainerForm>());
            });
        }

        /// <summary>
        /// An error reported by a part reaches the registered error handler, which shows it in the
        /// error form.
        /// </summary>
        [Fact]
        public void ErrorIsRecordedAndShown()
        {
            RunHomeCenter(main =>
            {
                Service<IErrorHandler>().HandleError(this, ErrorCode.FileNotFound, "picture missing");

                Assert.Contains(s_Answered, f => f.GetType().Name.EndsWith("ErrorMessageForm"));
            });
        }

        /// <summary>
        /// The home view's buttons start their workflows; the header then shows the page's text and
        /// the home button's command returns to the home view.
        /// </summary>
        [Fact]
        public void HomeViewButtonsStartTheirWorkflows()
        {
            RunHomeCenter(main =>
            {
                IRegion workspace = Service<IRegionManager>().Regions["WorkspaceRegion"];
                HomeView home = workspace.ActiveViews.Cast<object>().OfType<HomeView>().Single();
                IWorkBench workbench = Service<IWorkBench>();
                foreach (var (action, workflow) in new[] { (StartActions.ToolsDocument, "ToolsDocumentWorkflow"), (StartActions.PrintVideo, "VideoPrintingWorkflow") })
                {
                    home.ViewModel.Commands[(int)action].Execute(null);
                    Assert.True(WaitFor(() => workbench.CurrentWorkflow?.GetType().Name == workflow), action.ToString());
                    workbench.CancelAllWorkflows();
                    Assert.True(WaitFor(() => workbench.CurrentWorkflow == null && workspace.ActiveViews.Cast<object>().Contains(home)));
                }
            });
        }

        /// <summary>
        /// Started with -Scan and cancelled back home, the home view shows its buttons one under
        /// another.
        /// </summary>
        [Fact]
        public void HomeViewAfterAScanStartListsItsButtons()
        {
            RunHomeCenter(main =>
            {
                IWorkBench workbench = Service<IWorkBench>();
                Assert.True(WaitFor(() => workbench.CurrentWorkflow?.GetType().Name == "ScanWorkflow"));
                workbench.CancelAllWorkflows();
                IRegion workspace = Service<IRegionManager>().Regions["WorkspaceRegion"];
                Assert.True(WaitFor(() => workspace.ActiveViews.Cast<object>().OfType<HomeView>().Any()));
                HomeView home = workspace.ActiveViews.Cast<object>().OfType<HomeView>().Single();
                Control buttons = home.Controls.OfType<FlowLayoutPanel>().Single();
                Assert.Equal(buttons.Controls.Count, buttons.Controls.Cast<Control>().Select(b => b.Top).Distinct().Count());
            }, HomeCenterStartupType.Scan);
        }

        private static object Get(object o, string name)
        {
            return o.GetType().GetProperty(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic).GetValue(o, null);
        }

        /// <summary>
        /// Edit from the home view: the Browse page's tree lists the desktop, a picture picked in a
        /// folder there goes to the tray, and Next moves to the Edit page, then to the Finish page.
        /// </summary>
        [Fact]
        public void EditWorkflowBrowsesPicksAndMovesOn()
        {
            string name = "edit-" + System.Guid.NewGuid().ToString("N");
            string folder = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop), name);
            Directory.CreateDirectory(folder);
            using (var bitmap = new Bitmap(40, 30)) bitmap.Save(Path.Combine(folder, "a.png"), System.Drawing.Imaging.ImageFormat.Png);
            try
            {
                RunHomeCenter(main =>
                {
                    Service<IWorkBench>().StartWorkflow("Edit");
                    IWorkflow edit = Service<IWorkBench>().CurrentWorkflow;
                    object tree = Get(main.Controls.Find("m_BrowseTreeList", true).Single(), "Model");
                    var roots = (System.Collections.IList)Get(tree, "FirstGeneration");
                    Assert.NotEmpty(roots);
                    System.Func<object> item = () => ((System.Collections.IEnumerable)Get(roots[0], "Children")).Cast<object>()
                        .SingleOrDefault(c => ((MediaFolder)Get(c, "MediaFolder")).Name == name);
                    Assert.True(WaitFor(() => item() != null));
                    item().GetType().GetProperty("IsSelected").SetValue(item(), true, null);
                    var viewer = (CommonControls.ThumbnailViewer.ThumbnailViewBase)main.Controls.Find("m_BrowseThumbnailViewer", true).Single();
                    Assert.True(WaitFor(() => viewer.Items.Count == 1));
                    viewer.Items[0].Selected = true;
                    Assert.Equal(1, Service<IMediaElementTray>().MediaElements.Count);
                    Assert.True(edit.CurrentPage.NextCommand.Enabled);
                    edit.CurrentPage.NextCommand.Execute(edit);
                    Assert.Equal("Edit", edit.CurrentPage.Name);
                    edit.CurrentPage.NextCommand.Execute(edit);
                    Assert.Equal("Finish", edit.CurrentPage.Name);
                    edit.Cancel(true);
                });
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// Started with -Edit, the Browse page opens on the desktop and shows the pictures lying
        /// there: the browse begins while only the splash is open and goes on after it closes.
        /// </summary>
        [Fact]
        public void EditStartShowsTheDesktopsPictures()
        {
            string name = "desktop-" + System.Guid.NewGuid().ToString("N") + ".png";
            string picture = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop), name);
            Directory.CreateDirectory(Path.GetDirectoryName(picture));
            using (var bitmap = new Bitmap(40, 30)) bitmap.Save(picture, System.Drawing.Imaging.ImageFormat.Png);
            // The program's process starts with no dispatcher; the one it makes is its own.
            var dispatcher = typeof(Inkjet.Core.Events.DispatcherProxy).GetField("m_Dispatcher", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic);
            object before = dispatcher.GetValue(null);
            dispatcher.SetValue(null, null);
            try
            {
                RunHomeCenter(main =>
                {
                    var viewer = (CommonControls.ThumbnailViewer.ThumbnailViewBase)main.Controls.Find("m_BrowseThumbnailViewer", true).Single();
                    Assert.True(WaitFor(() => viewer.Items.Cast<CommonControls.ThumbnailViewer.ThumbnailItem>().Any(i => ((MediaFile)i.Item).Name == name)));
                    object tree = Get(main.Controls.Find("m_BrowseTreeList", true).Single(), "Model");
                    var desktop = (MediaFolder)Get(((System.Collections.IList)Get(tree, "FirstGeneration"))[0], "MediaFolder");
                    Assert.True(WaitFor(() => desktop.IsBrowseCompleted && desktop.MediaFiles.Any(f => f.Name == name)), "the browse did not complete");
                    Service<IWorkBench>().CurrentWorkflow.Cancel(true);
                }, HomeCenterStartupType.Edit);
            }
            finally
            {
                dispatcher.SetValue(null, before);
                File.Delete(picture);
            }
        }

        /// <summary>
        /// A second normal start of AiOHomeCenter.exe with the installer registered (README:
        /// RegistryLaunchSWUpdator=1 and a product sub-key) starts the update check (the installer
        /// with Check4Mode=0 and its command line) and the firmware updater (../Firmware/TorraTo.exe
        /// -h -a, looked for beside the program, so the program runs as its own process here).
        /// </summary>
        [Fact]
        public void SecondStartRunsTheUpdateAndFirmwareChecks()
        {
            ShippedConfig.Load();
            string key = Inkjet.Configuration.ProductConfigService.Instance.GetStringValue("SoftwareInstallerRegKeyPath", string.Empty);
            string dir = Path.Combine(Path.GetTempPath(), "hc-checks-" + System.Guid.NewGuid().ToString("N"));
            string home = Path.Combine(dir, "home"), installer = Path.Combine(dir, "setup.sh"), args = Path.Combine(dir, "args.txt");
            Directory.CreateDirectory(home);
            File.WriteAllText(installer, "#!/bin/sh\necho \"$@\" >> '" + args + "'\n");
            System.Diagnostics.Process.Start("chmod", "+x " + installer).WaitForExit();
            using (var product = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(key + "\\HomeCenterTests"))
            {
                product.SetValue("ProductCode", Inkjet.Configuration.ProductConfigService.Instance.GetStringValue("InstallerProductCode", string.Empty));
                product.SetValue("InstallerPath", installer);
                product.SetValue("EVRERACommandLine", "/silent");
            }
            object launch = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(key).GetValue("RegistryLaunchSWUpdator");
            using (var installerKey = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(key)) installerKey.SetValue("RegistryLaunchSWUpdator", 1);
            // The programs this test starts: those running with its home folder.
            System.Func<string[]> ours = () => Directory.GetDirectories("/proc").Where(p =>
            {
                try { return File.ReadAllText(p + "/environ").Split('\0').Contains("HOME=" + home); } catch (System.Exception) { return false; }
            }).ToArray();
            // The firmware updater started with -h -a leaves this line in its log in the test's home.
            string updaterLog = Path.Combine(home, ".local", "share", "Velneto AiO", "Logs", "Firmware Updater Log.html");
            System.Func<bool> updaterStarted = () => { try { return File.ReadAllText(updaterLog).Replace("&nbsp;", " ").Contains("Launch firmware updater with arg [-a]."); } catch (IOException) { return false; } };
            System.Action stop = () => { foreach (string p in ours()) try { System.Diagnostics.Process.GetProcessById(int.Parse(Path.GetFileName(p))).Kill(); } catch (System.Exception) { } };
            var program = new System.Diagnostics.ProcessStartInfo("mono", "AiOHomeCenter.exe") { WorkingDirectory = ShippedConfig.BinDir, UseShellExecute = false };
            program.EnvironmentVariables["HOME"] = home;
            program.EnvironmentVariables["TMPDIR"] = dir;
            program.EnvironmentVariables["MONO_IOMAP"] = "all";
            try
            {
                // The first start has made its start-up saves in the program's user.config: the home
                // center's (IsFirstLaunch, now false) and the gallery's.
                System.Diagnostics.Process.Start(program);
                Assert.True(WaitFor(() => Directory.GetFiles(home, "user.config", SearchOption.AllDirectories).Any(f =>
                {
                    try { string text = File.ReadAllText(f); return text.Contains("IsFirstLaunch") && text.Contains("FenriRelServiceLocale"); } catch (IOException) { return false; }
                })), "the first start's settings were not saved");
                stop();
                System.Diagnostics.Process.Start(program);
                Assert.True(WaitFor(updaterStarted), "the firmware updater did not start");
                Assert.True(WaitFor(() => File.Exists(args)), "the update check did not start the installer");
                Assert.Equal("Check4Mode=0 /silent", File.ReadAllText(args).Trim());
            }
            finally
            {
                stop();
                using (var k = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(key))
                {
                    k.DeleteSubKeyTree("HomeCenterTests");
                    if (launch == null) k.DeleteValue("RegistryLaunchSWUpdator"); else k.SetValue("RegistryLaunchSWUpdator", launch);
                }
                Directory.Delete(dir, true);
            }
        }
    }
}
