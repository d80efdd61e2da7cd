/*
 * Parses a flat argument list into ValueItem records that share one "id", each item needing its
 * own "value", "text", "cameratype" and "windowtype". Parse runs in the constructor, so bad input
 * throws there. The id is kept in a local variable and copied into each item as it completes. It
 * is not part of any single item: its flag is never reset. The per-item flags are reset after each
 * completed item.
 */
using System;
using System.Collections;
using Velneto.LorsaTix.OS.Logging;

namespace Velneto.LorsaTix.OS.XmlTaskInterface
{
    public class ReportAllCameraWindowValuesArgs
    {
        private ArrayList m_arraylistValueItems = null;

        public ReportAllCameraWindowValuesArgs(ArrayList a_arraylistArgs)
        {
            Parse(a_arraylistArgs);
        }

        private void Parse(ArrayList a_arraylistArgs)
        {
            // The shared id, stamped onto every item as it completes rather than stored in the
            // item when the "id" argument arrives.
            string strID = null;
            ValueItems = new ArrayList();

            if (a_arraylistArgs == null)
            {
                Log.WriteMessage("Null argument: a_arraylistArgs");
                throw new ArgumentNullException();
            }

            // blValueIDSeen stays true for the rest of the list, so a second "id" anywhere throws
            // as a repeat.
            bool blValueIDSeen = false;
            bool blValueValueSeen = false;
            bool blValueTextSeen = false;
            bool blValueCameraSeen = false;
            bool blValueWindowSeen = false;
            ValueItem item = new ValueItem();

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
                            strID = arg.Value;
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
                            item.Value = arg.Value;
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
                            item.Text = arg.Value;
                            blValueTextSeen = true;
                        }
                        break;
                    case "cameratype":
                        if (blValueCameraSeen == true)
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
                            item.Camera = arg.Value;
                            blValueCameraSeen = true;
                        }
                        break;
                    case "windowtype":
                        if (blValueWindowSeen == true)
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
                            item.Window = arg.Value;
                            blValueWindowSeen = true;
                        }
                        break;

                    default:
                        Log.WriteDebugMessage("Unexpected argument: " + arg.Name);
                        break;
                }

                // An item completes only once the id has been seen, so no item ends up with a null
                // ID. For example, "value=1, text=A, cameratype=c, windowtype=w, id=X, value=2,
                // text=B, cameratype=c, windowtype=w" completes its first item when X arrives, and
                // both items get ID X.
                if (blValueIDSeen == true  &&  blValueValueSeen == true  &&  blValueTextSeen == true  && blValueCameraSeen == true  && blValueWindowSeen == true)
                {
                    item.ID = strID;
                    ValueItems.Add(item);

                    // Now reset the seen flags (the id applies to all items)
                    // and create a new item, in case there is more than one.
                    blValueValueSeen = false;
                    blValueTextSeen = false;
                    blValueCameraSeen = false;
                    blValueWindowSeen = false;
                    item = new ValueItem();
                }
            }

            // The id is left out of this check, so a list holding only "id" is valid and yields no
            // items. A list with field arguments but no id throws here, because its first item can
            // never complete.
            if (blValueValueSeen == true  ||  blValueTextSeen == true  || blValueCameraSeen == true  || blValueWindowSeen == true)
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
