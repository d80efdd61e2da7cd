/*
 * Changes a bitmap's exposure through IPLApiClass.AdjustExposureSBA. The scale here is 0.1, not
 * the 0.01 of the adjustment filters, so 5 becomes 0.5. Zero skips the call. Errors go to Trace,
 * and Apply always returns false.
 */
using System;
using System.Drawing;
using Inkjet.Editing.MIVONO;
using System.Diagnostics;

namespace Inkjet.Editing.Filters.Effect
{
    public class AdjustExposureFilter : IEditFilter
    {
        public AdjustExposureFilter( double exposure )
        {
            Exposure = exposure;
        }

        public double Exposure
        {
            get;
            private set;
        }

        public bool Apply( ref Bitmap image )
        {
            if ( Exposure != 0 )
            {
                int err = IPLApiClass.AdjustExposureSBA( ref image, Exposure * 0.1 );
                if ( err != 0 )
                {
                    Trace.WriteLine( String.Format( "AdjustExposure returned an error {0} description {1}.", err, IPLApiClass.GetIPLErrorMessage( err ) ) );
                }
            }
            return false;
        }
    }
}
