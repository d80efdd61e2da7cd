/*
 * Converts angles between degrees and radians with the factor pi/180, returning floats; 180
 * degrees gives pi.
 */
using System;

namespace CommonControls.Utility
{
    public static class AngleUtility 
    {
        public static float DegreeToRadius(float degree)
        {
            return (float)(Math.PI * degree / 180);
        }
        public static float RadiusToDegree(float radius)
        {
            return (float)(radius * 180 / Math.PI);
        }
    }
}
