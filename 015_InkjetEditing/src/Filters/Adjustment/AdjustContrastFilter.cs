/*
 * Changes a bitmap's contrast through IPLApiClass.AdjustContrast with the stored value times 0.01,
 * so -20 becomes -0.2. Zero skips the call. Errors are written to Trace, not thrown, and Apply
 * always returns false.
 */
using System;
using System.Drawing;
using Inkjet.Editing.MIVONO;
using System.Diagnostics;

namespace Inkjet.Editing.Filters.Adjustment
{
    public class AdjustContrastFilter : IEditFilter
    {
        public AdjustContrastFilter( double contrast )
        {
            Contrast = contrast;
        }

        public double Contrast
        {
            get;
            private set;
        }

        public bool Apply( ref Bitmap image )
        {
            if ( Contrast != 0 )
            {
                int err = IPLApiClass.AdjustContrast( ref image, Contrast * 0.01 );
                if ( err != 0 )
                {
                    Trace.WriteLine( String.Format( "AdjustContrast returned an error {0} description {1}.", err, IPLApiClass.GetIPLErrorMessage( err ) ) );
                }
            }

            return false;
        }
    }
}
