/*
 * Parses a flat argument list into one EnumItem: a single "id" plus a list of options, each built
 * from a "value" and "text" pair. Parse runs in the constructor, so invalid input throws there.
 * Each completed pair becomes a ValueItem, which gets the EnumItem's ID as it stands at that
 * moment and is added to Options. The id flag is never reset, so only one "id" is allowed, while
 * value/text flags reset after each option.
 */
using System;
using System.Collections;
using Velneto.LorsaTix.OS.Logging;

namespace Velneto.LorsaTix.OS.XmlTaskInterface
{
    public class ReportEnumArgs
    {
        public ReportEnumArgs(ArrayList a_arraylistArgs)
        {
            Parse(a_arraylistArgs);
        }

        private void Parse(ArrayList a_arraylistArgs)
        {
            // EnumItem and its Options list exist before the null check, so ID starts as null
            // until an "id" argument is read.
            EnumItem = new EnumItem();
            EnumItem.ID = null;
            EnumItem.Options = new ArrayList();

            if (a_arraylistArgs == null)
            {
                Log.WriteMessage("Null argument: a_arraylistArgs");
                throw new ArgumentNullException();
            }

            // blValueIDSeen tracks the enum-wide id, while the other two flags track only the
            // option being built.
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
                            EnumItem.ID = arg.Value;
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

                    default:
                        Log.WriteDebugMessage("Unexpected argument: " + arg.Name);
                        break;
                }

                // The ID is copied when the pair completes, so options finished before the "id"
                // argument carry a null ID. For example, "id=mode, value=0, text=Off, value=1,
                // text=On" gives two options, both with ID mode.
                if (blValueValueSeen == true  &&  blValueTextSeen == true)
                {
                    valueItem.ID = EnumItem.ID;
                    EnumItem.Options.Add(valueItem);

                    // Now reset the ValueSeen/TextSeen flags and create a
                    // new valueItem, in case there is more than one.
                    blValueValueSeen = false;
                    blValueTextSeen = false;
                    valueItem = new ValueItem();
                }
            }

            // Requires an id and no half-finished pair, so "id=mode" alone is valid with zero
            // options, while a trailing lone "value" throws.
            if (blValueIDSeen == false  ||  blValueValueSeen == true  ||  blValueTextSeen == true)
            {
                Log.WriteMessage("Missing arguments");
                throw new ArgumentException();
            }
        }

        private EnumItem m_enumitem;
        public EnumItem EnumItem
        {
            get { return m_enumitem; }
            set { m_enumitem = value; }
        }
    }
}
