/*
 * Pairs a name with a System.Drawing image format and an OCR type, with no OCR as the default, and
 * returns DisplayName when the item is turned into text, for example in a list control.
 */
using System.Windows.Forms;

using Inkjet.Localization;

using Inkjet.Utilities;
using Inkjet.DeviceSettings;

namespace Inkjet.IO.Destination
{
    public class ImageFormatItem
    {
        #region Constructor

        public ImageFormatItem(string name, System.Drawing.Imaging.ImageFormat imageFormat)
            : this(name, imageFormat, OCRType.NoOCR)
        {
        }

        public ImageFormatItem(string name, System.Drawing.Imaging.ImageFormat imageFormat, OCRType ocrType)
        {
            Name = name;
            ImageFormat = imageFormat;
            OCROutput = ocrType;

            // DisplayName starts out equal to Name, but only DisplayName can be changed later, so
            // Name keeps the value passed in.
            DisplayName = Name;
        }
        #endregion

        #region Public Property

        public string Name { get; private set; }

        public string DisplayName { get; set; }

        public System.Drawing.Imaging.ImageFormat ImageFormat { get; private set; }

        public OCRType OCROutput { get; private set; }

        public override string ToString()
        {
            return DisplayName;
        }

        #endregion
    }
}
