/*
 * Static helpers for printing through Windows drivers. Two methods convert between inches and
 * pixels with a Graphics object's horizontal or vertical DPI. Duplex and multipage queries lock a
 * printer's DEVMODE through Win32 wrappers and read its public fields or the driver's private
 * area. On a 64-bit OS they instead run GetX64DeviceCapabilities.exe from the install directory
 * and parse its standard output. The rest locate or unpack the print template XML beside the
 * assembly and start printer discovery by loading a setup utility assembly through reflection.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using Inkjet.Configuration;
using Inkjet.Diagnostics;
using Inkjet.Diagnostics.Logging;
using Inkjet.Hardware;
using Inkjet.Utilities;
using Velneto.LorsaTix.OS;
using Unit = Velneto.LorsaTix.OS.Units.Unit;

namespace Inkjet.Printing
{
    public class Utilities
    {
        #region method

        /// <summary>
        /// Gets pixels count from inches.
        /// </summary>
        /// <param name="graphics">Graphics device to RenderSurface.</param>
        /// <param name="inches">inches.</param>/// 
        /// <param name="xDirection">direction.</param>
        /// <returns>Pixels count.</returns>
        public static float GetPixelsFromInches(Graphics graphics, float inches, bool xDirection)
        {
            float dpi = 1;
            // xDirection picks DpiX, otherwise DpiY, since a device can have different resolutions
            // per axis; graphics must not be null.
            if (xDirection)
            {
                dpi = graphics.DpiX;
            }
            else
            {
                dpi = graphics.DpiY;
            }
            float renderPixels = (float)Units.Convert(Unit.Inches, Unit.Pixels, inches, dpi);
            return renderPixels;
        }


        /// <summary>
        /// Gets inches from pixels.
        /// </summary>
        /// <param name="graphics">Graphics device to RenderSurface.</param>
        /// <param name="pixels">Pixels</param>
        /// <param name="xDirection">direction.</param>
        /// <returns>Inches.</returns>
        public static float GetInchesFromPixels(Graphics graphics, float pixels, bool xDirection)
        {
            float dpi = 1;
            if (xDirection)
            {
                dpi = graphics.DpiX;
            }
            else
            {
                dpi = graphics.DpiY;
            }
            float renderPixels = (float)Units.Convert(Unit.Pixels, Unit.Inches, pixels, dpi);
            return renderPixels;
        }

        /// <summary>
        /// Throws ArgumentException for a null or empty name. A dmDuplex other than 1,
        /// DMDUP_SIMPLEX in the Windows DEVMODE definition, means the DEVMODE asks for two-sided
        /// printing and is reported as Hardware; simplex falls back to
        /// GetDuplexTypeForLegacyPrinter, which opens its own DEVMODE copy.
        /// </summary>
        public static DuplexType GetDuplexType(string printerName)
        {
            if (string.IsNullOrEmpty(printerName))
            {
                throw new ArgumentException("printerName is null or empty.", "printerName");
            }
            var duplexType = DuplexType.None;
            IntPtr hdevmode = Win32.GetHdevmode(printerName);
            var pDevMode = Win32.GlobalLock(hdevmode);
            try
            {
                var dm = (Win32.DevMode)Marshal.PtrToStructure(pDevMode, typeof(Win32.DevMode));
                if (dm.dmDuplex != 1)
                {
                    duplexType = DuplexType.Hardware;
                }
                else
                {
                    duplexType = GetDuplexTypeForLegacyPrinter(printerName);
                }
                Win32.GlobalUnlock(pDevMode);
                return duplexType;
            }
            finally
            {
                // Frees the handle returned by GetHdevmode even when reading the structure throws.
                Win32.GlobalFree(hdevmode);
            }
        }

        /// <summary>
        /// Returns the helper's integer output, or -1 when the helper cannot start, prints nothing,
        /// or prints something that is not an integer; every exception is swallowed here.
        /// </summary>
        public static int GetX64DeviceCapabilitiesOffset(string printername, string offsettype)
        {
            int outputValue = -1;
            try
            {
                Trace.WriteLine("64 bit OS...");
                var getX64DeviceCapabilities = new Process();
                getX64DeviceCapabilities.StartInfo.FileName = Path.Combine(Util.GetInstallDirectory(), "GetX64DeviceCapabilities.exe");
                // Printer name and field are each wrapped in quotes, with inner quotes escaped, so
                // names with spaces reach the helper as one argument.
                string arguments = string.Format("/p \"{0}\" /f \"{1}\"", EscapeArgument(printername), EscapeArgument(offsettype));
                getX64DeviceCapabilities.StartInfo.Arguments = arguments;
                getX64DeviceCapabilities.StartInfo.RedirectStandardOutput = true;
                getX64DeviceCapabilities.StartInfo.RedirectStandardInput = true;
                getX64DeviceCapabilities.StartInfo.UseShellExecute = false;
                getX64DeviceCapabilities.StartInfo.CreateNoWindow = true;
                getX64DeviceCapabilities.Start();
                // Reads all output before WaitForExit so a full redirected pipe cannot block the
                // helper while this process waits for it to exit.
                string result = getX64DeviceCapabilities.StandardOutput.ReadToEnd();
                getX64DeviceCapabilities.WaitForExit();
                string output = result.Trim();
                outputValue = Convert.ToInt32(output);
            }
            catch (Exception)
            {
            }
            return outputValue;
        }

        /// <summary>
        /// Asks the driver where duplex data sits inside the DEVMODE, through the helper on a
        /// 64-bit OS or with DC_DUPLEXTYPE_OFFSET in process otherwise. A negative offset, which
        /// includes any helper failure, falls back to the public dmDuplex field: 1 gives None,
        /// anything else Hardware, and a read error leaves None.
        /// </summary>
        public static DuplexType GetDuplexTypeForLegacyPrinter(string printerName)
        {
            if (string.IsNullOrEmpty(printerName))
            {
                throw new ArgumentException("printerName is null or empty.", "printerName");
            }
            // hdevmode is replaced by the locked pointer, which both the DeviceCapabilities call
            // and the raw reads below use; the finally block unlocks it.
            IntPtr hdevmode = Win32.GetHdevmode(printerName);
            hdevmode = Win32.GlobalLock(hdevmode);
            try
            {
                int offSet = -1;
                if (OperatingSystemUtility.Is64Bit)
                {
                    offSet = GetX64DeviceCapabilitiesOffset(printerName, "DUPLEXTYPE");
                }
                else
                {
                    offSet = Win32.DeviceCapabilities(printerName, IntPtr.Zero, Win32.DeviceCapabilitiesFlags.DC_DUPLEXTYPE_OFFSET, IntPtr.Zero, hdevmode);
                }
                DuplexType duplexType = DuplexType.None;
                if (offSet < 0)
                {
                    try
                    {
                        var dm = (Win32.DevMode)Marshal.PtrToStructure(hdevmode, typeof(Win32.DevMode));
                        if (dm.dmDuplex == 1)
                        {
                            return DuplexType.None;
                        }
                        duplexType = DuplexType.Hardware;
                    }
                    catch (Exception)
                    {
                    }

                    return duplexType;
                }
                // Reads four bytes at the driver's offset from the DEVMODE start and casts them to
                // DuplexType without validation.
                duplexType = (DuplexType)Marshal.ReadInt32(hdevmode, offSet);
                return duplexType;
            }
            finally
            {
                Win32.GlobalUnlock(hdevmode);
            }
        }

        /// <summary>
        /// True when any of the three driver flags is set; evaluation stops at the first true one,
        /// so later helper runs or driver queries are skipped.
        /// </summary>
        public static bool IsMultiPage(string printerName)
        {
            var isMultiPage = false;
            if (GetDeviceCapabilitiesValue(printerName, "IsNup") || GetDeviceCapabilitiesValue(printerName, "IsScaleToFit") || GetDeviceCapabilitiesValue(printerName, "IsAdpm"))
            {
                isMultiPage = true;
            }
            return isMultiPage;
        }

        /// <summary>
        /// Maps a field name to a custom capability flag; names must match exactly, including case,
        /// and null, empty or unrecognized names give DC_CUSTOM_FIRST.
        /// </summary>
        public static int MapPrivateDeviceCapabilities(string valueType)
        {
            var privateValue = Win32.DeviceCapabilitiesFlags.DC_CUSTOM_FIRST;
            if (string.IsNullOrEmpty(valueType))
            {
                return (int)privateValue;
            }
            switch (valueType)
            {
                case "IsNup":
                    privateValue = Win32.DeviceCapabilitiesFlags.DC_CUSTOM_MULTIPAGE;
                    break;
                case "IsScaleToFit":
                    privateValue = Win32.DeviceCapabilitiesFlags.DC_CUSTOM_SCALE_TO_FIT;
                    break;
                case "IsAdpm":
                    privateValue = Win32.DeviceCapabilitiesFlags.DC_CUSTOM_ADPM;
                    break;
            }
            return (int)privateValue;
        }

        /// <summary>
        /// Returns false for an empty printer name. On a 64-bit OS the helper's output goes through
        /// Convert.ToBoolean, which accepts only True or False in any case, so other output throws
        /// out of this method after the finally frees the handle. On 32-bit the flag is read from
        /// the driver's private DEVMODE area, and each failed step leaves false.
        /// </summary>
        public static bool GetDeviceCapabilitiesValue(string printerName, string valueType)
        {
            if (string.IsNullOrEmpty(printerName))
            {
                return false;
            }
            bool result = false;
            IntPtr pDevMode = Win32.GetHdevmode(printerName);
            IntPtr pDevModeLock = Win32.GlobalLock(pDevMode);
            // The structure is copied before the try, so its fields come from this copy while
            // offsets are computed from the raw pointer.
            var dm = (Win32.DevMode)Marshal.PtrToStructure(pDevModeLock, typeof(Win32.DevMode));
            try
            {
                if (OperatingSystemUtility.Is64Bit)
                {
                    Trace.WriteLine("64 bit OS...");
                    var getX64DeviceCapabilities = new Process();
                    getX64DeviceCapabilities.StartInfo.FileName = Path.Combine(Util.GetInstallDirectory(), "GetX64DeviceCapabilities.exe");
                    string arguments = string.Format("/p \"{0}\" /f \"{1}\"", EscapeArgument(printerName), EscapeArgument(valueType));
                    getX64DeviceCapabilities.StartInfo.Arguments = arguments;
                    getX64DeviceCapabilities.StartInfo.RedirectStandardOutput = true;
                    getX64DeviceCapabilities.StartInfo.RedirectStandardInput = true;
                    getX64DeviceCapabilities.StartInfo.UseShellExecute = false;
                    getX64DeviceCapabilities.StartInfo.CreateNoWindow = true;
                    getX64DeviceCapabilities.Start();
                    string readValue = getX64DeviceCapabilities.StandardOutput.ReadToEnd();
                    getX64DeviceCapabilities.WaitForExit();
                    var value = readValue.Trim();
                    result = Convert.ToBoolean(value);
                }
                else
                {
                    var capabilityFlag = (Win32.DeviceCapabilitiesFlags)MapPrivateDeviceCapabilities(valueType);
                    int dwOutSize;
                    // Proceeds only when the driver answers the DC_CUSTOM_PDMSIZE query with 1.
                    if (Win32.DeviceCapabilities(printerName, IntPtr.Zero, Win32.DeviceCapabilitiesFlags.DC_CUSTOM_PDMSIZE, out dwOutSize, IntPtr.Zero) == 1)
                    {
                        var pPrivateDevMode = IntPtr.Zero;
                        bool bPrivateSignaturePresent = false;
                        // The private block lies past the public dmSize bytes and the UniDrv
                        // private part, and is located only when dmDriverExtra exceeds that part;
                        // otherwise the pointer stays zero and the result stays false. With dmSize
                        // 220 and a private part of 100, the block starts 320 bytes past the
                        // locked pointer.
                        int privateDevModeSize = GetUniDrvPrivateDevmodeSize(pDevModeLock);
                        if (dm.dmDriverExtra > privateDevModeSize)
                        {
                            pPrivateDevMode = (new IntPtr(pDevModeLock.ToInt64() + dm.dmSize + privateDevModeSize));
                        }
                        if (pPrivateDevMode != IntPtr.Zero)
                        {
                            var extraHeader = (Win32.OEM_DMEXTRAHEADER)Marshal.PtrToStructure(pPrivateDevMode, typeof(Win32.OEM_DMEXTRAHEADER));
                            // The header must carry the expected signature value before any offset
                            // into the block is read.
                            if (extraHeader.dwSignature == 1263486027u)
                            {
                                bPrivateSignaturePresent = true;
                            }
                        }
                        if (pPrivateDevMode != IntPtr.Zero)
                        {
                            int offsetToMultipage;
                            if (bPrivateSignaturePresent && Win32.DeviceCapabilities(printerName, IntPtr.Zero, capabilityFlag, out offsetToMultipage, pDevModeLock) == 1)
                            {
                                // The driver's offset counts from the private block, not the
                                // DEVMODE start, and the value there is read as a 16-bit integer.
                                System.IntPtr pMultipageFlag = new IntPtr(pPrivateDevMode.ToInt64() + offsetToMultipage);
                                short privateValue = Marshal.ReadInt16(pMultipageFlag);
                                switch (capabilityFlag)
                                {
                                    case Win32.DeviceCapabilitiesFlags.DC_CUSTOM_MULTIPAGE:
                                        if (privateValue == 1)
                                        {
                                            result = true;
                                        }
                                        break;
                                    case Win32.DeviceCapabilitiesFlags.DC_CUSTOM_SCALE_TO_FIT:
                                        // Scale to fit counts as set for any non-negative value,
                                        // while multipage and ADPM need exactly 1.
                                        if (privateValue >= 0)
                                        {
                                            result = true;
                                        }
                                        break;
                                    case Win32.DeviceCapabilitiesFlags.DC_CUSTOM_ADPM:
                                        if (privateValue == 1)
                                        {
                                            result = true;
                                        }
                                        break;
                                }

                            }
                        }
                    }
                }
                Win32.GlobalUnlock(pDevModeLock);
                return result;
            }
            finally
            {
                Win32.GlobalFree(pDevMode);
            }
        }

        /// <summary>
        /// Returns the path of data\PrintTemplates.xml beside the executing assembly, creating it
        /// from the embedded resource when absent. An existing file is returned untouched, so the
        /// copy on disk takes precedence over the resource. Extraction errors are swallowed and the
        /// path is still returned, so the file may not exist; an empty string comes back when the
        /// resource is missing.
        /// </summary>
        public static string GetDefaultPrintTemplatesXML()
        {
            var printAssembly = Assembly.GetExecutingAssembly();
            string printAssemblyPath = printAssembly.Location;
            printAssemblyPath = Path.GetDirectoryName(printAssemblyPath);
            string printAssemblyXMLFilePath = System.IO.Path.Combine(printAssemblyPath, "data\\PrintTemplates.xml");

            if (System.IO.File.Exists(printAssemblyXMLFilePath))
            {
                return printAssemblyXMLFilePath;
            }
            
            var assembly = typeof(Utilities).Assembly;
            if (assembly == null)
            {
                return string.Empty;
            }
            try
            {
                using (Stream sourceXMLstream = assembly.GetManifestResourceStream("Inkjet.Printing.XML.PrintTemplates.xml"))
                {
                    if(sourceXMLstream == null)
                    {
                        return string.Empty;
                    }
                    var xmlDoc = new XmlDocument();
                    // With no resolver the loader fetches no external DTDs or entities while
                    // reading the resource.
                    xmlDoc.XmlResolver = null;
                    xmlDoc.Load(sourceXMLstream);
                    string folder = Path.GetDirectoryName(printAssemblyXMLFilePath);
                    if(!Directory.Exists(folder))
                    {
                        Directory.CreateDirectory(folder);
                    }
                    xmlDoc.Save(printAssemblyXMLFilePath);
                }
            }
            catch (Exception)
            {
            }

            return printAssemblyXMLFilePath;
        }

        /// <summary>
        /// Reads the setup utility's file name from product configuration, loads that assembly from
        /// the application's startup folder and runs the named type's Execute method with no
        /// arguments. A missing file makes Assembly.LoadFile throw and a missing type makes GetType
        /// throw, since throwOnError is true. Properties, when present, receives an empty
        /// dictionary before Execute runs.
        /// </summary>
        public static void LaunchNetworkPrinterDiscovery()
        {
            var sInstallDirecotry = ProductConfigService.Instance.GetStringValue("SetupUtilityFilename", string.Empty);
            var assemblyPath = Path.Combine(Application.StartupPath, sInstallDirecotry);
            var assembly = Assembly.LoadFile(assemblyPath);
            if(assembly == null)
            {
                return;
            }
            var t = assembly.GetType("NetworkPrinterDiscovery.HCLaunchSetupUtility", true);
            if (t == null)
            {
                return;
            }
            object someValue = Activator.CreateInstance(t);
            var prop = t.GetProperty("Properties", BindingFlags.SetProperty | BindingFlags.Instance | BindingFlags.Public);
            if (prop != null)
            {
                var d = new Dictionary<string, object>();
                prop.SetValue(someValue, d, null);
            }
            var method = t.GetMethod("Execute", BindingFlags.Instance | BindingFlags.Public);
            if (method != null)
            {
                method.Invoke(someValue, null);
            }
        }

        /// <summary>
        /// Returns wSize from the UniDrv private structure that follows the public DEVMODE, or 0
        /// when dmDriverExtra is not larger than that structure, which makes the caller look for
        /// the private block directly after dmSize.
        /// </summary>
        private static short GetUniDrvPrivateDevmodeSize(IntPtr pDevMode)
        {
            var dm = (Win32.DevMode)Marshal.PtrToStructure(pDevMode, typeof(Win32.DevMode));
            if (dm.dmDriverExtra > Marshal.SizeOf(typeof(Win32.UNIDRV_PRIVATE_DEVMODE)))
            {
                var pPrivateDevmode = (new IntPtr(pDevMode.ToInt64() + dm.dmSize));
                var pPrivateExtraHeader = (Win32.UNIDRV_PRIVATE_DEVMODE)Marshal.PtrToStructure(pPrivateDevmode, typeof(Win32.UNIDRV_PRIVATE_DEVMODE));
                return pPrivateExtraHeader.wSize;
            }
            return 0;
        }

        /// <summary>
        /// Prefixes each double quote with a backslash so the value stays one quoted argument,
        /// turning a"b into a\"b; null or empty values come back unchanged.
        /// </summary>
        private static string EscapeArgument(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }
            return value.Replace("\"", "\\\"");
        }

        #endregion
    }
}
