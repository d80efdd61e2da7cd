/*
 * Holds shared constants and configuration-backed settings for launching the network printer
 * discovery tool, and maps numeric help-topic IDs to help page names. The static readonly fields
 * are read from ProductConfigService once, during type initialization, with string.Empty passed as
 * the fallback value for each key, so later configuration changes are not seen through them.
 */
using System;
using Inkjet.Configuration;

namespace AiOPrinterTools.Utilities
{
    public class PrinterToolsUtilities
    {
        /// <summary>
        /// Fixed message text for a failed attempt to start the discovery executable.
        /// </summary>
        public const string StartNetWorkPrinterDiscoveryExeFailed = "Start NetworkPrinterDiscovery.exe failed.";
        public static readonly string MobileSolutionsURL = ProductConfigService.Instance.GetStringValue("MobilePrintingUrl", string.Empty);
        public const string NetworkPrinterDiscoveryType = "NetworkPrinterDiscovery.HCLaunchSetupUtility";

        public static readonly string NetworkPrinterDiscovery = ProductConfigService.Instance.GetStringValue("SetupUtilityProcessName", string.Empty);
        public static readonly string NetworkPrinterDiscoveryEXE = ProductConfigService.Instance.GetStringValue("SetupUtilityFilename", string.Empty);

       
        /// <summary>
        /// Trims surrounding whitespace before matching, so " 3 " returns Display_Printer_Details.
        /// Any ID without its own case, such as "99" or "03", returns AiOWinPrinterTools, the same
        /// name as ID "18". A null helpID throws NullReferenceException from Trim before any
        /// matching.
        /// </summary>
        public static string GetPageNameByHelpID(string helpID)
        {
            string PageName = string.Empty;

            switch (helpID.Trim())
            {
                case "1":
                    {
                        PageName = "AiO_Printer_Settings";
                        break;
                    }
                case "2":
                    {
                        PageName = "Copy_Settings";
                        break;
                    }
                case "3":
                    {
                        PageName = "Display_Printer_Details";
                        break;
                    }
                case "4":
                    {
                        PageName = "Document_Scan_Settings";
                        break;
                    }
                case "5":
                    {
                        PageName = "Fax_Settings_and_Phonebook";
                        break;
                    }
                case "6":
                    {
                        PageName = "General_Scan_Settings";
                        break;
                    }
                case "7":
                    {
                        PageName = "General_Settings";
                        break;
                    }

                case "9":
                    {
                        PageName = "Home_Center_Tools";
                        break;
                    }
                case "10":
                    {
                        PageName = "Maintaining_your_Printer";
                        break;
                    }
                case "11":
                    {
                        PageName = "Phonebook_Settings";
                        break;
                    }
                case "12":
                    {
                        PageName = "Picture_Scan_Settings";
                        break;
                    }
                case "13":
                    {
                        PageName = "Print_Settings";
                        break;
                    }
                case "14":
                    {
                        PageName = "Printer_Scan_Settings";
                        break;
                    }
                case "15":
                    {
                        PageName = "Software_Overview";
                        break;
                    }
                case "16":
                    {
                        PageName = "Troubleshooting";
                        break;
                    }
                case "17":
                    {
                        PageName = "Using_your_All_in_One_Printer";
                        break;
                    }
                case "18":
                    {
                        PageName = "AiOWinPrinterTools";
                        break;
                    }
                default:
                    {
                        PageName = "AiOWinPrinterTools";
                        break;
                    }
            }
            return PageName;
        }

    }
}
