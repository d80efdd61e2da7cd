using System.Drawing.Printing;

namespace Inkjet.Editing.UI
{
    /// <summary>
    /// Crop Themes
    /// </summary>
    public enum CropSizeEnum
    {
        /// <summary>
        /// Values are positional, so inserting or reordering members shifts every later value. The
        /// list is not sorted by size.
        /// </summary>
        kCS_2x3,        // 2x3   5.08cm x 7.62cm
        kCS_3pt5x5,     // 3.5x5   8.89cm x 12.7cm
        kCS_4x6,        // 4x6     10.16cm x 15.24cm
        kCS_4x8,        // 4x8     10.16cm x 20.32cm
        kCS_4x7,        // 4x7     10.16cm x 17.78cm
        kCS_4x12,       // 4x12     10.16cm x 30.48
        kCS_5x7,        // 5x7    12.7cm x 17.78cm
        kCS_7x10,       // 7x10 17.78cm x 25.40cm
        /// <summary>
        /// Letter and the entries after it give only metric sizes or a name, not inch sizes.
        /// </summary>
        kCS_Letter,     // Letter
        kCS_8x10,       // 8x10 20.32cm x 25.40cm
        kCS_A4,         // 21cm x 29.70cm
        kCS_A5,         // 14.8cm x 21cm
        kCS_A6,         // 10.5cm x 14.8cm
        kCS_B5,         // 17.6cm x 25cm
        kCS_Executive,  // 18.41cm x 26.67cm
        kCS_Legal       // 21.59cm x 35.56cm
    }
}
