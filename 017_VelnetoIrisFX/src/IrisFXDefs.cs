/*
 * Holds the constants and enums shared with Creator: OCR license file names, the public language
 * list, native language codes and quality levels.
 */
namespace Velneto.IrisFX
{
	/// <summary>
	/// Summary description for IrisFXDefs.
	/// </summary>
	public class IrisFXDefs
	{
		public const string OCR_LICENSE = "idrskdk_ocr.lic";
		public const string OCR_ASIAN_LICENSE = "idrskdk_ocrasian.lic";

		public enum Languages
		{
			DE_DE = 0,
			NL_NL,
			EN_US,
			ES_ES,
			FR_FR,
			IT_IT,
			JA_JP,
			PT_BR,
			ZH_CN,
			ZH_TW,
			KO_KR,
			RU_RU,
			TR_TR
		};
		
		/// <summary>
		/// These numbers are sent to the native call as its lang argument, so changing one changes
		/// the language requested.
		/// </summary>
		public enum PdfLanguages
		{
			DE_DE		= 1,
			NL_NL		= 9,
			EN_US		= 0,
			ES_ES		= 3,
			FR_FR		= 2,
			IT_IT		= 4,
			JA_JP		= 47,
			PT_BR		= 11,
			ZH_CN		= 49,
			ZH_TW		= 50,
			KO_KR		= 48,
			RU_RU		= 26,
			TR_TR		= 25
		}

		public enum PdfQuality			
		{
			Good		= 0,
			Better		= 1,
			Best		= 2
		}

		public IrisFXDefs()
		{

		}

	}
}
