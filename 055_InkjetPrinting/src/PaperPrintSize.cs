using System;
using System.Drawing;

namespace Inkjet.Printing
{
    /// <summary>
    /// PaperPrintSize object descrioes the supported print size with a paper printer defined
    /// </summary>
    public class PaperPrintSize
    {
        /// <summary>
        /// a PaperPrintSize object representing an empty size
        /// </summary>
        public static PaperPrintSize Empty
        {
            get { return m_Empty; }
        }

        /// <summary>
        /// the name of the supported size
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// the size of the suppported size
        /// </summary>
        public SizeF Size { get; set; }

        /// <summary>
        /// initalizes a new instance of the PaperPrintSize class using the specified size
        /// </summary>
        /// <param name="size"></param>
        public PaperPrintSize(SizeF size)
        {
            Size = size;
        }

        /// <summary>
        /// initalizes a new instance of the PaperPrintSize class using the specified size and the name
        /// </summary>
        /// <param name="size"></param>
        /// <param name="name"></param>
        public PaperPrintSize(SizeF size, string name)
        {
            Size = size;
            Name = name;
        }

        /// <summary>
        /// convert to string
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// determines whether this object is equal with another one
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (GetType() != obj.GetType())
            {
                return false;
            }
            // Equal type is checked first, so this cast does not throw.
            var size = (PaperPrintSize) obj;
            // Two sizes are equal when their Euclidean distance is at most 1. This does not match
            // GetHashCode, which is not overridden, and the relation is not transitive.
            var diff = Math.Sqrt(Math.Pow(Size.Width - size.Size.Width, 2) + Math.Pow((Size.Height - size.Size.Height), 2));
            if (diff > 1)
            {
                return false;
            }
            return true;
        }

        // An empty PaperPrintSize object
        private static readonly PaperPrintSize m_Empty = new PaperPrintSize(SizeF.Empty,"");
    }
}
