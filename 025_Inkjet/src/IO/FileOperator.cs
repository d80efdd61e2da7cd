using System;

namespace Inkjet.IO
{
    /// <summary>
    /// File and path helpers for the save, e-mail and open destinations and the program lists.
    /// </summary>
    public static class FileOperator
    {
        /// <summary>
        /// Tells whether two paths name the same file (full paths, case ignored).
        /// </summary>
        public static bool IsSameFilePath(string filePath1, string filePath2)
        {
            return Essentials.Package.FileOperator.IsSameFilePath(filePath1, filePath2);
        }
    }
}
