using System;



using System.Collections;


using Velneto.LorsaTix.OS.Logging;


namespace Velneto.LorsaTix.OS.XmlTaskInterface
{
    /// <summary>
    /// Holds the socket type, IPv4 address and port strings taken from a command's argument list.
    /// </summary>
    public class ReportSocketArgs
    {

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="a_arraylistArgs">ArrayList of command and task args</param>
        /// <exception cref="ArgumentNullException">
        /// ArrayList argument is null</exception>
        /// <exception cref="ArgumentException">
        /// An unexpected or repeated argument name was detected</exception>
        public ReportSocketArgs(ArrayList a_arraylistArgs)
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
            // Note that the content of these strings is not checked.  They
            // are assumed to be valid.
            SocketType = null;
            // These are reset before the null check, so a failed parse leaves all three null or
            // partly filled.
            IPAddress = null;
            IPPort = null;

            if (a_arraylistArgs == null)
            {
                Log.WriteMessage("Null argument: a_arraylistArgs");
                throw (new ArgumentNullException());
            }

            bool blSocketType = false;
            bool blIPAddress = false;
            bool blIPPort = false;

            foreach (Argument argument in a_arraylistArgs)
            {
                switch (argument.Name)
                {
                    // Unlike ipaddressv4, a null value is accepted here, so SocketType can stay
                    // null after a successful parse.
                    case "sockettype":
                        if (blSocketType)
                        {
                            Log.WriteMessage("Argument repeated: " + argument.Name);
                            throw (new ArgumentException());
                        }

                        SocketType = argument.Value;
                        blSocketType = true;
                        break;

                    case "ipaddressv4":
                        if (blIPAddress)
                        {
                            Log.WriteMessage("Argument repeated: " + argument.Name);
                            throw (new ArgumentException());
                        }

                        if (argument.Value == null)
                        {
                            Log.WriteMessage("Missing argument value: " + argument.Name);
                            throw (new ArgumentException());
                        }

                        IPAddress = argument.Value;
                        blIPAddress = true;
                        break;

                    case "ipport":
                        if (blIPPort)
                        {
                            Log.WriteMessage("Argument repeated: " + argument.Name);
                            throw (new ArgumentException());
                        }

                        // Note that we allow the IPPort to be empty.
                        IPPort = argument.Value;
                        blIPPort = true;
                        break;

                    default:
                        Log.WriteDebugMessage("Unexpected argument: " + argument.Name);
                        break;
                } // switch
            } // foreach

            // All three names must be present, even though sockettype and ipport may carry null
            // values.
            if (!(blSocketType && blIPAddress && blIPPort))
            {
                Log.WriteMessage("Missing arguments");
                throw (new ArgumentException());
            }
        } // Parse()


        /// <remarks>
        /// Setter for SocketType property
        /// </remarks>
        public string SocketType
        {
            get
            {
                return (m_strSocketType);
            }
            set
            {
                m_strSocketType = value;
            }
        }




        /// <remarks>
        /// Setter for IPAddress property
        /// </remarks>
        public string IPAddress
        {
            get
            {
                return (m_strIPAddress);
            }
            set
            {
                m_strIPAddress = value;
            }
        }




        /// <remarks>
        /// Setter for IPPort property
        /// </remarks>
        public string IPPort
        {
            get
            {
                return (m_strIPPort);
            }
            set
            {
                m_strIPPort = value;
            }
        }




        private string m_strSocketType;
        private string m_strIPAddress;
        private string m_strIPPort;


    } // class ReportSocketArgs


} // namespace
