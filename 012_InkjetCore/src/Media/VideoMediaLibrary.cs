/*
 * A base for media libraries that accept video files. It decides support by file extension and
 * creates VideoMediaFile entries named after the file.
 */
using System;
using Inkjet.Utilities;

namespace Inkjet.Core.Media
{
    public abstract class VideoMediaLibrary : MediaLibrary
    {
        protected VideoMediaLibrary(MediaSource source) : base(source)
        {
        }

        protected VideoMediaLibrary(MediaSource source, MediaFolder root) : base(source, root)
        {
        }

        protected bool IsSupportedExtension(string extension)
        {
            bool b = false;
            // Compares case-insensitively against ".mov", ".avi" and ".mp4", dot included, so
            // "clip.MP4" matches. A path without an extension gives an empty string and therefore
            // false.
            if (String.Compare(extension, ".mov", true) == 0)
            {
                b = true;
            }
            else if (String.Compare(extension, ".avi", true) == 0)
            {
                b = true;
            }
            else if (String.Compare(extension, ".mp4", true) == 0)
            {
                b = true;
            }
            return b;
        }
        public override bool IsSupportedMediaFile(string filePath)
        {
            return IsSupportedExtension(System.IO.Path.GetExtension(filePath));
        }

        public override MediaFile CreateFile(string filePath)
        {
            // The name is the file name with its extension, and the full path is kept as given.
            return new VideoMediaFile(System.IO.Path.GetFileName(filePath), filePath);
        }
	}
}
