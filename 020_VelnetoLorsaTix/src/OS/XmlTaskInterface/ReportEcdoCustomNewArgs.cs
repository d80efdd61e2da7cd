using System;
using System.Collections;

using Velneto.LorsaTix.OS;
using Velneto.LorsaTix.OS.Logging;



namespace Velneto.LorsaTix.OS.XmlTaskInterface
{
	/// <summary>
	/// This class holds a payload which is sent within a ReportEcdoCustomNew report.
	/// It contains the name of the new ECDO.
	/// </summary>
	public class ReportEcdoCustomNewArgs
	{
		private string m_strEcdo;

		#region Public Member Variables
        /// <summary>
        /// Property for Ecdo
        /// </summary>
        public string Ecdo
        {
            get {return m_strEcdo; }
            set {m_strEcdo = value; }
        }
		#endregion

		#region Constructors
		/// <summary>
		/// This constructor allows the callers to initialize all internal
		/// values with an ArrayList of XTI Arguments.
		/// </summary>
		/// <param name="a_arraylistArgs">Reference to an ArrayList
        /// of Argument objects that provide the values
        /// to initialize member variables</param>
        public ReportEcdoCustomNewArgs(ArrayList a_arraylistArgs)
        {
            Parse(a_arraylistArgs);
        }	// end constructor
        #endregion

		private void Parse(ArrayList a_arraylistArgs)
        {
            if (a_arraylistArgs == null)
            {
                Log.WriteMessage("Null argument: a_arraylistArgs");
                throw new ArgumentNullException();
            }

            // No field is required: an empty or unrelated report leaves Ecdo null without
            // throwing.
            foreach (Argument arg in a_arraylistArgs)
            {   
                if (arg.Value == null)
                {
                    Log.WriteMessage("Missing argument value: " + arg.Name);
                    throw new ArgumentException();
                }

                switch (arg.Name)
                {
                    case "ecdo":
                    {
                        // A repeated "ecdo" overwrites the earlier value, so the last one wins.
                        Ecdo = arg.Value;
						break;
                    }
                    default:
                    {
                        Log.WriteDebugMessage("Unexpected argument: " + arg.Name);
                        break;
                    }   //break excapes from the switch statement
                }   //end switch(arg.Name)
            }   //end foreach
        }	// end Parse() method
	}	// end ReportEcdoCustomNewArgs class
}	// end namespace Velneto.LorsaTix.OS.XmlTaskInterface
