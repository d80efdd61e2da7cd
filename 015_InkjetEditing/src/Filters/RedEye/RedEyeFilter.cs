using System.Diagnostics;
using Inkjet.Editing.MIVONO;
using Inkjet.Core.Media;
using Inkjet.Editing;
using Inkjet.Core;
namespace Inkjet.Editing.Filters.RedEye
{
    /// <summary>
    /// Filter for image editor
    /// </summary>
    public class RedEyeFilter : IEditFilter
    {
        /// <summary>
        /// Basic constructor
        /// </summary>
        /// <param name="needToApply"></param>
        public RedEyeFilter(bool needToApply)
        {
            this.NeedToApply = needToApply;
        }

        /// <summary>
        /// if image need red-eye removal
        /// </summary>
        public bool NeedToApply { get; private set; }

        /// <summary>
        /// count of red pairs
        /// </summary>
        public int PairsFound { get; private set; }

        /// <summary>
        /// Change image
        /// </summary>
        public bool Apply(ref System.Drawing.Bitmap image)
        {
            // Only runs when the filter was built with needToApply true; otherwise the image is
            // untouched and PairsFound keeps its previous value.
            if (NeedToApply)
            {
                long pairsFound = 0L;
                // A nonzero return is an error code; it is only traced, so PairsFound is still set
                // from pairsFound below.
                int error = IPLApiClass.AREA(ref image, ref pairsFound);
                if (error != 0)
                {
                    Trace.WriteLine(string.Format(
                        "RemoveRedEye returned an error {0} description {1}.",
                        error,
                        IPLApiClass.GetIPLErrorMessage(error)));
                }
                // Narrowing the long count to int; values above int.MaxValue are not guarded here.
                this.PairsFound = (int)pairsFound;
            }
            return false;
        }
    }
}
