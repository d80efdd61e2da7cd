using System;
using System.IO;
using System.Reflection;
using System.Collections;

namespace Velneto.LorsaTix.OS.Logging 
{
	/// <summary>
	/// Log is a static class that writes XML log entries to a file.
	/// 
	/// To set up Log, call the Setup method with the full path of the log file, whether the file
	/// should be overwritten, an optional list of namespace or namespace.class filters, whether
	/// debug messages are written and whether the file is flushed after each write.
	/// Setup may be called again to change these settings.
	/// </summary>
	/// <threadsafety static="true" instance="false"/>
	public class Log 
	{
		//****************************************************************
		//		Set default values
		//****************************************************************
		private static object ms_objectLock = null;
		/// <summary>
		/// All fields are used only under ms_objectLock; Setup replaces them and LogEntry reads
		/// them.
		/// </summary>
		private static StreamWriter ms_streamwriter = null;
		private static string ms_strFile = null;						// name of the output file
		private static bool ms_blDebug = false;							// allow debug messages to be written to log file
		private static bool ms_blFlush = false;							// true = Call flush after write operation
		private static bool ms_blFirstEntry = true;
		private static ArrayList ms_arraylistFilters = null;			// list of log filters
		private static ArrayList ms_arraylistFiltersLower = null;		// copy of ms_arraylistFilters for performance
		/// <summary>
		/// Starts true so nothing is written until Setup opens the file; any write failure sets it
		/// again and stops all further logging until the next Setup.
		/// </summary>
		private static bool ms_blHopeless = true;						// stop trying to write to the log file
		private static int ms_iEntryID = 1;			// this is an entry identifier that increments
		
		// Initialize the ArrayList #with Locks
		static Log()
		{
			// Initialize Locks
			ms_objectLock = new Object();

			// Initialize lists.
			ms_arraylistFilters = new ArrayList();
			ms_arraylistFiltersLower = new ArrayList();
		}
		

		/// <summary>
		/// Configures the Log class.  This method must be called before the Log class can
		/// be used.
		/// </summary>
		/// <param name="a_strFile">full path and filename of the log file.</param>
		/// <param name="a_blOverwrite">determines if the log file should be overwritten</param>
		/// <param name="a_arraylistFilters">list of log filters to use</param>
		/// <param name="a_blDebug">determines if debug messages should show in the log file</param>
		/// <param name="a_blFlush">determines if log file should be flushed after each write operation</param>
		/// <exception cref="ArgumentNullException">Thrown if a_strFile is null</exception>
		public static void Setup(string a_strFile, bool a_blOverwrite, ArrayList a_arraylistFilters, bool a_blDebug, bool a_blFlush)
		{
			lock (ms_objectLock)
			{
				if (a_strFile == null)
				{
					throw new ArgumentNullException("a_strFile");
				}

				ms_strFile = a_strFile;
				ms_blDebug = a_blDebug;
				ms_blFlush = a_blFlush;

				// Ensure that lists are empty.
				if (a_arraylistFilters == null)
				{
					ms_arraylistFilters = new ArrayList();
					ms_arraylistFiltersLower = new ArrayList();
				}
				else
				{
					// Create a copy of ArrayList to protect entry XML integrity.
					ms_arraylistFilters =  new ArrayList(a_arraylistFilters);

					// Create a copy of ArrayList with all text in lower case to increase performance
					ms_arraylistFiltersLower = new ArrayList();
					// Assumes every filter is a string; any other item throws InvalidCastException
					// out of Setup.
					foreach(string strFilter in ms_arraylistFilters)
					{
						ms_arraylistFiltersLower.Add(strFilter.ToLowerInvariant());
					}
				}
				// Each Setup writes a fresh header before its first entry, and entry IDs restart
				// at 1, even when appending to an existing file.
				ms_blFirstEntry = true;
				ms_blHopeless = false;

				// start numbering over again after setup() is called
				ms_iEntryID = 1;
					
				//close the previous stream writer
				if(ms_streamwriter != null) 
				{
					ms_streamwriter.Close();
					ms_streamwriter = null;
				}

				//delete the file if a_blOverwrite is true
				if (a_blOverwrite && File.Exists(ms_strFile))
				{
					try 
					{
						// A failed delete is ignored and the log is appended to the existing file.
						File.Delete(ms_strFile);
					}
					catch{}
				}

				//open an appendable file stream
				try 
				{ 
					ms_streamwriter = File.AppendText(ms_strFile);
					ms_streamwriter.AutoFlush = ms_blFlush;
				}
				catch
				{
					ms_blHopeless = true;
					return;
				}
			} //end lock
		
		}
		
		/// <summary>
		/// Writes user message to the specified log file.
		/// </summary>
		/// <param name="a_strMsg">message string to display</param>
		/// <remarks>If ms_blHopeless is true, returns without attempting to write debug message to file</remarks>
		/// <exception cref="ArgumentNullException">Thrown if a_strMsg is null</exception>
		public static void WriteMessage(string a_strMsg)
		{
			lock (ms_objectLock)
			{
				LogEntry (a_strMsg);
			}
		}

		/// <summary>
		/// Writes debug message to the specified log file.
		/// </summary>
		/// <param name="a_strMsg">message string to display</param>
		/// <remarks>If ms_blDebug is false, returns without writing message.</remarks>
		/// <remarks>If ms_blHopeless is true, returns without attempting to write debug message to file</remarks>
		/// <exception cref="ArgumentNullException">Thrown if a_strMsg is null</exception>
		public static void WriteDebugMessage(string a_strMsg)
		{
			lock (ms_objectLock) 
			{
				if (ms_blDebug)
				{
					LogEntry (a_strMsg);
				}
			}
		}

		/// <summary>
		/// Internal method to write messages to the log file.
		/// </summary>
		/// <exception cref="ArgumentNullException">Thrown if a_strMsg is null</exception>
		/// <param name="a_strMsg">The message to write in the log entry.</param>
		private static void LogEntry(string a_strMsg) 
		{
			System.Diagnostics.StackFrame frame = null;
			string strNameSpace;
			string strClass;
			string strMethod;

			if (a_strMsg == null)
			{
				throw new ArgumentNullException();
			}

			if (ms_blHopeless)
			{
				return;
			}

			// No file, no work to do
			if (ms_strFile == null)
			{
				return;
			}

			//get the class name from where LogEntry was called
			frame = new System.Diagnostics.StackFrame(2);
			strNameSpace = frame.GetMethod().DeclaringType.Namespace;
			strClass = frame.GetMethod().DeclaringType.Name;
			strMethod = frame.GetMethod().Name;


			// if there are filters, set blLogMessage to false
			// if the namespace is in the filter list, set blLogMessage to true
			// if ns.class is in the filter list, set blLogMessage to true 
			bool blLogMessage;
			if (ms_arraylistFilters.Count == 0)
			{ // No filters
				blLogMessage = true;
			}
			else
			{ // Check filters
				blLogMessage = false;
				string strCurrentNamespaceLower = (strNameSpace ?? "").ToLowerInvariant();
				string strCurrentNamespaceClassLower = strCurrentNamespaceLower + "." + strClass.ToLowerInvariant();

				try
				{
					foreach(string strFilterLower in ms_arraylistFiltersLower)
					{
						// A filter matches either a whole namespace or a namespace.class pair,
						// without regard to case; for example "OS.Logging" matches only classes
						// declared directly in that namespace, not in any nested one.
						if ((strFilterLower == strCurrentNamespaceLower) || (strFilterLower == strCurrentNamespaceClassLower))
						{	// Found filter entry.
							blLogMessage = true;
							break;
						}
					}
				}
				catch
				{
					ms_blHopeless = true;
					return;
				}
			}

			// Exit if not to log
            if(!blLogMessage)
			{
				return;
			}

			//streamwriter should never be null
			if(ms_streamwriter == null)
			{
                return;
			}
		
			//***********end of ClassFilter logic***********

			DateTime dtNow = DateTime.Now;

			//print the header if this is the first entry
			if (ms_blFirstEntry)
			{
				// Try-catch in case of disk or file errors
				try
				{
					string tmpMsgOut;
					tmpMsgOut = "<hd><ty>C#</ty>"
								+ "<dt>" + dtNow.ToString("d") + "</dt>"
								+ "<an>" + Assembly.GetExecutingAssembly().GetName().Name + "</an>"
								+ "<av>" + Assembly.GetExecutingAssembly().GetName().Version + "</av>"
								+ "<os>" + Environment.OSVersion.ToString() + "</os>"
								+ "<fl>";
					foreach(string strFilter in ms_arraylistFilters)
					{
						tmpMsgOut += strFilter + " ";
					}
					tmpMsgOut += "</fl><dg>" + ms_blDebug.ToString().ToLowerInvariant() + "</dg></hd>\n";
					ms_streamwriter.Write(tmpMsgOut);
					ms_blFirstEntry = false;
				}
				catch
				{
					// If there is an error (disk full, etc) write no more!
					ms_blHopeless = true;

					// The writer is closed but not set to null; nothing more is written because
					// ms_blHopeless is checked before any write.
					try
					{
						ms_streamwriter.Close();
					}
					catch{}
					return;
				}
			}

			//write the log entry
			// Try-catch in case of disk or file errors
			try  
			{	
				string tmpMsgOut;
				tmpMsgOut = "<le>"
					+ "<id>" + ms_iEntryID + "</id>"
					+ "<tm>" + dtNow.ToString("HH:mm:ss:fff") + "</tm>"
					+ "<mg><![CDATA[" + a_strMsg + "]]></mg>"
					+ "<ns>" + strNameSpace + "</ns>"
					+ "<cl>" + strClass	+ "</cl>"
					+ "<fn>" + strMethod + "</fn>"
					+ "</le>\n";
				ms_streamwriter.Write(tmpMsgOut);
			}
			catch
			{
				// If there is an error (disk full, etc) write no more!
				ms_blHopeless = true;

				try
				{
					ms_streamwriter.Close();
				}
				catch{}
				return;
			}

			// The ID advances only after a successful write, so the IDs written have no gaps.
			ms_iEntryID++;		// increment entry number
		}
	}
}
