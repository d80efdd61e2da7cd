/*
 * Brightens or darkens a bitmap through IPLApiClass.AdjustBrightness, passing the stored value
 * scaled by 0.01, so 50 becomes 0.5. Zero skips the call. A nonzero error code is traced with its
 * message rather than thrown, and Apply always returns false.
 */
using System;
using System.Drawing;
using Inkjet.Editing.MIVONO;
using System.Diagnostics;

namespace Inkjet.Editing.Filters.Adjustment
{
    public class AdjustBrightnessFilter : IEditFilter
    {
        public AdjustBrightnessFilter( double brightness )
        {
            Brightness = brightness;
        }

        public double Brightness
        {
            get;
            private set;
        }

        public bool Apply( ref Bitmap bitmap )
        {
            if ( Brightness != 0 )
            {
                int err = IPLApiClass.AdjustBrightness( ref bitmap, Brightness * 0.01 );
                if ( err != 0 )
                {
                    Trace.WriteLine( String.Format( "AdjustBrightness returned an error {0} description {1}.", err, IPLApiClass.GetIPLErrorMessage( err ) ) );
                }
            }
            return false;
        }
    }
}
