/*
 * Converts angles between degrees and radians by multiplying by π/180 or 180/π and casting back to
 * float.
 */
namespace CommonControls.Utility
{
    public static class AngleUtility
    {
        public static float DegreeToRadius(float degree)
        {
            return (float)(degree * System.Math.PI / 180);
        }

        public static float RadiusToDegree(float radius)
        {
            return (float)(radius * 180 / System.Math.PI);
        }
    }
}
