using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using Inkjet.Core;
using Inkjet.Core.Tray;
using Inkjet.Core.Workflow;
using Inkjet.DeviceSettings;
using Inkjet.Scan;
using Inkjet.Scan.PresentationModel;
using Xunit;

namespace AiO.Tests
{
    /// <summary>
    /// The scan workflow of the home center: the scan package's pages on the stand-in scanner,
    /// in a shell with the Scan workflow laid out as 004's ScanWorkflow lays it out.
    /// </summary>
    [Collection("ProductConfig")]
    public class ScanTests : IDisposable
    {
        private readonly string m_Folder = Path.Combine(Path.GetTempPath(), "aio-scanwf-" + Guid.NewGuid().ToString("N"));
        private readonly CoreShell m_Shell = new CoreShell();
        private readonly WorkflowBase m_Scan = new WorkflowBase();
        private IWorkBench m_WorkBench;

        public ScanTests()
        {
            Directory.CreateDirectory(m_Folder);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("AIO_SCANNER_IMAGE", null);
            if (m_Shell.Form != null)
            {
                m_Shell.Form.Dispose();
            }
            try { Directory.Delete(m_Folder, true); } catch (IOException) { }
        }

        /// <summary>A white page at 100 dpi with two photos lying on it.</summary>
        private void PutPhotosOnPlaten()
        {
            string page = Path.Combine(m_Folder, "platen.png");
            using (Bitmap bitmap = new Bitmap(850, 1100, PixelFormat.Format24bppRgb))
            {
                bitmap.SetResolution(100, 100);
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    g.Clear(Color.White);
                    g.FillRectangle(Brushes.DarkBlue, 100, 100, 300, 200);
                    g.FillRectangle(Brushes.DarkRed, 400, 600, 200, 300);
                }
                bitmap.Save(page, ImageFormat.Png);
            }
            Environment.SetEnvironmentVariable("AIO_SCANNER_IMAGE", page);
        }

        private WorkflowPage Page(string name, IWorkflowPageContent content, bool scanPage)
        {
            WorkflowPage page = new WorkflowPage(name) { Content = content, NeedTray = !scanPage };
            NavigateCommand next = scanPage ? (NavigateCommand)new CustomCommand(null) : new NextCommand();
            page.NavigateCommands.Add(next);
            page.NextCommand = next;
            page.CancelCommand = new CancelCommand();
            m_Scan.Pages.Add(page);
            return page;
        }

        /// <summary>The shell, the scan package's pages and the scan data, as the home center registers them.</summary>
        private void StartScanWorkflow()
        {
            m_Shell.Workflows.Add("Scan", m_Scan);
            m_Shell.Run();
            IAiOContainer container = ServiceLocator.Current.GetService<IAiOContainer>();
            container.Register<Control>("MainForm", m_Shell.Form);
            container.Register<IScanData>(new ScanData());
            new ScanPackage().SetUp(container);
            Page("ScanNoImage", ServiceLocator.Current.GetService<IWorkflowPageContent>("ScanNoImagePageContain"), true);
            Page("ScanPreview", ServiceLocator.Current.GetService<IWorkflowPageContent>("ScaPreviewPageContain"), true);
            Page("FixScan", ServiceLocator.Current.GetService<IWorkflowPageContent>("ScanFixPageContain"), true);
            Page("Edit", new CorePageContent(), false);
            Page("Finish", new CorePageContent(), false);
            m_WorkBench = ServiceLocator.Current.GetService<IWorkBench>();
            m_WorkBench.StartWorkflow("Scan");
            Assert.Equal("ScanNoImage", m_Scan.CurrentPage.Name);
        }

        [Fact]
        public void Preview_then_scan_puts_each_photo_in_the_tray_and_goes_to_edit()
        {
            PutPhotosOnPlaten();
            StartScanWorkflow();
            ScanNoImagePresenter noImage = (ScanNoImagePresenter)m_Scan.Pages["ScanNoImage"].Content;
            ScanData scanData = noImage.View.PresentationModel.ScanData;
            Assert.Same(ServiceLocator.Current.GetService<IScanData>(), scanData);
            scanData.CurrentResolution = "150";

            // The page's Preview button.
            noImage.View.PresentationModel.ExecutePreviewScanCommand();
            Assert.Equal("ScanPreview", m_Scan.CurrentPage.Name);
            Assert.Equal(2, scanData.Frames.Count);
            Assert.True(m_Shell.Form.Enabled, "main form enabled");

            // Next on the preview page scans the two frames.
            Assert.True(m_Scan.CurrentPage.NextCommand.Execute(m_Scan), "next");
            IMediaElementTray tray = ServiceLocator.Current.GetService<IMediaElementTray>();
            Assert.Equal(2, tray.MediaElements.Count);
            Assert.Equal("Edit", m_Scan.CurrentPage.Name);
            foreach (Inkjet.Core.Media.MediaElement element in tray.MediaElements)
            {
                Assert.True(File.Exists(element.Path));
            }
        }

        [Fact]
        public void Failed_preview_on_the_preview_page_gives_the_main_form_back()
        {
            PutPhotosOnPlaten();
            StartScanWorkflow();
            ScanNoImagePresenter noImage = (ScanNoImagePresenter)m_Scan.Pages["ScanNoImage"].Content;
            noImage.View.PresentationModel.ExecutePreviewScanCommand();
            Assert.Equal("ScanPreview", m_Scan.CurrentPage.Name);

            // The platen now holds a page the scanner can't read, and the preview page's Preview
            // button is pressed again: the preview fails.
            string unreadable = Path.Combine(m_Folder, "unreadable.png");
            File.WriteAllText(unreadable, "not a picture");
            Environment.SetEnvironmentVariable("AIO_SCANNER_IMAGE", unreadable);
            ScanPreviewPresenter preview = (ScanPreviewPresenter)m_Scan.Pages["ScanPreview"].Content;
            preview.View.PresentationModel.ExecutePreviewScanCommand();
            Assert.True(m_Shell.Form.Enabled, "main form enabled");
        }

        [Fact]
        public void Failed_preview_or_scan_on_the_first_page_gives_the_main_form_back()
        {
            string unreadable = Path.Combine(m_Folder, "unreadable.png");
            File.WriteAllText(unreadable, "not a picture");
            Environment.SetEnvironmentVariable("AIO_SCANNER_IMAGE", unreadable);
            StartScanWorkflow();
            ScanNoImagePresenter noImage = (ScanNoImagePresenter)m_Scan.Pages["ScanNoImage"].Content;
            noImage.View.PresentationModel.ExecutePreviewScanCommand();
            Assert.True(m_Shell.Form.Enabled, "enabled after the failed preview");
            noImage.View.PresentationModel.ExecuteScanCommand();
            Assert.True(m_Shell.Form.Enabled, "enabled after the failed scan");
            Assert.Equal("ScanNoImage", m_Scan.CurrentPage.Name);
        }

        /// <summary>The printer as the scan button names it: USB, its model's ids, the scanner's driver number.</summary>
        private const string Device = "<devicelist><device><usb><vid>1A2B</vid><pid>5250</pid><sn>SN0001</sn><DriverId>0001</DriverId></usb></device></devicelist>";

        /// <summary>
        /// The thread of the host's main window: the save runs on it (Invoke), so the window is made
        /// and the requests are run there, whichever thread runs the test.
        /// </summary>
        private static readonly System.Collections.Concurrent.BlockingCollection<System.Action> s_HostThread = StartHostThread();

        private static System.Collections.Concurrent.BlockingCollection<System.Action> StartHostThread()
        {
            var work = new System.Collections.Concurrent.BlockingCollection<System.Action>();
            var thread = new System.Threading.Thread(() => { foreach (System.Action action in work.GetConsumingEnumerable()) action(); });
            thread.IsBackground = true;
            thread.SetApartmentState(System.Threading.ApartmentState.STA);
            thread.Start();
            return work;
        }

        private static int OnHostThread(Func<int> request)
        {
            int result = 0;
            Exception error = null;
            using (var done = new System.Threading.ManualResetEvent(false))
            {
                s_HostThread.Add(() =>
                {
                    try { result = request(); }
                    catch (Exception e) { error = e; }
                    done.Set();
                });
                done.WaitOne();
            }
            if (error != null)
            {
                throw error;
            }
            return result;
        }

        /// <summary>The host's one service object, as the program has one.</summary>
        private static global::AiOHostService.AiOHostService s_Host;

        /// <summary>Runs a scan-to request on the host's own service object, as its IPC endpoint does.</summary>
        private int ScanTo(Inkjet.Automation.ScanTo scanTo, string pictureFolder, string device = Device, Inkjet.DeviceSettings.Application program = null,
            Inkjet.Automation.ScanType scanType = Inkjet.Automation.ScanType.Color, string baseName = null)
        {
            // The host finds its data (the shipped scan settings) in the install folder.
            string keyPath = Inkjet.Configuration.ProductConfigService.Instance.GetStringValue("SoftwareRegKeyPath", string.Empty);
            Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(keyPath);
            object installDir = key.GetValue("InstallDir");
            key.SetValue("InstallDir", AppDomain.CurrentDomain.BaseDirectory);
            string settingsFile = DeviceSettings.ScanToSettingsFile;
            string saved = File.ReadAllText(settingsFile);
            try
            {
                ScanSettingsToFile settings = DeviceSettings.GetScanSettings(true);
                settings.PictureLocation = pictureFolder;
                settings.PicturePromptForFilename = false;
                settings.PictureSaveInNewFolder = false;
                settings.PictureBaseName = baseName ?? settings.PictureBaseName;
                DeviceSettings.SetScanSettings(settings);
                if (program != null)
                {
                    DeviceSettings.SetScanToApplications(new System.Collections.ObjectModel.Collection<Inkjet.DeviceSettings.Application> { program }, false);
                }
                return OnHostThread(() =>
                {
                    Assert.NotEqual(IntPtr.Zero, global::AiOHostService.MainThreadForm.Instance.Handle);
                    s_Host = s_Host ?? new global::AiOHostService.AiOHostService();
                    return s_Host.OnScanTo(device, scanTo,
                        scanType, Inkjet.Automation.ScanMode.Picture, 0);
                });
            }
            finally
            {
                File.WriteAllText(settingsFile, saved);
                if (installDir == null)
                {
                    key.DeleteValue("InstallDir");
                }
                else
                {
                    key.SetValue("InstallDir", installDir);
                }
                key.Close();
            }
        }

        [Fact]
        public void Scan_button_to_file_saves_the_photo_in_the_picture_folder()
        {
            PutPhotosOnPlaten();
            string folder = Path.Combine(m_Folder, "saved");
            Directory.CreateDirectory(folder);

            Assert.Equal(0, ScanTo(Inkjet.Automation.ScanTo.File, folder));
            // One picture for each photo on the platen, cut to the photo.
            string[] files = Directory.GetFiles(folder, "*.jpg");
            Assert.Equal(2, files.Length);
            foreach (string file in files)
            {
                using (Bitmap bitmap = new Bitmap(file))
                {
                    // The 100 dpi photos of 300x200 and 200x300 pixels, scanned at 300 dpi.
                    Assert.InRange(Math.Max(bitmap.Width, bitmap.Height), 860, 960);
                    Color centre = bitmap.GetPixel(bitmap.Width / 2, bitmap.Height / 2);
                    Assert.True(centre.R + centre.G + centre.B < 300, "a photo, not the white page");
                }
            }
        }

        [Fact]
        public void Scan_button_to_file_that_cannot_save_tells_the_user()
        {
            PutPhotosOnPlaten();
            string folder = Path.Combine(m_Folder, "saved");
            Directory.CreateDirectory(folder);
            // The host's messages are answered as they open, and noted.
            var shown = new System.Collections.Generic.List<string>();
            System.Windows.Forms.Timer answerer = null;
            OnHostThread(() =>
            {
                answerer = new System.Windows.Forms.Timer { Interval = 200 };
                answerer.Tick += (sender, e) =>
                {
                    foreach (Form dialog in System.Linq.Enumerable.ToList(System.Linq.Enumerable.Where(System.Linq.Enumerable.Cast<Form>(System.Windows.Forms.Application.OpenForms), f => f.Modal)))
                    {
                        shown.Add(dialog.GetType().Name);
                        dialog.Close();
                    }
                };
                answerer.Start();
                return 0;
            });

            // A base name with a folder separator in it is no file name.
            Assert.Equal(-17, ScanTo(Inkjet.Automation.ScanTo.File, folder, baseName: "scan/1"));
            OnHostThread(() => { answerer.Dispose(); return 0; });

            Assert.Empty(Directory.GetFiles(folder));
            Assert.Contains("SysDefaultFontErrorMessageForm", shown);
        }

        [Fact]
        public void Scan_button_with_the_automatic_type_scans_a_colour_picture_in_colour()
        {
            PutPhotosOnPlaten();
            string folder = Path.Combine(m_Folder, "saved");
            Directory.CreateDirectory(folder);

            // The shipped scan settings scan pictures as colour pictures.
            Assert.Equal(0, ScanTo(Inkjet.Automation.ScanTo.File, folder, scanType: Inkjet.Automation.ScanType.Automatic));
            string[] files = Directory.GetFiles(folder, "*.jpg");
            Assert.Equal(2, files.Length);
            foreach (string file in files)
            {
                using (Bitmap bitmap = new Bitmap(file))
                {
                    // The dark blue and the dark red photo, not grey.
                    Color centre = bitmap.GetPixel(bitmap.Width / 2, bitmap.Height / 2);
                    Assert.True(Math.Abs(centre.R - centre.B) > 60, "colour, not grey: " + centre);
                }
            }
        }

        [Fact]
        public void Scan_button_to_a_destination_the_host_has_not_is_refused()
        {
            PutPhotosOnPlaten();
            Assert.Equal(-8, ScanTo(Inkjet.Automation.ScanTo.Email, m_Folder));
        }

        [Fact]
        public void Scan_button_to_a_program_opens_the_photos_in_it()
        {
            PutPhotosOnPlaten();
            // The host's package that registers the printer models (its App.config).
            new Essentials.Package.TalnoTra().SetUp(new AiOContainer());
            string opened = Path.Combine(m_Folder, "opened.txt");
            string program = Path.Combine(m_Folder, "viewer.sh");
            File.WriteAllText(program, "#!/bin/sh\necho \"$@\" >> " + opened + "\n");
            System.Diagnostics.Process.Start("chmod", "+x " + program).WaitForExit();

            // The scan button's device id names the model as the device list does; the program is
            // the first of the scan settings' scan-to programs.
            string device = Device.Replace("1A2B", "0x1A2B").Replace("<pid>5250", "<pid>0x5250");
            Assert.Equal(0, ScanTo(Inkjet.Automation.ScanTo.Application, m_Folder, device,
                new Inkjet.DeviceSettings.Application { Path = program, Nickname = "Viewer", FileTypes = ".jpg" }));
            // The program is started once for each photo.
            string[] pictures = new string[0];
            for (int i = 0; i < 100 && pictures.Length < 2; i++)
            {
                System.Threading.Thread.Sleep(100);
                pictures = File.Exists(opened) ? File.ReadAllLines(opened) : pictures;
            }
            Assert.Equal(2, pictures.Length);
            Assert.All(pictures, picture => Assert.True(File.Exists(picture), picture));
        }

        [Fact]
        public void Memory_card_button_copies_the_card_photos_through_the_host_and_AiOTransfer()
        {
            // The card: a folder with a photo; the printer on USB holds it (the WMI stand-in's state).
            string card = Path.Combine(m_Folder, "card");
            string pictures = Path.Combine(m_Folder, "Pictures");
            Directory.CreateDirectory(Path.Combine(card, "DCIM"));
            using (Bitmap photo = new Bitmap(8, 8))
            {
                photo.Save(Path.Combine(card, "DCIM", "IMG_0001.JPG"), ImageFormat.Jpeg);
            }
            File.WriteAllText(Path.Combine(m_Folder, "usb.txt"), "USB\\VID_0x1A2B&PID_0x5250\\SN0001\n");

            System.Diagnostics.ProcessStartInfo start = new System.Diagnostics.ProcessStartInfo("mono", "AiOHostDirector.exe -AsBackGround");
            start.WorkingDirectory = ShippedConfig.BinDir;
            start.UseShellExecute = false;
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            start.EnvironmentVariables["AIO_DEVICES_DIR"] = m_Folder;
            start.EnvironmentVariables["AIO_MEMORY_CARD"] = card;
            start.EnvironmentVariables["XDG_PICTURES_DIR"] = pictures;
            var channel = new System.Runtime.Remoting.Channels.Ipc.IpcClientChannel(
                new System.Collections.Hashtable { { "name", "memory card test" } }, null);
            System.Runtime.Remoting.Channels.ChannelServices.RegisterChannel(channel, false);
            using (System.Diagnostics.Process host = System.Diagnostics.Process.Start(start))
            {
                try
                {
                    Inkjet.Automation.IScanTo service = (Inkjet.Automation.IScanTo)Activator.GetObject(typeof(Inkjet.Automation.IScanTo),
                        "ipc://" + Inkjet.Automation.IpcUtilities.HostServiceApplicationIpcBaseChannelName + Inkjet.Automation.IpcUtilities.GetUserName() +
                        "/" + Inkjet.Automation.IpcUtilities.HostServiceApplicationAutomationBaseObjectName);
                    int result = int.MinValue;
                    string device = Device.Replace("1A2B", "0x1A2B").Replace("<pid>5250", "<pid>0x5250");
                    for (int i = 0; i < 60 && result == int.MinValue; i++)
                    {
                        try { result = service.OnTransfer(device); }
                        catch (System.Runtime.Remoting.RemotingException) { System.Threading.Thread.Sleep(500); }
                    }
                    Assert.Equal(0, result);
                    string copied = Path.Combine(pictures, "IMG_0001.JPG");
                    for (int i = 0; i < 100 && !File.Exists(copied); i++)
                    {
                        System.Threading.Thread.Sleep(100);
                    }
                    Assert.True(File.Exists(copied), "the card's photo in the pictures folder");
                    service.Release();
                }
                finally
                {
                    System.Runtime.Remoting.Channels.ChannelServices.UnregisterChannel(channel);
                    if (!host.WaitForExit(10000))
                    {
                        host.Kill();
                    }
                }
            }
        }
    }
}
