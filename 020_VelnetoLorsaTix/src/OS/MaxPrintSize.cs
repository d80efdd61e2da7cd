using System;

namespace Velneto.LorsaTix.OS
{
	/// <summary>
	/// Maximum print size for a number of pixels
	/// </summary>
	public class MaxPrintSize
	{
		/// <summary>Constructor for MaxPrintSize</summary>
		/// <param name="a_dNumberOfPixels">Number of pixels</param>
		/// <param name="a_dHeight">maximum print height</param>
		/// <param name="a_dWidth">maximum print width</param>
		public MaxPrintSize(double a_dNumberOfPixels, double a_dHeight, double a_dWidth)
		{
			m_dNumberOfPixels = a_dNumberOfPixels;
			m_dMaxHeight = a_dHeight;
			m_dMaxWidth = a_dWidth;
		}

		/// <summary>Converts scan dimensions to print width and height</summary>
		/// <param name="a_dScanWidth">Width of scan.</param>
		/// <param name="a_dScanHeight">Height of the scan.</param>
		/// <param name="a_unit">Instance of units class</param>
		/// <param name="a_dDPI">DPI scan is imaged at.</param>
		/// <returns>Maximum print width and height.</returns>
		public static MaxPrintSize FromScanSize(double a_dScanWidth, double a_dScanHeight, Units.Unit a_unit, double a_dDPI)
		{
			//convert the scan size into pixels
			double dWidthInPixel = Units.Convert(a_unit, Units.Unit.Pixels, a_dScanWidth, a_dDPI);
			double dHeightInPixel = Units.Convert(a_unit, Units.Unit.Pixels, a_dScanHeight, a_dDPI);

			double dPixels = dWidthInPixel * dHeightInPixel;

			//get the pixels from the print scale table
			dWidthInPixel = 0;
			dHeightInPixel = 0;
			// Searches from the largest entry down and takes the first one the scan's pixel count
			// reaches, which relies on the table being sorted ascending. For example, 1,000,000
			// pixels matches 866400, giving 6 by 4 inches.
			for (int iCounter = m_maxprintsize.Length - 1;iCounter > -1;iCounter--)
			{
				if ( dPixels >= m_maxprintsize[iCounter].NumberOfPixels) 
				{
					// we found what we were looking for
					dHeightInPixel = m_maxprintsize[iCounter].MaxHeight;
					dWidthInPixel = m_maxprintsize[iCounter].MaxWidth;
					dPixels = m_maxprintsize[iCounter].NumberOfPixels;
					break;
				}
			}

			// The table values are inches, so the conversion is from Inches into the caller's
			// unit, not from Pixels.
			dWidthInPixel = Units.Convert(Units.Unit.Inches, a_unit, dWidthInPixel, a_dDPI);
			dHeightInPixel = Units.Convert(Units.Unit.Inches, a_unit, dHeightInPixel, a_dDPI);
	
			MaxPrintSize maxPrintSize = new MaxPrintSize(dPixels, dHeightInPixel, dWidthInPixel); 
			return maxPrintSize; 
		}

		/// <summary>
		/// Property NumberOfPixels. 
		/// </summary> 
		/// <value>The NumberOfPixels for the current scale setting (Scale).</value> 
		public double NumberOfPixels 
		{
			set { m_dNumberOfPixels = value;}
			get { return m_dNumberOfPixels;}
		}

		/// <summary>
		/// Property MaxWidth. 
		/// </summary> 
		/// <value>The MaxWidth for the current scale setting (Scale).</value> 
		public double MaxWidth
		{
			set { m_dMaxWidth = value;}
			get { return m_dMaxWidth;}
		}

		/// <summary>
		/// Property MaxHeight. 
		/// </summary> 
		/// <value>The MaxHeight for the current scale setting (Scale).</value> 
		public double MaxHeight
		{
			set { m_dMaxHeight = value;}
			get { return m_dMaxHeight;}
		}
		
		/// <summary>	Print size table.<br />
		///				Format: num pixels, max height, max width (in inches)<br />
		///				This is in ascending order based on number of pixels.</summary>
		private static MaxPrintSize [] m_maxprintsize = { new MaxPrintSize(631750, 5, 3.5), 
														   new MaxPrintSize(866400, 6, 4),
														   new MaxPrintSize(1263500, 7, 5),
														   new MaxPrintSize(2888000, 10, 8),
														   new MaxPrintSize(3375350, 11, 8.5) };
				


		/// <summary>	Number of pixels.	</summary>
		private double m_dNumberOfPixels;
		/// <summary>	Maximum print width.	</summary>
		private double m_dMaxWidth;
		/// <summary>	Maximum print height.	</summary>
		private double m_dMaxHeight;
	}
}
