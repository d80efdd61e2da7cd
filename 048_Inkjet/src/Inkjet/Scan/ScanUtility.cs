/*
 * Deletes the backing files of scanned images. Both DeleteFile overloads walk a collection of
 * media elements and, for NorderixImage entries, release the original bitmap, dispose the element
 * and delete its file, logging any failure against sender. The overloads differ only in the
 * collection type they take.
 */
namespace Inkjet.Scan
{
    using System;
    using System.Collections.Generic;

    using Inkjet.Core;
    using Inkjet.Core.Media;
    using Inkjet.Core.Tray;
    using System.IO;
    using Inkjet.Diagnostics.Logging;
    using Inkjet.Core.Media.Imaging;

    public class ScanUtility
    {
        /// <summary>
        /// Only NorderixImage elements are released, disposed and deleted; others in the list are left
        /// alone.
        /// </summary>
        public static void DeleteFile(IList<MediaElement> mediaElementList, object sender)
        {
            foreach (MediaElement m in mediaElementList)
            {
                if (m is NorderixImage)
                {
                    (m as Image).ReleaseOriginalBitmap();
                    // The bitmap is released even when the path is null or the file is missing.
                    // Disposal happens only when the file exists.
                    var path = (m as Image).Path;
                    if (path != null)
                    {
                        if (File.Exists(path))
                        {
                            // Dispose runs before File.Delete. An exception from either is logged
                            // and the loop moves to the next element, and no element is removed
                            // from the collection.
                            try
                            {
                                m.Dispose();

                                File.Delete(path);
                            }
                            catch (Exception)
                            {
                                LoggerManager.Write("Delete Norderix File exception.", Diagnostics.Logging.LoggingLevel.Error, Diagnostics.Logging.LogCategories.UI, sender);
                            }
                        }//if
                    }//if
                }//if
            }//foreach
        }
        /// <summary>
        /// Follows the same per-element rules as the list overload, applied to an
        /// IMediaElementCollection.
        /// </summary>
        public static void DeleteFile(IMediaElementCollection mediaElementListCollection, object sender)
        {
            foreach (MediaElement m in mediaElementListCollection)
            {
                if (m is NorderixImage)
                {
                    (m as Image).ReleaseOriginalBitmap();
                    var path = (m as Image).Path;
                    if (path != null)
                    {
                        if (File.Exists(path))
                        {
                            try
                            {
                                m.Dispose();
                                File.Delete(path);
                            }
                            catch (Exception)
                            {
                                LoggerManager.Write("Delete Norderix File exception.", Diagnostics.Logging.LoggingLevel.Error, Diagnostics.Logging.LogCategories.UI, sender);
                            }
                        }//if
                    }//if
                }//if
            }//foreach
        }
    }
}
