// Stand-in for the IDRSNET OCR engine (a commercial native OCR SDK with licensed modules, not on
// NuGet). It has the names 012_InkjetCore/src/OCR calls. Its licensing always refuses: setting up
// a module throws IDRSException with the "software key" error, so no module is ever ready and
// the project's OCR code takes its own "not configured" path. It holds no key and accepts none.
using System;
using System.Collections.Generic;

namespace IDRSNET
{
    public enum ModuleTypes
    {
        DRS,
        Preprocessing,
        FormattingLite,
        Formatting,
        ImageFile,
        BarCode,
    }

    public class IDRSException : Exception
    {
        public IDRSException(int errorCode, string message) : base(message)
        {
            IDRSErrorCode = errorCode;
        }

        public int IDRSErrorCode { get; private set; }
    }

    /// <summary>
    /// The licence settings of one module.
    /// </summary>
    public abstract class License
    {
        protected License(int extensionCount)
        {
            ExtensionsToLoad = new bool[extensionCount];
            ExtensionsSoftwareKeys = new string[extensionCount];
        }

        public string SoftwareKey { get; set; }

        public bool[] ExtensionsToLoad { get; private set; }

        public string[] ExtensionsSoftwareKeys { get; private set; }

        public string ResourcesPath { get; set; }

        public int LicenseType { get; set; }
    }

    public class LicenseDRS : License { public LicenseDRS() : base(5) { } }
    public class LicenseBarCode : License { public LicenseBarCode() : base(1) { } }
    public class LicensePreprocessing : License { public LicensePreprocessing() : base(1) { } }
    public class LicenseFormatting : License { public LicenseFormatting() : base(2) { } }
    public class LicenseFormattingLite : License { public LicenseFormattingLite() : base(2) { } }
    public class LicenseImageFile : License { public LicenseImageFile() : base(1) { } }
    public class LicenseLeadtools : License { public LicenseLeadtools() : base(1) { } }
    public class LicenseSnowbound : License { public LicenseSnowbound() : base(1) { } }

    /// <summary>
    /// Loads and unloads the engine's modules. Every licence is refused, so no module loads.
    /// </summary>
    public static class IDRSManager
    {
        public static void SetupModule(ModuleTypes module, License license)
        {
            // This throws for every key, even a valid one, unlike the real engine, which loads a
            // module whose key is valid. Because of that, every constructor below throws
            // IDRSException 1001.
            throw new IDRSException(1203, "The software key for module " + module + " is not valid.");
        }

        public static bool IsModuleReady(ModuleTypes module)
        {
            return false;
        }

        public static void Unload()
        {
        }

        internal static void CheckReady(ModuleTypes module)
        {
            if (!IsModuleReady(module))
            {
                throw new IDRSException(1001, "Module " + module + " is not set up.");
            }
        }
    }

    public class OCRContext : IDisposable
    {
        public OCRContext(int language)
        {
            IDRSManager.CheckReady(ModuleTypes.DRS);
            Language = language;
        }

        public int Language { get; private set; }

        public void Dispose()
        {
        }
    }

    public class Page : IDisposable
    {
        public Page()
        {
            IDRSManager.CheckReady(ModuleTypes.DRS);
        }

        public void LoadSourceImage(string path)
        {
            IDRSManager.CheckReady(ModuleTypes.ImageFile);
        }

        public void Dispose()
        {
        }
    }

    public class PageCollection : List<Page>
    {
    }

    public class Reader : IDisposable
    {
        public Reader()
        {
            IDRSManager.CheckReady(ModuleTypes.DRS);
        }

        public void SetOCRParameters(OCRContext context)
        {
        }

        public void SetBinarizationParameters(bool smoothColorImage, bool keepBitonal, bool adaptiveThreshold, byte threshold)
        {
        }

        public void SetOrientationDetectionParameters(bool detectOrientation, bool rotatePage)
        {
        }

        public void ReadFmt(Page page)
        {
            IDRSManager.CheckReady(ModuleTypes.DRS);
        }

        public void Dispose()
        {
        }
    }

    public class ImgProcessor : IDisposable
    {
        public ImgProcessor()
        {
            IDRSManager.CheckReady(ModuleTypes.Preprocessing);
        }

        public void Deskew(Page page)
        {
        }

        public void Dispose()
        {
        }
    }
}

namespace IDRSNET.FormatLite
{
    using System;

    public abstract class OutputParameters : IDisposable
    {
        protected OutputParameters()
        {
            IDRSManager.CheckReady(ModuleTypes.FormattingLite);
        }

        public void Dispose()
        {
        }
    }

    public class SearchablePDFOutputParameters : OutputParameters
    {
    }

    public class EditableRTFOutputParameters : OutputParameters
    {
    }

    public class FormatLite : IDisposable
    {
        public FormatLite()
        {
            IDRSManager.CheckReady(ModuleTypes.FormattingLite);
        }

        public void Format(string outputFile, OutputParameters parameters, PageCollection pages)
        {
            IDRSManager.CheckReady(ModuleTypes.FormattingLite);
        }

        public void Dispose()
        {
        }
    }
}
