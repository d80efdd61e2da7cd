/*
 * Rendering modes 0 and 1. Color and GrayScale alias ekPR_Color and ekPR_Grayscale.
 */
using System.Runtime.InteropServices;

namespace SPPrinterSDKLib {

	[Guid("9BF6DC76-DD10-4915-BA0F-501AD9FA1EBE")]
	public enum PhotoRenderingTypeEnum {
		ekPR_Color,
		ekPR_Grayscale,
		Color = ekPR_Color,
		GrayScale = ekPR_Grayscale
	}
}
