using System;



using System.Collections;


using Velneto.LorsaTix.OS.Logging;


namespace Velneto.LorsaTix.OS.XmlTaskInterface
{
    /// <summary>
    /// Holds an id and maximum text length taken from a command's argument list.
    /// </summary>
    public class ReportStringArgs
    {

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="a_arraylistArgs">ArrayList of command and task args</param>
        /// <exception cref="ArgumentNullException">
        /// ArrayList argument is null</exception>
        /// <exception cref="ArgumentException">
        /// An unexpected or repeated argument name was detected</exception>
        public ReportStringArgs(ArrayList a_arraylistArgs)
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
            // Created before the null check, so StringItem is never null after a throw.
            StringItem = new StringItem();

            if (a_arraylistArgs == null)
            {
                Log.WriteMessage("Null argument: a_arraylistArgs");
                throw (new ArgumentNullException());
            }

            bool blID = false;
            bool blMaxLength = false;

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

                        StringItem.ID = argument.Value;
                        blID = true;
                        break;

                    case "stringmaxlength":
                        if (blMaxLength)
                        {
                            Log.WriteMessage("Argument repeated: " + argument.Name);
                            throw (new ArgumentException());
                        }

                        if (argument.Value == null)
                        {
                            Log.WriteMessage("Missing argument value: " + argument.Name);
                            throw (new ArgumentException());
                        }

                        // Int64.Parse failures surface as FormatException or OverflowException,
                        // not ArgumentException.
                        StringItem.StringMaxLength = Int64.Parse(argument.Value);
                        blMaxLength = true;
                        break;

                    default:
                        Log.WriteDebugMessage("Unexpected argument: " + argument.Name);
                        break;
                } // switch
            } // foreach

            // Both id and stringmaxlength are required; an empty list throws here.
            if (!(blID && blMaxLength))
            {
                Log.WriteMessage("Missing arguments");
                throw (new ArgumentException());
            }
        } // Parse()


        /// <remarks>
        /// Setter for StringItem property
        /// </remarks>
        public StringItem StringItem
        {
            get
            {
                return (m_stringitem);
            }
            set
            {
                m_stringitem = value;
            }
        }


        private StringItem m_stringitem;


    } // class ReportStringArgs


} // namespace
