using System.Collections;


namespace Velneto.LorsaTix.OS.XmlTaskInterface
{
    /// <summary>
    /// Arguments for requesting a preview.
    /// </summary>
    public class RequestPreviewArgs
    {
        private string  m_strEcdo;
        /// <summary>
        /// Defaults to true, so a new request asks for acquisition unless it is turned off.
        /// </summary>
        private bool    m_blImageAcquire = true;

        public RequestPreviewArgs() {}

        public bool ImageAcquire
        {
            get {return m_blImageAcquire; }
            set {m_blImageAcquire = value; }
        }

        public string Ecdo
        {
            get {return m_strEcdo; }
            set {m_strEcdo = value; }
        }

        /// <summary>
        /// ToArgs Method.  Converts the hardcoded stuff in this object to
        /// a generic ArrayList of arguments(name/value pairs)
        /// </summary>
        /// <returns>ArrayList where each item is an
        /// Argument object that has a name and
        /// a value(an Option array) property</returns>
        public ArrayList ToArgs()
        {
			ArrayList arraylistArgs = new ArrayList();

            // "imageacquire" is always sent, as "true" or "false", and always before "ecdo".
            if (ImageAcquire)
            {
                Argument argImageAcquire = new Argument();
                argImageAcquire.Name = "imageacquire";
                argImageAcquire.Value = "true";
                arraylistArgs.Add(argImageAcquire);
            }
            else
            {
                Argument argImageAcquire = new Argument();
                argImageAcquire.Name = "imageacquire";
                argImageAcquire.Value = "false";
                arraylistArgs.Add(argImageAcquire);
            }

            if (Ecdo != null)
            {
                Argument argEcdo = new Argument();
                argEcdo.Name = "ecdo";
                argEcdo.Value = Ecdo;
                arraylistArgs.Add(argEcdo);
            }

            return arraylistArgs;
		}	// end ToArgs() method
    }	// end RequestpreviewArgs class
}	// end namespace Velneto.LorsaTix.OS.XmlTaskInterface
