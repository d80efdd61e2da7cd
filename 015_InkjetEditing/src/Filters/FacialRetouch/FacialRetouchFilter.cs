/*
 * Edit filter that passes per-face retouch levels to the imaging library and reports whether
 * retouching ran successfully.
 */
using System.Diagnostics;
using System.Drawing;
using Inkjet.Editing.MIVONO;

namespace Inkjet.Editing.Filters.FacialRetouch
{
    public class FacialRetouchFilter : IEditFilter
    {
        public FacialRetouchFilter(bool autoRetouch, int[] retouchLevels)
        {
            AutoRetouch = autoRetouch;
            RetouchLevels = retouchLevels;
        }

        public bool AutoRetouch
        {
            get;
            private set;
        }

        public int[] RetouchLevels
        {
            get;
            private set;
        }

        public bool Apply(ref Bitmap image)
        {
            bool bRet = false;
            bool isChanged = false;
            // The native call runs only if some level is non-zero. Levels {0, 0, 2} trigger it.
            // All zeros, or an empty array, skip it, so RetouchLevels[0] is never indexed on an
            // empty array.
            foreach (int level in RetouchLevels)
            {
                if (level != 0)
                {
                    isChanged = true;
                    break;
                }
            }
            if (isChanged)
            {
                //获取一个整数系列的第一个元素的地址
                int iRet = IPLApiClass.FacialRetouchApply(ref image, ref RetouchLevels[0], RetouchLevels.Length);
                if (iRet != 0)
                {
                    Trace.WriteLine(string.Format("FacialRetouch returned an error {0} description {1}.", iRet, IPLApiClass.GetIPLErrorMessage(iRet)));
                }
                else
                {
                    bRet = true;
                }
            }
            // True only when the library ran and returned 0; skipped or failed retouching gives
            // false.
            return bRet;
        }
    }
}
