using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.CompilerServices;
using Inkjet.Editing.MIVONO;

namespace Inkjet.Editing.Filters.Effect
{
    #region Motivation & Intent
    // Purpose: Mirror a given image (horizontal flip).
    //
    // Responsibility: Using a supplied input bitmap, horizontal flip/mirror the image and update the calling
    //                 bitmap reference variable with the result. The image processing library provides the
    //                 processing power and this code is simply a wrapper around it.
    #endregion

    public class MirrorFilter : IEditFilter
    {
        #region Constructors.

        #region MirrorFilter Member Function. [Constructor]
        public MirrorFilter(bool needToApply)
        {
            NeedToApply = needToApply;
        }
        #endregion

        #endregion

        #region Properties.

        #region NeedToApply [Property]

        public bool NeedToApply { get; private set; } = false;

        #endregion

        #endregion

        #region MirrorFilter Interface Members [IEditFilter Overrides].

        #region Apply Function.
		/// <summary>
		/// Flips the bitmap in place through the ref parameter. When NeedToApply is false the
		/// bitmap is left as it was. The method returns false on every path, and library errors are
		/// only written to the trace log.
		/// </summary>
		public bool Apply(ref Bitmap image)
        {
            if (NeedToApply == true)
            {
                if (image.PixelFormat == PixelFormat.Format1bppIndexed)
                {
                    //A 1 bit per pixel image is converted to a 24 bpp image before processing.
                    var imageHolder = new Bitmap(image.Width, image.Height, PixelFormat.Format24bppRgb);
                    Graphics graphics = Graphics.FromImage(imageHolder);
                    // The target is the same width and height as the source, so pixel dimensions
                    // are kept and only the format changes.
                    graphics.DrawImage(image, 0, 0, imageHolder.Width, imageHolder.Height);
                    // The caller's reference now points to the 24 bpp copy, so a 1 bpp input comes
                    // back as 24 bpp even if the mirror call fails.
                    image = imageHolder;
                }

                int result = IPLApiClass.Mirror(ref image);

                // A nonzero result is a library error code, which GetIPLErrorMessage turns into
                // text for the log.
                if (result != 0)
                {
                    Trace.WriteLine(string.Format("Mirror returned an error {0} description {1}.", result,
                        IPLApiClass.GetIPLErrorMessage(result)));
                }
            }

            return false;
        }

        #endregion

        #endregion
    }
}
