using System;



using System.Collections;


using Velneto.LorsaTix.OS.Logging;


namespace Velneto.LorsaTix.OS.XmlTaskInterface
{
    /// <summary>
    /// Collects every id argument in order into a list of undefined settings.
    /// </summary>
    public class ReportUndefinesArgs
    {

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="a_arraylistArgs">ArrayList of command and task args</param>
        /// <exception cref="ArgumentNullException">
        /// ArrayList argument is null</exception>
        /// <exception cref="ArgumentException">
        /// An argument value is missing</exception>
        public ReportUndefinesArgs(ArrayList a_arraylistArgs)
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
        /// An argument value is missing</exception>
        private void Parse(ArrayList a_arraylistArgs)
        {
            // An empty argument list is valid and leaves an empty list, never null.
            Undefines = new ArrayList();

            if (a_arraylistArgs == null)
            {
                Log.WriteMessage("Null argument: a_arraylistArgs");
                throw (new ArgumentNullException());
            }

            foreach (Argument argument in a_arraylistArgs)
            {
                switch (argument.Name)
                {
                    // Repeats are allowed here, unlike the other parsers, so duplicate ids are all
                    // kept.
                    case "id":
                        if (argument.Value == null)
                        {
                            Log.WriteMessage("Missing argument value: " + argument.Name);
                            throw (new ArgumentException());
                        }

                        Undefines.Add(argument.Value);
                        break;

                    default:
                        Log.WriteDebugMessage("Unexpected argument: " + argument.Name);
                        break;
                } // switch
            } // foreach
        } // Parse()


        /// <remarks>
        /// Setter for ArrayList of undefines
        /// </remarks>
        public ArrayList Undefines
        {
            get
            {
                return (m_arraylistUndefines);
            }
            set
            {
                m_arraylistUndefines = value;
            }
        }


        private ArrayList m_arraylistUndefines;


    } // class ReportUndefinesArgs


} // namespace
