using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Inkjet.Core;
using Inkjet.Core.Media;
using Inkjet.Core.Media.VideoOperation;
using Inkjet.VideoPrinting.VideoPlayback;
using Xunit;

namespace AiO.Tests
{
    [Collection("ProductConfig")]
    public class VideoTests
    {
        // The home center registers its window as "MainForm"; the players make their windows on
        // its thread.
        public VideoTests()
        {
            var container = new AiOContainer();
            container.Register<IServiceLocator>(new ServiceLocator(container));
            Form form = new Form();
            IntPtr handle = form.Handle;
            container.Register<Control>("MainForm", form);
            ServiceLocator.SetLocatorProvider(() => container.Resolve<IServiceLocator>());
        }

        // One second of red, then one of blue, at 10 frames a second (made with ffmpeg).
        private static string MakeVideo()
        {
            string path = Path.Combine(Path.GetTempPath(), "video-test-" + Guid.NewGuid().ToString("N") + ".avi");
            ProcessStartInfo info = new ProcessStartInfo("ffmpeg",
                "-v error -f lavfi -i color=c=red:s=64x48:r=10:d=1 -f lavfi -i color=c=blue:s=64x48:r=10:d=1 " +
                "-filter_complex \"[0:v][1:v]concat=n=2:v=1\" -c:v mpeg4 -q:v 2 \"" + path + "\"");
            info.UseShellExecute = false;
            using (Process p = Process.Start(info))
            {
                p.WaitForExit();
            }
            return path;
        }

        [Fact]
        public void FrameIsGrabbedFromTheVideoFile()
        {
            string path = MakeVideo();
            IVideoOperatorFactory factory = PlaybackService.Instance.GetDataExtractor(new VideoMediaFile("clip.avi", path));
            Assert.NotNull(factory);
            IGrabControl grab = factory.GetGrabControl();
            Bitmap frame = null;
            grab.FrameGrabRender += (s, e) => frame = (Bitmap)e.Frame;
            int count = 1;
            grab.Grab(15, ref count);
            Assert.Equal(1, count);
            Color c = frame.GetPixel(32, 24);
            Assert.True(c.B > 200 && c.R < 60, c.ToString());
            Color first = grab.GetFramebyFrameNumber(2).GetPixel(32, 24);
            Assert.True(first.R > 200 && first.B < 60, first.ToString());
            File.Delete(path);
        }

        [Fact]
        public void FileThatIsNoVideoGetsNoPlayer()
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, "not a video");
            Assert.Null(PlaybackService.Instance.GetDataExtractor(new VideoMediaFile("bad.avi", path)));
            File.Delete(path);
        }
    }
}
