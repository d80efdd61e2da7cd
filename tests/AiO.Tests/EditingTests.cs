using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using Inkjet.Core;
using Inkjet.Core.Media;
using Inkjet.Core.Tray;
using Inkjet.Editing;
using Inkjet.Editing.Filters.Adjustment;
using Inkjet.Editing.Filters.Crop;
using Inkjet.Editing.Filters.Effect;
using Inkjet.Editing.Filters.FacialRetouch;
using Inkjet.Editing.Filters.RedEye;
using Inkjet.Editing.UI;
using Inkjet.Diagnostics;
using Xunit;
using Image = Inkjet.Core.Media.Image;

namespace AiO.Tests
{
    /// <summary>
    /// The Edit page's document model: filters applied through EditDocument on a tray picture,
    /// undone, and the journal replayed by Editor over the original pixels (the filters run in
    /// the KImagePL stand-in).
    /// </summary>
    [Collection("Inkjet.Core")]
    public class EditingTests : IDisposable
    {
        private readonly string m_Folder = Path.Combine(Path.GetTempPath(), "aio-editing-" + Guid.NewGuid().ToString("N"));
        private readonly IMediaElementTray m_Tray = new MediaElementTray();
        private readonly ErrorLog m_Errors = new ErrorLog();
        private readonly AiOContainer m_Container = new AiOContainer();

        private class ErrorLog : IErrorHandler
        {
            public readonly System.Collections.Generic.List<ErrorCode> Codes = new System.Collections.Generic.List<ErrorCode>();
            public void HandleError(object sender, ErrorCode errorCode, string errorMessage) { Codes.Add(errorCode); }
        }

        public EditingTests()
        {
            Directory.CreateDirectory(m_Folder);
            var container = m_Container;
            ServiceLocator.SetLocatorProvider(() => container.Resolve<IServiceLocator>());
            container.Register<IServiceLocator>(new ServiceLocator(container));
            container.Register<IMediaElementTray>(m_Tray);
            container.Register<IEditWorkspace>(new EditWorkspace());
            container.Register<IErrorHandler>(m_Errors);
            container.Register<JumpManager>(new JumpManager());
        }

        public void Dispose()
        {
            ServiceLocator.SetLocatorProvider(null);
            Directory.Delete(m_Folder, true);
        }

        /// <summary>A grey picture (PNG, 96 dpi, 60x40 unless sized) with a red pixel at its top-left corner, in the tray.</summary>
        private Image TrayPicture(int width = 60, int height = 40)
        {
            string path = Path.Combine(m_Folder, "picture.png");
            using (var bitmap = new Bitmap(width, height, PixelFormat.Format24bppRgb))
            {
                bitmap.SetResolution(96, 96);
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    g.Clear(Color.FromArgb(100, 100, 100));
                }
                bitmap.SetPixel(0, 0, Color.FromArgb(255, 0, 0));
                bitmap.Save(path, ImageFormat.Png);
            }
            var image = (Image)new ImageMediaFile("picture.png", path).CreateMediaElement();
            m_Tray.Add(image);
            return image;
        }

        [Fact]
        public void CropAppliedThroughEditDocumentAndUndone()
        {
            Image image = TrayPicture();
            IEditDocument document = new EditWorkspace().GetEditDocument(image);

            document.Apply(new CropFilter(new PointF(15, 10), 0, 30, 20));

            Assert.Equal(new Size(30, 20), image.Bitmap.Size);
            Assert.True(image.IsEdited);
            Assert.Contains(image, m_Tray.DirtyMediaElements.Cast<MediaElement>());
            Assert.True(document.Undoable);

            document.Undo();

            Assert.Equal(new Size(60, 40), image.Bitmap.Size);
            Assert.Equal(Color.FromArgb(255, 0, 0).ToArgb(), image.Bitmap.GetPixel(0, 0).ToArgb());
            Assert.False(document.Undoable);
        }

        [Fact]
        public void FilterJournalReplayedOverTheOriginalPicture()
        {
            Image image = TrayPicture();
            IEditDocument document = new EditWorkspace().GetEditDocument(image);

            document.Apply(new MirrorFilter(true));
            document.Apply(new AdjustBrightnessFilter(50));
            document.Apply(new Inkjet.Editing.Filters.Rotation.RotationFilter(180));

            // The journal holds the three edits and the editor replays them from the original:
            // the red corner moved to the right edge, then by the half turn to the bottom left,
            // and the grey got lighter.
            Assert.Equal(3, document.EditJournal.Count);
            Bitmap edited = new Editor().Edit(image, document.EditJournal);
            Color corner = edited.GetPixel(0, 39);
            Assert.True(corner.R > 200 && corner.G < 100, "mirrored red corner: " + corner);
            Assert.True(edited.GetPixel(30, 20).R > 100, "brightened grey: " + edited.GetPixel(30, 20));
            Assert.Equal(100, image.GetOriginBitmap().GetPixel(30, 20).R);

            // Turning the mirror off again is one more record; the replay undoes the move.
            document.Apply(new MirrorFilter(false));
            Assert.True(image.Bitmap.GetPixel(59, 39).R > 200);
        }

        [Fact]
        public void SepiaAndBlackAndWhiteChangeThePicture()
        {
            Image image = TrayPicture();
            IEditDocument document = new EditWorkspace().GetEditDocument(image);

            document.Apply(new ColorEffectFilter(ColorEffect.BlackAndWhite));
            Color grey = image.Bitmap.GetPixel(0, 0);
            Assert.True(grey.R == grey.G && grey.G == grey.B, "black and white: " + grey);

            document.Apply(new ColorEffectFilter(ColorEffect.Sepia));
            Color sepia = image.Bitmap.GetPixel(30, 20);
            Assert.True(sepia.R > sepia.B, "sepia: " + sepia);
        }

        [Fact]
        public void RedEyeRemovalDarkensTheRedPatchOnly()
        {
            Image image = TrayPicture();
            var filter = new RedEyeFilter(true);

            new EditWorkspace().GetEditDocument(image).Apply(filter);

            Assert.True(image.Bitmap.GetPixel(0, 0).R < 50, "red eye: " + image.Bitmap.GetPixel(0, 0));
            Assert.Equal(Color.FromArgb(100, 100, 100).ToArgb(), image.Bitmap.GetPixel(30, 20).ToArgb());
            Assert.Equal(1, filter.PairsFound);
        }

        [Fact]
        public void FaceFoundAndRetouchSmoothsOnlyInsideIt()
        {
            // Sky with a freckled skin-coloured oval (a checkerboard of two skin tones).
            var bitmap = new Bitmap(120, 90, PixelFormat.Format24bppRgb);
            for (int y = 0; y < 90; y++)
            {
                for (int x = 0; x < 120; x++)
                {
                    double dx = (x - 60) / 30.0, dy = (y - 45) / 40.0;
                    bool skin = dx * dx + dy * dy <= 1;
                    bitmap.SetPixel(x, y, !skin ? Color.FromArgb(135, 206, 235) : (x + y) % 2 == 0 ? Color.FromArgb(200, 140, 110) : Color.FromArgb(230, 170, 140));
                }
            }
            var data = new EditData();
            data.GetFaceData(bitmap);
            Assert.Equal(1, data.FaceCount);
            Assert.Equal(0, data.SelectFace(new PointF(60, 45)));
            Assert.Equal(-1, data.SelectFace(new PointF(5, 5)));

            Assert.True(new FacialRetouchFilter(false, new[] { (int)FacialRetouchLevel.High }).Apply(ref bitmap));
            Assert.True(Math.Abs(bitmap.GetPixel(60, 45).R - bitmap.GetPixel(61, 45).R) < 10, "freckles left");
            Assert.Equal(Color.FromArgb(135, 206, 235).ToArgb(), bitmap.GetPixel(5, 5).ToArgb());
        }

        [Fact]
        public void PictureWithoutBitmapReportedAndRemovedFromTray()
        {
            Image image = TrayPicture();
            var missing = (Image)new ImageMediaFile("gone.png", Path.Combine(m_Folder, "gone.png")).CreateMediaElement();
            m_Tray.Add(missing);
            var viewModel = new EditViewModel(new EditOperationViewModel(), new EditPreviewViewModel());

            viewModel.Image = image;
            Assert.NotNull(viewModel.PreviewViewModel.Bitmap);
            Assert.Empty(m_Errors.Codes);

            viewModel.Image = missing;
            Assert.Equal(ErrorCode.LoadPictureGenericFailed, Assert.Single(m_Errors.Codes));
            Assert.DoesNotContain(missing, m_Tray.MediaElements.Cast<MediaElement>());
            Assert.Contains(image, m_Tray.MediaElements.Cast<MediaElement>());
        }

        [Fact]
        public void TextAddedOnOnePictureStaysWithIt()
        {
            Image first = TrayPicture();
            File.Copy(first.Path, Path.Combine(m_Folder, "second.png"));
            var second = (Image)new ImageMediaFile("second.png", Path.Combine(m_Folder, "second.png")).CreateMediaElement();
            m_Tray.Add(second);
            m_Tray.MultiSelect = false;
            var viewModel = new EditViewModel(new EditOperationViewModel(), new EditPreviewViewModel());
            UiThread.Run(() =>
            {
                using (var view = new Inkjet.Editing.Winform.EditView())
                {
                    view.SetModel(viewModel, viewModel.OperationViewModel, viewModel.PreviewViewModel);
                    m_Tray.Select(first);
                    view.AttachMediaElementTray();
                    viewModel.PreviewViewModel.TextStore.Add(new TextBoxInfo());

                    m_Tray.Select(second);
                    Assert.Same(second, viewModel.Image);
                    Assert.Empty(viewModel.PreviewViewModel.TextStore);

                    m_Tray.Select(first);
                    Assert.Single(viewModel.PreviewViewModel.TextStore);
                    view.DetachMediaElementTray();
                }
            });
        }

        /// <summary>
        /// The tray's double-click opens the full-screen preview of a tray picture through the
        /// preview service; twice in a row, each preview shows the picture and returns once closed.
        /// </summary>
        [Fact]
        public void FullScreenPreviewOfATrayPictureOpensTwice()
        {
            TrayPicture(3000, 2000);
            UiThread.Run(() =>
            {
                for (int i = 0; i < 2; i++)
                {
                    Size shownSize = Size.Empty;
                    int shownCorner = 0;
                    DateTime deadline = DateTime.Now.AddSeconds(10);
                    var closer = new System.Windows.Forms.Timer { Interval = 100 };
                    closer.Tick += (sender, e) =>
                    {
                        var view = System.Windows.Forms.Application.OpenForms.OfType<Inkjet.FullScreen.FullScreenView>().SingleOrDefault();
                        var box = view?.GetType().GetField("m_PreviewPictureBox", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(view);
                        var shown = (Bitmap)box?.GetType().GetProperty("Image").GetValue(box, null);
                        if (shown != null) { shownSize = shown.Size; shownCorner = shown.GetPixel(0, 0).ToArgb(); }
                        if (view != null && (shown != null || DateTime.Now > deadline)) { closer.Stop(); view.Close(); }
                    };
                    closer.Start();
                    new Inkjet.FullScreen.FullScreenService().Preview(m_Tray.MediaElements.Cast<MediaElement>().ToList(), 0, true);
                    closer.Dispose();
                    Assert.Equal(new Size(3000, 2000), shownSize);
                    Assert.Equal(Color.FromArgb(255, 0, 0).ToArgb(), shownCorner);
                }
            });
        }

        /// <summary>
        /// The font dialog works on fonts of its own: the caller's font and the form's stay usable
        /// once the user picks a size.
        /// </summary>
        [Fact]
        public void FontDialogLeavesTheFontsItWasGivenUsable()
        {
            UiThread.Run(() =>
            {
                using (var font = new Font(FontFamily.GenericSansSerif, 12))
                using (var dialog = new ChooseFontForm())
                {
                    var sizes = (CommonControls.ListBox.CustomListBox)dialog.Controls.Find("m_SizeListBox", true)[0];
                    sizes.TopItem = sizes.Items[0];
                    Assert.NotEqual(IntPtr.Zero, dialog.Font.ToHfont());
                    dialog.SelectedFont = font;
                    sizes.TopItem = sizes.Items[1];
                    Assert.NotEqual(IntPtr.Zero, font.ToHfont());
                }
            });
        }

        /// <summary>
        /// A slider moved on while the edit of its last value still runs: once that edit ends,
        /// the picture gets the slider's new value.
        /// </summary>
        [Fact]
        public void SliderMovedDuringAnEditIsAppliedOnceItEnds()
        {
            m_Container.Register<Inkjet.Core.Navigation.INavigationService>(new Inkjet.NavigatorBar.NavigationService());
            Image image = TrayPicture();
            var viewModel = new EditViewModel(new EditOperationViewModel(), new EditPreviewViewModel());
            viewModel.Image = image;
            EditOperationViewModel operation = viewModel.OperationViewModel;
            var greys = new System.Collections.Concurrent.BlockingCollection<int>();
            var release = new System.Threading.ManualResetEventSlim();
            operation.ImageEdited += (sender, e) => { greys.Add(image.Bitmap.GetPixel(30, 20).R); release.Wait(5000); };

            int grey;
            operation.EditData.Brightness = 10;
            Assert.True(greys.TryTake(out grey, 5000));
            Assert.Equal(113, grey);
            operation.EditData.Brightness = 30;
            release.Set();
            Assert.True(greys.TryTake(out grey, 5000), "the last brightness was not applied");
            Assert.Equal(138, grey);
        }
    }
}
