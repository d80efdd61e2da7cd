using System;
using Velneto.LorsaTix.OS.Logging;

namespace Velneto.LorsaTix.OS
{
	/// <summary>
    /// This class contains methods for managing the conversion of measurment units.
	/// </summary>
	public class Units
	{
        #region Public Constants
        /// <summary>
		/// The number of points per inch.
		/// </summary>
		public const double POINTS_PER_INCH = 72;

		/// <summary>
		/// The inverse of the number of points per inch.
		/// </summary>
		public const double INCHES_PER_POINT = 1/POINTS_PER_INCH;

		/// <summary>
		/// The number of centimeters per inch.
		/// </summary>
		public const double CENTIMETERS_PER_INCH = 2.54;

		/// <summary>
		/// The inverse of the number of centimeters per inch.
		/// </summary>
		public const double INCHES_PER_CENTIMETER = 1/CENTIMETERS_PER_INCH;

		/// <summary>
		/// The number of points per centimeters.
		/// </summary>
		public const double POINTS_PER_CENTIMETER = POINTS_PER_INCH / CENTIMETERS_PER_INCH;

		/// <summary>
		/// The number of centimeters per point.
		/// </summary>
		public const double CENTIMETERS_PER_POINT = 1/POINTS_PER_CENTIMETER;
		#endregion

		#region Public Enums
		/// <summary>
		/// A list of units
		/// </summary>
		public enum Unit
		{
			/// <summary>
			/// Points
			/// </summary>
			Points,
			
			/// <summary>
			/// Pixel Coordinates
			/// </summary>
			Pixels,
			
			/// <summary>
			/// Centimeters
			/// </summary>
			Centimeters,
			
			/// <summary>
			/// Inches
			/// </summary>
			Inches,

            /// <summary>
			/// 1200ths of an inch
			/// </summary>
            TwelveHundredthsOfAnInch,
		};
		#endregion

		#region Public Methods: UnitFromName(), Convert() and ConvertFactor()
		/// <summary>
		/// Retrieves the unit for a given unit name.
		/// </summary>
		/// <param name="a_strUnitName">The name of the unit</param>
		/// <returns>The Unit chosen. Will throw if chosen name is invalid.</returns>
		public static Unit UnitFromName(string a_strUnitName)
		{
			// Throws for null or an unknown name. Matching ignores case, and no name maps to
			// TwelveHundredthsOfAnInch.
			if (a_strUnitName == null)
			{
                Log.WriteMessage("Null argument: a_strUnitName");
				throw new ArgumentNullException();
			}

			// Lower case it for the compare
			string strUnitName = a_strUnitName.ToLowerInvariant();

			switch(strUnitName)
			{
				case "points":
					return Unit.Points;
				case "pixels":
					return Unit.Pixels;
				case "centimeters":
					return Unit.Centimeters;
				case "inches":
					return Unit.Inches;
				default:
					{
                        Log.WriteMessage("Unrecognized Unit: " + strUnitName);
                        throw new ArgumentOutOfRangeException();
					}
			}
		}

        /// <summary>
        /// This function converts a value from one unit to another
        /// </summary>
        /// <param name="a_unitIn">The unit of the input value.</param>
        /// <param name="a_unitOut">The desired unit for the output value.</param>
        /// <param name="a_dValueIn">The value to be converted.</param>
        /// <param name="a_dDPI">The DPI of the input/output values</param>
        /// <returns>The converted value.</returns>
        public static double Convert(Unit a_unitIn, Unit a_unitOut, double a_dValueIn, double a_dDPI)
        {
            // If the units are the same, don't change the value.
            if (a_unitIn == a_unitOut)
            {
                // Equal units return the value before the DPI is checked, so any DPI is accepted
                // then.
                return a_dValueIn;
            }

            // Verify DPI
            if (a_dDPI <= 0.0)
            {
                // A DPI of zero or less throws even when neither unit is Pixels.
                throw new ArgumentOutOfRangeException();
            }

            // Get the right conversion factor for the 2 units and DPI.
            double dOutputValue;
            // Example: 2.54 centimeters to pixels at 300 DPI uses a factor of 300 / 2.54, about
            // 118.11, and gives 300.
            double dConvertFactor = ConvertFactor(a_unitIn, a_unitOut, a_dDPI);

            // Convert and return
            dOutputValue = a_dValueIn * dConvertFactor;
            return dOutputValue;
        }

        /// <summary>
		/// This functions returns the conversion factor based on from-to scale and dpi
		/// </summary>
		/// <param name="a_unitIn">The unit of the incoming value.</param>
		/// <param name="a_unitOut">The unit of the resulting value.</param>
		/// <param name="a_dDPI">The dpi if we're going to be converting to/from pixels.</param>
		/// <returns>The factor to multiply an incoming value by to get the resulting value.</returns>
		public static double ConvertFactor(Unit a_unitIn, Unit a_unitOut, double a_dDPI)
		{
			// Default - convert 1 unit to 1 unit.
			double result = 1;

			// If this is true, don't convert anything!
			if (a_unitIn == a_unitOut)
			{
				return result;
			}

			// Verify DPI
			if (a_dDPI <= 0.0)
			{
				throw new ArgumentOutOfRangeException();
			}
			
			// Each case gives the factor from a_unitIn to a_unitOut, and pixel conversions go
			// through inches and the DPI. A pair not listed leaves the factor at 1.
			switch(a_unitIn)
			{
				case Unit.Centimeters:
					switch(a_unitOut)
					{
						case Unit.Pixels:
							// At 300 DPI this is about 118.11 pixels per centimeter.
							result = INCHES_PER_CENTIMETER * a_dDPI;
							break;
						case Unit.Points:
							// 72 / 2.54, about 28.35 points per centimeter.
							result = POINTS_PER_CENTIMETER;
							break;
						case Unit.Inches:
							result = INCHES_PER_CENTIMETER;
							break;
                        case Unit.TwelveHundredthsOfAnInch:
                            result = INCHES_PER_CENTIMETER * 1200;
                            break;
					}
					break;

				case Unit.Pixels:
					switch(a_unitOut)
					{
						case Unit.Centimeters:
							result = CENTIMETERS_PER_INCH / a_dDPI;
							break;
						case Unit.Points:
							result = POINTS_PER_INCH / a_dDPI;
							break;
						case Unit.Inches:
							result = 1 / a_dDPI;
							break;
                        case Unit.TwelveHundredthsOfAnInch:
                            // At 300 DPI one pixel is 1200 / 300 = 4 twelve-hundredths of an inch.
                            result = 1200 / a_dDPI;
                            break;
					}
					break;

				case Unit.Points:
					switch(a_unitOut)
					{
						case Unit.Centimeters:
							result = CENTIMETERS_PER_POINT;
							break;
						case Unit.Pixels:
							result = INCHES_PER_POINT * a_dDPI;
							break;
						case Unit.Inches:
							result = INCHES_PER_POINT;
							break;
                        case Unit.TwelveHundredthsOfAnInch:
                            result = INCHES_PER_POINT * 1200;
                            break;
					}
					break;

				case Unit.Inches:
					switch(a_unitOut)
					{
						case Unit.Centimeters:
							result = CENTIMETERS_PER_INCH;
							break;
						case Unit.Pixels:
							result = a_dDPI;
							break;
						case Unit.Points:
							result = POINTS_PER_INCH;
							break;
                        case Unit.TwelveHundredthsOfAnInch:
                            result = 1200;
                            break;
					}
					break;

                case Unit.TwelveHundredthsOfAnInch:
                    switch (a_unitOut)
                    {
                        case Unit.Centimeters:
                            // 2.54 / 1200, about 0.0021 centimeters per unit.
                            result = CENTIMETERS_PER_INCH / 1200;
                            break;
                        case Unit.Pixels:
                            result = a_dDPI / 1200;
                            break;
                        case Unit.Points:
                            result = POINTS_PER_INCH / 1200;
                            break;
                        case Unit.Inches:
                            result = 1.0 / 1200;
                            break;
                    }
                    break;

                default:
					{
						break;
					}
			}

			return result;
		}
		#endregion
	};
}
