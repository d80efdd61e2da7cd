/*
 * Flips the bitmap through IPLApiClass.Flip only when enabled at construction, and a nonzero
 * result code is written to the trace with its message instead of being thrown.
 */
using System.Diagnostics;

using System.Drawing;

using Inkjet.Editing.MIVONO;
using Inkjet.Localization;
using Inkjet.Core;
using Inkjet.Core.Media;

namespace Inkjet.Editing.Filters.Effect
{

    public class FlipFilter : IEditFilter
    {
        public FlipFilter(bool needToApply)
        {
            NeedToApply = needToApply;
        }

        public bool NeedToApply
        {
            get;
            private set;
        }

        public bool Apply(ref Bitmap image)
        {
            if (NeedToApply)
            {
                int result = IPLApiClass.Flip(ref image);
                if ( result != 0 )
                {
                    Trace.WriteLine(string.Format("Flip returned an error {0} description {1}.", result, IPLApiClass.GetIPLErrorMessage(result)));
                }
            }
            // Returns false on every path, whether the flip was skipped, succeeded or failed.
            return false;
        }
    }
}
