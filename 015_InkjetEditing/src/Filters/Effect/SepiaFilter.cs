/*
 * Edit filter that applies the imaging library's sepia effect when it is constructed with
 * needToApply set.
 */
using System.Drawing;
using Inkjet.Editing.MIVONO;
using System.Diagnostics;

namespace Inkjet.Editing.Filters.Effect
{
    public class SepiaFilter : IEditFilter
    {
        public SepiaFilter(bool needToApply)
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
            // With the flag off the image is untouched; a non-zero library result is written to
            // the trace with its message instead of being thrown.
            if (NeedToApply)
            {
                int iRet = IPLApiClass.Sepia(ref image);
                if (iRet != 0)
                {
                    Trace.WriteLine(string.Format("Sepia returned an error {0} description {1}.", iRet, IPLApiClass.GetIPLErrorMessage(iRet)));
                }
            }
            return false;
        }
    }
}
