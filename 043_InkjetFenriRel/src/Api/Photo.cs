/*
 * Data object for one photo as described in gallery XML, serializable both by XmlSerializer and by
 * the runtime's [Serializable] mechanism. Most properties map to snake-case child elements.
 * ThumbWidth, ThumbHeight and ThumbSizeType have no XmlElement attribute, so XmlSerializer uses
 * their property names as element names.
 */
using System;
using System.Xml.Serialization;

using Inkjet.Diagnostics;

namespace Inkjet.FenriRel.Api
{
    [Serializable]
    [XmlRoot("photo")]
    public class Photo
    {
        [XmlElement("photoid")]
        public string PhotoId
        {
            get;
            set;
        }

        [XmlElement("caption")]
        public string Caption
        {
            get;
            set;
        }

        /// <summary>
        /// ClientId and UseClientid are ints, so an absent element leaves 0 and non-numeric text
        /// makes deserialization fail.
        /// </summary>
        [XmlElement("clientid")]
        public int ClientId
        {
            get;
            set;
        }

        [XmlElement("use_clientid")]
        public int UseClientid
        {
            get;
            set;
        }

        #region Thumbnail info.

        [XmlElement("thumb_url")]
        public string ThumbUrl
        {
            get;
            set;
        }

        public int ThumbWidth
        {
            get;
            set;
        }

        public int ThumbHeight
        {
            get;
            set;
        }

        public ImageSizeEnum ThumbSizeType
        {
            get;
            set;
        }
        #endregion

        #region Photo info.
        [XmlElement("photo_width")]
        public int PhotoWidth
        {
            get;
            set;
        }

        [XmlElement("photo_height")]
        public int PhotoHeight
        {
            get;
            set;
        }

        [XmlElement("size")]
        public string Size
        {
            get;
            set;
        }

        /// <summary>
        /// XmlSerializer reads xs:boolean text here, so only true, false, 1 or 0 parse.
        /// </summary>
        [XmlElement("trim")]
        public bool Trim
        {
            get;
            set;
        }

        [XmlElement("color_correction")]
        public string ColorCorrection
        {
            get;
            set;
        }

        [XmlElement("finish")]
        public int Finish
        {
            get;
            set;
        }

        /// <summary>
        /// An absent element leaves DateTime.MinValue; present text must be in xs:dateTime form.
        /// </summary>
        [XmlElement("capture_date")]
        public DateTime CaptureDate
        {
            get;
            set;
        }

        [XmlElement("digest")]
        public Digest Digest
        {
            get;
            set;
        }

        [XmlElement("media_data")]
        public MediaData MediaData
        {
            get;
            set;
        }

        /// <summary>
        /// Shows Caption as the title.
        /// </summary>
        public override string ToString()
        {
            return string.Format("FenriRel Photo Id = {0}, Title = {1}", PhotoId, Caption);
        }
        #endregion
    }
}
