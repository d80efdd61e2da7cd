namespace Inkjet.Core.Media
{
    using System.Collections.Generic;
    using System.Drawing;
    using Inkjet.Core.Media.Imaging;
    using Inkjet.Diagnostics.Logging;
    using Inkjet.Scanning;
    using System.IO;
    using System;
    using System.Globalization;

    /// <summary>
    /// The constructor is private, so the shared Dummy is the only instance; its norderix cache is
    /// shared by every element.
    /// </summary>
    internal class ImageSource : IElementSource
    {
        /// <summary>
        /// Define a private empty ctor so do not inherit it and new instance of all
        /// kinds of ImageSource from the outer.
        /// </summary>
        private ImageSource()
        {
        }

        #region Instance fields
        /// <summary>
        /// The NorderixImageFile dictionary that be created for norderix file.
        /// </summary>
        private Dictionary<MediaElement, NorderixImageFile> m_NorderixImageFiles = new Dictionary<MediaElement, NorderixImageFile>();
        #endregion

        #region IElementSource Members
        /// <summary>
        /// Determines whether the given element's source has been transfered to local.
        /// </summary>
        /// <param name="element">The given element.</param>
        /// <returns>True, if the given element has been transfered to local; otherwise, false.</returns>
        public bool IsTransferNeeded(MediaElement element)
        {
            // Image files are read in place, so no transfer is ever reported as needed.
            return false;
        }

        /// <summary>
        /// Transfers the given element's source.
        /// </summary>
        /// <param name="element">The given element.</param>
        public void Transfer(MediaElement element)
        {
        }

        /// <summary>
        /// Begins to transfer the given element's source.
        /// </summary>
        /// <param name="element">The given element.</param>
        /// <param name="eventHandler">The transfer event handler.</param>
        public void BeginTransfer(MediaElement element, ITransferEventHandler eventHandler)
        {
            // Asynchronous transfer is not supported and always throws.
            throw new Exception("No need for Transfer.");
        }

        /// <summary>
        /// Cancels to transfer the given element's source.
        /// If the transferring has already been finished earlier than the canceling,
        /// the transferred file will not be deleted.
        /// </summary>
        /// <param name="element">The given element.</param>
        public void CancelTransfer(MediaElement element)
        {
        }

        /// <summary>
        /// Determines whether the specified element is available.
        /// </summary>
        /// <param name="element">The specified element.</param>
        /// <returns>True, if the given element is available;
        /// False, if otherwise.</returns>
        public bool Available(MediaElement element)
        {
            bool result = false;

            if (element != null)
            {
                // A null element is reported as unavailable instead of throwing.
                result = File.Exists(element.Path);
            }

            return result;
        }

        /// <summary>
        /// Gets the bitmap of the specified element.
        /// </summary>
        /// <param name="element">The given element.</param>
        /// <returns>The bitmap of the file with the specified path; or null, if encounter errors.</returns>
        public Bitmap GetBitmap(MediaElement element)
        {
            Bitmap bitmap = null;

            // Unlike Available, a null element throws here rather than returning null.
            if (File.Exists(element.Path))
            {
                try
                {
                    // The ".norderix" extension is matched case-insensitively.
                    if (!element.Path.EndsWith(".norderix", true, null))
                    {
                        // The source image is disposed after it is copied, so the returned bitmap
                        // does not depend on it.
                        using (System.Drawing.Image image = System.Drawing.Image.FromFile(element.Path))
                        {
                            try
                            {
                                bitmap = new Bitmap(image);
                            }
                            catch (Exception)
                            {
                                // On failure the copy is retried once after a forced collection; a
                                // second failure is caught and logged below.
                                GC.Collect();
                                GC.WaitForPendingFinalizers();
                                bitmap = new Bitmap(image);
                            }
                        }
                    }
                    else
                    {
                        NorderixImageFile file;
                        // One NorderixImageFile per element is cached until OnDispose releases it.
                        if (m_NorderixImageFiles.ContainsKey(element))
                        {
                            file = m_NorderixImageFiles[element];
                        }
                        else
                        {
                            file = new NorderixImageFile(element.Path, ScanJobManager.UsingWIA);
                            m_NorderixImageFiles[element] = file;
                        }

                        bitmap = file.LoadBitmap();
                    }
                }
                catch (Exception ex)
                {
                    // Errors are logged and null is returned.
                    LoggerManager.Write(ex.ToString(), (int)CoreLogCategory.Media, LogCategory.Error, this);
                }
            }

            return bitmap;
        }

        /// <summary>
        /// Called when the specified element is disposing.
        /// </summary>
        /// <param name="element">The element.</param>
        public void OnDispose(MediaElement element)
        {
            // Elements that never loaded a norderix file have nothing to release.
            if (!m_NorderixImageFiles.ContainsKey(element))
            {
                return;
            }

            NorderixImageFile file = m_NorderixImageFiles[element];
            
            if (file != null)
            {
                file.Dispose();
            }

            m_NorderixImageFiles.Remove(element);
        }
        #endregion

        /// <summary>
        /// The dummy instance of ImageSource.
        /// </summary>
        internal static readonly ImageSource Dummy = new ImageSource();
    }
}
