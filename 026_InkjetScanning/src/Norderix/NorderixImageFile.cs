using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using Inkjet.Diagnostics.Logging;

namespace Inkjet.Scanning.Norderix
{
    /// <summary>
    /// To process norderix files using GDI+ APIs.
    /// </summary>
    public class NorderixImageFile : IDisposable
    {
        #region Fields
        /// <summary>
        /// Files are accepted only when their extension, lower-cased, equals this value exactly.
        /// </summary>
        private const string m_NorderixFileExtension = ".norderix";

        /// <summary>
        /// Zero disables the in-memory path: DoLoadBitmap compares the pixel count against zero, so
        /// every image with a positive pixel count is memory mapped.
        /// </summary>
        private const long m_MaxPixelsUsingMemory = 0;
        private const long m_KiloBytes = 1024;
        private const long m_MegaBytes = m_KiloBytes * m_KiloBytes;
        private const long m_GigaBytes = m_MegaBytes * m_KiloBytes;
        private Bitmap m_Bitmap;
        private bool m_Disposed;
        private readonly string m_FileFullname;

        private ImageInformation m_ImageInformation;
        private MemoryMap m_MemoryMap;
        private IntPtr m_Scan0Ptr;

        //To save images to thumbnail views
        private Bitmap m_ZoomedBitmap;
        /// <summary>
        /// Ratio of ZoomedBitmap to the full image, used to turn a ratio measured against the
        /// cached preview into one against the original.
        /// </summary>
        private double m_ZoomedBitmapZoomRatio;
        public readonly Size ZoomedBitmapSize = new Size(1024, 1024);
        private int m_OriginalRefCount;
        /// <summary>
        /// Dispose frees m_Scan0Ptr only when this is 1, because a mapped view belongs to MemoryMap
        /// and an AllocHGlobal block belongs to this object.
        /// </summary>
        private int m_BitmapLoadingMethod = -1; // -1-Unknown,0-MemoryMap,1-Bitmap Memory

        private bool m_WIAUsed;
        private readonly object m_ObjectLock = new object();
        #endregion

        /// <summary>
        /// Fails fast on a null, blank, missing or non-norderix path, then reads the trailing XML header
        /// before opening the memory map, so a malformed file never leaves an open mapping behind.
        /// </summary>
        public NorderixImageFile(string path)
        {
            if (path == null)
            {
                throw new ArgumentNullException("path");
            }

            string temp = path.Trim();
            if (temp.Length == 0)
            {
                throw new ArgumentException("Can not contain only spaces.", "path");
            }

            var fi = new FileInfo(temp);
            if (!fi.Exists)
            {
                throw new ArgumentException("The file specified by the path does not exist.", "path");
            }

            if (fi.Extension.ToLower() != m_NorderixFileExtension)
            {
                throw new ArgumentException("The file specified by the path is not a norderix file.", "path");
            }

            m_FileFullname = fi.FullName;

            // Runs before the mapping exists, so a NorderixFileException here leaves no mapping to
            // dispose.
            LoadImageInformation();
            m_MemoryMap = new MemoryMap(temp);
        }

        public NorderixImageFile(string path, bool wiaUsed)
            : this(path)
        {
            m_WIAUsed = wiaUsed;
        }

        #region Properties
        public string FileFullname
        {
            get { return m_FileFullname; }
        }

        public ImageInformation ImageInformation
        {
            get { return m_ImageInformation; }
        }

        public MemoryMap MemoryMap
        {
            get { return m_MemoryMap; }
        }

        public Bitmap ZoomedBitmap
        {
            get { return m_ZoomedBitmap; }
        }

        public double ZoomedBitmapZoomRatio
        {
            get { return m_ZoomedBitmapZoomRatio; }
        }

        public IntPtr BitmapMemory
        {
            get { return m_Scan0Ptr; }
        }
        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~NorderixImageFile()
        {
            Dispose(false);
        }

        /// <summary>
        /// Runs once under the lock; later calls return at the m_Disposed check, so repeated
        /// Dispose calls are harmless.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            lock (m_ObjectLock)
            {
                if (m_Disposed)
                    return;

                m_Disposed = true;

                if (m_Bitmap != null)
                {
                    m_Bitmap.Dispose();
                }

                if (m_MemoryMap != null)
                {
                    m_MemoryMap.Dispose();
                    m_MemoryMap = null;
                }

                // A mapped view is released through MemoryMap.Dispose above, so only memory filled
                // by LoadBitmapUsingMemory is freed here.
                if (m_Scan0Ptr != IntPtr.Zero && m_BitmapLoadingMethod == 1 /*Read to Memory*/)
                {
                    Marshal.FreeHGlobal(m_Scan0Ptr);
                    m_Scan0Ptr = IntPtr.Zero;
                }

                m_OriginalRefCount = 0;
            }
        }
        #endregion



        /// <summary>
        /// File layout: pixel rows, then the XML-serialized ImageInformation, then an 8-byte offset
        /// of where the XML starts. Returns early once the header is loaded; every read or parse
        /// failure surfaces as NorderixFileException.
        /// </summary>
        public unsafe void LoadImageInformation()
        {
            if (null != m_ImageInformation)
                return;

            lock (m_ObjectLock)
            {
                using (var fs = new FileStream(m_FileFullname, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    try
                    {
                        long offset = 0;

                        //  read the offset of the image information
                        var bytes = new Byte[Marshal.SizeOf(offset)];
                        // The last 8 bytes hold the XML offset, so the header can be found without
                        // knowing the image size first.
                        fs.Seek(-bytes.Length, SeekOrigin.End);
                        fs.Read(bytes, 0, bytes.Length);

                        fixed (byte* ptrBytes = bytes)
                        {
                            offset = Marshal.ReadInt64((IntPtr)ptrBytes);
                        }

                        // The offset must leave room for the trailing 8 bytes; otherwise the XML
                        // length computed below would be negative.
                        if (offset < 0 || offset > fs.Length - bytes.Length)
                        {
                            throw new InvalidDataException("The image information offset is outside the file.");
                        }

                        //  read the image information from the end of file
                        fs.Seek(offset, SeekOrigin.Begin);
                        var serializer = new XmlSerializer(typeof(ImageInformation));

                        // The XML runs from the offset up to the trailing 8 bytes. For example, a
                        // 1000-byte file whose offset is 900 has 92 bytes of XML.
                        long count = fs.Length - offset - bytes.Length;
                        var xmlExtent = new Byte[count];
                        fs.Read(xmlExtent, 0, xmlExtent.Length);
                        // Grab information from XML stream onto IMAGE INFO
                        var imageInformation =
                        serializer.Deserialize(new MemoryStream(xmlExtent)) as ImageInformation;

                        // Stride times Height must fit before the XML offset, so the pixel rows
                        // never read into the header. For example, Stride 3000 and Height 100 need
                        // an offset of at least 300000.
                        if (imageInformation == null ||
                            imageInformation.Width <= 0 ||
                            imageInformation.Height <= 0 ||
                            imageInformation.Stride <= 0 ||
                            (long)imageInformation.Stride * imageInformation.Height > offset)
                        {
                            throw new InvalidDataException("The image dimensions do not match the image data.");
                        }

                        m_ImageInformation = imageInformation;


                        fs.Close();
                    }
                    catch (Exception e)
                    {
                        throw new NorderixFileException(
                            string.Format("Invalid norderix format. Path: \"{0}\"", m_FileFullname), e);
                    }
                }
            }
        }

        /// <summary>
        /// Reference counted: each call must be matched by one ReleaseBitmap, which frees the
        /// pixels only when the count reaches zero.
        /// </summary>
        public Bitmap LoadBitmap()
        {
            lock (m_ObjectLock)
            {
                if (null == m_Bitmap)
                    DoLoadBitmap();

                ++m_OriginalRefCount;

                return m_Bitmap;
            }
        }

        /// <summary>
        /// Select a method to load image data either from memory map or by copying into memory.
        /// </summary>
        private void DoLoadBitmap()
        {
            // Height * Width is multiplied as long, so large scans do not overflow here. With the
            // zero threshold, every positive count takes the memory-map path.
            long pixels = (long)m_ImageInformation.Height * m_ImageInformation.Width;
            if (pixels > 0)
            {
                LoadBitmapUsingMemoryMap();
            }
            else
            {
                LoadBitmapUsingMemory();
            }
        }

        /// <summary>
        /// Only the last release disposes the bitmap and unmaps the view or frees the copied
        /// memory. Pointer and bitmap are cleared even if releasing throws, so a later load starts
        /// fresh.
        /// </summary>
        public void ReleaseBitmap()
        {
            lock (m_ObjectLock)
            {
                if (null == m_Bitmap)
                    return;

                --m_OriginalRefCount;

                if (m_OriginalRefCount > 0)
                    return;

                try
                {
                    m_Bitmap.Dispose();
                    // The bitmap wraps this memory without copying it, so it must be disposed
                    // before the memory is released.
                    if (m_BitmapLoadingMethod == 1 /*Read to Memory*/)
                        Marshal.FreeHGlobal(m_Scan0Ptr);
                    else
                        m_MemoryMap.UnmapView(m_Scan0Ptr);
                }
                catch (Exception e)
                {
                    LoggerManager.Write(e, (int)LogLevel.Normal, this);
                }
                finally
                {
                    m_Scan0Ptr = IntPtr.Zero;
                    m_Bitmap = null;
                }

                m_OriginalRefCount = 0;
            }
        }

        /// <summary>
        /// The whole file is mapped and Scan0 is taken at the start of the view, because pixel rows
        /// begin at byte 0 of a norderix file.
        /// </summary>
        public void LoadBitmapUsingMemoryMap()
        {
            lock (m_ObjectLock)
            {
                if (null != m_Bitmap)
                    return;

                if (null == m_ImageInformation) LoadImageInformation();
                // For WIA files the data is decoded as an encoded image stream, so the raw
                // row-width check does not apply.
                if (!m_WIAUsed) EnsurePixelRowsFitStride();

                try
                {
                    // Memory Map and retrive the address of image bits stored in the mapping memory.
                    m_Scan0Ptr = m_MemoryMap.MapViewEntireFile();
                }
                catch (Exception e)
                {
                    throw new NorderixFileException(
                        string.Format("Load norderix file failed. Path: \"{0}\"", m_FileFullname), e);
                }

                CreateBitmapFromScan0();
                m_BitmapLoadingMethod = 0; // MemoryMap
            }
        }

        /// <summary>
        /// Copies the whole file, including the trailing XML, into unmanaged memory in 1024-byte
        /// reads, so Scan0 points at byte 0 just as it does on the mapped path.
        /// </summary>
        public void LoadBitmapUsingMemory()
        {
            lock (m_ObjectLock)
            {
                if (null != m_Bitmap)
                    return;

                if (null == m_ImageInformation) LoadImageInformation();
                if (!m_WIAUsed) EnsurePixelRowsFitStride();
                var fileInfo = new FileInfo(m_FileFullname);
                if (!fileInfo.Exists)
                    throw new FileNotFoundException(m_FileFullname);

                try
                {
                    // Reserve a large enough memory region to hold the norderix file contents.
                    var size = new IntPtr(fileInfo.Length);
                    m_Scan0Ptr = Marshal.AllocHGlobal(size);

                    const int cache = 1024;
                    var buffer = new byte[1024];
                    long copied = 0;

                    using (var readStream = new FileStream(m_FileFullname, FileMode.Open, FileAccess.Read))
                    {
                        while (true)
                        {
                            int read = readStream.Read(buffer, 0, cache);
                            if (0 == read) break;

                            // Each read is appended right after the bytes already copied.
                            var dest = new IntPtr(BitmapMemory.ToInt64() + copied);

                            Marshal.Copy(buffer, 0, dest, read);
                            copied += read;
                        }
                    }
                }
                catch (Exception e)
                {
                    if (m_Scan0Ptr != IntPtr.Zero)
                    {
                        Marshal.FreeHGlobal(m_Scan0Ptr);
                        m_Scan0Ptr = IntPtr.Zero;
                    }

                    throw new NorderixFileException(
                        string.Format("Load norderix file failed. Path: \"{0}\"", m_FileFullname), e);
                }
            }

            // Runs outside the lock, unlike the mapped path, which creates its bitmap while still
            // holding it.
            CreateBitmapFromScan0();
            m_BitmapLoadingMethod = 1; // Fill memory with bytes.
        }

        /// <summary>
        /// Small images (about 35 MB of pixel data) are thumbnailed from the full bitmap. Larger
        /// ones reuse a cached preview up to 1024x1024 when the request fits in either dimension,
        /// and otherwise are resampled strip by strip from the map.
        /// </summary>
        public Bitmap GetZoomedImage(Size size, out double zoomRatio)
        {
            lock (m_ObjectLock)
            {
                // Stride * Height is multiplied as long.
                long bytes = (long)m_ImageInformation.Stride * m_ImageInformation.Height;

                if (bytes <= 3.5496e+07)
                {
                    if (null == m_Bitmap)
                    {
                        try
                        {
                            DoLoadBitmap();
                        }
                        catch (Exception e)
                        {
                            LoggerManager.Write(e, (int)LogLevel.Normal, this);
                            // Out of memory
                        }
                    }

                    if (null != m_Bitmap)
                    {
                        Bitmap bitmap = CreateThumbnail(m_Bitmap, size, out zoomRatio);
                        return bitmap;
                    }
                }

                // The condition uses OR, so a request narrower OR shorter than the cached preview
                // is served from it, and the ratio is multiplied through to the original scale.
                if ((size.Width <= ZoomedBitmapSize.Width) || (size.Height <= ZoomedBitmapSize.Height))
                {
                    if (null == m_ZoomedBitmap) LoadZoomedBitmap();

                    double rate;
                    Bitmap bitmap = CreateThumbnail(ZoomedBitmap, size, out rate);
                    zoomRatio = rate * ZoomedBitmapZoomRatio;

                    return bitmap;
                }

                return GenerateZoomedImage(size, out zoomRatio);
            }
        }

        /// <summary>
        /// Bytes a row needs, rounded up to whole bytes. For example, 1001 pixels at 1 bpp need 126
        /// bytes, so Stride must be at least 126.
        /// </summary>
        private void EnsurePixelRowsFitStride()
        {
            long rowBytes = ((long)m_ImageInformation.Width *
                             Image.GetPixelFormatSize(m_ImageInformation.PixelFormat) + 7) / 8;
            if (rowBytes > m_ImageInformation.Stride)
            {
                throw new NorderixFileException(
                    string.Format("Invalid norderix format. Path: \"{0}\"", m_FileFullname),
                    new InvalidDataException("The image width does not fit the stride."));
            }
        }

        /// <summary>
        /// Keeps the aspect ratio by using the smaller of the two scale factors. Output size is
        /// truncated, so a 3000x2000 scan into 1024x1024 gives a ratio of about 0.3413 and a
        /// 1024x682 result.
        /// </summary>
        private Bitmap GenerateZoomedImage(Size size, out double zoomRatio)
        {
            EnsurePixelRowsFitStride();

            double widthRatio = (double)size.Width / m_ImageInformation.Width;
            double heightRatio = (double)size.Height / m_ImageInformation.Height;
            zoomRatio = Math.Min(widthRatio, heightRatio);
            int width = (int)(m_ImageInformation.Width * zoomRatio);
            int height = (int)(m_ImageInformation.Height * zoomRatio);

            int splitCount = GetSplitCount(m_ImageInformation.Stride, m_ImageInformation.Height);

            return SplitUseMemoryMap(splitCount, width, height);
        }

        /// <summary>
        /// Raw norderix data carries no palette, so indexed formats get a linear grey ramp (8 bpp) or
        /// black and white (1 bpp), and the scan's DPI is applied to the bitmap.
        /// </summary>
        private void AdjustBitmapDetail()
        {
            if (null == m_ImageInformation)
                throw new InvalidOperationException("Please call LoadImageInformation before" +
                                                    " adjusting the detail of bitmap.");

            if (null == m_Bitmap)
                throw new InvalidOperationException("Please call LoadBitmap before" +
                                                    " adjusting the detail of bitmap.");

            if (m_ImageInformation.PixelFormat == PixelFormat.Format8bppIndexed)
            {
                ColorPalette palette = m_Bitmap.Palette;

                for (int i = 0; i < palette.Entries.Length; i++)
                {
                    palette.Entries[i] = Color.FromArgb(i, i, i);
                }
                m_Bitmap.Palette = palette;
            }
            else if (m_ImageInformation.PixelFormat == PixelFormat.Format1bppIndexed)
            {
                ColorPalette palette = m_Bitmap.Palette;

                palette.Entries[0] = Color.FromArgb(0, 0, 0);
                palette.Entries[1] = Color.FromArgb(255, 255, 255);

                m_Bitmap.Palette = palette;
            }

            //  add the resolution of the image to the file
            m_Bitmap.SetResolution(m_ImageInformation.XResolution, m_ImageInformation.YResolution);
        }

        private void LoadZoomedBitmap()
        {
            if (null == m_ZoomedBitmap)
                m_ZoomedBitmap = GenerateZoomedImage(ZoomedBitmapSize, out m_ZoomedBitmapZoomRatio);
        }

        /// <summary>
        /// Maps and draws one horizontal strip at a time so the whole file is never mapped at once.
        /// On any failure it retries with twice as many strips, until there are as many strips as rows.
        /// </summary>
        private Bitmap SplitUseMemoryMap(int splitCount, int width, int height)
        {
            // Ceiling division, so the last strip may be shorter. For example, Height 1000 in 3
            // strips gives strips of 334, 334 and 332 rows.
            int stripHeightOld = (m_ImageInformation.Height + splitCount - 1) / splitCount;

            int stripHeightNew = (height + splitCount - 1) / splitCount;

            int parsedRowCountOld = 0;
            int parsedRowCountNew = 0;

            var bitmap = new Bitmap(width, height,
                (m_ImageInformation.PixelFormat & PixelFormat.Indexed) != 0
                    ? PixelFormat.Format32bppArgb : m_ImageInformation.PixelFormat);

            try
            {
                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    for (int i = 0; i < splitCount; i++)
                    {
                        int rows = Math.Min(m_ImageInformation.Height - parsedRowCountOld, stripHeightOld);
                        int newRows = Math.Min(height - parsedRowCountNew, stripHeightNew);

                        uint offset = (uint)(parsedRowCountOld * m_ImageInformation.Stride);

                        // Continuous sixteen rows of memory
                        uint count = (uint)(rows * m_ImageInformation.Stride);

                        // The inner offset was used because the offsets must be a multiple 
                        // of the system's allocation granularity.
                        uint innerOffset = offset % MemoryMap.AllocationGranularity;
                        // Aligns the view start down to the granularity and grows the length by
                        // the same amount. For example, offset 70000 with 65536 granularity
                        // becomes 65536, and the extra 4464 bytes are skipped through scan0.
                        offset -= innerOffset;

                        count += innerOffset;

                        IntPtr memory = m_MemoryMap.MapViewPartOfFile(offset, count);
                        var scan0 = new IntPtr(memory.ToInt64() + innerOffset);

                        var thumbnail = new Bitmap(
                            m_ImageInformation.Width, rows,
                            m_ImageInformation.Stride, m_ImageInformation.PixelFormat, scan0);
                        // The strip carries no palette, so 8 bpp gets the same grey ramp as the full bitmap.
                        if (m_ImageInformation.PixelFormat == PixelFormat.Format8bppIndexed)
                        {
                            ColorPalette palette = thumbnail.Palette;
                            for (int p = 0; p < palette.Entries.Length; p++)
                                palette.Entries[p] = Color.FromArgb(p, p, p);
                            thumbnail.Palette = palette;
                        }

                        var destRect = new Rectangle(0, parsedRowCountNew, width, newRows);
                        graphics.DrawImage(thumbnail, destRect);

                        // The strip bitmap still points into this view and is not disposed before
                        // unmapping.
                        m_MemoryMap.UnmapView(memory);

                        parsedRowCountOld += rows;
                        parsedRowCountNew += newRows;
                    }

                }
            }
            catch (Exception e)
            {
                LoggerManager.Write(e, (int)LogLevel.Normal, this);
                if (splitCount >= m_ImageInformation.Height)
                    throw;
                return SplitUseMemoryMap(splitCount * 2, width, height);
            }

            return bitmap;
        }

        /// <summary>
        /// Reads strips into a reused unmanaged buffer. Strip heights are rounded to the nearest
        /// row, so the strip count times the strip height may not cover every row.
        /// </summary>
        private Bitmap SplitUseMemory(int splitCount, int width, int height)
        {
            // rows percent
            int stripHeightOld = (int)(m_ImageInformation.Height * 1.0 / splitCount + 0.5);

            // rows percent
            int stripHeightNew = (int)(height * 1.0 / splitCount + 0.5);

            // compute the bytes of the fragment
            int nPieceRowBufferSize = m_ImageInformation.Stride * stripHeightOld;

            var newBitmap = new Bitmap(width, height, m_ImageInformation.PixelFormat);

            try
            {
                int originalRows = 0;
                int newRows = 0;

                // declare a buffer for the image data

                var buffer = new Byte[nPieceRowBufferSize];

                // allocate a buffer for the image data
                var inputHandle = Marshal.AllocHGlobal(nPieceRowBufferSize);

                using (Graphics dc = Graphics.FromImage(newBitmap))
                {
                    // open the data file as an input stream
                    using (FileStream fileStream = File.OpenRead(m_FileFullname))
                    {
                        // read one strip of data at a time
                        for (int k = 0; k < splitCount; ++k)
                        {
                            // compute the offset and number of bytes to read
                            int oldRows = Math.Min(stripHeightOld, m_ImageInformation.Height - originalRows);
                            int count = oldRows * m_ImageInformation.Stride;
                            fileStream.Read(buffer, 0, count);
                            Marshal.Copy(buffer, 0, inputHandle, count);

                            // composite the output bitmap to the device context
                            var memBitmap = new Bitmap(m_ImageInformation.Width, stripHeightOld,
                                                       m_ImageInformation.Stride,
                                                       m_ImageInformation.PixelFormat,
                                                       inputHandle);

                            int rows = Math.Min(stripHeightNew, m_ImageInformation.Height - newRows);
                            var destRect = new Rectangle(0, newRows, width, rows);
                            dc.DrawImage(memBitmap, destRect);

                            // update the parsing paramters
                            originalRows += oldRows;
                            newRows += rows;
                            memBitmap.Dispose();
                        }
                    }
                }

                Marshal.FreeHGlobal(inputHandle);
            }
            catch (OutOfMemoryException)
            {
                // Retries with twice as many strips after running out of memory.
                return SplitUseMemory(splitCount * 2, width, height);
            }
            catch (Exception)
            {
            }

            GC.Collect();
            return newBitmap;
        }

        /// <summary>
        /// One strip per 50 MB of pixel data, with at least one. For example, 260 MB rounds to 260
        /// splits, giving 5 strips.
        /// </summary>
        private int GetSplitCount(int stride, int height)
        {
            // stride * height is computed as int before widening.
            long total = stride * height;
            decimal splits = Math.Round(total / (m_MegaBytes * 1M));
            return Math.Max((int)(splits / 50), 1);
        }

        /// <summary>
        /// For WIA files the buffer holds an encoded image that the Bitmap constructor decodes.
        /// Otherwise the bitmap wraps the raw rows in place, so the memory must outlive m_Bitmap.
        /// </summary>
        private unsafe void CreateBitmapFromScan0()
        {
            // The Bitmap constructor is fairly expensive since it has to parse
            // the BitmapHeader or whatever. Thankfully we keep reference to these
            // bitmaps :)

            if (m_WIAUsed)
            {
                var bytePtr = (byte*)BitmapMemory.ToPointer();
                var fileInfo = new FileInfo(FileFullname);
                var unmanagedMemoryStream = new UnmanagedMemoryStream(bytePtr, fileInfo.Length);

                m_Bitmap = new Bitmap(unmanagedMemoryStream);
            }
            else
            {
                m_Bitmap = new Bitmap(m_ImageInformation.Width, m_ImageInformation.Height,
                                      m_ImageInformation.Stride,
                                      m_ImageInformation.PixelFormat, BitmapMemory);
            }

            AdjustBitmapDetail();
        }


        /// <summary>
        /// Scales the image to fit the size while keeping its aspect ratio. Indexed images use the
        /// scaling Bitmap constructor, and other formats draw through Graphics, falling back to 8
        /// strips on OutOfMemoryException.
        /// </summary>
        public static Bitmap CreateThumbnail(Bitmap image, Size size, out double zoomRatio)
        {
            float newHeight = ((SizeF)size).Height;
            float newWidth = ((SizeF)size).Width;

            CalcualateThumbnailDimentions(image.Width, image.Height,
                ref newWidth, ref newHeight);

            // zoomRatio is the output width divided by the source width.
            zoomRatio = (double)newWidth / image.Width;
            PixelFormat oldPixelFormat = image.PixelFormat;

            Bitmap output;

            if ((image.PixelFormat & PixelFormat.Indexed) != 0)
            {
                output = new Bitmap(image, (int)newWidth, (int)newHeight);
            }
            else
            {
                // The Bitmap constructor is significantly faster than Image.CreateThumbnail
                output = new Bitmap((int)newWidth, (int)newHeight, oldPixelFormat);

                try
                {
                    Graphics gfx = Graphics.FromImage(output);
                    gfx.DrawImage(image, 0, 0, (int)newWidth, (int)newHeight);
                    gfx.Dispose();
                }
                catch (OutOfMemoryException)
                {
                    return Split(image, 8, (int)newWidth, (int)newHeight);
                } 
            }
            
            return output;
        }

        /// <summary>
        /// Copies rows through a byte buffer into a strip bitmap and draws each strip scaled. Out
        /// of memory retries with twice as many strips; any other exception returns the partly
        /// drawn result.
        /// </summary>
        private static Bitmap Split(Bitmap image, int nSplitCount, int width, int height)
        {
            PixelFormat pf = image.PixelFormat;
            int stripHeightOld = (int)(image.Height * 1.0 / nSplitCount + 0.5);

            // rows percent
            int stripHeightNew = (int)(height * 1.0 / nSplitCount + 0.5);

            Bitmap newBit = new Bitmap(width, height, pf);
            Graphics dc = Graphics.FromImage(newBit);

            Byte[] buffer;

            // The buffer size assumes one byte per component with no row padding, using the
            // bytes per pixel from ComponentsPerPixel.
            int nPieceRowBufferByteCnt = image.Width * stripHeightOld * ComponentsPerPixel(image.PixelFormat);


            buffer = new Byte[nPieceRowBufferByteCnt];

            int parsedRowCountOld = 0;
            int parsedRowCountNew = 0;

            Bitmap memBitmap = new Bitmap(image.Width, stripHeightOld, pf);

            try
            {
                for (int i = 0; i < nSplitCount; ++i)
                {
                    int rows = Math.Min(stripHeightOld, image.Height - parsedRowCountOld);
                    var rect = new Rectangle(0, i * stripHeightOld, image.Width, rows);

                    var oldBitmapData = image.LockBits(rect,
                                                       ImageLockMode.ReadWrite, pf);

                    IntPtr inputHandle;
                    try
                    {
                        inputHandle = oldBitmapData.Scan0;
                        Marshal.Copy(inputHandle, buffer, 0,
                                     Math.Min(nPieceRowBufferByteCnt, oldBitmapData.Stride * rows));
                        image.UnlockBits(oldBitmapData);
                    }
                    catch (Exception)
                    {
                        image.UnlockBits(oldBitmapData);
                        throw;
                    }

                    var rect2 = new Rectangle(0, 0, image.Width, stripHeightOld);
                    var newBitmapData = memBitmap.LockBits(rect2, ImageLockMode.ReadWrite, memBitmap.PixelFormat);
                    IntPtr outputhandle;
                    try
                    {
                        outputhandle = newBitmapData.Scan0;

                        Marshal.Copy(buffer, 0, outputhandle,
                                     nPieceRowBufferByteCnt);

                        memBitmap.UnlockBits(newBitmapData);
                    }
                    catch (Exception)
                    {
                        image.UnlockBits(oldBitmapData);
                        throw;
                    }

                    int newRows = Math.Min(stripHeightNew, image.Height - parsedRowCountNew);

                    var destRect = new Rectangle(0, i * stripHeightNew, width, newRows);

                    dc.DrawImage(memBitmap, destRect);

                    // update the parsing paramters
                    parsedRowCountOld += rows;
                    parsedRowCountNew += newRows;
                }
            }
            catch (OutOfMemoryException)
            {
                memBitmap.Dispose();
                return Split(image, nSplitCount * 2, width, height);
            }
            catch (Exception)
            {
            }
            finally
            {
                if (null != memBitmap) memBitmap.Dispose();
                if (null != dc) dc.Dispose();
                if (null != buffer) buffer = null;
                GC.Collect();
            }
            return newBit;
        }

        /// <summary>
        /// Bytes per pixel, used only to size Split's buffer. Formats not listed count as 3.
        /// </summary>
        private static int ComponentsPerPixel(PixelFormat pixelformat)
        {
            switch (pixelformat)
            {
                case PixelFormat.Format1bppIndexed:
                case PixelFormat.Format8bppIndexed:
                    return 1;
                case PixelFormat.Format16bppArgb1555:
                case PixelFormat.Format16bppGrayScale:
                    return 2;
                case PixelFormat.Format32bppArgb:
                case PixelFormat.Format32bppRgb:
                    return 4;
                default:
                    return 3;
            }
        }


        /// <summary>
        /// Loads an ordinary image file. Images already within the size are returned as a full-size
        /// copy with a ratio of 1; larger ones are scaled to fit.
        /// </summary>
        public static Bitmap CreateThumbnail(string fullName, Size size, ref double zoomratio)
        {
            Bitmap bitmap;

            using (FileStream fs = File.OpenRead(fullName))
                using (bitmap = (Image.FromStream(fs, false, false) as Bitmap))
                {

                    try
                    {
                        if (bitmap.Height <= size.Height && bitmap.Width <= size.Width)
                        {
                            // Scale rate determination
                            zoomratio = 1;
                            // We create a clone to make sure the result doesn't rely on the opened file.
                            return new Bitmap(bitmap);
                        }

                        float height = size.Height;
                        float width = size.Width;
                        CalcualateThumbnailDimentions(bitmap.Width, bitmap.Height,
                                                      ref width, ref height);
                        // Scale rate determination
                        zoomratio = (double)width / bitmap.Width;

                        return new Bitmap(bitmap, (int)width, (int)height);
                    }
                    catch (Exception e)
                    {
                        LoggerManager.Write(e, (int)LogLevel.Normal, (object)null);
                        return Split(bitmap, 8, bitmap.Width, bitmap.Height);
                    }
                }
        }

        /// <summary>
        /// The longer side keeps the requested length and the other side is scaled to match. For
        /// example, 4000x2000 into width 1000 gives height 500. Each side is at least 1.
        /// </summary>
        public static void CalcualateThumbnailDimentions(int originalWidth, int originalHeight,
                                                         ref float thumbnailWidth, ref float thumbnailHeight)
        {
            if (originalHeight > originalWidth)
                thumbnailWidth = originalWidth * thumbnailHeight / originalHeight;
            else
                thumbnailHeight = originalHeight * thumbnailWidth / originalWidth;

            // Enforces minimum dimentions;
            thumbnailWidth = (thumbnailWidth <= 1) ? 1 : thumbnailWidth;
            thumbnailHeight = (thumbnailHeight <= 1) ? 1 : thumbnailHeight;
        }

    }
}
