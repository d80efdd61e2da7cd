/*
 * Queries an all-in-one inkjet printer for diagnostics and turns the reply into values for
 * display. GetAiODiagnosticsData first sends the SmartAgentData? command, and falls back to the
 * legacy DiagnosticData? command only if that call throws; the version out parameter tells the
 * caller which path succeeded. ParseData walks the newer reply as a sequence of field records,
 * picks a decoder for each field ID, and stores the decoded text in DictXmlValues under keys from
 * ConvertFieldIDToString. The legacy reply is marshaled in one step into DiagnosticsData1. All
 * results live in static fields, so each call replaces what the previous one left, and the
 * error-array formatters read DiagnosticsData1 and DiagnosticsData2 as they currently stand.
 */
namespace Inkjet.Hardware
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Runtime.InteropServices;
	using System.Text;
	using Inkjet.Diagnostics.Logging;

	/// <summary>
	/// Every member is static and there is no instance state; the static fields hold the results of
	/// the most recent diagnostics call.
	/// </summary>
	public class AiOInterface
	{
		#region Members

		/// <summary>
		/// Passed to SendCmd as the timeout for each of the two diagnostic commands, in whatever
		/// unit SendCmd expects.
		/// </summary>
		private const uint TimeOut = 5000;

		// stores the datastructure parsed from the newly added Aio Phoenix Diagnostics Interface for PSF
		public static PhoenixDiagnosticsType DiagnosticsData1;

		// stores the values read from the printer as TLV pairs.
		public static SmartAgentDataStruct DiagnosticsData2;

		// Inkjet.Atlantis.AiO diagnostic dictionary object for field names values
		public static Dictionary<string, string> DictXmlValues;

		// returns the time stamps as a string delimited w/ commas
		public static string RetTimeStamps;

		#endregion

		#region Methods

		/// <summary>
		/// Gets the Printer Diagnostic data into a Byte array and determine firmware version.
		/// </summary>
		/// <param name="printerName">To specify which printer to get the data from.</param>
		/// <param name="fWVersion">Firmware version (0, 1, or 2).</param>
		/// <returns>True if success; otherwise False.</returns>
		public static bool GetAiODiagnosticsData(string printerName, out int fWVersion)
		{
			int length;
			// A null device ends the call at once with version 0; otherwise SelectPrinter is
			// called on the device before any command is sent.
			IAiOSDK printerDevice = SDKService.SelectUsingPrinterName(printerName);

			if (printerDevice == null)
			{
				fWVersion = 0;
				return false;
			}

			printerDevice.SelectPrinter(printerName);

			byte[] strBuffer = AiOInterface.ConvertStringToByteArray("SmartAgentData?");

			// The reply is copied into this fixed 3000-byte buffer, and its length is also passed
			// to SendCmd as the maximum reply size; a longer reply makes CopyTo throw, which the
			// catch treats as a failed command.
			byte[] inBuffer = new byte[3000];

			length = strBuffer.Length;
			bool result;

			// new firmware diag command - SmartAgent
			try
			{
				string strSend = "SmartAgentData?";
				object objInBuffer;
				// Any exception here, whether from the send, the cast of the reply to byte[] or
				// the copy, sets result to false and moves on to the legacy command instead of
				// propagating.
				printerDevice.SendCmd(strSend, out objInBuffer, (uint)TimeOut, (uint)inBuffer.Length);
				((byte[])objInBuffer).CopyTo(inBuffer, 0);

				result = true;
			}
			catch
			{
				result = false;
			}

			// if response success
			if (result == true)
			{
				// ParseData logs and swallows its own exceptions, so version 2 is returned once
				// the command itself succeeded, even if the dictionary ends up only partly filled.
				AiOInterface.ParseData(inBuffer);
				fWVersion = 2;
				return true;
			}

			// otherwise, try legacy diag command - DiagnosticData
			strBuffer = AiOInterface.ConvertStringToByteArray("DiagnosticData?");
			// This legacy path is reached only when the SmartAgent command threw.
			try
			{
				string strSend = "DiagnosticData?";
				object objInBuffer;
				printerDevice.SendCmd(strSend, out objInBuffer, (uint)TimeOut, (uint)inBuffer.Length);
				((byte[])objInBuffer).CopyTo(inBuffer, 0);

				result = true;
			}
			catch
			{
				result = false;
			}

			if (result == true)
			{
				// The whole buffer is marshaled as one PhoenixDiagnosticsType, so the struct's
				// marshaled size must fit within the 3000 bytes.
				DiagnosticsData1 = AiOInterface.BytesToStruct(inBuffer);
				fWVersion = 1;
				return true;
			}

			// Both commands failed; the static results from any earlier call are left untouched.
			fWVersion = 0;
			return false;
		}

		/// <summary>
		/// Pins the array so its address stays fixed while Marshal.PtrToStructure copies a
		/// PhoenixDiagnosticsType from offset 0, then releases the pin; the array must be at least
		/// as long as the struct's marshaled size.
		/// </summary>
		public static PhoenixDiagnosticsType BytesToStruct(byte[] dataIn)
		{
			GCHandle handle = GCHandle.Alloc(dataIn, GCHandleType.Pinned);
			PhoenixDiagnosticsType ret = (PhoenixDiagnosticsType)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(PhoenixDiagnosticsType));
			handle.Free();

			return ret;
		}

		/// <summary>
		/// Works like BytesToStruct but for SmartAgentDataStruct, and also runs ParseData on the
		/// same bytes, which rebuilds DictXmlValues as a side effect; the struct is returned, not
		/// stored in DiagnosticsData2 here.
		/// </summary>
		public static SmartAgentDataStruct BytesToStruct2(byte[] dataIn)
		{
			GCHandle handle = GCHandle.Alloc(dataIn, GCHandleType.Pinned);
			SmartAgentDataStruct ret = (SmartAgentDataStruct)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(SmartAgentDataStruct));
			AiOInterface.ParseData(dataIn);
			handle.Free();

			return ret;
		}

		/// <summary>
		/// Reads a 20-byte header, then field records made of a 4-byte header (field ID and total
		/// length) followed by the value bytes, decoding each value to a string and adding it to a
		/// fresh DictXmlValues. Any exception ends the walk, keeps the entries added so far, and is
		/// logged.
		/// </summary>
		public static void ParseData(byte[] dataIn)
		{
			try
			{
				long byteCount;

				MemoryStream ms = new MemoryStream(dataIn);

				ms.Seek(0, SeekOrigin.Begin);

				// The buffer is sized to the whole input but only its first 20 bytes are read, and
				// DIAG_V2_Hdr is marshaled from the start of it.
				byte[] bufferHeader = new byte[ms.Length];
				byteCount = ms.Read(bufferHeader, 0, 20);

				GCHandle handle = GCHandle.Alloc(bufferHeader, GCHandleType.Pinned);
				DIAG_V2_Hdr diagHdr = (DIAG_V2_Hdr)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(DIAG_V2_Hdr));

				// The length is formed by joining the decimal text of the four length elements,
				// not by combining them as bytes: elements 0, 0, 1 and 44 give "00144", which
				// Convert.ToUInt32 reads as 144.
				string strDataLength = diagHdr.iDataLength[0].ToString() + diagHdr.iDataLength[1] + diagHdr.iDataLength[2] + diagHdr.iDataLength[3];
				uint iDataLength = Convert.ToUInt32(strDataLength);

				// Adding the 20 header bytes turns iDataLength into an end offset measured from
				// the start of the buffer, so it can be compared with byteCount.
				iDataLength += 20;

				// Read returned 20 for an input of at least 20 bytes, so byteCount becomes 36 and
				// the first field record is read from offset 36.
				byteCount += 16;
				ms.Seek(byteCount, SeekOrigin.Begin);

				// dictionary object to contain TLV data.
				AiOInterface.DictXmlValues = new Dictionary<string, string>();

				// Each pass consumes exactly uiLenNum bytes (4 of header plus uiLenNum - 4 of
				// value), so byteCount follows the stream position; the walk stops once it reaches
				// or passes the end offset.
				while (byteCount < iDataLength)
				{
					byte[] bufferField = new byte[4];
					for (int i = 0; i < 4; i++)
					{
						// ReadByte returns -1 at the end of the stream and Convert.ToByte(-1)
						// throws an OverflowException, so a truncated record ends the parse
						// through the catch block.
						bufferField[i] = Convert.ToByte(ms.ReadByte()); ;
					}

					byteCount += 4;

					handle = GCHandle.Alloc(bufferField, GCHandleType.Pinned);
					Common_Hdr cmn_Hdr = (Common_Hdr)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(Common_Hdr));

					// uiLenNum counts the 4 header bytes, and the value is the rest: a record with
					// uiLenNum 12 carries an 8-byte value.
					byte[] bufferValue = new byte[cmn_Hdr.uiLenNum - 4];
					for (int i = 0; i < (cmn_Hdr.uiLenNum - 4); i++)
					{
						bufferValue[i] = Convert.ToByte(ms.ReadByte()); ;
					}

					// without the Length of the Field ID which is 2 bytes
					byteCount += ((cmn_Hdr.uiLenNum) - 4);
					string value;
					switch ((FieldIDs)cmn_Hdr.uiFieldNum)
					{
						case FieldIDs.FIELD_ID_KSN:
										value = AiOInterface.GetSmartAgentValueString(bufferValue, (int)(cmn_Hdr.uiLenNum - 4));
										break;
						case FieldIDs.FIELD_ID_ModelNumber:
										value = AiOInterface.GetSmartAgentValueString(bufferValue, (int)(cmn_Hdr.uiLenNum - 4));
										break;
						case FieldIDs.FIELD_ID_ProductId:
										value = AiOInterface.GetSmartAgentValueString(bufferValue, (int)(cmn_Hdr.uiLenNum - 4));
										break;
						case FieldIDs.FIELD_ID_ProductName:
										value = AiOInterface.GetSmartAgentValueString(bufferValue, (int)(cmn_Hdr.uiLenNum - 4));
										break;
						case FieldIDs.FIELD_ID_MaterialNbr:
										value = AiOInterface.GetSmartAgentValueMaterialNbrString(bufferValue, (int)(cmn_Hdr.uiLenNum - 4));
										break;
						case FieldIDs.FIELD_ID_MaterialRev:
										value = AiOInterface.GetSmartAgentValueMaterialRevString(bufferValue, (int)(cmn_Hdr.uiLenNum - 4));
										break;
						// Element widths differ by field: 2 bytes for ink tank counts (the value
						// length shifted right by 1 gives the count), 4 bytes for firmware parts
						// and the tank and production arrays (shift by 2), and 8 bytes for error
						// entries (shift by 3). A 12-byte firmware value therefore yields 3 parts.
						case FieldIDs.FIELD_ID_NumInkTankBlack:
						case FieldIDs.FIELD_ID_NumInkTankColor:
										value = AiOInterface.GetSmartAgentValueIntegerArray(bufferValue, 2, (int)((cmn_Hdr.uiLenNum - 4) >> 1));
										break;

						case FieldIDs.FIELD_ID_FirmwareVer:
										value = AiOInterface.GetSmartAgentFWVersionString(bufferValue, 4, (int)((cmn_Hdr.uiLenNum - 4) >> 2));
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
										value = AiOInterface.GetSmartAgentValueIntegerArray(bufferValue, 4, (int)((cmn_Hdr.uiLenNum - 4) >> 2));
										break;
						case FieldIDs.FIELD_ID_ErrorArray:
										// GetSmartAgentValueErrorArray ignores the 4 passed here
										// and always reads 8-byte entries; this call also
										// overwrites RetTimeStamps.
										value = AiOInterface.GetSmartAgentValueErrorArray(bufferValue, 4, (int)((cmn_Hdr.uiLenNum - 4) >> 3));
										break;
						default:
										// Any field not listed above is read as one integer
										// spanning the whole value; lengths other than 1, 2, 4 or
										// 8 store a null value.
										value = GetSmartAgentValueIntegerOf(bufferValue, (int)(cmn_Hdr.uiLenNum - 4));
										break;
					}
					string key = ConvertFieldIDToString(cmn_Hdr.uiFieldNum);
					// Dictionary.Add throws on a null key (a field ID ConvertFieldIDToString does
					// not map) or on a repeated field ID, and the catch then ends the parse with
					// the earlier entries kept.
					AiOInterface.DictXmlValues.Add(key, value);
				}
			}
			catch (Exception ex)
			{
				// Write to log in case of failure.
				LoggerManager.Write(ex, 3, typeof(AiOInterface));
			}
		}

		/// <summary>
		/// On little-endian hosts the array is reversed in place, which changes the caller's array,
		/// so that big-endian bytes read correctly with BitConverter: bytes 00 01 with len 2 become
		/// 01 00, giving 1. Lengths other than 1, 2, 4 or 8 return null.
		/// </summary>
		private static string GetSmartAgentValueInteger(byte[] arr, int len)
		{
			if (BitConverter.IsLittleEndian == true)
			{
				Array.Reverse(arr);
			}

			string ret = null;

			switch (len)
			{
				case 1:
					byte retVal1 = arr[0];
					ret = retVal1.ToString();
					break;
				case 2:
					ushort retVal2 = BitConverter.ToUInt16(arr, 0);
					ret = retVal2.ToString();
					break;
				case 4:
					uint retVal4 = BitConverter.ToUInt32(arr, 0);
					ret = retVal4.ToString();
					break;
				case 8:
					ulong retVal8 = BitConverter.ToUInt64(arr, 0);
					ret = retVal8.ToString();
					break;
				default:

					break;
			}

			return ret;
		}

		/// <summary>
		/// Unlike GetSmartAgentValueInteger, this swaps no bytes: the value is marshaled from
		/// offset 0 of the pinned array through a one-field struct of matching width, so it is read
		/// in the host's native byte order.
		/// </summary>
		private static string GetSmartAgentValueIntegerOf(byte[] arr, int len)
		{
			GCHandle handle = GCHandle.Alloc(arr, GCHandleType.Pinned);

			string ret = null;

			switch (len)
			{
				case 1:
					byte retVal1 = arr[0];
					ret = retVal1.ToString();
					break;
				case 2:
					DIAG_DATA_USHORT_CONV dataVal2 = (DIAG_DATA_USHORT_CONV)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(DIAG_DATA_USHORT_CONV));
					ret = dataVal2.uiFieldNum.ToString();
					break;
				case 4:
					DIAG_DATA_UINT32_CONV dataVal4 = (DIAG_DATA_UINT32_CONV)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(DIAG_DATA_UINT32_CONV));
					ret = dataVal4.uiFieldNum.ToString();
					break;
				case 8:
					DIAG_DATA_UINT64_CONV dataVal8 = (DIAG_DATA_UINT64_CONV)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(DIAG_DATA_UINT64_CONV));
					ret = dataVal8.uiFieldNum.ToString();
					break;
				default:

					break;
			}

			return ret;
		}

		/// <summary>
		/// Splits arr into ArrayLength chunks of Len bytes, decodes each like
		/// GetSmartAgentValueIntegerOf, and joins them with dots. Every case uses continue, which
		/// still runs the loop's retStr += "." step, so each chunk is followed by a dot and TrimEnd
		/// strips the trailing ones: Len 4 with values 1, 2 and 30 builds "1.2.30." and returns
		/// "1.2.30". A width with no case still adds an empty part.
		/// </summary>
		private static string GetSmartAgentFWVersionString(byte[] arr, int Len, int ArrayLength)
		{
			/// This function interprets the rawdata to build the FW version string
			string retStr = string.Empty;
			char[] delimiter = new char[] { '.' };

			for (int i = 0; i < ArrayLength; i++, retStr += ".")
			{
				byte[] tempBuf = new byte[Len];
				for (int j = 0; j < Len; j++)
				{
					tempBuf[j] = arr[j + i * Len];
				}

				GCHandle l_handle = GCHandle.Alloc(tempBuf, GCHandleType.Pinned);

				switch (Len)
				{
					case 3:
						continue;
					case 1:
						// With Len 1 each chunk is the single byte at index i, so arr[i] is the
						// same byte as tempBuf[0].
						byte val1 = arr[i];
						retStr += val1.ToString();
						continue;
					case 2:
						DIAG_DATA_USHORT_CONV val2 = (DIAG_DATA_USHORT_CONV)Marshal.PtrToStructure(l_handle.AddrOfPinnedObject(), typeof(DIAG_DATA_USHORT_CONV));
						retStr += val2.uiFieldNum.ToString();
						continue;
					case 4:
						DIAG_DATA_UINT32_CONV val4 = (DIAG_DATA_UINT32_CONV)Marshal.PtrToStructure(l_handle.AddrOfPinnedObject(), typeof(DIAG_DATA_UINT32_CONV));
						retStr += val4.uiFieldNum.ToString();
						continue;
					case 8:
						DIAG_DATA_UINT64_CONV val8 = (DIAG_DATA_UINT64_CONV)Marshal.PtrToStructure(l_handle.AddrOfPinnedObject(), typeof(DIAG_DATA_UINT64_CONV));
						retStr += val8.uiFieldNum.ToString();
						continue;
					default:

						continue;
				}
			}

			retStr = retStr.TrimEnd(delimiter);
			return retStr;
		}

		/// <summary>
		/// Uses the same chunking as GetSmartAgentFWVersionString, but joins parts with " ,"
		/// starting from a single space. TrimEnd strips only commas, so a space remains at each
		/// end: two 2-byte values 3 and 7 give " 3 ,7 ", and zero elements give " ".
		/// </summary>
		private static string GetSmartAgentValueIntegerArray(byte[] arr, int len, int arrayLength)
		{
			string retStr = " ";
			char[] delimiter = new char[] { ',' };

			for (int i = 0; i < arrayLength; i++, retStr += " ,")
			{
				byte[] tempBuf = new byte[len];
				for (int j = 0; j < len; j++)
				{
					tempBuf[j] = arr[j + i * len];
				}

				GCHandle l_handle = GCHandle.Alloc(tempBuf, GCHandleType.Pinned);

				switch (len)
				{
					case 3:
						continue;
					case 1:
						byte val1 = arr[i];
						retStr += val1.ToString();
						continue;
					case 2:
						DIAG_DATA_USHORT_CONV val2 = (DIAG_DATA_USHORT_CONV)Marshal.PtrToStructure(l_handle.AddrOfPinnedObject(), typeof(DIAG_DATA_USHORT_CONV));
						retStr += val2.uiFieldNum.ToString();
						continue;
					case 4:
						DIAG_DATA_UINT32_CONV val4 = (DIAG_DATA_UINT32_CONV)Marshal.PtrToStructure(l_handle.AddrOfPinnedObject(), typeof(DIAG_DATA_UINT32_CONV));
						retStr += val4.uiFieldNum.ToString();
						continue;
					case 8:
						DIAG_DATA_UINT64_CONV val8 = (DIAG_DATA_UINT64_CONV)Marshal.PtrToStructure(l_handle.AddrOfPinnedObject(), typeof(DIAG_DATA_UINT64_CONV));
						retStr += val8.uiFieldNum.ToString();
						continue;
					default:

						continue;
				}
			}

			retStr = retStr.TrimEnd(delimiter);
			return retStr;
		}

		/// <summary>
		/// Each 8-byte entry is marshaled to errorCodes_t. Codes go into the returned string and
		/// timestamps into RetTimeStamps, both in the " a ,b " form and in the same order, so the
		/// nth code pairs with the nth timestamp; RetTimeStamps is reset at the start of every
		/// call.
		/// </summary>
		private static string GetSmartAgentValueErrorArray(byte[] arr, int len, int arrayLength)
		{
			// len is not used in this instance, since error array data will always be 8 bytes
			string retStr = " ";
			AiOInterface.RetTimeStamps = " ";
			char[] delimiter = new char[] { ',' };

			for (int i = 0; i < arrayLength; i++)
			{
				byte[] tempBuf = new byte[8];
				for (int j = 0; j < 8; j++)
				{
					tempBuf[j] = arr[j + (i * 8)];
				}

				GCHandle l_handle = GCHandle.Alloc(tempBuf, GCHandleType.Pinned);
				errorCodes_t val8 = (errorCodes_t)Marshal.PtrToStructure(l_handle.AddrOfPinnedObject(), typeof(errorCodes_t));
				retStr += val8.errorCode.ToString();
				AiOInterface.RetTimeStamps += val8.timeStamp.ToString();
				retStr += " ,";
				AiOInterface.RetTimeStamps += " ,";
			}

			retStr = retStr.TrimEnd(delimiter);
			AiOInterface.RetTimeStamps = AiOInterface.RetTimeStamps.TrimEnd(delimiter);
			return retStr;
		}

		/// <summary>
		/// Copies the len value bytes to unmanaged memory and adds a terminating zero, so
		/// PtrToStringAnsi stops there even when the value carries no terminator of its own; an
		/// earlier zero byte ends the string sooner. The text is decoded with the system ANSI code
		/// page and trimmed, and a blank result becomes "NA".
		/// </summary>
		private static string GetSmartAgentValueString(byte[] arr, int len)
		{
			IntPtr ptr = Marshal.AllocHGlobal(len + 1);
			Marshal.Copy(arr, 0, ptr, len);
			Marshal.WriteByte(ptr, len, 0);
			string result = Marshal.PtrToStringAnsi(ptr);
			Marshal.FreeHGlobal(ptr);

			result = ((null == result) ? null : result.Trim());
			if (string.IsNullOrEmpty(result))
			{
				result = "NA";
			}

			return result;
		}

		private static string GetSmartAgentValueMaterialNbrString(byte[] arr, int len)
		{
			string retStr = " ";
			char[] delimiter = new char[] { ',' };

			// Each material number fills a fixed 8-byte slot, and integer division drops any bytes
			// past the last full slot: len 20 gives 2 slots and ignores 4 bytes. Blank slots
			// become "NA", and slots are joined in the " a ,b " form.
			int arrayLength = len / 8;

			for (int i = 0; i < arrayLength; i++)
			{
				IntPtr ptr = Marshal.AllocHGlobal(9);
				Marshal.Copy(arr, i * 8, ptr, 8);
				Marshal.WriteByte(ptr, 8, 0);
				string result = Marshal.PtrToStringAnsi(ptr);
				Marshal.FreeHGlobal(ptr);

				result = ((null == result) ? null : result.Trim());
				if (string.IsNullOrEmpty(result))
				{
					result = "NA";
				}

				retStr += result;
				retStr += " ,";
			}

			retStr = retStr.TrimEnd(delimiter);

			return retStr;
		}

		private static string GetSmartAgentValueMaterialRevString(byte[] arr, int len)
		{
			string retStr = " ";
			char[] delimiter = new char[] { ',' };

			// Works like GetSmartAgentValueMaterialNbrString but with 4-byte slots, so len 12
			// gives 3 revisions.
			int arrayLength = len / 4;

			for (int i = 0; i < arrayLength; i++)
			{
				IntPtr ptr = Marshal.AllocHGlobal(5);
				Marshal.Copy(arr, i * 4, ptr, 4);
				Marshal.WriteByte(ptr, 4, 0);
				string result = Marshal.PtrToStringAnsi(ptr);
				Marshal.FreeHGlobal(ptr);

				result = ((null == result) ? null : result.Trim());
				if (string.IsNullOrEmpty(result))
				{
					result = "NA";
				}

				retStr += result;
				retStr += " ,";
			}

			retStr = retStr.TrimEnd(delimiter);

			return retStr;
		}

		/// <summary>
		/// Maps a field ID to the key stored in DictXmlValues; any ID without a case returns null,
		/// which makes the Add in ParseData throw.
		/// </summary>
		private static string ConvertFieldIDToString(int fldNum)
		{
			FieldIDs fld = (FieldIDs)fldNum;
			switch (fld)
			{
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
									return null;
			}
		}

		/// <summary>
		/// Writes a text dump and replaces any existing file at the fixed path: "datasize needed"
		/// and the size on one line, a blank line, then one "index - value" line per byte, in
		/// decimal.
		/// </summary>
		private static void WriteBytestoFile(byte[] arr, ushort datasizeReqd)
		{
			StreamWriter outputFile = new StreamWriter("C:\\DiagnosticsBytesFile.txt");
			outputFile.Write("datasize needed");
			outputFile.WriteLine((int)datasizeReqd);
			outputFile.WriteLine();
			for (int i = 0; i < arr.Length; i++)
			{
				outputFile.Write(i);
				outputFile.Write(" - ");
				outputFile.WriteLine((int)arr[i]);
			}

			outputFile.Close();
		}

		/// <summary>
		/// Joins the error codes of the first 50 entries in DiagnosticsData2's error list with
		/// commas and removes the final comma; the list must hold at least 50 entries.
		/// </summary>
		public static string GetErrorCodeArrayString2()
		{
			/// This function formats the error codes array so it is displayed correctly on the GUI
			StringBuilder sb = new StringBuilder();

			for (int i = 0; i < 50; i++)
			{
				sb.Append(DiagnosticsData2.lastErrorCodes.errorList[i].errorCode.ToString());
				sb.Append(",");
			}

			sb.Remove(sb.Length - 1, 1);
			return sb.ToString();
		}

		/// <summary>
		/// Reads the timestamps from the same 50 entries in the same order as
		/// GetErrorCodeArrayString2, so positions in the two strings line up.
		/// </summary>
		public static string GetErrorTimestampArrayString2()
		{
			/// This function formats the error codes timestamp so it is displayed correctly on the GUI
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < 50; i++)
			{
				sb.Append(DiagnosticsData2.lastErrorCodes.errorList[i].timeStamp.ToString());
				sb.Append(",");
			}

			sb.Remove(sb.Length - 1, 1);
			return sb.ToString();
		}

		/// <summary>
		/// Produces the same format as GetErrorCodeArrayString2, but from
		/// DiagnosticsData1.LAST_ERRORS, which the legacy DiagnosticData? path fills.
		/// </summary>
		public static string GetErrorCodeArrayString1()
		{
			/// This function formats the error codes array so it is displayed correctly on the GUI
			StringBuilder sb = new StringBuilder();

			for (int i = 0; i < 50; i++)
			{
				sb.Append(DiagnosticsData1.LAST_ERRORS[i].errorCode.ToString());
				sb.Append(",");
			}

			sb.Remove(sb.Length - 1, 1);
			return sb.ToString();
		}

		/// <summary>
		/// Returns the timestamp counterpart of GetErrorCodeArrayString1, index for index.
		/// </summary>
		public static string GetErrorTimestampArrayString1()
		{
			/// This function formats the error codes timestamp so it is displayed correctly on the GUI
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < 50; i++)
			{
				sb.Append(DiagnosticsData1.LAST_ERRORS[i].timeStamp.ToString());
				sb.Append(",");
			}

			sb.Remove(sb.Length - 1, 1);
			return sb.ToString();
		}

		/// <summary>
		/// Reverses the byte order of a 32-bit value; the four masked parts never overlap, so
		/// adding them equals OR-ing them, and 0x12345678 becomes 0x78563412.
		/// </summary>
		public static uint SwapUnsignedInt(uint source)
		{
			return (((source & 0x000000FF) << 24) + ((source & 0x0000FF00) << 8) + ((source & 0x00FF0000) >> 8) + ((source & 0xFF000000) >> 24));
		}

		/// <summary>
		/// Encodes with ASCII, one byte per character; characters outside 7-bit ASCII become '?'.
		/// </summary>
		public static byte[] ConvertStringToByteArray(string stringToConvert)
		{
			return new ASCIIEncoding().GetBytes(stringToConvert);
		}

		/// <summary>
		/// Decodes with ASCII, so bytes above 0x7F become '?', and zero bytes are kept as
		/// characters rather than ending the string.
		/// </summary>
		public static string FromASCIIByteArray(byte[] characters)
		{
			ASCIIEncoding encoding = new ASCIIEncoding();
			string constructedString = encoding.GetString(characters);
			return constructedString;
		}

		#endregion
	}
}
