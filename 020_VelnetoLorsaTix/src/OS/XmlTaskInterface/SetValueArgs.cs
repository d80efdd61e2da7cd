/*
 * Works in the opposite direction from the argument parsers: it turns the ValueItem set by the
 * caller into a list of Argument name/value pairs.
 */
using System.Collections;



namespace Velneto.LorsaTix.OS.XmlTaskInterface
{
    public class SetValueArgs
    {

        /// <summary>
        /// Constructor
        /// </summary>
        public SetValueArgs()
        {}




        /// <summary>
        /// Constructs an arraylist of arguments.
        /// </summary>
        /// <returns>an arraylist of arguments</returns>
        public ArrayList ToArgs()
        {
            ArrayList arraylistArgs = new ArrayList();

            // With no ValueItem the list comes back empty. Otherwise it holds exactly id then
            // value, while Text, Camera and Window are not emitted and null fields pass through as
            // null values.
            if (ValueItem != null)
            {
                Argument argumentID = new Argument();
                argumentID.Name = "id";
                argumentID.Value = ValueItem.ID;
                arraylistArgs.Add(argumentID);

                Argument argumentValue = new Argument();
                argumentValue.Name = "value";
                argumentValue.Value = ValueItem.Value;
                arraylistArgs.Add(argumentValue);
            }

            return (arraylistArgs);
        } // ToArgs()




        /// <remarks>
        /// Setter for ValueItem property
        /// </remarks>
        public ValueItem ValueItem
        {
            get
            {
                return (m_valueitem);
            }
            set
            {
                m_valueitem = value;
            }
        }


        /// <summary>
        /// Null until the caller assigns it.
        /// </summary>
        private ValueItem m_valueitem;


    } // class SetValueArgs


} // namespace
