using System;



using System.Collections;


using Velneto.LorsaTix.OS.Logging;


namespace Velneto.LorsaTix.OS.XmlTaskInterface
{
    /// <summary>
    /// Parses a flat argument list into a list of value items, one for each run of id, value and
    /// text.
    /// </summary>
    public class ReportValuesArgs
    {

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="a_arraylistArgs">ArrayList of command and task args</param>
        /// <exception cref="ArgumentNullException">
        /// ArrayList argument is null</exception>
        /// <exception cref="ArgumentException">
        /// An unexpected or repeated argument name was detected</exception>
        public ReportValuesArgs(ArrayList a_arraylistArgs)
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
            ValueItems = new ArrayList();

            if (a_arraylistArgs == null)
            {
                Log.WriteMessage("Null argument: a_arraylistArgs");
                throw (new ArgumentNullException());
            }

            bool blID = false;
            bool blValue = false;
            bool blText = false;

            // One item is filled at a time, and a new instance is made after each save so items in
            // the list are never shared.
            ValueItem valueitem = new ValueItem();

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

                        valueitem.ID = argument.Value;
                        blID = true;
                        break;

                    case "value":
                        if (blValue)
                        {
                            Log.WriteMessage("Argument repeated: " + argument.Name);
                            throw (new ArgumentException());
                        }

                        if (argument.Value == null)
                        {
                            Log.WriteMessage("Missing argument value: " + argument.Name);
                            throw (new ArgumentException());
                        }

                        valueitem.Value = argument.Value;
                        blValue = true;
                        break;

                    case "text":
                        if (blText)
                        {
                            Log.WriteMessage("Argument repeated: " + argument.Name);
                            throw (new ArgumentException());
                        }

                        if (argument.Value == null)
                        {
                            Log.WriteMessage("Missing argument value: " + argument.Name);
                            throw (new ArgumentException());
                        }

                        valueitem.Text = argument.Value;
                        blText = true;
                        break;

                    default:
                        Log.WriteDebugMessage("Unexpected argument: " + argument.Name);
                        break;
                } // switch

                // The three names may come in any order within a group. A repeat before the group
                // closes throws. For example, id, value, id throws at the second id.
                if (blID && blValue && blText)
                {
                    // After a complete value item is read, it gets saved in the 
                    // value items array and we start creating a new value item.
                    ValueItems.Add(valueitem);

                    blID = false;
                    blValue = false;
                    blText = false;

                    valueitem = new ValueItem();
                }
            } // foreach

            // After the loop has completed, if we read a bogus value item it
            // never gets saved.
            if (blID || blValue || blText)
            {
                Log.WriteMessage("Missing arguments");
                throw (new ArgumentException());
            }
        } // Parse()


        /// <remarks>
        /// Setter for ArrayList of valueitems
        /// </remarks>
        public ArrayList ValueItems
        {
            get
            {
                return (m_arraylistValueItems);
            }
            set
            {
                m_arraylistValueItems = value;
            }
        }


        private ArrayList m_arraylistValueItems;


    } // class ReportValuesArgs


} // namespace
