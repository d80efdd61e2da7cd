/*
 * Holds the picture and three text fields shown for one printer in a list, and measures those
 * texts so a caller can size the item for a given Graphics and Font.
 */
using System;
using System.Drawing;

namespace CommonControls.SimpleListView
{
    public class PrinterInfoItem
    {
        private Image m_PrinterImage;
        private string m_PrinterName;
        private string m_PrinterModel;
        private string m_ConnectionType;

        public PrinterInfoItem()
        {
        }

        /// <summary>
        /// All four arguments are required: a null image or a null or empty string throws
        /// ArgumentNullException, whereas the parameterless constructor leaves every field null.
        /// </summary>
        public PrinterInfoItem(Image _image, string _name, string _model, string _type)
        {
            if ((_image == null) || String.IsNullOrEmpty(_name) || String.IsNullOrEmpty(_model) || String.IsNullOrEmpty(_type))
            {
                throw new System.ArgumentNullException("The argument os PrinterInfoItem is null.");
            }

            PrinterImage = _image;
            PrinterName = _name;
            PrinterModel = _model;
            ConnectionType = _type;
        }

        /// <summary>
        /// Returns the widest of the three texts, truncated to an integer plus one pixel; for
        /// widths 80.4, 95.7 and 60.2 the result is 95 + 1 = 96.
        /// </summary>
        public int GetMaxStringWidth(Graphics g, Font f)
        {
            float w1 = 0, w2 = 0, w3 = 0;
            SizeF st = g.MeasureString(PrinterName, f);
            w1 = st.Width;
            SizeF st2 = g.MeasureString(ConnectionType, f);
            w2 = st2.Width;
            SizeF st3 = g.MeasureString(PrinterModel, f);
            w3 = st3.Width;
            return (int)Math.Max(Math.Max(w1, w2), w3) + 1;
        }

        /// <summary>
        /// Only the name is measured, and the result is truncated and increased by one, as in the
        /// width.
        /// </summary>
        public int GetStringHeight(Graphics g, Font f)
        {
            return (int)g.MeasureString(PrinterName, f).Height + 1;
        }

        public Image PrinterImage
        {
            get { return m_PrinterImage; }
            set { m_PrinterImage = value; }
        }

        public string PrinterName
        {
            get { return m_PrinterName; }
            set { m_PrinterName = value; }
        }

        public string PrinterModel
        {
            get { return m_PrinterModel; }
            set { m_PrinterModel = value; }
        }

        public string ConnectionType
        {
            get { return m_ConnectionType; }
            set { m_ConnectionType = value; }
        }
    }
}
