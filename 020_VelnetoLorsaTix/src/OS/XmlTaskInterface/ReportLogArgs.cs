/*
 * Parses a list of Argument name/value pairs into three log report settings: the log type and file
 * name as raw strings and the total byte count as an int. The single pass rejects a null list, a
 * repeated name or a null value with a logged exception. Unknown names are ignored apart from a
 * debug log entry. Finally, all three names must have appeared.
 */
using System;
using System.Collections;

using Velneto.LorsaTix.OS.Logging;

namespace Velneto.LorsaTix.OS.XmlTaskInterface
{
	public class ReportLogArgs
	{
		public ReportLogArgs(ArrayList a_arraylistArgs)
		{
			Parse(a_arraylistArgs);
		}
		
		private void Parse(ArrayList a_arraylistArgs)
		{
			// Only LogType and TotalBytes are reset here. LogFilename starts as null from the
			// field default, since Parse is called only from the constructor.
			LogType = null;
			TotalBytes = 0;
			
			if (a_arraylistArgs == null) {
				Log.WriteMessage("Null argument: a_arraylistArgs");
				throw new ArgumentNullException();
			}
			
			bool blArgumentLogtypeFound = false;
			bool blArgumentTotalbytesFound = false;
            bool blArgumentLogfilenameFound = false;
			
			foreach (Argument argument in a_arraylistArgs) {
				switch (argument.Name) {
					case "logtype":
						if (blArgumentLogtypeFound) {
							Log.WriteMessage("Argument repeated: "+argument.Name);
							throw new ArgumentException();
						}
						if (argument.Value == null) {
							Log.WriteMessage("Missing argument value: "+argument.Name);
							throw new ArgumentException();
						}
						LogType = argument.Value;
						blArgumentLogtypeFound = true;
						break;
					case "totalbytes":
						if (blArgumentTotalbytesFound) {
							Log.WriteMessage("Argument repeated: "+argument.Name);
							throw new ArgumentException();
						}
						if (argument.Value == null) {
							Log.WriteMessage("Missing argument value: "+argument.Name);
							throw new ArgumentException();
						}
						// The count is an int, so values above 2147483647 throw OverflowException,
						// and a negative number such as "-5" is accepted as is.
						TotalBytes = int.Parse(argument.Value);
						blArgumentTotalbytesFound = true;
						break;
					case "logfilename":
						if (blArgumentLogfilenameFound) {
							Log.WriteMessage("Argument repeated: "+argument.Name);
							throw new ArgumentException();
						}
						if (argument.Value == null) {
							Log.WriteMessage("Missing argument value: "+argument.Name);
							throw new ArgumentException();
						}
						LogFilename = argument.Value;
						blArgumentLogfilenameFound = true;
						break;
					default:
						Log.WriteDebugMessage("Unexpected argument: "+argument.Name);
						break;
				}
			}
			
			// All three are required. For example, logtype and totalbytes without logfilename fail
			// here even though each was valid.
			if (!blArgumentLogtypeFound || !blArgumentTotalbytesFound || !blArgumentLogfilenameFound) {
				Log.WriteMessage("Missing arguments");
				throw new ArgumentException();
			}
		}
		
		public string LogType
		{
			get {
				return m_strLogType;
			}
			set {
				m_strLogType = value;
			}
		}

        public int TotalBytes
        {
            get {
                return m_iTotalBytes;
            }
            set {
                m_iTotalBytes = value;
            }
        }
       
        public string LogFilename
        {
            get {
                return m_strLogFilename;
            }
            set {
                m_strLogFilename = value;
            }
        }
		
		private string m_strLogType;
        private int m_iTotalBytes;
        private string m_strLogFilename;
	}
}
