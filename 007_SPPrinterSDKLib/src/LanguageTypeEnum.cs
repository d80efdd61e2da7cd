/*
 * Lists languages as an enum whose implicit values count up from 0, so ekL_English is 0 and
 * ekL_BrazilianPortuguese is 14.
 */
using System.Runtime.InteropServices;

namespace SPPrinterSDKLib {

	[Guid("B12CDC40-EFE9-42D4-A6CC-0ACBCA55208B")]
	public enum LanguageTypeEnum {
		ekL_English,
		ekL_InternationalEnglish,
		ekL_French,
		ekL_Spanish,
		ekL_German,
		ekL_Italian,
		ekL_Portuguese,
		ekL_Danish,
		ekL_Finnish,
		ekL_Swedish,
		ekL_CanadianFrench,
		ekL_BokmalNorwegian,
		ekL_CastilianSpanish,
		ekL_Dutch,
		ekL_BrazilianPortuguese
	}
}
