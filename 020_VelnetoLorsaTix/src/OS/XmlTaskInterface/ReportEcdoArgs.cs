using System;
using System.Collections;

using Velneto.LorsaTix.OS;
using Velneto.LorsaTix.OS.Logging;



namespace Velneto.LorsaTix.OS.XmlTaskInterface
{
	/// <summary>
	/// This class holds a payload which is sent within a ReportEcdo report.
	/// It contains a collection ECDO items.
	/// </summary>
	public class ReportEcdoArgs
	{
		private	ArrayList	m_arraylistEcdoItem;
		
		/// <summary>
		/// This constructor allows the callers to initialize all internal
		/// values with an ArrayList of XTI Arguments.
		/// </summary>
		/// <param name="a_arraylistArgs">Reference to an ArrayList
        /// of Argument objects that provide the values
        /// to initialize member variables</param>
        public ReportEcdoArgs(ArrayList a_arraylistArgs)
        {
            Parse(a_arraylistArgs);
        }	// end constructor

		private void Parse(ArrayList a_arraylistArgs)
        {
			// The list is created before the null check, so it is empty even when parsing throws.
			EcdoItemArray = new ArrayList();

            if (a_arraylistArgs == null)
            {
                Log.WriteMessage("Null argument: a_arraylistArgs");
                throw new ArgumentNullException();
            }

            // Each flag marks a field already seen for the item being built; a repeat within one
            // item throws.
            bool blEcdo = false;
            bool blText = false;
            bool blAlgorithm = false;

			EcdoItem ecdoitem = new EcdoItem();

            foreach (Argument arg in a_arraylistArgs)
            {   
                // Every argument, known or not, must have a value.
                if (arg.Value == null)
                {
                    Log.WriteMessage("Missing argument value: " + arg.Name);
                    throw new ArgumentException();
                }

                switch (arg.Name)
                {
                    case "ecdo":
                    {
                        if (blEcdo)
                        {
                            Log.WriteMessage("Argument repeated: " + arg.Name);
                            throw new ArgumentException();
                        }
						ecdoitem.Ecdo = arg.Value;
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
						ecdoitem.Text = arg.Value;
                        blText = true;
                        break;
                    }
                    case "algorithm":
                    {
                        if (blAlgorithm)
                        {
                            Log.WriteMessage("Argument repeated: " + arg.Name);
                            throw new ArgumentException();
                        }
						ecdoitem.Algorithm = arg.Value;
                        blAlgorithm = true;
                        break;
                    }
                    default:
                    {
                        Log.WriteDebugMessage("Unexpected argument: " + arg.Name);
                        break;
                    }
                }

                // An item is finished as soon as all three fields are present, in any order; then
                // the flags reset so the same names may start the next item.
                if (blEcdo && blText && blAlgorithm)
                {
					EcdoItemArray.Add(ecdoitem);
					
					blEcdo = blText = blAlgorithm = false;
					ecdoitem = new EcdoItem();
                }
			}	// end foreach item

            // A report ending with a partly built item is rejected; an empty report gives an empty
            // list.
            if (blEcdo || blText || blAlgorithm)
            {
                Log.WriteMessage("Missing arguments");
                throw new ArgumentException();
            }
		}	// end Parse() method

        public ArrayList EcdoItemArray 
        {
            get {return m_arraylistEcdoItem; }
            set {m_arraylistEcdoItem = value; }
        }
	}	// end ReportEcdoArgs class
}	// end namespace Velneto.LorsaTix.OS.XmlTaskInterface
