/*
 * Reads image files laid out as raw pixel rows from offset zero, then an XML-serialized
 * ImageInformation, then a trailing 8-byte offset that points to that XML. The constructor checks
 * the path and parses the description. LoadBitmap wraps the pixel bytes in a GDI+ Bitmap, either
 * through a view of the whole file from MemoryMap or through a heap copy. A reference count makes
 * the last ReleaseBitmap free both the bitmap and its backing memory. In WIA mode the file is
 * instead decoded as an encoded image stream. GetZoomedImage serves reduced images from the full
 * bitmap, from a cached preview that fits 1024×1024, or from strips mapped and drawn one at a
 * time. One lock object guards the loading, release and disposal state.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml.Serialization;

using Inkjet.Scanning;
using Inkjet.Diagnostics.Logging;

namespace Inkjet.Core.Media.Imaging
{
    /// <summary>
    ///		This class is used to read image file which extension is .norderix.
    /// </summary>
    public class NorderixImageFile : IDisposable
    {
        const string m_NorderixFileExtension = ".norderix";

        /// <summary>
        /// With this limit at zero, DoLoadBitmap sends any image with at least one pixel to the
        /// memory-mapped path.
        /// </summary>
        const long m_MaxPixelsUsingMemory = 0;
        const long m_KiloBytes = 1024;
        const long m_MegaBytes = 1024 * 1024;
        const long m_GigaBytes = 1024 * 1024 * 1024;

        /// <summary>
        /// This is the box the cached preview is fitted into, keeping the aspect ratio. The 1024
        /// threshold in GetZoomedImage is read from it too.
        /// </summary>
        public readonly Size ZoomedBitmapSize = new Size(1024, 1024);

        Bitmap m_Bitmap;
        bool m_Disposed;
        readonly string m_FileFullname;
        /// <summary>
        /// Parsed from the XML block. Its width, height, stride and pixel format shape the bitmaps
        /// built over the raw bytes.
        /// </summary>
        ImageInformation m_ImageInformation;
        MemoryMap m_MemoryMap;
        int m_BitmapLoadingMethod = -1;	// (-1) Undefined (0) By MemoryMap (1) By Memory
        /// <summary>
        /// Start of the raw pixel bytes: either the base of a whole-file view or a block from
        /// AllocHGlobal, as recorded in m_BitmapLoadingMethod. The loaded bitmap reads directly
        /// from it.
        /// </summary>
        IntPtr m_Scan0Ptr;
        /// <summary>
        /// Built once by LoadZoomedBitmap and reused for later small requests.
        /// </summary>
        Bitmap m_ZoomedBitmap;
        double m_ZoomedBitmapZoomRatio;
        readonly object m_ObjectLock = new object();
        /// <summary>
        /// Counts LoadBitmap calls not yet matched by ReleaseBitmap. The bitmap and its memory are
        /// released only when the count falls to zero or below.
        /// </summary>
        int m_OriginalRefCount = 0;
        /// <summary>
        /// Byte offset of the XML block, which is also the number of bytes available for pixel rows
        /// in front of it.
        /// </summary>
        long m_PixelDataLength;

        /// <summary>
        /// Initializes a new instance of the <see cref="NorderixImageFile"/> class.
        /// </summary>
        /// <param name="path">The path specified the norderix file name.</param>
        public NorderixImageFile(string path)
        {
            if (null == path)
            {
                throw new ArgumentNullException("path");
            }

            string trimmedPath = path.Trim();

            if (trimmedPath.Length == 0)
            {
                throw new ArgumentException("Can not contain only spaces.", "path");
            }

            // FileInfo provides both the existence check and the extension. Lowercasing the
            // extension means an upper-case extension is accepted as well.
            var fileInfo = new FileInfo(trimmedPath);

            if (!fileInfo.Exists)
            {
                throw new ArgumentException("The file specified by the path does not exist.", "path");
            }
            else if (fileInfo.Extension.ToLower() != m_NorderixFileExtension)
            {
                throw new ArgumentException("The file specified by the path is not a norderix file.", "path");
            }

            m_FileFullname = fileInfo.FullName;
            // The description is parsed right away, so a file with a broken trailer or broken XML
            // fails here with NorderixFileException rather than at first load.
            LoadImageInformation();
            m_MemoryMap = new MemoryMap(trimmedPath);
        }

        public NorderixImageFile(string path, bool wiaUsed)
            : this(path)
        {
            LoggerManager.Default.WriteLog(string.Format("Create norderix file for {0}", wiaUsed ? "WIA" : "TWAIN"), LogPriority.Medium, LogCategory.Debug, this);
            // The flag is set after the chained constructor has run, which that constructor does
            // not depend on. It later decides whether the file is decoded as an encoded image or
            // wrapped as raw rows.
            this.m_WIAUsed = wiaUsed;
        }

        /// <summary>
        ///     Gets the full name of the file.
        /// </summary>
        /// <value>The full name of the file.</value>
        public string FileFullname
        {
            get
            {
                return m_FileFullname;
            }
        }

        /// <summary>
        ///     Gets the image information.
        /// </summary>
        /// <value>The image information, null if no bitmap loaded.</value>
        public ImageInformation ImageInformation
        {
            get
            {
                return m_ImageInformation;
            }
        }

        public MemoryMap MemoryMap
        {
            get
            {
                return m_MemoryMap;
            }
        }

        /// <summary>
        ///     Gets the ZoomedBitmap. The zoom ratio is ZoomedBitmapZoomRatio.
        /// </summary>
        /// <value>The ZoomedBitmap.</value>
        public Bitmap ZoomedBitmap
        {
            get
            {
                return m_ZoomedBitmap;
            }
        }

        /// <summary>
        /// Gets the zoom ratio of ZoomedBitmap.
        /// </summary>
        /// <value>The ZoomedBitmap's zoom ratio.</value>
        public double ZoomedBitmapZoomRatio
        {
            get
            {
                return m_ZoomedBitmapZoomRatio;
            }
        }

        /// <summary>
        /// Zero until a bitmap is loaded and again after ReleaseBitmap. The address is no longer
        /// usable once ReleaseBitmap or Dispose has run.
        /// </summary>
        public IntPtr BitmapMemory
        {
            get
            {
                return m_Scan0Ptr;
            }
        }

        #region IDisposable Members

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        /// <summary>
        ///		Releases all resource used by this <code>NorderixImageFile</code> object.
        /// </summary>
        ~NorderixImageFile()
        {
            Dispose(false);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing">
        ///		<code>true</code> to release both managed and unmanaged resources;
        ///		<code>false</code> to release only unmanaged resources.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            // The m_Disposed flag is tested and set under the lock, so a second call from Dispose
            // or the finalizer does nothing.
            lock (m_ObjectLock)
            {
                if (m_Disposed)
                {
                    return;
                }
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

                // Only a heap copy (method 1) is freed with FreeHGlobal here. With method 0 the
                // pointer came from the MemoryMap disposed just above.
                if (m_Scan0Ptr != IntPtr.Zero && m_BitmapLoadingMethod == 1)
                {
                    Marshal.FreeHGlobal(m_Scan0Ptr);
                    m_Scan0Ptr = IntPtr.Zero;
                }

                m_OriginalRefCount = 0;
            }
        }

        /// <summary>
        /// Loads the image information.
        /// </summary>
        public void LoadImageInformation()
        {
            // Once the description is parsed, repeated calls return without taking the lock or
            // opening the file.
            if (m_ImageInformation != null)
            {
                return;
            }

            lock (m_ObjectLock)
            {
                using (var fileStream = new FileStream(m_FileFullname, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    try
                    {
                        // Marshal.SizeOf on a long gives 8, so the last 8 bytes of the file hold
                        // the offset of the XML block.
                        long imageInfoPos = 0;
                        var buffer = new byte[Marshal.SizeOf(imageInfoPos)];

                        fileStream.Seek(-buffer.Length, SeekOrigin.End);
                        fileStream.Read(buffer, 0, buffer.Length);

                        unsafe
                        {
                            fixed (byte* imageInfoPosPtr = buffer)
                            {
                                // ReadInt64 takes the 8 bytes in the machine's native byte order.
                                imageInfoPos = Marshal.ReadInt64((IntPtr)imageInfoPosPtr);
                            }
                        }

                        // The offset must leave room for the 8-byte trailer. For a 1000-byte file,
                        // any value from 0 to 992 passes.
                        if (imageInfoPos < 0 || imageInfoPos > fileStream.Length - buffer.Length)
                        {
                            throw new InvalidDataException("The image description offset is outside the file.");
                        }

                        fileStream.Seek(imageInfoPos, SeekOrigin.Begin);

                        var xmlSerializer = new XmlSerializer(typeof(ImageInformation));

                        // Everything between the offset and the trailer is XML. A 1000-byte file
                        // with offset 900 has 1000 - 900 - 8 = 92 bytes of XML and 900 bytes for
                        // pixel rows.
                        long length = fileStream.Length - imageInfoPos - buffer.Length;
                        byte[] contents = new byte[length];
                        fileStream.Read(contents, 0, contents.Length);

                        m_ImageInformation = xmlSerializer.Deserialize(new MemoryStream(contents)) as ImageInformation;
                        m_PixelDataLength = imageInfoPos;

                        fileStream.Close();
                    }
                    catch (Exception ex)
                    {
                        // Any exception inside the try, including the offset check above, surfaces
                        // as NorderixFileException wrapping the cause.
                        throw new NorderixFileException(string.Format("Invalid norderix format. Path: \"{0}\"", m_FileFullname), ex);
                    }
                }
            }
        }

        /// <summary>
        /// Loads the bitmap.
        /// </summary>
        public Bitmap LoadBitmap()
        {
            // Loads on first use and counts every call, and all callers get the same Bitmap
            // instance. Each call therefore needs one matching ReleaseBitmap.
            lock (m_ObjectLock)
            {
                if (m_Bitmap == null)
                {
                    DoLoadBitmap();
                }

                ++m_OriginalRefCount;

                return m_Bitmap;
            }
        }

        void DoLoadBitmap()
        {
            // The product is taken in long so that width × height cannot overflow int.
            long pixels = (long)m_ImageInformation.Height * m_ImageInformation.Width;
            if (pixels > m_MaxPixelsUsingMemory)
            {
                LoadBitmapUsingMemoryMap();
            }
            else
            {
                LoadBitmapUsingMemory();
            }
        }

        /// <summary>
        /// Releases the bitmap.
        /// </summary>
        public void ReleaseBitmap()
        {
            lock (m_ObjectLock)
            {
                if (m_Bitmap == null)
                {
                    return;
                }

                // Each call undoes one LoadBitmap. After three loads, the first two releases only
                // decrement and the third frees the bitmap and its memory.
                --m_OriginalRefCount;
                if (m_OriginalRefCount > 0)
                {
                    return;
                }

                try
                {
                    m_Bitmap.Dispose();
                    // The bitmap is disposed first because it points straight into this memory.
                    // Releasing the memory first would leave it reading released memory.
                    if (m_BitmapLoadingMethod == 1 /*By Memory*/)
                    {
                        Marshal.FreeHGlobal(m_Scan0Ptr);
                    }
                    else
                    {
                        // A mapped view is unmapped rather than freed. m_BitmapLoadingMethod tells
                        // which loader produced the pointer.
                        m_MemoryMap.UnmapView(m_Scan0Ptr);
                    }
                }
                catch (Exception ex)
                {
                    // Failures while freeing are only logged. The finally block still clears the
                    // pointer and the bitmap, so the next LoadBitmap starts from scratch.
                    LoggerManager.Write(ex, LogPriority.Unknown, this);
                }
                finally
                {
                    m_Scan0Ptr = IntPtr.Zero;
                    m_Bitmap = null;
                }
                // Setting the count to zero also clears a count that a release without a matching
                // load pushed below zero.
                m_OriginalRefCount = 0;
            }
        }

        /// <summary>
        /// Loads the bitmap using memory map.
        /// </summary>
        public void LoadBitmapUsingMemoryMap()
        {
            lock (m_ObjectLock)
            {
                // If a bitmap already exists, whichever loader built it, the method returns
                // without mapping anything.
                if (m_Bitmap != null)
                {
                    return;
                }

                if (m_ImageInformation == null)
                {
                    LoadImageInformation();
                }

                // Raw rows are checked against the description first. In WIA mode the file is
                // decoded as an encoded image, so this size check does not apply.
                if (!m_WIAUsed)
                {
                    EnsurePixelDataInFile();
                }

                try
                {
                    // Pixel rows begin at file offset zero, so the base of a view over the whole
                    // file is scan0 itself.
                    m_Scan0Ptr = m_MemoryMap.MapViewEntireFile();
                }
                catch (Exception ex)
                {
                    throw new NorderixFileException(string.Format("Load norderix file failed. Path: \"{0}\"", m_FileFullname), ex);
                }

                CreateBitmapFromScan0();
                // Recording 0 makes ReleaseBitmap unmap the view instead of freeing it.
                m_BitmapLoadingMethod = 0;
            }
        }

        /// <summary>
        /// Loads the bitmap from file allocated in memory.
        /// Performance is better than use memory map view when file size is small.
        /// </summary>
        public void LoadBitmapUsingMemory()
        {
            lock (m_ObjectLock)
            {
                if (m_Bitmap != null)
                {
                    return;
                }

                if (m_ImageInformation == null)
                {
                    LoadImageInformation();
                }

                var file = new FileInfo(m_FileFullname);
                if (!file.Exists)
                {
                    throw new FileNotFoundException(m_FileFullname);
                }

                if (!m_WIAUsed)
                {
                    EnsurePixelDataInFile();
                }

                // Because of too large alloc memory, we need 2 recycle it at the end.
                try
                {
                    // The block holds the whole file, including the XML and the trailer, because
                    // the loop below copies every byte.
                    IntPtr allocSize = new IntPtr(file.Length);
                    m_Scan0Ptr = Marshal.AllocHGlobal(allocSize);
                    // Copying goes in 1024-byte chunks. A 2500-byte file is read as 1024, 1024 and
                    // 452 bytes, and the fourth read returns 0 and ends the loop.
                    var data = new byte[m_KiloBytes];

                    long address = 0;
                    using (var stream = new FileStream(m_FileFullname, FileMode.Open, FileAccess.Read))
                    {
                        while (true)
                        {
                            int read = stream.Read(data, 0, data.Length);
                            if (read == 0)
                            {
                                break;
                            }

                            // Each chunk is written at the running offset from the start of the
                            // block.
                            IntPtr ptr = new IntPtr(BitmapMemory.ToInt64() + address);
                            Marshal.Copy(data, 0, ptr, read);
                            address += read;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // On any failure the partly filled block is freed and the pointer cleared
                    // before the error is wrapped and rethrown.
                    if (m_Scan0Ptr != IntPtr.Zero)
                    {
                        Marshal.FreeHGlobal(m_Scan0Ptr);
                        m_Scan0Ptr = IntPtr.Zero;
                    }
                    throw new NorderixFileException(string.Format("Load norderix file failed. Path: \"{0}\"", m_FileFullname), ex);
                }
            }

            CreateBitmapFromScan0();
            // Recording 1 makes ReleaseBitmap and Dispose free the block with FreeHGlobal.
            m_BitmapLoadingMethod = 1;
        }

        /// <summary>
        /// Chooses one of three sources. The full bitmap is used when the raw size is small enough;
        /// the cached preview when either requested side is at most 1024; otherwise a fresh
        /// strip-by-strip rendering at the requested size.
        /// </summary>
        public Bitmap GetZoomedImage(Size size, out double zoomRatio)
        {
            lock (m_ObjectLock)
            {
                // Raw size is stride × height, computed in long. At most 35496000 bytes selects
                // the full bitmap.
                long allocMemoryBytes = (long)m_ImageInformation.Stride * m_ImageInformation.Height;
                if (allocMemoryBytes <= 35496000)
                {
                    if (this.m_Bitmap == null)
                    {
                        try
                        {
                            // This load does not raise m_OriginalRefCount, so a single later
                            // ReleaseBitmap frees it. A failure is only logged, and the code falls
                            // through to the preview paths.
                            this.DoLoadBitmap();
                        }
                        catch (Exception ex)
                        {
                            LoggerManager.Write(ex, LogPriority.Unknown, this);
                        }
                    }
                    if (this.m_Bitmap != null)
                    {
                        return Image.CreateThumbnail(size, out zoomRatio, this.m_Bitmap);
                    }
                }
                double previewZoomRatio;
                // The preview is used when either requested side is at most 1024, for example for
                // a request of 512×2000.
                if (size.Width <= ZoomedBitmapSize.Width || size.Height <= ZoomedBitmapSize.Height)
                {
                    if (this.m_ZoomedBitmap == null)
                    {
                        this.LoadZoomedBitmap();
                    }
                    Bitmap thumbnail = Image.CreateThumbnail(size, out previewZoomRatio, this.ZoomedBitmap);
                    // The reported ratio is relative to the original. If the preview was made at
                    // 0.128 and is scaled again by 0.5, the result is 0.064.
                    zoomRatio = previewZoomRatio * this.ZoomedBitmapZoomRatio;
                    return thumbnail;
                }
                // When both sides exceed 1024, the original is rendered directly at the requested
                // size rather than enlarging the preview.
                return GenerateZoomedImage(size, out zoomRatio);
            }
        }

        /// <returns>The returned image has default resolution.</returns>
        Bitmap GenerateZoomedImage(Size size, out double zoomRatio)
        {
            // The smaller ratio keeps the aspect ratio inside the box. Fitting 8000×6000 into
            // 1024×1024 gives rx 0.128 and ry about 0.171, so the ratio is 0.128 and the result is
            // 1024×768.
            double rx = size.Width / (double)m_ImageInformation.Width;
            double ry = size.Height / (double)m_ImageInformation.Height;
            zoomRatio = Math.Min(rx, ry);

            int width = (int)(m_ImageInformation.Width * zoomRatio);
            int height = (int)(m_ImageInformation.Height * zoomRatio);

            int splitCount = GetSplitCount(m_ImageInformation.Stride, m_ImageInformation.Height);
            return SplitUseMemoryMap(splitCount, width, height);
        }

        /// <summary>
        /// Requires both the description and the loaded bitmap. It runs at the end of
        /// CreateBitmapFromScan0.
        /// </summary>
        void AdjustBitmapDetail()
        {
            if (null == m_ImageInformation)
            {
                throw new InvalidOperationException("Please call LoadImageInformation before adjusting the detail of bitmap.");
            }
            if (null == m_Bitmap)
            {
                throw new InvalidOperationException("Please call LoadBitmap before adjusting the detail of bitmap.");
            }

            // Color 2 Gray
            if (m_ImageInformation.PixelFormat == PixelFormat.Format8bppIndexed)
            {
                ColorPalette palette = m_Bitmap.Palette;
                for (int i = 0; i < palette.Entries.Length; ++i)
                {
                    palette.Entries[i] = Color.FromArgb(i, i, i);
                }
            }
            // Black&White, the address of black is 0, white is 255.
            else if (m_ImageInformation.PixelFormat == PixelFormat.Format1bppIndexed)
            {
                // Palette returns a copy, so the edited palette is assigned back, with index 0
                // black and index 1 white.
                ColorPalette palette = m_Bitmap.Palette;
                palette.Entries[0] = Color.FromArgb(0, 0, 0);
                palette.Entries[1] = Color.FromArgb(255, 255, 255);
                m_Bitmap.Palette = palette;
            }

            // Set resolution
            m_Bitmap.SetResolution(m_ImageInformation.XResolution, m_ImageInformation.YResolution);
        }

        /// <summary>
        /// Builds the preview only once, with its ratio stored alongside it.
        /// </summary>
        void LoadZoomedBitmap()
        {
            if (null == m_ZoomedBitmap)
            {
                m_ZoomedBitmap = GenerateZoomedImage(ZoomedBitmapSize, out m_ZoomedBitmapZoomRatio);
            }
        }

        /// <summary>
        /// Splits the bitmap using memory map.
        /// </summary>
        /// <param name="splitCount">The split count.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <returns></returns>
        Bitmap SplitUseMemoryMap(int splitCount, int width, int height)
        {
            // The description is checked against the pixel data length before any view is mapped.
            // A stride or height that would reach into the XML is rejected.
            EnsurePixelDataInFile();

            // Both section sizes are rounded up so the strips cover every row. With 6000 source
            // rows, 768 target rows and 2 strips, each strip has 3000 and 384 rows.
            int scan0Section = (m_ImageInformation.Height + splitCount - 1) / splitCount;
            int heightSection = (height + splitCount - 1) / splitCount;
            int scan0Pos = 0;
            int heightPos = 0;

            // GDI+ cannot create a Graphics on an indexed-format bitmap, so indexed sources are
            // drawn into a 32 bpp ARGB target.
            Bitmap bitmap = new Bitmap(width, height,
                (m_ImageInformation.PixelFormat & PixelFormat.Indexed) != 0
                    ? PixelFormat.Format32bppArgb : m_ImageInformation.PixelFormat);

            try
            {
                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    for (int i = 0; i < splitCount; i++)
                    {
                        // The last strip takes the rows that remain, which may be fewer than a
                        // full section.
                        int scan0Height = Math.Min(m_ImageInformation.Height - scan0Pos, scan0Section);
                        int heightTemp = Math.Min(height - heightPos, heightSection);

                        uint prenextAddress = (uint)(scan0Pos * m_ImageInformation.Stride);
                        uint region = (uint)(scan0Height * m_ImageInformation.Stride);

                        // The view start is rounded down to a multiple of
                        // MemoryMap.AllocationGranularity, and the length grows by the same
                        // amount. With a granularity of 65536, offset 72,000,000 gives a view
                        // starting at 71,958,528, and the strip begins 41,472 bytes into it.
                        uint offsetInPage = prenextAddress % MemoryMap.AllocationGranularity;
                        prenextAddress -= offsetInPage;
                        region += offsetInPage;

                        var viewAddress = m_MemoryMap.MapViewPartOfFile(prenextAddress, region);
                        IntPtr stripAddress = new IntPtr(viewAddress.ToInt64() + offsetInPage);

                        // The strip bitmap reads straight from the mapped view, so it must be
                        // drawn before that view is unmapped below.
                        var bitmapTemp = new Bitmap(
                            m_ImageInformation.Width,
                            scan0Height,
                            m_ImageInformation.Stride,
                            m_ImageInformation.PixelFormat,
                            stripAddress);
                        // The strip carries no palette, so 8 bpp gets the same grey ramp as the full bitmap.
                        if (m_ImageInformation.PixelFormat == PixelFormat.Format8bppIndexed)
                        {
                            ColorPalette palette = bitmapTemp.Palette;
                            for (int p = 0; p < palette.Entries.Length; ++p)
                            {
                                palette.Entries[p] = Color.FromArgb(p, p, p);
                            }
                            bitmapTemp.Palette = palette;
                        }

                        var dstRect = new Rectangle(0, heightPos, width, heightTemp);
                        // DrawImage scales the strip into its band of the target, so the image
                        // shrinks strip by strip.
                        graphics.DrawImage(bitmapTemp, dstRect);

                        // Each view is unmapped before the next is mapped, so only one strip's
                        // address range is in use at a time.
                        m_MemoryMap.UnmapView(viewAddress);

                        scan0Pos += scan0Height;
                        heightPos += heightTemp;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogPriority.Unknown, this);
                // On failure, for example when the address space is too small for one view, the
                // whole image is redrawn with twice as many strips, each half as large, until there
                // are as many strips as rows.
                if (splitCount >= m_ImageInformation.Height)
                {
                    throw;
                }
                return SplitUseMemoryMap(splitCount * 2, width, height);
            }

            return bitmap;
        }

        Bitmap SplitUseMemory(int splitCount, int width, int height)
        {
            int scan0Section = (int)(m_ImageInformation.Height * 1.0 / splitCount + 0.5);
            int heightSection = (int)(height * 1.0 / splitCount + 0.5);
            Bitmap bitmap = new Bitmap(width, height, m_ImageInformation.PixelFormat);
            try
            {
                int scan0Pos = 0;
                int heightPos = 0;
                int size = m_ImageInformation.Stride * scan0Section;
                var bytes = new byte[size];
                IntPtr ptr = Marshal.AllocHGlobal(size);
                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    using (var fileStream = File.OpenRead(m_FileFullname))
                    {
                        for (int i = 0; i < splitCount; i++)
                        {
                            int tempScan0Height = Math.Min(scan0Section, m_ImageInformation.Height - scan0Pos);
                            int readLength = tempScan0Height * m_ImageInformation.Stride;

                            fileStream.Read(bytes, 0, readLength);
                            Marshal.Copy(bytes, 0, ptr, readLength);

                            var bitmapTemp = new Bitmap(
                                m_ImageInformation.Width,
                                scan0Section,
                                m_ImageInformation.Stride,
                                m_ImageInformation.PixelFormat,
                                ptr);

                            int tempHeight = Math.Min(heightSection, m_ImageInformation.Height - heightPos);
                            var dstRect = new Rectangle(0, heightPos, width, tempHeight);
                            graphics.DrawImage(bitmapTemp, dstRect);

                            scan0Pos += tempScan0Height;
                            heightPos += tempHeight;
                            bitmapTemp.Dispose();
                        }
                    }
                }

                Marshal.FreeHGlobal(ptr);
            }
            catch (OutOfMemoryException)
            {
                return SplitUseMemory(splitCount * 2, width, height);
            }
            catch (Exception)
            {
            }

            GC.Collect();
            return bitmap;
        }

        /// <summary>
        /// Gets the split count of reading bitmap.
        /// </summary>
        /// <param name="stride">The stride.</param>
        /// <param name="height">The height.</param>
        /// <returns></returns>
        int GetSplitCount(int stride, int height)
        {
            // Example: stride 24000 and height 6000 give 144,000,000 bytes, about 137.3 MB,
            // rounded to 137. Then 137 / 50 = 2.74, which truncates to 2 strips. Anything that
            // rounds below 50 MB gets the minimum of one strip.
            long alloc = stride * height;
            // scan0 memory size in mega bytes. 
            decimal scan0MegaBytes = Math.Round(alloc / (decimal)m_MegaBytes);
            // Every part memory size
            const int partMemorySize = 50; // MB
            return Math.Max((int)(scan0MegaBytes / partMemorySize), 1);
        }

        void EnsurePixelDataInFile()
        {
            ImageInformation info = m_ImageInformation;
            // This is the fewest bytes a row can take, rounded up to whole bytes. For example,
            // 1000 pixels at 1 bpp need (1000 + 7) / 8 = 125.
            long rowBytes = ((long)info.Width * System.Drawing.Image.GetPixelFormatSize(info.PixelFormat) + 7) / 8;
            // The stride may pad rows but not shorten them, and all rows together must fit before
            // the XML block. Otherwise the file is rejected as invalid.
            if (info.Width <= 0 || info.Height <= 0 || info.Stride < rowBytes
                || (long)info.Stride * info.Height > m_PixelDataLength)
            {
                throw new NorderixFileException(
                    string.Format("Invalid norderix format. Path: \"{0}\"", m_FileFullname),
                    new InvalidDataException("The image description does not match the pixel data."));
            }
        }

        /// <summary>
        /// Creates the bitmap from scan0.
        /// </summary>
        void CreateBitmapFromScan0()
        {
            // WIA files go to GDI+ as an encoded image spanning the whole file length. A decode
            // error is only logged and leaves m_Bitmap null, so AdjustBitmapDetail then throws
            // InvalidOperationException.
            if (m_WIAUsed)
            {
                unsafe
                {
                    byte* pData = (byte*)BitmapMemory.ToPointer();
                    var fileInfo = new FileInfo(FileFullname);
                    try
                    {
                        var ms = new UnmanagedMemoryStream(pData, fileInfo.Length);

                        m_Bitmap = new Bitmap(ms);
                    }
                    catch (Exception ex)
                    {
                        LoggerManager.Default.WriteException(ex, LogPriority.Unknown, this);
                    }
                }
            }
            else
            {
                unsafe
                {
                    // Raw rows are wrapped without copying, so the memory behind BitmapMemory has
                    // to outlive this bitmap.
                    m_Bitmap = new Bitmap(
                        m_ImageInformation.Width,
                        m_ImageInformation.Height,
                        m_ImageInformation.Stride,
                        m_ImageInformation.PixelFormat,
                        BitmapMemory);
                }
            }

            AdjustBitmapDetail();
        }

        /// <summary>
        /// Set only by the two-argument constructor. False means the file holds raw pixel rows
        /// described by the XML.
        /// </summary>
        private bool m_WIAUsed = false;
    }
}
