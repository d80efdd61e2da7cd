/*
 * Reads .norderix scan files as bitmaps through the shared Instance. It keeps a dictionary from
 * full path to an open NorderixImageFile. GetBitmap and GetZoomedBitmap check the extension, call
 * LoadNorderixFile to open the path on first use, and then read from the cached object, all under
 * a lock on the instance. OnDispose closes one path, while Dispose and the finalizer close every
 * cached file. ReleaseBitmap asks a cached file to drop its bitmap without closing it. The
 * transfer members do nothing, because files are read where they lie.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

using Inkjet.Diagnostics.Logging;
using Inkjet.DeviceSettings;
using Inkjet.Hardware;
using Inkjet.Printing;
using Inkjet.Scanning;

namespace Inkjet.Core.Media.Imaging
{
    /// <summary>
    /// Serves .norderix scan files as MediaElement bitmaps, keeping one open NorderixImageFile per path until
    /// OnDispose or Dispose releases it.
    /// </summary>
    public class TwainImageSource : IElementSource, IDisposable
    {
        #region Constructors

        public TwainImageSource()
        {
        }

        #endregion

        #region Fields

        private static readonly string m_NorderixFileExtension = ".norderix";

        /// <summary>
        /// Keys use the dictionary's default ordinal, case-sensitive comparer. The extension test
        /// is case-insensitive, but "a.norderix" and "A.NORDERIX" become separate entries.
        /// </summary>
        private Dictionary<string, NorderixImageFile> m_NorderixImageFiles = new Dictionary<string, NorderixImageFile>();
        #endregion

        #region Singleton

        /// <summary>
        /// Created during type initialisation and returned by every read of Instance.
        /// </summary>
        private static readonly TwainImageSource m_Instance = new TwainImageSource();
        public static TwainImageSource Instance
        {
            get { return m_Instance; }
        }

        #endregion

        #region IElementSource Members

        public Bitmap GetZoomedBitmap(MediaElement element, out double zoomRatio)
        {
            // Passes the element's path through, so the zoomed image comes from the same cache
            // entry that GetBitmap uses.
            return this.GetZoomedBitmap(element.Path, out zoomRatio);
        }

        /// <summary>
        /// Only paths ending in .norderix (case-insensitive) are accepted; any other extension throws
        /// NotSupportedException before anything is opened.
        /// </summary>
        protected Bitmap GetZoomedBitmap(string fullName, out double zoomRatio)
        {
            string extension = Path.GetExtension(fullName);
            if (String.Compare(extension, m_NorderixFileExtension, true) != 0)
            { throw new NotSupportedException("The file is not a valid norderix file."); }

            // LoadNorderixFile locks the same object again. Monitor locks are re-entrant, so
            // taking the nested lock on this thread does not block.
            lock (this)
            {
                this.LoadNorderixFile(fullName);

                NorderixImageFile norderixFile = m_NorderixImageFiles[fullName];
                // Asks the file for an image fitted to a 1024 by 1024 target. The ratio it reports
                // is passed straight back to the caller.
                Bitmap bitmap = norderixFile.GetZoomedImage(new Size(1024, 1024), out zoomRatio);
                return bitmap;
            }

        }

        public Bitmap GetBitmap(MediaElement element)
        {
            return this.GetBitmap(element.Path);
        }

        protected Bitmap GetBitmap(string fullName)
        {
            string extension = Path.GetExtension(fullName);
            if (String.Compare(extension, m_NorderixFileExtension, true) != 0)
            { throw new NotSupportedException("The file is not a valid norderix file."); }

            lock (this)
            {
                // Opening and reading happen under one lock, so another thread cannot dispose the
                // entry between the load and the dictionary read.
                this.LoadNorderixFile(fullName);

                NorderixImageFile norderixFile = m_NorderixImageFiles[fullName];
                Bitmap bitmap = norderixFile.LoadBitmap();
                return bitmap;
            }
        }

        /// <summary>
        /// Only the first call for a given path opens the file. ScanJobManager.UsingWIA is read at
        /// that moment, and later changes to it do not affect the cached file until the entry is
        /// disposed and reopened.
        /// </summary>
        private void LoadNorderixFile(string fullName)
        {
            lock (this)
            {
                if (m_NorderixImageFiles.ContainsKey(fullName))
                { return; }

                NorderixImageFile norderixFile = new NorderixImageFile(fullName,
                    ScanJobManager.UsingWIA);

                m_NorderixImageFiles[fullName] = norderixFile;
            }

        }

        /// <summary>
        /// A path that was never opened, or was already released, returns without doing anything.
        /// After removal, the next GetBitmap for the path opens a new NorderixImageFile.
        /// </summary>
        public void OnDispose(MediaElement element)
        {
            if (element == null)
            { throw new ArgumentNullException("image"); }

            string path = element.Path;
            lock (this)
            {
                if (!m_NorderixImageFiles.ContainsKey(path))
                { return; }

                NorderixImageFile imageFile = m_NorderixImageFiles[path];
                imageFile.Dispose();
                m_NorderixImageFiles.Remove(path);
            }
        }

        /// <summary>
        /// Always false, so callers never need Transfer or BeginTransfer before reading a bitmap.
        /// </summary>
        public bool IsTransferNeeded(MediaElement element)
        {
            return false;
        }

        public void Transfer(MediaElement element)
        {
            // No implementation needed
        }

        public void BeginTransfer(MediaElement element, ITransferEventHandler eventHandler)
        {
            // No implementation needed
        }

        public void CancelTransfer(MediaElement element)
        {
            // No implementation needed
        }

        /// <summary>
        /// A null element gives false without touching the file system. Otherwise the result is
        /// whatever File.Exists reports for the path at that moment.
        /// </summary>
        public bool Available(MediaElement element)
        {
            bool available = false;
            if (element != null)
            { available = File.Exists(element.Path); }
            return available;
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            this.Dispose(true);
        }

        /// <summary>
        /// Disposes every cached file and empties the dictionary. The instance stays usable, and a
        /// later GetBitmap reopens files on demand.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            lock (this)
            {
                foreach (KeyValuePair<string, NorderixImageFile> keyValuePair in m_NorderixImageFiles)
                { keyValuePair.Value.Dispose(); }

                m_NorderixImageFiles.Clear();
            }
        }

        ~TwainImageSource()
        {
            this.Dispose(false);
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// A null element is ignored. An uncached path is also ignored, so this never opens a file.
        /// </summary>
        internal void ReleaseBitmap(MediaElement mediaElement)
        {
            if (mediaElement == null) { return; }
            this.ReleaseBitmap(mediaElement.Path);
        }
        internal void ReleaseBitmap(string path)
        {
            if (m_NorderixImageFiles.ContainsKey(path))
            {
                m_NorderixImageFiles[path].ReleaseBitmap();
            }
        }

        #endregion
    }
}
