using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Inkjet.Core;
using Inkjet.Core.Media;
using Inkjet.Core.Navigation;
using Inkjet.Core.Tray;
using Inkjet.Core.Workflow;
using Inkjet.Destination;
using Inkjet.Destination.IO;
using Inkjet.DeviceSettings;
using Xunit;
using Image = Inkjet.Core.Media.Image;

namespace AiO.Tests
{
    /// <summary>The Finish page (003) and the destination actions (025) it runs.</summary>
    [Collection("ProductConfig")]
    public class FinishTests : IDisposable
    {
        /// <summary>
        /// A fresh GUID per instance, so repeated or overlapping runs never share pictures or
        /// spooled pages.
        /// </summary>
        private readonly string m_Folder = Path.Combine(Path.GetTempPath(), "aio-finish-" + Guid.NewGuid().ToString("N"));

        public FinishTests()
        {
            Directory.CreateDirectory(m_Folder);
        }

        /// <summary>
        /// Kept so Dispose can stop the printer watcher of the page a test showed. It stays null
        /// when a test never shows the page.
        /// </summary>
        private DestinationPresenter m_Page;

        public void Dispose()
        {
            // The program's process would end here, and the printer status watcher's thread with it:
            // left running, it invoked into this test's closed page and held up the test host's exit.
            if (m_Page != null)
            {
                // m_AiOPrinters is a private field, so it is read by reflection. Renaming that
                // field breaks this line at run time, not at compile time.
                PrinterWatcher.Stop((Inkjet.Hardware.AiOPrinters)typeof(Inkjet.Destination.Models.DesModelPrintAndPreview).GetField("m_AiOPrinters",
                    System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(m_Page.ViewModel.ModelPrintAndPreview));
            }
            // The variable is process-wide. Clearing it stops later tests from spooling into this
            // folder after it is deleted.
            Environment.SetEnvironmentVariable("AIO_SPOOLER_DIR", null);
            // An IOException on cleanup is swallowed so a file still held open cannot fail a test
            // that already passed.
            try { Directory.Delete(m_Folder, true); } catch (IOException) { }
        }

        /// <summary>
        /// Writes a 60x40 PNG filled with one color and wraps it as a media Image under the same
        /// name. The save test checks that 60x40 size on the copies.
        /// </summary>
        private Image Picture(string name, Color color)
        {
            string path = Path.Combine(m_Folder, name + ".png");
            using (Bitmap bitmap = new Bitmap(60, 40))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    g.Clear(color);
                }
                bitmap.Save(path, ImageFormat.Png);
            }
            return new Image(name, path);
        }

        /// <summary>The Finish page as a workflow shows it: registered by its package, in the workspace, with the tray's pictures.</summary>
        private DestinationPresenter ShowFinishPage(CoreShell shell, params MediaElement[] pictures)
        {
            // The shell runs first so that ServiceLocator has the container the navigation service
            // and the package register into.
            shell.Run();
            IAiOContainer container = ServiceLocator.Current.GetService<IAiOContainer>();
            container.Register<INavigationService>(new Inkjet.NavigatorBar.NavigationService()); // as the navigator bar's package does
            new DestinationPackage().SetUp(container);
            // The tray gets its pictures before the page is fetched and shown, as a workflow would
            // have them.
            ServiceLocator.Current.GetService<IMediaElementTray>().AddRange(pictures);

            // "FinishPageContain" is the name the page is looked up under. OnShowing has to return
            // true before Show is called.
            var page = (DestinationPresenter)ServiceLocator.Current.GetService<IWorkflowPageContent>("FinishPageContain");
            Assert.True(page.OnShowing());
            page.Show();
            m_Page = page;
            return page;
        }

        [Fact]
        public void DestinationPackageRegistersTheFinishPageWhichShowsItsViewWithTheTray()
        {
            var shell = new CoreShell();
            DestinationPresenter page = ShowFinishPage(shell, Picture("red", Color.Red), Picture("blue", Color.Blue));
            Assert.Same(page.View, shell.Workspace.Controls[0]);
            Assert.Equal(2, ServiceLocator.Current.GetService<IMediaElementTray>().SelectedMediaElements.Count);
            Assert.Equal(2, page.ViewModel.GetSelectedImages().Count);
            shell.Form.Dispose();
        }

        [Fact]
        public void PrintOnTheFinishPagePrintsEachPictureOnA4x6PageOfTheDefaultPrinter()
        {
            // Set before the shell starts so printed pages land under this test's folder. Dispose
            // clears it again.
            Environment.SetEnvironmentVariable("AIO_SPOOLER_DIR", m_Folder);
            var shell = new CoreShell();
            DestinationPresenter page = ShowFinishPage(shell, Picture("red", Color.Red), Picture("blue", Color.Blue));
            // One page per picture: two pictures give job1-page1.png and job1-page2.png under
            // "printed".
            page.ViewModel.ModelPrintAndPreview.Do(null);

            string[] pages = Directory.GetFiles(Path.Combine(m_Folder, "printed"));
            // Sorted because Directory.GetFiles promises no order.
            Array.Sort(pages);
            Assert.Equal(new[] { "job1-page1.png", "job1-page2.png" }, Array.ConvertAll(pages, Path.GetFileName));
            using (Bitmap first = new Bitmap(pages[0]))
            using (Bitmap second = new Bitmap(pages[1]))
            {
                Assert.Equal(new Size(410, 610), first.Size); // borderless 4x6 at the stand-in's 100 dpi
                // (205, 305) is the middle of the 410x610 page, so edge scaling or cropping cannot
                // change the color read.
                Assert.Equal(Color.Red.ToArgb(), first.GetPixel(205, 305).ToArgb());
                Assert.Equal(Color.Blue.ToArgb(), second.GetPixel(205, 305).ToArgb());
            }
            shell.Form.Dispose();
        }

        [Theory]
        [InlineData("Jpeg", "jpg")]
        [InlineData("Png", "png")]
        public void SaveWritesEachPictureInTheChosenFormatUnderAFreeName(string format, string extension)
        {
            // InlineData cannot hold an ImageFormat, so the static property ImageFormat.Jpeg or
            // ImageFormat.Png is looked up by its name.
            ImageFormat imageFormat = (ImageFormat)typeof(ImageFormat).GetProperty(format).GetValue(null, null);
            string folder = Path.Combine(m_Folder, "out");
            Directory.CreateDirectory(folder);
            // Occupying scan_1 forces the action to skip it. The two pictures then go to scan_2
            // and scan_3, and the existing file keeps its text.
            File.WriteAllText(Path.Combine(folder, "scan_1." + extension), "taken");
            var save = new SaveToFileAction
            {
                Folder = folder, FileName = "scan", ImageFormat = imageFormat, OCRType = OCRType.None, Compression = 80,
            };
            var images = new List<Image> { Picture("red", Color.Red), Picture("blue", Color.Blue) };
            UiThread.Run(() => save.Execute(images));

            Assert.True(images.TrueForAll(image => image.Sent));
            Assert.Equal("taken", File.ReadAllText(Path.Combine(folder, "scan_1." + extension)));
            using (Bitmap first = new Bitmap(Path.Combine(folder, "scan_2." + extension)))
            using (Bitmap second = new Bitmap(Path.Combine(folder, "scan_3." + extension)))
            {
                Assert.Equal(imageFormat.Guid, first.RawFormat.Guid);
                Assert.Equal(new Size(60, 40), second.Size);
                // Thresholds instead of exact colors, because JPEG at compression 80 shifts pixel
                // values.
                Assert.True(first.GetPixel(30, 20).R > 200 && second.GetPixel(30, 20).B > 200);
            }
        }

        [Fact]
        public void SaveRefusesAMissingFolderAndAnInvalidName()
        {
            var images = new List<Image> { Picture("red", Color.Red) };
            var save = new SaveToFileAction { Folder = Path.Combine(m_Folder, "gone"), FileName = "scan", ImageFormat = ImageFormat.Png, OCRType = OCRType.None };
            // A missing folder and a name holding a path separator each raise their own exception
            // type.
            Assert.Throws<ExceptionInvalidFolderPath>(() => save.Execute(images));
            save.Folder = m_Folder;
            save.FileName = "a/b";
            Assert.Throws<ExceptionInvalidFileName>(() => save.Execute(images));
        }

        [Fact]
        public void OpenWithStartsTheChosenApplicationOnEachPicture()
        {
            string log = Path.Combine(m_Folder, "opened.txt");
            string application = Path.Combine(m_Folder, "viewer.sh");
            // The script appends its first argument to the log, so each launch records the path it
            // was given. It needs sh and chmod.
            File.WriteAllText(application, "#!/bin/sh\necho \"$1\" >> '" + log + "'\n");
            System.Diagnostics.Process.Start("chmod", "+x " + application).WaitForExit();
            var open = new OpenByApplicationAction { ApplicationPath = application, ImageFormat = ImageFormat.Png, OCRType = OCRType.NoUse };
            var images = new List<Image> { Picture("red", Color.Red), Picture("blue", Color.Blue) };
            open.Execute(images);

            // The application is started without waiting for it. The loop polls up to 50 times,
            // 100 ms apart (about 5 seconds), for both lines.
            for (int i = 0; i < 50 && (!File.Exists(log) || File.ReadAllLines(log).Length < 2); i++)
            {
                System.Threading.Thread.Sleep(100);
            }
            string[] opened = File.ReadAllLines(log);
            Assert.Equal(2, opened.Length);
            // Each picture is handed over as its own file, and the copy is written in the
            // requested PNG format.
            Assert.NotEqual(opened[0], opened[1]);
            using (Bitmap copy = new Bitmap(opened[1]))
            {
                Assert.Equal(ImageFormat.Png.Guid, copy.RawFormat.Guid);
            }
            Assert.True(images.TrueForAll(image => image.Sent));
        }
    }
}
