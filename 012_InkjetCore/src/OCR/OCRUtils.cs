/*
 * Configures and drives an OCR engine through the IDRSNET library. SetupIDRS fills in license
 * objects for four modules, unloads anything already loaded, then sets up each licensed module; it
 * returns 0 on success or -2 when module setup fails. IsIDRSReady then checks that the DRS and
 * FormattingLite modules are loaded. ExecuteOCRPDF and ExecuteOCRRTF hand a file list to
 * SearchablePDF or EditableRTF and return the result of Run, and UnloadIDRS releases the modules.
 * GetCurrentUILanguage converts the current thread's UI culture into a numeric language code.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using Inkjet.Diagnostics.Logging;
using IDRSNET;
using System.Resources;
using Inkjet.Core;

namespace Inkjet.Core.OCR
{
    public class OCRUtils
    {
        /// <summary>
        /// this method show how to initialize the different modules by their software key.
        /// </summary>
        public static int SetupIDRS()
        {
            // License type value assigned to each configured license at the end of the first try
            // block.
            int iLicenseType = 0;
            LicenseDRS oDRSLicense = new LicenseDRS();
            LicenseBarCode oBarCodeLicense = new LicenseBarCode();
            LicensePreprocessing oPreProcessingLicense = new LicensePreprocessing();
            LicenseFormatting oFormattingLicense = new LicenseFormatting();
            LicenseFormattingLite oFormattingLiteLicense = new LicenseFormattingLite();
            LicenseImageFile oImageFileLicense = new LicenseImageFile();
            LicenseLeadtools oLeadtoolsLicense = new LicenseLeadtools();
            LicenseSnowbound oSnowboundLicense = new LicenseSnowbound();

            // These flags decide which modules the second try block sets up. Each is set true
            // before its license is filled in, and all are reset if filling in any license throws.
            bool isDRSLicensed = false;
            bool isPreProcessingLicensed = false;
            bool isFormattingLiteLicensed = false;
            bool isImageFileLicensed = false;

            //check your modules license
            try
            {
                //----------- setup to use the DRS module -----------//
                iLicenseType = 2;

                isDRSLicensed = true;
                if (isDRSLicensed)
                {
                    oDRSLicense.SoftwareKey = "<DRS_SOFTWARE_KEY>";
                    // Disables every DRS extension slot, indexes 0 to 4, and clears its extension
                    // key.
                    for (int i = 0; i < 5; i++)  //// five extentions are available.
                    {
                        oDRSLicense.ExtensionsToLoad[i] = false;
                        oDRSLicense.ExtensionsSoftwareKeys[i] = string.Empty;
                    }
                    // Resources are looked for in an IDRSKDK_PLUS folder beside the running
                    // assembly; the path is built by string concatenation with backslashes.
                    oDRSLicense.ResourcesPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\IDRSKDK_PLUS\";
                }

                //----------- setup to use the PreProcessing module -----------//
                isPreProcessingLicensed = true;
                if (isPreProcessingLicensed)
                {
                    oPreProcessingLicense.SoftwareKey = "<PREPROCESSING_SOFTWARE_KEY>";
                    for (int i = 0; i < 1; i++)  //// one extention is available.
                    {
                        oPreProcessingLicense.ExtensionsToLoad[i] = false;
                        oPreProcessingLicense.ExtensionsSoftwareKeys[i] = string.Empty;
                    }
                }

                //----------- setup to use the Formatting-Lite module -----------//
                isFormattingLiteLicensed = true;
                if (isFormattingLiteLicensed)
                {
                    oFormattingLiteLicense.SoftwareKey = "<FORMATTING_LITE_SOFTWARE_KEY>";
                    //this module contains two extentions that provide much more output formats    
                    oFormattingLiteLicense.ExtensionsToLoad[0] = true;
                    oFormattingLiteLicense.ExtensionsSoftwareKeys[0] = "<FORMATTING_LITE_SEARCHABLE_PDF_SOFTWARE_KEY>";

                    // Both FormattingLite extension slots are enabled, each with its own key.
                    oFormattingLiteLicense.ExtensionsToLoad[1] = true;
                    oFormattingLiteLicense.ExtensionsSoftwareKeys[1] = "<FORMATTING_LITE_EDITABLE_RTF_SOFTWARE_KEY>";
                }

                //----------- setup to use the ImageFile module  -----------//
                isImageFileLicensed = true;
                if (isImageFileLicensed)
                {
                    oImageFileLicense.SoftwareKey = "<IMAGE_FILE_SOFTWARE_KEY>";
                    //this extention will enable the module to read the JPEG input format
                    oImageFileLicense.ExtensionsToLoad[0] = true;
                    oImageFileLicense.ExtensionsSoftwareKeys[0] = "<IMAGE_FILE_JPEG_SOFTWARE_KEY>";
                }

                //set the license type on every license.
                oDRSLicense.LicenseType = oBarCodeLicense.LicenseType = oPreProcessingLicense.LicenseType = oFormattingLiteLicense.LicenseType =
                oImageFileLicense.LicenseType = iLicenseType;
            }
            catch (Exception ex)
            {
                // Any failure while filling in licenses sets every flag false and replaces every
                // license with a new default object. The second block then loads no module, and
                // SetupIDRS still returns 0.
                isDRSLicensed = false;
                isPreProcessingLicensed = false;
                isFormattingLiteLicensed = false;
                isImageFileLicensed = false;

                oDRSLicense = new LicenseDRS();
                oBarCodeLicense = new LicenseBarCode();
                oPreProcessingLicense = new LicensePreprocessing();
                oFormattingLicense = new LicenseFormatting();
                oFormattingLiteLicense = new LicenseFormattingLite();
                oImageFileLicense = new LicenseImageFile();
                oLeadtoolsLicense = new LicenseLeadtools();
                oSnowboundLicense = new LicenseSnowbound();

                LoggerManager.Write(ex.ToString(), LogPriority.Low, LogCategory.Exception);
            }

            // Load all required modules for this implementation          
            string sModuleName = "";
            // sModuleName records the module being set up so the error message can name it; it
            // stays empty if UnloadIDRS itself throws.
            try
            {
                //this will unload all previously loaded modules and extentions
                UnloadIDRS();

                // Modules are set up in a fixed order: DRS, Preprocessing, FormattingLite,
                // ImageFile.
                if (isDRSLicensed)
                {
                    sModuleName = "ModuleTypes.DRS";
                    IDRSManager.SetupModule(ModuleTypes.DRS, oDRSLicense);
                }

                if (isPreProcessingLicensed)
                {
                    sModuleName = "ModuleTypes.Preprocessing";
                    IDRSManager.SetupModule(ModuleTypes.Preprocessing, oPreProcessingLicense);
                }

                if (isFormattingLiteLicensed)
                {
                    sModuleName = "ModuleTypes.FormattingLite";
                    IDRSManager.SetupModule(ModuleTypes.FormattingLite, oFormattingLiteLicense);
                }

                if (isImageFileLicensed)
                {
                    sModuleName = "ModuleTypes.ImageFile";
                    IDRSManager.SetupModule(ModuleTypes.ImageFile, oImageFileLicense);
                }
            }
            catch (IDRSException ex)
            {
                // Only IDRSException is caught, so any other exception from setup leaves this
                // method. The five listed error codes get a software-key hint appended, and any
                // other code gets a settings hint.
                string szError = String.Format("\tERROR - Setting up {0} failed.", sModuleName);
                switch (ex.IDRSErrorCode)
                {
                    case 1203:
                    case 1303:
                    case 1403:
                    case 1504:
                    case 1604:
                        szError += " Please check your software keys.";
                        break;
                    default:
                        szError += " Please check your settings and your license type.";
                        break;
                }

                LoggerManager.Write(szError, LogPriority.Low, LogCategory.Exception);

                // Unloads again so that modules set up before the failing one are not left loaded.
                IDRSManager.Unload();
                return -2;  //Fail to setup engine
            }

            return 0; //Success
        }

        /// <summary>
        /// Returns false when DRS or FormattingLite is not ready, or when the check throws
        /// IDRSException; Preprocessing and ImageFile are not checked. Both checks run, so each
        /// missing module is logged.
        /// </summary>
        public static bool IsIDRSReady()
        {
            bool bReady = true;
            try
            {
                if (!IDRSManager.IsModuleReady(ModuleTypes.DRS))
                {
                    LoggerManager.Write("This sample requires the DRS module to work.", LogPriority.Low, LogCategory.Exception);
                    bReady = false;
                }

                if (!IDRSManager.IsModuleReady(ModuleTypes.FormattingLite))
                {
                    LoggerManager.Write("This sample requires the formatting lite module to work.", LogPriority.Low, LogCategory.Exception);
                    bReady = false;
                }
            }
            catch (IDRSException e)
            {
                bReady = false;
                LoggerManager.Write(e.ToString(), LogPriority.High, LogCategory.Exception);
            }

            return bReady;
        }

        /// <summary>
        /// Also called at the start of SetupIDRS, so setup begins from an engine with no modules
        /// loaded.
        /// </summary>
        public static void UnloadIDRS()
        {
            IDRSManager.Unload();
        }

        /// <summary>
        /// execute OCR PDF
        /// </summary>
        public static bool ExecuteOCRPDF(string[] fileList, int fileListSize, string outputFile, int pdfQuality, int lang)
        {
            // fileList, fileListSize, pdfQuality and lang are forwarded unchanged, and the result
            // is whatever Run returns.
            var ocr = new SearchablePDF(fileList, fileListSize, outputFile, pdfQuality, lang);

            return ocr.Run();
        }

        /// <summary>
        /// execute OCR RTF
        /// </summary>
        public static bool ExecuteOCRRTF(string[] fileList, int fileListSize, string outputFile, int pdfQuality, int lang)
        {
            // Same as ExecuteOCRPDF but builds an EditableRTF; pdfQuality is still passed on.
            var ocr = new EditableRTF(fileList, fileListSize, outputFile, pdfQuality, lang);

            return ocr.Run();
        }

        /// <summary>
        /// Switches on the LCID of the current thread's UI culture; any LCID not listed yields 0,
        /// as 1033 and 2057 do.
        /// </summary>
        public static int GetCurrentUILanguage()
        {
            int language;

            var culture = Thread.CurrentThread.CurrentUICulture;
            var lcid = culture.LCID;

            switch (lcid)
            { 
                case 1033:  // 1033, 2057
                   language = 0;
                   break;
                case 2057:  // 1033, 2057
                   language = 0;
                   break;
                case 1036:  // 1036 
                   language = 2;
                   break;
                case 1040:  // 1040
                   language = 4;
                   break;
                case 1031:  // 1031
                   language = 1;
                   break;
                case 1034:  // 1034 
                   language = 3;
                   break;
                case 1046:  // 1046 
                   language = 10;
                   break;
                case 1043:  // 1043 
                   language = 9;
                   break;
                case 1030:  // 1030 
                   language = 7;
                   break;
                case 1035:  // 1035 
                   language = 24;
                   break;
                case 1053:  // 1053 
                   language = 6;
                   break;
                case 2068:  // 2068 
                   language = 8;
                   break;
                default: //1033, 2057
                   language = 0;
                   break;
            }    
            
            return language;
        }
    }
}
