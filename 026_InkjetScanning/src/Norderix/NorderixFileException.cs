using System;

namespace Inkjet.Scanning.Norderix
{
    /// <summary>
    /// A .norderix file that can't be read or written.
    /// </summary>
    [Serializable]
    public class NorderixFileException : Exception
    {
        public NorderixFileException(string message)
            : base(message)
        {
        }

        public NorderixFileException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
