using System;

namespace Inkjet.Core.Media.Imaging
{
    /// <summary>
    /// A raw scan (norderix) file could not be read.
    /// </summary>
    public class NorderixFileException : Exception
    {
        public NorderixFileException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
