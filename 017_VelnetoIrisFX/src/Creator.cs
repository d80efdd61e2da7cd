/*
 * Wraps native PDFCreator.dll exports to turn a list of TIFF file paths into one PDF or RTF file,
 * optionally with OCR. Each public method translates the caller's Languages value into the native
 * PdfLanguages code and delegates to a private overload. That overload validates the input, copies
 * the ArrayList into a string array, maps the quality enum to 0–2, looks up an OCR license path
 * beside the assembly and makes the native call. Success means the native function returned zero;
 * validation failures and caught managed exceptions yield false.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.IO;
using System.Reflection;

namespace Velneto.IrisFX
{
	/// <summary>
	/// Represents a method to create pdfs/rtfs.
	/// </summary>
	public class Creator
	{
		/// <summary>
		/// Native entry taking all input TIFF paths plus their count and writing a single output
		/// file; the int result counts as success only when zero.
		/// </summary>
		[DllImport("PDFCreator.dll",EntryPoint="Tiff2Pdf")]
		static private extern int Tiff2Pdf(string licensePath, string []fileList,int fileListSize,
										string outputFile, int pdfQuality, int lang, bool doOCR);

		/// <summary>
		/// Per-file variant with parallel input and output path arrays sharing one count.
		/// </summary>
		[DllImport("PDFCreator.dll",EntryPoint="Tiffs2Pdfs")]
		static private extern int Tiffs2Pdfs(string licensePath, string []fileList,string[] outfileList,
										int fileListSize,int pdfQuality, int lang, bool doOCR);

		[DllImport("PDFCreator.dll",EntryPoint="Tiff2Rtf")]
		static private extern int Tiff2Rtf(string licensePath, string []fileList,int fileListSize,
										string outputFile,int PDFQuality,int lang,bool doOCR);

		/// <summary>
		/// Maps the public Languages value onto the native language code before delegating. The two
		/// enums number their members differently, so a direct cast would pick the wrong language:
		/// JA_JP is 6 in Languages but 47 in PdfLanguages.
		/// </summary>
		public bool CreatePDF(ArrayList fileList,string outputFile, IrisFXDefs.PdfQuality pdfQuality,IrisFXDefs.Languages languages, bool doOCR)
		{
			IrisFXDefs.PdfLanguages outputLanguages;
			switch(languages)
			{
				case IrisFXDefs.Languages.DE_DE:
					outputLanguages = IrisFXDefs.PdfLanguages.DE_DE;
					break;
				case IrisFXDefs.Languages.EN_US:
					outputLanguages = IrisFXDefs.PdfLanguages.EN_US;
					break;
				case IrisFXDefs.Languages.ES_ES:
					outputLanguages = IrisFXDefs.PdfLanguages.ES_ES;
					break;
				case IrisFXDefs.Languages.FR_FR:
					outputLanguages = IrisFXDefs.PdfLanguages.FR_FR;
					break;
				case IrisFXDefs.Languages.IT_IT:
					outputLanguages = IrisFXDefs.PdfLanguages.IT_IT;
					break;
				case IrisFXDefs.Languages.JA_JP:
					outputLanguages = IrisFXDefs.PdfLanguages.JA_JP;
					break;
				case IrisFXDefs.Languages.KO_KR:
					outputLanguages = IrisFXDefs.PdfLanguages.KO_KR;
					break;
				case IrisFXDefs.Languages.NL_NL:
					outputLanguages = IrisFXDefs.PdfLanguages.NL_NL;
					break;
				case IrisFXDefs.Languages.PT_BR:
					outputLanguages = IrisFXDefs.PdfLanguages.PT_BR;
					break;
				case IrisFXDefs.Languages.RU_RU:
					outputLanguages = IrisFXDefs.PdfLanguages.RU_RU;
					break;
				case IrisFXDefs.Languages.TR_TR:
					outputLanguages = IrisFXDefs.PdfLanguages.TR_TR;
					break;
				case IrisFXDefs.Languages.ZH_CN:
					outputLanguages = IrisFXDefs.PdfLanguages.ZH_CN;
					break;
				case IrisFXDefs.Languages.ZH_TW:
					outputLanguages = IrisFXDefs.PdfLanguages.ZH_TW;
					break;
				// Any value outside the thirteen declared members, such as (Languages)20, falls
				// back to EN_US, code 0.
				default:
					outputLanguages = IrisFXDefs.PdfLanguages.EN_US;
					break;
			}
			return CreatePDF(fileList, outputFile, pdfQuality, outputLanguages, doOCR);
		}

		/// <summary>
		/// Returns false without touching native code when the list is null or empty or the output
		/// path is null or empty.
		/// </summary>
		private bool CreatePDF(ArrayList fileList,string outputFile, IrisFXDefs.PdfQuality pdfQuality,IrisFXDefs.PdfLanguages pdflanguages, bool doOCR)
		{
			int quality = 0;
			int retVal = 0;
			string licFile = "";
			string[] strArr = null;

			if (fileList == null || fileList.Count <= 0 || outputFile == null || outputFile == "")
				return false;

			bool ret = true;
			
			try
			{
				// ArrayList.ToArray(Type) throws InvalidCastException if any element is not a
				// string, so a mixed list ends here with false; null elements pass through.
				strArr = (string[])fileList.ToArray(typeof(string));
			}
			catch (System.Exception)
			{
				if (strArr != null)
					strArr = null;
				ret = false;
			}
			if (ret == false)
				return false;
			if (strArr == null || strArr.Length <= 0)
				return false;

			// The numbers match PdfQuality's own values, but this switch also clamps any undefined
			// value to 2, the Best setting.
			switch(pdfQuality)
			{
				case IrisFXDefs.PdfQuality.Good:
					quality = 0;
					break;
				case IrisFXDefs.PdfQuality.Better:
					quality = 1;
					break;
				case IrisFXDefs.PdfQuality.Best:
				default:
					quality = 2;
					break;
			}

			try
			{
				// An empty string is passed on when no license file exists beside the assembly.
				licFile = GetLicenseFile();
				// A missing DLL or entry point raises an exception on this call, which is caught
				// below and reported as false.
				retVal = Tiff2Pdf(licFile, strArr,strArr.Length,outputFile,quality, (int)pdflanguages,doOCR);
			}
			catch(System.Exception e)
			{
				Console.WriteLine(e.Message);
				return false;
			}
			strArr = null;
			return (retVal == 0);
		}

		/// <summary>
		/// Same language translation as the public CreatePDF, then routed to the RTF path with the
		/// same quality codes.
		/// </summary>
		public bool CreateRTF(ArrayList fileList,string outputFile,IrisFXDefs.PdfQuality pdfQuality, IrisFXDefs.Languages languages, bool doOCR)
		{
			IrisFXDefs.PdfLanguages outputLanguages;
			switch(languages)
			{
				case IrisFXDefs.Languages.DE_DE:
					outputLanguages = IrisFXDefs.PdfLanguages.DE_DE;
					break;
				case IrisFXDefs.Languages.EN_US:
					outputLanguages = IrisFXDefs.PdfLanguages.EN_US;
					break;
				case IrisFXDefs.Languages.ES_ES:
					outputLanguages = IrisFXDefs.PdfLanguages.ES_ES;
					break;
				case IrisFXDefs.Languages.FR_FR:
					outputLanguages = IrisFXDefs.PdfLanguages.FR_FR;
					break;
				case IrisFXDefs.Languages.IT_IT:
					outputLanguages = IrisFXDefs.PdfLanguages.IT_IT;
					break;
				case IrisFXDefs.Languages.JA_JP:
					outputLanguages = IrisFXDefs.PdfLanguages.JA_JP;
					break;
				case IrisFXDefs.Languages.KO_KR:
					outputLanguages = IrisFXDefs.PdfLanguages.KO_KR;
					break;
				case IrisFXDefs.Languages.NL_NL:
					outputLanguages = IrisFXDefs.PdfLanguages.NL_NL;
					break;
				case IrisFXDefs.Languages.PT_BR:
					outputLanguages = IrisFXDefs.PdfLanguages.PT_BR;
					break;
				case IrisFXDefs.Languages.RU_RU:
					outputLanguages = IrisFXDefs.PdfLanguages.RU_RU;
					break;
				case IrisFXDefs.Languages.TR_TR:
					outputLanguages = IrisFXDefs.PdfLanguages.TR_TR;
					break;
				case IrisFXDefs.Languages.ZH_CN:
					outputLanguages = IrisFXDefs.PdfLanguages.ZH_CN;
					break;
				case IrisFXDefs.Languages.ZH_TW:
					outputLanguages = IrisFXDefs.PdfLanguages.ZH_TW;
					break;
				default:
					outputLanguages = IrisFXDefs.PdfLanguages.EN_US;
					break;
			}
			return CreateRTF(fileList, outputFile, pdfQuality, outputLanguages, doOCR);
		}

		/// <summary>
		/// As in CreatePDF, true only when Tiff2Rtf returns zero and no managed
		/// exception was raised.
		/// </summary>
		private bool CreateRTF(ArrayList fileList,string outputFile,IrisFXDefs.PdfQuality pdfQuality, IrisFXDefs.PdfLanguages language, bool doOCR)
		{
			int quality = 0;
			int retVal = 0;
			string licFile = "";
			string[] strArr = null;

			//in order to call OCR the IDRSKDK_PLUS directory next to this assembly must exist and must contain license file
			//idrskdk_ocr.lic for Non-Asian OCR license or idrskdk_ocrasian.lic for Asian OCR license
			//the Asian license is used if both license files exist

			if (fileList == null || fileList.Count <= 0 || outputFile == null || outputFile == "")
				return false;

			bool ret = true;
			
			try
			{
				strArr = (string[])fileList.ToArray(typeof(string));
			}
			catch (System.Exception)
			{
				if (strArr != null)
					strArr = null;
				ret = false;
			}
			if (ret == false)
				return false;
			if (strArr == null || strArr.Length <= 0)
				return false;

			switch(pdfQuality)
			{
				case IrisFXDefs.PdfQuality.Good:
					quality = 0;
					break;
				case IrisFXDefs.PdfQuality.Better:
					quality = 1;
					break;
				case IrisFXDefs.PdfQuality.Best:
				default:
					quality = 2;
					break;
			}

			try
			{
				licFile = GetLicenseFile();
				// fileList.Count equals strArr.Length here because the array was copied from that
				// list just above.
				retVal = Tiff2Rtf(licFile, strArr,fileList.Count,outputFile,quality, (int)language,doOCR);
			}
			catch (System.Exception e)
			{
				// Unlike the PDF path, the whole exception including its stack trace is written,
				// not just the message.
				Console.WriteLine("\nException in Tiff2RTF: {0}", e);
				return false;
			}
			return (retVal == 0);
		}

		/// <summary>
		/// Looks in the IDRSKDK_PLUS folder beside the executing assembly, checking the Asian file
		/// first so it wins when both exist. Returns the full path, or an empty string when neither
		/// is found.
		/// </summary>
		private string GetLicenseFile()
		{
			string licenseLocation = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
			// Backslash separators are appended directly, so the path follows Windows conventions.
			licenseLocation += "\\IDRSKDK_PLUS\\";

			if (File.Exists(licenseLocation + IrisFXDefs.OCR_ASIAN_LICENSE))
			{
				Console.WriteLine("\nUsing Asian License\n");
				return (licenseLocation + IrisFXDefs.OCR_ASIAN_LICENSE);
			}
			if (File.Exists(licenseLocation + IrisFXDefs.OCR_LICENSE))
			{
				Console.WriteLine("\nUsing non-Asian License\n");
				return (licenseLocation + IrisFXDefs.OCR_LICENSE);
			}
			return "";
		}
	}
}
