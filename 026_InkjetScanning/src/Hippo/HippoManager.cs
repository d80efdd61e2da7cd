using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using Inkjet.Diagnostics.Logging;

namespace Inkjet.Scanning.Hippo
{
    /// <summary>
    /// Picture segmentation on scanned pages: finds the photos lying on the platen, cuts pages
    /// into the frames chosen, and cleans document pages (PerfectPage). Works on 24-bit TIFF scans.
    /// </summary>
    public class HippoManager
    {
        #region Members

        private static HippoManager m_Instance;

        private const double m_RegionUnitsPerInch = 1200.0;
        private const int m_MaxRegions = 11;
        private const int m_BackgroundLevel = 235;
        private const int m_GridStep = 8;

        /// <summary>
        /// A page that carries no resolution is taken at the preview resolution of the scan jobs.
        /// </summary>
        private const float m_DefaultResolution = 150f;

        #endregion

        #region Properties

        public static HippoManager Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = new HippoManager();
                }
                return m_Instance;
            }
        }

        #endregion

        #region Public functions

        /// <summary>
        /// Finds the pictures on the page: each group of non-background pixels larger than 1% of
        /// the page is one region. With none found, the whole page is one image region.
        /// </summary>
        public List<HippoRegion> SegmentWithFrames(string imagePath)
        {
            List<HippoRegion> regions = new List<HippoRegion>();
            using (Bitmap page = LoadBitmap(imagePath))
            {
                // The page is sampled on an 8-pixel grid, rounding up. A 1275×1650 page gives
                // 160×207 cells, with one sample at each cell's top-left pixel.
                int columns = (page.Width + m_GridStep - 1) / m_GridStep;
                int rows = (page.Height + m_GridStep - 1) / m_GridStep;
                bool[,] content = new bool[columns, rows];
                for (int y = 0; y < rows; y++)
                {
                    for (int x = 0; x < columns; x++)
                    {
                        Color pixel = page.GetPixel(Math.Min(x * m_GridStep, page.Width - 1), Math.Min(y * m_GridStep, page.Height - 1));
                        // A sample counts as content when its integer RGB mean is below 235, e.g.
                        // (240+230+230)/3 = 233. ApplyPerfectPage whitens with the opposite test
                        // at the same level.
                        content[x, y] = (pixel.R + pixel.G + pixel.B) / 3 < m_BackgroundLevel;
                    }
                }

                // Regions are kept in 1/1200-inch units, and the horizontal resolution serves both
                // axes. At 300 dpi one pixel is 4 units; with no resolution it is 1200/150 = 8.
                double unitsPerPixel = m_RegionUnitsPerInch / (page.HorizontalResolution > 0 ? page.HorizontalResolution : m_DefaultResolution);
                bool[,] visited = new bool[columns, rows];
                for (int y = 0; y < rows; y++)
                {
                    for (int x = 0; x < columns; x++)
                    {
                        if (!content[x, y] || visited[x, y])
                        {
                            continue;
                        }
                        // The fill marks its cells visited, so the outer scan never starts a
                        // second fill inside a group already found.
                        Rectangle cells = FloodFill(content, visited, x, y);
                        // The size test uses the group's bounding box, not its cell count. On a
                        // 160×207 grid (33120 cells) a box needs at least 332 cells, e.g. 19×18 =
                        // 342.
                        if (cells.Width * cells.Height * 100 < columns * rows)
                        {
                            continue;
                        }
                        // The box grows by one cell on every side to reach pixels between samples.
                        // It is then clipped to the page, since a group in column 0 would start at
                        // -8, and then shrunk back to its content.
                        Rectangle pixels = TrimBackground(page, Rectangle.Intersect(new Rectangle((cells.X - 1) * m_GridStep, (cells.Y - 1) * m_GridStep,
                            (cells.Width + 2) * m_GridStep, (cells.Height + 2) * m_GridStep), new Rectangle(Point.Empty, page.Size)));
                        regions.Add(new HippoRegion(pixels.X * unitsPerPixel, pixels.Y * unitsPerPixel,
                            pixels.Width * unitsPerPixel, pixels.Height * unitsPerPixel, 0));
                    }
                }

                // With no region, or more than 11, one whole-page image region replaces them, so
                // callers always receive at least one region.
                if (regions.Count == 0 || regions.Count > m_MaxRegions)
                {
                    regions.Clear();
                    HippoRegion whole = new HippoRegion(0, 0, page.Width * unitsPerPixel, page.Height * unitsPerPixel, 0);
                    whole.IsImageRegion = true;
                    regions.Add(whole);
                }
            }
            LoggerManager.Default.WriteLog("Segmented regions -->>" + regions.Count, LogLevel.Info, LogCategory.System, this);
            return regions;
        }

        /// <summary>
        /// Cuts each region (turned by its angle around its top-left corner) out of the page at
        /// the page's resolution and saves it as a TIFF of its own; returns the new files.
        /// </summary>
        public List<string> GetImagesFromRegions(string imagePath, List<HippoRegion> regions, int resolution)
        {
            List<string> images = new List<string>();
            using (Bitmap page = LoadBitmap(imagePath))
            {
                // Units become pixels through the given resolution, not the page's: 300 gives
                // 0.25, so a 4800-unit width is 1200 pixels. The page is drawn pixel for pixel, so
                // this resolution must match the page's pixel density.
                double pixelsPerUnit = resolution / m_RegionUnitsPerInch;
                foreach (HippoRegion region in regions)
                {
                    // Math.Max keeps tiny regions at 1 pixel, since a Bitmap cannot have a zero
                    // size.
                    int width = Math.Max(1, (int)Math.Round(region.Width * pixelsPerUnit));
                    int height = Math.Max(1, (int)Math.Round(region.Height * pixelsPerUnit));
                    using (Bitmap picture = new Bitmap(width, height, PixelFormat.Format24bppRgb))
                    {
                        picture.SetResolution(resolution, resolution);
                        using (Graphics graphics = Graphics.FromImage(picture))
                        {
                            // White fills the corners that a turned region leaves uncovered.
                            graphics.Clear(Color.White);
                            graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                            // Angles are in 1/10000 degree, so 150000 is 15°. The transforms act
                            // on drawn points in reverse order: the page is first shifted so the
                            // region's top-left is the origin, then turned around it. Swapping the
                            // two calls would turn around the page corner instead.
                            graphics.RotateTransform((float)(-region.Angle / 10000.0));
                            graphics.TranslateTransform((float)(-region.OffsetX * pixelsPerUnit), (float)(-region.OffsetY * pixelsPerUnit));
                            graphics.DrawImage(page, new Rectangle(0, 0, page.Width, page.Height));
                        }
                        // Each cut goes to the temp folder under a random name, and nothing here
                        // deletes these files.
                        string target = Path.Combine(Path.GetTempPath(), Path.GetFileNameWithoutExtension(Path.GetRandomFileName()) + ".tif");
                        picture.Save(target, ImageFormat.Tiff);
                        images.Add(target);
                    }
                }
            }
            return images;
        }

        /// <summary>
        /// PerfectPage: the paper background of a document page turns pure white. Returns the
        /// cleaned copy; the page itself stays.
        /// </summary>
        public string ApplyPerfectPage(string imagePath, int resolution)
        {
            // The cleaned copy sits next to the source under a random name, so the source file is
            // never overwritten.
            string target = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(imagePath)),
                Path.GetFileNameWithoutExtension(Path.GetRandomFileName()) + ".tif");
            using (Bitmap page = LoadBitmap(imagePath))
            {
                Rectangle all = new Rectangle(0, 0, page.Width, page.Height);
                // LoadBitmap always returns 24-bit bitmaps, so this lock needs no conversion.
                // Bytes come in B, G, R order, which the mean ignores.
                BitmapData data = page.LockBits(all, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
                byte[] row = new byte[data.Stride];
                for (int y = 0; y < data.Height; y++)
                {
                    IntPtr line = new IntPtr(data.Scan0.ToInt64() + (long)y * data.Stride);
                    System.Runtime.InteropServices.Marshal.Copy(line, row, 0, data.Stride);
                    // Only Width*3 bytes are pixels. The rest of the stride is padding (a
                    // 1001-pixel row is 3003 bytes in a 3004-byte stride) and goes back unchanged.
                    for (int x = 0; x < data.Width * 3; x += 3)
                    {
                        if ((row[x] + row[x + 1] + row[x + 2]) / 3 >= m_BackgroundLevel)
                        {
                            row[x] = row[x + 1] = row[x + 2] = 255;
                        }
                    }
                    System.Runtime.InteropServices.Marshal.Copy(row, 0, line, data.Stride);
                }
                page.UnlockBits(data);
                // The given resolution replaces whatever the source file carried.
                page.SetResolution(resolution, resolution);
                page.Save(target, ImageFormat.Tiff);
            }
            return target;
        }

        #endregion

        #region Private functions

        private static Bitmap LoadBitmap(string path)
        {
            // The image is copied into a new bitmap so the stream can close, because GDI+ needs
            // the stream open for the life of an image read from it. The copy is also always
            // 24-bit.
            using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read))
            using (Image image = Image.FromStream(stream))
            {
                Bitmap bitmap = new Bitmap(image.Width, image.Height, PixelFormat.Format24bppRgb);
                // Resolution is copied only when both axes carry one; otherwise the new bitmap
                // keeps its default.
                if (image.HorizontalResolution > 0 && image.VerticalResolution > 0)
                {
                    bitmap.SetResolution(image.HorizontalResolution, image.VerticalResolution);
                }
                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    // A destination rectangle draws the source pixel for pixel, whatever its
                    // resolution.
                    graphics.DrawImage(image, new Rectangle(0, 0, image.Width, image.Height));
                }
                return bitmap;
            }
        }

        private static bool IsBackground(Bitmap page, int x, int y)
        {
            Color pixel = page.GetPixel(x, y);
            return (pixel.R + pixel.G + pixel.B) / 3 >= m_BackgroundLevel;
        }

        /// <summary>
        /// Moves each edge of the box inwards past rows and columns of background.
        /// </summary>
        private static Rectangle TrimBackground(Bitmap page, Rectangle box)
        {
            // Right and bottom are inclusive here; FromLTRB adds the 1 back.
            int left = box.Left, top = box.Top, right = box.Right - 1, bottom = box.Bottom - 1;
            // Every second pixel is tested. The lambdas capture left, right, top and bottom, so
            // rows are scanned only across the columns left after trimming.
            Func<int, bool> emptyColumn = x => { for (int y = top; y <= bottom; y += 2) { if (!IsBackground(page, x, y)) return false; } return true; };
            Func<int, bool> emptyRow = y => { for (int x = left; x <= right; x += 2) { if (!IsBackground(page, x, y)) return false; } return true; };
            while (left < right && emptyColumn(left)) left++;
            while (right > left && emptyColumn(right)) right--;
            while (top < bottom && emptyRow(top)) top++;
            while (bottom > top && emptyRow(bottom)) bottom--;
            // Each edge stops when it meets the opposite one, so an all-background box shrinks to
            // 1×1 rather than to nothing.
            return Rectangle.FromLTRB(left, top, right + 1, bottom + 1);
        }

        /// <summary>
        /// Marks the 4-connected group of content cells around (x, y) and returns its bounds.
        /// </summary>
        private static Rectangle FloodFill(bool[,] content, bool[,] visited, int x, int y)
        {
            int left = x, right = x, top = y, bottom = y;
            // An explicit stack keeps large groups from overflowing the call stack.
            Stack<Point> pending = new Stack<Point>();
            pending.Push(new Point(x, y));
            // Cells are marked when pushed, not when popped, so each is pushed at most once.
            visited[x, y] = true;
            while (pending.Count > 0)
            {
                Point cell = pending.Pop();
                left = Math.Min(left, cell.X);
                right = Math.Max(right, cell.X);
                top = Math.Min(top, cell.Y);
                bottom = Math.Max(bottom, cell.Y);
                foreach (Point next in new[] { new Point(cell.X + 1, cell.Y), new Point(cell.X - 1, cell.Y), new Point(cell.X, cell.Y + 1), new Point(cell.X, cell.Y - 1) })
                {
                    if (next.X >= 0 && next.Y >= 0 && next.X < content.GetLength(0) && next.Y < content.GetLength(1)
                        && content[next.X, next.Y] && !visited[next.X, next.Y])
                    {
                        visited[next.X, next.Y] = true;
                        pending.Push(next);
                    }
                }
            }
            // Bounds are inclusive cell indices, so cells 3 to 7 give a width of 5.
            return new Rectangle(left, top, right - left + 1, bottom - top + 1);
        }

        #endregion
    }
}
