/*
 * Adjusts a bitmap's shadows, midtones and highlights through the imaging library, either letting
 * it choose the levels automatically or applying the levels held in the properties. Levels are
 * kept as percentages and scaled to fractions for each library call. A nonzero library result is
 * written to the trace output only.
 */
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.CompilerServices;
using Inkjet.Editing.MIVONO;

namespace Inkjet.Editing.Filters.Adjustment
{
    #region Motivation & Intent
    // Purpose: Adjust a given images shadows, midtones, or highlights.
    //
    // Responsibility: Using a supplied input bitmap, adjust the image properties and update the calling
    //                 bitmap reference variable with the result. The image processing library provides the
    //                 processing power and this code is simply a wrapper around it.
    #endregion
    public class AdjustImageFilter : IEditFilter
    {
        #region Constructors.

        #region AdjustImageFilter Member Function. [Constructor]
        /// <summary>
        /// The arguments replace the property initializer defaults.
        /// </summary>
        public AdjustImageFilter(KptOperation  kptOperation, double shadows, double midtones, double highlights)
        {
            KptOperation = kptOperation;
            Shadows = shadows;
            Midtones = midtones;
            Highlights = highlights;
        }
        #endregion

        #endregion

        #region Properties.

        #region KptOperation [Property]

        public KptOperation KptOperation { get; set; } = KptOperation.Apply;

        #endregion

        #region Shadows [Property]

        /// <summary>
        /// A percentage: Apply multiplies it by 0.01, so 25 reaches the library as 0.25.
        /// </summary>
        public double Shadows { get; set; } = 0;

        #endregion

        #region Midtones [Property]

        public double Midtones { get; set; } = 0;

        #endregion

        #region Highlights [Property]

        public double Highlights { get; set; } = 0;

        #endregion

        #endregion

        #region AdjustImage Interface Members [IEditFilter Overrides].

        #region Apply Function.
		public bool Apply(ref Bitmap image)
        {
            double shadow = Shadows*0.01;
            double midtones = Midtones*0.01;
            double highlights = Highlights*0.01;
            double darkDarkThreshold = 0.0;

            int result;

            if (KptOperation == KptOperation.Apply)
            {
                // Arguments are passed by reference so the library can return the levels it chose;
                // note that they go in midtones, shadows, highlights order.
                result = IPLApiClass.KPTAutoAdjustImage(ref image, ref midtones, ref shadow, ref highlights, false,
                    false, ref darkDarkThreshold);

                // The returned fractions are turned back into percentages, so 0.3 becomes 30 and a
                // later manual pass can reuse the automatic levels.
                Shadows = shadow*100;
                Midtones = midtones*100;
                Highlights = highlights*100;
            }
            else
            {
                // Passed by value, so a manual pass leaves the properties unchanged.
                result = IPLApiClass.KPTManualAdjustImage(ref image, midtones, shadow, highlights, false,
                    false, darkDarkThreshold);
            }

            // A failure is only traced; the caller's bitmap reference keeps whatever the library
            // left in it.
            if (result != 0)
            {
                Trace.WriteLine(string.Format("ManualAdjustImage returned an error {0} description {1}.", result,
                    IPLApiClass.GetIPLErrorMessage(result)));
            }

            return false;
        }
        #endregion

        #endregion
    }
}
