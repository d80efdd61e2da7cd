/*
 * Reads a binary diagnostics block from a printer and turns it into named string fields. GetFwData
 * first gets the raw block from GetPrinterDataBuffer, which sends an ASCII query through the
 * printer's SDK under an SDK lock and retries on failure. It then looks up the model configuration
 * from the printer's driver name and hands both to CreateDiagnosticsData. That step parses records
 * with GetProperties, moves the header entries into a separate dictionary, translates the locale
 * codes, and copies everything into an FwDiagnosticsData. Each record is a 4-byte header (field
 * number and total length) followed by a payload, and the field number picks a decoder that
 * renders integers, integer arrays, fixed-width strings or error pairs as text. The class keeps no
 * instance state, so each call works only on its own buffers.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Inkjet.Configuration.AiO;
using Inkjet.Hardware;
using Inkjet.Utilities;
using System.IO;
using System.Collections.Generic;

namespace Inkjet.Statistics
{
    /// <summary>
    /// It collects all information make and diagnostics kit can collect. 
    /// </summary>
    public class FwV2DataCollector : IFwDataCollector
    {
        /// <summary>
        /// Passed unchanged as the timeout argument of SendCmd on every attempt.
        /// </summary>
        private const uint TimeOut = 5000;
        /// <summary>
        /// Number of send attempts GetPrinterDataBuffer makes before it gives up and returns null.
        /// </summary>
        private const int AttempTimes = 3;
        /// <summary>
        /// Milliseconds slept after each failed attempt, including the last one, so three failures
        /// add 3 × 2000 = 6000 ms on top of any time spent inside SendCmd.
        /// </summary>
        private const int RetryInterval = 2000;
        /// <summary>
        /// Query string sent to the printer; SendCmd receives it as a string.
        /// </summary>
        private const string Command = "SmartAgentData?";

        /// <summary>
        /// Get the fw data.
        /// </summary>
        /// <param name="printerName">The printer name.</param>
        /// <returns>The diagnostic data.</returns>
        /// <exception cref="System.ArgumentException">Thrown where failed to get the printer data or firmware doesn't support this operation.</exception>
        public FwDiagnosticsData GetFwData(string printerName)
        {
            // Rejects a bad name before any SDK lookup, so nothing printer-related runs for null
            // or "".
            if (string.IsNullOrEmpty(printerName))
            {
                throw new ArgumentException("printerName is null or empty.", "printerName");
            }

            // Can throw InvalidOperationException (unknown printer) or NotSupportedException
            // (firmware refused the query); a null result means every attempt failed without
            // either of those.
            byte[] dataBuffer = GetPrinterDataBuffer(printerName);

            if (dataBuffer == null)
            {
                // Exhausted retries become a null result rather than an exception, so callers must
                // test for null.
                return null;
            }

            // The model is looked up only after data has arrived; ProcessRawProperties later reads
            // its Name to decide how LOC_LANG is decoded.
            ModelMapElement modelConfiguration = GetModelConfiguration(printerName);
            // Parsing, header extraction and locale translation all happen inside this call.
            FwDiagnosticsData returnData = CreateDiagnosticsData(dataBuffer, modelConfiguration);

            return returnData;
        }

        /// <summary>
        /// Gets the printer data buffer.
        /// </summary>
        /// <param name="printerName">The printer name.</param>
        /// <returns>The printer data buffer.</returns>
        private byte[] GetPrinterDataBuffer(string printerName)
        {
            // The SDK instance is chosen by printer name; null means no SDK instance is associated
            // with this printer.
            IAiOSDK sDk = SDKService.SelectUsingPrinterName(printerName);

            if (sDk == null)
            {
                throw new InvalidOperationException("The printer associated with printerName does not exist or is not a VELNETO printer.");
            }

            try
            {
                // A failure here is rethrown as the same InvalidOperationException as the null
                // case, with the original as inner exception, so callers handle one exception type
                // for both.
                sDk.SelectPrinter(printerName);
            }
            catch (Exception ex)
            {
                throw new InvalidOperationException("The printer associated with printerName does not exist or is not a VELNETO printer.", ex);
            }

            // Fixed 65536-byte receive area; its length is also the maximum size passed to
            // SendCmd, and bytes past the received data stay zero.
            byte[] dataBuffer = new byte[65536];
            int retry;
            byte[] commandBytes = Encoding.ASCII.GetBytes(Command);

            //
            // The FF is very likely to hold the printer for a short time to process the other commands. This might cause that we failed to get the data after the first time trial.
            // So here we will retry some times.
            //
            object receiveBuffer = null;
            // Each attempt takes the lock afresh; an attempt that cannot lock skips the send and
            // goes straight to the sleep.
            for (retry = 0; retry < AttempTimes; retry++)
            {
                // The guard is disposed at the end of each iteration, so the lock is released
                // before the sleep and other SDK users can run in between attempts.
                using (SDKLockGard sDKLock = new SDKLockGard(true, sDk))
                {
                    if (sDKLock.Locked)
                    {
                        try
                        {
                            // The reply comes back as an object and is cast to byte[]; it is
                            // copied to the start of the fixed buffer so the header is always at
                            // offset 0.
                            sDk.SendCmd(Command, out receiveBuffer, TimeOut, (uint)dataBuffer.Length);
                            ((byte[])receiveBuffer).CopyTo(dataBuffer, 0);
                            // Returns the whole 64 KB buffer, not just the received part;
                            // GetProperties relies on the length in the header to know where the
                            // records end.
                            return dataBuffer;
                        }
                        catch
                        {
                            // The last Win32 error is read right after SendCmd fails; only the
                            // three codes tested below end the loop, and every other error falls
                            // through to the retry.
                            int error = Win32.GetLastError();

                            if (error == 3400 || error == 31 || error == 22)
                            {
                                // Throwing here skips the remaining attempts, because retrying
                                // cannot help when the firmware rejects the query.
                                throw new NotSupportedException("The printer does not support V2 data, last error is " + error);
                            }
                        }
                    }
                }

                // Reached after a failed send or a failed lock, never after success, because
                // success returns from inside the lock.
                Thread.Sleep(RetryInterval);
            }

            // All AttempTimes attempts failed with retryable errors or without the lock.
            return null;
        }

        /// <summary>
        /// Gets the model configuration.
        /// </summary>
        /// <param name="printerName">Name of the printer.</param>
        /// <returns>Returns the ModelMapElement instance of the printer.</returns>
        /// <exception cref="System.InvalidOperationException">Thrown when fails to find the printer or printer is not a VelneTo printer.</exception>
        private ModelMapElement GetModelConfiguration(string printerName)
        {
            // The spooler's PRINTER_INFO_2 supplies the driver name, which is the only key used to
            // find the model configuration.
            Win32.PRINTER_INFO_2 printerInfo = Win32.GetPrinterInfo(printerName);
            string driverName = printerInfo.pDriverName;
            ModelMapElement modelConfiguration = ModelConfigurationHelper.GetModelConfigurationByDriverName(driverName);

            return modelConfiguration;
        }

        /// <summary>
        /// Creates the diagnostics data from data buffer.
        /// </summary>
        /// <param name="dataBuffer">The data buffer.</param>
        /// <param name="modelConfiguration">The model configuration.</param>
        /// <returns>FwDiagnosticsData</returns>
        private FwDiagnosticsData CreateDiagnosticsData(byte[] dataBuffer, ModelMapElement modelConfiguration)
        {
            // The order matters: ExtractHeaderProperties removes its keys from this same
            // dictionary, so DataFields never contain VERSION, KSN, PRODUCT_NAME or MODEL_NUMBER,
            // and ProcessRawProperties then rewrites LOC_LANG and LOC_COUNTRY in what is left.
            IDictionary<string, string> properties = GetProperties(dataBuffer);
            IDictionary<string, string> headerProperties = ExtractHeaderProperties(properties);
            // After this call LOC_LANG is always present, even when the printer sent no such
            // record.
            ProcessRawProperties(properties, modelConfiguration);

            FwDiagnosticsData returnData = new FwDiagnosticsData();

            foreach (var pair in headerProperties)
            {
                // Indexer assignment overwrites any key the new object already holds instead of
                // throwing on duplicates.
                returnData.HeaderFields[pair.Key] = pair.Value;
            }

            foreach (var pair in properties)
            {
                // Carries every remaining decoded field, including ERROR_TIME_ARRAY, which
                // GetProperties adds directly.
                returnData.DataFields[pair.Key] = pair.Value;
            }

            //Hard coding host os type here.
            returnData.DataFields["HOST_OS_TYPE"] = "1";

            // The result always holds HOST_OS_TYPE in addition to the parsed fields.
            return returnData;
        }

        /// <summary>
        /// Extracts the header properties.
        /// </summary>
        /// <param name="properties">The properties.</param>
        /// <returns></returns>
        private IDictionary<string, string> ExtractHeaderProperties(IDictionary<string, string> properties)
        {
            //
            // 1.Data header: "VERSION" "KSN" "PRODUCT_NAME" and "MODEL_NUMBER" are all needed. But data format is different from tags fetched in these 4 tags. So we need to extract and convert these 4 values before other diag kit tags were processed.
            // 2."MODEL_NUMBER" is not used currently, so we remove it.
            //
            Dictionary<string, string> headerProperties = new Dictionary<string, string>();

            // Each header key is copied and then removed, so a key appears in only one of the two
            // dictionaries; a missing key is simply absent from the header.
            if (properties.ContainsKey("VERSION"))
            {
                headerProperties["VERSION"] = properties["VERSION"];
                properties.Remove("VERSION");
            }

            if (properties.ContainsKey("KSN"))
            {
                headerProperties["KSN"] = properties["KSN"];
                properties.Remove("KSN");
            }

            if (properties.ContainsKey("PRODUCT_NAME"))
            {
                string productName = properties["PRODUCT_NAME"];
                // PRODUCT_NAME is not passed on as text; only its MD5 digest goes into the header,
                // under the differently cased key "productName".
                byte[] md5Sum = EncryptUtility.GetMd5Sum(productName);
                // For a 16-byte digest this gives 32 uppercase hex digits, each pair followed by a
                // space, for 48 characters including the trailing space.
                string md5 = GetStringFromBinaries(md5Sum);

                headerProperties["productName"] = md5;
                properties.Remove("PRODUCT_NAME");
            }

            // MODEL_NUMBER is dropped entirely rather than moved to the header.
            if (properties.ContainsKey("MODEL_NUMBER"))
            {
                properties.Remove("MODEL_NUMBER");
            }

            return headerProperties;
        }

        /// <summary>
        /// Gets the properties.
        /// </summary>
        /// <param name="dataBuffer">The data buffer.</param>
        /// <returns>Dictionary{System.StringSystem.String}.</returns>
        private IDictionary<string, string> GetProperties(byte[] dataBuffer)
        {
            // Wraps the received buffer so records can be read sequentially; the stream length is
            // the buffer length, normally 65536.
            using (MemoryStream streamBin = new MemoryStream(dataBuffer))
            {
                streamBin.Seek(0, SeekOrigin.Begin);
                byte[] buffer = new byte[streamBin.Length];
                // Only the first 20 bytes are read here; they are the bytes DIAG_V2_Hdr is
                // marshalled from.
                int numberOfByteRead = streamBin.Read(buffer, 0, 20);    // 1. Get header
                // The buffer is pinned so PtrToStructure can read it through a raw address, and
                // the handle is freed right after the copy.
                var hdrGCHanle = GCHandle.Alloc(buffer, GCHandleType.Pinned);
                var addr = hdrGCHanle.AddrOfPinnedObject();
                var hdr = (DIAG_V2_Hdr)Marshal.PtrToStructure(addr, typeof(DIAG_V2_Hdr));
                hdrGCHanle.Free();

                // The four elements are turned into decimal text and concatenated, not combined
                // numerically: {0, 2, 4, 8} gives "0248", which parses to 248.
                String str = hdr.iDataLength[0].ToString() + hdr.iDataLength[1].ToString() + hdr.iDataLength[2].ToString() + hdr.iDataLength[3].ToString();
                // A concatenation beyond uint range, such as four large elements, makes ToUInt32
                // throw OverflowException, and the exception leaves GetFwData.
                uint len = System.Convert.ToUInt32(str);

                // Turns the data length into an end offset measured from the start of the buffer:
                // 248 + 20 = 268.
                len = len + 20; // 0x14 sizeof Version

                // Clamps the end offset so the loop can never read past the received buffer.
                if (len > streamBin.Length)
                {
                    len = (uint)streamBin.Length;
                }

                // The cursor moves from 20 to 36, so the first record is read at offset 36 and the
                // 16 bytes after the header are skipped; len still counts from offset 0.
                numberOfByteRead = numberOfByteRead + 16;
                streamBin.Seek(numberOfByteRead, SeekOrigin.Begin);
                Dictionary<string, string> retValue = new Dictionary<string, string>();

                // numberOfByteRead is the absolute offset of the next record and advances in step
                // with the stream position.
                while (numberOfByteRead < len)  // 2. Read each field
                {
                    byte[] bufField = new byte[4];
                    // Each record starts with a 4-byte header marshalled into Common_Hdr; uiLenNum
                    // is the length of the whole record, header included.
                    int fieldHeaderRead = streamBin.Read(bufField, 0, 4);    // Read the field number
                    var csGCHanle = GCHandle.Alloc(bufField, GCHandleType.Pinned);
                    var cstmPtr = csGCHanle.AddrOfPinnedObject();
                    var hdrfld = (Common_Hdr)Marshal.PtrToStructure(cstmPtr, typeof(Common_Hdr));
                    csGCHanle.Free();

                    // Stop at a record that is shorter than its own header or runs past the data.
                    if (fieldHeaderRead < 4 || hdrfld.uiLenNum < 4 || (long)numberOfByteRead + hdrfld.uiLenNum > len)
                    {
                        // With the cursor at 36, len 268 and a record length of 240, the sum 276
                        // exceeds 268, so parsing ends and the fields already read are kept.
                        break;
                    }

                    // A record length of 12 leaves an 8-byte payload.
                    int payloadLength = hdrfld.uiLenNum - 4;
                    byte[] payload = new byte[payloadLength];
                    // Reading the payload leaves the stream at the next record header, matching
                    // the cursor, which advances by 4 + payload = uiLenNum.
                    streamBin.Read(payload, 0, payloadLength);
                    numberOfByteRead = numberOfByteRead + hdrfld.uiLenNum;
                    string wVal = string.Empty;

                    // The field number decides how the payload bytes become text; each decoder
                    // gets the payload length (or an element count derived from it).
                    switch ((FieldIDs)hdrfld.uiFieldNum)   //  Read the data
                    {
                        case FieldIDs.FIELD_ID_KSN:
                        case FieldIDs.FIELD_ID_ModelNumber:
                        case FieldIDs.FIELD_ID_ProductId:
                        case FieldIDs.FIELD_ID_ProductName:
                        case FieldIDs.FIELD_ID_ROUTER_MANUF:
                        case FieldIDs.FIELD_ID_ROUTER_MODEL:
                            // Text fields are read as ANSI bytes, cut at the first NUL and
                            // trimmed, with "NA" for empty text.
                            wVal = GetSmartAgentValueString(payload, hdrfld.uiLenNum - 4);
                            break;

                        case FieldIDs.FIELD_ID_MaterialNbr:
                            // Fixed 8-byte text slots, one string per slot.
                            wVal = GetSmartAgentValueMaterialNbrString(payload, hdrfld.uiLenNum - 4);
                            break;

                        case FieldIDs.FIELD_ID_MaterialRev:
                            // Fixed 4-byte text slots, one string per slot.
                            wVal = GetSmartAgentValueMaterialRevString(payload, hdrfld.uiLenNum - 4);
                            break;

                        case FieldIDs.FIELD_ID_NumInkTankBlack:
                        case FieldIDs.FIELD_ID_NumInkTankColor:
                            // 2-byte integers: a 6-byte payload yields three values such as "1 ,2
                            // ,3".
                            wVal = GetSmartAgentValueIntegerArray(payload, 2, (hdrfld.uiLenNum - 4) / 2);
                            break;

                        case FieldIDs.FIELD_ID_FirmwareVer:
                            // 4-byte integers joined by dots: a 12-byte payload holding 1, 2 and
                            // 30 yields "1.2.30".
                            wVal = GetSmartAgentFwVersionString(payload, 4, (hdrfld.uiLenNum - 4) / 4);
                            break;

                        case FieldIDs.FIELD_ID_InkTankManfTime:
                        case FieldIDs.FIELD_ID_InkTankPartNumber:
                        case FieldIDs.FIELD_ID_InkTankOemCode:
                        case FieldIDs.FIELD_ID_InkTankInstallTime:
                        case FieldIDs.FIELD_ID_InkTankTypTgtCd:
                        case FieldIDs.FIELD_ID_ProductionFacilityCd:
                        case FieldIDs.FIELD_ID_ProductionLineCd:
                        case FieldIDs.FIELD_ID_InkDevMinorRevNbr:
                        case FieldIDs.FIELD_ID_InkDevMajorRevNbr:
                        case FieldIDs.FIELD_ID_INK_TANK_PAGE_COUNT:
                        case FieldIDs.FIELD_ID_INK_TANK_FACTORY_WRITE_COUNT:
                        case FieldIDs.FIELD_ID_PRINTHEAD_INSTALL_TIMESTAMP:
                        case FieldIDs.FIELD_ID_PRINTHEAD_INSTALL_ID_DIE1:
                        case FieldIDs.FIELD_ID_PRINTHEAD_INSTALL_ID_DIE2:
                        case FieldIDs.FIELD_ID_PRINTHEAD_INSTALL_ID_DIE3:
                        case FieldIDs.FIELD_ID_PRINTHEAD_INSTALL_PAGE_COUNT:
                            // 4-byte integers separated by " ,"; any bytes left over after whole
                            // elements are ignored.
                            wVal = GetSmartAgentValueIntegerArray(payload, 4, (hdrfld.uiLenNum - 4) / 4);
                            break;

                        case FieldIDs.FIELD_ID_INK_TANK_BPM_START:
                        case FieldIDs.FIELD_ID_INK_TANK_BPM_END:
                        case FieldIDs.FIELD_ID_INK_TANK_BPM_DC:
                            // Same 4-byte element width as the previous group.
                            wVal = GetSmartAgentValueIntegerArray(payload, 4, (hdrfld.uiLenNum - 4) / 4);
                            break;

                        case FieldIDs.FIELD_ID_INK_TANK_NUM_NON_BPM_PAGES:
                            // 2-byte elements, like the ink tank count fields.
                            wVal = GetSmartAgentValueIntegerArray(payload, 2, (hdrfld.uiLenNum - 4) / 2);
                            break;

                        case FieldIDs.FIELD_ID_INK_TANK_BPM_COLOR:
                        case FieldIDs.FIELD_ID_INK_TANK_NUM_BPM_PAGES:
                        case FieldIDs.FIELD_ID_INK_TANK_BPM_EXIT:
                            // One value per byte: a payload of 5, 0, 7 yields "5 ,0 ,7".
                            wVal = GetSmartAgentValueIntegerArray(payload, 1, (hdrfld.uiLenNum - 4) / 1);
                            break;

                        case FieldIDs.FIELD_ID_ErrorArray:
                            // Each error record is 8 bytes; the codes end up under ERROR_ARRAY
                            // through GetFieldName, while the timestamps are written directly
                            // under ERROR_TIME_ARRAY because GetFieldName has no name for them.
                            var errorCodes = GetSmartAgentValueErrorArray(payload, (hdrfld.uiLenNum - 4) / 8);
                            wVal = errorCodes[0];
                            retValue["ERROR_TIME_ARRAY"] = errorCodes[1];
                            break;

                        case FieldIDs.FIELD_ID_INK_TANK_SERIAL_NUM:
                            // 8-byte elements rendered as uppercase hex without padding, so a
                            // value of 255 appears as "FF".
                            wVal = GetSmartAgentValueIntegerArray(payload, 8, (hdrfld.uiLenNum - 4) / 8, true);
                            break;

                        default:
                            // Any other field is one integer whose width is the payload length;
                            // lengths other than 1, 2, 4 or 8 give an empty string.
                            wVal = GetSmartAgentValueIntegerOf(payload, hdrfld.uiLenNum - 4);
                            break;
                    }

                    // Unnamed fields are still consumed but not stored; a later record with the
                    // same name overwrites an earlier one.
                    var fieldName = GetFieldName(hdrfld.uiFieldNum);

                    if (!string.IsNullOrEmpty(fieldName))
                    {
                        retValue[fieldName] = wVal;
                    }
                }

                // Holds the decoded fields, or is empty when the first record header already fails
                // the stop check.
                return retValue;
            }
        }

        /// <summary>
        /// Processes the raw properties.
        /// </summary>
        /// <param name="properties">The properties.</param>
        /// <param name="modelConfiguration">The modelConfiguration.</param>
        /// <remarks>This mothode converts the LOC_LANG and LOC_COUNTRY to string value from bytes value.</remarks>
        private void ProcessRawProperties(IDictionary<string, string> properties, ModelMapElement modelConfiguration)
        {
            //Convert LOC_LANG and LOC_COUNTRY code to value that presents real name.
            string language;

            // The numeric code is decoded only when it exists and the model name lacks the tested
            // substring; Convert.ToByte throws on text outside 0–255 or on the empty string the
            // default decoder gives for odd lengths.
            if (properties.ContainsKey("LOC_LANG") && !modelConfiguration.Name.Contains("ESP-3"))
            {
                byte codeForLanguage = Convert.ToByte(properties["LOC_LANG"]);
                language = LocaleCodeUtility.LanguageCodeMap(codeForLanguage);
            }
            else
            {
                //old printer does not support 28 localization so we just return English.
                language = LocaleCodeUtility.LanguageCodeMap(0);
            }

            // Written unconditionally, so a missing or skipped language code becomes the name for
            // code 0.
            properties["LOC_LANG"] = language;

            // Unlike LOC_LANG, LOC_COUNTRY is only rewritten when present and is not added
            // otherwise.
            if (properties.ContainsKey("LOC_COUNTRY"))
            {
                byte codeForCountry = Convert.ToByte(properties["LOC_COUNTRY"]);
                properties["LOC_COUNTRY"] = LocaleCodeUtility.CountryCodeMap(codeForCountry);
            }
        }

        /// <summary>
        /// Gets the name of the field.
        /// </summary>
        /// <param name="fieldId">The field id.</param>
        /// <returns>The field name.</returns>
        /// <remarks>Undefined will be ignored.</remarks>
        private static string GetFieldName(int fieldId)
        {
            // Returns the dictionary key for a field number; null marks fields that GetProperties
            // drops after reading.
            switch ((FieldIDs)fieldId)
            {
                // ExtractHeaderProperties and ProcessRawProperties look up several of these exact
                // strings, so renaming VERSION, KSN, PRODUCT_NAME, MODEL_NUMBER, LOC_COUNTRY or
                // LOC_LANG changes which records they act on.
                case FieldIDs.FIELD_ID_VersionNumber:
                    return "VERSION";
                case FieldIDs.FIELD_ID_KSN:
                    return "KSN";
                case FieldIDs.FIELD_ID_ModelNumber:
                    return "MODEL_NUMBER";
                case FieldIDs.FIELD_ID_LocCountry:
                    return "LOC_COUNTRY";
                case FieldIDs.FIELD_ID_LocLang:
                    return "LOC_LANG";
                case FieldIDs.FIELD_ID_FirmwareVer:
                    return "FIRMWARE_VER";
                case FieldIDs.FIELD_ID_DiagOutDate:
                    return "DIAG_OUT_DATE";
                case FieldIDs.FIELD_ID_ProductId:
                    return "PRODUCT_ID";
                case FieldIDs.FIELD_ID_ProductName:
                    return "PRODUCT_NAME";
                case FieldIDs.FIELD_ID_Numkt_Drp:
                    return "NUM_KT_DRP";
                case FieldIDs.FIELD_ID_Numkp_Drp:
                    return "NUM_KP_DRP";
                case FieldIDs.FIELD_ID_NumC_Drp:
                    return "NUM_C_DRP";
                case FieldIDs.FIELD_ID_NumM_Drp:
                    return "NUM_M_DRP";
                case FieldIDs.FIELD_ID_NumY_Drp:
                    return "NUM_Y_DRP";
                case FieldIDs.FIELD_ID_NumP_Drp:
                    return "NUM_P_DRP";
                case FieldIDs.FIELD_ID_Numkt_Strand:
                    return "NUM_KT_STRAND";
                case FieldIDs.FIELD_ID_Numkp_Strand:
                    return "NUM_KP_STRAND";
                case FieldIDs.FIELD_ID_NumC_Strand:
                    return "NUM_C_STRAND";
                case FieldIDs.FIELD_ID_NumM_Strand:
                    return "NUM_M_STRAND";
                case FieldIDs.FIELD_ID_NumY_Strand:
                    return "NUM_Y_STRAND";
                case FieldIDs.FIELD_ID_NumP_Strand:
                    return "NUM_P_STRAND";
                case FieldIDs.FIELD_ID_NumPrnts:
                    return "NUM_PAGE";
                case FieldIDs.FIELD_ID_NumNonDriverPrnts:
                    return "NUM_ND_PAGE";
                case FieldIDs.FIELD_ID_4x6Prints:
                    return "NUM_DR_PAGE_4_6";
                case FieldIDs.FIELD_ID_4x6NonDriver:
                    return "NUM_ND_PAGE_4_6";
                case FieldIDs.FIELD_ID_5x7Prints:
                    return "NUM_DR_PAGE_5_7";
                case FieldIDs.FIELD_ID_5x7NonDriver:
                    return "NUM_ND_PAGE_5_7";
                case FieldIDs.FIELD_ID_LtrA4Prints:
                    return "NUM_LTR_A4_PRNTS";
                case FieldIDs.FIELD_ID_LtrA4NonDriver:
                    return "NUM_ND_LTR_A4_PRNTS";
                case FieldIDs.FIELD_ID_PhotoCopies:
                    return "NUM_CP_PHOTO";
                case FieldIDs.FIELD_ID_PlainCopies:
                    return "NUM_CP_PLAIN";
                case FieldIDs.FIELD_ID_AdfCopies:
                    return "NUM_CP_ADF";
                case FieldIDs.FIELD_ID_Scans:
                    return "NUM_SCN";
                case FieldIDs.FIELD_ID_AdfScans:
                    return "NUM_SCN_ADF";
                case FieldIDs.FIELD_ID_FaxesSent:
                    return "NUM_FAX_SNT";
                case FieldIDs.FIELD_ID_FaxesRcv:
                    return "NUM_FAX_REC";
                case FieldIDs.FIELD_ID_TransparentPrints:
                    return "NUM_TRNSP_PRNTS";
                case FieldIDs.FIELD_ID_BorderlessPrints:
                    return "NUM_BDRLESS_PRNTS";
                case FieldIDs.FIELD_ID_CustomPrints:
                    return "NUM_PAGE_CSTM_PRNTS";
                case FieldIDs.FIELD_ID_PlainPrints:
                    return "NUM_PAGE_PLAIN_PRNTS";
                case FieldIDs.FIELD_ID_NonDriverBorderlessPrints:
                    return "NUM_ND_BDRLESS_PRNTS";
                case FieldIDs.FIELD_ID_EnvelopePrints:
                    return "NUM_ENV_PRNTS";
                case FieldIDs.FIELD_ID_4x6Copies:
                    return "NUM_4_6_CPS";
                case FieldIDs.FIELD_ID_LetterA4Copies:
                    return "NUM_LTR_A4_CPS";
                case FieldIDs.FIELD_ID_BorderlessCopies:
                    return "NUM_BDRLESS_CPS";
                // Pairs with ERROR_TIME_ARRAY, which GetProperties stores next to this key in the
                // same dictionary.
                case FieldIDs.FIELD_ID_ErrorArray:
                    return "ERROR_ARRAY";
                case FieldIDs.FIELD_ID_NumInkTankBlack:
                    return "NUM_INK_TANK_BLACK_ID";
                case FieldIDs.FIELD_ID_NumInkTankColor:
                    return "NUM_INK_TANK_COLOR_ID";
                case FieldIDs.FIELD_ID_NumJobs:
                    return "NUM_JOBS";
                case FieldIDs.FIELD_ID_NUM_JOB_INTERVALS_LT_10MIN:
                    return "NUM_JOB_INTERVALS_LT_10MIN";
                case FieldIDs.FIELD_ID_NUM_JOB_INTERVALS_10MIN_1DAY:
                    return "NUM_JOB_INTERVALS_10MIN_1DAY";
                case FieldIDs.FIELD_ID_NUM_JOB_INTERVALS_1DAY_5DAYS:
                    return "NUM_JOB_INTERVALS_1DAY_5DAYS";
                case FieldIDs.FIELD_ID_NUM_JOB_INTERVALS_5DAYS_7DAYS:
                    return "NUM_JOB_INTERVALS_5DAYS_7DAYS";
                case FieldIDs.FIELD_ID_NUM_JOB_INTERVALS_7DAYS_14DAYS:
                    return "NUM_JOB_INTERVALS_7DAYS_14DAYS";
                case FieldIDs.FIELD_ID_NUM_JOB_INTERVALS_GT_14DAYS:
                    return "NUM_JOB_INTERVALS_GT_14DAYS";
                case FieldIDs.FIELD_ID_NUM_GCP_JPG_JOBS:
                    return "NUM_GCP_JPG_JOBS";
                case FieldIDs.FIELD_ID_NUM_GCP_CUPS_JOBS:
                    return "NUM_GCP_CUPS_JOBS";
                case FieldIDs.FIELD_ID_NUM_KEPS_JPG_JOBS:
                    return "NUM_KEPS_JPG_JOBS";
                case FieldIDs.FIELD_ID_NUM_KEPS_CUPS_JOBS:
                    return "NUM_KEPS_CUPS_JOBS";
                case FieldIDs.FIELD_ID_NUM_UPNP_JOBS:
                    return "NUM_UPNP_JOBS";
                case FieldIDs.FIELD_ID_NUM_DOC_CUPS_JOBS:
                    return "NUM_DOC_CUPS_JOBS";
                case FieldIDs.FIELD_ID_NUM_GCP_JPG_4x6:
                    return "NUM_GCP_JPG_4x6";
                case FieldIDs.FIELD_ID_NUM_GCP_JPG_OTHER:
                    return "NUM_GCP_JPG_OTHER";
                case FieldIDs.FIELD_ID_NUM_GCP_CUPS_LTR_A4:
                    return "NUM_GCP_CUPS_LTR_A4";
                case FieldIDs.FIELD_ID_NUM_GCP_CUPS_OTHER:
                    return "NUM_GCP_CUPS_OTHER";
                case FieldIDs.FIELD_ID_NUM_KEPS_JPG_4x6:
                    return "NUM_KEPS_JPG_4x6";
                case FieldIDs.FIELD_ID_NUM_KEPS_JPG_OTHER:
                    return "NUM_KEPS_JPG_OTHER";
                case FieldIDs.FIELD_ID_NUM_KEPS_CUPS_LTR_A4:
                    return "NUM_KEPS_CUPS_LTR_A4";
                case FieldIDs.FIELD_ID_NUM_KEPS_CUPS_OTHER:
                    return "NUM_KEPS_CUPS_OTHER";
                case FieldIDs.FIELD_ID_NUM_UPNP_4x6:
                    return "NUM_UPNP_4x6";
                case FieldIDs.FIELD_ID_NUM_UPNP_LTR_A4:
                    return "NUM_UPNP_LTR_A4";
                case FieldIDs.FIELD_ID_NUM_UPNP_OTHER:
                    return "NUM_UPNP_OTHER";
                case FieldIDs.FIELD_ID_NUM_DOC_CUPS_LTR_A4:
                    return "NUM_DOC_CUPS_LTR_A4";
                case FieldIDs.FIELD_ID_NUM_DOC_CUPS_OTHER:
                    return "NUM_DOC_CUPS_OTHER";
                case FieldIDs.FIELD_ID_NUM_GCP_JPG_5x7:
                    return "NUM_GCP_JPG_5x7";
                case FieldIDs.FIELD_ID_NUM_GCP_JPG_8x10_LTR_A4:
                    return "NUM_GCP_JPG_8x10_LTR_A4";
                case FieldIDs.FIELD_ID_NUM_KEPS_JPG_5x7:
                    return "NUM_KEPS_JPG_5x7";
                case FieldIDs.FIELD_ID_NUM_KEPS_JPG_8x10_LTR_A4:
                    return "NUM_KEPS_JPG_8x10_LTR_A4";
                case FieldIDs.FIELD_ID_PrintheadInstall:
                    return "NUM_PRNTHD_INSTALLS";
                case FieldIDs.FIELD_ID_FwTriggerMaint:
                    return "NUM_MAINT_FW_TRIGGER";
                case FieldIDs.FIELD_ID_UserTriggerMaint:
                    return "NUM_MAINT_USER_TRIGGER";

                case FieldIDs.FIELD_ID_InkTankManfTime:
                    return "TANK_ASSM_DTETM_ARRAY";
                case FieldIDs.FIELD_ID_InkTankPartNumber:
                    return "TANK_ID";
                case FieldIDs.FIELD_ID_InkTankOemCode:
                    return "INK_TANK_OEM_CD";
                case FieldIDs.FIELD_ID_InkTankInstallTime:
                    return "INK_TANK_INSTALL_DATE_ARRAY";
                case FieldIDs.FIELD_ID_InkTankTypTgtCd:
                    return "INK_TANK_TYP_TGT_CD";
                case FieldIDs.FIELD_ID_ProductionFacilityCd:
                    return "PRODN_FACILITY_CD";
                case FieldIDs.FIELD_ID_ProductionLineCd:
                    return "PRODN_LN_CD";
                case FieldIDs.FIELD_ID_InkDevMinorRevNbr:
                    return "INK_DEV_MINOR_REV_NBR";
                case FieldIDs.FIELD_ID_InkDevMajorRevNbr:
                    return "INK_DEV_MAJOR_REV_NBR";
                case FieldIDs.FIELD_ID_MaterialNbr:
                    return "MATERIAL_NBR";
                case FieldIDs.FIELD_ID_MaterialRev:
                    return "MATERIAL_REV";
                case FieldIDs.FIELD_ID_INK_TANK_SERIAL_NUM:
                    return "INK_TANK_SERIAL_NUM";
                case FieldIDs.FIELD_ID_INK_TANK_PAGE_COUNT:
                    return "INK_TANK_PAGE_COUNT";
                case FieldIDs.FIELD_ID_INK_TANK_FACTORY_WRITE_COUNT:
                    return "INK_TANK_FACTORY_WRITE_COUNT";
                case FieldIDs.FIELD_ID_NUM_BL_TNK_CHANGE:
                    return "NUM_BL_TNK_CHANGE";
                case FieldIDs.FIELD_ID_NUM_CL_TNK_CHANGE:
                    return "NUM_CL_TNK_CHANGE";
                case FieldIDs.FIELD_ID_INK_TANK_BPM_START:
                    return "INK_TANK_BPM_START";
                case FieldIDs.FIELD_ID_INK_TANK_BPM_END:
                    return "INK_TANK_BPM_END";
                case FieldIDs.FIELD_ID_INK_TANK_BPM_COLOR:
                    return "INK_TANK_BPM_COLOR";
                case FieldIDs.FIELD_ID_INK_TANK_BPM_DC:
                    return "INK_TANK_BPM_DC";
                case FieldIDs.FIELD_ID_INK_TANK_NUM_BPM_PAGES:
                    return "INK_TANK_NUM_BPM_PAGES";
                case FieldIDs.FIELD_ID_INK_TANK_NUM_NON_BPM_PAGES:
                    return "INK_TANK_NUM_NON_BPM_PAGES";
                case FieldIDs.FIELD_ID_ROUTER_MANUF:
                    return "ROUTER_MANUF";
                case FieldIDs.FIELD_ID_ROUTER_MODEL:
                    return "ROUTER_MODEL";
                case FieldIDs.FIELD_ID_INK_TANK_BPM_EXIT:
                    return "INK_TANK_BPM_EXIT";
                case FieldIDs.FIELD_ID_PRINTHEAD_INSTALL_TIMESTAMP:
                    return "PRINTHEAD_INSTALL_TIMESTAMP";
                case FieldIDs.FIELD_ID_PRINTHEAD_INSTALL_ID_DIE1:
                    return "PRINTHEAD_INSTALL_ID_DIE1";
                case FieldIDs.FIELD_ID_PRINTHEAD_INSTALL_ID_DIE2:
                    return "PRINTHEAD_INSTALL_ID_DIE2";
                case FieldIDs.FIELD_ID_PRINTHEAD_INSTALL_ID_DIE3:
                    return "PRINTHEAD_INSTALL_ID_DIE3";
                case FieldIDs.FIELD_ID_PRINTHEAD_INSTALL_PAGE_COUNT:
                    return "PRINTHEAD_INSTALL_PAGE_COUNT";
                case FieldIDs.FIELD_ID_VelnetoTier1_4x6Sheets:
                    return "NUM_EK_T1_46";
                case FieldIDs.FIELD_ID_VelnetoTier1_LtrSheets:
                    return "NUM_EK_T1_LETTER";
                case FieldIDs.FIELD_ID_VelnetoTier1_OtherSizeSheets:
                    return "NUM_EK_T1_OTHER";
                case FieldIDs.FIELD_ID_VelnetoTier2_4x6Sheets:
                    return "NUM_EK_T2_46";
                case FieldIDs.FIELD_ID_VelnetoTier2_LtrSheets:
                    return "NUM_EK_T2_LETTER";
                case FieldIDs.FIELD_ID_VelnetoTier2_OtherSizeSheets:
                    return "NUM_EK_T2_OTHER";
                case FieldIDs.FIELD_ID_VelnetoTier3_4x6Sheets:
                    return "NUM_EK_T3_4_6";
                case FieldIDs.FIELD_ID_VelnetoTier3_LtrSheets:
                    return "NUM_EK_T3_LETTER";
                case FieldIDs.FIELD_ID_VelnetoTier3_OtherSizeSheets:
                    return "NUM_EK_T3_OTHER";
                case FieldIDs.FIELD_ID_NonVelneto_4x6Sheets:
                    return "NUM_NON_EK_4_6_SHTS";
                case FieldIDs.FIELD_ID_NonVelneto_LtrSheets:
                    return "NUM_NON_EK_LTR_A4_PHOTO_SHTS";
                case FieldIDs.FIELD_ID_NonVelneto_OtherSizeSheets:
                    return "NUM_NON_EK_OTH_PHOTO_SHTS";
                default:
                    // Any field number not listed above is discarded by the caller.
                    return null; //no tags
            }
        }

        /// <summary>
        /// Gets the smart agent value integer of.
        /// </summary>
        /// <param name="buffer">The buffer.</param>
        /// <param name="len">The len.</param>
        /// <returns>The integer string.</returns>
        private static string GetSmartAgentValueIntegerOf(byte[] buffer, int len)
        {
            // Decimal rendering is the default; only the ink tank serial number path asks for hex.
            return GetSmartAgentValueIntegerOf(buffer, len, false);
        }

        /// <summary>
        /// Gets the smart agent value integer of.
        /// </summary>
        /// <param name="buffer">The buffer.</param>
        /// <param name="len">The len.</param>
        /// <param name="useHex">if set to <c>true</c> [use hex].</param>
        /// <returns>The integer string.</returns>
        private static string GetSmartAgentValueIntegerOf(byte[] buffer, int len, bool useHex)
        {
            // The buffer is pinned so the conversion structs can be marshalled from its start; the
            // handle is freed only after the switch.
            var gcHanlder = GCHandle.Alloc(buffer, GCHandleType.Pinned);
            var cstmPtr = gcHanlder.AddrOfPinnedObject();
            // "X" gives uppercase hex with no padding, while an empty format gives plain decimal:
            // byte 255 becomes "FF" or "255".
            string format = useHex ? "X" : string.Empty;

            string wVal = string.Empty;

            // The payload length picks the width of the integer read from offset 0; any other
            // length leaves the result empty.
            switch (len)
            {
                case 1:
                    byte b = buffer[0];
                    wVal = b.ToString(format);
                    break;
                case 2:
                    var conv = (DIAG_DATA_USHORT_CONV)Marshal.PtrToStructure(cstmPtr, typeof(DIAG_DATA_USHORT_CONV));
                    wVal = conv.uiFieldNum.ToString(format);
                    break;
                case 4:
                    var conv1 = (DIAG_DATA_UINT32_CONV)Marshal.PtrToStructure(cstmPtr, typeof(DIAG_DATA_UINT32_CONV));
                    wVal = conv1.uiFieldNum.ToString(format);
                    break;
                case 8:
                    var conv2 = (DIAG_DATA_UINT64_CONV)Marshal.PtrToStructure(cstmPtr, typeof(DIAG_DATA_UINT64_CONV));
                    wVal = conv2.uiFieldNum.ToString(format);
                    break;
                default:
                    break;
            }

            // Freed on every path through the switch.
            gcHanlder.Free();
            return wVal;
        }

        /// <summary>
        /// Gets the smart agent value firmware version string.
        /// </summary>
        /// <param name="buffer">The buffer.</param>
        /// <param name="elementLength">Length of the element.</param>
        /// <param name="elementCount">The element count.</param>
        /// <returns>The integer array string.</returns>
        private static string GetSmartAgentFwVersionString(byte[] buffer, int elementLength, int elementCount)
        {
            string returnValue = string.Empty;
            char[] trimChar = new char[] { '.', ' ' };

            // Each element is copied into its own buffer so the integer converter can read it from
            // offset 0.
            for (int i = 0; i < elementCount; i++)
            {
                byte[] elementBuffer = new byte[elementLength];

                Array.Copy(buffer, i * elementLength, elementBuffer, 0, elementLength);

                var ret = GetSmartAgentValueIntegerOf(elementBuffer, elementLength);
                returnValue += ret + ".";
            }

            // Removes the final dot: "1.2.30." becomes "1.2.30"; zero elements give an empty
            // string.
            returnValue = returnValue.TrimEnd(trimChar);
            return returnValue;
        }

        /// <summary>
        /// Gets the smart agent value integer array.
        /// </summary>
        /// <param name="buffer">The buffer.</param>
        /// <param name="elementLength">Length of the element.</param>
        /// <param name="elementCount">The element count.</param>
        /// <returns>The integer array string.</returns>
        private static string GetSmartAgentValueIntegerArray(byte[] buffer, int elementLength, int elementCount)
        {
            return GetSmartAgentValueIntegerArray(buffer, elementLength, elementCount, false);
        }

        /// <summary>
        /// Gets the smart agent value integer array.
        /// </summary>
        /// <param name="buffer">The buffer.</param>
        /// <param name="elementLength">Length of the element.</param>
        /// <param name="elementCount">The element count.</param>
        /// <param name="useHex">if set to <c>true</c> [use hex].</param>
        /// <returns>The integer array string.</returns>
        private static string GetSmartAgentValueIntegerArray(byte[] buffer, int elementLength, int elementCount, bool useHex)
        {
            string returnValue = string.Empty;
            char[] trimChar = new char[] { ',', ' ' };

            // elementCount comes from integer division in the caller, so a 7-byte payload with
            // 2-byte elements yields three values and the last byte is ignored.
            for (int i = 0; i < elementCount; i++)
            {
                byte[] elementBuffer = new byte[elementLength];

                Array.Copy(buffer, i * elementLength, elementBuffer, 0, elementLength);

                var ret = GetSmartAgentValueIntegerOf(elementBuffer, elementLength, useHex);
                returnValue += ret + " ,";
            }

            // Strips the trailing " ," left by the loop, so "1 ,2 ," becomes "1 ,2".
            returnValue = returnValue.TrimEnd(trimChar);
            return returnValue;
        }

        /// <summary>
        /// Gets the smart agent value error array.
        /// </summary>
        /// <param name="buffer">The buffer.</param>
        /// <param name="arrayLength">Length of the elementCount.</param>
        /// <returns>The integer array string.</returns>
        private static string[] GetSmartAgentValueErrorArray(byte[] buffer, int arrayLength)
        {
            string returnValue = string.Empty;
            string timeStampValue = string.Empty;
            char[] trimChar = new char[] { ',', ' ' };

            // Builds two parallel lists in the same order: the codes go to index 0 and the
            // timestamps to index 1 of the result, which is the order GetProperties reads them in.
            for (int i = 0; i < arrayLength; i++)
            {
                byte[] errorBuffer = new byte[8]; //Error record composed by 4 bytes of error code and 4 bytes of time stamp

                Array.Copy(buffer, i * 8, errorBuffer, 0, 8);

                var errorCodeGCHanne = GCHandle.Alloc(errorBuffer, GCHandleType.Pinned);
                var errorPointer = errorCodeGCHanne.AddrOfPinnedObject();
                // errorCodes_t supplies errorCode and timeStamp from the same 8-byte record.
                var errorCode = (errorCodes_t)Marshal.PtrToStructure(errorPointer, typeof(errorCodes_t));

                returnValue += errorCode.errorCode.ToString();
                timeStampValue += errorCode.timeStamp.ToString();
                returnValue += " ,";
                timeStampValue += " ,";
                errorCodeGCHanne.Free();
            }

            // Two records give, for example, "e1 ,e2" and "t1 ,t2"; zero records give two empty
            // strings.
            returnValue = returnValue.TrimEnd(trimChar);
            timeStampValue = timeStampValue.TrimEnd(trimChar);

            return new string[2] { returnValue, timeStampValue };
        }

        /// <summary>
        /// Gets the smart agent value string.
        /// </summary>
        /// <param name="buffer">The buffer.</param>
        /// <param name="length">The length.</param>
        /// <returns>The string.</returns>
        private static string GetSmartAgentValueString(byte[] buffer, int length)
        {
            // Reads from the start of the payload.
            return GetSmartAgentValueString(buffer, 0, length);
        }

        /// <summary>
        /// Gets the smart agent value string.
        /// </summary>
        /// <param name="buffer">The buffer.</param>
        /// <param name="startIndex">Start index.</param>
        /// <param name="length">The length.</param>
        /// <returns>The string.</returns>
        private static string GetSmartAgentValueString(byte[] buffer, int startIndex, int length)
        {
            // The slice is copied to unmanaged memory because PtrToStringAnsi reads from a
            // pointer; the memory is freed right after the string is built.
            IntPtr ptrWValueCodes = Marshal.AllocHGlobal(length);
            Marshal.Copy(buffer, startIndex, ptrWValueCodes, length);

            // With an explicit length, PtrToStringAnsi keeps embedded NULs, so the result must be
            // cut by hand.
            string wVal = Marshal.PtrToStringAnsi(ptrWValueCodes, length);
            Marshal.FreeHGlobal(ptrWValueCodes);
            int terminator = wVal == null ? -1 : wVal.IndexOf('\0');
            // Keeps only the text before the first NUL: bytes 'A', 'B', 0, 0 give "AB".
            wVal = terminator < 0 ? wVal : wVal.Substring(0, terminator);
            wVal = wVal == null ? null : wVal.Trim();

            // All-zero or all-blank slots become "NA", so a list of slots keeps one entry per
            // slot.
            if (string.IsNullOrEmpty(wVal))
            {
                wVal = "NA";
            }

            return wVal;
        }

        /// <summary>
        /// Gets the smart agent value material nbr string.
        /// </summary>
        /// <param name="buffer">The buffer.</param>
        /// <param name="length">The length.</param>
        /// <returns>The integer array string.</returns>
        private static string GetSmartAgentValueMaterialNbrString(byte[] buffer, int length)
        {
            string returnValue = string.Empty;
            char[] trimChar = new char[] { ',', ' ' };
            // Integer division: a 16-byte payload gives two slots, for example "ABC ,NA", and a
            // leftover partial slot is ignored.
            var arrayLen = length / 8;

            for (int i = 0; i < arrayLen; i++)
            {
                string ret = GetSmartAgentValueString(buffer, i * 8, 8);
                returnValue += ret;
                returnValue += " ,";
            }

            returnValue = returnValue.TrimEnd(trimChar);
            return returnValue;
        }

        /// <summary>
        /// Gets the smart agent value material rev string.
        /// </summary>
        /// <param name="buffer">The buffer.</param>
        /// <param name="length">The length.</param>
        /// <returns>The integer array string.</returns>
        private static string GetSmartAgentValueMaterialRevString(byte[] buffer, int length)
        {
            string returnValue = string.Empty;
            char[] trimChar = new char[] { ',', ' ' };
            // 4-byte slots; a 12-byte payload yields three entries separated by " ,".
            var arrayLen = length / 4;

            for (int i = 0; i < arrayLen; i++)
            {
                string ret = GetSmartAgentValueString(buffer, i * 4, 4);
                returnValue += ret;
                returnValue += " ,";
            }

            returnValue = returnValue.TrimEnd(trimChar);
            return returnValue;
        }

        /// <summary>
        /// Gets the string from binaries.
        /// </summary>
        /// <param name="binaries">The binaries.</param>
        /// <returns>hexadecimal string the binaries represented.</returns>
        private static string GetStringFromBinaries(byte[] binaries)
        {
            // Each byte becomes two uppercase hex digits followed by a space, and the trailing
            // space is kept: {0x0A, 0xFF} gives "0A FF ".
            StringBuilder sb = new StringBuilder();

            for (int i = 0; i < binaries.Length; i++)
            {
                sb.Append(binaries[i].ToString("X2"));
                sb.Append(" ");
            }

            return sb.ToString();
        }
    }
}
