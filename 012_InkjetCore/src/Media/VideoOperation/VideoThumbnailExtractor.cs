/*
 * Produces thumbnails for video files and keeps them across calls. VideoThumbnailStore is a
 * process-wide cache. SaveThumbnail writes a bitmap as a JPEG named after the MD5 hash of the
 * source path, in a per-version folder under the temp directory, and records the mapping.
 * GetThumbnail reads the bitmap back, and Close deletes the folder. VideoThumbnailExtractor opens
 * a video through a grab control from the supplied factory, grabs frames and keeps the last frame
 * bitmap it receives. It refuses files whose codec matches an entry in
 * VideoMediaFile.UnSupportedCodecs.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing.Imaging;
using System.Reflection;
using System.Drawing;
using System.Security.Cryptography;
using System.IO;
using System.Diagnostics;
using Inkjet.Diagnostics.Logging;

namespace Inkjet.Core.Media.VideoOperation
{
    public static class VideoThumbnailStore
    {
        /// <summary>
        /// Maps a video's full path to its saved JPEG path, or to null when no thumbnail was given.
        /// Entries stay in the map after Close.
        /// </summary>
        private static Dictionary<string, string> m_PathDictionary = new Dictionary<string, string>();
        /// <summary>
        /// Resolved and created on first use by ThumbnailBackupPath, and reset to null by Close so
        /// that the next save resolves it again.
        /// </summary>
        private static string m_ThumbnailBackupPath = null;

        public static void SaveThumbnail(string fullPath, Bitmap thumbnail)
        {
            // A null thumbnail still records the path, with a null file name, and GetThumbnail
            // later reports that path as found with no bitmap.
            string thumbnail_file_name = null;

            if (thumbnail != null)
            {
                // The path is hashed as UTF-16 bytes, so the same path always yields the same file
                // name.
                byte[] arr = System.Text.Encoding.Unicode.GetBytes(fullPath);
                MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
                byte[] md5_arr = md5.ComputeHash(arr);
                string thumbnail_name = ByteArrayToString(md5_arr);
                thumbnail_file_name = Path.Combine(ThumbnailBackupPath, thumbnail_name + ".jpg");
                SaveBitmapAsJpeg(thumbnail, thumbnail_file_name, 100);
            }

            // save thumbnail file name
            m_PathDictionary[fullPath] = thumbnail_file_name;
        }

        public static bool GetThumbnail(string fullPath, out Bitmap thumbnail)
        {
            // Returns true whenever the path was recorded, even when no bitmap comes back because
            // none was saved or the file has since been deleted. False means the path was never
            // recorded.
            bool bFound = false;
            thumbnail = null;
            if (m_PathDictionary.ContainsKey(fullPath))
            {
                bFound = true;

                string thumbnailPath = m_PathDictionary[fullPath];
                if (thumbnailPath != null && System.IO.File.Exists(thumbnailPath))
                {
                    // Loaded from disk on each call, so every call returns a new Bitmap to the
                    // caller.
                    thumbnail = new Bitmap(thumbnailPath);
                }
            }

            return bFound;
        }

        public static void Close()
        {
            try
            {
                if (m_ThumbnailBackupPath != null && System.IO.Directory.Exists(m_ThumbnailBackupPath))
                {
                    // Removes the folder and everything saved in it. Failures are logged, not
                    // thrown.
                    System.IO.Directory.Delete(m_ThumbnailBackupPath, true);
                    m_ThumbnailBackupPath = null;
                }
            }
            catch (Exception err)
            {
                LoggerManager.Write(err.ToString(), LogPriority.High, LogCategory.All, typeof(VideoThumbnailStore));
            }
        }

        private static string ByteArrayToString(byte[] array)
        {
            // Each byte becomes uppercase hex with no zero padding, so the bytes 0x0A and 0xFF
            // give "AFF" rather than "0AFF".
            System.Text.StringBuilder sb = new System.Text.StringBuilder(array.Length);
            for (int i = 0; i < array.Length; i++)
                sb.Append(array[i].ToString("X"));
            return sb.ToString();
        }

        private static void SaveBitmapAsJpeg(Bitmap bitmap, string fullNameToSave, int quality)
        {
            if (bitmap == null)
            {
                throw new ArgumentNullException("fullNameToSave");
            }

            if (string.IsNullOrEmpty(fullNameToSave))
            {
                throw new ArgumentException("wrong file full name");
            }

            ImageCodecInfo icf = Image.GetEncoderInfo("image/jpeg");
            System.Drawing.Imaging.Encoder enc = System.Drawing.Imaging.Encoder.Quality;
            // Quality is the JPEG encoder's 0 to 100 setting, and SaveThumbnail passes 100.
            EncoderParameter parm = new EncoderParameter(enc, (long)quality);
            EncoderParameters encParms = new EncoderParameters(1);
            encParms.Param[0] = parm;
            bitmap.Save(fullNameToSave, icf, encParms);
        }

        private static string ThumbnailBackupPath
        {
            get
            {
                try
                {
                    if (m_ThumbnailBackupPath == null)
                    {

                        Assembly entryAssembly = Assembly.GetEntryAssembly();
                        if (entryAssembly == null)
                        {
                            return System.IO.Path.GetTempPath() + "AiOHomeCenter.exe.1.0.0.0";
                        }

                        FileVersionInfo fileVersionInfo = FileVersionInfo.GetVersionInfo(entryAssembly.Location);
                        m_ThumbnailBackupPath = System.IO.Path.GetTempPath() + entryAssembly.ManifestModule.Name + "." + fileVersionInfo.FileVersion;

                        m_ThumbnailBackupPath = System.IO.Path.Combine(m_ThumbnailBackupPath, "VideoThumbnail");

                        if (!System.IO.Directory.Exists(m_ThumbnailBackupPath))
                        {
                            System.IO.Directory.CreateDirectory(m_ThumbnailBackupPath);
                        }
                    }
                }
                catch (Exception err)
                {
                    // On failure the error is logged, and whatever path has been resolved so far,
                    // possibly null, is returned.
                    LoggerManager.Write(err.ToString(), LogPriority.High, LogCategory.All, typeof(VideoThumbnailStore));
                }

                return m_ThumbnailBackupPath;
            }
        }
    }
    public class VideoThumbnailExtractor : IThumbnailExtractor
    {
        /// <summary>
        /// Frame number passed to the grab control's Grab call.
        /// </summary>
        public static readonly int THUMBNAIL_FRAME_NUMBER = 10;

        /// <summary>
        /// Holds the captured frame. Once it is set, every later call on this instance returns it,
        /// whatever media is passed.
        /// </summary>
        private Bitmap m_thumbnail = null;

        public Bitmap ExtractThumbnail(MediaFile media, IVideoOperatorFactory factory)
        {
            if (m_thumbnail != null)
                return m_thumbnail;

            if (factory == null)
                return m_thumbnail;

            IGrabControl grabControl = null;
            bool opened = false;

            try
            {
                grabControl = factory.GetGrabControl();

                // Frames arrive through this event, so the handler is attached before Grab and
                // removed in the finally block.
                grabControl.FrameGrabRender += new EventHandler<FrameRenderEventArgs>(thumbExtractor_FrameGrabRender);

                // open the file
                grabControl.Open(media.LocalPath);
                // Records whether the finally block still has to call Close.
                opened = true;

                // check if the file is supported
                if (grabControl.CodecName != null)
                {
                    // Codec names are lower-cased and compared by prefix against each listed
                    // entry. A match returns null without grabbing.
                    foreach (string cocec in VideoMediaFile.UnSupportedCodecs)
                    {
                        if (grabControl.CodecName.ToLower().StartsWith(cocec))
                            return m_thumbnail;
                    }
                }

                // get thumbnail
                int finished = 1;
                // The frame render handler fills m_thumbnail during this call; if no frame
                // arrives, the method returns null.
                grabControl.Grab(THUMBNAIL_FRAME_NUMBER, ref finished);

                // close the file
                grabControl.Close();
                opened = false;

                return m_thumbnail;
            }
            catch (PlaybackException err)
            {
                LoggerManager.Write(err.ToString(), LogPriority.Normal, LogCategory.Exception, this);
                return null;
            }
            catch (Exception err)
            {
                LoggerManager.Write(err, "Extract Video Th failed.", LogPriority.Normal, this);
                return null;
            }
            finally
            {
                // A new delegate for the same handler and instance compares equal to the one
                // added, so this line removes that subscription.
                if (grabControl != null)
                    grabControl.FrameGrabRender -= new EventHandler<FrameRenderEventArgs>(thumbExtractor_FrameGrabRender);

                // close the file if it is still open
                if (grabControl != null && opened)
                {
                    try
                    {
                        grabControl.Close();
                    }
                    catch (Exception err)
                    {
                        LoggerManager.Write(err.ToString(), LogPriority.Normal, LogCategory.Exception, this);
                    }
                }
            }
        }

        void thumbExtractor_FrameGrabFinished(object sender, FrameGrabbedEventArgs e)
        {
        }

        void thumbExtractor_FrameGrabRender(object sender, FrameRenderEventArgs e)
        {
            object frame = e.Frame;
            if (frame != null)
            {
                // Each later frame overwrites the earlier one, and a frame that is not a Bitmap
                // leaves null in the field.
                m_thumbnail = frame as Bitmap;
            }
        }
    }
}
