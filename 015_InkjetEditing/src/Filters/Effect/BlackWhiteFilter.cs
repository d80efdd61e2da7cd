using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.CompilerServices;
using Inkjet.Editing.MIVONO;

namespace Inkjet.Editing.Filters.Effect
{
    #region Motivation & Intent
    // Purpose: Transform a given image to a black and white (B&W) image. 
    //
    // Responsibility: Using a supplied input bitmap, transform the image to a black/white version of the input image 
    //                 and update the calling bitmap reference variable with the result. The image processing 
    //                 library provides the processing power and this code is simply a wrapper around it.
    #endregion

    public class BlackWhiteFilter : IEditFilter
    {
        #region Constructors.

        #region BlackWhiteFilter Member Function. [Constructor]
        public BlackWhiteFilter(bool needToApply)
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

        #region BlackWhiteFilter Interface Members [IEditFilter Overrides].

        #region Apply Function.
		/// <summary>
		/// Passes the bitmap to the library as is, with no 1 bpp conversion like the mirror filter
		/// does. Returns false on every path, and failures only reach the trace log.
		/// </summary>
		public bool Apply(ref Bitmap image)
        {
            if (NeedToApply == true)
            {
                int result = IPLApiClass.BlackWhite(ref image);

                // A nonzero result is a library error code; the bitmap holds whatever the library
                // left in it.
                if (result != 0)
                {
                    Trace.WriteLine(string.Format("Black&White returned an error {0} description {1}.", result,
                        IPLApiClass.GetIPLErrorMessage(result)));
                }
            }

            return false;
        }

        #endregion

        #endregion
    }
}
