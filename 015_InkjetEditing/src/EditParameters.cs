/*
 * Holds string names for edit parameters, and each constant's value equals its own identifier. The
 * trailing comments mark SharpeningLevel and ColorEffect as enum-valued.
 */
namespace Inkjet.Editing
{
    public static class EditParameters
    {
        public const string VelnetoPerfectTouch = "VelnetoPerfectTouch";
        public const string RedEye = "RedEye";
        public const string AutoFacialRetouch = "AutoFacialRetouch";
        public const string ColorRestoration = "ColorRestoration";
        public const string SharpeningLevel = "SharpeningLevel"; // enum
        public const string Brightness = "Brightness";
        public const string Contrast = "Contrast";
        public const string Saturation = "Saturation";
        public const string Noise = "Noise";
        public const string WhiteBalance = "WhiteBalance";
        public const string Shadows = "Shadows";
        public const string Midtones = "Midtones";
        public const string Highlights = "Highlights";
        public const string RotateAngle = "RotateAngle";
        public const string Exposure = "Exposure";
        public const string Mirrored = "Mirrored";
        public const string Flipped = "Flipped";
        /// <summary>
        /// Inside this class the bare name ColorEffect refers to this constant, not to the
        /// ColorEffect enum of the same namespace.
        /// </summary>
        public const string ColorEffect = "ColorEffect"; // enum
        public const string SelectedRetouchLevel = "SelectedRetouchLevel";
    }
}
