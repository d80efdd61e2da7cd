/*
 * Reads the uimode and modal settings from a list of Argument name/value pairs. The constructor
 * runs Parse at once, and the results land in the UIMode and Modal properties. Parse first resets
 * both properties, then walks the list a single time, using one flag per name to reject a repeat,
 * and it rejects a null value with ArgumentException. uimode is kept as raw text, while modal must
 * be the exact word true or false. Any other name is logged at debug level and skipped.
 */
using System;



using System.Collections;


using Velneto.LorsaTix.OS.Logging;


namespace Velneto.LorsaTix.OS.XmlTaskInterface
{
    public class UICreateArgs
    {

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="a_arraylistArgs">ArrayList of command and task args</param>
        /// <exception cref="ArgumentNullException">
        /// ArrayList argument is null</exception>
        /// <exception cref="ArgumentException">
        /// An unexpected or repeated argument name was detected</exception>
        public UICreateArgs(ArrayList a_arraylistArgs)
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
            // Both properties are reset before the null check, so a list that never names modal
            // leaves Modal false and one without uimode leaves UIMode null.
            UIMode = null;
            Modal = false;

            if (a_arraylistArgs == null)
            {
                Log.WriteMessage("Null argument: a_arraylistArgs");
                throw (new ArgumentNullException());
            }

            // These flags record which names have already been seen; they catch repeats and feed
            // the completeness test after the loop.
            bool blUIMode = false;
            bool blModal = false;

            foreach (Argument argument in a_arraylistArgs)
            {
                switch (argument.Name)
                {
                    case "uimode":
                        if (blUIMode)
                        {
                            Log.WriteMessage("Argument repeated: " + argument.Name);
                            throw (new ArgumentException());
                        }

                        if (argument.Value == null)
                        {
                            Log.WriteMessage("Missing argument value: " + argument.Name);
                            throw (new ArgumentException());
                        }

                        UIMode = argument.Value;
                        blUIMode = true;
                        break;

                    case "modal":
                        if (blModal)
                        {
                            Log.WriteMessage("Argument repeated: " + argument.Name);
                            throw (new ArgumentException());
                        }

                        if (argument.Value == null)
                        {
                            Log.WriteMessage("Missing argument value: " + argument.Name);
                            throw (new ArgumentException());
                        }

                        // Matching is exact and case-sensitive: "true" and "false" are accepted,
                        // but "True", "1" or "yes" fall to the default branch and throw
                        // ArgumentException.
                        switch (argument.Value)
                        {
                            case "true":
                                {
                                    Modal = true;
                                    break;
                                }
                            case "false":
                                {
                                    Modal = false;
                                    break;
                                }
                            default:
                                {
                                    Log.WriteMessage("Invalid argument value: " + argument.Name);
                                    throw (new ArgumentException());
                                }
                        } // switch   

                        // The flag is set only after the value has been validated, since an
                        // invalid value throws before reaching this line.
                        blModal = true;
                        break;

                    // Unknown names do not throw; they are logged at debug level and parsing
                    // carries on.
                    default:
                        Log.WriteDebugMessage("Unexpected argument: " + argument.Name);
                        break;
                } // switch
            } // foreach

            if (!(blUIMode && blModal))
            {
                Log.WriteMessage("Missing arguments");
            }
        } // Parse()


        /// <remarks>
        /// Setter for UIMode property
        /// </remarks>
        public string UIMode
        {
            get
            {
                return (m_strUIMode);
            }
            set
            {
                m_strUIMode = value;
            }
        }




        /// <remarks>
        /// Setter for Modal property
        /// </remarks>
        public bool Modal
        {
            get
            {
                return (m_blModal);
            }
            set
            {
                m_blModal = value;
            }
        }


        /// <summary>
        /// Holds the uimode text as given; its content is not checked.
        /// </summary>
        private string m_strUIMode;

        /// <summary>
        /// Defaults to false, the same value Parse sets before reading modal.
        /// </summary>
        private bool m_blModal;


    } // class UICreateArgs


} // namespace
