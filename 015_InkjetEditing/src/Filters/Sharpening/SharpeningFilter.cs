/*
 * Sharpens the bitmap through IPLApiClass.SharpenImage at the level given at construction, passing
 * the level's numeric value and the horizontal resolution. A nonzero result code is traced with
 * its message, not thrown.
 */
using System.Diagnostics;

using System.Drawing;

using Inkjet.Editing.MIVONO;
using Inkjet.Localization;
using Inkjet.Core;
using Inkjet.Core.Media;

namespace Inkjet.Editing.Filters.Sharpening
{

    public class SharpeningFilter : IEditFilter
    {
        public SharpeningFilter(SharpeningLevels sharpeningLevel)
        {
            SharpeningLevel = sharpeningLevel;
        }

        public SharpeningLevels SharpeningLevel
        {
            get;
            private set;
        }

        public bool Apply(ref Bitmap image)
        {
            // A level whose value is zero or less skips the call and leaves the bitmap untouched.
            if(SharpeningLevel > 0)
            {
                // The resolution is truncated to a whole number, e.g. 300.5 dpi is passed as 300.
                int result = IPLApiClass.SharpenImage(ref image, (int) SharpeningLevel, (long) image.HorizontalResolution);
                if ( result != 0 )
                {
                    Trace.WriteLine(string.Format("SharpenImage returned an error {0} description {1}.", result, IPLApiClass.GetIPLErrorMessage(result)));
                }
            }
            // Returns false on every path, whether sharpening ran or not.
            return false;
        }
    }
}
