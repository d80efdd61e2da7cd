namespace Velneto.LorsaTix.OS.XmlTaskInterface
{
    /// <summary>
    /// An id paired with a maximum text length.
    /// </summary>
    public class StringItem
    {

        /// <summary>
        /// Constructor
        /// </summary>
        public StringItem()
        {

        } // StringItem()


        /// <summary>
        /// Returns a textual representation of the string item in the form
        /// {id, maxlength}.
        /// </summary>
        /// <returns>
        /// a textual representation of the string item in the form {id, maxlength}</returns>
        public override string ToString()
        {
            // For example, id "a" with length 32 gives "{a,32}"; a null ID gives "{,32}".
            return ("{" + ID + "," + StringMaxLength + "}");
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


        public long StringMaxLength
        {
            get
            {
                return (m_lStringMaxLength);
            }
            set
            {
                m_lStringMaxLength = value;
            }
        } // StringMaxLength


        private string m_strID;

        private long m_lStringMaxLength;


    } // class StringItem


} // namespace
