using System;
using System.Collections.Generic;
using System.Drawing;

namespace Inkjet.Core.Media
{
    /// <summary>
    /// An item shown as a thumbnail.
    /// </summary>
    public interface IVisibleItem : IDisposable
    {
        string Name { get; }

        Bitmap Thumbnail { get; set; }

        event EventHandler ThumbnailChanged;

        /// <summary>
        /// Returns a bitmap for the given size and hands back zoomRatio alongside it.
        /// </summary>
        Bitmap CreateThumbnail(Size size, out double zoomRatio);

        IDictionary<string, object> Properties { get; }

        bool Available { get; set; }
    }
}
