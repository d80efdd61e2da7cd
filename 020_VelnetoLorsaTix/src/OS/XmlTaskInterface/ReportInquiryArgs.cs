/*
 * Parses a list of Argument name/value pairs into the inquiry report settings, using the same
 * single-pass scheme as the other Report*Args classes here. Parse resets every property, rejects a
 * null list, and then, for each recognised name, rejects repeats and null values before storing
 * the value. The processid value is parsed as an int, and three flags are accepted only as the
 * exact strings "true" or "false". The other four values are kept as raw strings. After the loop
 * all eight names must have appeared, with no shortcut like the zero-size case in the image
 * arguments.
 */
using System;
using System.Collections;

using Velneto.LorsaTix.OS.Logging;

namespace Velneto.LorsaTix.OS.XmlTaskInterface
{
	public class ReportInquiryArgs
	{
        /// <summary>
        /// The constructor only delegates to Parse, so an invalid list means construction throws.
        /// </summary>
        public ReportInquiryArgs(ArrayList a_arraylistArgs)
		{
			Parse(a_arraylistArgs);
		}
		
		private void Parse(ArrayList a_arraylistArgs)
		{
			// These defaults mean "not set". Because the final check demands every argument, a
			// successful parse overwrites all of them.
			ProcessId = 0;
			FrontSide = null;
			ModelName = null;
			EOLMode = null;
			IA = false;
			Printer = null;
			ACDDetectOnly = false;
			CriticalError = false;
			
			if (a_arraylistArgs == null) {
				Log.WriteMessage("Null argument: a_arraylistArgs");
				throw new ArgumentNullException();
			}
			
			// The flags serve both the in-loop repeat check and the final completeness check.
			bool blArgumentProcessIdFound = false;
			bool blArgumentFrontSideFound = false;
			bool blArgumentModelNameFound = false;
			bool blArgumentEOLModeFound = false;
			bool blArgumentIaFound = false;
			bool blArgumentPrinterFound = false;
			bool blArgumentACDDetectFound = false;
            bool blArgumentCriticalFound = false;

			// Lookup is by exact, case-sensitive name, and each element must be an Argument or the
			// cast in foreach throws.
			foreach (Argument argument in a_arraylistArgs) {
				switch (argument.Name) {
					case "processid":
						if (blArgumentProcessIdFound) {
							Log.WriteMessage("Argument repeated: "+argument.Name);
							throw new ArgumentException();
						}
						if (argument.Value == null) {
							Log.WriteMessage("Missing argument value: "+argument.Name);
							throw new ArgumentException();
						}
						// For example "42" gives 42. int.Parse also accepts surrounding whitespace
						// and a sign, while "42.0" throws FormatException and an over-range value
						// throws OverflowException.
						ProcessId = int.Parse(argument.Value);
						blArgumentProcessIdFound = true;
						break;
					case "frontside":
						if (blArgumentFrontSideFound) {
							Log.WriteMessage("Argument repeated: "+argument.Name);
							throw new ArgumentException();
						}
						if (argument.Value == null) {
							Log.WriteMessage("Missing argument value: "+argument.Name);
							throw new ArgumentException();
						}
						FrontSide = argument.Value;
						blArgumentFrontSideFound = true;
						break;
					case "modelname":
						if (blArgumentModelNameFound) {
							Log.WriteMessage("Argument repeated: "+argument.Name);
							throw new ArgumentException();
						}
						if (argument.Value == null) {
							Log.WriteMessage("Missing argument value: "+argument.Name);
							throw new ArgumentException();
						}
						ModelName = argument.Value;
						blArgumentModelNameFound = true;
						break;
					case "eolmode":
						if (blArgumentEOLModeFound) {
							Log.WriteMessage("Argument repeated: "+argument.Name);
							throw new ArgumentException();
						}
						if (argument.Value == null) {
							Log.WriteMessage("Missing argument value: "+argument.Name);
							throw new ArgumentException();
						}
						EOLMode = argument.Value;
						blArgumentEOLModeFound = true;
						break;
					case "ia":
						if (blArgumentIaFound) {
							Log.WriteMessage("Argument repeated: "+argument.Name);
							throw new ArgumentException();
						}
						if (argument.Value == null) {
							Log.WriteMessage("Missing argument value: "+argument.Name);
							throw new ArgumentException();
						}
						// Only lowercase "true" and "false" are accepted; "True" or "1" is logged
						// and rejected, unlike bool.Parse, which ignores case.
						switch (argument.Value) {
							case "true":
								IA = true;
								break;
							case "false":
								IA = false;
								break;
							default:
								Log.WriteMessage("ia must be true or false");
								throw new ArgumentException();
						}
						blArgumentIaFound = true;
						break;
					case "printer":
						if (blArgumentPrinterFound) {
							Log.WriteMessage("Argument repeated: "+argument.Name);
							throw new ArgumentException();
						}
						if (argument.Value == null) {
							Log.WriteMessage("Missing argument value: "+argument.Name);
							throw new ArgumentException();
						}
						Printer = argument.Value;
						blArgumentPrinterFound = true;
						break;
					case "acddetectonly":
						if (blArgumentACDDetectFound) {
							Log.WriteMessage("Argument repeated: "+argument.Name);
							throw new ArgumentException();
						}
						if (argument.Value == null) {
							Log.WriteMessage("Missing argument value: "+argument.Name);
							throw new ArgumentException();
						}
						// The same strict true/false rule as ia applies. The false branch still
						// matters because it is what lets the argument count as found.
						switch (argument.Value) {
							case "true":
								ACDDetectOnly = true;
								break;
							case "false":
								ACDDetectOnly = false;
								break;
							default:
								Log.WriteMessage("acddetectonly must be true or false");
								throw new ArgumentException();
						}
						blArgumentACDDetectFound = true;
						break;
					case "criticalerror":
						if (blArgumentCriticalFound) {
							Log.WriteMessage("Argument repeated: "+argument.Name);
							throw new ArgumentException();
						}
						if (argument.Value == null) {
							Log.WriteMessage("Missing argument value: "+argument.Name);
							throw new ArgumentException();
						}
						// A third flag follows the same rule; any other string throws before the
						// found flag is set.
						switch (argument.Value) {
							case "true":
								CriticalError = true;
								break;
							case "false":
								CriticalError = false;
								break;
							default:
								Log.WriteMessage("criticalerror must be true or false");
								throw new ArgumentException();
						}
						blArgumentCriticalFound = true;
						break;
					default:
						// Unknown names are only logged at debug level and ignored.
						Log.WriteDebugMessage("Unexpected argument: "+argument.Name);
						break;
				}
			}
			
			// All eight are required, and the message does not identify which one is missing.
			if (!blArgumentProcessIdFound || !blArgumentFrontSideFound || !blArgumentModelNameFound || !blArgumentEOLModeFound || !blArgumentIaFound || !blArgumentPrinterFound || !blArgumentACDDetectFound || !blArgumentCriticalFound) {
				Log.WriteMessage("Missing arguments");
				throw new ArgumentException();
			}
		}
		
		public int ProcessId
		{
			get {
				return m_iProcessId;
			}
			set {
				m_iProcessId = value;
			}
		}
		
		public string FrontSide
		{
			get {
				return m_strFrontSide;
			}
			set {
				m_strFrontSide = value;
			}
		}
		
		public string ModelName
		{
			get {
				return m_strModelName;
			}
			set {
				m_strModelName = value;
			}
		}
		
		public string EOLMode
		{
			get {
				return m_strEolMode;
			}
			set {
				m_strEolMode = value;
			}
		}
		
		public bool IA
		{
			get {
				return m_blIA;
			}
			set {
				m_blIA = value;
			}
		}
		
		public string Printer
		{
			get {
				return m_strPrinter;
			}
			set {
				m_strPrinter = value;
			}
		}
		
		public bool ACDDetectOnly
		{
			get {
				return m_blACDDetectOnly;
			}
			set {
				m_blACDDetectOnly = value;
			}
		}
		
		public bool CriticalError
		{
			get {
				return m_blCriticalError;
			}
			set {
				m_blCriticalError = value;
			}
		}
		
		/// <summary>
		/// These back the properties; the setters allow changes after parsing without re-checking.
		/// </summary>
		private int m_iProcessId;
		private string m_strFrontSide;
		private string m_strModelName;
		private string m_strEolMode;
		private bool m_blIA;
		private string m_strPrinter;
		private bool m_blACDDetectOnly;
		private bool m_blCriticalError;
	}
}
