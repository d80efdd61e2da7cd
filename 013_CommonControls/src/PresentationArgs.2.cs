/*
 * Carries one owner-draw request, made of a Graphics, a clip rectangle and optional
 * control-specific presentation info, from a control to its IControlDrawer.
 */
using System.Drawing;

namespace CommonControls
{
    /// <summary>
    /// 表示presenter的相关参数
    /// </summary>
    public class PresentationArgs
    {
        /// <summary>
        /// The constructor leaves PresenatationInfo null; callers assign it afterwards when the
        /// drawer needs to know what kind of element to paint.
        /// </summary>
        public PresentationArgs(Graphics graphics, Rectangle clipRectangle)
        {
            m_Graphics = graphics;
            m_ClipRectangle = clipRectangle;
        }

        private IControlPresentationInfo m_PresenatationInfo;
        /// <summary>
        /// 获取或设置presentation info
        /// </summary>
        public IControlPresentationInfo PresenatationInfo
        {
            get { return m_PresenatationInfo; }
            set { m_PresenatationInfo = value; }
        }

        private Graphics m_Graphics;
        /// <summary>
        /// 获取或设置graphics 对象
        /// </summary>
        public Graphics Graphics
        {
            get { return m_Graphics; }
            set { m_Graphics = value; }
        }

        private Rectangle m_ClipRectangle;

        /// <summary>
        /// Area being painted; drawers use it as the row band and background fill area.
        /// </summary>
        public Rectangle ClipRectangle
        {
            get { return m_ClipRectangle; }
            set { m_ClipRectangle = value; }
        }
    }
}
