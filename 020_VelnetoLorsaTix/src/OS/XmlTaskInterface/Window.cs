/*
 * Plain holder for one window: a text Id and five integers for offset, size and skew, with no
 * checks or logic. ReportWindowsArgs.Parse fills one Window from each complete set of windowid and
 * image arguments, parsing the numbers with Int32.Parse.
 */
namespace Velneto.LorsaTix.OS.XmlTaskInterface
{
    public class Window
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public Window()
        {
        } // Window

        
        public string Id
        {
            get
            {
                return (m_strId);
            }
            set
            {
                m_strId = value;
            }
        } // Id




        /// <summary>
        /// Like the other int properties, this reads 0 until set, and any int, including a negative
        /// one, is stored as given.
        /// </summary>
        public int OffsetX
        {
            get
            {
                return (m_iOffsetX);
            }
            set
            {
                m_iOffsetX = value;
            }
        } // OffsetX




        public int OffsetY
        {
            get
            {
                return (m_iOffsetY);
            }
            set
            {
                m_iOffsetY = value;
            }
        } // OffsetY




        public int Width
        {
            get
            {
                return (m_iWidth);
            }
            set
            {
                m_iWidth = value;
            }
        } // Width




        public int Height
        {
            get
            {
                return (m_iHeight);
            }
            set
            {
                m_iHeight = value;
            }
        } // Height




        public int SkewAngle
        {
            get
            {
                return (m_iSkewAngle);
            }
            set
            {
                m_iSkewAngle = value;
            }
        } // SkewAngle




        /// <summary>
        /// Null until Id is assigned.
        /// </summary>
        private string m_strId;

        private int m_iOffsetX;

        private int m_iOffsetY;

        private int m_iWidth;

        private int m_iHeight;

        /// <summary>
        /// Holds whole numbers only; text such as 1.5 fails Int32.Parse in ReportWindowsArgs before
        /// it can reach here.
        /// </summary>
        private int m_iSkewAngle;


    } // class Window




} // namespace
