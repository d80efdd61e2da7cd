using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Inkjet.Destination.IO;
using Inkjet.Printing;
using Xunit;
using Image = Inkjet.Core.Media.Image;

namespace AiO.Tests
{
    /// <summary>The Finish page's print action on the stand-in printer (spooler and printer DC stand-ins).</summary>
    [Collection("ProductConfig")] // not beside the other tests that point AIO_SPOOLER_DIR elsewhere
    public class PrintingTests : IDisposable
    {
        private readonly string m_Folder = Path.Combine(Path.GetTempPath(), "aio-print-" + Guid.NewGuid().ToString("N"));

        public PrintingTests()
        {
            Directory.CreateDirectory(m_Folder);
            // The file holds one printer line and a default line. The actions below print to "AiO
            // Photo" by name.
            File.WriteAllText(Path.Combine(m_Folder, "spooler.txt"), "printer|AiO Photo|AiO Printer Series|USB001|SN1\ndefault|AiO Photo\n");
            Environment.SetEnvironmentVariable("AIO_SPOOLER_DIR", m_Folder);
            // The event is static, so it is unhooked in Dispose; otherwise handlers would pile up
            // from test to test.
            Document.EventRequestImageBitmap += LoadBitmap;
        }

        public void Dispose()
        {
            Document.EventRequestImageBitmap -= LoadBitmap;
            Environment.SetEnvironmentVariable("AIO_SPOOLER_DIR", null);
            // A Bitmap made from a path keeps that file locked until it is disposed. A failed
            // delete is ignored so it cannot fail the test.
            try { Directory.Delete(m_Folder, true); } catch (IOException) { }
        }

        // What the Finish page's print model hands the document: the picture's bitmap by path.
        private static Bitmap LoadBitmap(string path, RequestImageBitmapType type)
        {
            return new Bitmap(path);
        }

        private Image Picture(string name, Color color)
        {
            string path = Path.Combine(m_Folder, name + ".png");
            using (Bitmap bitmap = new Bitmap(200, 300))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    g.Clear(color);
                }
                bitmap.Save(path, ImageFormat.Png);
            }
            return new Image(name, path);
        }

        [Fact]
        public void ThreePicturesAt2x3OnBorderless4x6PrintOnePageWithEachPictureInItsSlot()
        {
            PrintToVelnetoPrinterAction action = new PrintToVelnetoPrinterAction();
            action.PrinterName = "AiO Photo";
            // A 4x6 paper with a 2x3 print size gives four 2x3 slots. Three pictures fill three of
            // them and the fourth stays white.
            action.PaperSize = new SizeF(4, 6);
            action.PrintSize = new SizeF(2, 3);
            action.NumberOfCopies = 1;
            action.AddBorder = false;
            action.Execute(new List<Image> { Picture("red", Color.Red), Picture("green", Color.Lime), Picture("blue", Color.Blue) });

            string[] pages = Directory.GetFiles(Path.Combine(m_Folder, "printed"));
            Assert.Equal(new[] { "job1-page1.png" }, Array.ConvertAll(pages, Path.GetFileName));
            using (Bitmap page = new Bitmap(pages[0]))
            {
                // The borderless 4x6 paper at 100 dpi, the document centred on it (5 px over-spray).
                Assert.Equal(new Size(410, 610), page.Size);
                // At 100 dpi plus the 5 px offset, the slot centres are x = 5+100 = 105 and 5+300
                // = 305, and y = 5+150 = 155 and 5+450 = 455.
                Assert.Equal(Color.Red.ToArgb(), page.GetPixel(105, 155).ToArgb());
                Assert.Equal(Color.Lime.ToArgb(), page.GetPixel(305, 155).ToArgb());
                Assert.Equal(Color.Blue.ToArgb(), page.GetPixel(105, 455).ToArgb());
                Assert.Equal(Color.White.ToArgb(), page.GetPixel(305, 455).ToArgb());
            }
        }

        [Fact]
        public void ThePaperListIsTheDriversOneWithBorderlessWhereItListsASlightlyLargerSize()
        {
            Assert.True(PrintManager.SupportPaperBorderless("AiO Photo", new SizeF(400, 600)));
            Assert.True(PrintManager.SupportPaperOriginal("AiO Photo", new SizeF(850, 1100)));
            Assert.False(PrintManager.SupportPaperBorderless("AiO Photo", new SizeF(850, 1100)));
            Assert.False(PrintManager.SupportPaperOriginal("AiO Photo", new SizeF(700, 1000)));
        }

        [Fact]
        public void APrintersPaperListAskedOnSeveralThreadsAtOnceIsWholeOnEach()
        {
            // The Finish page's window and its printer watcher ask for a new printer's papers together.
            string printer = "AiO " + Guid.NewGuid().ToString("N");
            var counts = new int[8];
            // Thread i writes only counts[i], so the threads never share a slot in the array.
            var threads = Array.ConvertAll(new[] { 0, 1, 2, 3, 4, 5, 6, 7 }, i => new System.Threading.Thread(() => counts[i] = PaperPrintSizes.GetAllPossiblePaperSizes(printer).Count));
            Array.ForEach(threads, thread => thread.Start());
            Array.ForEach(threads, thread => thread.Join());
            // Each count must equal the count from a later call on a single thread; a partly built
            // list would give a smaller number.
            Assert.All(counts, count => Assert.Equal(PaperPrintSizes.GetAllPossiblePaperSizes(printer).Count, count));
        }

        [Fact]
        public void A4x6OnA5x7PaperNoTemplateListsIsTiledAtItsFullSize()
        {
            Document document = new Document(Inkjet.Printing.Utilities.GetDefaultPrintTemplatesXML());
            document.DocumentSettings.PaperSize = new SizeF(5, 7);
            document.DocumentSettings.PrintSize = new SizeF(4, 6);
            document.SetImages(new List<string> { Picture("red", Color.Red).Path, Picture("blue", Color.Blue).Path });
            document.PerformLayout();

            Assert.Equal(2, document.Pages.Count);
            // Each 4x6 picture gets its own page, placed at the origin in its full 4x6 size, not
            // scaled up to the 5x7 paper.
            Assert.Equal(new RectangleF(0, 0, 4, 6), document.Pages[1].Elements[0].Layout);
        }

        [Fact]
        public void WithBorderThePrinterTakesThePaperWithMarginsAndLeavesTheEdgeWhite()
        {
            PrintToVelnetoPrinterAction action = new PrintToVelnetoPrinterAction();
            action.PrinterName = "AiO Photo";
            action.PaperSize = new SizeF(4, 6);
            action.PrintSize = new SizeF(4, 6);
            action.NumberOfCopies = 1;
            action.AddBorder = true;
            action.Execute(new List<Image> { Picture("red", Color.Red) });

            using (Bitmap page = new Bitmap(Path.Combine(m_Folder, "printed", "job1-page1.png")))
            {
                // The plain 4x6 paper, not the larger borderless one; the picture inside the border.
                Assert.Equal(new Size(400, 600), page.Size);
                // Pixel (3,3) lies inside the border and stays white. The centre pixel (200,300)
                // falls in the picture.
                Assert.Equal(Color.White.ToArgb(), page.GetPixel(3, 3).ToArgb());
                Assert.Equal(Color.Red.ToArgb(), page.GetPixel(200, 300).ToArgb());
            }
        }
    }
}
