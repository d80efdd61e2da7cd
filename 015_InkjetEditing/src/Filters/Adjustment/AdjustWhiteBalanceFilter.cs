/*
 * Shifts a bitmap's white balance through IPLApiClass.AdjustWhiteBalance, passing the stored value
 * times 0.01, so 30 becomes 0.3. A zero value makes no call. A nonzero error code goes to Trace
 * with its message, and Apply always returns false.
 */
using System;
using System.Drawing;
using Inkjet.Editing.MIVONO;
using System.Diagnostics;

namespace Inkjet.Editing.Filters.Adjustment
{
    public class AdjustWhiteBalanceFilter : IEditFilter
    {
        public AdjustWhiteBalanceFilter( double whiteBalance )
        {
            WhiteBalance = whiteBalance;
        }

        public double WhiteBalance
        {
            get;
            private set;
        }

        public bool Apply( ref Bitmap image )
        {
            if ( WhiteBalance != 0 )
            {
                int err = IPLApiClass.AdjustWhiteBalance( ref image, WhiteBalance * 0.01 );
                if ( err != 0 )
                {
                    Trace.WriteLine( String.Format( "AdjustWhiteBalance returned an error {0} description {1}.", err, IPLApiClass.GetIPLErrorMessage( err ) ) );
                }
            }
            return false;
        }
    }
}
