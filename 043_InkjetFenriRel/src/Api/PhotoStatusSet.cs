using System;
using System.Xml.Serialization;

namespace Inkjet.FenriRel.Api
{
    /// <summary>
    /// Represents a set of photos which were sent to FenriRel.
    /// </summary>
    /// <remarks>
    /// XML Expample:
    /// <![CDATA[
    /// <photo_status_set>
    ///    <photo_status>
    ///        <size_in_bytes>29838</size_in_bytes>
    ///        <status>
    ///            <recipe>photo</recipe>
    ///            <success>
    ///                <photo_id>20181902433601</photo_id>
    ///                <photo_hid>196644680</photo_hid>
    ///            </success>
    ///        </status>
    ///    </photo_status>
    ///    <photo_status>
    ///        <size_in_bytes>29786</size_in_bytes>
    ///        <status>
    ///            <recipe>photo</recipe>
    ///            <success>
    ///                <photo_id>20181902432901</photo_id>
    ///                <photo_hid>196644679</photo_hid>
    ///            </success>
    ///        </status>
    ///    </photo_status>
    /// </photo_status_set>
    /// ]]>
    /// </remarks>
    [Serializable]
    [XmlRoot("photo_status_set")]
    public class PhotoStatusSet
    {
        /// <summary>
        /// One element per uploaded photo. XmlSerializer leaves this null when the document holds
        /// none.
        /// </summary>
        [XmlElement("photo_status")]
        public PhotoStatus[] PhotoStatuses { get; set; }

        /// <summary>
        /// Returns a System.String that represents the current System.Object.
        /// </summary>
        /// <returns>Returns a System.String that represents the current System.Object.</returns>
        public override string ToString()
        {
            // A null array reports a count of 0.
            return string.Format("FenriRel PhotoStatusSet Count = {0}", PhotoStatuses != null ? PhotoStatuses.Length : 0);
        }
    }
}
