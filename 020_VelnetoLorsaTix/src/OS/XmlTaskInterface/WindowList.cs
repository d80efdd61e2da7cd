/*
 * Plain holder for the settings of one window entry: five strings, an enabled flag and a
 * ReportEnumArgs, each stored and returned unchanged. Nothing here validates, parses or derives a
 * value, so whatever fills it is responsible for the content.
 */
namespace Velneto.LorsaTix.OS.XmlTaskInterface
{
    public class WindowList
    {

        /// <summary>
        /// Constructor
        /// </summary>
        public WindowList()
        {

        } // WindowList()




        /// <summary>
        /// Every property here is a direct get/set pair over its own field, so setting one never
        /// changes another.
        /// </summary>
        public string WindowTag
        {
            get
            {
                return (m_strWindowTag);
            }
            set
            {
                m_strWindowTag = value;
            }
        } // WindowTag




        public string CameraType
        {
            get
            {
                return (m_strCameraType);
            }
            set
            {
                m_strCameraType = value;
            }
        } // CameraType




        public string ImageFormat
        {
            get
            {
                return (m_strImageFormat);
            }
            set
            {
                m_strImageFormat = value;
            }
        } // ImageFormat




        /// <summary>
        /// This is a bool, so it reads false until set, while the string properties read null.
        /// </summary>
        public bool WindowEnabled
        {
            get
            {
                return (m_blWindowEnabled);
            }
            set
            {
                m_blWindowEnabled = value;
            }
        } // WindowEnabled




        public string Link
        {
            get
            {
                return (m_strLink);
            }
            set
            {
                m_strLink = value;
            }
        } // Link




        public string Override
        {
            get
            {
                return (m_strOverride);
            }
            set
            {
                m_strOverride = value;
            }
        } // Override




        /// <summary>
        /// Holds whatever ReportEnumArgs the caller assigns, or null if none; this class never
        /// creates one.
        /// </summary>
        public ReportEnumArgs WindowListReportEnumArgs
        {
            get
            {
                return (m_reportenumargs);
            }
            set
            {
                m_reportenumargs = value;
            }
        } // WindowListReportEnumArgs




        /// <summary>
        /// The five string fields start null; the constructor assigns none of them.
        /// </summary>
        private string m_strWindowTag;

        private string m_strCameraType;

        private string m_strImageFormat;

        private bool m_blWindowEnabled;

        private string m_strLink;

        private string m_strOverride;


        private ReportEnumArgs m_reportenumargs;


    } // class WindowList


} // namespace
