/*
 * Builds a list of EcdoCustomSingle objects from a flat, ordered list of name/value Argument
 * objects. The constructor runs Parse. Parse fills one EcdoCustomSingle at a time, and one
 * OutlineItem inside it, using flags to track which fields the current objects already have. An
 * outline item is stored as soon as all four of its image fields have arrived. An ECDO is stored
 * when the next "ecdo" argument arrives or the list ends, and only if it has text, a background
 * flag and at least one outline item. Any gap or repeat raises ArgumentException, so a constructed
 * object starts with at least one ECDO.
 */
using System;
using System.Collections;

using Velneto.LorsaTix.OS;
using Velneto.LorsaTix.OS.Logging;



namespace Velneto.LorsaTix.OS.XmlTaskInterface
{
	/// <summary>
	/// This class holds a payload which is sent within a ReportEcdoCustomSingle 
	/// report.
	/// It contains a collection ECDO items.
	/// </summary>
	public class ReportEcdoCustomSingleArgs
	{
		#region Public Member Variables
		private	ArrayList	m_arraylistEcdoCustomSingle;
		#endregion

		#region Constructors
		/// <summary>
		/// This constructor allows the callers to initialize all internal
		/// values with an ArrayList of XTI Arguments.
		/// </summary>
		/// <param name="a_arraylistArgs">Reference to an ArrayList
        /// of Argument objects that provide the values
        /// to initialize member variables</param>
        public ReportEcdoCustomSingleArgs(ArrayList a_arraylistArgs)
        {
            Parse(a_arraylistArgs);
        }	// end constructor
        #endregion

		private void Parse(ArrayList a_arraylistArgs)
        {
			EcdoCustomSingleArray = new ArrayList();

            if (a_arraylistArgs == null)
            {
                Log.WriteMessage("Null argument: a_arraylistArgs");
                throw new ArgumentNullException();
            }

            // One flag per field of the current ECDO. blOutlineItem means at least one complete
            // outline item has been added to it.
            bool blEcdo = false;
            bool blText = false;
            bool blContainsBackground = false;
			// Flags for the four fields of the outline item being filled. They reset each time an
			// item is completed, not when a new ECDO starts.
			bool blImageOffsetX = false;
			bool blImageOffsetY = false;
			bool blImageWidth = false;
			bool blImageHeight = false;
            bool blOutlineItem = false;

			EcdoCustomSingle ecdocustomsingle = new EcdoCustomSingle();
			OutlineItem outlineitem = new OutlineItem();

            foreach (Argument arg in a_arraylistArgs)
            {   
                // This check runs before the name switch, so even an unexpected name with no value
                // aborts the parse.
                if (arg.Value == null)
                {
                    Log.WriteMessage("Missing argument value: " + arg.Name);
                    throw new ArgumentException();
                }

                switch (arg.Name)
                {
                    case "ecdo":
                    {
                        // A second "ecdo" closes the previous ECDO. For example, ecdo A, text,
                        // containsbackground and four image fields followed by ecdo B stores A and
                        // starts B. If A lacks any field, the parse fails instead.
                        if (blEcdo)
                        {
                            if ((blText)&&(blContainsBackground)&&(blOutlineItem))
                            {
					            EcdoCustomSingleArray.Add(ecdocustomsingle);

					            blEcdo = blText = blContainsBackground = blOutlineItem = false;
					            ecdocustomsingle = new EcdoCustomSingle();
				            }
				            else
				            {
                                Log.WriteMessage("Missing arguments");
                                throw new ArgumentException();
				            }
                        }
						ecdocustomsingle.Ecdo = arg.Value;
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
						ecdocustomsingle.Text = arg.Value;
                        blText = true;
                        break;
                    }
                    case "containsbackground":
                    {
                        if (blContainsBackground)
                        {
                            Log.WriteMessage("Argument repeated: " + arg.Name);
                            throw new ArgumentException();
                        }
						// The stored flag is the opposite of the text: "true" gives
						// ContainsBackground false and "false" gives true. This is the same
						// mapping EcdoCustomSettingsSingleArgs.ToArgs writes, so values
						// round-trip. The comparison is exact, so "True" is rejected.
						if (arg.Value == "true")
							ecdocustomsingle.ContainsBackground = false;
						else if (arg.Value == "false")
							ecdocustomsingle.ContainsBackground = true;
						else
						{
                            Log.WriteMessage("readonly must be true or false");
                            throw new ArgumentException();
						}
                        blContainsBackground = true;
                        break;
                    }
                    case "imageoffsetx":
                    {
                        if (blImageOffsetX)
                        {
                            Log.WriteMessage("Argument repeated: " + arg.Name);
                            throw new ArgumentException();
                        }
						// Convert.ToInt32 throws FormatException for non-numeric text and
						// OverflowException for values outside the int range. These exceptions
						// reach the caller as they are, not as ArgumentException.
						outlineitem.ImageOffsetX = Convert.ToInt32(arg.Value);
                        blImageOffsetX = true;
                        break;
                    }
                    case "imageoffsety":
                    {
                        if (blImageOffsetY)
                        {
                            Log.WriteMessage("Argument repeated: " + arg.Name);
                            throw new ArgumentException();
                        }
						outlineitem.ImageOffsetY = Convert.ToInt32(arg.Value);
                        blImageOffsetY = true;
                        break;
                    }
                    case "imagewidth":
                    {
                        if (blImageWidth)
                        {
                            Log.WriteMessage("Argument repeated: " + arg.Name);
                            throw new ArgumentException();
                        }
						outlineitem.ImageWidth = Convert.ToInt32(arg.Value);
                        blImageWidth = true;
                        break;
                    }
                    case "imageheight":
                    {
                        if (blImageHeight)
                        {
                            Log.WriteMessage("Argument repeated: " + arg.Name);
                            throw new ArgumentException();
                        }
						outlineitem.ImageHeight = Convert.ToInt32(arg.Value);
                        blImageHeight = true;
                        break;
                    }
                    default:
                    {
                        Log.WriteDebugMessage("Unexpected argument: " + arg.Name);
                        break;
                    }   //break excapes from the switch statement
                }	//end switch

                // This check runs after every argument, so an outline item is added the moment its
                // fourth field arrives, in whatever order the four came.
                if ((blImageOffsetX)&&(blImageOffsetY)
                    &&(blImageWidth)&&(blImageHeight))
                {
					ecdocustomsingle.OutlineItemArray.Add(outlineitem);
					blOutlineItem = true;

					blImageOffsetX = blImageOffsetY 
                                   = blImageWidth = blImageHeight = false;
					// A fresh object is needed because the finished one is now referenced by the
					// ECDO's list.
					outlineitem = new OutlineItem();
                }
			}	// end foreach item

            // The last ECDO has no following "ecdo" to close it, so it is stored here. An empty
            // argument list also fails at this check. A trailing incomplete outline item is
            // neither added nor reported.
            if ((blEcdo)&&(blText)&&(blContainsBackground)&&(blOutlineItem))
            {
				EcdoCustomSingleArray.Add(ecdocustomsingle);
            }
            else
            {
                Log.WriteMessage("Missing arguments");
                throw new ArgumentException();
            }

		}	// end Parse() method

        public ArrayList EcdoCustomSingleArray 
        {
            get {return m_arraylistEcdoCustomSingle; }
            set {m_arraylistEcdoCustomSingle = value; }
        }
	}	// end ReportEcdoCustomSingleArgs class
}	// end namespace Velneto.LorsaTix.OS.XmlTaskInterface
