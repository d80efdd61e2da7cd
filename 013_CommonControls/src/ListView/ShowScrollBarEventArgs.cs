using System.Windows.Forms; 

namespace CommonControls.ListView
{
    #region ShowScrollBarEventArgs
    /// <summary>
    /// this class is used for scroll bar display control
    /// </summary>
    public class ShowScrollBarEventArgs
    {
        /// <summary>
        /// scroll bar direction
        /// </summary>
        private Win32.ScrollBarDirection m_direction;

        /// <summary>
        /// the style of the view
        /// </summary>
        private View m_style; 
        
        /// <summary>
        /// the datail of the scrollinformation
        /// </summary>
        private Win32.SCROLLINFO m_scrollInfo;

        /// <summary>
        /// whether the bar is visible
        /// </summary>
        private bool m_visible;

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="t">Direction</param>
        /// <param name="_scro">Scroll Info</param>
        /// <param name="_vi">Visible</param>
        /// <param name="_sty">View Style</param>
        public ShowScrollBarEventArgs(Win32.ScrollBarDirection t, Win32.SCROLLINFO _scro, bool _vi, View _sty)
        {
            // All values are fixed when the object is built; handlers can read them but cannot
            // change them.
            m_direction = t;            
            // SCROLLINFO is copied in here, so changes a handler makes to the copy it reads do not
            // reach the scroll bar.
            m_scrollInfo = _scro;
            m_visible = _vi;
            m_style = _sty;
        }

        /// <summary>
        /// scroll bar direction
        /// </summary>
        public Win32.ScrollBarDirection direction 
        {
            get 
            {
                return m_direction;
            } 
        }        

        /// <summary>
        /// the datail of the scrollinformation
        /// </summary>
        public Win32.SCROLLINFO ScrollInfo 
        {
            get 
            {
                return m_scrollInfo;
            }
        }

        /// <summary>
        /// whether the bar is visible
        /// </summary>
        public bool Visible 
        {
            get 
            {
                return m_visible;
            }
        }

        /// <summary>
        /// the style of the view
        /// </summary>
        public View Style 
        {
            get 
            {
                return m_style;
            }
        }
    }
    #endregion
}
