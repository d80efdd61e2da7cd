/*
 * Applies a black-and-white or sepia effect to a bitmap through IPLApiClass, choosing the call by
 * the ColorEffect given at construction.
 */
namespace Inkjet.Editing.Filters.Effect {
    using System.Diagnostics;
    using System.Drawing;

    using Inkjet.Core;
    using Inkjet.Editing.MIVONO;
    using Inkjet.Utilities;

    public class ColorEffectFilter : IEditFilter {
        public ColorEffectFilter(ColorEffect colorEffect) {
            ColorEffect = colorEffect;
        }

        public ColorEffect ColorEffect { get; private set; }

        #region IEditFilter Members

        /// <summary>
        /// Apply filter
        /// </summary>
        /// <param name="image">image</param>
        /// <returns>the filter did anything to image</returns>
        public bool Apply(ref Bitmap image) {
            // The bitmap is passed by ref so the library call can replace the caller's reference;
            // any other ColorEffect value leaves it untouched.
            if (ColorEffect == ColorEffect.BlackAndWhite) {
                int returnValue = IPLApiClass.BlackWhite(ref image);
                // A nonzero result is only written to Trace with its message text, and the method
                // carries on without throwing.
                if (returnValue != 0) {
                    Trace.WriteLine(string.Format("Black&White returned an error {0} description {1}.",
                                                                                returnValue
                                                                              , IPLApiClass.GetIPLErrorMessage(returnValue)));
                }
            } else if (ColorEffect == ColorEffect.Sepia) {
                int returnValue = IPLApiClass.Sepia(ref image);
                if (returnValue != 0) {
                    Trace.WriteLine(string.Format("Sepia returned an error {0} description {1}.",
                                                                               returnValue
                                                                              , IPLApiClass.GetIPLErrorMessage(returnValue)));
                }
            }
            // Every path returns false, whichever effect ran and whether it failed.
            return false;
        }

        #endregion
    }
}
