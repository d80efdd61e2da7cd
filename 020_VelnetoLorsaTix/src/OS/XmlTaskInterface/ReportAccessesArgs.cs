/*
 * Parses a flat list of name/value Arguments into AccessItem records, one per complete pair of
 * "id" and "access". Parsing runs in the constructor, so invalid input throws and no instance is
 * returned. Parse fills one item at a time. When both fields are set it adds the item to
 * AccessItems and starts a fresh one. Other names are logged at debug level and skipped.
 */
using System;
using System.Collections;
using Velneto.LorsaTix.OS.Logging;

namespace Velneto.LorsaTix.OS.XmlTaskInterface
{
    public class ReportAccessesArgs
    {
        /// <summary>
        /// Filled by Parse in the order pairs complete; empty when the input list is empty.
        /// </summary>
        private ArrayList m_arraylistAccessItems = null;

        public ReportAccessesArgs(ArrayList a_arraylistArgs)
        {
            Parse(a_arraylistArgs);
        }

        private void Parse(ArrayList a_arraylistArgs)
        {
            AccessItems = new ArrayList();

            if (a_arraylistArgs == null)
            {
                Log.WriteMessage("Null argument: a_arraylistArgs");
                throw new ArgumentNullException();
            }

            // A flag set twice before its pair completes counts as a repeat, so "id=a, id=b,
            // access=r" throws rather than keeping the later id.
            bool blAccessIDSeen = false;
            bool blAccessAccessSeen = false;
            AccessItem accessItem = new AccessItem();

            foreach (Argument arg in a_arraylistArgs)
            {
                switch (arg.Name)
                {
                    case "id":
                        if (blAccessIDSeen == true)
                        {
                            Log.WriteMessage("Argument repeated: " + arg.Name);
                            throw new ArgumentException();
                        }
                        else if (arg.Value == null)
                        {
                            Log.WriteMessage("Missing argument value: " + arg.Name);
                            throw new ArgumentException();
                        }
                        else
                        {
                            accessItem.ID = arg.Value;
                            blAccessIDSeen = true;
                        }
                        break;
                    case "access":
                        if (blAccessAccessSeen == true)
                        {
                            Log.WriteMessage("Argument repeated: " + arg.Name);
                            throw new ArgumentException();
                        }
                        else if (arg.Value == null)
                        {
                            Log.WriteMessage("Missing argument value: " + arg.Name);
                            throw new ArgumentException();
                        }
                        else
                        {
                            accessItem.Access = arg.Value;
                            blAccessAccessSeen = true;
                        }
                        break;

                    default:
                        Log.WriteDebugMessage("Unexpected argument: " + arg.Name);
                        break;
                }

                // The two names may come in either order: "access=r, id=a, id=b, access=w" yields
                // (a,r) and (b,w).
                if (blAccessIDSeen == true  &&  blAccessAccessSeen == true)
                {
                    AccessItems.Add(accessItem);

                    // Now reset the IDSeen/AccessSeen flags and create a
                    // new accessItem, in case there is more than one.
                    blAccessIDSeen = false;
                    blAccessAccessSeen = false;
                    accessItem = new AccessItem();
                }
            }

            // A dangling half pair at the end of the list throws, so the input must hold complete
            // pairs only.
            if (blAccessIDSeen == true  ||  blAccessAccessSeen == true)
            {
                Log.WriteMessage("Missing arguments");
                throw new ArgumentException();
            }
        }

        public ArrayList AccessItems
        {
            get { return m_arraylistAccessItems; }
            set { m_arraylistAccessItems = value; }
        }
    }
}
