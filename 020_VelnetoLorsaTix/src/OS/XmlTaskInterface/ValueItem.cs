namespace Velneto.LorsaTix.OS.XmlTaskInterface
{
    /// <summary>
    /// An id with its value and display text, plus optional camera and window strings.
    /// </summary>
    public class ValueItem
    {

        /// <summary>
        /// Constructor
        /// </summary>
        public ValueItem()
        {

        } // ValueItem()

        
        /// <summary>
        /// Constructor that copies another ValueItem
        /// </summary>
        public ValueItem(ValueItem a_valueitemOther)
        {
            // Throws NullReferenceException when given null. The strings are shared, not copied,
            // which is fine because strings are immutable.
            m_strID = a_valueitemOther.ID;
            m_strValue = a_valueitemOther.Value;
            m_strText = a_valueitemOther.Text;
            m_strCamera = a_valueitemOther.Camera;
            m_strWindow = a_valueitemOther.Window;
        } // ValueItem()        


        /// <summary>
        /// Constructor.
        /// </summary>
        public ValueItem(string a_strID, string a_strValue, string a_strText)
        {
            m_strID = a_strID;
            m_strValue = a_strValue;
            m_strText = a_strText;
        } // ValueItem()




        /// <summary>
        /// Constructor.
        /// </summary>
        public ValueItem(string a_strID, string a_strValue, string a_strText, 
            string a_strCamera, string a_strWindow)
        {
            m_strID = a_strID;
            m_strValue = a_strValue;
            m_strText = a_strText;
            m_strCamera = a_strCamera;
            m_strWindow = a_strWindow;
        } // ValueItem()




        /// <summary>
        /// Returns a textual representation of the value item in the form
        /// {id, value, text}.
        /// </summary>
        /// <returns>
        /// a textual representation of the value item in the form {id, value, text}</returns>
        public override string ToString()
        {
            // Camera and Window are not shown. For example, "{x,1,One}".
            return ("{" + ID + "," + Value + "," + Text + "}");
        }




        public string ID
        {
            get 
            {
                return (m_strID);
            }
            set
            {
                m_strID = value;
            }
        } // ID




        public string Value
        {
            get 
            {
                return (m_strValue);
            }
            set
            {
                m_strValue = value;
            }
        } // Value




        public string Text
        {
            get 
            {
                return (m_strText);
            }
            set
            {
                m_strText = value;
            }
        } // Text




        public string Camera
        {
            get 
            {
                return (m_strCamera);
            }
            set
            {
                m_strCamera = value;
            }
        } // Camera




        public string Window
        {
            get 
            {
                return (m_strWindow);
            }
            set
            {
                m_strWindow = value;
            }
        } // Window




        private string m_strID;

        private string m_strValue;

        private string m_strText;

        private string m_strCamera;

        private string m_strWindow;


    } // class ValueItem


} // namespace
