/*
 * Edit filter that passes its stored saturation, scaled down by ten, to the imaging library.
 */
using System.Diagnostics;
using System.Drawing;
using Inkjet.Editing.MIVONO;

namespace Inkjet.Editing.Filters.Adjustment
{
    public class AdjustSaturationFilter : IEditFilter
    {
        public AdjustSaturationFilter(double saturation)
        {
            Saturation = saturation;
        }

        public double Saturation
        {
            get;
            private set;
        }

        public bool Apply(ref Bitmap image)
        {
            // A saturation of 50 reaches the library as 5.0; a non-zero result is only traced with
            // its message, not thrown.
            int iRet = IPLApiClass.AdjustSaturate(ref image, Saturation * 0.1);
            if (iRet != 0)
            {
                Trace.WriteLine(string.Format("SaturateColors returned an error {0} description {1}.", iRet, IPLApiClass.GetIPLErrorMessage(iRet)));
            }
            return false;
        }
    }
}
