/*
 * Reads a diagnostics record from a printer's firmware and turns it into the header and body
 * fields of an upload request. GetFwData runs four steps in order. GetPrinterDataBuffer selects
 * the printer through the SDK and sends the diagnostic query, retrying on failure.
 * CreateDataObject lays the returned bytes over a PhoenixDiagnosticsType structure, and
 * GetModelConfiguration looks up model settings from the printer's driver name.
 * CreateDiagnosticsData then copies values from both into a FwDiagnosticsData. The class holds
 * only constants, so no state carries over from one call to the next.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Inkjet.Configuration.AiO;
using Inkjet.Hardware;
using Inkjet.Utilities;
using Win32 = Inkjet.Hardware.Win32;

namespace Inkjet.Statistics {
    public class FwV1DataCollector :
        IFwDataCollector {
        /// <summary>
        /// Passed to SendCmd on each attempt. A query that keeps failing therefore costs up to
        /// three of these timeouts plus a 2000 ms pause after each failed attempt.
        /// </summary>
        private const UInt32 TimeOut = 5000;
        private const int AttempTimes = 3;
        /// <summary>
        /// Milliseconds slept by Thread.Sleep after each failed attempt. A successful attempt
        /// returns before the pause.
        /// </summary>
        private const int RetryInterval = 2000;
        private const string Command = "DiagnosticData?";

        /// <summary>
        /// A null or empty name throws ArgumentException. A printer the SDK cannot select throws
        /// InvalidOperationException. The method returns null only when every query attempt fails
        /// without one of the listed last-error codes.
        /// </summary>
        public FwDiagnosticsData GetFwData(string printerName) {
            if (string.IsNullOrEmpty(printerName)) {
                throw new ArgumentException("printerName is null or empty.", "printerName");
            }

            byte[] dataBuffer = this.GetPrinterDataBuffer(printerName);
            // Returning here skips the driver and model lookups for a printer that never answered.
            if (null == dataBuffer) {
                return null;
            }
            var dataObject = this.CreateDataObject(dataBuffer);

            // The model settings come from the driver name in the spooler's printer info, not from
            // the firmware reply.
            ModelMapElement modelConfiguration = this.GetModelConfiguration(printerName);
            FwDiagnosticsData fwDataContainer = this.CreateDiagnosticsData(dataObject, modelConfiguration);

            return fwDataContainer;
        }

        /// <summary>
        /// The SDK must both find and select the printer before any query is sent. Either failure
        /// becomes an InvalidOperationException, and the selection failure keeps the original
        /// exception as its inner exception.
        /// </summary>
        private byte[] GetPrinterDataBuffer(string printerName) {
            IAiOSDK sdk = SDKService.SelectUsingPrinterName(printerName);
            // Must be a VELNETO printer, the method call does not throw exception.
            if (null == sdk) {
                // The printer associated with printerName must does not exist or is not a VELNETO printer.
                throw new InvalidOperationException(
                    "The printer associated with printerName does not exist or is not a VELNETO printer.");
            }
            try {
                sdk.SelectPrinter(printerName);
            }
            catch (Exception exception) {
                // The printer associated with printerName must does not exist or is not a VELNETO printer.
                throw new InvalidOperationException(
                    "The printer associated with printerName does not exist or is not a VELNETO printer.", exception);
            }

            var command = Encoding.ASCII.GetBytes(Command);
            // The buffer's length is also passed to SendCmd as the size limit for the reply.
            var outBuffer = new byte[64*1024]; // Assume the current firmware run time data for V1 is less than 64k bytes.
            // Each attempt first takes the SDK lock through SDKLockGard. If the lock is not taken,
            // the attempt counts as used and the loop pauses before the next one.
            for (int attemp = 0; attemp < AttempTimes; attemp++) {
                using (var gard = new SDKLockGard(true, sdk)) {
                    if (gard.Locked) {
                        Object outObject = null;
                        try {
                            sdk.SendCmd(Command,
                                        out outObject,
                                        TimeOut,
                                        (uint) outBuffer.Length);
                            ((byte[]) outObject).CopyTo(outBuffer, 0);
                            return outBuffer;
                        }
                        catch {
                            // Any exception from the send or the copy lands here. The three listed
                            // last-error codes end all retries at once with NotSupportedException.
                            // Any other code falls through to the pause and the next attempt.
                            int error = Win32.GetLastError();
                            if (error == 3400 ||
                                error == 31 ||
                                error == 22) {
                                throw new NotSupportedException(
                                    "The printer does not support V1 data, last error is " + error);
                            }
                        }
                    }
                }
                Thread.Sleep(RetryInterval);
            }

            // Reached only after three failed attempts, for example when the lock was never taken
            // or each send failed with an unlisted error code.
            return null;
        }

        private PhoenixDiagnosticsType CreateDataObject(byte[] dataBuffer) {
            // Pinning keeps the garbage collector from moving the array while its address is in
            // use. The handle is freed once the structure has been copied out.
            GCHandle pinHandle = GCHandle.Alloc(dataBuffer, GCHandleType.Pinned);
            IntPtr pinBuffer = pinHandle.AddrOfPinnedObject();
            // PtrToStructure reads as many bytes from the start of the buffer as the structure's
            // marshaled size. Its field layout therefore decides which reply bytes land in which
            // field.
            var dataObject = (PhoenixDiagnosticsType) Marshal.PtrToStructure(pinBuffer,
                                                                             typeof (PhoenixDiagnosticsType));
            pinHandle.Free();
            return dataObject;
        }

        private ModelMapElement GetModelConfiguration(string printerName) {
            Win32.PRINTER_INFO_2 pinf = Win32.GetPrinterInfo(printerName);
            string driverName = pinf.pDriverName;

            ModelMapElement modelConfiguration =
                ModelConfigurationHelper.GetModelConfigurationByDriverName(driverName);

            return modelConfiguration;
        }

        /// <summary>
        /// Values go into the container's sorted dictionaries, so the order of these assignments
        /// has no effect on the order in which keys are later read.
        /// </summary>
        private FwDiagnosticsData CreateDiagnosticsData(PhoenixDiagnosticsType dataObject,
                                                        ModelMapElement modelConfiguration) {
            var dataContainer = new FwDiagnosticsData();
            dataContainer.HeaderFields["VERSION"] = "1";
            dataContainer.HeaderFields["KSN"] = new string(dataObject.KSN);
            // The product and model strings are sent only as MD5 digests in hex text, never in
            // plain form.
            byte[] binaries = EncryptUtility.GetMd5Sum(modelConfiguration.ProductName);
            dataContainer.HeaderFields["productName"] = GetStringFromBinaries(binaries);

            string modelicalNumber = modelConfiguration.DiagnosticDataModelCode;
            binaries = EncryptUtility.GetMd5Sum(modelicalNumber);
            dataContainer.HeaderFields["MODEL_NUM_AIO"] = GetStringFromBinaries(binaries);

            dataContainer.DataFields["HOST_OS_TYPE"] = "1";
            // Joins the first two version elements with a dot. For example, 3 and 12 give "3.12".
            dataContainer.DataFields["FIRMWARE_VER"] = dataObject.fw_version[0] + "." + dataObject.fw_version[1];
            dataContainer.DataFields["DIAG_OUT_DATE"] = dataObject.TIME.ToString();

            dataContainer.DataFields["LOC_COUNTRY"]
                = LocaleCodeUtility.CountryCodeMap(dataObject.COUNTRY);

            // When the model name contains the listed marker, the firmware's language value is
            // replaced by 0 before the code lookup.
            int language = modelConfiguration.Name.Contains("ESP-3") ? 0 : dataObject.LANGUAGE;
            string languageAbbreviation = LocaleCodeUtility.LanguageCodeMap(language);

            dataContainer.DataFields["LOC_LANG"] = languageAbbreviation;
            dataContainer.DataFields["ERROR_ARRAY"] = GetErrorCodeArray(dataObject);
            dataContainer.DataFields["ERROR_TIME_ARRAY"] = GetErrorTimestampArray(dataObject);

            dataContainer.DataFields["NUM_BL_TNK_CHANGE"] = dataObject.tankChanges[0].ToString();
            dataContainer.DataFields["NUM_CL_TNK_CHANGE"] = dataObject.tankChanges[1].ToString();

            // The six-entry color arrays here and below share one index order, KT, KP, C, Y, M, P.
            // Changing an index changes which field name receives the value.
            UInt32[] tmp = dataObject.DROP_COUNT;
            dataContainer.DataFields["NUM_KT_DRP"] = tmp[0].ToString();
            dataContainer.DataFields["NUM_KP_DRP"] = tmp[1].ToString();
            dataContainer.DataFields["NUM_C_DRP"] = tmp[2].ToString();
            dataContainer.DataFields["NUM_Y_DRP"] = tmp[3].ToString();
            dataContainer.DataFields["NUM_M_DRP"] = tmp[4].ToString();
            dataContainer.DataFields["NUM_P_DRP"] = tmp[5].ToString();

            tmp = dataObject.DROPS_STRANDED;
            dataContainer.DataFields["NUM_KT_STRAND"] = tmp[0].ToString();
            dataContainer.DataFields["NUM_KP_STRAND"] = tmp[1].ToString();
            dataContainer.DataFields["NUM_C_STRAND"] = tmp[2].ToString();
            dataContainer.DataFields["NUM_Y_STRAND"] = tmp[3].ToString();
            dataContainer.DataFields["NUM_M_STRAND"] = tmp[4].ToString();
            dataContainer.DataFields["NUM_P_STRAND"] = tmp[5].ToString();

            tmp = dataObject.MEAN_PHOTO_DROPS;
            dataContainer.DataFields["AVE_KT_4_6"] = tmp[0].ToString();
            dataContainer.DataFields["AVE_KP_4_6"] = tmp[1].ToString();
            dataContainer.DataFields["AVE_C_4_6"] = tmp[2].ToString();
            dataContainer.DataFields["AVE_Y_4_6"] = tmp[3].ToString();
            dataContainer.DataFields["AVE_M_4_6"] = tmp[4].ToString();
            dataContainer.DataFields["AVE_P_4_6"] = tmp[5].ToString();

            // The pages array must have at least 15 entries. Indexes 0 through 14 each map to one
            // page, copy, scan or fax counter.
            UInt16[] pagesPrinted = dataObject.pages;
            dataContainer.DataFields["NUM_PAGE"] = pagesPrinted[0].ToString();
            dataContainer.DataFields["NUM_ND_PAGE"] = pagesPrinted[1].ToString();
            dataContainer.DataFields["NUM_DR_PAGE_4_6"] = pagesPrinted[2].ToString();
            dataContainer.DataFields["NUM_ND_PAGE_4_6"] = pagesPrinted[3].ToString();
            dataContainer.DataFields["NUM_DR_PAGE_5_7"] = pagesPrinted[4].ToString();
            dataContainer.DataFields["NUM_ND_PAGE_5_7"] = pagesPrinted[5].ToString();
            dataContainer.DataFields["NUM_DR_PAGE_LARGE"] = pagesPrinted[6].ToString();
            dataContainer.DataFields["NUM_ND_PAGE_LARGE"] = pagesPrinted[7].ToString();
            dataContainer.DataFields["NUM_CP_PHOTO"] = pagesPrinted[8].ToString();
            dataContainer.DataFields["NUM_CP_PLAIN"] = pagesPrinted[9].ToString();
            dataContainer.DataFields["NUM_CP_ADF"] = pagesPrinted[10].ToString();
            dataContainer.DataFields["NUM_SCN"] = pagesPrinted[11].ToString();
            dataContainer.DataFields["NUM_SCN_ADF"] = pagesPrinted[12].ToString();
            dataContainer.DataFields["NUM_FAX_SNT"] = pagesPrinted[13].ToString();
            dataContainer.DataFields["NUM_FAX_REC"] = pagesPrinted[14].ToString();

            // Each of the six entries supplies two fields, a bad-nozzle count and a
            // bad-nozzle-pair count, in the same color order as the arrays above.
            badNozzles_t[] BadNozzles = dataObject.badNozzles;
            dataContainer.DataFields["NUM_BAD_NZ_KT"] = BadNozzles[0].badNozzleCount.ToString();
            dataContainer.DataFields["NUM_BAD_NZ_PAIR_KT"] = BadNozzles[0].badNozzlePairs.ToString();
            dataContainer.DataFields["NUM_BAD_NZ_KP"] = BadNozzles[1].badNozzleCount.ToString();
            dataContainer.DataFields["NUM_BAD_NZ_PAIR_KP"] = BadNozzles[1].badNozzlePairs.ToString();
            dataContainer.DataFields["NUM_BAD_NZ_C"] = BadNozzles[2].badNozzleCount.ToString();
            dataContainer.DataFields["NUM_BAD_NZ_PAIR_C"] = BadNozzles[2].badNozzlePairs.ToString();
            dataContainer.DataFields["NUM_BAD_NZ_Y"] = BadNozzles[3].badNozzleCount.ToString();
            dataContainer.DataFields["NUM_BAD_NZ_PAIR_Y"] = BadNozzles[3].badNozzlePairs.ToString();
            dataContainer.DataFields["NUM_BAD_NZ_M"] = BadNozzles[4].badNozzleCount.ToString();
            dataContainer.DataFields["NUM_BAD_NZ_PAIR_M"] = BadNozzles[4].badNozzlePairs.ToString();
            dataContainer.DataFields["NUM_BAD_NZ_P"] = BadNozzles[5].badNozzleCount.ToString();
            dataContainer.DataFields["NUM_BAD_NZ_PAIR_P"] = BadNozzles[5].badNozzlePairs.ToString();
            dataContainer.DataFields["INK_VER"] = dataObject.inkVersion[0].ToString();

            return dataContainer;
        }

        /// <summary>
        /// Each byte becomes two uppercase hex digits followed by a space, including after the last
        /// byte. For example, {0x05, 0xAB} gives "05 AB ", and a 16-byte MD5 digest gives 48
        /// characters.
        /// </summary>
        private static string GetStringFromBinaries(byte[] binaries) {
            var md5ValueInString = new StringBuilder();
            for (int i = 0; i < binaries.Length; i++) {
                // "x" would not return two hexadecimal characters such as "05", only "5",
                // so the "X2" format is used.
                md5ValueInString.Append(binaries[i].ToString("X2"));
                md5ValueInString.Append(" ");
            }
            return md5ValueInString.ToString();
        }

        /// <summary>
        /// Always emits exactly 50 codes, comma-separated with no trailing comma. For example,
        /// codes 12, 7, 0 and so on give "12,7,0,...". LAST_ERRORS must hold at least 50 entries,
        /// or indexing throws IndexOutOfRangeException.
        /// </summary>
        public static string GetErrorCodeArray(PhoenixDiagnosticsType dataObject) {
            PhoenixErrorCodes[] errors = dataObject.LAST_ERRORS;
            var errorcodesWithSeparator = new StringBuilder();
            errorcodesWithSeparator.Append(errors[0].errorCode.ToString());

            for (int i = 1; i < 50; ++i) {
                errorcodesWithSeparator.Append(",");
                errorcodesWithSeparator.Append(errors[i].errorCode.ToString());
            }

            return errorcodesWithSeparator.ToString();
        }

        /// <summary>
        /// Uses the same 50 entries in the same order as GetErrorCodeArray, so the nth timestamp
        /// belongs to the nth error code.
        /// </summary>
        public static string GetErrorTimestampArray(PhoenixDiagnosticsType dataObject) {
            PhoenixErrorCodes[] errors = dataObject.LAST_ERRORS;
            var timestampWithSeparator = new StringBuilder();
            timestampWithSeparator.Append(errors[0].timeStamp.ToString());
            for (int i = 1; i < 50; ++i) {
                timestampWithSeparator.Append(",");
                timestampWithSeparator.Append(errors[i].timeStamp.ToString());
            }

            return timestampWithSeparator.ToString();
        }
    }
}
