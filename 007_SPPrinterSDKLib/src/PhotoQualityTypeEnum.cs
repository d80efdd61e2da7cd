/*
 * Quality levels numbered 0 to 2. The PHOTO_QUALITY_ names are aliases, so PHOTO_QUALITY_BEST
 * equals ekPQ_Presentation, which is 2.
 */
using System.Runtime.InteropServices;

namespace SPPrinterSDKLib {

	[Guid("30C2C40D-DCFB-411E-80EC-D83CCC3B304A")]
	public enum PhotoQualityTypeEnum {
		ekPQ_Draft,
		ekPQ_Normal,
		ekPQ_Presentation,
		PHOTO_QUALITY_DRAFT = ekPQ_Draft,
		PHOTO_QUALITY_NORMAL = ekPQ_Normal,
		PHOTO_QUALITY_BEST = ekPQ_Presentation
	}
}
