/*
 * Plain mutable settings for a rendering pass: target Graphics, scale, logical units per inch,
 * border length, over-spray size and quality flags. The properties store values without checks.
 */
using System.Drawing;

namespace Inkjet.Printing
{
    public class RenderDevice
    {
        #region members

        private Graphics m_Graphics;
        private SizeF m_BorderLength = new SizeF();
        /// <summary>
        /// Starts at 1.0 until a caller sets another scale.
        /// </summary>
        private float m_RenderScale = 1.0f;
        /// <summary>
        /// Held as an int, so fractional resolutions cannot be stored.
        /// </summary>
        private int m_LogicUnitsPerInch = 96;
        /// <summary>
        /// Starts at zero in both directions; NeedOverSpray is a separate flag, false by default.
        /// </summary>
        private SizeF m_OverSpraySize = new SizeF(0.0f, 0.0f);
        private bool m_bNeedOverSpray;
        private bool m_bHighQualityDevice;
        
        #endregion

        #region properties

        public Graphics Graphics
        {
            get
            {
                return m_Graphics;
            }
            set
            {
                m_Graphics = value;
            }
        }
        public float RenderScale
        {
            get
            {
                return m_RenderScale;
            }
            set
            {
                m_RenderScale = value;
            }
        }
        public SizeF BorderLength
        {
            get
            {
                return m_BorderLength;
            }
            set
            {
                m_BorderLength = value;
            }
        }
        public int LogicUnitsPerInch
        {
            get
            {
                return m_LogicUnitsPerInch;
            }
            set
            {
                m_LogicUnitsPerInch = value;
            }
        }
        public bool NeedOverSpray
        {
            get
            {
                return m_bNeedOverSpray;
            }
            set
            {
                m_bNeedOverSpray = value;
            }
        }
        public bool HighQualityDevice
        {
            get
            {
                return m_bHighQualityDevice;
            }
            set
            {
                m_bHighQualityDevice = value;
            }
        }
        public SizeF OverSpraySize
        {
            get
            {
                return m_OverSpraySize;
            }
            set
            {
                m_OverSpraySize = value;
            }
        }

        #endregion
    }
}
