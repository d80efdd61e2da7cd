using System;
using System.Xml.Serialization;

namespace Inkjet.FenriRel.Api
{
    /// <summary>
    /// Represents a collection of FenriRel AlbumSet.
    /// </summary>
    /// <remarks>
    /// XML Sample:
    /// <![CDATA[
    /// <album_set>
    ///  <total_hits>2</total_hits>
    ///  <album>
    ///      <collection_id>20181825928501</collection_id>
    ///      <title>aaaa</title>
    ///      <description />
    ///      <creation_date>2009-12-30T17:56:33+08:00</creation_date>
    ///      <last_update_date>2009-12-30T17:56:33+08:00</last_update_date>
    ///      <total_qty>2</total_qty>
    ///  </album>
    ///  <album>
    ///      <collection_id>20181825928001</collection_id>
    ///      <title>Api_TestAlbum_xxx2</title>
    ///      <description />
    ///      <creation_date>2009-12-30T17:51:45+08:00</creation_date>
    ///      <last_update_date>2009-12-30T17:55:31+08:00</last_update_date>
    ///      <total_qty>5</total_qty>
    ///  </album>
    /// </album_set>
    /// ]]>
    /// </remarks>
    [Serializable]
    [XmlRoot("album_set")]
    public class AlbumSet
    {
        /// <summary>
        /// Gets or sets the Albums.
        /// </summary>
        [XmlElement("album")]
        public Album[] Albums { get; set; }

        /// <summary>
        /// Returns a System.String that represents the current System.Object.
        /// </summary>
        /// <returns>Returns a System.String that represents the current System.Object.</returns>
        public override string ToString()
        {
            // A null array reports a count of 0.
            return string.Format("FenriRel AlbumSet Cout = {0}", Albums != null ? Albums.Length : 0);
        }
    }
}
