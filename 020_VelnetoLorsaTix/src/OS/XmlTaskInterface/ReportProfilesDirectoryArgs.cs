/*
 * Reads one required "directory" argument from a list of Argument name/value pairs into the
 * Directory property. A logged ArgumentException is thrown for a null list, or if the argument is
 * absent, repeated or null-valued. Any other name is only written to the debug log.
 */
using System;
using System.Collections;

using Velneto.LorsaTix.OS.Logging;

namespace Velneto.LorsaTix.OS.XmlTaskInterface
{
	public class ReportProfilesDirectoryArgs
	{
		public ReportProfilesDirectoryArgs(ArrayList a_arraylistArgs)
		{
			Parse(a_arraylistArgs);
		}
		
		private void Parse(ArrayList a_arraylistArgs)
		{
            Directory = null;
						
			if (a_arraylistArgs == null) {
				Log.WriteMessage("Null argument: a_arraylistArgs");
				throw new ArgumentNullException();
			}
			
			bool blArgumentDirectoryFound = false;
			
			foreach (Argument argument in a_arraylistArgs) {
				switch (argument.Name) {
					case "directory":
						if (blArgumentDirectoryFound) {
							Log.WriteMessage("Argument repeated: " + argument.Name);
							throw new ArgumentException();
						}
						if (argument.Value == null) {
							Log.WriteMessage("Missing argument value: " + argument.Name);
							throw new ArgumentException();
						}
						// The value is kept exactly as passed, with no check that the directory
						// exists.
						Directory = argument.Value;
						blArgumentDirectoryFound = true;
						break;
					default:
						Log.WriteDebugMessage("Unexpected argument: "+argument.Name);
						break;
				}
			}
			
			// This fails for an empty list too, so callers cannot get an instance with a null
			// Directory.
			if (!blArgumentDirectoryFound) {
				Log.WriteMessage("Missing arguments");
				throw new ArgumentException();
			}
		}
		
		public string Directory
		{
			get {
				return m_strDirectory;
			}
			set {
				m_strDirectory = value;
			}
		}
		
		private string m_strDirectory;
	}
}
