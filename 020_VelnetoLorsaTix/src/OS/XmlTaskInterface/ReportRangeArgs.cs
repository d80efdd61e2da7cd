/*
 * Builds one RangeItem from a flat list of Argument name/value pairs. The constructor runs Parse
 * at once and leaves the result in the RangeItem property. Parse walks the list a single time,
 * setting a flag per known name so a repeat is caught. It copies id as text and reads rangemin,
 * rangemax, rangestep and rangedisable as 64-bit integers. Names it does not know are logged at
 * debug level and skipped. After the walk all five names must have appeared, and a rangedisable
 * given without a value falls back to the parsed minimum.
 */
using System;



using System.Collections;


using Velneto.LorsaTix.OS.Logging;


namespace Velneto.LorsaTix.OS.XmlTaskInterface
{
    public class ReportRangeArgs
    {

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="a_arraylistArgs">ArrayList of command and task args</param>
        /// <exception cref="ArgumentNullException">
        /// ArrayList argument is null</exception>
        /// <exception cref="ArgumentException">
        /// An unexpected or repeated argument name was detected</exception>
        public ReportRangeArgs(ArrayList a_arraylistArgs)
        {
            Parse(a_arraylistArgs);
        }




        /// <summary>
        /// Parses the command arguments.
        /// </summary>
        /// <param name="a_arraylistArgs">ArrayList of command and task args</param>
        /// <exception cref="ArgumentNullException">
        /// ArrayList argument is null</exception>
        /// <exception cref="ArgumentException">
        /// An unexpected or repeated argument name was detected</exception>
        private void Parse(ArrayList a_arraylistArgs)
        {
            // A new RangeItem is created on each call before any check, and the cases below write
            // straight into it.
            RangeItem = new RangeItem();

            if (a_arraylistArgs == null)
            {
                Log.WriteMessage("Null argument: a_arraylistArgs");
                throw (new ArgumentNullException());
            }

            // One flag per accepted name; each is set the first time its name is seen and is
            // tested both for repeats inside the loop and for completeness after it.
            bool blID = false;
            bool blMin = false;
            bool blMax = false;
            bool blStep = false;
            bool blDisable = false;
            bool blDisableSpecified = false;

            // Each element is cast to Argument, so a list holding any other type stops with an
            // InvalidCastException; the order of the arguments does not matter.
            foreach (Argument argument in a_arraylistArgs)
            {
                switch (argument.Name)
                {
                    case "id":
                        if (blID)
                        {
                            Log.WriteMessage("Argument repeated: " + argument.Name);
                            throw (new ArgumentException());
                        }

                        if (argument.Value == null)
                        {
                            Log.WriteMessage("Missing argument value: " + argument.Name);
                            throw (new ArgumentException());
                        }

                        RangeItem.ID = argument.Value;
                        blID = true;
                        break;

                    case "rangemin":
                        if (blMin)
                        {
                            Log.WriteMessage("Argument repeated: " + argument.Name);
                            throw (new ArgumentException());
                        }

                        if (argument.Value == null)
                        {
                            Log.WriteMessage("Missing argument value: " + argument.Name);
                            throw (new ArgumentException());
                        }

                        // Int64.Parse reads the text with the current culture and throws
                        // FormatException for non-numeric text or OverflowException outside the
                        // long range; those exceptions escape without a log entry.
                        RangeItem.Min = Int64.Parse(argument.Value);
                        blMin = true;
                        break;

                    case "rangemax":
                        if (blMax)
                        {
                            Log.WriteMessage("Argument repeated: " + argument.Name);
                            throw (new ArgumentException());
                        }

                        if (argument.Value == null)
                        {
                            Log.WriteMessage("Missing argument value: " + argument.Name);
                            throw (new ArgumentException());
                        }

                        RangeItem.Max = Int64.Parse(argument.Value);
                        blMax = true;
                        break;

                    case "rangestep":
                        if (blStep)
                        {
                            Log.WriteMessage("Argument repeated: " + argument.Name);
                            throw (new ArgumentException());
                        }

                        if (argument.Value == null)
                        {
                            Log.WriteMessage("Missing argument value: " + argument.Name);
                            throw (new ArgumentException());
                        }

                        RangeItem.Step = Int64.Parse(argument.Value);
                        blStep = true;
                        break;

                    case "rangedisable":
                        if (blDisable)
                        {
                            Log.WriteMessage("Argument repeated: " + argument.Name);
                            throw (new ArgumentException());
                        }

                        // Unlike the other range names, rangedisable may come without a value; its
                        // presence still counts, and only a supplied value is parsed and marked as
                        // specified.
                        if (argument.Value != null)
                        {
                            blDisableSpecified = true;
                            RangeItem.Disable = Int64.Parse(argument.Value);
                        }

                        blDisable = true;
                        break;

                    default:
                        Log.WriteDebugMessage("Unexpected argument: " + argument.Name);
                        break;
                } // switch
            } // foreach

            // All five names are required, including rangedisable even when it carries no value,
            // so a list with id, rangemin, rangemax and rangestep but no rangedisable is rejected
            // here.
            if (!(blID && blMin && blMax && blStep && blDisable))
            {
                Log.WriteMessage("Missing arguments");
                throw (new ArgumentException());
            }

            // Example: rangemin=10, rangemax=50, rangestep=5 and a bare rangedisable leave
            // blDisableSpecified false, so Disable becomes 10; with rangedisable=20 it stays 20.
            if (!blDisableSpecified)
            {
                RangeItem.Disable = RangeItem.Min;
            }
        } // Parse()


        /// <remarks>
        /// Setter for RangeItem property
        /// </remarks>
        public RangeItem RangeItem
        {
            get
            {
                return (m_rangeitem);
            }
            set
            {
                m_rangeitem = value;
            }
        }


        /// <summary>
        /// Backing field for RangeItem, replaced on every Parse.
        /// </summary>
        private RangeItem m_rangeitem;


    } // class ReportRangeArgs


} // namespace
