using System.Drawing;

using Inkjet.Editing.MIVONO;

namespace Inkjet.Editing.Filters.Adjustment
{
    /// <summary>
    /// Filter that adjusts the noise level of an image with the MIVONO 
    /// library.
    /// </summary>
    public class AdjustNoiseFilter : IEditFilter 
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="noise">Noise level (0-100).</param>
        public AdjustNoiseFilter(double noise) 
        {
            Noise = noise;
        }

        /// <summary>
        /// Noise level (0-100).
        /// </summary>
        public double Noise { get; set; }

        /// <summary>
        /// Apply filter to an image.
        /// </summary>
        /// <param name="image">Image to apply filter to.</param>
        public bool Apply(ref Bitmap image) 
        {
            // A level of exactly zero skips the library call, leaving the image untouched.
            if (Noise != 0) 
            {
                // Clamping writes back to Noise, so an out-of-range request such as 150 stays at
                // 100 afterwards.
                Noise = Noise > 100 ? 100 : Noise;
                Noise = Noise < 0 ? 0 : Noise;

                // The 0-100 level is scaled to the 0-1 range passed to AdjustNoise, so a level of
                // 50 is passed as 0.5.
                int ret = IPLApiClass.AdjustNoise(ref image, Noise * 0.01);
                if (ret != 0) 
                {
                    System.Diagnostics.Trace.WriteLine(string.Format(
                        "AdjustNoise returned an error {0} description {1}.", 
                        ret, IPLApiClass.GetIPLErrorMessage(ret)));
                }
            }
            
            // False is returned whether or not the call succeeded; failures appear only in the
            // trace log.
            return false;
        }
    }
}
