/*
 * Holds a picture format name and a quality number as two settable values, with no validation. The
 * parameterless constructor leaves the format null and the quality 0.
 */
namespace Inkjet.Core.Statistics
{
    public class ImageSaveParameter
    {
        private string m_PictureFormat;
        private int m_Quality;
        public ImageSaveParameter()
        {
        }

        public ImageSaveParameter(string pictureFormat, int quality)
        {
            this.m_PictureFormat = pictureFormat;
            this.m_Quality = quality;
        }

        public string PictureFormat
        {
            get
            {
                return this.m_PictureFormat;
            }
            set
            {
                this.m_PictureFormat = value;
            }
        }
        public int Quality
        {
            get
            {
                return this.m_Quality;
            }
            set
            {
                this.m_Quality = value;
            }
        }
    }

}
