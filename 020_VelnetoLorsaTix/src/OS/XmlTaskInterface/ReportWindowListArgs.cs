/*
 * Builds a list of WindowList objects from a flat list of name/value Argument objects. The
 * constructor runs Parse, which fills one WindowList at a time and uses seven flags to track which
 * of its fields have arrived. The fields may come in any order. The item is stored the moment the
 * seventh field arrives, and the flags then reset for the next one. A repeated field within one
 * item, a missing value, a bad windowenabled value or a partly filled last item raises
 * ArgumentException, while unknown names are only logged.
 */
using System;
using System.Collections;

using Velneto.LorsaTix.OS;
using Velneto.LorsaTix.OS.Logging;



namespace Velneto.LorsaTix.OS.XmlTaskInterface
{
	/// <summary>
	/// This class holds a payload which is sent within a ReportWindowList report.
	/// It contains a collection WindowList items.
	/// </summary>
	public class ReportWindowListArgs
	{
		#region Public Member Variables
		private	ArrayList	m_arraylistWindowList;
		#endregion

		#region Constructors
		/// <summary>
		/// This constructor allows the callers to initialize all internal
		/// values with an ArrayList of XTI Arguments.
		/// </summary>
		/// <param name="a_arraylistArgs">Reference to an ArrayList
        /// of Argument objects that provide the values
        /// to initialize member variables</param>
        public ReportWindowListArgs(ArrayList a_arraylistArgs)
        {
            Parse(a_arraylistArgs);
        }	// end constructor
        #endregion

		private void Parse(ArrayList a_arraylistArgs)
        {
			// This list is created before the null check. An empty argument list passes every
			// check and leaves it empty.
			WindowListArray = new ArrayList();

            if (a_arraylistArgs == null)
            {
                Log.WriteMessage("Null argument: a_arraylistArgs");
                throw new ArgumentNullException();
            }

            bool blWindowTag = false;
            bool blCameraType = false;
            bool blImageFormat = false;
            bool blWindowEnabled = false;
            bool blLink = false;
            bool blOverride = false;
            bool blEnum = false;

			WindowList windowlist = new WindowList();

            foreach (Argument arg in a_arraylistArgs)
            {   
                // A missing value fails the parse even for names the switch does not handle.
                if (arg.Value == null)
                {
                    Log.WriteMessage("Missing argument value: " + arg.Name);
                    throw new ArgumentException();
                }

                switch (arg.Name)
                {
                    case "windowtag":
                    {
                        // Flags reset only after a complete item. A second windowtag before the
                        // other six fields arrive is therefore an error, not the start of a new
                        // item.
                        if (blWindowTag)
                        {
                            Log.WriteMessage("Argument repeated: " + arg.Name);
                            throw new ArgumentException();
                        }
						windowlist.WindowTag = arg.Value;
                        blWindowTag = true;
                        break;
                    }
                    case "cameratype":
                    {
                        if (blCameraType)
                        {
                            Log.WriteMessage("Argument repeated: " + arg.Name);
                            throw new ArgumentException();
                        }
						windowlist.CameraType = arg.Value;
                        blCameraType = true;
                        break;
                    }
                    case "imageformat":
                    {
                        if (blImageFormat)
                        {
                            Log.WriteMessage("Argument repeated: " + arg.Name);
                            throw new ArgumentException();
                        }
						windowlist.ImageFormat = arg.Value;
                        blImageFormat = true;
                        break;
                    }
                    case "windowenabled":
                    {
                        if (blWindowEnabled)
                        {
                            Log.WriteMessage("Argument repeated: " + arg.Name);
                            throw new ArgumentException();
                        }
						// This is an exact, case-sensitive match, so values such as "True" or "1"
						// are rejected.
						if (arg.Value == "true")
							windowlist.WindowEnabled = true;
						else if (arg.Value == "false")
							windowlist.WindowEnabled = false;
						else
						{
                            Log.WriteMessage("windowenabled must be true or false");
                            throw new ArgumentException();
						}
                        blWindowEnabled = true;
                        break;
                    }
                    case "link":
                    {
                        if (blLink)
                        {
                            Log.WriteMessage("Argument repeated: " + arg.Name);
                            throw new ArgumentException();
                        }
						windowlist.Link = arg.Value;
                        blLink = true;
                        break;
                    }
                    case "override":
                    {
                        if (blOverride)
                        {
                            Log.WriteMessage("Argument repeated: " + arg.Name);
                            throw new ArgumentException();
                        }
						windowlist.Override = arg.Value;
                        blOverride = true;
                        break;
                    }
                    case "enum":
                    {
                        if (blEnum)
                        {
                            Log.WriteMessage("Argument repeated: " + arg.Name);
                            throw new ArgumentException();
                        }
						// This reads the argument's nested SubcommandArguments, not its Value, and
						// parses them through ReportEnumArgs. Any exception thrown there also ends
						// this parse.
						windowlist.WindowListReportEnumArgs = new ReportEnumArgs(arg.SubcommandArguments);
                        blEnum = true;
                        break;
                    }
                    default:
                    {
                        Log.WriteDebugMessage("Unexpected argument: " + arg.Name);
                        break;
                    }   //break excapes from the switch statement
                }	//end switch

                // For example, windowtag, cameratype, imageformat, windowenabled, link, override
                // and enum store item 1 once enum arrives. The next windowtag starts item 2.
                if ((blWindowTag)&&(blCameraType)&&(blImageFormat)
                    &&(blWindowEnabled)&&(blLink)&&(blOverride)&&(blEnum))
                {
					WindowListArray.Add(windowlist);
					
					blWindowTag = blCameraType = blImageFormat = blWindowEnabled
                                = blLink = blOverride = blEnum = false;
					windowlist = new WindowList();
                }
			}	// end foreach item

            // Any flag still set means the last item was started but never completed. When every
            // flag is clear, including the case of zero items, the parse succeeds.
            if ((blWindowTag)||(blCameraType)||(blImageFormat)
                ||(blWindowEnabled)||(blLink)||(blOverride)||(blEnum))
            {
                Log.WriteMessage("Missing arguments");
                throw new ArgumentException();
            }

		}	// end Parse() method

        public ArrayList WindowListArray 
        {
            get {return m_arraylistWindowList; }
            set {m_arraylistWindowList = value; }
        }
	}	// end ReportwindowlistArgs class
}	// end namespace Velneto.LorsaTix.OS.XmlTaskInterface
