using System;
using System.Collections;

using Velneto.LorsaTix.OS;
using Velneto.LorsaTix.OS.Logging;



namespace Velneto.LorsaTix.OS.XmlTaskInterface
{
	/// <summary>
	/// This class holds a payload which is sent within a ReportSimulationFlatbed report.
	/// It contains the list of flatbed ids.
	/// </summary>
	public class ReportSimulationFlatbedArgs
	{
		private		ArrayList	m_arraylistFlatbed;
		/// <summary>
		/// This constructor allows the callers to initialize all internal
		/// values with an ArrayList of XTI Arguments.
		/// </summary>
		/// <param name="a_arraylistArgs">Reference to an ArrayList
        /// of Argument objects that provide the values
        /// to initialize member variables</param>
        public ReportSimulationFlatbedArgs(ArrayList a_arraylistArgs)
        {
            Parse(a_arraylistArgs);
        }	// end constructor

		private void Parse(ArrayList a_arraylistArgs)
        {
			// Created before the null check, so the list is empty when parsing throws.
			Flatbed = new ArrayList();
            if (a_arraylistArgs == null)
            {
                Log.WriteMessage("Null argument: a_arraylistArgs");
                throw new ArgumentNullException();
            }

            foreach (Argument arg in a_arraylistArgs)
            {   
                switch (arg.Name)
                {
                    case "id":
                    {
                        // Only "id" arguments must have a value; other names are ignored even when
                        // their value is null.
                        if (arg.Value == null)
                        {
                            Log.WriteMessage("Missing argument value: " + arg.Name);
                            throw new ArgumentException();
                        }
					    // Ids keep their order; duplicates are kept and an empty report gives an
					    // empty list.
					    Flatbed.Add(arg.Value);
                        break;
                    }
                    default:
                    {
                        Log.WriteDebugMessage("Unexpected argument: " + arg.Name);
                        break;
                    }
                }
			}	// end foreach item
		}	// end Parse() method

		public ArrayList Flatbed
		{
			get {return m_arraylistFlatbed; }
			set {m_arraylistFlatbed = value; }
		}
	}	// end ReportSimulationFlatbedArgs class
}	// end namespace Velneto.LorsaTix.OS.XmlTaskInterface
