/*
 * Image keeps a lazily loaded, cached GDI+ bitmap for a media element, tracks whether it has been
 * edited, and builds thumbnails from it. The Bitmap getter raises BitmapRequesting, drops a cached
 * bitmap that throws when touched, and reloads it through GetOriginBitmap, which asks the element
 * source. The setter raises BitmapChanging, recomputes PhysicalDimension and a 128x128 thumbnail,
 * and marks the image edited when it replaces an existing bitmap. CreateThumbnail scales with the
 * aspect ratio kept and falls back to the band-by-band Split when GDI+ runs out of memory. The
 * Release methods dispose the cache, so the next Bitmap read reloads it.
 */
using System;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Drawing;
using Inkjet.Diagnostics.Logging;


namespace Inkjet.Core.Media
{
    /// <summary>
    /// Represents an image that is inherited from the MediaElement.
    /// </summary>
    public class Image : CompositeMediaElement
    {
        /// <summary>
        /// Backing delegates for the two events. Subscribers are added and removed under a lock on
        /// this instance, and each raiser copies the field into a local first, so a concurrent
        /// unsubscribe cannot null it between the check and the call.
        /// </summary>
        private event EventHandler m_BitmapRequesting;
        private event EventHandler m_BitmapChanging;

        /// <summary>
        /// Adds a delegate event.
        /// </summary>
        /// <value>Value returned by the event.</value>
        public event EventHandler BitmapRequesting
        {
            add
            {
                lock (this)
                {
                    // Delegate.Combine returns a new delegate rather than changing the old one, so
                    // a copy already taken by a raiser keeps its own invocation list.
                    this.m_BitmapRequesting = (EventHandler)Delegate.Combine(this.m_BitmapRequesting, value);
                }
            }
            remove
            {
                lock (this)
                {
                    this.m_BitmapRequesting = (EventHandler)Delegate.Remove(this.m_BitmapRequesting, value);
                }
            }
        }

        /// <summary>
        /// Adds a delegate event.
        /// </summary>
        /// <value>Value returned by the event.</value>
        public event EventHandler BitmapChanging
        {
            add
            {
                lock (this)
                {
                    this.m_BitmapChanging = (EventHandler)Delegate.Combine(this.m_BitmapChanging, value);
                }
            }
            remove
            {
                lock (this)
                {
                    this.m_BitmapChanging = (EventHandler)Delegate.Remove(this.m_BitmapChanging, value);
                }
            }
        }

        /// <summary>
        /// Value listing whether or not the image has been edited.
        /// </summary>
        private volatile bool m_IsEdited;
        /// <summary>
        /// A plain flag with no side effects, unlike IsEdited, whose setter can raise
        /// BitmapChanging.
        /// </summary>
        private bool m_IsModified;
        /// <summary>
        /// Starts as a fresh ImageInfo, so the getter only returns null after null has been
        /// assigned.
        /// </summary>
        private ImageInfo m_SaveImageInfo = new ImageInfo();
        /// <summary>
        /// <para>
        /// Listing whether or not the picture has been sent.
        /// </para>
        /// </summary>
        private bool m_Sent;
        /// <summary>
        /// <para>
        /// Memory caching for this <see cref="System.Drawing.Bitmap"/> of the <see cref="Image"/>.
        /// </para>
        /// </summary>
        private Bitmap m_Bitmap;

        public Image(string name, string path)
            : base(path)
        {
            this.Name = name;
        }

        public Image(string name, string path, Bitmap thumbnail)
            : base(path, thumbnail)
        {
            this.Name = name;
        }

        public Image(string name, string path, Bitmap thumbnail, IElementSource source)
            : base(path, thumbnail, source)
        {

            this.Name = name;
        }

        public Image(string path, string name, System.Drawing.Bitmap source, bool is3DImage)
            : base(path)
        {
            this.Bitmap = source;
            this.Name = name;
        }


        /// <summary>
        /// Dimensions to send to the printer.
        /// Land scape: Width > Height, Portrait: Height > Width.
        /// </summary>
        /// <value>A <see cref="Size"/> that represents the dimensions.</value>
        public Size Size
        {
            get
            {
                return new Size(this.Width, this.Height);
            }
        }

        public SizeF PhysicalDimension { get; set; }

        /// <summary>
        /// Date taken.
        /// </summary>
        public DateTime DateTaken { get; set; }

        public ImageFormat ImageFormat { get; set; }

        public bool IsDocument { get; set; }

        public ColorType ColorType { get; set; }

        /// <summary>
        /// Element modified or not.
        /// </summary>
        public bool IsEdited
        {
            get
            {
                return this.m_IsEdited;
            }
            set
            {
                // The setter only acts on a real change. BitmapChanging is raised only on a
                // false-to-true change; clearing the flag raises nothing.
                bool _IsEdited = this.m_IsEdited;
                if (!_IsEdited.Equals(value))
                {
                    this.m_IsEdited = value;
                    if (this.m_IsEdited)
                    {
                        EventHandler eventHandler = this.m_BitmapChanging;
                        if (eventHandler != null)
                        {
                            eventHandler(this, EventArgs.Empty);
                            return;
                        }
                    }
                }
            }
        }

        public bool IsModified
        {
            get
            {
                return this.m_IsModified;
            }
            set
            {
                this.m_IsModified = value;
            }
        }

        public double ImageRatio { get; set; }

        public ImageInfo SaveImageInfo
        {
            get
            {
                return this.m_SaveImageInfo;
            }
            set
            {
                ImageInfo imageInfo = this.m_SaveImageInfo;
                ImageInfo _ImageInfo = value;
                if (imageInfo == _ImageInfo)
                {
                    return;
                }
                this.m_SaveImageInfo = value;
            }
        }

        public override bool Available
        {
            get
            {
                // A cached bitmap counts only if both sides are positive. If reading its size
                // throws, as a disposed GDI+ bitmap does, the cache is dropped. The base class's
                // answer is used when there is no usable cached bitmap.
                bool _Available = false;

                if (this.m_Bitmap != null)
                {
                    try
                    {
                        _Available = this.m_Bitmap.Width > 0 && this.m_Bitmap.Height > 0;
                    }
                    catch (Exception)
                    {
                        this.m_Bitmap = null;
                        _Available = false;
                    }
                }
                return _Available || base.Available;
            }
            set
            {
                base.Available = value;
            }
        }

        /// <summary>
        /// <para>
        /// <see cref="System.Drawing.Bitmap"/> of the <see cref="Image"/>.
        /// </para>
        /// <para>
        /// Before accsessed, the typle control is called.
        /// </para>
        /// <para>
        /// When Set, the typle control is set to changed.
        /// </para>
        /// </summary>
        public Bitmap Bitmap
        {
            get
            {
                // Raised on every read, even when a bitmap is already cached, and before the cache
                // is checked.
                EventHandler eventHandler = this.m_BitmapRequesting;
                if (eventHandler != null)
                {
                    eventHandler(this, EventArgs.Empty);
                }

                if (m_Bitmap != null)
                {
                    try
                    {
                        // The value is discarded. Touching PhysicalDimension probes whether the
                        // cached bitmap was disposed elsewhere; if it throws, the cache is cleared
                        // so that the next step reloads it.
                        System.Drawing.SizeF size = this.m_Bitmap.PhysicalDimension;
                    }
                    catch (Exception _ex)
                    {
                        this.m_Bitmap = null;
                    }
                }

                if (m_Bitmap == null)
                {
                    // Reloads through the virtual GetOriginBitmap and caches the result until it
                    // is replaced or released. The result may be null if the source returns null.
                    m_Bitmap = GetOriginBitmap();
                }

                return m_Bitmap;
                
            }
            set
            {
                Bitmap objBitmap = this.m_Bitmap;
                Bitmap objValue = value;
                // Assigning the same reference does nothing and raises no events.
                if (objBitmap == objValue)
                {
                    return;
                }
                Bitmap _objBitmap = objBitmap;
                if (objValue != null)
                {
                    // Replacing a non-null bitmap sets IsEdited, which raises BitmapChanging on
                    // its own the first time. On such a set, subscribers can get BitmapChanging
                    // twice, and both calls happen before m_Bitmap changes, so handlers still see
                    // the old bitmap. Assigning null raises nothing and only clears the cache.
                    if (_objBitmap != null)
                    {
                        this.IsEdited = true;
                    }
                    EventHandler eventHandler = this.m_BitmapChanging;
                    if (eventHandler != null)
                    {
                        eventHandler(this, EventArgs.Empty);
                    }
                }
                this.m_Bitmap = value;
                if (value != null)
                {
                    PhysicalDimension = m_Bitmap.PhysicalDimension;
                    // CreateThumbnail reads this.Bitmap, which raises BitmapRequesting and returns
                    // the bitmap just stored.
                    Thumbnail = CreateThumbnail(new System.Drawing.Size(128, 128));
                }
            }
        }

        private Bitmap CreateThumbnail(Size size)
        {
            double zoomRatio = 0;
            return this.CreateThumbnail(size, out zoomRatio);

        }

        public virtual Bitmap GetOriginBitmap()
        {
            // The element source decides how the bitmap is produced. PTPImageSource, for one,
            // first transfers the item from the device to a temp file.
            return this.ElementSource.GetBitmap(this);
        }

        public override void Visit(MediaVisitor visitor)
        {
            visitor.Visit(this);
        }


        /// <summary>
        /// <para>
        /// Create thumbnail from the specified size.
        /// </para>
        /// </summary>
        /// <param name="size"></param>
        /// <param name="zoomRatio"></param>
        /// <returns></returns>
        public override Bitmap CreateThumbnail(Size size, out double zoomRatio)
        {
            // Goes through the Bitmap property, so a released bitmap is reloaded before scaling.
            return CreateThumbnail(size, out zoomRatio, this.Bitmap);
        }

        /// <summary>
        /// <para>
        /// Create thumbnail from the specified size.
        /// </para>
        /// </summary>
        /// <param name="size"></param>
        /// <param name="zoomRatio"></param>
        /// <param name="fullSizeBitmap"></param>
        /// <returns></returns>
        public static Bitmap CreateThumbnail(Size size, out double zoomRatio, Bitmap fullSizeBitmap)
        {
            // fullSizeBitmap must not be null. For a 4000x3000 source and a 128x128 box, the fit
            // step gives 128x96 and zoomRatio = 128 / 4000 = 0.032.
            zoomRatio = 1.0;

            SizeF thumbSize = (SizeF)size;
            float inHeight = thumbSize.Height;
            float inWidth = thumbSize.Width;

            CalcualateThumbnailDimensions(fullSizeBitmap.Width, fullSizeBitmap.Height, ref inWidth, ref inHeight);

            zoomRatio = inWidth/ (double)fullSizeBitmap.Width;

            // A non-indexed thumbnail keeps the source's pixel format.
            PixelFormat format = fullSizeBitmap.PixelFormat;

            Bitmap thumbnailBitmap;
            // GDI+ cannot create a Graphics on an indexed-format image, so indexed sources are scaled
            // by the Bitmap(Image, int, int) constructor instead.
            if ((fullSizeBitmap.PixelFormat & PixelFormat.Indexed) != 0)
            {
                thumbnailBitmap = new Bitmap(fullSizeBitmap, (int)inWidth, (int)inHeight);
            }
            else
            {
                thumbnailBitmap = new Bitmap((int)inWidth, (int)inHeight, format);
                try
                {
                    Graphics thumbnailGraph = Graphics.FromImage(thumbnailBitmap);
                    thumbnailGraph.DrawImage(fullSizeBitmap, 0, 0, (int)inWidth, (int)inHeight);
                    thumbnailGraph.Dispose();
                }
                catch (System.OutOfMemoryException oe)
                {
                    // GDI+ can report huge images as OutOfMemoryException. The fallback draws the
                    // same target size from the source in 8 horizontal bands.
                    return Split(fullSizeBitmap, 8,(int)inWidth, (int)inHeight);
                }
            }
            return thumbnailBitmap;
        }

        /// <summary>
        /// Rescales by copying the source one horizontal band at a time into a reusable band
        /// bitmap, then drawing each band scaled into the matching strip of the target. This avoids
        /// drawing the whole source in one call. The caller owns the returned target bitmap.
        /// </summary>
        private static Bitmap Split(Bitmap image, int nSplitCount,int width,int height)
        {
            PixelFormat pixelFormat = image.PixelFormat;

            #region 分行裁切源图 绘制至目标图 Start

            // Band heights are rounded to the nearest row. Example: a 2999-row source with 8 bands
            // gives (int)(374.875 + 0.5) = 375 rows, and a 96-row target gives 12 rows per strip.
            int sourceHeight = (int)(image.Height * 1d / nSplitCount + 0.5);
            int targetHeight = (int)(height * 1d / nSplitCount + 0.5);

            Bitmap targetBitmap = new Bitmap(width, height, pixelFormat);
            Graphics targetBitmapGraphics = Graphics.FromImage(targetBitmap);

            byte[] bitmapdata = null; 
            {
                // The buffer is sized for one full band of source pixels and is reused for every
                // band.
                int byteLength = image.Width * sourceHeight * ComponentsPerPixel(image.PixelFormat);
                bitmapdata = new byte[byteLength];

                int y1 = 0;
                int y2 = 0;

                Bitmap bitmap = new Bitmap(image.Width, sourceHeight, pixelFormat);
                try
                {
                    for (int i = 0; i < nSplitCount; i++)
                    {
                        // The last band is clamped to the rows that remain. With the 2999-row
                        // example, seven bands use 2625 rows and the eighth takes Math.Min(375,
                        // 374) = 374.
                        int sourceImageHeight = Math.Min(sourceHeight, image.Height - y1);
                        Rectangle rectangle = new Rectangle(0, i * sourceHeight, image.Width, sourceImageHeight);
                        // The band is locked in the source's own format, so the bytes copy
                        // straight into a band bitmap of the same format. It is unlocked on both
                        // the success path and the failure path.
                        BitmapData imageData = image.LockBits(rectangle, ImageLockMode.ReadWrite, pixelFormat);
                        try
                        {
                            IntPtr scan0 = imageData.Scan0;
                            Marshal.Copy(scan0, bitmapdata, 0, image.Width * sourceImageHeight * ComponentsPerPixel(pixelFormat));
                            image.UnlockBits(imageData);
                        }
                        catch (System.Exception _e1)
                        {
                            image.UnlockBits(imageData);
                            throw;
                        }

                        Rectangle rect = new Rectangle(0, 0, image.Width, sourceHeight);
                        BitmapData data = bitmap.LockBits(rect, ImageLockMode.ReadWrite, bitmap.PixelFormat);
                        try
                        {                            
                            IntPtr Scan0 = data.Scan0;
                            Marshal.Copy(bitmapdata, 0, Scan0, byteLength);
                            bitmap.UnlockBits(data);
                        }
                        catch (System.Exception _e2)
                        {
                            image.UnlockBits(imageData);
                            throw;
                        }

                        int targetImageHeight = Math.Min(targetHeight, image.Height - y2);

                        // Strip i is placed at i * targetHeight, and the whole band bitmap is
                        // drawn scaled into that rectangle.
                        Rectangle rectDest = new Rectangle(0, i * targetHeight, width, targetImageHeight);
                        targetBitmapGraphics.DrawImage(bitmap, rectDest);

                        y1 += sourceImageHeight;
                        y2 += targetImageHeight;
                    }
                }
                catch (System.OutOfMemoryException _omr)
                {
                    bitmap.Dispose();
                    // Retries with sourceHeight * 2 bands. For a 3000-row source, 375-row bands
                    // become a 750-band pass of 4-row bands.
                    return Split(image, sourceHeight * 2, width, height);
                }
                catch (System.Exception _ex)
                {

                }
                finally
                {
                    // Disposes the band bitmap and the target's Graphics, but not the target,
                    // which is returned. GC.Collect reclaims the large temporaries right away.
                    if (bitmap != null)
                        bitmap.Dispose();

                    #region gdi Dispose
                    if (targetBitmapGraphics != null) targetBitmapGraphics.Dispose();
                    if (bitmapdata != null) bitmapdata = null;
                    #endregion;

                    GC.Collect();
                }
            }

            #endregion

            return targetBitmap;
        }

        private static int ComponentsPerPixel(PixelFormat pixelformat)
        {
            // Bytes per pixel for the listed formats; every other format is counted as 3.
            switch (pixelformat)
            {
                case PixelFormat.Format32bppRgb:
                case PixelFormat.Format32bppArgb:
                    return 4;
                case PixelFormat.Format16bppArgb1555:
                    return 2;
                case PixelFormat.Format1bppIndexed:
                case PixelFormat.Format16bppGrayScale:
                case PixelFormat.Format8bppIndexed:
                    return 1;
                default:
                    return 3;
            }
        }

        /// <summary>
        /// <para>
        /// _PRIVATE_
        /// </para>
        /// </summary>
        /// <param name="originalWidth"></param>
        /// <param name="originalHeight"></param>
        /// <param name="thumbnailWidth"></param>
        /// <param name="thumbnailHeight"></param>
        private static void CalcualateThumbnailDimensions(int originalWidth, int originalHeight, ref float thumbnailWidth, ref float thumbnailHeight)
        {
            // Fits the source into the requested box keeping its aspect ratio. The longer source
            // side keeps the box size and the other side is scaled; a square source takes the else
            // branch. Example: 3000x4000 into 128x128 gives a width of 3000 * 128 / 4000 = 96.
            if (originalHeight > originalWidth)
            {
                thumbnailWidth = originalWidth * thumbnailHeight / originalHeight;
            }
            else
            {
                thumbnailHeight = originalHeight * thumbnailWidth / originalWidth;
            }

            // Each side is at least 1 pixel. For example, a 10000x20 strip into 128 would give a
            // height of 0.256, which is raised to 1.
            thumbnailWidth = thumbnailWidth <= 1.0f ? 1f : thumbnailWidth;
            thumbnailHeight = thumbnailHeight <= 1.0f ? 1f : thumbnailHeight;
        }

        /// <summary>
        /// File name without path.
        /// </summary>
        public string DisplayName
        {
            get
            {
                return System.IO.Path.GetFileName(Path);
            }
        }

        /// <summary>
        /// Indicates whether or not the picture has been sent.
        /// </summary>
        public bool Sent
        {
            get
            {
                return this.m_Sent;
            }
            set
            {
                // PropertyChanged is raised only when the value actually changes.
                if (value == this.m_Sent)
                {
                    return;
                }
                this.m_Sent = value;
                RaisePropertyChanged("Sent");
            }
        }

        /// <summary>
        /// Another name for IsEdited. Setting it raises BitmapChanging under the same rules.
        /// </summary>
        public bool HasEdited
        {
            get
            {
                return IsEdited;
            }
            set
            {
                IsEdited = value;
            }
        }

        /// <summary>
        /// Gets the edited image.
        /// </summary>
        /// <returns></returns>
        public Bitmap GetEditedBitmap()
        {
            // Each read of this.Bitmap raises BitmapRequesting and may reload. Ownership depends
            // on the path taken. An unedited image returns a clone the caller owns. An edited
            // image with children returns a new composite from BitmapElementRenderer. An edited
            // image without children returns the cached bitmap itself, and disposing it ends the
            // cache.
            if (this.Bitmap == null)
            {
                Logger.Log("GetEditedBitmap--->>1");
                return null;
            }
            if (!IsEdited)
            {
                Logger.Log("GetEditedBitmap--->>2");
                return (Bitmap)this.Bitmap.Clone();
            }
            if (this.Children != null && this.Children.Count > 0)
            {
                BitmapElementRenderer elementRender = new BitmapElementRenderer();
                Logger.Log("GetEditedBitmap--->>3");
                return elementRender.Render(this);
            }
            Logger.Log("GetEditedBitmap--->>4");
            return this.Bitmap;
        }

        /// <summary>
        /// Returns exactly what GetEditedBitmap returns, including the rendered composite when the
        /// image is edited.
        /// </summary>
        public Bitmap GetOriginalBitmap()
        {
            return GetEditedBitmap();
        }

        /// <summary>
        /// Gets the memory of the image.
        /// </summary>
        /// <returns></returns>
        public Bitmap GetBitmap()
        {
            return this.Bitmap;
        }

        /// <summary>
        /// Get thumbnail.
        /// </summary>
        /// <returns></returns>
        public Bitmap GetThumbnail()
        {
            // The thumbnail is built on first request from the current Bitmap, at 128x128 with the
            // aspect ratio kept.
            if (this.Thumbnail == null)
            {
                this.Thumbnail = CreateThumbnail(new Size(128, 128));
            }
            return this.Thumbnail;
        }

        /// <summary>
        /// file name with path.
        /// </summary>
        public string FullName
        {
            get
            {
                return Path;
            }
        }

        /// <summary>
        /// Gets the image encoder for the specified mime type.
        /// </summary>
        /// <param name="mineType">The mime type of image file format that need encoded to.</param>
        /// <returns></returns>
        public static ImageCodecInfo GetEncoderInfo(string mineType)
        {
            int i;
            ImageCodecInfo[] encoders = ImageCodecInfo.GetImageEncoders();
            // Linear search for an exact, case-sensitive MIME string such as "image/jpeg". Returns
            // null when no installed encoder matches.
            for (i = 0; i < encoders.Length; i++)
            {
                if (encoders[i].MimeType == mineType)
                    return encoders[i];
            }
            return null;
        }
     

        /// <summary>
        /// Releases original bitmap to minimize memory usage.
        /// </summary>
        public virtual void ReleaseOriginalBitmap()
        {
            if (this.m_Bitmap != null)
            {
                // Only an unedited bitmap is released, because reloading through GetOriginBitmap
                // gives back the source's original, not the edits. The collect, wait and collect
                // sequence also runs finalizers, so GDI+ memory is freed now.
                if (!IsEdited)
                {
                    this.m_Bitmap.Dispose();
                    this.m_Bitmap = null;

                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                    GC.Collect();
                }
            }
        }

        /// <summary>
        /// Releases edited bitmap to minimize memory usage.
        /// </summary>
        public virtual void ReleaseEditedBitmap()
        {
            if (m_Bitmap == null)
            {
                return;
            }
            // Disposes the bitmap whatever the edit state and leaves IsEdited unchanged. The next
            // Bitmap read reloads the original through GetOriginBitmap even though IsEdited stays
            // true.
            m_Bitmap.Dispose();
            this.m_Bitmap = null;

            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
        }

    }
}
