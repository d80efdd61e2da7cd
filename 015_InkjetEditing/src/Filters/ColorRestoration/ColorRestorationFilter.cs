/*
 * Runs the DyeFade3 colour-restoration routine from IPLApiClass on the bitmap when the filter was
 * built with needToApply true, and traces any non-zero result code with its message text.
 */
using System.Diagnostics;
using System.Drawing;
using Inkjet.Editing.MIVONO;

namespace Inkjet.Editing.Filters.ColorRestoration
{
    public class ColorRestorationFilter : IEditFilter
    {
        public ColorRestorationFilter(bool needToApply)
        {
            NeedToApply = needToApply;
        }

        public bool NeedToApply { get; private set; }

        #region IEditFilter Members

        public bool Apply(ref Bitmap image)
        {
            if (NeedToApply)
            {
                int result = IPLApiClass.DyeFade3(ref image);
                // Zero counts as success; any other code is only traced, never thrown.
                if (result != 0)
                {
                    Trace.WriteLine(string.Format("RestoreColors returned an error {0} description {1}.", result,
                                                  IPLApiClass.GetIPLErrorMessage(result)));
                }
            }

            // Returns false whether or not the routine ran or failed.
            return false;
        }

        #endregion
    }
}
