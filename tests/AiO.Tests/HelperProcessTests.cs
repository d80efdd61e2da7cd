using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Text;
using System.Threading;
using HighResolutionInterplate;
using Inkjet.HelperProcess;
using Inkjet.Scanning.Norderix;
using Xunit;

namespace AiO.Tests
{
    /// <summary>Helper.exe started as the home center starts it, then called over IPC.</summary>
    public class HelperProcessTests : IDisposable
    {
        private readonly string m_Folder = Path.Combine(Path.GetTempPath(), "aio-helper-" + Guid.NewGuid().ToString("N"));
        private Process m_Helper;

        public HelperProcessTests()
        {
            Directory.CreateDirectory(m_Folder);
        }

        public void Dispose()
        {
            // The helper keeps running after the calls, so it is killed here and each test starts
            // its own helper under fresh names.
            if (m_Helper != null && !m_Helper.HasExited)
            {
                m_Helper.Kill();
            }
            Environment.SetEnvironmentVariable("AIO_MAIL_OUTBOX", null);
            // The test process's client channel goes with the test: a program's own channel (the
            // home center's) takes the same default name "ipc".
            if (m_Channel != null)
            {
                ChannelServices.UnregisterChannel(m_Channel);
            }
            try { Directory.Delete(m_Folder, true); } catch (IOException) { }
        }

        private IpcChannel m_Channel;

        private IAiOHelper StartHelper()
        {
            // New GUID names for the channel, object and event, so this helper cannot collide with
            // any other one already running.
            string channel = Guid.NewGuid().ToString(), objectName = Guid.NewGuid().ToString(), eventName = Guid.NewGuid().ToString();
            string exe = Path.Combine(Path.GetDirectoryName(typeof(IAiOHelper).Assembly.Location), "Helper.exe");
            // The exe path is quoted in case it holds spaces. The three names follow it as
            // separate arguments.
            ProcessStartInfo start = new ProcessStartInfo("mono", string.Format("\"{0}\" {1} {2} {3}", exe, channel, objectName, eventName));
            start.UseShellExecute = false;
            start.WorkingDirectory = Path.GetDirectoryName(exe);
            m_Helper = Process.Start(start);
            // A channel named "ipc" is registered only when none exists, because registering a
            // second channel under the same name throws.
            if (ChannelServices.GetChannel("ipc") == null)
            {
                m_Channel = new IpcChannel();
                ChannelServices.RegisterChannel(m_Channel, false);
            }
            IAiOHelper helper = (IAiOHelper)Activator.GetObject(typeof(IAiOHelper), "ipc://" + channel + "/" + objectName);
            // The server needs time to come up. The exception filter allows 80 retries 250 ms
            // apart (about 20 seconds); a failure on the 81st try propagates.
            for (int i = 0; ; i++)
            {
                try
                {
                    // A cheap call used only to see whether the server answers yet.
                    helper.GetOCRProgress();
                    return helper;
                }
                catch (System.Runtime.Remoting.RemotingException) when (i < 80)
                {
                    Thread.Sleep(250);
                }
            }
        }

        [Fact]
        public void Email_goes_to_the_mail_client_with_the_pictures_attached()
        {
            string outbox = Path.Combine(m_Folder, "outbox");
            // Messages are written into this outbox folder, where the test inspects them.
            Environment.SetEnvironmentVariable("AIO_MAIL_OUTBOX", outbox);
            string picture = Path.Combine(m_Folder, "photo.jpg");
            using (Bitmap bitmap = new Bitmap(20, 10))
            {
                bitmap.Save(picture, System.Drawing.Imaging.ImageFormat.Jpeg);
            }

            IAiOHelper helper = StartHelper();
            // Paths are joined with ';' and sent as Base64 of UTF-16 bytes. gone.jpg does not
            // exist, yet the call must return 0 and attach only photo.jpg.
            string paths = picture + ";" + Path.Combine(m_Folder, "gone.jpg");
            Assert.Equal(0, helper.SendEmail(Convert.ToBase64String(Encoding.Unicode.GetBytes(paths))));

            string message = Directory.GetDirectories(outbox)[0];
            Assert.True(File.Exists(Path.Combine(message, "photo.jpg")));
            Assert.Contains("Attachment:", File.ReadAllText(Path.Combine(message, "message.txt")));
            Assert.Single(Directory.GetFiles(message, "*.jpg"));
        }

        [Fact]
        public void High_resolution_save_upscales_a_raw_scan()
        {
            string raw = Path.Combine(m_Folder, "page.norderix");
            // 30x20 pixels at 3 samples of 8 bits is 30*20*3 = 1800 zero bytes. The appended
            // information describes them.
            File.WriteAllBytes(raw, new byte[30 * 20 * 3]);
            NorderixHelper.AppendImageInformation(raw, new Inkjet.Scanning.ImageInformation
            {
                Width = 30, Height = 20, XResolution = 300, YResolution = 300, SamplesPerPixel = 3, BitsPerSample = 8
            });

            IAiOHelper helper = StartHelper();
            string target = Path.Combine(m_Folder, "page.jpg");
            // A 300 dpi scan saved at 600 dpi doubles each side: 30x20 becomes 60x40.
            Assert.Equal(0, helper.Save(raw, Path.Combine(m_Folder, "cache.tmp"), target, 600,
                HRInterplate.ImageFormatType.imgRAWJPG, 90, 1, 0, 0, null));
            using (Bitmap saved = new Bitmap(target))
            {
                Assert.Equal(new Size(60, 40), saved.Size);
                Assert.Equal(600, (int)Math.Round(saved.HorizontalResolution));
            }
        }
    }
}
