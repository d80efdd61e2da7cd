using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Inkjet.Core;
using Inkjet.Core.Media;
using Inkjet.Core.Media.VideoOperation;
using Inkjet.Core.Statistics;
using Inkjet.Core.Tray;
using Inkjet.Core.Workflow;
using Inkjet.Diagnostics;
using Inkjet.VideoPrinting;
using Inkjet.VideoPrinting.VideoPlayback;
using Xunit;

namespace AiO.Tests
{
    [Collection("ProductConfig")]
    public class VideoTests : IDisposable
    {
        private readonly Form m_MainForm = new Form();
        private readonly AiOContainer m_Container = new AiOContainer();

        // The home center registers its window as "MainForm"; the players make their windows on
        // its thread.
        public VideoTests()
        {
            var container = m_Container;
            container.Register<IServiceLocator>(new ServiceLocator(container));
            IntPtr handle = m_MainForm.Handle;
            container.Register<Control>("MainForm", m_MainForm);
            ServiceLocator.SetLocatorProvider(() => container.Resolve<IServiceLocator>());
        }

        public void Dispose()
        {
            m_MainForm.Dispose();
        }

        // One second of red, then one of blue, at 10 frames a second (made with ffmpeg, H.264:
        // the thumbnail maker refuses MPEG-4 part 2).
        private static string MakeVideo(string codec = "libx264")
        {
            string path = Path.Combine(Path.GetTempPath(), "video-test-" + Guid.NewGuid().ToString("N") + ".mp4");
            ProcessStartInfo info = new ProcessStartInfo("ffmpeg",
                "-v error -f lavfi -i color=c=red:s=64x48:r=10:d=1 -f lavfi -i color=c=blue:s=64x48:r=10:d=1 " +
                "-filter_complex \"[0:v][1:v]concat=n=2:v=1\" -c:v " + codec + " -pix_fmt yuv420p \"" + path + "\"");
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
            OnWindowThread(() =>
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
            });
        }

        [Fact]
        public void PauseAfterFrameStepsReturns()
        {
            OnWindowThread(() =>
            {
                // MPEG-4 part 2, which goes to the FFmpeg player (H.264 goes to Media Foundation).
                string path = MakeVideo("mpeg4");
                IPlaybackControl player = PlaybackService.Instance.GetDataExtractor(new VideoMediaFile("clip.avi", path)).GetPlaybackControl();
                player.Open(path);
                player.StepForward();
                player.StepForward();
                // The decoder fills its buffer meanwhile; nothing shows frames in step mode.
                System.Threading.Thread.Sleep(500);
                System.Threading.Thread pause = new System.Threading.Thread(player.Pause) { IsBackground = true };
                pause.Start();
                Assert.True(pause.Join(5000));
                player.Close();
                File.Delete(path);
            });
        }

        [Fact]
        public void FileThatIsNoVideoGetsNoPlayer()
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, "not a video");
            OnWindowThread(() => Assert.Null(PlaybackService.Instance.GetDataExtractor(new VideoMediaFile("bad.avi", path))));
            File.Delete(path);
        }
    
        private class ErrorLog : IErrorHandler
        {
            public readonly System.Collections.Generic.List<ErrorCode> Codes = new System.Collections.Generic.List<ErrorCode>();
            public void HandleError(object sender, ErrorCode errorCode, string errorMessage) { Codes.Add(errorCode); }
        }

        // The Media Foundation player is one for the process, its window on the thread that made
        // it: each test makes it anew on a window thread of its own and lets it go there.
        private void OnWindowThread(System.Action body)
        {
            UiThread.Run(() =>
            {
                Form form = new Form();
                IntPtr handle = form.Handle;
                m_Container.Register<Control>("MainForm", form);
                PlaybackService.Instance.Reset();
                try { body(); } finally { PlaybackService.Instance.Reset(); }
            });
        }

        private static void Pump(int milliseconds, Func<bool> done)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < milliseconds && !done())
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
        }

        /// <summary>
        /// The shell as the home center builds it, the video package set up in it, and the page
        /// the video workflow shows ("VideoPrintingPageContain"), with the given files in the
        /// video tray as Browse puts them there (the thumbnail made first, then the element).
        /// </summary>
        private static PlaybackPresenter PlaybackPage(ErrorLog errors, params string[] paths)
        {
            ShippedConfig.Load();
            CoreShell shell = new CoreShell();
            shell.Run();
            shell.Form.Show();
            IAiOContainer container = ServiceLocator.Current.GetService<IAiOContainer>();
            container.Register<Control>("MainForm", shell.Form);
            container.Register<IErrorHandler>(errors);
            new VideoPrintingPackage().SetUp(container);
            // Outside the home center the thumbnail store's folder is not made for us.
            Directory.CreateDirectory(Path.GetTempPath() + "AiOHomeCenter.exe.1.0.0.0");
            IMediaElementTray videoTray = ServiceLocator.Current.GetService<IMediaElementTray>("VideoTray");
            foreach (string path in paths)
            {
                VideoMediaFile file = new VideoMediaFile(Path.GetFileName(path), path);
                if (File.Exists(path))
                {
                    file.Thumbnail = file.CreateThumbnail();
                }
                videoTray.Add(file.CreateMediaElement());
            }
            videoTray.Select(videoTray.MediaElements[videoTray.MediaElements.Count - 1]);
            return (PlaybackPresenter)container.Resolve<IWorkflowPageContent>("VideoPrintingPageContain");
        }

        private static int FramesCaptured()
        {
            string file = DataCollector.DefaultDataCollectionFilePath;
            if (!File.Exists(file))
            {
                return 0;
            }
            System.Xml.XmlDocument document = new System.Xml.XmlDocument();
            document.Load(file);
            System.Xml.XmlNode node = document.SelectSingleNode("//transmissionValue[dataElementName='NUM_VIDEO_FRAME_CAPTURES']/dataElementValue");
            return node == null ? 0 : int.Parse(node.InnerText);
        }

        [Fact]
        public void PlayingVideoFrameIsCapturedIntoThePictureTray()
        {
            OnWindowThread(() =>
            {
                string path = MakeVideo();
                PlaybackPresenter page = PlaybackPage(new ErrorLog(), path);
                IMediaElementTray pictures = ServiceLocator.Current.GetService<IMediaElementTray>();
                int captured = FramesCaptured();
                Assert.True(page.OnShowing());
                page.Show();
                PlaybackViewModel model = page.VideoModel;
                // Media Foundation's player reports the length less one frame (0.1 s here).
                Assert.Equal(TimeSpan.FromSeconds(1.9), model.VideoLength);

                // Play, pause, seek on the bar into the blue second, and take the frame shown
                // (while playing, a loaded machine shows frames later than the bar).
                model.IsPlaying = true;
                Pump(5000, () => model.PlaybackBarPos > TimeSpan.FromSeconds(0.5));
                model.IsPlaying = false;
                model.PlaybackBarPos = TimeSpan.FromSeconds(1.5);
                Assert.False(page.CanGoNext);
                model.Capture();
                Pump(3000, () => pictures.MediaElements.Count > 0);

                VideoFrame frame = Assert.IsType<VideoFrame>(Assert.Single(pictures.MediaElements));
                Color c = frame.Bitmap.GetPixel(32, 24);
                Assert.True(c.B > 200 && c.R < 60, c.ToString());
                Assert.True(page.CanGoNext);
                Assert.Equal(captured + 1, FramesCaptured());
                page.Hide();
                page.Reset();
                File.Delete(path);
            });
        }

        [Fact]
        public void PlayAtTheEndRewindsAndStaysPaused()
        {
            OnWindowThread(() =>
            {
                string path = MakeVideo();
                PlaybackPresenter page = PlaybackPage(new ErrorLog(), path);
                Assert.True(page.OnShowing());
                page.Show();
                PlaybackViewModel model = page.VideoModel;
                model.PlaybackBarPos = model.VideoLength;
                model.IsPlaying = true;
                Assert.False(model.IsPlaying);
                Assert.Equal(TimeSpan.Zero, model.PlaybackBarPos);
                Assert.False(model.PreviewViewModel.IsPlaying);
                page.Hide();
                page.Reset();
                File.Delete(path);
            });
        }

        [Fact]
        public void VideoThatIsGoneIsDroppedWithTheWarning()
        {
            OnWindowThread(() =>
            {
                string path = MakeVideo();
                ErrorLog errors = new ErrorLog();
                PlaybackPresenter page = PlaybackPage(errors, "/tmp/no-such-video.avi", path);
                IMediaElementTray videoTray = ServiceLocator.Current.GetService<IMediaElementTray>("VideoTray");

                Assert.True(page.OnShowing());

                Assert.Equal(ErrorCode.VideoElementSomeInValid, Assert.Single(errors.Codes));
                Assert.Equal(path, Assert.Single(videoTray.MediaElements).Path);
                page.Reset();
                File.Delete(path);
            });
        }

        [Fact]
        public void MediaFoundationPlaysTheVideoWithVolumeAndMute()
        {
            OnWindowThread(() =>
            {
                string path = MakeVideo();
                PlaybackPresenter page = PlaybackPage(new ErrorLog(), path);
                Assert.True(page.OnShowing());
                page.Show();
                PlaybackViewModel model = page.VideoModel;
                Assert.True(model.IsSoundSupported);
                model.SoundVolume = 0;
                Assert.Equal(0, model.SoundVolume);
                model.IsPlaying = true;
                Pump(5000, () => model.PlaybackBarPos > TimeSpan.FromSeconds(0.5));
                Assert.True(model.PlaybackBarPos > TimeSpan.FromSeconds(0.5));
                model.IsPlaying = false;
                page.Hide();
                page.Reset();
                File.Delete(path);
            });
        }

        [Fact]
        public void VideoSegmentsStartAtDifferentTimes()
        {
            OnWindowThread(() =>
            {
                string path = MakeVideo("mpeg4");
                var segments = new Inkjet.VideoPrinting.Interfaces.DefaultVideoSegmentProvider().AnalysisVideoSegment(new Video("clip", path));
                Assert.NotEmpty(segments);
                Assert.Equal(segments.Count, System.Linq.Enumerable.Count(System.Linq.Enumerable.Distinct(System.Linq.Enumerable.Select(segments, x => x.StartTime))));
                File.Delete(path);
            });
        }
    }
}
