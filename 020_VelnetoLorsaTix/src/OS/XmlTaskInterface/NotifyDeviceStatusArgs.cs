/*
 * Turns a flat list of name/value Argument objects into a list of ValueItem records, one per
 * complete group of "id", "value" and "text". The constructor runs Parse at once, so a built
 * instance always holds the parsed result, and bad input throws instead. Parse fills one item at a
 * time, tracking which of its three fields have arrived. It adds the item to ValueItems when all
 * three are set, then starts a new one. Any argument with another name is logged and skipped.
 */
using System;
using System.Collections;
using Velneto.LorsaTix.OS.Logging;

namespace Velneto.LorsaTix.OS.XmlTaskInterface
{
    public class NotifyDeviceStatusArgs
    {
        /// <summary>
        /// Filled by Parse with ValueItem objects in the order their groups complete; empty, not
        /// null, when the input has no arguments.
        /// </summary>
        private ArrayList m_arraylistValueItems = null;

        public NotifyDeviceStatusArgs(ArrayList a_arraylistArgs)
        {
            // Parsing runs in the constructor, so a malformed list throws here and the caller
            // never gets a half-built instance.
            Parse(a_arraylistArgs);
        }

        private void Parse(ArrayList a_arraylistArgs)
        {
            ValueItems = new ArrayList();

            if (a_arraylistArgs == null)
            {
                Log.WriteMessage("Null argument: a_arraylistArgs");
                throw new ArgumentNullException();
            }

            // One flag per field of the item being built: a name seen again before its item
            // completes counts as a repeat and throws, and so does a null value.
            bool blValueIDSeen = false;
            bool blValueValueSeen = false;
            bool blValueTextSeen = false;
            ValueItem valueItem = new ValueItem();

            foreach (Argument arg in a_arraylistArgs)
            {
                switch (arg.Name)
                {
                    case "id":
                        if (blValueIDSeen == true)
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
                            valueItem.ID = arg.Value;
                            blValueIDSeen = true;
                        }
                        break;
                    case "value":
                        if (blValueValueSeen == true)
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
                            valueItem.Value = arg.Value;
                            blValueValueSeen = true;
                        }
                        break;
                    case "text":
                        if (blValueTextSeen == true)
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
                            valueItem.Text = arg.Value;
                            blValueTextSeen = true;
                        }
                        break;

                    // Unknown names leave the pending item and its flags untouched, so they may
                    // sit anywhere, even inside a group.
                    default:
                        Log.WriteDebugMessage("Unexpected argument: " + arg.Name);
                        break;
                }

                // Order within a group does not matter: "text=On, id=a, value=1, id=b, value=2,
                // text=Off" yields two items, (a,1,On) and (b,2,Off).
                if (blValueIDSeen == true  &&  blValueValueSeen == true  &&  blValueTextSeen == true)
                {
                    ValueItems.Add(valueItem);

                    // Now reset the IDSeen/ValueSeen flags and create a
                    // new valueItem, in case there is more than one.
                    blValueIDSeen = false;
                    blValueValueSeen = false;
                    blValueTextSeen = false;
                    valueItem = new ValueItem();
                }
            }

            // A trailing incomplete group, such as a lone "id=c" after two full groups, throws
            // instead of being dropped silently.
            if (blValueIDSeen == true  ||  blValueValueSeen == true  ||  blValueTextSeen == true)
            {
                Log.WriteMessage("Missing arguments");
                throw new ArgumentException();
            }
        }

        public ArrayList ValueItems
        {
            get { return m_arraylistValueItems; }
            set { m_arraylistValueItems = value; }
        }
    }
}
