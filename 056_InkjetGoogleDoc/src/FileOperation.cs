/*
 * Writes bitmaps to disk as JPEG files at a chosen quality and builds a per-application temporary
 * path from the entry assembly's module name and file version.
 */
namespace Inkjet.GoogleDoc
{
    using System;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using Inkjet.Core.Media;

    internal class FileOperation
    {
        /// <summary>
        ///   Saves the specified bitmap as a jpeg file.
        /// </summary>
        /// <param name = "bitmap">The bitmap.</param>
        /// <param name = "fullNameToSave">full name of save.</param>
        public static void SaveBitmapAsJpeg(
            Bitmap bitmap,
            DateTime dateTimeTaken,
            string fullNameOriginal,
            string fullNameToSave,
            int quality)
        {
            // A null bitmap and an empty target name are rejected before any encoder lookup or
            // file write.
            if (bitmap == null)
            {
                throw new ArgumentNullException("bitmap");
            }

            if (string.IsNullOrEmpty(fullNameToSave))
            {
                throw new ArgumentException("wrong file full name");
            }

            ImageCodecInfo info = Inkjet.Core.Media.Image.GetEncoderInfo("image/jpeg");
            Encoder encoder = Encoder.Quality;
            // The quality value is passed to the encoder as given, with no range check. The
            // Quality encoder parameter takes a long, hence the cast.
            var encoderParameter = new EncoderParameter(encoder, (long)quality);
            var encoderParameters = new EncoderParameters(1);
            encoderParameters.Param[0] = encoderParameter;

            // The target file's format comes from the JPEG codec and the quality parameter, not
            // from the file name's extension.
            bitmap.Save(fullNameToSave, info, encoderParameters);
        }

        /// <summary>
        ///   Gets the transfer path.
        /// </summary>
        /// <value>The transfer path.</value>
        public static string TransferPath
        {
            get
            {
                System.Reflection.Assembly assemblyEntry = System.Reflection.Assembly.GetEntryAssembly();
                // GetEntryAssembly returns null when no managed entry assembly exists, such as
                // under some hosts, so a fixed name is used instead.
                if (assemblyEntry == null)
                {
                    return Path.GetTempPath() + "AiOHomeCenter.exe.1.0.0.0";
                }

                string localPath = null;
                System.Diagnostics.FileVersionInfo version = System.Diagnostics.FileVersionInfo.GetVersionInfo(
                    assemblyEntry.Location);
                localPath = Path.GetTempPath() + assemblyEntry.ManifestModule.Name + "." + version.FileVersion;
                return localPath;
            }
        }
    }
}
