using System;



using System.Collections;


using Velneto.LorsaTix.OS.Logging;


namespace Velneto.LorsaTix.OS.XmlTaskInterface
{
    /// <summary>
    /// Parses a flat argument list into a list of windows, each made from six named values.
    /// </summary>
    public class ReportWindowsArgs
    {

        /// <summary>
        /// Default constructor, starts with an empty list of windows
        /// </summary>
        public ReportWindowsArgs()
        {
            // An empty list, so Windows is never null for callers that build the list themselves.
            Windows = new ArrayList();
        }




        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="a_arraylistArgs">ArrayList of command and task args</param>
        /// <exception cref="ArgumentNullException">
        /// ArrayList argument is null</exception>
        /// <exception cref="ArgumentException">
        /// An unexpected or repeated argument name was detected</exception>
        public ReportWindowsArgs(ArrayList a_arraylistArgs)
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
            Windows = new ArrayList();

            if (a_arraylistArgs == null)
            {
                Log.WriteMessage("Null argument: a_arraylistArgs");
                throw (new ArgumentNullException());
            }

            bool blWindowId = false;
            bool blOffsetX = false;
            bool blOffsetY = false;
            bool blWidth = false;
            bool blHeight = false;
            bool blSkewAngle = false;

            Window window = new Window();

            foreach (Argument argument in a_arraylistArgs)
            {
                // This check runs before the name is matched, so a null value throws even for an
                // unknown name.
                if (argument.Value == null)
                {
                    Log.WriteMessage("Missing argument value: " + argument.Name);
                    throw (new ArgumentException());
                }

                switch (argument.Name)
                {
                    case "windowid":
                        if (blWindowId)
                        {
                            Log.WriteMessage("Argument repeated: " + argument.Name);
                            throw (new ArgumentException());
                        }

                        window.Id = argument.Value;
                        blWindowId = true;
                        break;

                    case "imageoffsetx":
                        if (blOffsetX)
                        {
                            Log.WriteMessage("Argument repeated: " + argument.Name);
                            throw (new ArgumentException());
                        }

                        // Int32.Parse throws FormatException or OverflowException for text that is
                        // not a 32-bit integer.
                        window.OffsetX = Int32.Parse(argument.Value);
                        blOffsetX = true;
                        break;

                    case "imageoffsety":
                        if (blOffsetY)
                        {
                            Log.WriteMessage("Argument repeated: " + argument.Name);
                            throw (new ArgumentException());
                        }

                        window.OffsetY = Int32.Parse(argument.Value);
                        blOffsetY = true;
                        break;

                    case "imagewidth":
                        if (blWidth)
                        {
                            Log.WriteMessage("Argument repeated: " + argument.Name);
                            throw (new ArgumentException());
                        }

                        window.Width = Int32.Parse(argument.Value);
                        blWidth = true;
                        break;

                    case "imageheight":
                        if (blHeight)
                        {
                            Log.WriteMessage("Argument repeated: " + argument.Name);
                            throw (new ArgumentException());
                        }

                        window.Height = Int32.Parse(argument.Value);
                        blHeight = true;
                        break;

                    case "imageskewangle":
                        if (blSkewAngle)
                        {
                            Log.WriteMessage("Argument repeated: " + argument.Name);
                            throw (new ArgumentException());
                        }

                        window.SkewAngle = Int32.Parse(argument.Value);
                        blSkewAngle = true;
                        break;

                    default:
                        Log.WriteDebugMessage("Unexpected argument: " + argument.Name);
                        break;
                } // switch

                // A window is saved once all six values are set, in any order; a repeat inside an
                // unfinished window throws.
                if (blWindowId && blOffsetX && blOffsetY && blWidth && blHeight && 
                    blSkewAngle)
                {
                    // After a complete window is read, it gets saved in the 
                    // windows array and we start creating a new window.
                    Windows.Add(window);

                    blWindowId = false;
                    blOffsetX = false;
                    blOffsetY = false;
                    blWidth = false;
                    blHeight = false;
                    blSkewAngle = false;

                    window = new Window();
                }
            } // foreach

            // After the loop has completed, if we read a bogus window it
            // never gets saved.
            if (blWindowId || blOffsetX || blOffsetY || blWidth || blHeight || 
                blSkewAngle)
            {
                Log.WriteMessage("Missing arguments");
                throw (new ArgumentException());
            }
        } // Parse()


        /// <remarks>
        /// Setter for ArrayList of windows
        /// </remarks>
        public ArrayList Windows
        {
            get
            {
                return (m_arraylistWindows);
            }
            set
            {
                m_arraylistWindows = value;
            }
        }


        private ArrayList m_arraylistWindows;


    } // class ReportWindowsArgs


} // namespace
