/*
 * Plain mutable holder for the target of a print or preview pass: its Graphics, device kind,
 * margin and display bounds, border length and a gray-only simulation flag. The properties only
 * store and return values, with no checks.
 */
using System.Drawing;
using System.Drawing.Printing;

namespace Inkjet.Printing
{
    public class PrintDevice
    {
        #region enum

        /// <summary>
        /// DISPLAY is 0, the enum default, so a new PrintDevice counts as a display device until
        /// DeviceTypes is set.
        /// </summary>
        public enum emDeviceTypes
        {
            DISPLAY = 0,
            PRINTER,
        };

        #endregion

        #region members

        private Graphics m_Graphics;
        /// <summary>
        /// Starts as RectangleF.Empty, all zero, until a caller assigns bounds.
        /// </summary>
        private RectangleF m_MarginBounds = RectangleF.Empty;
        private SizeF m_PaperSize = SizeF.Empty;
        private SizeF m_BorderLength = new SizeF();
        private Margins m_Margins = new Margins();
        private RectangleF m_DisplayBounds = RectangleF.Empty;
        private emDeviceTypes m_DeviceTypes;
        /// <summary>
        /// False by default; only stored here, its effect lies with the code that reads it.
        /// </summary>
        private bool m_SimulateGrayOnlyDevice;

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
        public RectangleF MarginBounds
        {
            get
            {
                return m_MarginBounds;
            }
            set
            {
                m_MarginBounds = value;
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
        public RectangleF DisplayBounds
        {
            get
            {
                return m_DisplayBounds;
            }
            set
            {
                m_DisplayBounds = value;
            }
        }

        public emDeviceTypes DeviceTypes
        {
            get
            {
                return m_DeviceTypes;
            }
            set
            {
                m_DeviceTypes = value;
            }
        }

        public bool SimulateGrayOnlyDevice
        {
            get
            {
                return m_SimulateGrayOnlyDevice;
            }

            set
            {
                m_SimulateGrayOnlyDevice = value;
            }
        }

        #endregion
    }
}
