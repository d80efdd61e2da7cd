using System;
using System.Collections;

using Velneto.LorsaTix.OS;
using Velneto.LorsaTix.OS.Logging;



namespace Velneto.LorsaTix.OS.XmlTaskInterface
{
	/// <summary>
	/// This class holds a payload which is sent within a ReportEcdoCustom report.
	/// It contains a collection ECDO items.
	/// </summary>
	public class ReportEcdoCustomMultipleArgs
	{
		#region Public Member Variables
		private	ArrayList	m_arraylistEcdoCustomMultiple;
		#endregion

		#region Constructors
		/// <summary>
		/// This constructor allows the callers to initialize all internal
		/// values with an ArrayList of XTI Arguments.
		/// </summary>
		/// <param name="a_arraylistArgs">Reference to an ArrayList
        /// of Argument objects that provide the values
        /// to initialize member variables</param>
        public ReportEcdoCustomMultipleArgs(ArrayList a_arraylistArgs)
        {
            Parse(a_arraylistArgs);
        }	// end constructor
        #endregion

		private void Parse(ArrayList a_arraylistArgs)
        {
			// Created before the null check, so the list is empty when parsing throws.
			EcdoCustomMultipleArray = new ArrayList();

            if (a_arraylistArgs == null)
            {
                Log.WriteMessage("Null argument: a_arraylistArgs");
                throw new ArgumentNullException();
            }

            bool blEcdo = false;
            bool blText = false;
            bool blFilenames = false;

			EcdoCustomMultiple ecdocustommultiple = new EcdoCustomMultiple();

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
                        // A second "ecdo" ends the current entry; it is stored only if text and at
                        // least one name were seen, otherwise the report is rejected.
                        if (blEcdo)
                        {
                            if ((blText)&&(blFilenames))
                            {
					            EcdoCustomMultipleArray.Add(ecdocustommultiple);

					            blEcdo = blText = blFilenames = false;
					            ecdocustommultiple = new EcdoCustomMultiple();
				            }
				            else
				            {
                                Log.WriteMessage("Missing arguments");
                                throw new ArgumentException();
				            }
                        }
						ecdocustommultiple.Ecdo = arg.Value;
                        blEcdo = true;
                        break;
                    }
                    case "text":
                    {
                        if (blText)
                        {
                            Log.WriteMessage("Argument repeated: " + arg.Name);
                            throw new ArgumentException();
                        }
						ecdocustommultiple.Text = arg.Value;
                        blText = true;
                        break;
                    }
                    // Any number of "ecdosingle" values are appended with no repeat check; at
                    // least one is needed per entry.
                    case "ecdosingle":
                    {
						ecdocustommultiple.EcdoSingleArray.Add(arg.Value);
                        blFilenames= true;
                        break;
                    }
                    default:
                    {
                        Log.WriteDebugMessage("Unexpected argument: " + arg.Name);
                        break;
                    }   //break excapes from the switch statement
                }
			}	// end foreach item

            // The last entry is closed here; unlike ReportEcdoArgs an empty report is rejected,
            // because at least one complete entry is required.
            if ((blEcdo)&&(blText)&&(blFilenames))
            {
				EcdoCustomMultipleArray.Add(ecdocustommultiple);
            }
            else
            {
                Log.WriteMessage("Missing arguments");
                throw new ArgumentException();
            }

		}	// end Parse() method

        public ArrayList EcdoCustomMultipleArray 
        {
            get {return m_arraylistEcdoCustomMultiple; }
            set {m_arraylistEcdoCustomMultiple = value; }
        }
	}	// end ReportEcdoCustomMultipleArgs class
}	// end namespace Velneto.LorsaTix.OS.XmlTaskInterface
