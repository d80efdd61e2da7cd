using System;



using System.Collections;


using Velneto.LorsaTix.OS.Logging;


namespace Velneto.LorsaTix.OS.XmlTaskInterface
{
    /// <summary>
    /// Holds the single status string taken from a command's argument list.
    /// </summary>
    public class ReportStatusArgs
    {

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="a_arraylistArgs">ArrayList of command and task args</param>
        /// <exception cref="ArgumentNullException">
        /// ArrayList argument is null</exception>
        /// <exception cref="ArgumentException">
        /// An unexpected or repeated argument name was detected</exception>
        public ReportStatusArgs(ArrayList a_arraylistArgs)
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
            // Reset first, so a failed parse leaves Status null unless a status argument was read
            // before the throw.
            Status = null;

            if (a_arraylistArgs == null)
            {
                Log.WriteMessage("Null argument: a_arraylistArgs");
                throw (new ArgumentNullException());
            }

            bool blStatus = false;

            foreach (Argument argument in a_arraylistArgs)
            {
                switch (argument.Name)
                {
                    case "status":
                        if (blStatus)
                        {
                            Log.WriteMessage("Argument repeated: " + argument.Name);
                            throw (new ArgumentException());
                        }

                        if (argument.Value == null)
                        {
                            Log.WriteMessage("Missing argument value: " + argument.Name);
                            throw (new ArgumentException());
                        }

                        Status = argument.Value;
                        blStatus = true;
                        break;

                    default:
                        // Unknown names are only logged at debug level, so extra arguments never
                        // fail the parse.
                        Log.WriteDebugMessage("Unexpected argument: " + argument.Name);
                        break;
                } // switch
            } // foreach

            // An empty list, or one with no status argument, throws here.
            if (!blStatus)
            {
                Log.WriteMessage("Missing arguments");
                throw (new ArgumentException());
            }
        } // Parse()


        /// <remarks>
        /// Setter for Status property
        /// </remarks>
        public string Status
        {
            get
            {
                return (m_strStatus);
            }
            set
            {
                m_strStatus = value;
            }
        }


        private string m_strStatus;


    } // class ReportStatusArgs


} // namespace
