/*
 * Keeps an ordered list of images with page settings and turns them into pages through a pluggable
 * layout controller. Image edits change only the list and raise DocumentChanged. Layout is rerun
 * by PerformLayout, or by a settings change that reports it affects layouts. InternalPerformLayout
 * hands the document to the controller in place, then rebuilds Pages from GetPageCount, reading
 * PageLayouts as one rectangle per slot on a page. Slots are filled in image order with each image
 * repeated Copies times in a row, so a page and slot index map back to an image by integer
 * division. Static events let the host supply and release bitmaps for image keys.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Inkjet.Diagnostics.Logging;
using Inkjet.Printing.Layout;

namespace Inkjet.Printing
{
    public class Document
    {
        #region classes

        public delegate void DocumentChangedHandler(Document doc);

        /// <summary>
        /// Signature of the static hook that turns an image key into a bitmap; RequestImageBitmap
        /// returns null when nobody subscribed or the handler throws.
        /// </summary>
        public delegate Bitmap RequestImageBitmapHandler(string image, RequestImageBitmapType type);

        public delegate bool ReleaseImageBitmapHandler(string image, RequestImageBitmapType type);

        /// <summary>
        /// Contains document's information for some special elements that image can be different with element in document definition. 
        /// </summary>
        public class ImageRenderInfo
        {
            private readonly string m_Image;
            /// <summary>
            /// Created once per image entry, so per-element data stays attached to the image when
            /// SetImage or SetImages keep an existing entry.
            /// </summary>
            private readonly ElementInfo m_ElementInfo = new ElementInfo();

            public ImageRenderInfo(string image)
            {
                m_Image = image;
            }

            public string Image
            {
                get
                {
                    return m_Image;
                }
            }

            public ElementInfo ElementInfo
            {
                get
                {
                    return m_ElementInfo;
                }
            }
        }

        #endregion

        #region events

        /// <summary>
        /// Raised by FireDocumentChanged after image edits, settings changes and PerformLayout,
        /// unless the stop flag is set.
        /// </summary>
        public event DocumentChangedHandler DocumentChanged;

        #endregion

        #region members

        private AbstractLayoutController m_LayoutController;
        /// <summary>
        /// When true FireDocumentChanged does nothing; AddImages sets it for its loop and clears it
        /// afterward.
        /// </summary>
        private bool m_bStopFireChangedEvent;
        /// <summary>
        /// Images in print order; AddImage rejects case-insensitive duplicates, and an image's list
        /// index times Copies gives the first slot it occupies.
        /// </summary>
        private readonly List<ImageRenderInfo> m_ImageRenderInfos = new List<ImageRenderInfo>();
        /// <summary>
        /// Rectangles for one page's slots; the count is the slots-per-page figure used by
        /// GetPageCount and GetImageRenderInfo.
        /// </summary>
        private readonly List<RectangleF> m_PageLayouts = new List<RectangleF>();
        /// <summary>
        /// Rebuilt only in InternalPerformLayout's finally block, one Page per page index.
        /// </summary>
        private readonly IList<Page> m_Pages = new List<Page>();
        private readonly DocumentSettings m_DocumentSettings = new DocumentSettings();
        private bool m_RebuildDocumentAutomatically = true;

        #endregion

        #region a static request image bitmap delegate

        /// <summary>
        /// Static, so one subscriber serves every Document; with several subscribers the returned
        /// bitmap is the last handler's result.
        /// </summary>
        public static event RequestImageBitmapHandler EventRequestImageBitmap;

        #endregion

        #region release image bitmap delegat

        public static event ReleaseImageBitmapHandler EventReleaseImageBitmap;

        #endregion

        #region constractors

        /// <summary>
        /// Subscribes to settings before the first layout so later settings changes reach the
        /// document. The first layout finds no images, leaves PageLayouts and Pages empty, and the
        /// change event fired here reaches no handler because none can be attached before the
        /// constructor returns. A null or empty path selects the automatic layout.
        /// </summary>
        public Document(string layoutFilePath)
        {
            m_DocumentSettings.DocumentSettingsChanged += m_DocumentSettings_DocumentSettingsChanged;
            m_LayoutController = new DefaultLayoutController(layoutFilePath);
            InternalPerformLayout();
            FireDocumentChanged();
        }

        #endregion

        #region properties
        /// <summary>
        /// Whether or not firing change event.
        /// This property is used for when loop add or remove image,
        /// we don't want to fire change event in every loop.
        /// So we can set stop firing change event to true,
        /// and after loop done, set it to false then call FireDocumentChanged().
        /// </summary>
        public bool StopFireChangedEvent
        {
            set
            {
                m_bStopFireChangedEvent = value;
            }
        }

        /// <summary>
        /// Returns the live list, so changes made through it alter page counts and slot mapping
        /// directly.
        /// </summary>
        public List<RectangleF> PageLayouts
        {
            get
            {
                return m_PageLayouts;
            }
        }

        public IList<Page> Pages
        {
            get { return m_Pages; }
        }

        public DocumentSettings DocumentSettings
        {
            get
            {
                return m_DocumentSettings;
            }
        }

        public bool RebuildDocumentAutomatically
        {
            get
            {
                return m_RebuildDocumentAutomatically;
            }
            set
            {
                m_RebuildDocumentAutomatically = value;
            }
        }

        public string Name { get; set; }

        public AbstractLayoutController LayoutController
        {
            get
            {
                return m_LayoutController;
            }
            // Replacing the controller does not rerun layout; PerformLayout applies it.
            set
            {
                m_LayoutController = value;
            }
        }

        #endregion

        #region private methods

        /// <summary>
        /// Settings changes that affect layouts rerun layout and rebuild Pages; all others only
        /// raise DocumentChanged.
        /// </summary>
        private void m_DocumentSettings_DocumentSettingsChanged(DocumentSettings documentSettings, bool affectLayouts)
        {
            if (affectLayouts)
            {
                InternalPerformLayout();
            }
            FireDocumentChanged();
        }

        private void FireDocumentChanged()
        {
            if (!m_bStopFireChangedEvent)
            {
                if (DocumentChanged != null)
                {
                    DocumentChanged(this);
                }
            }
        }

        /// <summary>
        /// Clears the slot list first, so any early exit leaves zero slots and therefore zero
        /// pages. It skips the controller when there are no images, Copies is zero, any print or
        /// paper dimension is zero, or the print size exceeds the paper in either direction. The
        /// finally block rebuilds Pages even when the controller throws, so Pages matches
        /// GetPageCount for the current slots.
        /// </summary>
        private void InternalPerformLayout()
        {
            try
            {
                m_PageLayouts.Clear();
                if (m_ImageRenderInfos.Count == 0 || m_DocumentSettings.Copies == 0)
                {
                    return;
                }
                if (m_DocumentSettings.PrintSize.Width == 0 || m_DocumentSettings.PrintSize.Height == 0 || m_DocumentSettings.PaperSize.Width == 0 || m_DocumentSettings.PaperSize.Height == 0)
                {
                    return;
                }
                if (m_DocumentSettings.PrintSize.Width > m_DocumentSettings.PaperSize.Width || m_DocumentSettings.PrintSize.Height > m_DocumentSettings.PaperSize.Height)
                {
                    return;
                }
                // A local is needed because this cannot be passed by ref; anything the controller
                // assigns back to it is discarded.
                var document = this;
                m_LayoutController.PerformLayout(ref document);
            }
            finally
            {
                int pageCount = GetPageCount();
                m_Pages.Clear();
                for (int i = 0; i < pageCount; i++)
                {
                    m_Pages.Add(new Page(i, this));
                }
            }
        }

        #endregion

        #region methods

        /// <summary>
        /// Public entry that reruns layout and rebuilds Pages, then notifies listeners once.
        /// </summary>
        public void PerformLayout()
        {
            InternalPerformLayout();
            FireDocumentChanged();
        }

        /// <summary>
        /// Matching ignores case, so an image differing only in case returns false and changes
        /// nothing. Only raises DocumentChanged; PageLayouts and Pages stay as they were until
        /// layout runs again.
        /// </summary>
        public bool AddImage(string image)
        {
            foreach (var imageRenderInfo in m_ImageRenderInfos)
            {
                if (imageRenderInfo.Image.Equals(image, StringComparison.InvariantCultureIgnoreCase))
                {
                    return false;
                }
            }
            m_ImageRenderInfos.Add(new ImageRenderInfo(image));
            FireDocumentChanged();
            return true;
        }

        /// <summary>
        /// Makes the given image the only one, reusing its existing entry and ElementInfo when
        /// present. Returns false only when it is already the sole image: [a.jpg] with
        /// SetImage("A.JPG") returns false, while [a.jpg, b.jpg] with SetImage("b.jpg") leaves
        /// [b.jpg] and returns true.
        /// </summary>
        public bool SetImage(string image)
        {
            ImageRenderInfo foundInfo = null;
            foreach (var imageRenderInfo in m_ImageRenderInfos)
            {
                if (imageRenderInfo.Image.Equals(image, StringComparison.InvariantCultureIgnoreCase))
                {
                    foundInfo = imageRenderInfo;
                }
            }
            if(foundInfo != null && m_ImageRenderInfos.Count == 1)
            {
                return false;
            }
            if (foundInfo != null)
            {
                m_ImageRenderInfos.Clear();
                m_ImageRenderInfos.Add(foundInfo);
            }
            else
            {
                m_ImageRenderInfos.Clear();
                m_ImageRenderInfos.Add(new ImageRenderInfo(image));
            }
            
            FireDocumentChanged();
            return true;
        }

        /// <summary>
        /// Replaces the list with images in the given order, reusing entries whose names match
        /// case-insensitively. keepInfos is keyed by the caller's spelling, so the rebuild loop
        /// finds the reused entry under that exact string. The no-change test compares counts only,
        /// so the same set in another order also returns false; current [a, b] with new [a, c]
        /// keeps one entry, fails the test and rebuilds to [a, c].
        /// </summary>
        public bool SetImages(IList<string> images)
        {
            var keepInfos = new Dictionary<string, ImageRenderInfo>();
            foreach (string image in images)
            {
                foreach (var imageRenderInfo in m_ImageRenderInfos)
                {
                    if (imageRenderInfo.Image.Equals(image, StringComparison.InvariantCultureIgnoreCase))
                    {
                        keepInfos[image] = imageRenderInfo;
                    }
                }
            }
            if (keepInfos.Count == m_ImageRenderInfos.Count && keepInfos.Count == images.Count)
            {
                return false;
            }
            m_ImageRenderInfos.Clear();
            foreach (string image in images)
            {
                if (keepInfos.ContainsKey(image))
                {
                    m_ImageRenderInfos.Add(keepInfos[image]);
                }
                else
                {
                    m_ImageRenderInfos.Add(new ImageRenderInfo(image));
                }
            }
            FireDocumentChanged();
            return true;
        }
        
        /// <summary>
        /// Suppresses events while adding so a batch raises DocumentChanged at most once, and only
        /// when at least one image was new. The flag is set back to false afterward even if a
        /// caller had set StopFireChangedEvent to true before.
        /// </summary>
        public bool AddImages(IList<string> images)
        {
            m_bStopFireChangedEvent = true;
            bool ret = false;
            foreach (string image in images)
            {
                if (AddImage(image))
                {
                    ret = true;
                }
            }
            m_bStopFireChangedEvent = false;
            if (ret)
            {
                FireDocumentChanged();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Removes the first case-insensitive match; returning right after Remove keeps the foreach
        /// from advancing over the list it just changed, which would throw.
        /// </summary>
        public bool RemoveImage(string image)
        {
            foreach (var imageRenderInfo in m_ImageRenderInfos)
            {
                if (imageRenderInfo.Image.Equals(image, StringComparison.InvariantCultureIgnoreCase))
                {
                    m_ImageRenderInfos.Remove(imageRenderInfo);
                    FireDocumentChanged();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns false and raises nothing when the list is already empty.
        /// </summary>
        public bool RemoveAllImages()
        {
            if (m_ImageRenderInfos.Count > 0)
            {
                m_ImageRenderInfos.Clear();
                FireDocumentChanged();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Pages needed for every copy of every image: the ceiling of images times Copies over
        /// slots per page. For 3 images, 2 copies and 4 slots, 6 / 4 = 1.5 rounds up to 2 pages;
        /// with no slots the result is 0.
        /// </summary>
        public int GetPageCount()
        {
            if (m_PageLayouts.Count > 0)
            {
                // Casting to double before dividing keeps the fraction so Ceiling can round a
                // partial page up.
                return (int)Math.Ceiling((double)m_ImageRenderInfos.Count * m_DocumentSettings.Copies / m_PageLayouts.Count);
            }
            return 0;
        }

        /// <summary>
        /// Numbers slots across pages and divides by Copies, so copies of one image fill
        /// consecutive slots. With 4 slots and 2 copies, page 1 slot 1 is slot 5 and 5 / 2 = 2, the
        /// third image; page 1 slot 3 is slot 7 and 7 / 2 = 3, past 3 images, so the last page's
        /// spare slots give null. Out-of-range indices or zero Copies also give null.
        /// </summary>
        private ImageRenderInfo GetImageRenderInfo(int pageIndex, int elementIndex)
        {
            if (pageIndex >= GetPageCount() || pageIndex < 0)
            {
                return null;
            }
            if (elementIndex >= m_PageLayouts.Count || elementIndex < 0)
            {
                return null;
            }
            if (m_DocumentSettings.Copies != 0)
            {
                int index = (pageIndex * m_PageLayouts.Count + elementIndex) / m_DocumentSettings.Copies;
                if (index < m_ImageRenderInfos.Count && index >= 0)
                {
                    return m_ImageRenderInfos[index];
                }
            }
            return null;
        }

        /// <summary>
        /// Null for a spare slot or invalid indices, as GetImageRenderInfo reports.
        /// </summary>
        public ElementInfo GetElementInfo(int pageIndex, int elementIndex)
        {
            ImageRenderInfo info;
            if ((info = GetImageRenderInfo(pageIndex, elementIndex)) != null)
            {
                return info.ElementInfo;
            }
            return null;
        }

        public string GetElementImage(int pageIndex, int elementIndex)
        {
            ImageRenderInfo info;
            if ((info = GetImageRenderInfo(pageIndex,elementIndex)) != null)
            {
                return info.Image;
            }
            return null;
        }

        /// <summary>
        /// Empty or null keys return null without asking handlers; a handler exception is logged
        /// and also yields null, so callers never see it.
        /// </summary>
        public static Bitmap RequestImageBitmap(string image, RequestImageBitmapType type)
        {
            if (string.IsNullOrEmpty(image))
            {
                return null;
            }
            try
            {
                if (EventRequestImageBitmap != null)
                {
                    return EventRequestImageBitmap(image,type);
                }
            }
            catch (Exception exp)
            {
                LoggerManager.Write(exp, 3, typeof(Document));
            }
            return null;
        }

        /// <summary>
        /// Mirrors RequestImageBitmap: false for an empty key, no subscriber or a handler
        /// exception.
        /// </summary>
        public static bool ReleaseImageBitmap(string image, RequestImageBitmapType type)
        {
            if (string.IsNullOrEmpty(image))
            {
                return false;
            }
            try
            {
                if (EventReleaseImageBitmap != null)
                {
                    return EventReleaseImageBitmap(image, type);
                }
            }
            catch (Exception exp)
            {
                LoggerManager.Write(exp, 3, typeof(Document));
            }
            return false;
        }

        #endregion
    }
}
