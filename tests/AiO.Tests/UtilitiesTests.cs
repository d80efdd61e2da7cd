using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using Inkjet.Configuration;
using Inkjet.Configuration.AiO;
using Inkjet.Utilities;
using Inkjet.Utilities.WIA;
using Microsoft.Win32;
using Stubs.DiscoveryService;
using Xunit;

namespace AiO.Tests
{
    /// <summary>Loads the product configuration the programs load (bin/ProductConfig.xml), or
    /// a small one with the keys these tests read when that file is not there.</summary>
    internal static class UtilitiesTestConfig
    {
        private static readonly object s_Lock = new object();

        public static void Ensure()
        {
            lock (s_Lock)
            {
                // The configuration is process-wide and loaded once. A non-empty
                // SoftwareCommonRegKeyPath shows it is already loaded, and the lock keeps test
                // classes running in parallel from loading it twice.
                if (!string.IsNullOrEmpty(ProductConfigService.Instance.GetStringValue("SoftwareCommonRegKeyPath", string.Empty)))
                {
                    return;
                }
                string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ProductConfig.xml");
                // Without bin/ProductConfig.xml, a file with only the keys these tests read is
                // written to the temp folder. Its registry paths lie under a tests-only key.
                if (!File.Exists(file))
                {
                    file = Path.Combine(Path.GetTempPath(), "util-tests-ProductConfig.xml");
                    File.WriteAllText(file,
                        "<config>" +
                        "<property name=\"SoftwareRegKeyPath\">SOFTWARE\\AiO Tests\\Software</property>" +
                        "<property name=\"SoftwareCommonRegKeyPath\">SOFTWARE\\AiO Tests\\Common</property>" +
                        "<property name=\"InstallerRegKeyPath\">SOFTWARE\\AiO Tests\\Installer</property>" +
                        "<property name=\"InstallerProductCode\">{00000000-1111-2222-3333-444444444444}</property>" +
                        "</config>");
                }
                ProductConfigService.Instance.Initialize(file, typeof(ProductConfigService).Assembly, "ProductConfig.xml");
            }
        }
    }

    public class UtilitiesTests
    {
        [Fact]
        public void DallaTroCommandsReachTheDiscoveryServiceListener()
        {
            UtilitiesTestConfig.Ensure();
            string keyPath = ProductConfigService.Instance.GetStringValue("SoftwareCommonRegKeyPath", string.Empty);
            // Port 0 lets the listener take any free port, and listener.Port reports it.
            using (var listener = new DiscoveryServiceListener(0))
            {
                // PublishPort writes the port under keyPath, where ScanTargetPort reads it.
                listener.PublishPort(keyPath);
                Assert.Equal(listener.Port, DallaTroUtility.ScanTargetPort);

                DallaTroUtility.RestartService();
                // WaitFor waits up to 10 s for that many commands in total; their order is checked
                // below.
                Assert.True(listener.WaitFor(1, TimeSpan.FromSeconds(10)));
                DallaTroUtility.UpdateAppList();
                Assert.True(listener.WaitFor(2, TimeSpan.FromSeconds(10)));
                Assert.Equal(new[] { DiscoveryCommand.RestartService, DiscoveryCommand.UpdateAppList }, listener.Received);
            }
            ClearPort(keyPath);
        }

        [Fact]
        public void DallaTroPortMissingOrNotANumberMeansNoPort()
        {
            UtilitiesTestConfig.Ensure();
            string keyPath = ProductConfigService.Instance.GetStringValue("SoftwareCommonRegKeyPath", string.Empty);
            // The port is cleared first because a port left by another test would read as a
            // number.
            ClearPort(keyPath);
            Assert.Equal(-1, DallaTroUtility.ScanTargetPort);
            // A value that is not a number reads as -1, the same as a missing one.
            using (RegistryKey key = Registry.Users.CreateSubKey(keyPath))
            {
                key.SetValue("ScanTargetPort", "not-a-port");
            }
            Assert.Equal(-1, DallaTroUtility.ScanTargetPort);
            ClearPort(keyPath);
        }

        private static void ClearPort(string keyPath)
        {
            using (RegistryKey key = Registry.Users.OpenSubKey(keyPath, true))
            {
                // With false, a missing value is no error.
                if (key != null) key.DeleteValue("ScanTargetPort", false);
            }
        }

        private const string UsbDeviceId =
            "<devicelist><device><usb><vid>040A</vid><pid>60AB</pid><sn>SN0042</sn><DriverId>DRV-7</DriverId></usb></device></devicelist>";
        /// <summary>
        /// Only the scanner service carries vid and pid, and here they are lower case.
        /// </summary>
        private const string NetworkDeviceId =
            "<devicelist><device><service><class>printer</class><ipv4address>10.0.0.9</ipv4address></service>" +
            "<service><class>scanner</class><ipv4address>10.0.0.9</ipv4address><vid>040a</vid><pid>60ab</pid></service></device></devicelist>";

        [Fact]
        public void DeviceIdIsParsedAndMappedToModelAndFamily()
        {
            string value;
            Assert.True(DeviceIdUtility.GetSerialNumberFromUSBPrinterDeviceId(UsbDeviceId, out value));
            Assert.Equal("SN0042", value);
            Assert.True(DeviceIdUtility.GetDriverIdFromUSBPrinterDeviceId(UsbDeviceId, out value));
            Assert.Equal("DRV-7", value);
            Assert.True(DeviceIdUtility.GetDeviceIPFromNetworkPrinterDeviceId(NetworkDeviceId, out value));
            Assert.Equal("10.0.0.9", value);

            var model = new ModelMapElement { Name = "Model 5", Vid = "040A", Pid = "60AB", Family = "Tron" };
            var other = new ModelMapElement { Name = "Model 3", Vid = "040A", Pid = "1111", Family = "Phoenix" };
            var family = new FamilyMapElement { Name = "tron" };
            // The other model comes first, so the match rests on vid and pid and not on position.
            DeviceIdUtility.ModelList = new List<ModelMapElement> { other, model };
            DeviceIdUtility.FamilyList = new List<FamilyMapElement> { new FamilyMapElement { Name = "Phoenix" }, family };

            // vid and pid match without regard to case, from a USB or a network (scanner) id.
            Assert.Same(model, DeviceIdUtility.GetModel(UsbDeviceId));
            Assert.Same(model, DeviceIdUtility.GetModel(NetworkDeviceId));
            // The family is found through the model's Family, ignoring case: "Tron" matches
            // "tron".
            Assert.Same(family, DeviceIdUtility.GetFamily(UsbDeviceId));
        }

        [Fact]
        public void DeviceIdWithoutTheFieldGivesFalse()
        {
            string value;
            Assert.False(DeviceIdUtility.GetSerialNumberFromUSBPrinterDeviceId(
                "<devicelist><device><usb><vid>1</vid></usb></device></devicelist>", out value));
            Assert.False(DeviceIdUtility.GetDeviceIPFromNetworkPrinterDeviceId(string.Empty, out value));
            Assert.Null(DeviceIdUtility.GetModel("<devicelist/>"));
        }

        [Fact]
        public void BackgroundWorkerRunsReportsAndCompletes()
        {
            var worker = new Inkjet.Utilities.BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
            var done = new ManualResetEvent(false);
            int progress = -1;
            object result = null;
            // Progress is reported from the work, and the result is 21 · 2 = 42.
            worker.DoWork += (s, e) => { worker.ReportProgress(50); e.Result = (int)e.Argument * 2; };
            worker.ProgressChanged += (s, e) => progress = e.ProgressPercentage;
            worker.RunWorkerCompleted += (s, e) => { result = e.Result; done.Set(); };
            worker.RunWorkerAsync(21);
            Assert.True(done.WaitOne(10000));
            Assert.Equal(42, result);
            Assert.Equal(50, progress);
        }

        [Fact]
        public void BackgroundWorkerCancellationIsSeenByTheWork()
        {
            var worker = new Inkjet.Utilities.BackgroundWorker { WorkerSupportsCancellation = true };
            var started = new ManualResetEvent(false);
            var done = new ManualResetEvent(false);
            bool cancelled = false;
            worker.DoWork += (s, e) =>
            {
                started.Set();
                while (!worker.CancellationPending) Thread.Sleep(10);
                e.Cancel = true;
            };
            worker.RunWorkerCompleted += (s, e) => { cancelled = e.Cancelled; done.Set(); };
            worker.RunWorkerAsync();
            // The test waits for the work to start, so the cancel is seen by running work.
            Assert.True(started.WaitOne(10000));
            worker.CancelAsync();
            Assert.True(done.WaitOne(10000));
            Assert.True(cancelled);
        }

        [Fact]
        public void OperatingSystemChecksReadTheProcessorArchitecture()
        {
            // Both variables are process-wide, so they are saved here and restored in finally.
            string arch = Environment.GetEnvironmentVariable("PROCESSOR_ARCHITECTURE");
            string wow = Environment.GetEnvironmentVariable("PROCESSOR_ARCHITEW6432");
            try
            {
                Environment.SetEnvironmentVariable("PROCESSOR_ARCHITECTURE", "x86");
                // This is a 32-bit process on a 64-bit system: PROCESSOR_ARCHITEW6432 holds the
                // native architecture. AMD64 counts as 64-bit and IA64 does not.
                Environment.SetEnvironmentVariable("PROCESSOR_ARCHITEW6432", "AMD64");
                Assert.True(OperatingSystemUtility.Is64Bit);
                Environment.SetEnvironmentVariable("PROCESSOR_ARCHITEW6432", "IA64");
                Assert.False(OperatingSystemUtility.Is64Bit);
            }
            finally
            {
                Environment.SetEnvironmentVariable("PROCESSOR_ARCHITECTURE", arch);
                Environment.SetEnvironmentVariable("PROCESSOR_ARCHITEW6432", wow);
            }
        }

        [Fact]
        public void PowerManagerRefusesSuspendWhileAttached()
        {
            using (var form = new System.Windows.Forms.Form())
            {
                var power = new SystemPowerManager();
                var prevented = new ManualResetEvent(false);
                power.StandingByPrevented += (s, e) => prevented.Set();
                // DisableStandingBy makes the manager refuse suspend queries sent to this form's
                // handle.
                power.DisableStandingBy(form.Handle);
                SendPowerBroadcast(form.Handle);
                Assert.True(prevented.WaitOne(5000));

                prevented.Reset();
                power.EnableStandingBy();
                SendPowerBroadcast(form.Handle);
                // After EnableStandingBy no refusal comes. Waiting 500 ms is enough to show none.
                Assert.False(prevented.WaitOne(500));
            }
        }

        /// <summary>Delivers WM_POWERBROADCAST / PBT_APMQUERYSUSPEND as the system does (through
        /// Mono's window system layer).</summary>
        private static void SendPowerBroadcast(IntPtr handle)
        {
            System.Reflection.Assembly forms = typeof(System.Windows.Forms.Control).Assembly;
            Type msg = forms.GetType("System.Windows.Forms.Msg");
            System.Reflection.MethodInfo send = forms.GetType("System.Windows.Forms.XplatUI").GetMethod("SendMessage",
                System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public,
                null, new[] { typeof(IntPtr), msg, typeof(IntPtr), typeof(IntPtr) }, null);
            // 0x0218 is WM_POWERBROADCAST, and a wParam of zero is PBT_APMQUERYSUSPEND, the query
            // sent before suspending.
            send.Invoke(null, new object[] { handle, Enum.ToObject(msg, 0x0218), IntPtr.Zero, IntPtr.Zero });
        }

        [Fact]
        public void ProgramIsStartedForTheSignedInUser()
        {
            string dir = Path.Combine(Path.GetTempPath(), "util-launch-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string program = Path.Combine(dir, "tool.sh");
            string output = Path.Combine(dir, "out.txt");
            // The script writes each argument and then HOME, each followed by "|", so the file
            // shows both the argument split and the user the program ran as.
            File.WriteAllText(program, "#!/bin/sh\nprintf '%s|' \"$@\" \"$HOME\" > '" + output + "'\n");
            System.Diagnostics.Process.Start("chmod", "+x " + program).WaitForExit();
            try
            {
                // The path is quoted by ProcessUtils; the arguments are split as Windows does.
                ProcessUtils.LaunchProcessAsCurrentUser(program, "-a \"two words\"");
                // The test waits up to 10 s for the file, then 100 ms more so printf has finished
                // writing.
                for (int i = 0; i < 100 && !File.Exists(output); i++) Thread.Sleep(100);
                Thread.Sleep(100);
                string home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
                // "two words" arrives as one argument without its quotes.
                Assert.Equal("-a|two words|" + home + "|", File.ReadAllText(output));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void OperationTimeIsStoredReadAndDeleted()
        {
            UtilitiesTestConfig.Ensure();
            // A unique name keeps runs from reading each other's stored time.
            string name = "UtilTest" + Guid.NewGuid().ToString("N");
            var when = new DateTime(2024, 5, 6, 7, 8, 9);
            DateTime read;
            Assert.True(OperationTimeUtility.SetOperateTime(name, when));
            Assert.True(OperationTimeUtility.GetOperateTime(name, out read));
            Assert.Equal(when, read);
            OperationTimeUtility.DeleteOperationTime(name);
            Assert.False(OperationTimeUtility.GetOperateTime(name, out read));
        }

        [Fact]
        public void IconsComeFromTheShell()
        {
            using (Icon small = IconReader.GetFileIcon("letter.txt", IconReader.IconSize.Small, false))
            using (Icon large = IconReader.GetFolderIcon(IconReader.IconSize.Large, IconReader.FolderType.Closed))
            {
                Assert.Equal(16, small.Width);
                Assert.Equal(32, large.Width);
            }
        }

        [Fact]
        public void StoredFolderNamedLikePicturesKeepsItsPath()
        {
            // Only the last folder name matches Pictures. The path stays as given and is not
            // mapped to the user's Pictures folder.
            string pictures = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.MyPictures)).Name;
            string folder = Path.Combine(Path.GetTempPath(), "util-backup", pictures);
            Assert.Equal(folder, PathOperator.GetFullPath(folder));
        }

        [Fact]
        public void DisplayNameOfAFolderIsItsName()
        {
            string dir = Path.Combine(Path.GetTempPath(), "util-display-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                Assert.Equal(Path.GetFileName(dir), PathOperator.GetFolderDisplayName(dir));
                Assert.Throws<DirectoryNotFoundException>(() => PathOperator.GetFolderDisplayName(dir + "x"));
            }
            finally
            {
                Directory.Delete(dir);
            }
        }

        [Fact]
        public void Check4UpdatesStartsTheInstallerOfTheProduct()
        {
            UtilitiesTestConfig.Ensure();
            // A unique Feature key under the installer path keeps runs apart.
            string keyPath = ProductConfigService.Instance.GetStringValue("InstallerRegKeyPath", string.Empty) + "\\Feature" + Guid.NewGuid().ToString("N");
            string dir = Path.Combine(Path.GetTempPath(), "util-installer-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string installer = Path.Combine(dir, "setup.sh");
            string output = Path.Combine(dir, "args.txt");
            File.WriteAllText(installer, "#!/bin/sh\necho \"$@\" > '" + output + "'\n");
            System.Diagnostics.Process.Start("chmod", "+x " + installer).WaitForExit();
            try
            {
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(keyPath))
                {
                    // The entry is found by ProductCode. InstallerPath is run with
                    // Check4Mode=<mode> followed by EVRERACommandLine.
                    key.SetValue("ProductCode", "{PRODUCT-A}");
                    key.SetValue("InstallerPath", installer);
                    key.SetValue("EVRERACommandLine", "/silent");
                }
                Assert.True(TortazaUtility.Check4Updates("{PRODUCT-A}", 2));
                for (int i = 0; i < 100 && !File.Exists(output); i++) Thread.Sleep(100);
                Assert.Equal("Check4Mode=2 /silent", File.ReadAllText(output).Trim());
            }
            finally
            {
                Registry.LocalMachine.DeleteSubKeyTree(keyPath, false);
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void WebServiceCallSendsGetQueryAndPostForm()
        {
            var http = new HttpListener();
            int port = new Random().Next(20000, 40000);
            string prefix = "http://127.0.0.1:" + port + "/svc/";
            http.Prefixes.Add(prefix);
            http.Start();
            var server = new Thread(() =>
            {
                // Exactly two requests are served, the GET and the POST; PUT throws before
                // anything is sent.
                for (int i = 0; i < 2; i++)
                {
                    HttpListenerContext ctx = http.GetContext();
                    string body = new StreamReader(ctx.Request.InputStream).ReadToEnd();
                    // The answer echoes the method, the path with its query, and the body, so the
                    // assertions see what was sent.
                    byte[] answer = System.Text.Encoding.UTF8.GetBytes(ctx.Request.HttpMethod + " " + ctx.Request.Url.PathAndQuery + " " + body);
                    ctx.Response.OutputStream.Write(answer, 0, answer.Length);
                    ctx.Response.Close();
                }
            });
            server.Start();
            try
            {
                var parameters = new NameValueCollection { { "model", "A 5" }, { "n", "1" } };
                // The method matches without regard to case, and "status" is appended to the base
                // address after a "/".
                string get = WebServiceUtil.Call(prefix.TrimEnd('/'), "status", "get", parameters);
                string post = WebServiceUtil.Call(prefix.TrimEnd('/'), "status", "POST", parameters);
                // "A 5" is encoded, so the check stops at "model=A".
                Assert.StartsWith("GET /svc/status?model=A", get);
                Assert.Contains("n=1", get);
                // POST sends the parameters in the body rather than the query.
                Assert.StartsWith("POST /svc/status ", post);
                Assert.Contains("model=A", post);
                Assert.Throws<ArgumentException>(() => WebServiceUtil.Call(prefix, "status", "PUT", parameters));
            }
            finally
            {
                // The server gets up to 5 s to finish.
                server.Join(5000);
                http.Stop();
            }
        }
    }

    /// <summary>054 WIA helpers against the WIA stand-in, serving a folder as a camera.</summary>
    public class WiaUtilitiesTests : IDisposable
    {
        private readonly string m_Root = Path.Combine(Path.GetTempPath(), "wia-" + Guid.NewGuid().ToString("N"));
        private readonly string m_Device;

        /// <summary>
        /// camera1 has a DCIM folder and a description naming the product's device. readme.txt is
        /// not an image and must be skipped.
        /// </summary>
        public WiaUtilitiesTests()
        {
            m_Device = Path.Combine(m_Root, "camera1");
            Directory.CreateDirectory(Path.Combine(m_Device, "DCIM"));
            File.WriteAllText(Path.Combine(m_Device, "description.txt"), WiaUtilites.GetVelnetoAiODeviceDescription());
            SaveImage(Path.Combine(m_Device, "DCIM", "IMG_0001.jpg"), ImageFormat.Jpeg, 320, 240);
            SaveImage(Path.Combine(m_Device, "DCIM", "IMG_0002.png"), ImageFormat.Png, 100, 400);
            File.WriteAllText(Path.Combine(m_Device, "DCIM", "readme.txt"), "not an image");
            // WIA_STUB_ROOT points the WIA calls at m_Root, and Dispose removes it.
            Environment.SetEnvironmentVariable("WIA_STUB_ROOT", m_Root);
        }

        private static void SaveImage(string path, ImageFormat format, int w, int h)
        {
            using (var bmp = new Bitmap(w, h))
            {
                bmp.Save(path, format);
            }
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("WIA_STUB_ROOT", null);
            Directory.Delete(m_Root, true);
        }

        [Fact]
        public void ProductDeviceIsFoundByItsDescription()
        {
            string id = WiaUtilites.GetVelnetoAiODeviceID();
            Assert.EndsWith("camera1", id);
            Assert.Equal("wia-ptp:" + id, WiaUtilites.GetVelnetoAiOPTPDeviceID());
            Assert.True(WiaUtilites.IsVelnetoAiODeviceID(id));

            File.WriteAllText(Path.Combine(m_Device, "description.txt"), "Another camera");
            Assert.Equal(string.Empty, WiaUtilites.GetVelnetoAiODeviceID());
        }

        [Fact]
        public void ImagesOfTheDeviceAreEnumeratedWithThumbnails()
        {
            using (var wia = new WiaUtilites())
            {
                Assert.Equal(1, wia.DeviceConnectedCount);
                List<WiaUtilites.WiaItem> items = wia.GetConnectedDeviceItemsList();
                // Only the two images are listed, in name order and without extensions.
                Assert.Equal(new[] { "IMG_0001", "IMG_0002" }, items.Select(i => i.name));
                Assert.Equal("jpg", items[0].extension);
                // Half of 320 x 240.
                Assert.Equal(new Size(160, 120), items[0].thumbnail.Size);
                string firstId = items[0].itemId;
                Assert.Equal(2, wia.GetConnectedDeviceItemsCountExact());
                Assert.Equal(new[] { "IMG_0001", "IMG_0002" }, wia.ConnectedDeviceItemsEnum().Select(i => i.name));

                double zoom = 0;
                using (Bitmap thumb = wia.CreateThumbnailImage(firstId, new Size(80, 80), ref zoom))
                {
                    // 320 x 240 fitted into 80 x 80 at the same aspect ratio: 80/320 = 0.25,
                    // giving 80 x 60.
                    Assert.Equal(new Size(80, 60), thumb.Size);
                    Assert.Equal(0.25, zoom, 3);
                }
            }
        }

        [Fact]
        public void TransferAllCopiesTheImagesIntoTheFolder()
        {
            string target = Path.Combine(m_Root, "out");
            Directory.CreateDirectory(target);
            using (var wia = new WiaUtilites())
            {
                // The count is of images copied; the text file is not counted.
                Assert.Equal(2, wia.WiaDeviceTransferAll(target));
            }
            Assert.Equal(new[] { "IMG_0001.jpg", "IMG_0002.png" }, Directory.GetFiles(target).Select(Path.GetFileName).OrderBy(n => n));
        }

        [Fact]
        public void PtpTransferNeverOverwritesAnExistingFile()
        {
            string deviceId = WiaUtilites.GetVelnetoAiODeviceID();
            using (var wia = new WiaUtility())
            {
                WiaItem item = wia.DeviceItemsEnum(deviceId).First();
                string target = Path.Combine(m_Root, "copy", "photo.jpg");
                // target comes back as the path actually written.
                Assert.True(wia.TransferItem(deviceId, item.ItemId, ref target));
                Assert.EndsWith("photo.jpg", target);
                Assert.True(wia.TransferItem(deviceId, item.ItemId, ref target));
                // An existing name gets "(1)" before the extension, so the first copy stays.
                Assert.EndsWith("photo(1).jpg", target);
                // The first item is IMG_0001.jpg, copied byte for byte.
                Assert.Equal(new FileInfo(Path.Combine(m_Device, "DCIM", "IMG_0001.jpg")).Length, new FileInfo(target).Length);
                // A missing item gives null.
                Assert.Null(wia.GetWiaItem(deviceId, deviceId + "\\DCIM\\missing.jpg"));
            }
        }
    }
}
